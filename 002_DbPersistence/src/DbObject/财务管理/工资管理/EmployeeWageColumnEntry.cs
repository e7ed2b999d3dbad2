
/*
 * Maps one wage column amount on a wage entry to a table named after the class. It links to the
 * owning wage entry by OwnWageEntryID and to a WageColumn by that column's ID. Insert does nothing
 * until the owner ID is positive, and Load turns the stored column ID back into an object through
 * the global container.
 */
namespace DbPersistence.DbObject.财务管理.工资管理
{
    public class EmployeeWageColumnEntry : IRelationDataBase
    {
        private int _id = 0;

        private int _OwnWageEntryID;
        public int OwnWageEntryID
        {
            get { return _OwnWageEntryID; }
            set { _OwnWageEntryID = value; }
        }

        private WageColumn _theWageCloumn;
        public WageColumn theWageCloumn
        {
            get { return _theWageCloumn; }
            set { _theWageCloumn = value; }
        }
        private decimal _Money;
        public decimal Money
        {
            get { return _Money; }
            set { _Money = value; }
        }

        #region IRelationDataBase 成员

        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            get { return ID <= 0; }
        }

        public void Save(DbPersistence.DbObject.IRelationHelper DataContion)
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

        public void Insert(DbPersistence.DbObject.IRelationHelper DataContion)
        {
            // Without a positive owner ID no row is written and ID stays 0, so the entry remains
            // new and a later Save retries the insert once the owner is set.
            if (OwnWageEntryID <= 0) return;
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[]{ 
                "OwnWageEntryID",
                "theWageCloumn",    //未指定的类不在此列
                "Money"
           },
            new object[]{ 
                OwnWageEntryID,
                theWageCloumn == null ? 0 : theWageCloumn.ID,    //未指定的类不在此列
                Money
           });
        }

        public void Update(DbPersistence.DbObject.IRelationHelper DataContion)
        {
            // Unlike Insert, this has no owner check and rewrites OwnWageEntryID too, so updating
            // an entry can move it to another wage entry.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[]{ 
                "OwnWageEntryID",
                "theWageCloumn",    //未指定的类不在此列
                "Money"
           },
            new object[]{ 
                OwnWageEntryID,
                theWageCloumn == null ? 0 : theWageCloumn.ID,    //未指定的类不在此列
                Money
           },
            new string[] { "id" }, new object[] { ID });
        }

        public void Delete(DbPersistence.DbObject.IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }

        public void Load(System.Data.DataRow row, DbPersistence.DbObject.IRelationHelper DataContion)
        {
            if (row == null) return;
            this._id = Util.GetInt(row["id"]);
            OwnWageEntryID = Util.GetInt(row["OwnWageEntryID"]);
            // A stored 0, written when no column was set, is still passed to the query, so the
            // result for it depends on Query.
            theWageCloumn = DatabaseManager.dbManager.GetDbcontainer.Query<WageColumn>("id", Util.GetInt(row["theWageCloumn"]));
            Money = Util.GetDecimal(row["Money"]);
        }

        #endregion
    }
}
