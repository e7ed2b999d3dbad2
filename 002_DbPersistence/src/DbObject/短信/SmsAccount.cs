/*
 * Stores an SMS account's provider, login, phone number, password, signature and availability flag
 * in a relational table named after the runtime type, and copies the account into an object
 * database. Save picks Insert or Update from IsNew. Update rewrites the same six columns that
 * Insert writes. Replication works differently from a plain save: it first looks for an account
 * with the same AccountId in the destination and reuses it if found.
 */
using System.Text;
using System.Data;
using Db4objects.Db4o;

namespace DbPersistence.DbObject.短信
{
    /// <summary>
    /// 短信账户
    /// </summary>
    public class SmsAccount:IReplication, IRelationDataBase
    {
        public int ID
        {
            get { return _id; }
        }
        public bool IsNew
        {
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
            // String fields pass through Util.GetString before writing and the flag goes as is;
            // the returned key becomes the ID.
            _id = DataContion.ExecuteInsertSQL(this.GetType().Name,
                new string[]{
						   "SmsProvider",
						   "AccountId",
						   "CellNumber",
						   "AccountPwd",
						   "SignName",
						   "IsVaild",
		                   },
                new object[] { 
                            Util.GetString(SmsProvider),
                            Util.GetString(AccountId),
                            Util.GetString(CellNumber),
                            Util.GetString(AccountPwd),
                            Util.GetString(SignName),
                            IsVaild ,
		                        }
                );
        }

        public void Update(IRelationHelper DataContion)
        {
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                new string[]{
						   "SmsProvider",
						   "AccountId",
						   "CellNumber",
						   "AccountPwd",
						   "SignName",
						   "IsVaild",
		                   },
                new object[] { 
                            Util.GetString(SmsProvider),
                            Util.GetString(AccountId),
                            Util.GetString(CellNumber),
                            Util.GetString(AccountPwd),
                            Util.GetString(SignName),
                            IsVaild ,
		                        },
                new string[] { "id" },
                new object[] { ID }
                );
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name,
                new string[] { "id" },
                new object[] { ID }
                );
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            // A null row returns before this point and leaves all fields as they were.
            _id = Util.GetInt(row["id"]);
            SmsProvider = Util.GetString(row["SmsProvider"]);
            AccountId = Util.GetString(row["AccountId"]);
            CellNumber = Util.GetString(row["CellNumber"]);
            AccountPwd = Util.GetString(row["AccountPwd"]);
            SignName = Util.GetString(row["SignName"]);
            IsVaild = Util.GetBoolean(row["IsVaild"]);
        }
        /// <summary>
        /// Starts at 0, so a new account is inserted on its first Save.
        /// </summary>
        int _id = 0;
        
        /// <summary>
        /// 短信服务提供商
        /// </summary>
        public string SmsProvider { get; set; }

        /// <summary>
        /// 短信账户用户名
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 短信账户手机号码
        /// </summary>
        public string CellNumber { get; set; }

        /// <summary>
        /// 短信账户密码
        /// </summary>
        public string AccountPwd { get; set; }

        /// <summary>
        /// 签名
        /// </summary>
        public string SignName { get; set; }

        /// <summary>
        /// 是否可用
        /// </summary>
        public bool IsVaild { get; set; }

        /// <param name="destination">要复制的数据库</param>
        /// <returns>复制后本地数据库对象的副本</returns>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null) return null;
            // The field name is that of the AccountId auto-property's backing field, so the search
            // matches on the stored account id.
            SmsAccount dbobj = destination.Query<SmsAccount>("<AccountId>k__BackingField",Util.GetString(this.AccountId));
            // If no match exists, this instance is saved and returned; otherwise the stored
            // account is returned and nothing is saved. For example, replicating an account with
            // AccountId abc into a database that already holds abc returns the stored account, and
            // changes made to this instance are not copied.
            if (dbobj == null)
            {
                dbobj = this;
                destination.Save(dbobj);
            }
            return dbobj;
        }
    }
}
