/*
 * Stores one line of a remote goods transfer in a relational table named after the class, through
 * IRelationHelper. The line links to its parent by an integer ParentID and is written only when
 * ParentID is positive. Update never rewrites ParentID or GUID. Load resolves the goods and the
 * warehouse by stored id through DatabaseManager.dbManager.GetDbcontainer.
 */
using System;
using System.Text;
using System.Data;
using DbPersistence.DbObject.财务管理;


namespace DbPersistence.DbObject.商品管理.商品单据.商品远程调拨单
{
    //商品远程调拨单
    //gy*-system:int 主表编号
    //gz-system:DataBaseObject@Goods 调拨商品
    //ha-system:DataBaseObject@Warehouse 出库仓库
    //hb*-system:String 调拨商品名称快照
    //hc-system:float 调拨数量
    //hd-system:decimal 调拨金额
    public class GoodsRemoteRedeployEntry : IRelationDataBase
    {
        /// <summary>
        /// Each new instance gets a fresh GUID and the current tick count. Load overwrites both
        /// with the stored values.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        private long _LastTicks = DateTime.Now.Ticks;
        private int _id = 0;
        /// <summary>
        /// ParentID is only a wrapper over gy; the other properties wrap fields the same way.
        /// </summary>
        public int ParentID { set { gy = value; } get { return gy; } }
        public string GUID
        {
            get { return this._GUID; }

            set { this._GUID = value; }
        }


        public long LastTicks
        {
            get { return _LastTicks; }
            set { _LastTicks = value; }
        }
        private int gy;


        public Goods OwnGoods { set { gz = value; } get { return gz; } }
        private Goods gz;


        public Warehouse TheWarehouse { set { ha = value; } get { return ha; } }
        private Warehouse ha;


        public string Name { set { hb = value; } get { return hb; } }
        private string hb;


        public float Number { set { hc = value; } get { return hc; } }
        private float hc;


        public decimal BuyMoney { set { hd = value; } get { return hd; } }
        private decimal hd;


        /// <summary>
        /// Equality compares only ID. Two unsaved lines, both with ID 0, therefore count as equal,
        /// which affects list lookups such as Contains or Remove.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            GoodsRemoteRedeployEntry newobj = obj as GoodsRemoteRedeployEntry;
            if (newobj == null) return false;
            return newobj.ID == this.ID;
        }
        #region 接口DbPersistence.DbObject.IRelationDataBase成员



        public int ID { get { return _id; } }


        public bool IsNew { get { return this.ID <= 0; } }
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
            // When ParentID is 0 or less nothing is inserted and _id stays 0. IsNew then remains
            // true, so a later Save tries the insert again.
            if (ParentID > 0)
                _id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[] { "ParentID", "_GUID", "_LastTicks", "OwnGoods", "TheWarehouse", "Name", "Number", "BuyMoney" }, new object[] { ParentID, Util.GetString(this._GUID), _LastTicks, OwnGoods == null ? 0 : OwnGoods.ID, TheWarehouse == null ? 0 : TheWarehouse.ID, Util.GetString(Name), Number, BuyMoney });
        }
        public void Update(IRelationHelper DataContion)
        {
            // LastTicks is written as currently held; it is not refreshed here.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] { "_LastTicks", "OwnGoods", "TheWarehouse", "Name", "Number", "BuyMoney" }, new object[] { _LastTicks, OwnGoods == null ? 0 : OwnGoods.ID, TheWarehouse == null ? 0 : TheWarehouse.ID, Util.GetString(Name), Number, BuyMoney }, new string[] { "id" }, new object[] { ID });
        }
        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
        }
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            ParentID = Util.GetInt(row["ParentID"]);
            this._GUID = Util.GetString(row["_GUID"]);
            _LastTicks = Util.GetLong(row["_LastTicks"]);
            // A missing reference was stored as 0 by Insert and Update. The query then looks for
            // id 0.
            OwnGoods = DatabaseManager.dbManager.GetDbcontainer.Query<Goods>("id", Util.GetInt(row["OwnGoods"]));
            TheWarehouse = DatabaseManager.dbManager.GetDbcontainer.Query<Warehouse>("id", Util.GetInt(row["TheWarehouse"]));
            Name = Util.GetString(row["Name"]);
            Number = Util.GetFloat(row["Number"]);
            BuyMoney = Util.GetDecimal(row["BuyMoney"]);

        }

        #endregion




    }
}
