/*
 * Extends Corporation with a persistent enterprise identifier and relational storage. The
 * identifier is kept in _NewEnterId as a string: each new instance gets a fresh GUID, and Load
 * overwrites it with the stored one. EnterId exposes that string as a Guid. Insert and Update copy
 * the inherited name, address and contact properties to columns named after fields, and Load
 * restores the id and identifier before passing the row to the inherited load. Replication finds
 * an existing copy in another object database by the identifier, not by the numeric id.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace DbPersistence.DbObject.公司管理
{
    /// <summary>
    /// 本连锁机构
    /// </summary>
    public class Enterprise : Corporation, IReplication, IRelationDataBase
    {
        /// <summary>
        /// A null or empty string yields Guid.Empty. A non-empty string that is not a valid GUID
        /// makes the Guid constructor throw FormatException.
        /// </summary>
        public Guid EnterId
        {
            get
            {
                if (string.IsNullOrEmpty(_NewEnterId)) return Guid.Empty;
                return new Guid(_NewEnterId);
            }
            set
            {
                // Stored in Guid.ToString's default form, hyphens and no braces, which the getter
                // parses back.
                _NewEnterId = value.ToString();
            }
        }

        #region IReplication 成员
        /// <summary>
        /// Returns destination's enterprise with the same identifier if there is one, unchanged, so
        /// this instance's field values are not copied onto it. Only when none exists is this
        /// instance saved into destination and returned.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;

            Enterprise destObject = destination.Query<Enterprise>("_NewEnterId", Util.GetString(_NewEnterId));

            if (destObject == null)
            {
                destObject = this;
                destination.Save(destObject);
            }

            return destObject;
        }
        #endregion

        #region IRelationDataBase
        private int _id = 0;//关系数据库的主键值
        /// <summary>
        /// Set at construction, so every new instance has a distinct identifier before any save.
        /// </summary>
        private string _NewEnterId = Guid.NewGuid().ToString();

        ////关系数据库主键ID
        public int ID
        {
            get { return _id; }
        }

        //数据对象是新创建，还是已经从数据库中载入
        public bool IsNew
        {
            get
            {
                return ID <= 0;
            }
        }

        /// <summary>
        /// 存储数据
        /// </summary>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
        public void Save(IRelationHelper DataContion)
        {
            // A null helper makes Save return without writing, and ID keeps its value.
            if (DataContion == null) return;

            if (IsNew)
            {
                Insert(DataContion);
            }
            else
            {
                Update(DataContion);
            }
        }

        /// <summary>
        /// 插入新数据，不管主键是否有值，都执行 插入操作
        /// </summary>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
        public void Insert(IRelationHelper DataContion)
        {
            // This is the only place _NewEnterId is written; it is left out of Update's column
            // list, so a row's identifier stays as inserted.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                                    new string[]{
                                    "_NewEnterId"
                                    ,"_Name"
                                    ,"_NamePY"

                                    ,"_Province"
                                    ,"_City"
                                    ,"_County"
                                    ,"_PostCode"
                                    ,"_Address"

                                    ,"_LegalPerson"
                                    ,"_Telephone"
                                    ,"_Mobile"
                                    ,"_FaxPhone"
                                    ,"_Email"
                                    ,"_Web"
                                    ,"_QQ"

                                    ,"_Memo"
				                    },
                                    new object[] {
                                    _NewEnterId
                                    ,Util.GetString( Name)
                                    ,Util.GetString( NamePy)

                                    ,Util.GetString( Province)
                                    ,Util.GetString( City)
                                    ,Util.GetString( County)
                                    ,Util.GetString( PostCode)
                                    ,Util.GetString( Address)

                                    ,Util.GetString( LegalPerson)
                                    ,Util.GetString( Telephone)
                                    ,Util.GetString( Mobile)
                                    ,Util.GetString( FaxPhone)
                                    ,Util.GetString( Email)
                                    ,Util.GetString( Web)
                                    ,Util.GetString( QQ)

                                    ,Util.GetString( Memo)
		                            });
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
        public void Update(IRelationHelper DataContion)
        {
            // Matched on the id column. Each value passes through Util.GetString, so every text
            // column is stored in whatever form that helper returns.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                                    new string[]{
                                    "_Name"
                                    ,"_NamePY"

                                    ,"_Province"
                                    ,"_City"
                                    ,"_County"
                                    ,"_PostCode"
                                    ,"_Address"

                                    ,"_LegalPerson"
                                    ,"_Telephone"
                                    ,"_Mobile"
                                    ,"_FaxPhone"
                                    ,"_Email"
                                    ,"_Web"
                                    ,"_QQ"

                                    ,"_Memo"
				                    },
                                    new object[] {
                                    Util.GetString( Name)
                                    ,Util.GetString( NamePy)

                                    ,Util.GetString( Province)
                                    ,Util.GetString( City)
                                    ,Util.GetString( County)
                                    ,Util.GetString( PostCode)
                                    ,Util.GetString( Address)

                                    ,Util.GetString( LegalPerson)
                                    ,Util.GetString( Telephone)
                                    ,Util.GetString( Mobile)
                                    ,Util.GetString( FaxPhone)
                                    ,Util.GetString( Email)
                                    ,Util.GetString( Web)
                                    ,Util.GetString( QQ)

                                    ,Util.GetString( Memo)
		                            },
                                    new string[]{ "id" },
                                    new object[] { ID });
        }

        /// <summary>
        /// 从数据库中删除那条数据
        /// 根据数据库主键执行删除
        /// </summary>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name
                                    , new string[] { "id" }
                                    , new object[] { ID });
        }

        /// <summary>
        /// 为对象装载值
        /// </summary>
        /// <param name="row">数据库中对应的一条数据</param>
        /// <param name="DataContion">数据操作对象，有传递它的为了使用同一数据库连接</param>
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            _NewEnterId = Util.GetString(row["_NewEnterId"]);
            // The remaining columns are read by the inherited load. Its column names must match
            // the ones Insert writes for values to survive a save and load.
            load(row,DataContion);
        }
        #endregion
    }
}
