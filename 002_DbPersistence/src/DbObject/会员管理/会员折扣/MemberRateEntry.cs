/*
 * Holds one rate value tied to a MemberLevel and a category GUID string, and stores it in an
 * object database and in a relational table named after the runtime type. Replication replicates
 * the level first and then saves this object. The relational methods use the integer id from
 * Insert or Load, and IsNew chooses between Insert and Update.
 */
namespace DbPersistence.DbObject.会员管理.会员折扣
{
    using Db4objects.Db4o;
    using Db4objects.Db4o.Ext;
    using Db4objects.Db4o.Query;
    using System;
    using System.Data;

    /// <summary>
    /// 实体类，对应数据库中的一张表，不能改名，否则报错找不到表可能会丢失数据
    /// </summary>
    public class MemberRateEntry : IReplication, IRelationDataBase
    {
        private string _GUID = System.Guid.NewGuid().ToString();

        private string _CateGUID = string.Empty;

        private DbPersistence.DbObject.会员管理.MemberLevel _Level=null;

        private float _rate;

        /// <summary>
        /// Unlike GUID, this has no initial value, so it stays 0 until it is set or loaded.
        /// </summary>
        private long _LastTicks;

        public string GUID { get { return this._GUID; } set { this._GUID = value; } }
        public string CateGUID { get { return _CateGUID; } set { _CateGUID = value; } }

        /// <summary>
        /// 会员级别
        /// </summary>
        public DbPersistence.DbObject.会员管理.MemberLevel Level { get { return _Level; } set { _Level = value; } }

        /// <summary>
        /// 折扣率
        /// </summary>
        public float Rate { get { return _rate; } set { _rate = value; } }

        public long LastTicks { get { return _LastTicks; } set { _LastTicks = value; } }

        #region 复制函数 可以产生一个深度复制的新对象
        /// <summary>
        /// 继承自IReplication接口，产生一个当前对象的深度复制副本，如果有非常复杂的类层次时，注意不要循环引用，这样会死锁
        /// 使用时务必判断null==检验返回值
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {

            if (destination == null)
                return null;
            ///注意：解决复制引发的指针错乱问题
                
                    if (_Level != null)
                        _Level = _Level.Replication(destination) as MemberLevel;
                    // No lookup by GUID is made here, so every call saves this object again and
                    // returns it, never an object the destination already holds.
                    destination.Save(this);
            
            return this;
        }
        #endregion
        #region IRelationDataBase 成员

        private int _id = 0;

        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            get
            {
                return ID <= 0;
            }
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
            // The level is written as its ID, or 0 when it is null; the returned id marks this
            // entry as no longer new.
            _id = DataContion.ExecuteInsertSQL(GetType().Name,
            new string[] {
"_GUID",
"_CateGUID",
"_Level",
"_rate",
"_LastTicks",
            },
            new object[]{
Util.GetString(_GUID),
Util.GetString(_CateGUID),
_Level==null? 0 :_Level.ID,
_rate,
_LastTicks,
            }
            );

        }

        public void Update(IRelationHelper DataContion)
        {
            // _GUID is not among the updated columns, so it keeps the value written by Insert.
            DataContion.ExecuteUpdateSQL(GetType().Name,
                        new string[] {
"_CateGUID",
"_Level",
"_rate",
"_LastTicks",
        },
                        new object[]{
        Util.GetString(_CateGUID),
        _Level==null?0:_Level.ID,
        _rate,
_LastTicks},
                        new string[] { "id" },
                        new object[] { ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Deletes by id alone; the referenced MemberLevel is left untouched.
            DataContion.ExecuteDeleteSQL(this.GetType().Name,
            new string[] { "id" },
            new object[] { this.ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = (Util.GetInt(row["id"]));

            this._GUID = (Util.GetString(row["_GUID"]));
            _CateGUID = (Util.GetString(row["_CateGUID"]));
            // The level is resolved through the shared object container by the stored id, not
            // through DataContion.
            _Level = DatabaseManager.dbManager.GetDbcontainer.Query<MemberLevel>("id", Util.GetInt(row["_Level"]));
            _rate = (Util.GetFloat(row["_rate"]));
            _LastTicks = (Util.GetLong(row["_LastTicks"]));
        }
        #endregion
    }
}
