/*
 * Holds one goods line of a stocktake, tied to its parent stocktake by ParentID, and saves it to
 * its own relational table. The linked report item is persisted only as an id; the object is
 * fetched lazily through the shared database container on first read. The setter keeps the id in
 * step with the object. Insert requires a positive ParentID.
 */
using System.Text;
using DbPersistence.DbObject.报表;
using System.Data;

namespace DbPersistence.DbObject
{
    /// <summary>
    /// 商品盘点表
    /// </summary>
    public class GoodsStocktakeEntry : IRelationDataBase
    {
        /// <summary>
        /// Id of the owning stocktake; it must be positive for Insert to write anything and is not
        /// changed by Update.
        /// </summary>
        int _ParentID = 0;
        public int ParentID
        {
            get { return _ParentID; }
            set { _ParentID = value; }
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
        /// Defaults to zero, unlike the goods in/out line, which starts at one.
        /// </summary>
        float _Number = 0;
        /// <summary>
        /// 数量
        /// </summary>
        public float Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        decimal _BuyMoney = 0;
        /// <summary>
        /// 成本进价
        /// </summary>
        public decimal BuyMoney
        {
            get { return _BuyMoney; }
            set { _BuyMoney = value; }
        }

        ReportItem _ReportItem;
        /// <summary>
        /// The id that Insert and Update persist; it stays the source of truth while _ReportItem is
        /// only a cache.
        /// </summary>
        int _ReportItemID = 0;
        public ReportItem TheReportItem
        {
            get
            {
                // Fetches on first read when only the id is known; an id of 0 or less never
                // queries and yields null.
                if (_ReportItem == null && _ReportItemID > 0)
                    _ReportItem = DatabaseManager.dbManager.GetDbcontainer.Query<ReportItem>("id", _ReportItemID);
                return _ReportItem;
            }
            set
            {
                _ReportItem = value;
                // Setting null clears the id as well, so the next save stores 0.
                if (value != null) _ReportItemID = value.ID;
                else _ReportItemID = 0;
            }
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
            // Without a parent id nothing is written and the entry stays IsNew.
            if (this.ParentID <= 0) return;
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[] { "ParentID", "_OwnGoods", "_Name", "_Number", "_BuyMoney",
                    "_ReportItem"},
                new object[] { this.ParentID, this._OwnGoods == null ? 0 : this._OwnGoods.ID, Util.GetString(this._Name), this._Number, this._BuyMoney,
                    _ReportItemID });
        }

        /// <summary>
        /// Updates every column except ParentID, matching the row by id.
        /// </summary>
        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                new string[] { "_OwnGoods", "_Name", "_Number", "_BuyMoney",
                    "_ReportItem"},
                new object[] { this._OwnGoods == null ? 0 : this._OwnGoods.ID, Util.GetString(this._Name), this._Number, this._BuyMoney,
                    _ReportItemID
                },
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
            this.ParentID = Util.GetInt(row["ParentID"]);
            this._OwnGoods = DatabaseManager.dbManager.GetDbcontainer.Query<Goods>("id",Util.GetInt(row["_OwnGoods"]));
            this._Name = Util.GetString(row["_Name"]);
            this._Number = Util.GetFloat(row["_Number"]);
            this._BuyMoney = Util.GetDecimal(row["_BuyMoney"]);
            // Only the id is read; the cached object is cleared so that the next TheReportItem
            // read queries it fresh.
            this._ReportItemID = Util.GetInt(row["_ReportItem"]);
            this._ReportItem = null;
        }
        #endregion
    }
}
