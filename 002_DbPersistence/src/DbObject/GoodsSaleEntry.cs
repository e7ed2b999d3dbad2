/*
 * Holds one goods line of a sale and maps it to a table named after the class: the goods, its
 * warehouse and report item, price, quantity, discount, and the audit and verification state. Save
 * picks Insert or Update from ID. Load refills the fields from a DataRow; it resolves the goods
 * and warehouse at once through the global DatabaseManager container, but keeps the report item as
 * an id and fetches it on first read. Replication copies the line into another object database,
 * carrying its goods, warehouse and report item across first so the ids it writes point at rows
 * there. For commission, the line exposes its goods as the owning project and forwards the goods'
 * deduction list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using DbPersistence;//引入DeB持久化类库//

namespace DbPersistence.DbObject
{
    //--------是IReplication接口和IRelationDataBase接口智能生成的代码--------//
    /// <summary>
    /// 销售记录的商品项
    /// </summary>
    public class GoodsSaleEntry : 提成管理.IProjectDeduct, 提成管理.IDeduct, IRelationDataBase
    {
        /// <summary>
        /// Insert writes nothing while this is null or empty, so a line must get its document
        /// number before its first Save.
        /// </summary>
        public String OwnWorkId { get; set; } //是销售或开单对应单据的单据编号,方便查询，程序端暂不使用。

        // FIELD LIST
        // 私有属性
        private Goods _OwnGoods;

        /// <summary>
        /// Each new instance gets a fresh GUID. Load replaces it with the stored one, and
        /// Replication looks lines up by it in the target database.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        /// <summary>
        /// 全局唯一标识ID, 用来唯一标识指定的实体
        /// </summary>
        public string GUID
        {
            get
            {
                return _GUID;
            }
            set
            {
                _GUID = value;
            }
        }

        /// <summary>
        /// Report item foreign key as stored in the table, with 0 meaning none. It is kept apart
        /// from _ReportItem so Load can defer the lookup, and so Insert and Update can write the
        /// key without fetching the object.
        /// </summary>
        private int _ReportItemID = 0;
        /// <summary>
        /// Cache for the item named by _ReportItemID, filled on first read.
        /// </summary>
        private 报表.ReportItem _ReportItem = null;


        /// <summary>
        /// 商品来自哪个部门, 报表数据归属
        /// </summary>
        /// 
        public 报表.ReportItem TheReportItem
        {
            get
            {
                // The cached object is reused once set; Load clears it with the id it reads.
                if (_ReportItem == null && _ReportItemID > 0)
                    _ReportItem = DatabaseManager.dbManager.GetDbcontainer.Query<报表.ReportItem>("id", _ReportItemID);
                // Example: after Load reads 7, the first read queries the container for id 7 and
                // later reads reuse that result. With an id of 0 or less, nothing is queried and
                // null comes back.
                return _ReportItem;
            }
            set
            {
                // The setter keeps the key in step with the object: setting an item with ID 12
                // stores 12, and setting null stores 0. That key is what Insert and Update write.
                _ReportItem = value;
                if (value == null)
                    _ReportItemID = 0;
                else
                    _ReportItemID = value.ID;
            }
        }

        /// <summary>
        /// 导出的商品
        /// </summary>
        public Goods OwnGoods
        {
            get { return _OwnGoods; }
            set { _OwnGoods = value; }
        }

        private Warehouse _TheWarehouse;
        /// <summary>
        /// 该商品来自哪个仓库
        /// </summary>
        public Warehouse TheWarehouse
        {
            get { return _TheWarehouse; }
            set { _TheWarehouse = value; }
        }
        private string _DeductEmpNameList;
        /// <summary>
        /// 计算提成的员工名单
        /// </summary>
        public string DeductEmpNameList
        {
            get { return _DeductEmpNameList; }
            set { _DeductEmpNameList = value; }
        }
        private bool _IsAuditOk;
        /// <summary>
        /// 是否审核成功
        /// </summary>
        public bool IsAuditOk
        {
            get { return _IsAuditOk; }
            set { _IsAuditOk = value; }
        }
        private bool _IsVerify = false;
        /// <summary>
        /// 是否已经核销项目
        /// </summary>
        public bool IsVerify
        {
            get { return _IsVerify; }
            set { _IsVerify = value; }
        }
        private string _VerifyName;
        /// <summary>
        /// 该商品是谁核销
        /// </summary>
        public string VerifyName
        {
            get { return _VerifyName; }
            set { _VerifyName = value; }
        }
        private float _LastVerifyNumber = 0;
        /// <summary>
        /// 上次核销的数量
        /// </summary>
        public float LastVerifyNumber
        {
            get { return _LastVerifyNumber; }
            set { _LastVerifyNumber = value; }
        }
        private string _Name;
        /// <summary>
        /// 商品名
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private decimal _BuyMoney;
        /// <summary>
        /// 进货金额
        /// </summary>
        public decimal BuyMoney
        {
            get { return _BuyMoney; }
            set { _BuyMoney = value; }
        }

        private decimal _Price = 0;
        /// <summary>
        /// 售价
        /// </summary>
        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        /// <summary>
        /// A new line starts at quantity 1 and discount rate 1 rather than 0; Load overwrites both
        /// with the stored values.
        /// </summary>
        private float _Number = 1;
        /// <summary>
        /// 数量
        /// </summary>
        public float Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        private float _Rate = 1;
        /// <summary>
        /// 折扣率
        /// </summary>
        public float Rate
        {
            get { return _Rate; }
            set { _Rate = value; }
        }

        private decimal _Preference = 0;
        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal Preference
        {
            get { return _Preference; }
            set { _Preference = value; }
        }

        /// <summary>
        /// Held in memory only: Insert, Update and Load neither read nor write this list.
        /// </summary>
        private List<DbPersistence.DbObject.提成管理.ProjectDeductEntry> _DeductEntryList = new List<DbPersistence.DbObject.提成管理.ProjectDeductEntry>();
        /// <summary>
        /// 以下是本项目的提成实体列表
        /// </summary>
        public List<DbPersistence.DbObject.提成管理.ProjectDeductEntry> DeductEntryList
        {
            get { return _DeductEntryList; }
            set { _DeductEntryList = value; }
        }


        /// <summary>
        /// 产生此商品所属的项目
        /// </summary>
        public IArticleOfConsumption OwnProject
        {
            get
            {
                // The goods itself is returned as the project, so this is null whenever OwnGoods
                // is.
                return _OwnGoods;
            }
        }

        /// <summary>
        /// 是否提取商品提成
        /// </summary>
        public bool IsGoodsDeduct
        {
            get
            {
                // Every sale line reports that goods commission applies; there is no per-line
                // switch.
                return true;
            }
        }

        /// <summary>
        /// 获取商品提成项目
        /// </summary>
        public List<DbPersistence.DbObject.提成管理.DeductEntry> DeductList
        {
            get
            {
                // Reads through to the current goods on each call, so the list follows whatever
                // OwnGoods holds now, and is null when there are no goods.
                if (OwnGoods != null)
                    return OwnGoods.DeductList;
                else
                    return null;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        #region IReplication 实现接口方法区

        /// <summary>
        /// 数据复制方法 供数据合并时候使用
        /// </summary>
        /// <param name="destination">目标数据库</param>
        /// <returns></returns>
        internal GoodsSaleEntry Replication(IObjectDatabase destination)
        {
            // 如果目标不存在直接返回this
            if (destination == null) return this;

            // An existing copy is matched by GUID. When one is found it is returned as is, and
            // this object and its references are left untouched.
            GoodsSaleEntry other = destination.Query<GoodsSaleEntry>("_GUID", Util.GetString(GUID));
            if (other == null)
            {
                // A line held with an empty GUID gets a new one here, so later replications can
                // find its copy in the target.
                if (string.IsNullOrEmpty(GUID))
                    GUID = System.Guid.NewGuid().ToString();

                // References are replicated before the save because Insert writes their IDs;
                // saving first would store source-side ids. A result of another type becomes null
                // through the as cast and is written as 0.
                if (OwnGoods != null)
                    OwnGoods = OwnGoods.Replication(destination) as Goods;
                if (TheWarehouse != null)
                    TheWarehouse = TheWarehouse.Replication(destination) as Warehouse;
                // Reading TheReportItem here may first load the item from the global container by
                // its stored id. The target's copy then replaces it, and the setter updates
                // _ReportItemID.
                if (TheReportItem != null)
                    TheReportItem = TheReportItem.Replication(destination) as 报表.ReportItem;

                // The same instance, not a copy, is saved into the target and returned.
                destination.Save(this);
                other = this;
            }
            return other;
        }

        #endregion

        #region IRelationDataBase 实现接口方法区

        /// <summary>
        /// Set only by Insert, from the value the helper returns, and by Load. The property has no
        /// setter, so IsNew stays true until one of them assigns a positive id.
        /// </summary>
        int _id = 0;
        /// <summary>
        /// 标识ID, 用来标识表中的数据行
        /// </summary>
        public int ID { get { return _id; } }

        /// <summary>
        /// 判断是否是新数据, 如果标识ID小于等于0，判断为新数据
        /// </summary>
        public bool IsNew { get { return ID <= 0; } }


        /// <summary>
        /// 数据库操作方法，根据 标识ID是否小于等于0而判断是 新增到数据库 或者 修改数据库中的数据
        /// </summary>
        /// <param name="DataContion"></param>
        public void Save(IRelationHelper DataContion)
        {
            // An entry whose Insert returned early because OwnWorkId was empty keeps ID 0, so
            // every later Save tries Insert again.
            if (IsNew)
            {
                // 新增入数据库
                Insert(DataContion);
            }
            else
            {
                // 更新本地数据库
                Update(DataContion);
            }
        }

        /// <summary>
        /// 插入到数据库（非数据库使用者，请勿随便调用此方法）
        /// </summary>
        /// <param name="DataContion"></param>
        public void Insert(IRelationHelper DataContion)
        {
            if (string.IsNullOrEmpty(OwnWorkId)) return;

            // The column and value arrays are matched by position, so a new field must go in at
            // the same index in both. The table name is the runtime type name, so a subclass would
            // target its own table. References are stored as their IDs, with 0 for none.
            _id = DataContion.ExecuteInsertSQL(
                // 修改表名成类名
                GetType().Name,

                new string[]
                {
                    "OwnWorkId", 
                    "_GUID", 
                   // 修改字段列表
                      "_OwnGoods", 
                      "_ReportItem", 
                      "_TheWarehouse", 
                      "_Name", 
                      "_Price", 
                      "_Number", 
                      "_Rate", 
                      "_Preference", 
                      "_DeductEmpNameList", 
                      "_IsAuditOk",
                      "_IsVerify",
                      "_VerifyName",
                      "_LastVerifyNumber",
                      "_BuyMoney"

                },

                new object[]
                {
                    Util.GetString(OwnWorkId),
                    Util.GetString(this._GUID),
                    _OwnGoods == null ? 0 : _OwnGoods.ID ,
                    _ReportItemID ,
                    _TheWarehouse == null ? 0 : _TheWarehouse.ID ,
                    Util.GetString(_Name),
                      _Price, 
                      _Number, 
                      _Rate, 
                      _Preference, 
                      Util.GetString(_DeductEmpNameList), 
                      _IsAuditOk, 
                      _IsVerify, 
                      Util.GetString(_VerifyName), 
                      _LastVerifyNumber, 
                      _BuyMoney 
                }
            );
        }

        /// <summary>
        /// 更新数据到数据库（非数据库使用者，请勿随便调用此方法）
        /// </summary>
        /// <param name="DataContion"></param>
        public void Update(IRelationHelper DataContion)
        {
            // Uses the same columns as Insert minus _GUID, so an update never rewrites the
            // identity Replication matches on. The row is chosen by id, which is 0 for a line
            // never inserted.
            DataContion.ExecuteUpdateSQL(
                 // 修改表名成类名
                GetType().Name,

                new string[]
                {
                    "OwnWorkId", 
                   // 修改字段列表
                      "_OwnGoods", 
                      "_ReportItem", 
                      "_TheWarehouse", 
                      "_Name", 
                      "_Price", 
                      "_Number", 
                      "_Rate", 
                      "_Preference", 
                      "_DeductEmpNameList", 
                      "_IsAuditOk",
                      "_IsVerify",
                      "_VerifyName",
                     "_LastVerifyNumber",
                      "_BuyMoney"

                },

                new object[]
                {
                    Util.GetString(OwnWorkId),
                    _OwnGoods == null ? 0 : _OwnGoods.ID ,
                    _ReportItemID ,
                    _TheWarehouse == null ? 0 : _TheWarehouse.ID ,
                    Util.GetString(_Name),
                      _Price, 
                      _Number, 
                      _Rate, 
                      _Preference, 
                      Util.GetString(_DeductEmpNameList), 
                      _IsAuditOk, 
                      _IsVerify, 
                      Util.GetString(_VerifyName), 
                      _LastVerifyNumber, 
                      _BuyMoney 

                },

                new string[]
                {
                    "id"
                },

                new object[]
                {
                    ID
                }
            );
        }


        /// <summary>
        /// 从数据库表删除记录（非数据库使用者，请勿随便调用此方法）
        /// </summary>
        /// <param name="DataContion"></param>
        public void Delete(IRelationHelper DataContion)
        {
            // Removes only the row matching ID. The referenced goods, warehouse and report item
            // rows stay, and the object in memory keeps its ID.
            DataContion.ExecuteDeleteSQL(
                   // 修改表名成类名
                GetType().Name,

                new string[]
                {
                    // 按照ID删除该行记录
                    "id"
                },

                new object[]
                {
                    ID
                }
            );
        }

        /// <summary>
        /// 装载（更新）对象中的数据
        /// </summary>
        /// <param name="row"></param>
        /// <param name="DataContion"></param>
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            // A null row leaves every field as it was.
            if (row == null) return;
            // 装载标识ID
            _id = Util.GetInt(row["id"]);

            OwnWorkId = Util.GetString(row["OwnWorkId"]);
            this._GUID = Util.GetString(row["_GUID"]);
            // Goods and warehouse are fetched right away through the global container, not through
            // DataContion, so each loaded line costs one query per reference.
            _OwnGoods = DatabaseManager.dbManager.GetDbcontainer.Query<Goods>("id", Util.GetInt(row["_OwnGoods"]));
            // Only the key is taken here; the item itself waits for the first read of
            // TheReportItem.
            _ReportItemID = Util.GetInt(row["_ReportItem"]);
            _ReportItem = null;
            _TheWarehouse = DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id", Util.GetInt(row["_TheWarehouse"]));

            _Name = Util.GetString(row["_Name"]);
            _Price = Util.GetDecimal(row["_Price"]);
            // Number, Rate and LastVerifyNumber are float fields while the money fields are
            // decimal, and each is read with the matching Util converter.
            _Number = Util.GetFloat(row["_Number"]);
            _Rate = Util.GetFloat(row["_Rate"]);
            _Preference = Util.GetDecimal(row["_Preference"]);
            _DeductEmpNameList = Util.GetString(row["_DeductEmpNameList"]);
            _IsAuditOk = Util.GetBoolean(row["_IsAuditOk"]);
            _IsVerify = Util.GetBoolean(row["_IsVerify"]);
            _VerifyName = Util.GetString(row["_VerifyName"]);
            _LastVerifyNumber = Util.GetFloat(row["_LastVerifyNumber"]);
            _BuyMoney = Util.GetDecimal(row["_BuyMoney"]);
        }

        #endregion
    }
}
