/*
 * Holds one goods line of a stock in or out record, linked to that record by OwnStockID, and saves
 * it to its own relational table through IRelationHelper. Goods and warehouse are stored as ids
 * and resolved again through the shared database container on Load. The owner id must be set
 * before Save, because Insert does nothing without it.
 */
using System.Text;
using DbPersistence.DbObject;
using System.Data;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 商品进出表
    /// </summary>
    public class GoodsEntry : IRelationDataBase
    {
        /// <summary>
        /// Id of the owning stock record; it must be positive before Insert and is never rewritten
        /// by Update.
        /// </summary>
        int _OwnStockID = 0;
        public int OwnStockID
        {
            get { return _OwnStockID; }
            set { _OwnStockID = value; }
        }

        Goods _OwnGoods;
        /// <summary>
        /// 所属商品
        /// </summary>
        public Goods OwnGoods
        {
            get { return _OwnGoods; }
            set { _OwnGoods = value; }
        }

        Warehouse _TheWarehouse;
        public Warehouse TheWarehouse
        {
            get { return _TheWarehouse; }
            set { _TheWarehouse = value; }
        }

        string _Name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Defaults to one unit.
        /// </summary>
        float _Number = 1;
        /// <summary>
        /// 数量
        /// </summary>
        public float Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        decimal _Preference = 0;
        /// <summary>
        /// 优惠程度
        /// </summary>
        public decimal Preference
        {
            get { return _Preference; }
            set { _Preference = value; }
        }
        #region IRelationDataBase 成员
        int _id = 0;
        public int ID
        {
            get { return _id; }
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

        public void Insert(IRelationHelper DataContion)
        {
            // Without an owner id nothing is written and _id stays 0, so the entry remains IsNew
            // and a later Save retries the insert.
            if (this.OwnStockID <= 0) return;
            // The names and values arrays must stay in matching order; a null goods or warehouse
            // is stored as 0.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[] { "OwnStockID","_OwnGoods", "_TheWarehouse", "_Name", "_Number", "_Preference" },
                new object[] { this.OwnStockID, this._OwnGoods == null ? 0 : this._OwnGoods.ID, this._TheWarehouse == null ? 0 : this._TheWarehouse.ID, Util.GetString(this._Name), this._Number, this._Preference });
        }

        public void Update(IRelationHelper DataContion)
        {
            // OwnStockID is left out, so an existing row keeps the owner it was inserted with.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                new string[] { "_OwnGoods", "_TheWarehouse", "_Name", "_Number", "_Preference" },
                new object[] { this._OwnGoods == null ? 0 : this._OwnGoods.ID, this._TheWarehouse == null ? 0 : this._TheWarehouse.ID, Util.GetString(this._Name), this._Number, this._Preference },
                new string[] { "id" }, new object[] { this.ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            this._id = Util.GetInt(row["id"]);
            this.OwnStockID = Util.GetInt(row["OwnStockID"]);
            // Both references are looked up by id in the shared container rather than read from
            // the row.
            this._OwnGoods = DatabaseManager.dbManager.GetDbcontainer.Query<Goods>("id",Util.GetInt(row["_OwnGoods"]));
            this._TheWarehouse = DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id", Util.GetInt(row["_TheWarehouse"]));
            this._Name = Util.GetString(row["_Name"]);
            this._Number = Util.GetFloat(row["_Number"]);
            this._Preference = Util.GetDecimal(row["_Preference"]);
        }
        #endregion
    }
}
