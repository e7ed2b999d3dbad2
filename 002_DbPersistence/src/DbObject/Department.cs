/*
 * Represents a department that may hang under a parent department. It is persisted to the
 * DepartMent table with the parent stored as its row id, 0 for none. Identity is the GUID
 * generated at construction: Equals compares GUIDs, IsOwner walks the parent chain using that
 * comparison, and Replication looks up the destination by GUID. Save picks Insert or Update by
 * whether a row id has been assigned. Load rebuilds the parent reference through the object
 * database.
 */
using System;
using System.Text;
using System.Data;
namespace DbPersistence.DbObject
{
    /// <summary>
    /// 部门信息
    /// </summary>
    public class DepartMent: IParentChild, IReplication
    {
        /// <summary>
        /// 全球唯一标识符
        /// </summary>
        public string GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        /// <summary>
        /// 最后修改时间
        /// </summary>
        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }
        /// <summary>
        /// 上级部门
        /// </summary>
        public DepartMent ParentDepart
        {
            get { return _parentDepart; }
            set { _parentDepart = value; }
        }
        /// <summary>
        /// 部门名称编码
        /// </summary>
        public string Encoding
        {
            get { return _Encoding; }
            set { _Encoding = value; }
        }
        /// <summary>
        /// 部门名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public override bool Equals(object obj)
        {
            // Two departments are equal when their GUID strings match, whatever their row ids or
            // other fields. Anything that is not a DepartMent is never equal.
            if (obj == null || !(obj is DepartMent)) return false;
            DepartMent Depart = obj as DepartMent;
            return Depart.GUID == GUID;
        }
        /// <summary>
        ///  判断当前对象是否为传入父级的子级
        /// </summary>
        /// <param name="theParentOrChild"></param>
        /// <returns>相同返回true,传入参数是自身一级父级或多级父级,返回true；
        /// 当前引用对象为空【new DepartMent() 或 null】或者非父子级返回false</returns>
        public bool IsOwner(IParentChild theParentOrChild)
        {
            // Recurses up ParentDepart. For C whose parent is B, whose parent is A, C.IsOwner(A)
            // checks C, then B, then A, and returns true at A. It returns false once it reaches a
            // department with no parent.
            if (theParentOrChild == null)
                return false;
            if (this.Equals(theParentOrChild))
                return true;
            if (this.ParentDepart == null)
                return false;
            return this.ParentDepart.IsOwner(theParentOrChild);
        }

        public string OnlyID
        {
            get { return _OnlyID; }
            set { _OnlyID = value; }
        }
        #region IParentChild Members

        public IParentChild GetIParent()
        {
            return _parentDepart;
        }
        #endregion

        #region IReplication Members

        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;
            // If the destination already holds a department with the same GUID, that one is
            // returned and nothing is saved.
            DepartMent theReplication = destination.Query<DepartMent>("_GUID", Util.GetString(this.GUID));
            if (theReplication == null)
            {
                //处理这个物件所依赖的物件
                if (this.ParentDepart != null)
                    this.ParentDepart = this.ParentDepart.Replication(destination) as DepartMent;
                // ParentDepart now points at the destination's copy, and Insert writes that copy's
                // ID into the _parentDepart column.
                theReplication = this;
                //将当前对象保存到目标数据库
                destination.Save(theReplication);
            }
            return theReplication;
        }
        #endregion

        #region IRelationDataBase

        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            get { return ID <= 0; }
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
            _id = DataContion.ExecuteInsertSQL("DepartMent", new string[] { "_GUID", "_LastTicks", "_parentDepart", "_Encoding", "_Name", "_OnlyID" },
                new object[] { this._GUID,_LastTicks, ParentDepart == null?0:ParentDepart.ID,_Encoding, _Name,_OnlyID});
        }

        public void Update(IRelationHelper DataContion)
        {
            // The GUID is not among the updated columns, so it stays as first inserted.
            DataContion.ExecuteUpdateSQL("DepartMent", new string[] { "_LastTicks", "_parentDepart", "_Encoding", "_Name", "_OnlyID" },
                new object[] {  _LastTicks,ParentDepart == null?0:ParentDepart.ID, _Encoding, _Name,_OnlyID},
                new string[] { "id" }, new object[] { ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL("DepartMent", new string[] { "id" }, new object[] { ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return ;
            _id = Util.GetInt(row["id"]);
            _GUID =Util.GetString(row["_GUID"]);
            // The _parentDepart column holds the parent's row id, or 0 when Insert saw no parent.
            // It is turned back into a DepartMent through GetByID on the object database.
            _LastTicks = Util.GetLong(row["_LastTicks"]);
            //载入父级引用
            _parentDepart =DataContion.GetObjectDatabase().GetByID<DepartMent>(Util.GetLong(row["_parentDepart"]), true, 5);
           
            _Encoding =Util.GetString(row["_Encoding"]);
            _Name = Util.GetString(row["_Name"]);
            _OnlyID = Util.GetString(row["_OnlyID"]);
        }
        #endregion
        /// <summary>
        /// Each new instance gets a fresh GUID and the current local time in ticks. Load overwrites
        /// both from the row.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        private long _LastTicks = DateTime.Now.Ticks;
        private DepartMent _parentDepart;
        private string _Encoding;
        private string _Name;
        private string _OnlyID =string.Empty;
        /// <summary>
        /// Stays 0 until Insert stores the id returned by ExecuteInsertSQL or Load reads it. That
        /// keeps IsNew true for unsaved objects.
        /// </summary>
        private int _id = 0;
    }
}
