/*
 * Defines two stored records. A person record holds contact and birth details and is filled only
 * from a DataRow. A post record can be copied into an object database by replication or written as
 * a table row through an IRelationHelper. Both start with a fresh GUID string and the current tick
 * count, and loading overwrites them. Post sends Save to Insert or Update depending on whether it
 * has an id yet. Insert keeps the id that the helper returns, so later saves of the same object
 * update that row.
 */
using System;
using System.Text;
using System.Data;
using DbPersistence.ImpPersistence;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 人员信息类。
    /// </summary>
    public class Persion
    {
        /// <summary>
        /// 唯一标识
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        /// <summary>
        /// Each new instance gets its own GUID string; load replaces it with the stored value, so a
        /// loaded person keeps the identity it was saved with.
        /// </summary>
        public string GUID
        {
            get
            {
                return this._GUID;
            }
            set
            {
                this._GUID = value;
            }
        }

        /// <summary>
        /// Defaults to the construction time in ticks (100-nanosecond units); load replaces it with
        /// the stored count.
        /// </summary>
        private long _LastTicks = DateTime.Now.Ticks;
        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }

        private bool _IsExchange;
        /// <summary>
        /// 是否交换后的
        /// </summary>
        public bool IsExchange
        {
            get { return _IsExchange; }
            set { _IsExchange = value; }
        }

        private String _Name;
        /// <summary>
        /// 姓名
        /// </summary>
        public String Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private String _NamePY;
        /// <summary>
        /// 姓名拼音首字谜 
        /// </summary>
        public String NamePY
        {
            get { return _NamePY; }
            set { _NamePY = value; }
        }

        private Sex _Sex;
        /// <summary>
        /// 性别
        /// </summary>
        public Sex Sex
        {
            get { return _Sex; }
            set { _Sex = value; }
        }

        private String _TelePhone;
        /// <summary>
        /// 电话
        /// </summary>
        public String TelePhone
        {
            get { return _TelePhone; }
            set { _TelePhone = value; }
        }

        private String _Mobile;
        /// <summary>
        /// 手机号
        /// </summary>
        public String Mobile
        {
            get { return _Mobile; }
            set { _Mobile = value; }
        }

        /// <summary>
        /// Stays DateTime.MinValue until it is set or loaded from a row.
        /// </summary>
        private DateTime _BirthDay = DateTime.MinValue;
        /// <summary>
        /// 生日日期[仅保留日期部分]
        /// </summary>
        public DateTime BirthDay
        {
            get { return _BirthDay; }
            set { _BirthDay = value; }
        }

        private bool _IsLunar;
        /// <summary>
        /// 是否阴历
        /// </summary>
        public bool IsLunar
        {
            get { return _IsLunar; }
            set { _IsLunar = value; }
        }

        private String _Address;
        /// <summary>
        /// 联系地址
        /// </summary>
        public String Address
        {
            get { return _Address; }
            set { _Address = value; }
        }

        private String _Memo;
        /// <summary>
        /// 备注说明
        /// </summary>
        public String Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }

        /// <summary>
        /// Does nothing when the row is null, leaving the defaults in place. Each column goes
        /// through a Util converter matching the field's type. The helper argument is not used
        /// here.
        /// </summary>
        public void load(DataRow Row, IRelationHelper DataContion)
        {
            if (Row == null)
                return;
            this._GUID = Util.GetString(Row["_GUID"]);
            this._LastTicks = Util.GetLong(Row["_LastTicks"]);

            this.IsExchange = Util.GetBoolean(Row["_isexchange"]);
            this.Name = Util.GetString(Row["_Name"]);
            this.NamePY = Util.GetString(Row["_NamePY"]);
            // The stored integer is cast straight to Sex with no range check, so any number
            // becomes a Sex value even if Sex defines no member for it.
            this.Sex = (Sex)Util.GetInt(Row["_Sex"]);
            this.TelePhone = Util.GetString(Row["_TelePhone"]);
            this.Mobile = Util.GetString(Row["_Mobile"]);
            this.BirthDay = Util.GetDateTime(Row["_BirthDay"]);
            this.IsLunar = Util.GetBoolean(Row["_IsLunar"]);
            this.Address = Util.GetString(Row["_Address"]);
            this.Memo = Util.GetString(Row["_Memo"]);
        }

    }

    /// <summary>
    /// 岗位管理
    /// </summary>
    public class Post : IReplication, IRelationDataBase
    {
        /// <summary>
        /// 唯一标识
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        /// <summary>
        /// Defaults to a new GUID string; Replication uses it to find an existing copy of this post
        /// in the destination.
        /// </summary>
        public string GUID
        {
            get
            {
                return this._GUID;
            }
            set
            {
                this._GUID = value;
            }
        }

        private long _LastTicks = DateTime.Now.Ticks;
        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }

        private String _Name;
        /// <summary>
        /// 名称
        /// </summary>
        public String Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Looks for a post with the same GUID in the destination. If one is found, that stored
        /// object is returned in place of this one. Otherwise this instance is saved there and
        /// returned. A null destination gives null.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;
            Post self = destination.Query<Post>("_GUID", Util.GetString(this.GUID));
            if (self == null)
            {
                self = this;
                destination.Save(self);
            }
            return self;
        }

        /// <summary>
        /// Stays 0 until Insert or Load sets it; IsNew treats any value of 0 or below as not yet
        /// stored.
        /// </summary>
        private int _id = 0;
        public int ID
        {
            get { return _id; }
        }

        public bool IsNew
        {
            get
            {
                //根据对象的ID来进行判定，当等于0的情况下，算新对象
                return this.ID <= 0;
            }
        }

        /// <summary>
        /// Chooses the operation from IsNew: a post with id 0 is inserted, and after a successful
        /// Insert the same call on the same object updates.
        /// </summary>
        public void Save(IRelationHelper DataContion)
        {
            if (this.IsNew)
            {
                this.Insert(DataContion);
            }
            else
            {
                this.Update(DataContion);
            }
        }

        public void Insert(IRelationHelper DataContion)
        {
            // The table name is the runtime class name. The id returned by the helper becomes this
            // post's id, which makes IsNew false.
            this._id = DataContion.ExecuteInsertSQL(GetType().Name, new String[] { "_GUID", "_LastTicks", "_Name" },
                new object[] { Util.GetString(this._GUID), _LastTicks, Util.GetString(_Name) });
        }

        public void Update(IRelationHelper DataContion)
        {
            // The row is matched by id. The GUID is not among the updated columns, so it stays as
            // it was written at insert.
            DataContion.ExecuteUpdateSQL(GetType().Name, new String[] { "_LastTicks", "_Name" },
               new object[] { _LastTicks, Util.GetString(_Name) }, new string[] { "id" }, new object[] { this.ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Removes the row with this id. The in-memory id is left unchanged, so IsNew stays
            // false afterwards.
            DataContion.ExecuteDeleteSQL(GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        /// <summary>
        /// Reads the id as well as the data, so a later Save on a loaded post updates its row
        /// instead of inserting a new one.
        /// </summary>
        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;
            this._id = Util.GetInt(row["id"]);

            this._GUID = Util.GetString(row["_GUID"]);
            this._LastTicks = Util.GetLong(row["_LastTicks"]);
            this._Name = Util.GetString(row["_Name"]);
        }

    }
}
