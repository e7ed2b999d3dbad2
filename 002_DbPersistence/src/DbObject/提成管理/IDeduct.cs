/*
 * IDeduct gives commission objects a settable DeductEntry list. IProjectDeduct adds the owning
 * consumable project and a goods flag.
 */
using System.Collections.Generic;

namespace DbPersistence.DbObject.提成管理
{
    public interface IDeduct:IRelationDataBase
    {
        List<DeductEntry> DeductList { set; get; }
    }
    public interface IProjectDeduct : IDeduct, IRelationDataBase
    {
        IArticleOfConsumption OwnProject { get; }
        bool IsGoodsDeduct { get;  }
    }
    
}
