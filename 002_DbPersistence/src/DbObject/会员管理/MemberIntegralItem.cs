/*
 * Records how many points a member spent on one consumable item. The item is held as an interface
 * reference, and its concrete type is saved as a name next to its ID. The property setter keeps
 * that name in step with the item, Insert and Update write both, and Load turns the name back into
 * a Type so the item can be queried by ID.
 */
using System;
using System.Text;
using System.Data;

namespace DbPersistence.DbObject.会员管理
{
    /// <summary>
    /// 会员消费使用的积分项目
    /// </summary>
    public class MemberIntegralItem : IRelationDataBase
    {
        /// <summary>
        /// 积分ID
        /// </summary>
        private int _IntegralID = 0;
        /// <summary>
        /// 积分项目
        /// </summary>
        private string _IntergralItemClassType = string.Empty;
        private IArticleOfConsumption _IntergralItem;
        /// <summary>
        /// 使用积分
        /// </summary>
        private long _UserIntergral = 0;

        /// <summary>
        /// 积分ID
        /// </summary>
        public int IntegralID { get => _IntegralID; set => _IntegralID = value; }
        /// <summary>
        /// 积分项目
        /// </summary>
        public IArticleOfConsumption IntergralItem
        {
            get
            {
                return _IntergralItem;
            }
            set
            {
                _IntergralItem = value;
                // The full type name is what Load later resolves with Type.GetType. Assigning null
                // clears it so that no stale type is left behind.
                if (value != null)
                    _IntergralItemClassType = value.GetType().FullName;
                else
                    _IntergralItemClassType = string.Empty;
            }
        }
        /// <summary>
        /// 使用积分
        /// </summary>
        public long UserIntergral
        {
            get
            {
                return _UserIntergral;
            }
            set
            {
                _UserIntergral = value;
            }
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public MemberIntegralItem()
        {

        }

        // 主键
        private int _id = 0;
        public int ID
        {
            get
            {
                return this._id;
            }
        }
        public bool IsNew
        {
            get
            {
                return this.ID <= 0;
            }
        }
        public void Save(IRelationHelper DataContion)
        {
            if (this.IsNew)
                this.Insert(DataContion);
            else
                this.Update(DataContion);
        }
        public void Insert(IRelationHelper DataContion)
        {
            // Without a positive IntegralID no row is written and _id stays 0. The item therefore
            // still counts as new, and the next Save tries Insert again.
            if (IntegralID <= 0)
                return;

            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[] 
                { 
                    "IntegralID", "_IntergralItemClassType", "_IntergralItem", "_UserIntergral" 
                }, 
                new object[] { this.IntegralID, Util.GetString(this._IntergralItemClassType), this._IntergralItem == null ? 0 : this._IntergralItem.ID, this._UserIntergral });
        }
        public void Update(IRelationHelper DataContion)
        {
            // IntegralID is not among the update columns, so it keeps the value it was inserted
            // with.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                new string[] 
                { 
                    "_IntergralItemClassType", "_IntergralItem", "_UserIntergral" 
                }, 
                new object[] 
                { 
                    Util.GetString(this._IntergralItemClassType), this._IntergralItem == null ? 0 : this._IntergralItem.ID, this._UserIntergral 
                }, new string[] { "id" }, new object[] { this.ID });
        }
        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            System.Type itemType = null;
            if (row == null)
                return;
            this._id = Util.GetInt(row["id"]);
            IntegralID = Util.GetInt(row["IntegralID"]);
            
            this._IntergralItemClassType = Util.GetString(row["_IntergralItemClassType"]);

            // Load sets the type name field directly rather than through the IntergralItem setter,
            // so the stored name is kept even when the item cannot be found.
            if (!string.IsNullOrEmpty(this._IntergralItemClassType))
            {
                // The lookup ignores case and returns null instead of throwing. A FullName with no
                // assembly part is found only in the calling assembly or the core library. If it
                // fails, the item stays null, and a later Update writes the stored name with item
                // id 0.
                itemType = System.Type.GetType(this._IntergralItemClassType, false, true);
                if (itemType != null)
                {
                    this._IntergralItem = DatabaseManager.dbManager.GetDbcontainer.Query(itemType, "id", Util.GetInt(row["_IntergralItem"])) as IArticleOfConsumption;
                }
            }
            // The point count is read independently of whether the item was resolved.
            this._UserIntergral = Util.GetLong(row["_UserIntergral"]);
        }
    }

}
