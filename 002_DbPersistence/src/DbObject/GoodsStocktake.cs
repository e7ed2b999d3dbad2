/*
 * Models a stock count document for one warehouse, carrying header fields and a list of
 * counted-goods entries, and persists it relationally and into an object database. Insert saves
 * the header, keeps the generated id and then saves each entry with that id as ParentID. Update
 * rewrites the header, removes rows for dropped entries and saves the remaining ones. Load
 * restores the header, fetches the warehouse by its stored id and reloads the entries by ParentID.
 * Replication first replaces the warehouse and each entry's goods and report item with their
 * destination copies, then saves the document itself.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;


namespace DbPersistence.DbObject
{
    /// <summary>
    /// 商品盘点文档
    /// </summary>
    public class GoodsStocktake : IDocument, IReplication, IRelationDataBase
    {
        private int _id = 0;
        public GoodsStocktake()
        {
        }

        private string _WorkId;
        //文档编号
        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }
        /// <summary>
        /// Stored as the warehouse id, or 0 when unset.
        /// </summary>
        private Warehouse _TheWarehouse;
        //所属仓库
        public Warehouse TheWarehouse
        {
            get { return _TheWarehouse; }
            set { _TheWarehouse = value; }
        }

        private DateTime _CreatTime;
        //制单日期
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }
        private string _OptPerson;
        //操作人
        public string OptPerson
        {
            get { return _OptPerson; }
            set { _OptPerson = value; }
        }
        /// <summary>
        /// Written as given; nothing here recomputes it from the entries.
        /// </summary>
        private decimal _TotaleMoney;
        /// <summary>
        /// 总计金额
        /// </summary>
        public decimal TotaleMoney
        {
            get { return _TotaleMoney; }
            set { _TotaleMoney = value; }
        }
        /// <summary>
        /// Status held as an integer; its column is named _NewStat, not _Stat as in
        /// GoodsSaleReturn.
        /// </summary>
        private int _NewStat;
        public EDocumentStat Stat
        {
            get { return (EDocumentStat)Enum.ToObject(typeof(EDocumentStat), _NewStat); }
            set { _NewStat = (int)value; }
        }
        private string _Memo;
        //备注
        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }
        private List<GoodsStocktakeEntry> _GoodsList = new List<GoodsStocktakeEntry>();
        //商品列表
        public List<GoodsStocktakeEntry> GoodsList
        {
            get { return _GoodsList; }
            set { _GoodsList = value; }
        }


        #region 接口成员

        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;

            // The warehouse and each entry's references are swapped for the objects Replication
            // returns in the destination before this document is saved there.
            if (TheWarehouse != null)
                TheWarehouse = TheWarehouse.Replication(destination) as Warehouse;

            if (GoodsList != null)
            {
                foreach (GoodsStocktakeEntry entry in GoodsList)
                {
                    if (entry != null)
                    {
                        // Null entries are skipped; OwnGoods and TheReportItem are each replicated
                        // only when set.
                        if (entry.OwnGoods != null)
                            entry.OwnGoods = entry.OwnGoods.Replication(destination) as Goods;
                        if (entry.TheReportItem != null)
                            entry.TheReportItem = entry.TheReportItem.Replication(destination) as DbObject.报表.ReportItem;
                    }
                }
            }

            destination.Save(this);
            return this;
        }

        /// <summary>
        /// 认获唯一编号。
        /// </summary>
        public int ID
        {
            get { return _id; }
        }
        /// <summary>
        /// 是否是新的(无论是否保存到数据库中)
        /// </summary>
        public bool IsNew
        {
            // Zero until Insert or Load assigns an id, so Save chooses Insert for new documents.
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
            // Column names are the private field names. The returned id is stored before the loop
            // so each entry gets a valid ParentID.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[] { "_WorkId", "_TheWarehouse", "_CreatTime", "_OptPerson", "_TotaleMoney", "_NewStat", "_Memo", }, new object[] { Util.GetString(_WorkId), _TheWarehouse == null ? 0 : _TheWarehouse.ID, DataContion.GetSQLDateTime(_CreatTime), Util.GetString(_OptPerson), _TotaleMoney, _NewStat, Util.GetString(_Memo), });
            foreach (GoodsStocktakeEntry entry in GoodsList)
            {
                entry.ParentID = ID;
                entry.Save(DataContion);
            }
        }
        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] { "_WorkId", "_TheWarehouse", "_CreatTime", "_OptPerson", "_TotaleMoney", "_NewStat", "_Memo", }, new object[] { Util.GetString(_WorkId), _TheWarehouse == null ? 0 : _TheWarehouse.ID, DataContion.GetSQLDateTime(_CreatTime), Util.GetString(_OptPerson), _TotaleMoney, _NewStat, Util.GetString(_Memo), }, new string[] { "id" }, new object[] { ID });
            // Rows of entries that are no longer in the list are deleted.
            Util.DeleteRemoved<GoodsStocktakeEntry>(DataContion, "ParentID", ID, GoodsList);
            // Stamping ParentID again lets entries added after loading attach to this document
            // when they are saved.
            foreach (GoodsStocktakeEntry entry in GoodsList)
            {
                entry.ParentID = ID;
                entry.Save(DataContion);
            }
        }
        public void Delete(IRelationHelper DataContion)
        {
            // Deletes entry rows through each entry, then the header row by id.
            foreach (GoodsStocktakeEntry entry in GoodsList)
            {
                entry.Delete(DataContion);
            }
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            _WorkId = Util.GetString(row["_WorkId"]);
            // Related objects come from the shared container at DatabaseManager.dbManager, not
            // from the DataContion passed in.
            _TheWarehouse = DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id", Util.GetInt(row["_TheWarehouse"]));
            _CreatTime = Util.GetDateTime(row["_CreatTime"]);
            _OptPerson = Util.GetString(row["_OptPerson"]);
            _TotaleMoney = Util.GetDecimal(row["_TotaleMoney"]);
            _NewStat = Util.GetInt(row["_NewStat"]);
            _Memo = Util.GetString(row["_Memo"]);

            // Reloading entries by ParentID replaces the whole list with what is stored for this
            // ID.
            GoodsList = DatabaseManager.dbManager.GetDbcontainer.QueryList<GoodsStocktakeEntry>("ParentID", ID);
        }

        #endregion
    }
}
