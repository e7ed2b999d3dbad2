/*
 * Stores a member's stored-value and spent amounts in one row, with its MemberIntegralItem rows
 * linked back through IntegralID. Insert and Update write the parent row first, then stamp each
 * item with ID before saving it, so items always point at the current key. Update also deletes
 * items that are no longer in the list. Replication copies each item's consumption article into
 * the destination, then saves this object there unconditionally.
 */
using System.Collections.Generic;
using System.Data;


namespace DbPersistence.DbObject.会员管理
{
    public class MemberIntegral : IReplication, IRelationDataBase
    {
        /// <summary>
        /// Insert, Update and Delete loop over this list without a null check, so the list and its
        /// entries must not be null when persisting.
        /// </summary>
        List<MemberIntegralItem> _IntegralItemList = new List<MemberIntegralItem>();
                
        private decimal _StoredValue;//存储现金
        private decimal _MoneyValue;//消费金额

        public decimal StoredValue
        {
            get { return _StoredValue; }
            set { _StoredValue = value; }
        }

        public decimal MoneyValue
        {
            get { return _MoneyValue; }
            set { _MoneyValue = value; }
        }

        public List<MemberIntegralItem> IntergralItemList
        {
            get { return _IntegralItemList; }
            set { _IntegralItemList = value; }
        }

        #region IReplication 成员

        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;

            if (IntergralItemList != null)
            {
                foreach (var t in IntergralItemList)
                {
                    if (t != null)
                    {
                        // The item's reference is replaced by whatever the destination returns. A
                        // result that is not an IArticleOfConsumption becomes null through the as
                        // cast.
                        if (t.IntergralItem != null)
                            t.IntergralItem = t.IntergralItem.Replication(destination) as IArticleOfConsumption;
                    }
                }
            }
            
            // No lookup by identity happens first, so every call saves this instance into the
            // destination.
            destination.Save(this);

            return this;
        }

        #endregion

        #region IRelationDataBase 成员
        private int _id=0;
        public int ID{get{return _id;}}

        public bool IsNew{get{return ID <= 0;}}

        public void Save(IRelationHelper DataContion)
        {
            if (IsNew)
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
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name, new string[] { "_StoredValue", "_MoneyValue" },
                new object[] {
                 _StoredValue,
                 _MoneyValue
                 });

            // This loop runs after the insert because ID only exists once ExecuteInsertSQL has
            // returned it.
            foreach (var t in this.IntergralItemList)
            {
                t.IntegralID = this.ID;
                t.Save(DataContion);
            }
        }

        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] { "_StoredValue", "_MoneyValue" },
                new object[] {
                 _StoredValue,
                 _MoneyValue},
                 new string[] { "id" },
                new object[] { this.ID }
                );

            // Items whose rows carry this IntegralID but are missing from the list are removed
            // before the remaining items are saved.
            Util.DeleteRemoved<MemberIntegralItem>(DataContion, "IntegralID", this.ID, this.IntergralItemList);
            foreach (var t in this.IntergralItemList)
            {
                t.IntegralID = this.ID;
                t.Save(DataContion);
            }
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Children are deleted before the parent row, which is removed last by id.
            foreach (var t in this.IntergralItemList)
            {
                t.Delete(DataContion);
            }

            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;
            this._id = Util.GetInt(row["id"]);
            this._StoredValue = Util.GetDecimal(row["_StoredValue"]);
            this._MoneyValue = Util.GetDecimal(row["_MoneyValue"]);

            // Needs ID from the row read above, so this line must stay after it. The loaded list
            // replaces any list held before.
            this.IntergralItemList = DatabaseManager.dbManager.GetDbcontainer.QueryList<MemberIntegralItem>("IntegralID", this.ID);
        }

        #endregion
    }
}
