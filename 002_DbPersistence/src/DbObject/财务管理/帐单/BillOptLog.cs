/*
 * Records one payment operation against a document: its type, status, paid and discounted amounts,
 * who entered it, and the GUID of the paid document. The two enums are kept as ints so they are
 * written and read as plain integers. Save sends new logs to Insert and the others to Update.
 * Insert writes nothing while PayGUID is empty, and Update leaves the creation time and GUID
 * columns untouched. Replication looks the log up by GUID in the destination and saves this
 * instance only when it is absent.
 */
using System;
using System.Text;
using System.Data;

namespace DbPersistence.DbObject.财务管理.帐单
{
    /// <summary>
    /// 支付日志
    /// </summary>
    public class BillOptLog : IReplication, IRelationDataBase
    {
        /// <summary>
        /// Stored as the enum's underlying int. The getter converts back with Enum.ToObject, so a
        /// stored number with no matching member still comes back as that number cast to
        /// EDocumentType.
        /// </summary>
        int _DocumentType;
        /// <summary>
        /// 单据类型
        /// </summary>
        public EDocumentType DocumentType
        {
            get { return (EDocumentType)Enum.ToObject(typeof(EDocumentType), _DocumentType); }
            set { _DocumentType = (int)value; }
        }
        /// <summary>
        /// Defaults to the construction time. Insert writes it through the connection's SQL date
        /// conversion, and Load reads it back.
        /// </summary>
        DateTime _CreatTime=DateTime.Now;
        /// <summary>
        /// 日志建立时间
        /// </summary>
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }

        /// <summary>
        /// Uses the same int storage as _DocumentType and is converted to EDocumentStat on read.
        /// </summary>
        int _Stat;
        /// <summary>
        /// 支付状态 
        /// </summary>
        public EDocumentStat Stat
        {
            get { return (EDocumentStat)Enum.ToObject(typeof(EDocumentStat), _Stat); }
            set { _Stat = (int)value; }
        }

        private decimal _PayMoney;
        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal PayMoney
        {
            get { return _PayMoney; }
            set { _PayMoney = value; }
        }

        private decimal _PrefeMoney;
        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal PrefeMoney
        {
            get { return _PrefeMoney; }
            set { _PrefeMoney = value; }
        }

        private string _EnterGUID;
        /// <summary>
        /// 登记人GUID
        /// </summary>
        public string EnterGUID
        {
            get { return _EnterGUID; }
            set { _EnterGUID = value; }
        }

        private string _EnterName;
        /// <summary>
        /// 登记人姓名
        /// </summary>
        public string EnterName
        {
            get { return _EnterName; }
            set { _EnterName = value; }
        }

        /// <summary>
        /// Starts empty, and Insert adds no row until it is set.
        /// </summary>
        string _PayGUID=string.Empty;
        /// <summary>
        /// 支付单据的GUID
        /// 通过此GUID获取支付单据
        /// </summary>
        public string PayGUID
        {
            get { return _PayGUID; }
            set { _PayGUID = value; }
        }

        /// <summary>
        /// Each new log gets its own GUID, which Replication matches on; Update never rewrites it.
        /// </summary>
        string _GUID= System.Guid.NewGuid().ToString();
        public string GUID
        {
            get { return this._GUID; }
            set { this._GUID= value; }
        }
        private long _LastTicks = DateTime.Now.Ticks;//同步辅助用，同步比较的唯一标识，
        /// <summary>
        /// 最后的修改时间
        /// </summary>
        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }

        #region IReplication 成员

        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;
            // When a log with this GUID is already in the destination, that log is returned and
            // nothing is saved.
            BillOptLog t = destination.Query<BillOptLog>("_GUID", Util.GetString(this.GUID));
            if (t == null)
            {
                t = this;
                destination.Save(t);
            }

            return t;
        }

        #endregion

        #region IRelationDataBase 成员
        private int _id=0;
        public int ID{get{return _id;}}

        /// <summary>
        /// A log that was never inserted, including one skipped for lacking a PayGUID, keeps ID 0
        /// and still counts as new.
        /// </summary>
        public bool IsNew{get{return ID <= 0;}}

        public void Save(IRelationHelper DataContion)
        {
            if (IsNew)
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
            // With no PayGUID the method returns without writing a row. ID stays 0, so the next
            // Save tries Insert again.
            if (string.IsNullOrEmpty(this._PayGUID))
                return;
            // Writes ten columns. The key it returns becomes ID, which switches later Saves to
            // Update.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[] { "_DocumentType",
                                "_Stat",
                                 "_CreatTime",
                                 "_PayMoney",
                                 "_PrefeMoney",
                                 "_EnterGUID",
                                 "_EnterName",
                                 "_PayGUID",
                                 "_GUID",
                                "_LastTicks"
                },
                new object[] {  _DocumentType,
                                                 _Stat,
                                                  DataContion.GetSQLDateTime(_CreatTime),
                                                  _PayMoney,
                                                  _PrefeMoney,
                                                  Util.GetString(_EnterGUID),
                                                  Util.GetString(_EnterName),
                                                  Util.GetString(_PayGUID),
                                                  Util.GetString(this._GUID),
                                                  _LastTicks
                 });
        }

        public void Update(IRelationHelper DataContion)
        {
            // Omits _CreatTime and _GUID, so both keep the values written at insert time even if
            // the fields change.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] {
                             "_DocumentType",
                                "_Stat",
                                 "_PayMoney",
                                 "_PrefeMoney",
                                 "_EnterGUID",
                                 "_EnterName",
                                 "_PayGUID",
                                "_LastTicks"},
                new object[] {  _DocumentType,
                                                 _Stat,
                                                  _PayMoney,
                                                  _PrefeMoney,
                                                  Util.GetString(_EnterGUID),
                                                  Util.GetString(_EnterName),
                                                  Util.GetString(_PayGUID),
                                                  _LastTicks
                                                  },
                 new string[] { "id" },
                new object[] { this.ID }
                );
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;
            // DocumentType and Stat are loaded as raw ints and only converted when their
            // properties are read.
            this._id = Util.GetInt(row["id"]);
            this._DocumentType = Util.GetInt(row["_DocumentType"]);
            this._Stat = Util.GetInt(row["_Stat"]);
            this._CreatTime = Util.GetDateTime(row["_CreatTime"]);
            this._PayMoney = Util.GetDecimal(row["_PayMoney"]);
            this._PrefeMoney = Util.GetDecimal(row["_PrefeMoney"]);
            this._EnterGUID = Util.GetString(row["_EnterGUID"]);
            this._EnterName = Util.GetString(row["_EnterName"]);
            this._PayGUID = Util.GetString(row["_PayGUID"]);
            this._GUID = Util.GetString(row["_GUID"]);
            this._LastTicks = Util.GetLong(row["_LastTicks"]);
        }

        #endregion
    }
}
