/*
 * Stores a goods receipt header together with its list of line entries, each line pointing back to
 * the header through OwnInnerID. Save chooses Insert or Update from the ID. Both write the header
 * row first and then save every line with the header ID, and Update also removes rows for lines
 * dropped from the list. Load reads the header and replaces the list with the lines queried by
 * that ID. Replication copies each line's goods and warehouse before passing the header to the
 * destination.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;

namespace DbPersistence.DbObject
{
    public class GoodsInner : IDocument, IReplication, IRelationDataBase
    {
        #region Business Properties and Methods

        private int _id = 0;

        /// <summary>
        /// Starts as an empty list rather than null, but the public setter can replace it with any
        /// list.
        /// </summary>
        private List<GoodsInnerEntry> _GoodsList = new List<GoodsInnerEntry>();

        private string _WorkId;
        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }

        private DateTime _CreatTime;
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }

        private string _OptPerson;
        public string OptPerson
        {
            get { return _OptPerson; }
            set { _OptPerson = value; }
        }

        private string _AgentPerson;
        public string AgentPerson
        {
            get { return _AgentPerson; }
            set { _AgentPerson = value; }
        }

        private decimal _TotaleMoney;
        public decimal TotaleMoney
        {
            get { return _TotaleMoney; }
            set { _TotaleMoney = value; }
        }

        private int _NewStat;
        public EDocumentStat Stat
        {
            // Stored as a plain int; Enum.ToObject turns any stored number into the enum type, so
            // a value with no named member comes back as that number instead of failing.
            get { return (EDocumentStat)Enum.ToObject(typeof(EDocumentStat), _NewStat); }
            set { _NewStat = (int)value; }
        }

        private string _Memo;
        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }

        public List<GoodsInnerEntry> GoodsList
        {
            get { return _GoodsList; }
            set { _GoodsList = value; }
        }

        /// <summary>
        /// Null entries are skipped, and so are lines without goods or without a warehouse. Each
        /// referenced goods and warehouse object is replaced by what its own Replication returns;
        /// the as casts leave the reference null when that result is of another type. The header is
        /// passed to destination.Save last, so by then its lines hold the replaced references.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;
            if (GoodsList != null)
                foreach (GoodsInnerEntry gie in GoodsList)
                    if (gie != null)
                    {
                        if (gie.OwnGoods != null)
                            gie.OwnGoods = gie.OwnGoods.Replication(destination) as Goods;
                        if (gie.TheWarehouse != null)
                            gie.TheWarehouse = gie.TheWarehouse.Replication(destination) as Warehouse;
                    }
            destination.Save(this);
            return this;
        }

		#region IRelationDataBase 成员

		public int ID
		{
			get { return _id; }
		}

		public bool IsNew
		{
			get { return ID <= 0; }
		}

		public void  Save(IRelationHelper DataContion)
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

		public void  Insert(IRelationHelper DataContion)
		{
            // The header must be inserted before the lines, because the returned key becomes ID,
            // and that key is what each line stores in OwnInnerID.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[]{ 
                "_WorkId",
                "_CreatTime",
                "_OptPerson",
                "_AgentPerson",
                "_TotaleMoney",
           "_NewStat",
                "_Memo"
           },
                new object[]{ 
                Util.GetString(_WorkId),
                DataContion.GetSQLDateTime( this._CreatTime),
                Util.GetString(_OptPerson),
                Util.GetString(_AgentPerson),
                _TotaleMoney,
           _NewStat,
                Util.GetString(_Memo)
           });
            // Runs after the header insert, so ID already holds the new key when it is copied into
            // each line.
            foreach (GoodsInnerEntry ge in GoodsList)
            {
                ge.OwnInnerID = ID;
                ge.Save(DataContion);
            }
		}

		public void  Update(IRelationHelper DataContion)
		{
            // The header values mirror Insert position for position and are written to the row
            // whose id equals ID.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[]{ 
                "_WorkId",
                "_CreatTime",
                "_OptPerson",
                "_AgentPerson",
                "_TotaleMoney",
           "_NewStat",
                "_Memo"
           },
                new object[]{ 
                Util.GetString(_WorkId),
                DataContion.GetSQLDateTime( this._CreatTime),
                Util.GetString(_OptPerson),
                Util.GetString(_AgentPerson),
                _TotaleMoney,
           _NewStat,
                Util.GetString(_Memo)
           },
                new string[] { "id" }, new object[] { ID });
            // Every line is saved again on update; new lines are inserted and existing ones
            // updated, and the rows of lines removed from the list are deleted.
            Util.DeleteRemoved<GoodsInnerEntry>(DataContion, "OwnInnerID", ID, GoodsList);
            foreach (GoodsInnerEntry ge in GoodsList)
            {
                ge.OwnInnerID = ID;
                ge.Save(DataContion);
            }
		}

		public void  Delete(IRelationHelper DataContion)
		{
            // Lines are removed before the header row, each through its own Delete.
            foreach (GoodsInnerEntry ge in GoodsList)
            {
                ge.Delete(DataContion);
            }
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { ID });
		}

		public void  Load(System.Data.DataRow row, IRelationHelper DataContion)
		{
			if (row == null)
				return;
             this._id = Util.GetInt(row["id"]);
             _WorkId = Util.GetString(row["_WorkId"]);
             _CreatTime = Util.GetDateTime(row["_CreatTime"]);
             _OptPerson = Util.GetString(row["_OptPerson"]);
             _AgentPerson = Util.GetString(row["_AgentPerson"]);
             _TotaleMoney = Util.GetDecimal(row["_TotaleMoney"]);
           _NewStat = Util.GetInt(row["_NewStat"]);
             _Memo = Util.GetString(row["_Memo"]);

             // Replaces the in-memory list with the lines whose OwnInnerID equals the ID just
             // read, so lines added but not yet saved are dropped.
             _GoodsList = DatabaseManager.dbManager.GetDbcontainer.QueryList<GoodsInnerEntry>("OwnInnerID", this.ID);
		}

	    #endregion

		#endregion
	}
}
