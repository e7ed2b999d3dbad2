/*
 * Records one deduction line with a name, a type, a float value and a decimal performance amount,
 * tied to an associated entry by a GUID string. Only that GUID is persisted, and Replication uses
 * the AssociateEntry reference to fill it in. Save inserts while ID is 0 or negative and updates
 * by id afterwards, using the same columns that Load reads back.
 */
using System.Data;
using System.Text;

namespace DbPersistence.DbObject.提成管理
{
    public class DeductEntry : IReplication, IRelationDataBase
    {
        public string AssociateEntrGUID { get; set; }
        public IDeduct AssociateEntry { get; set; }
        public string DeductName { get; set; }
        public EDeductType DeductType { get; set; }
        public float DeductValue { get; set; }
        public decimal PerformanceMoney { get; set; }

        #region SQL生成
        private int _id = 0;
        public int ID
        {
            get { return _id; }

        }

        public bool IsNew
        {
            get { return (ID <= 0); }
        }

        public void Save(IRelationHelper DataContion)
        {
            if (IsNew)
            {
                Insert(DataContion);
            }
            else
            {
                Update(DataContion);
            }
        }

        public void Insert(IRelationHelper DataContion)
        {
            // An entry with no associated GUID is skipped without any error, and ID stays 0, so
            // the entry remains new.
            if (string.IsNullOrEmpty(AssociateEntrGUID)) return;
            this._id = DataContion.ExecuteInsertSQL(GetType().Name,
                new string[]
                {
                   "AssociateEntrGUID","DeductName","DeductType","DeductValue","PerformanceMoney"
                },
                new object[]
                {
                Util.GetString (AssociateEntrGUID),Util.GetString(DeductName),(int)DeductType,DeductValue , PerformanceMoney
                });
        }

        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(GetType().Name,
                new string[]
                {
                   "DeductName","DeductType","DeductValue","PerformanceMoney"
                },
                 new object[]
                {
                     Util.GetString (DeductName),(int)DeductType,DeductValue , PerformanceMoney
                },
                new string[]
                {
                   "id"
                },
                    new object[]
                {
                   ID
                });
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(GetType().Name,
            new string[]
            {
                "id"
            },
            new object[]
            {
                ID
            });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            this.AssociateEntrGUID = Util.GetString(row["AssociateEntrGUID"]);
            this.DeductName = Util.GetString(row["DeductName"]);
            // DeductType is stored as its integer value and is read back with a plain cast.
            this.DeductType = (EDeductType)Util.GetInt(row["DeductType"]);
            this.DeductValue = Util.GetFloat(row["DeductValue"]);
            this.PerformanceMoney = Util.GetDecimal(row["PerformanceMoney"]);
        }

        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;
            // When the associated entry is an article, its GUID is copied into AssociateEntrGUID
            // and the reference is cleared, so the saved entry points to the article only by GUID;
            // other IDeduct kinds are left as they are.
            if (AssociateEntry != null && AssociateEntry is IArticleOfConsumption)
            {
                IArticleOfConsumption article = AssociateEntry as IArticleOfConsumption;
                AssociateEntrGUID = article.GUID;
                AssociateEntry = null;
            }
            // Unlike the other Replication methods in this document, no existing copy is looked up
            // first: every call saves this instance into the destination and returns it.
            destination.Save(this);
            return this;
        }

        #endregion
    }
}
