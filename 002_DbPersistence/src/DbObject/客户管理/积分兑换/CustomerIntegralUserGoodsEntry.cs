/*
 * Records one points-redemption entry: the owning redemption ID, the warehouse account, the
 * redeemed item, the customer's points, the money deducted and the quantity. Save routes to Insert
 * or Update by ID. Insert does nothing until OwnIntegralID is positive, and Update rewrites every
 * stored column except OwnIntegralID. Load reads the stored IDs back and resolves the warehouse
 * and the item through the shared database container.
 */
using System.Data;

using GAS.Object;
using GAS.Object.TIr;

using DbPersistence.DbObject.商品管理.库存管理;

namespace DbPersistence.DbObject.客户管理.积分兑换
{
    /// <summary>
    /// 积分兑换记录(卡类)
    /// </summary>
	[GasTable("客户积分兑换记录(卡类)",false)]
    public class CustomerIntegralUserGoodsEntry : IRelationDataBase
    {
        /// <summary>
        /// 兑换积分对应的ID
        /// </summary>
		public int OwnIntegralID { get; set; }

        /// <summary>
        /// 库存商品账号
        /// </summary>
		public Warehouse TheWarehouse {
			get { return _TheWarehouse; }
			set { _TheWarehouse = value; }
		}

        /// <summary>
        /// 兑换的积分商品信息
        /// </summary>
		public IArticleOfConsumption IntergralItem {
			get { return _IntergralItem; }
			set { _IntergralItem = value; }
		}

        /// <summary>
        /// 客户的积分
        /// </summary>
		public long UserIntergral {
			get { return _UserIntergral; }
			set { _UserIntergral = value; }
		}

        /// <summary>
        /// 兑换商品扣除的金额
        /// </summary>
		public decimal BuyMoney {
			get { return _BuyMoney;}
			set { _BuyMoney = value; }
		}

        /// <summary>
        /// 兑换商品数量
        /// </summary>
		public int Number {
			get { return _Number; }
			set { _Number = value; }
		}


        #region 持久化接口
        /// <summary>
        /// Zero until Insert stores the returned key or Load reads it from a row.
        /// </summary>
        private int _id=0;

        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get
            {
                return this._id;
            }
        }

        /// <summary>
        /// 是否是新对象
        /// </summary>
        public bool IsNew
        {
            get
            {
                // An entry stays new while ID is zero or less, which is also the case after Insert
                // returned early.
                return this.ID <= 0;
            }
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

        public void Insert(IRelationHelper DataContion)
        {
			// Without a positive owner ID nothing is written and _id stays 0, so the entry remains
			// new and a later Save tries the insert again.
			if (OwnIntegralID<=0)
				return;
            // Null warehouse or item references are stored as 0; for the item only its ID is kept,
            // not its concrete type. The returned id becomes ID, so the next Save updates.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[]{
																					  "OwnIntegralID",
                                                                                      "_TheWarehouse",
                                                                                      "_IntergralItem",
                                                                                      "_UserIntergral",
                                                                                      "_BuyMoney",
                                                                                      "_Number"
                                                                                  }, new object[]{
																										 this.OwnIntegralID,
                                                                                         this._TheWarehouse==null?0:this._TheWarehouse.ID,
                                                                                         this._IntergralItem==null?0:this._IntergralItem.ID,
                                                                                         this._UserIntergral,
                                                                                         this._BuyMoney,
                                                                                         this._Number
                                                                                      });
        }

        public void Update(IRelationHelper DataContion)
        {
            // OwnIntegralID is not among the updated columns, so the owner written at insert time
            // stays on the row even if the property is changed later.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[]{
                                                                              "_TheWarehouse",
                                                                              "_IntergralItem",
                                                                              "_UserIntergral",
                                                                              "_BuyMoney",
                                                                              "_Number"
                                                                          }
                                           , new object[]{
                                                             this._TheWarehouse==null?0:this._TheWarehouse.ID,
                                                             this._IntergralItem==null?0:this._IntergralItem.ID,
                                                             this._UserIntergral,
                                                             this._BuyMoney,
                                                             this._Number
                                                         }
                                           , new string[]{"id"}, new object[]{this.ID});
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Deletes by id; the linked warehouse and goods rows are untouched.
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;
            this._id = Util.GetInt(row["id"]);
			this.OwnIntegralID = Util.GetInt(row["OwnIntegralID"]);
            this._TheWarehouse = DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id", Util.GetInt(row["_TheWarehouse"]));
            // The item is always rebuilt through a Goods query, whatever IArticleOfConsumption
            // type was assigned before saving.
            this._IntergralItem = DatabaseManager.dbManager.GetDbcontainer.Query<Goods>("id", Util.GetInt(row["_IntergralItem"]));
            // Points are read as a long and the quantity as an int, matching the field types.
            this._UserIntergral = Util.GetLong(row["_UserIntergral"]);
            this._BuyMoney = Util.GetDecimal(row["_BuyMoney"]);
            this._Number = Util.GetInt(row["_Number"]);
        }
        #endregion

        private Warehouse _TheWarehouse;
        private IArticleOfConsumption _IntergralItem;
        private long _UserIntergral;
        private decimal _BuyMoney;
        private int _Number;
    }
}
