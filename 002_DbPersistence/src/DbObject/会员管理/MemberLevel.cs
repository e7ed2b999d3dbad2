/*
 * Holds one member level (a name, two discount rates and a points range) and moves it between two
 * stores. Replication copies it into an object database, keyed by its GUID. Save, Insert, Update,
 * Delete and Load map its private fields one to one onto columns of a relational table named after
 * the class. ID stays zero until Insert or Load assigns it, and IsNew reads that ID, so Save picks
 * Insert for a fresh object and Update for one that was loaded or already inserted.
 */
using System;
using System.Text;
using DbPersistence;
using Db4objects.Db4o;
using System.Xml.Serialization;
using Db4objects.Db4o.Query;
using System.Data;

namespace DbPersistence.DbObject.会员管理
{
    /// <summary>
    /// 会员等级
    /// </summary>
    public class MemberLevel : IReplication, IRelationDataBase
    {
        /// <summary>
        /// 全局唯一 ID
        /// </summary>
        public string GUID
        {
            get { return _GUID; }
            set
            {
                 _GUID=value;
            }
        }

        /// <summary>
        /// Each new instance gets a fresh GUID string here. Load and the GUID setter overwrite it,
        /// and Replication uses it as the lookup key in the destination.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        /// <summary>
        /// 最后操作时间
        /// 根据此属性新旧对象，新的对象将覆盖旧的对象
        /// </summary>
        public long LastTicks
        {
            get { return _LastTicks; }
            set
            {
                _LastTicks = value;
            }
        }
        /// <summary>
        /// Starts as the construction time in ticks (100-nanosecond units). Load replaces it with
        /// the stored value, and Update writes back whatever it holds then.
        /// </summary>
        private long _LastTicks = DateTime.Now.Ticks;
        private string _Name;
        /// <summary>
        /// 会员名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private float _ProjectRate;
        /// <summary>
        /// 工程项目折扣
        /// </summary>
        public float ProjectRate
        {
            get { return _ProjectRate; }
            set { _ProjectRate = value; }
        }
        private float _GoodsRate;
        /// <summary>
        /// 销售业务折扣
        /// </summary>
        public float GoodsRate
        {
            get { return _GoodsRate; }
            set { _GoodsRate = value; }
        }
        private long _LowGrate;
        /// <summary>
        /// 积分下限
        /// </summary>
        public long LowGrate
        {
            get { return _LowGrate; }
            set { _LowGrate = value; }
        }
        private long _UpperGrate;
        /// <summary>
        /// 积分上限
        /// </summary>
        public long UpperGrate
        {
            get { return _UpperGrate; }
            set { _UpperGrate = value; }
        }
        /// <summary>
        /// 复制到另一个数据库中
        /// </summary>
        /// <param name="destination"></param>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;
            // Looks for an object with the same _GUID in the destination. When a match comes back
            // it is returned as is and nothing is saved; only on a miss is this very object saved
            // and returned.
            var cache = destination.Query<MemberLevel>("_GUID", Util.GetString(GUID));
            if (cache == null)
            {
                cache = this;
                destination.Save(cache);
            }
            return cache;
        }

        /// <summary>
        /// Relational row key, where 0 means not yet stored. Insert sets it from the value
        /// ExecuteInsertSQL returns.
        /// </summary>
        private int _id = 0;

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
            // The table name is the runtime class name and the column names are the private field
            // names. The two arrays pair up by position, so a column added or renamed must change
            // in both at the same index.
            _id = DataContion.ExecuteInsertSQL(
                this.GetType().Name,
                new string[] { 
                    "_GUID",            
                    "_LastTicks",
                    "_Name",
					"_ProjectRate",
					"_GoodsRate",
					"_LowGrate",
					"_UpperGrate",
				
                },
                new object[] { 
                    Util.GetString( this._GUID),
                    _LastTicks,
                    Util.GetString(_Name),
					_ProjectRate,
					_GoodsRate,
					_LowGrate,
					_UpperGrate,
				
                });
        }

        public void Update(IRelationHelper DataContion)
        {
            // _GUID is left out, so a row keeps the GUID it was inserted with even if GUID was
            // changed later. The row is matched on its id.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] { 
                    
                    "_LastTicks",
                    "_Name",
					"_ProjectRate",
					"_GoodsRate",
					"_LowGrate",
					"_UpperGrate",
				
                },
            new object[] { 
                    _LastTicks,
                    Util.GetString(_Name),
					_ProjectRate,
					_GoodsRate,
					_LowGrate,
					_UpperGrate,
				
                },
            new string[] { "id" },
            new object[] { ID }
            );
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" },
            new object[] { ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            // Reads the columns by the same names Insert writes. Setting _id here makes IsNew
            // false for a positive id, so a later Save updates this row.
            _id = Util.GetInt(row["id"]);
            this._GUID = Util.GetString(row["_GUID"]);
            _LastTicks = Util.GetLong(row["_LastTicks"]);
            _Name = Util.GetString(row["_Name"]);
            _ProjectRate = Util.GetFloat(row["_ProjectRate"]);
            _GoodsRate = Util.GetFloat(row["_GoodsRate"]);
            _LowGrate = Util.GetLong(row["_LowGrate"]);
            _UpperGrate = Util.GetLong(row["_UpperGrate"]);
        
        }
    }
}
