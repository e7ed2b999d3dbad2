/*
 * Maps one line of a goods return record to a relational row, linked to its parent by ParentID and
 * to a GoodsSaleLog by that log's id. Save chooses Insert or Update from IsNew, and Update and
 * Delete match on the id that Insert stored. Load reads the columns back and resolves the sale log
 * through the shared DatabaseManager container, not through the helper passed in.
 */
using System.Text;
using System.Data;
using Db4objects.Db4o;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 退货记录子项
    /// </summary>
    public class GoodsSaleReturnEntry : IRelationDataBase
    {
        public int ID
        {
            get { return _id; }
        }
        public bool IsNew
        {
            get { return ID <= 0; }
        }
        /// <summary>
        /// 父退货记录
        /// </summary>
        public int ParentID { get; set; }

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
            // Without a positive ParentID nothing is written and _id stays 0, so the entry is
            // still new and a later Save tries Insert again.
            if (ParentID <= 0) return;
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                 new string[]{
						   "ParentID",
						   "_SaleLog",
						   "_Name",
						   "_Number",
		                   },
                          new object[] { 
			                            ParentID,
			                            _SaleLog == null?0:_SaleLog.ID ,
                            Util.GetString(_Name),
                            _Number ,
		                        }
                );
        }

        public void Update(IRelationHelper DataContion)
        {
            // ParentID is not in the column list, so an entry keeps the parent it was inserted
            // under.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                new string[]{
						   "_SaleLog",
						   "_Name",
						   "_Number",
		                   },
                new object[] { _SaleLog == null?0:_SaleLog.ID ,
                            Util.GetString(_Name),
                            _Number ,
		                        },
                new string[] { "id" },
                new object[] { ID }
                );
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name,
                new string[] { "id" },
                new object[] { ID }
                );
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            ParentID = Util.GetInt(row["ParentID"]);
            // Rebuilds the object reference from the stored integer by querying the shared
            // container on its id field.
            _SaleLog = DatabaseManager.dbManager.GetDbcontainer.Query<GoodsSaleLog>("id",Util.GetInt(row["_SaleLog"]));
            _Name = Util.GetString(row["_Name"]);
            _Number = Util.GetFloat(row["_Number"]);
        }
        int _id = 0;

        /// <summary>
        /// 销售记录
        /// </summary>
        public GoodsSaleLog SaleLog
        {
            get { return _SaleLog; }
            set { _SaleLog = value; }
        }
        GoodsSaleLog _SaleLog;

        /// <summary>
        /// 品名
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        string _Name;

        /// <summary>
        /// 数量
        /// </summary>
        public float Number
        {
            get { return _Number; }
            set { _Number = value; }
        }
        /// <summary>
        /// A new entry counts as a quantity of 1 until Number is set.
        /// </summary>
        float _Number = 1;
    }
}
