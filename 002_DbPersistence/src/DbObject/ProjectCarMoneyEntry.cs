/*
 * Links a beauty project and a car category to a price, and stores that entry in one of two ways.
 * Replication copies it into an object database. Save, Insert, Update, Delete and Load map it to a
 * relational table. In the table the two references are kept as their IDs. Load turns those IDs
 * back into objects by querying the shared object container, so the row and the container must
 * agree on IDs.
 */
using System.Data;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 项目价格入口
    /// </summary>
    public class ProjectCarMoneyEntry : IReplication, IRelationDataBase
    {

        #region 基本信息字段

        private BeautyProject _TheBeautyProject;
        /// <summary>
        /// 项目
        /// </summary>
        public BeautyProject TheBeautyProject
        {
            get { return _TheBeautyProject; }
            set { _TheBeautyProject = value; }
        }

        private CarCategory _TheCarCategory;
        /// <summary>
        /// 车型
        /// </summary>
        public CarCategory TheCarCategory
        {
            get { return _TheCarCategory; }
            set { _TheCarCategory = value; }
        }

        private decimal _Money;
        /// <summary>
        /// 价格
        /// </summary>
        public decimal Money
        {
            get { return _Money; }
            set { _Money = value; }
        }

        /// <summary>
        /// Replicates the project and the category into destination first and swaps in the returned
        /// objects, then saves this entry there. The saved entry therefore points at destination's
        /// copies. A null destination returns null with nothing changed, and an `as` cast that
        /// fails leaves that reference null.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;

            if (TheBeautyProject != null)
                TheBeautyProject = TheBeautyProject.Replication(destination) as BeautyProject;

            if (TheCarCategory != null)
                TheCarCategory = TheCarCategory.Replication(destination) as CarCategory;

            destination.Save(this);
            return this;
        }

        #endregion
       
        #region 关系数据库操作

        int _id = 0;
        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            // An ID of zero or less means the entry has no row yet. Insert sets _id from the
            // insert call, which switches later Save calls over to Update.
            get { return ID <= 0; }
        }

        public void Save(IRelationHelper DataContion)
        {
            if (this.IsNew)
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
            // The table name is the class name and the column names are the field names. A missing
            // project or category is written as ID 0.
            _id = DataContion.ExecuteInsertSQL(GetType().Name,
                new string[]{ "_TheBeautyProject", "_TheCarCategory", "_Money"},		
                new object[]{_TheBeautyProject == null ? 0 : _TheBeautyProject.ID,
							_TheCarCategory == null ? 0 : _TheCarCategory.ID,
							_Money});
        }

        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(GetType().Name,
                new string[]{ "_TheBeautyProject", "_TheCarCategory", "_Money"},		
                new object[]{_TheBeautyProject == null ? 0 : _TheBeautyProject.ID,
							_TheCarCategory == null ? 0 : _TheCarCategory.ID,
							_Money},
                new string[] { "id" },
                new object[] { ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(GetType().Name,
                new string[] { "id" },
                new object[] { ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            // Util.GetInt turns a missing or unconvertible id into 0, so such a row loads as an
            // entry that IsNew reports as unsaved.
            _id = Util.GetInt(row["id"]);

            // Each reference is rebuilt by an id lookup in the shared container, not from the row
            // itself.
            _TheBeautyProject = DatabaseManager.dbManager.GetDbcontainer.
                Query<BeautyProject>("id", Util.GetInt(row["_TheBeautyProject"]));

            _TheCarCategory = DatabaseManager.dbManager.GetDbcontainer.
                Query<CarCategory>("id", Util.GetInt(row["_TheCarCategory"]));

            _Money = Util.GetDecimal(row["_Money"]);   
        }

        #endregion    
    }
}
