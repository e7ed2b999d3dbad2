/*
 * Acts as a stateless node that answers the customer and parent/child questions with fixed values:
 * a literal name, zero for every amount, and false for each containment or ownership test. Any two
 * instances behave identically, because there are no fields.
 */
namespace DbPersistence.DbObject.客户管理.车辆
{
    using Db4objects.Db4o;
    using Db4objects.Db4o.Ext;
    using Db4objects.Db4o.Query;
    using System;
    using System.Data;

    /// <summary>
    /// 所有车辆
    /// </summary>
    public class AllCar : DbPersistence.DbObject.ICustomer, DbPersistence.DbObject.IParentChild, IReplication, IRelationDataBase
    {
        #region 子类 分类和单位共有的属性和方法

        /// <summary>
        /// 确定是否包含指定的客户
        /// </summary>
        public bool Contains(DbPersistence.DbObject.ICustomer theCustomer)
        {
            // Gives false for every input, null and this object included, so no customer is ever
            // contained.
            return false;
        }

        #endregion 子类 分类和单位共有的属性和方法

        #region 父类 客户共有的属性和方法

        /// <summary>
        /// 客户名称，分类名称或单位名称
        /// </summary>
        public string CustomerName
        {
            // A fixed literal, also returned through Name.
            get { return "所有车辆"; }
        }

        /// <summary>
        /// 应收帐款
        /// </summary>
        public decimal ReceivableMoney
        {
            get
            {
                // Reads are always 0, and the empty setter throws away any assigned amount.
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// 应付帐款
        /// </summary>
        public decimal PayableMoney
        {
            get
            {
                // Behaves like ReceivableMoney: 0 on read, assignments ignored.
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// 往来帐户，该客户当前欠的帐
        /// </summary>
        public decimal Accounts
        {
            // Read-only and always 0.
            get { return 0; }
        }

        #endregion 父类 客户共有的属性和方法

        #region 分类和单位共有的属性和方法，需要和此抽象类的子类一起修改

        /// <summary>
        /// 确定theParentOrChild是该分类的祖先分类或自己[或全部客户]
        /// </summary>
        public bool IsOwner(IParentChild theParentOrChild)
        {
            // Gives false for every input, this object included, so it never counts as an owner.
            return false;
        }

        /// <summary>
        /// 名称，CustomerName的别名，用于满足IParentChild接口的要求
        /// </summary>
        public string Name { get { return CustomerName; } }

        public bool IsOwnOrContains(DbPersistence.DbObject.ICustomer theCustomer)
        {
            // Forwards to IsOwner, so the answer is always false.
            return IsOwner(theCustomer);
        }

        public string OnlyID
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public string ParentLeveID
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public long LastTicks
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public string GUID
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        #endregion 分类和单位共有的属性和方法，需要和此抽象类的子类一起修改

        #region IParentChild 成员

        public IParentChild GetIParent()
        {
            throw new NotImplementedException();
        }

        #endregion IParentChild 成员

        #region ICustomer 成员

        public DbPersistence.DbObject.ICustomer OwnParentCustomer
        {
            get { throw new NotImplementedException(); }
        }

        public string Mobile
        {
            get { throw new NotImplementedException(); }
        }

        #endregion ICustomer 成员

        #region IReplication 成员

        public IReplication Replication(IObjectDatabase destination)
        {
            throw new NotImplementedException();
        }

        public int ID
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsNew
        {
            get { throw new NotImplementedException(); }
        }

        public void Save(IRelationHelper DataContion)
        {
            throw new NotImplementedException();
        }

        public void Insert(IRelationHelper DataContion)
        {
            throw new NotImplementedException();
        }

        public void Update(IRelationHelper DataContion)
        {
            throw new NotImplementedException();
        }

        public void Delete(IRelationHelper DataContion)
        {
            throw new NotImplementedException();
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            throw new NotImplementedException();
        }

        #endregion IReplication 成员
    }
}
