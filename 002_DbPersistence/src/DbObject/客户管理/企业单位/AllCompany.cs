/*
 * Stands in as a virtual top-level customer. It answers customer queries with fixed values: a
 * constant name, zero balances, and false for every containment check. Every identity, hierarchy,
 * replication and persistence member throws NotSupportedException. It therefore cannot be saved,
 * loaded or replicated. Saving an order that references it also fails, because writing the order
 * reads this object's ID.
 */
using System;
using DbPersistence.DbObject.会员管理;
using DbPersistence;
using System.Data;

namespace DbPersistence.DbObject.客户管理.企业单位
{
    /// <summary>
    /// 虚拟出来的客户-总入口
    /// </summary>
    public class AllCompany:ICustomer,
        IParentChild,
        IReplication,
        IRelationDataBase
    {
        #region 虚拟出来的客户-总入口
        /// <summary>
        /// Always false, for any customer passed, null included.
        /// </summary>
        public bool Contains(ICustomer theCustomer)
        {
            return false;
        }

        public string CustomerName
        {
            get { return "所有往来单位"; }
        }

        /// <summary>
        /// The setters discard the value, so reads always return 0.
        /// </summary>
        public decimal ReceivableMoney
        {
            get
            {
                return 0;
            }
            set
            {
              
            }
        }

        public decimal PayableMoney
        {
            get
            {
                return 0;
            }
            set
            {
             
            }
        }

        public decimal Accounts
        {
            get { return 0; }
        }
        #endregion

        #region IParentChild 成员

        public bool IsOwner(IParentChild theParentOrChild)
        {
            return false;
        }

        public string Name
        {
            get { return this.CustomerName; }
        }

        #endregion

        #region ICustomer 成员

        /// <summary>
        /// Goes through IsOwner, so it always returns false as well.
        /// </summary>
        public bool IsOwnOrContains(ICustomer theCustomer)
        {
            return this.IsOwner(theCustomer);
        }

        #endregion

        #region IParentChild 成员 IParentChild

        /// <summary>
        /// From here on, every member throws NotSupportedException when accessed.
        /// </summary>
        public string OnlyID
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public string ParentLeveID
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public long LastTicks
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public string GUID
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public IParentChild GetIParent()
        {          
            throw new NotSupportedException();
        }

        #endregion

        #region ICustomer 成员 ICustomer

        /// <summary>
        /// Throws rather than returning null. A loop that climbs OwnParentCustomer until it finds
        /// null cannot pass through this object.
        /// </summary>
        public ICustomer OwnParentCustomer
        {
            get { throw new NotSupportedException(); }
        }

        public string Mobile
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region IReplication 成员

        public IReplication Replication(IObjectDatabase destination)
        {
            throw new NotSupportedException();
        }

        #endregion


        #region IRelationDataBase 成员

        /// <summary>
        /// Reading ID throws, so any save that writes this object as a referenced id fails.
        /// </summary>
        public int ID
        {
            get { throw new NotSupportedException(); }
        }

        public bool IsNew
        {
            get { throw new NotSupportedException(); }
        }

        public void Save(IRelationHelper DataContion)
        {
            throw new NotSupportedException();
        }

        public void Insert(IRelationHelper DataContion)
        {
            throw new NotSupportedException();
        }

        public void Update(IRelationHelper DataContion)
        {
            throw new NotSupportedException();
        }

        public void Delete(IRelationHelper DataContion)
        {
            throw new NotSupportedException();
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
