/*
 * Holds a goods record with prices, stock limits, a discount floor and search keys, and maps it to
 * the Goods table. The category is kept as an id and is loaded only when ParentCategory is first
 * read. Stock figures come from an attached GoodsStorage, which Load builds from the
 * GoodsStockCollect rows for this goods and Util.EnterGUID. Save chooses Insert or Update from
 * IsNew, and Insert keeps the returned row id. Replication moves the goods, its category and its
 * storage parts into another object database in a fixed order, bringing MinDiscont into range
 * along the way.
 */
using System;
using System.Collections.Generic;

using DbPersistence.DbObject.商品管理.库存管理;
using DbPersistence.DbObject.提成管理;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 商品管理.
    /// </summary>
    public class Goods : IParentChild, IDeduct, IArticleOfConsumption, IReplication, IRelationDataBase
    {
        #region Fileds

        /// <summary>
        /// A fresh GUID is made per instance. Replication looks the goods up by it, Insert writes
        /// it, and Update leaves it alone.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        private long _LastTicks = DateTime.Now.Ticks;
        /// <summary>
        /// The persisted form of the category link. The ParentCategory setter and Load keep it in
        /// step, and 0 means no category.
        /// </summary>
        private int _ParentCategoryId = 0;
        /// <summary>
        /// Starts empty rather than null, because IsOwner calls StartsWith on it.
        /// </summary>
        private string _OnlyID = string.Empty;
        /// <summary>
        /// Kept as a fraction of 1 by Replication, which rescales larger values.
        /// </summary>
        private float _MinDiscont = 0;



        private List<DeductEntry> _DeductList = new List<DeductEntry>();



        /// <summary>
        /// Stays 0 until Insert or Load sets it. Equals, IsNew, Update and Delete key on it.
        /// </summary>
        private int _id = 0;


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
        public long LastTicks
        {
            get
            {
                //乐观并发
                return _LastTicks;
            }
            set
            {
                _LastTicks = value;
            }
        }
        #endregion

        #region property

        /// <summary>
        /// A cache filled either by the setter or by the lazy query in the getter.
        /// </summary>
        private GoodsCategory _ParentCategory;
        public GoodsCategory ParentCategory
        {
            get
            {
                // The container is queried only when nothing is cached and the id is positive.
                // After Load, the first read fetches the category and later reads reuse it. If the
                // query yields null, the next read queries again.
                if (_ParentCategory == null && _ParentCategoryId > 0)
                    _ParentCategory = DatabaseManager.dbManager.GetDbcontainer.Query<GoodsCategory>("id",
                                                                                                    _ParentCategoryId);



                return _ParentCategory;
            }
            // The setter copies the category's ID at the moment of assignment. A category saved
            // after being assigned leaves _ParentCategoryId at its earlier value until it is
            // assigned again.
            set
            {
                _ParentCategory = value;

                if (_ParentCategory != null)
                    _ParentCategoryId = _ParentCategory.ID;
                else
                    _ParentCategoryId = 0;
            }
        }


        public string OnlyID
        {
            get { return _OnlyID; }
            set { _OnlyID = value; }
        }


        private string _Encoding;
        public string Encoding
        {
            get
            {
                return _Encoding;
            }
            set
            {
                _Encoding = value;
            }
        }

        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        private string _NamePy;
        public string NamePy
        {
            get
            {
                return _NamePy;
            }
            set
            {
                _NamePy = value;
            }
        }

        private string _Brand;
        public string Brand
        {
            get
            {
                return _Brand;
            }
            set
            {
                _Brand = value;
            }
        }

        private string _BarCode;
        public string BarCode
        {
            get
            {
                return _BarCode;
            }
            set
            {
                _BarCode = value;
            }
        }

        private string _Unit;
        public string Unit
        {
            get
            {
                return _Unit;
            }
            set
            {
                _Unit = value;
            }
        }


        private float _MaxLimit;
        /// <summary>
        /// 商品最大限额
        /// </summary>
        public float MaxLimit
        {
            get
            {
                return _MaxLimit;
            }
            set
            {
                _MaxLimit = value;
            }
        }


        private float _MinLimit;
        /// <summary>
        /// 最小商品限额
        /// </summary>
        public float MinLimit
        {
            get
            {
                return _MinLimit;
            }
            set
            {
                _MinLimit = value;
            }
        }

        private decimal _BuyPrice;
        /// <summary>
        /// 此商品的采购价，也是成本价  RM*100*0.01
        /// </summary>
        public decimal BuyPrice
        {
            get
            {
                return _BuyPrice;
            }
            set
            {
                _BuyPrice = value;
            }
        }

        private decimal _Price;
        /// <summary>
        /// 商品 的价格(表示的是折扣前价格) RM*100*0.01
        /// </summary>
        public decimal Price
        {
            get
            {
                return _Price;
            }
            set
            {
                _Price = value;
            }
        }

        private string _Standard;
        /// <summary>
        /// 规格型号
        /// </summary>
        public string Standard
        {
            get
            {
                return _Standard;
            }
            set
            {
                _Standard = value;
            }
        }

        private string _PNO;
        /// <summary>
        /// 产品型号
        /// </summary>
        public string PNO
        {
            get
            {
                return _PNO;
            }
            set
            {
                _PNO = value;
            }
        }


        /// <summary>
        /// 此商品的最低折扣.只有此商品售出的时候此值才有用  
        /// 
        /// 如 1 表示没有折扣，0.68表示最低6.8折
        /// 
        /// </summary>
        public float MinDiscont
        {
            get { return _MinDiscont; }
            set { _MinDiscont = value; }
        }


        /// <summary>
        /// 累计购买数量
        /// </summary>
        private long _BuyNumber;
        public long BuyNumber
        {
            get
            {
                return _BuyNumber;
            }
            set
            {
                _BuyNumber = value;
            }
        }

        private string _Memo;
        public string Memo
        {
            get
            {
                return _Memo;
            }
            set
            {
                _Memo = value;
            }
        }


        /// <summary>
        /// Held in memory only; no persistence method here writes or reads it.
        /// </summary>
        private 工单.WorkOrderAlert _GoodsAlert;

        public 工单.WorkOrderAlert GoodsAlert
        {
            get { return _GoodsAlert; }
            set { _GoodsAlert = value; }
        }




        #endregion

        /// <summary>
        /// A free-text match that compares case-insensitively and returns on the first hit. The
        /// criteria may appear anywhere in NamePy, Name or Encoding, but must begin BarCode. Empty
        /// or null criteria return false.
        /// </summary>
        public bool Contains(string criteria)
        {
            if (string.IsNullOrEmpty(criteria))
                return false;

            if (NamePy.ToUpper().IndexOf(criteria.ToUpper()) >= 0)
                return true;

            if (Name.ToUpper().IndexOf(criteria.ToUpper()) >= 0)
                return true;

            if (Encoding.ToUpper().IndexOf(criteria.ToUpper()) >= 0)
                return true;

            if (BarCode.ToUpper().StartsWith(criteria.ToUpper()))
                return true;

            return false;
        }

        /// <summary>
        /// 匹配查找，encoding 和 NamePy 查找包含 XXX，BarCode 以 XXX 开始！
        /// </summary>
        /// <param name="namepy"></param>
        /// <param name="encoding"></param>
        /// <param name="barcode"></param>
        /// <param name="isOlnyStockNumber">是否只查找有库存的商品?</param>
        /// <param name="theWarehouse">库房</param>
        public bool Compare(string namepy, string encoding, string barcode, bool isOlnyStockNumber, Warehouse theWarehouse)
        {
            // Delegates with isAllFind false, so text fields match partially.
            return Compare(namepy, encoding, barcode, isOlnyStockNumber, theWarehouse, false);
        }
        /// <summary>
        /// 匹配查找，encoding 和 NamePy 查找包含 XXX，BarCode 以 XXX 开始！
        /// </summary>
        /// <param name="namepy"></param>
        /// <param name="encoding"></param>
        /// <param name="barcode"></param>
        /// <param name="isOlnyStockNumber">是否只查找有库存的商品?</param>
        /// <param name="theWarehouse">库房</param>
        /// <param name="isAllFind">是否要完全匹配?</param>
        public bool Compare(string namepy, string encoding, string barcode, bool isOlnyStockNumber, Warehouse theWarehouse, bool isAllFind)
        {
            bool flag = false;

            if (!string.IsNullOrEmpty(namepy))
            {
                if (isAllFind)
                    flag = NamePy.ToUpper() == namepy.ToUpper();
                else
                    flag = NamePy.ToUpper().IndexOf(namepy.ToUpper()) >= 0;

                if (!flag) return false;
            }

            if (!string.IsNullOrEmpty(encoding))
            {
                if (isAllFind)
                    flag = Encoding.ToUpper() == encoding.ToUpper();
                else
                    flag = Encoding.ToUpper().IndexOf(encoding.ToUpper()) >= 0;

                if (!flag) return false;
            }

            if (!string.IsNullOrEmpty(barcode))
            {
                if (isAllFind)
                    flag = BarCode.ToUpper() == barcode.ToUpper();
                else
                    flag = BarCode.ToUpper().StartsWith(barcode.ToUpper());

                if (!flag) return false;
            }

            if (isOlnyStockNumber)
            {
                // Passes theWarehouse to the storage. Without a TheStorage, StockNumber gives 0,
                // so the goods fails this filter.
                flag = StockNumber(theWarehouse) > 0;

                if (!flag) return false;
            }

            return flag;
        }

        /// <summary>
        /// Load builds it, and Replication detaches and reattaches it. Insert and Update do not
        /// store it.
        /// </summary>
        private GoodsStorage _TheStorage;
        public GoodsStorage TheStorage
        {
            get { return _TheStorage; }
            set { _TheStorage = value; }
        }
        /// <summary>
        /// 指定仓库库存量
        /// </summary>
        /// <param name="theWarehouse"></param>
        /// <returns></returns>
        public float StockNumber(Warehouse theWarehouse)
        {
            if (TheStorage != null)
            {
                return TheStorage.GetGoodsStockNumber(theWarehouse);
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// The money counterpart of StockNumber, also 0 without storage.
        /// </summary>
        public decimal StockMoney(Warehouse theWarehouse)
        {
            if (TheStorage != null)
            {
                return TheStorage.GetGoodsStockMoney(theWarehouse);
            }
            else
            {
                return 0;
            }
        }

        public GoodsStorage GetGoodsStorage()
        {
            return TheStorage;
        }

        #region ==================================IParentChild 成员

        /// <summary>
        /// Equality is by database ID, so two instances that have never been saved, both with ID 0,
        /// compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is Goods)) return false;

            Goods dest = obj as Goods;

            return dest.ID == this.ID;
        }

        /// <summary>
        /// True for a null argument. Otherwise it is true when the argument's OnlyID is a prefix of
        /// this OnlyID, which includes an argument whose OnlyID is empty.
        /// </summary>
        public bool IsOwner(IParentChild theParentOrChild)
        {
            if (theParentOrChild == null) return true;

            if (this.OnlyID.StartsWith(theParentOrChild.OnlyID)) return true;

            return false;
        }

        #endregion

        #region ==================================================IDeduct 成员

        public List<DeductEntry> DeductList
        {
            get { return _DeductList; }
            set { _DeductList = value; }
        }

        #endregion

        #region IParentChild 成员

        /// <summary>
        /// Goes through the property, so calling it may trigger the lazy category query.
        /// </summary>
        public IParentChild GetIParent()
        {
            return this.ParentCategory;
        }

        #endregion

        #region ==================================================IReplication 成员

        /// <summary>
        /// Looks up the GUID in the destination and returns the match if there is one. Otherwise it
        /// replicates the category, normalizes MinDiscont, saves this same instance, then saves the
        /// storage parts and saves the goods again. The source object's category, discount and
        /// storage references are changed along the way.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;

            Goods dest = destination.Query<Goods>("_GUID", Util.GetString(this.GUID));

            if (dest == null)
            {
                if (this.ParentCategory != null)
                    this.ParentCategory = this.ParentCategory.Replication(destination) as GoodsCategory;

                #region 折扣转移
                // The storage is held in a local variable so it survives the detach below.
                GoodsStorage storage = this.TheStorage;

                //复制折扣
                if (this.MinDiscont < 0)
                    this.MinDiscont = 0;

                while (this.MinDiscont > 1)
                    this.MinDiscont /= 10;

                #endregion

                // Detaching makes the first Save of dest run with no storage attached. The storage
                // is attached again only after its parts have been saved.
                this.TheStorage = null;

                dest = this;
                destination.Save(dest);

                // storage.Replication receives the already-saved dest. The stock collects, each
                // non-null entry and the storage itself are then saved before the storage is
                // reattached and dest is saved once more.
                if (storage != null)
                {

                    storage.Replication(destination, dest);
                    destination.Save(storage.GoodsStockcollects);

                    if (storage.StorageEntryList != null)
                        foreach (GoodsStorageEntry e in storage.StorageEntryList)
                        {
                            if (e != null)
                                destination.Save(e);
                        }
                    destination.Save(storage);

                    dest.TheStorage = storage;
                }
                destination.Save(dest);
            }

            return dest;
        }

        #endregion

        #region==================================================IRelationDataBase 成员

        public int ID
        {
            get { return this._id; }
        }
        public bool IsNew
        {
            get { return this.ID <= 0; }
        }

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
        /// <summary>
        /// Writes to the literal table "Goods". The category is written from _ParentCategoryId
        /// rather than the object, so a category that was never loaded is still persisted. Columns
        /// and values pair up by position and must stay in step with Update and Load.
        /// </summary>
        public void Insert(IRelationHelper DataContion)
        {
            this._id = DataContion.ExecuteInsertSQL("Goods",
                new string[]{
                 "_GUID",
                 "_LastTicks",
                 "_ParentCategory",
                 "_OnlyID",
                 "_Encoding",
                 "_Name",
                 "_NamePy",
                 "_Brand",
                 "_BarCode",
                 "_Unit",
                 "_MaxLimit",
                 "_MinLimit",
                 "_BuyPrice",
                 "_Price",
                 "_Standard",
                 "_PNO",
                 "_MinDiscont",
                 "_BuyNumber",
                 "_Memo"
                 },
                new object[]{
                 this._GUID,
                 this._LastTicks,
                 this._ParentCategoryId,
                 Util.GetString(this._OnlyID),
                 Util.GetString(this._Encoding),
                 Util.GetString(this._Name),
                 Util.GetString(this._NamePy),
                 Util.GetString(this._Brand),
                 Util.GetString(this._BarCode),
                 Util.GetString(this._Unit),
                 this._MaxLimit,
                 this._MinLimit,
                 this._BuyPrice,
                 this._Price,
                 Util.GetString(this._Standard),
                 Util.GetString(this._PNO),
                 this._MinDiscont,
                 this._BuyNumber,
                 Util.GetString(this._Memo)
                }
                );
        }
        /// <summary>
        /// Uses the same columns as Insert except _GUID, matched on id.
        /// </summary>
        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL("Goods",
                new string[]{
                 "_LastTicks",
                 "_ParentCategory",
                 "_OnlyID",
                 "_Encoding",
                 "_Name",
                 "_NamePy",
                 "_Brand",
                 "_BarCode",
                 "_Unit",
                 "_MaxLimit",
                 "_MinLimit",
                 "_BuyPrice",
                 "_Price",
                 "_Standard",
                 "_PNO",
                 "_MinDiscont",
                 "_BuyNumber",
                 "_Memo"
                 },
                new object[]{
                 this._LastTicks,
                 this._ParentCategoryId,
                 Util.GetString(this._OnlyID),
                 Util.GetString(this._Encoding),
                 Util.GetString(this._Name),
                 Util.GetString(this._NamePy),
                 Util.GetString(this._Brand),
                 Util.GetString(this._BarCode),
                 Util.GetString(this._Unit),
                 this._MaxLimit,
                 this._MinLimit,
                 this._BuyPrice,
                 this._Price,
                 Util.GetString(this._Standard),
                 Util.GetString(this._PNO),
                 this._MinDiscont,
                 this._BuyNumber,
                 Util.GetString(this._Memo)
                },
                 new string[] { "id" },
                 new object[] { this.ID }
            );
        }
        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL("Goods",
                 new string[] { "id" },
                 new object[] { this.ID }
            );
        }
        /// <summary>
        /// The category is not queried here; only its id is read, for the lazy getter. A new
        /// GoodsStorage replaces any earlier one each time Load runs, and only its stock collects
        /// are filled here.
        /// </summary>
        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;

            this._id = Util.GetInt(row["id"]);

            this._GUID = Util.GetString(row["_GUID"]);
            this._LastTicks = Util.GetLong(row["_LastTicks"]);
            this._ParentCategoryId = Util.GetInt(row["_ParentCategory"]);
            this._OnlyID = Util.GetString(row["_OnlyID"]);
            this._Encoding = Util.GetString(row["_Encoding"]);
            this._Name = Util.GetString(row["_Name"]);
            this._NamePy = Util.GetString(row["_NamePy"]);
            this._Brand = Util.GetString(row["_Brand"]);
            this._BarCode = Util.GetString(row["_BarCode"]);
            this._Unit = Util.GetString(row["_Unit"]);
            this._MaxLimit = Util.GetFloat(row["_MaxLimit"]);
            this._MinLimit = Util.GetFloat(row["_MinLimit"]);
            this._BuyPrice = Util.GetDecimal(row["_BuyPrice"]);
            this._Price = Util.GetDecimal(row["_Price"]);
            this._Standard = Util.GetString(row["_Standard"]);
            this._PNO = Util.GetString(row["_PNO"]);
            this._MinDiscont = Util.GetFloat(row["_MinDiscont"]);
            this._BuyNumber = Util.GetLong(row["_BuyNumber"]);
            this._Memo = Util.GetString(row["_Memo"]);

            //加载库存信息
            this.TheStorage = new GoodsStorage();

            this.TheStorage.OwnGoodsID = this.ID;

            // Selects the GoodsStockCollect rows whose _ownGoods equals this ID and whose
            // _enterGUID equals Util.EnterGUID, so both conditions must match.
            this.TheStorage.GoodsStockcollects = DatabaseManager.dbManager.GetDbcontainer.Query<GoodsStockCollect>(
                                                                                        new string[]{
                                                                                                        "_ownGoods",
                                                                                                        "_enterGUID"
                                                                                                    },
                                                                                        new object[]{
                                                                                                        this.ID,
                                                                                                        Util.EnterGUID
                                                                                                    }
                                                                             );
        }
        #endregion
    }
}
