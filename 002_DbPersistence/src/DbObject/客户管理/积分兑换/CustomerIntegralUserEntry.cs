/*
 * Holds one line that links an IArticleOfConsumption item, a long amount and a count to an owner
 * record identified by OwnIntegralID, and maps it to a table named after the class. Save inserts
 * while ID is 0 or negative and updates by id afterwards, and Load rebuilds the item reference
 * from its stored id.
 */
using System.Data;

namespace DbPersistence.DbObject.客户管理.积分兑换
{
    public class CustomerIntegralUserEntry : IRelationDataBase
    {
        private IArticleOfConsumption _IntergralItem; public IArticleOfConsumption IntergralItem { get { return _IntergralItem; } set { _IntergralItem = value; } }
        private long _UserIntergral; public long UserIntergral { get { return _UserIntergral; } set { _UserIntergral = value; } }
        private int _Number; public int Number { get { return _Number; } set { _Number = value; } }

        public int OwnIntegralID { get; set; }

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
            // Without a positive owner id nothing is written and ID stays 0, so the entry remains
            // new and a later Save tries Insert again.
            if (OwnIntegralID <= 0) return;
            this._id = DataContion.ExecuteInsertSQL(GetType().Name,
                new string[]
                {
                   "OwnIntegralID","_IntergralItem","_UserIntergral","_Number"
                },
                new object[]
                {
                OwnIntegralID,
                 _IntergralItem ==null?0: _IntergralItem.ID,
               _UserIntergral,
                _Number
                });
        }

        public void Update(IRelationHelper DataContion)
        {
            // OwnIntegralID is not in the column list, so an entry's owner cannot change after it
            // has been inserted.
            DataContion.ExecuteUpdateSQL(GetType().Name,
                new string[]
                {
                   "_IntergralItem","_UserIntergral","_Number"
                },
                 new object[]
                {
                 _IntergralItem ==null?0: _IntergralItem.ID,
               _UserIntergral,
                _Number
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
            this.OwnIntegralID = Util.GetInt(row["OwnIntegralID"]);
            // Whatever item type was saved, the stored id is looked up as a BeautyProject in the
            // shared container; the item is written as its ID, or 0 when it is null.
            _IntergralItem = DatabaseManager.dbManager.GetDbcontainer.Query<BeautyProject>("id", Util.GetInt(row["_IntergralItem"]));
            _UserIntergral = Util.GetLong(row["_UserIntergral"]);
            _Number = Util.GetInt(row["_Number"]);
        }
        #endregion
    }
}
