/*
 * Records one sale line: the goods sold, the warehouse, the buyer, the work document it belongs
 * to, and prices and quantities. The buyer is held as an ICustomer, and its concrete type name is
 * kept alongside so Load can query the right type again. Replication finds an existing copy by the
 * work ID together with buy money, number and money rather than by GUID. Otherwise it replicates
 * the warehouse, goods and buyer first and then saves this instance. Rows are written and read
 * through an IRelationHelper in the same column order by Insert, Update and Load.
 */
using System;

using System.Text;
using System.Data;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 商品销售日志
    /// </summary>
    public class GoodsSaleLog : IReplication,IRelationDataBase
    {
        /// <summary>
        /// 本表主键
        /// </summary>
        string _GUID = Guid.NewGuid().ToString();
        public string GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        /// <summary>
        /// 商品所属仓库(数据仓库)
        /// </summary>
        Warehouse _StockWare;
        public Warehouse StockWare
        {
            get { return _StockWare; }
            set { _StockWare = value; }
        }


        /// <summary>
        /// 日志产生时间
        /// </summary>
        DateTime _CreatDate;
        public DateTime CreatDate
        {
            get { return _CreatDate; }
            set { _CreatDate = value; }
        }


        /// <summary>
        /// 商品
        /// </summary>
        Goods _OwnGoods;
        public Goods OwnGoods
        {
            get { return _OwnGoods; }
            set { _OwnGoods = value; }
        }

        /// <summary>
        /// 商品名
        /// </summary>
        string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }


        /// <summary>
        /// 供应商(客户)对象  用于反查
        /// </summary>
        ICustomer _TheCompany;
        /// <summary>
        /// Holds the full type name of the current buyer and is kept in step by the TheCompany
        /// setter. It is persisted so Load can tell which type to query.
        /// </summary>
        string _TheCompanyClassType = string.Empty;
        public ICustomer TheCompany
        {
            get { return _TheCompany; }
            set
            {
                _TheCompany = value;
                // Setting null clears the type name to empty, which makes Load skip the buyer
                // lookup.
                if (value != null)
                    _TheCompanyClassType = value.GetType().FullName;
                else
                    _TheCompanyClassType = string.Empty;
            }
        }

        /// <summary>
        /// 供应商客户名
        /// </summary>
        string _CustomerName;
        public string CustomerName
        {
            get { return _CustomerName; }
            set { _CustomerName = value; }
        }


        /// <summary>
        /// 操作人员
        /// </summary>
        string _OptPersion;
        public string OptPersion
        {
            get { return _OptPersion; }
            set { _OptPersion = value; }
        }


        /// <summary>
        /// 关联的单据
        /// </summary>
        string _TheWorkId;
        public string TheWorkId
        {
            get { return _TheWorkId; }
            set { _TheWorkId = value; }
        }




        /// <summary>
        /// 进货费用(保留用)
        /// </summary>
        decimal _BuyMoney;
        public decimal BuyMoney
        {
            get { return _BuyMoney; }
            set { _BuyMoney = value; }
        }


        /// <summary>
        /// 售价
        /// </summary>
        decimal _Price;
        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }


        /// <summary>
        /// 折扣
        /// </summary>
        float _Rate;
        public float Rate
        {
            get { return _Rate; }
            set { _Rate = value; }
        }


        /// <summary>
        /// 实售
        /// </summary>
        decimal _Money;
        public decimal Money
        {
            get { return _Money; }
            set { _Money = value; }
        }


        /// <summary>
        /// 数量
        /// </summary>
        float _Number;
        public float Number
        {
            get { return _Number; }
            set { _Number = value; }
        }


        /// <summary>
        /// 未结算数量
        /// </summary>
        float _NoSettleNumber;
        public float NoSettleNumber
        {
            get { return _NoSettleNumber; }
            set { _NoSettleNumber = value; }
        }


        /// <summary>
        /// 退货数量
        /// </summary>
        float _ReturnGoodsNumber;
        public float ReturnGoodsNumber
        {
            get { return _ReturnGoodsNumber; }
            set { _ReturnGoodsNumber = value; }
        }


        /// <summary>
        /// 销售总量
        /// </summary>
        float _TotalSaleNumber;
        public float TotalSaleNumber
        {
            get { return _TotalSaleNumber; }
            set { _TotalSaleNumber = value; }
        }



        #region IReplication 成员

        public IReplication Replication(IObjectDatabase destination)
        {
            GoodsSaleLog theGoodsSaleLog;
            if (destination == null)
                return null;

            // Two logs count as the same record when work ID, buy money, number and money all
            // match. Two identical lines on one work document therefore replicate as one.
            theGoodsSaleLog = destination.Query<GoodsSaleLog>(new string[]{"_TheWorkId","_BuyMoney","_Number","_Money" }, new object[] {Util.GetString(this.TheWorkId),this._BuyMoney,this._Number,this.Money});
            if (theGoodsSaleLog == null)
            {
                
                // An empty GUID, for example one loaded empty or set empty, is replaced before
                // saving.
                if (string.IsNullOrEmpty(this._GUID))
                    this._GUID = Guid.NewGuid().ToString();

                // Each linked object is replicated before this log is saved, so the IDs written on
                // save belong to the destination's records.
                if (StockWare != null)
                    StockWare = StockWare.Replication(destination) as Warehouse;

                if (OwnGoods != null)
                    OwnGoods = OwnGoods.Replication(destination) as Goods;


                // Assigning through the setter also refreshes the stored type name to that of the
                // replicated buyer.
                if (TheCompany != null)
                    TheCompany = TheCompany.Replication(destination) as ICustomer;

                theGoodsSaleLog = this;
                destination.Save(theGoodsSaleLog);
            }

            return theGoodsSaleLog;
        }

        #endregion

        #region IRelationDataBase 成员

        int _id = 0;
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
            // Column names pair by position with the values. The buyer's type name goes just
            // before its ID, and any missing link is written as 0. The returned key becomes this
            // log's ID.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[] {"_GUID","_StockWare","_CreatDate","_OwnGoods","_Name","_TheCompanyClassType","_TheCompany","_CustomerName","_OptPersion","_TheWorkId","_BuyMoney","_Price","_Rate","_Money","_Number","_NoSettleNumber","_ReturnGoodsNumber","_TotalSaleNumber"},
                new object[] 
                {
                    Util.GetString(this._GUID),
                    (this._StockWare==null)?0:this._StockWare.ID,
                    DataContion.GetSQLDateTime(this._CreatDate),
                    (this._OwnGoods==null)?0:this._OwnGoods.ID,
                    Util.GetString(this._Name),
                    Util.GetString(this._TheCompanyClassType),
                    (this._TheCompany==null)?0:this._TheCompany.ID,
                    Util.GetString(this._CustomerName),
                    Util.GetString(this._OptPersion),
                    Util.GetString(this._TheWorkId),
                    this._BuyMoney,
                    this._Price,
                    this._Rate,
                    this._Money,
                    this._Number,
                    this._NoSettleNumber,
                    this._ReturnGoodsNumber,
                    this._TotalSaleNumber
                });
        }

        public void Update(IRelationHelper DataContion)
        {
            // Same columns as Insert minus "_GUID", so the GUID of a stored log is never changed
            // by an update.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                new string[] { "_StockWare", "_CreatDate", "_OwnGoods", "_Name", "_TheCompanyClassType", "_TheCompany", "_CustomerName", "_OptPersion", "_TheWorkId", "_BuyMoney", "_Price", "_Rate", "_Money", "_Number", "_NoSettleNumber", "_ReturnGoodsNumber", "_TotalSaleNumber" },
                new object[] 
                {
                    (this._StockWare==null)?0:this._StockWare.ID,
                    DataContion.GetSQLDateTime(this._CreatDate),
                    (this._OwnGoods==null)?0:this._OwnGoods.ID,
                    Util.GetString(this._Name),
                    Util.GetString(this._TheCompanyClassType),
                    (this._TheCompany==null)?0:this._TheCompany.ID,
                    Util.GetString(this._CustomerName),
                    Util.GetString(this._OptPersion),
                    Util.GetString(this._TheWorkId),
                    this._BuyMoney,
                    this._Price,
                    this._Rate,
                    this._Money,
                    this._Number,
                    this._NoSettleNumber,
                    this._ReturnGoodsNumber,
                    this._TotalSaleNumber
                }, new string[] { "id" }, new object[] { this.ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Deletes by ID only; the in-memory ID is not reset.
            DataContion.ExecuteDeleteSQL(this.GetType().Name,
                  new string[] { "id" }, new object[] { this.ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            // A null row leaves the object untouched.
            if (row == null)
                return;

            this._id = Util.GetInt(row["id"]);
            this._GUID = Util.GetString(row["_GUID"]);
            // Warehouse and goods are looked up by stored ID through the shared container rather
            // than the helper passed in.
            this._StockWare = DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id", Util.GetInt(row["_StockWare"]));
            _CreatDate = Util.GetDateTime(row["_CreatDate"]);
            _OwnGoods = DatabaseManager.dbManager.GetDbcontainer.Query<Goods>("id", Util.GetInt(row["_OwnGoods"]));
            _Name = Util.GetString(row["_Name"]);
            _TheCompanyClassType = Util.GetString(row["_TheCompanyClassType"]);

            if (!string.IsNullOrEmpty(_TheCompanyClassType))
            {
                // Type.GetType is called with throwOnError false and ignoreCase true, so an
                // unresolvable name returns null instead of throwing. A full name without assembly
                // is only found in the calling assembly or the core library.
                Type theType = Type.GetType(_TheCompanyClassType, false, true);
                if (theType != null)
                    _TheCompany = DatabaseManager.dbManager.GetDbcontainer.Query(theType, "id", Util.GetInt(row["_TheCompany"])) as ICustomer;
            }

            _CustomerName = Util.GetString(row["_CustomerName"]);
            _OptPersion = Util.GetString(row["_OptPersion"]);
            _TheWorkId = Util.GetString(row["_TheWorkId"]);
            _BuyMoney = Util.GetDecimal(row["_BuyMoney"]);
            _Price = Util.GetDecimal(row["_Price"]);
            // Rate and all quantities are floats, while prices and money are decimals, matching
            // the field types used on save.
            _Rate = Util.GetFloat(row["_Rate"]);
            _Money = Util.GetDecimal(row["_Money"]);
            _Number = Util.GetFloat(row["_Number"]);
            _NoSettleNumber = Util.GetFloat(row["_NoSettleNumber"]);
            _ReturnGoodsNumber = Util.GetFloat(row["_ReturnGoodsNumber"]);
            _TotalSaleNumber = Util.GetFloat(row["_TotalSaleNumber"]);
        }
             

        #endregion
    }
}
