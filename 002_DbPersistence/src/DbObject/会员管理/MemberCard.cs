/*
 * Holds a member card that can be stored in two ways: copied into an object database by
 * Replication, or written to relational tables through IRelationHelper. Save picks Insert while
 * the card has no database id and Update afterwards. Both write the card row and then save every
 * preference project entry with ParentID set to the card's GUID, so the GUID is what links child
 * rows to the card. Category, level and customer are stored as their ID, or 0 when null, and Load
 * resolves them again through the shared database container. In the parent-child hierarchy the
 * category is the card's parent.
 */
namespace DbPersistence.DbObject.会员管理
{
    using DbPersistence.DbObject.收银;
    using System;
    using System.Collections.Generic;
    using System.Data;

    public class MemberCard : IParentChild, IReplication, IRelationDataBase
    {
        /// <summary>
        /// Generated at construction. Replication uses it as the lookup key in the destination, and
        /// relational storage writes it as each project entry's ParentID.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        private long _LastTicks = 0L;
        private bool _IsExchange = false;
        private string _OwnEnterpriseGuid = string.Empty;
        private string _MemberNubmer = null;
        private string _Encoding = null;
        private MemberCategory _TheCategory = null;
        private MemberLevel _Level = null;
        private bool _OlnyDefine = false;
        private DateTime _StarValid = DateTime.Now;
        /// <summary>
        /// Defaults to DateTime.MaxValue, so a new card has no end date until one is set.
        /// </summary>
        private DateTime _EndValid = DateTime.MaxValue;
        private string _UsePassWord = null;
        private bool _AutoUpdate = false;
        private decimal _Money = 0M;
        private long _UseCount = 0L;
        private decimal _SumMoney = 0M;
        private ICustomer _OwnCustomer = null;
        private long _Grate = 0L;
        /// <summary>
        /// Both rates start at 1 and are written as float columns by Insert and Update.
        /// </summary>
        private float _ProjectRate = 1f;
        private float _GoodsRate = 1f;
        /// <summary>
        /// Both lists start empty rather than null. Delete, Insert, Update and GetProjectEntry
        /// enumerate PreferenceProjectList without a null check, so it must not be set to null
        /// before those calls.
        /// </summary>
        private List<PreferenceGoodsEntry> _PreferenceGoodsList = new List<PreferenceGoodsEntry>();
        private List<PreferenceProjectEntry> _PreferenceProjectList = new List<PreferenceProjectEntry>();
        private string _Memo = null;
        private EMemberStat _Stat;
        /// <summary>
        /// Stat is kept here as an int, and this is the value written to and read from the _NewStat
        /// column.
        /// </summary>
        private int _NewStat;
        /// <summary>
        /// Stays 0 until Insert stores the id returned by ExecuteInsertSQL or Load reads the row's
        /// id. IsNew, Update and Delete all depend on it.
        /// </summary>
        private int _id = 0;

        public int ID
        {
            get
            {
                return this._id;
            }
        }

        /// <summary>
        /// True for any id of 0 or less, which makes Save choose Insert.
        /// </summary>
        public bool IsNew
        {
            get
            {
                return (this.ID <= 0);
            }
        }

        [EquateField(false)]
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
                return this._LastTicks;
            }
            set
            {
                this._LastTicks = value;
            }
        }

        public bool IsExchange
        {
            get
            {
                return this._IsExchange;
            }
            set
            {
                this._IsExchange = value;
            }
        }

        [EquateField(false)]
        public string OwnEnterpriseGuid
        {
            get
            {
                return this._OwnEnterpriseGuid;
            }
            set
            {
                this._OwnEnterpriseGuid = value;
            }
        }

        public string MemberNubmer
        {
            get
            {
                return this._MemberNubmer;
            }
            set
            {
                this._MemberNubmer = value;
            }
        }

        public string Encoding
        {
            get
            {
                return this._Encoding;
            }
            set
            {
                this._Encoding = value;
            }
        }

        public MemberCategory TheCategory
        {
            get
            {
                return this._TheCategory;
            }
            set
            {
                this._TheCategory = value;
            }
        }

        public MemberLevel Level
        {
            get
            {
                return this._Level;
            }
            set
            {
                this._Level = value;
            }
        }

        public bool OlnyDefine
        {
            get
            {
                return this._OlnyDefine;
            }
            set
            {
                this._OlnyDefine = value;
            }
        }

        public DateTime StarValid
        {
            get
            {
                return this._StarValid;
            }
            set
            {
                this._StarValid = value;
            }
        }

        public DateTime EndValid
        {
            get
            {
                return this._EndValid;
            }
            set
            {
                this._EndValid = value;
            }
        }

        public string UsePassWord
        {
            get
            {
                return this._UsePassWord;
            }
            set
            {
                this._UsePassWord = value;
            }
        }

        public bool AutoUpdate
        {
            get
            {
                return this._AutoUpdate;
            }
            set
            {
                this._AutoUpdate = value;
            }
        }

        public decimal Money
        {
            get
            {
                return this._Money;
            }
            set
            {
                this._Money = value;
            }
        }

        public long UseCount
        {
            get
            {
                return this._UseCount;
            }
            set
            {
                this._UseCount = value;
            }
        }

        public decimal SumMoney
        {
            get
            {
                return this._SumMoney;
            }
            set
            {
                this._SumMoney = value;
            }
        }

        public ICustomer OwnCustomer
        {
            get
            {
                return this._OwnCustomer;
            }
            set
            {
                this._OwnCustomer = value;
            }
        }

        public long Grate
        {
            get
            {
                return this._Grate;
            }
            set
            {
                this._Grate = value;
            }
        }

        public float ProjectRate
        {
            get
            {
                return this._ProjectRate;
            }
            set
            {
                this._ProjectRate = value;
            }
        }

        public float GoodsRate
        {
            get
            {
                return this._GoodsRate;
            }
            set
            {
                this._GoodsRate = value;
            }
        }

        public List<PreferenceGoodsEntry> PreferenceGoodsList
        {
            get
            {
                return this._PreferenceGoodsList;
            }
            set
            {
                this._PreferenceGoodsList = value;
            }
        }

        public List<PreferenceProjectEntry> PreferenceProjectList
        {
            get
            {
                return this._PreferenceProjectList;
            }
            set
            {
                this._PreferenceProjectList = value;
            }
        }

        public string Memo
        {
            get
            {
                return this._Memo;
            }
            set
            {
                this._Memo = value;
            }
        }

        /// <summary>
        /// Returns _Stat, which is separate from the int behind Stat and is not set by Load, Insert
        /// or Update.
        /// </summary>
        public EMemberStat OldStat
        {
            get
            {
                return this._Stat;
            }
        }

        /// <summary>
        /// Turns the stored int back into the enum with Enum.ToObject. An int with no matching
        /// member still converts, giving an unnamed enum value rather than an error.
        /// </summary>
        public EMemberStat Stat
        {
            get
            {
                return (EMemberStat)Enum.ToObject(typeof(EMemberStat), this._NewStat);
            }
            set
            {
                this._NewStat = (int)value;
            }
        }

        /// <summary>
        /// Returns false for null and true for the card itself. If the card has no category it
        /// returns false; otherwise the category's own IsOwner decides.
        /// </summary>
        public bool IsOwner(IParentChild theParentOrChild)
        {
            if (theParentOrChild == null)
                return false;
            if (this.Equals(theParentOrChild))
                return true;
            if (this.TheCategory == null)
                return false;
            return this.TheCategory.IsOwner(theParentOrChild);
        }

        public string Name
        {
            get
            {
                return this._MemberNubmer;
            }
        }

        /// <summary>
        /// A plain auto-property; Insert, Update and Load do not write or read it.
        /// </summary>
        public string OnlyID
        {
            get;
            set;
        }

        public IParentChild GetIParent()
        {
            return this._TheCategory;
        }

        /// <summary>
        /// Returns the destination's copy of this card, creating it on demand. Before this object
        /// is saved, its references are swapped for their replicated counterparts in the
        /// destination. The swap covers category, level, customer, each goods preference's goods
        /// and warehouse, and each project preference's project.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;

            // If a card with the same GUID already exists in the destination, that copy is
            // returned and nothing below runs, so this object's references stay unchanged.
            MemberCard mc = destination.Query<MemberCard>("_GUID", Util.GetString(this.GUID));
            if (mc == null)
            {
                if (this.TheCategory != null)
                    this.TheCategory = this.TheCategory.Replication(destination) as MemberCategory;
                if (this.Level != null)
                    this.Level = this.Level.Replication(destination) as MemberLevel;
                if (this.OwnCustomer != null)
                    this.OwnCustomer = this.OwnCustomer.Replication(destination) as ICustomer;
                // A goods entry is touched only when it is non-null and has goods. Its warehouse
                // is replicated only in that case, so a warehouse on an entry without goods is
                // left as is.
                if (this.PreferenceGoodsList != null)
                {
                    foreach (PreferenceGoodsEntry item in this.PreferenceGoodsList)
                    {
                        if ((item != null) && (item.OwnGoods != null))
                        {
                            item.OwnGoods = item.OwnGoods.Replication(destination) as Goods;
                            if (item.TheWarehouse != null)
                                item.TheWarehouse = item.TheWarehouse.Replication(destination) as Warehouse;
                        }
                    }
                }
                if (this.PreferenceProjectList != null)
                {
                    // Walks the list backwards so that RemoveAt(i) only shifts entries already
                    // visited. For example, with three entries, removing index 2 leaves indexes 1
                    // and 0 still to be checked in place.
                    for (int i = this.PreferenceProjectList.Count - 1; i >= 0; i--)
                    {
                        PreferenceProjectEntry project = this.PreferenceProjectList[i];
                        if (project != null)
                        {
                            // An entry with a project gets the replicated project. One without a
                            // project is matched by its Name against BeautyProject names in the
                            // destination. Entries that are null, or still have no project after
                            // this, are dropped.
                            if (project.OwnBeautyProject != null)
                                project.OwnBeautyProject = project.OwnBeautyProject.Replication(destination) as BeautyProject;
                            else
                                project.OwnBeautyProject = destination.Query<BeautyProject>("_Name", Util.GetString(project.Name));
                        }
                        if ((project == null) || (project.OwnBeautyProject == null))
                        {
                            this.PreferenceProjectList.RemoveAt(i);
                        }
                    }
                }
                else
                    this.PreferenceProjectList = new List<PreferenceProjectEntry>();
                try
                {
                    // The object saved into the destination is this very instance, already rewired
                    // to destination references, and the caller receives it back.
                    mc = this;
                    destination.Save(mc);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return mc;
        }

        /// <summary>
        /// Deletes each project entry's row by its own id first, then the card row by this card's
        /// id. The table name is the runtime type name, so a subclass would target its own table.
        /// </summary>
        public void Delete(IRelationHelper DataContion)
        {
            foreach (PreferenceProjectEntry item in this.PreferenceProjectList)
            {
                item.Delete(DataContion);
            }
            DataContion.ExecuteDeleteSQL(base.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        /// <summary>
        /// Column names and values are positional and must stay in the same order. References are
        /// written as their ID, or 0 when null, and dates go through GetSQLDateTime. The returned
        /// id is stored in _id, so the next Save goes to Update. PreferenceGoodsList is not written
        /// here; only project entries follow.
        /// </summary>
        public void Insert(IRelationHelper DataContion)
        {
            this._id = DataContion.ExecuteInsertSQL(
                base.GetType().Name,
                new String[] { "_GUID", "_LastTicks", "_IsExchange", "_OwnEnterpriseGuid", "_MemberNubmer", 
                           "_Encoding", "_TheCategory", "_Level", "_OlnyDefine", "_StarValid", "_EndValid", 
                           "_UsePassWord", "_AutoUpdate", "_Money", "_UseCount", "_SumMoney", 
                           "_OwnCustomer", "_Grate", "_ProjectRate", "_GoodsRate", "_Memo", "_NewStat" },
                new Object[] { 
                        Util.GetString(this._GUID), 
                        this._LastTicks, 
                        this._IsExchange, 
                        Util.GetString(this._OwnEnterpriseGuid),
                        Util.GetString(this._MemberNubmer), 
                        Util.GetString(this._Encoding), 
                        (this._TheCategory == null) ? 0 : this._TheCategory.ID, 
                        (this._Level == null) ? 0 : this._Level.ID, 
                        this._OlnyDefine, 
                        DataContion.GetSQLDateTime(this._StarValid), 
                        DataContion.GetSQLDateTime(this._EndValid), 
                        Util.GetString(this._UsePassWord), 
                        this._AutoUpdate, 
                        this._Money,
                        this._UseCount,
                        this._SumMoney, 
                        (this._OwnCustomer == null) ? 0 : this._OwnCustomer.ID, 
                        this._Grate, 
                        this._ProjectRate, 
                        this._GoodsRate,
                        Util.GetString(this._Memo), 
                        this._NewStat });

            // Each entry takes this card's GUID as ParentID before saving. Its own IsNew decides
            // whether it is inserted or updated.
            foreach (PreferenceProjectEntry ppe in this.PreferenceProjectList)
            {
                ppe.ParentID = this._GUID;
                ppe.Save(DataContion);
            }
        }



        /// <summary>
        /// Returns without change for a null row. _GUID is read before the project list query at
        /// the end, so the child entries are fetched by the loaded GUID rather than the one
        /// generated at construction.
        /// </summary>
        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;

            this._id = Util.GetInt(row["id"]);
            this._GUID = Util.GetString(row["_GUID"]);
            this._LastTicks = Util.GetLong(row["_LastTicks"]);
            this._IsExchange = Util.GetBoolean(row["_IsExchange"]);
            this._OwnEnterpriseGuid = Util.GetString(row["_OwnEnterpriseGuid"]);
            this._MemberNubmer = Util.GetString(row["_MemberNubmer"]);
            this._Encoding = Util.GetString(row["_Encoding"]);
            // A stored 0 from a null reference is still passed to the container query by id, so
            // what comes back for 0 depends on that query.
            this._TheCategory = DatabaseManager.dbManager.GetDbcontainer.Query<MemberCategory>("id", Util.GetInt(row["_TheCategory"]));
            this._Level = DatabaseManager.dbManager.GetDbcontainer.Query<MemberLevel>("id", Util.GetInt(row["_Level"]));
            this._OlnyDefine = Util.GetBoolean(row["_OlnyDefine"]);
            this._StarValid = Util.GetDateTime(row["_StarValid"]);
            this._EndValid = Util.GetDateTime(row["_EndValid"]);
            this._UsePassWord = Util.GetString(row["_UsePassWord"]);
            this._AutoUpdate = Util.GetBoolean(row["_AutoUpdate"]);
            this._Money = Util.GetDecimal(row["_Money"]);
            this._UseCount = Util.GetLong(row["_UseCount"]);
            this._SumMoney = Util.GetDecimal(row["_SumMoney"]);
            // The concrete Customer type is queried even though the field is typed as ICustomer.
            this._OwnCustomer = DatabaseManager.dbManager.GetDbcontainer.Query<Customer>("id", Util.GetInt(row["_OwnCustomer"]));
            this._Grate = Util.GetLong(row["_Grate"]);
            this._ProjectRate = Util.GetFloat(row["_ProjectRate"]);
            this._GoodsRate = Util.GetFloat(row["_GoodsRate"]);
            this._Memo = Util.GetString(row["_Memo"]);
            this._NewStat = Util.GetInt(row["_NewStat"]);
            // Replaces the list with the entries whose ParentID equals this card's GUID.
            this.PreferenceProjectList = DatabaseManager.dbManager.GetDbcontainer.QueryList<PreferenceProjectEntry>("ParentID", this._GUID);
        }

        /// <summary>
        /// Returns null for a null or empty GUID. Otherwise it returns the first non-null entry
        /// whose GUID matches, or null when none does.
        /// </summary>
        public PreferenceProjectEntry GetProjectEntry(string projGUID)
        {
            if (string.IsNullOrEmpty(projGUID))
                return null;
            foreach (PreferenceProjectEntry ppe in this.PreferenceProjectList)
            {
                if ((ppe != null) && (ppe.GUID == projGUID))
                    return ppe;
            }
            return null;
        }
        public void Save(IRelationHelper DataContion)
        {
            if (this.IsNew)
                this.Insert(DataContion);
            else
                this.Update(DataContion);
        }


        /// <summary>
        /// Keyed on id. _GUID is not among the updated columns, so an update never changes the
        /// stored GUID that links the child entries.
        /// </summary>
        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(
                        base.GetType().Name,
                        new String[] { "_LastTicks", "_IsExchange", "_OwnEnterpriseGuid", "_MemberNubmer", "_Encoding", 
                                       "_TheCategory", "_Level", "_OlnyDefine", "_StarValid", "_EndValid", "_UsePassWord", 
                                       "_AutoUpdate", "_Money", "_UseCount", "_SumMoney", "_OwnCustomer", 
                                       "_Grate", "_ProjectRate", "_GoodsRate", "_Memo", "_NewStat" },
                        new Object[] { this._LastTicks, this._IsExchange, 
                                       Util.GetString(this._OwnEnterpriseGuid), Util.GetString(this._MemberNubmer), Util.GetString(this._Encoding), 
                                       (this._TheCategory == null) ? 0 : this._TheCategory.ID, (this._Level == null) ? 0 : this._Level.ID,
                                       this._OlnyDefine, DataContion.GetSQLDateTime(this._StarValid), DataContion.GetSQLDateTime(this._EndValid), 
                                       Util.GetString(this._UsePassWord), this._AutoUpdate, this._Money, this._UseCount, this._SumMoney, 
                                       (this._OwnCustomer == null) ? 0 : this._OwnCustomer.ID, this._Grate, this._ProjectRate, 
                                       this._GoodsRate, Util.GetString(this._Memo), this._NewStat },
                        new String[] { "id" },
                        new Object[] { this.ID });

            // Called with the ParentID column, this card's GUID and the current list before the
            // loop. The loop then saves every entry in the list with ParentID reset to this GUID,
            // inserting new entries and updating existing ones.
            Util.DeleteRemoved<PreferenceProjectEntry>(DataContion, "ParentID", this._GUID, this.PreferenceProjectList);
            foreach (PreferenceProjectEntry ppe in this.PreferenceProjectList)
            {
                ppe.ParentID = this._GUID;
                ppe.Save(DataContion);
            }
        }
    }
}
