/*
 * Persists one money movement for an account, tied to it by OwnAccountId. Save inserts while ID is
 * 0 and updates afterwards. An entry with no owning account is never inserted. Update rewrites
 * only the GUID and the amount, so the owner is fixed once the row exists.
 */
using System.Text;
using System.Data;

namespace DbPersistence.DbObject.财务管理.帐户管理
{
    /// <summary>
    /// 帐户的金额记录，每次增加、减少的钱记录下来
    /// </summary>
    public class AccountMoneyEntry :IRelationDataBase
    {
        public int OwnAccountId { get; set; }
        private string _EnterGuid;
        /// <summary>
        /// 是进账还是出账
        /// </summary>
        public string EnterGuid
        {
            get { return _EnterGuid; }
            set { _EnterGuid = value; }
        }
        private decimal _Money;
        /// <summary>
        /// 金额 
        /// </summary>
        public decimal Money
        {
            get { return _Money; }
            set { _Money = value; }
        }

        #region IRelationDataBase 成员
        private int _id=0;
        public int ID{get{return _id;}}

        /// <summary>
        /// ID is assigned only by Insert or Load, so an entry built in code counts as new.
        /// </summary>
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
            // A zero or negative owner id skips the insert, leaving ID at 0 so the entry stays
            // new.
            if (this.OwnAccountId <=0)
                return;
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name, 
                new string[] {  "OwnAccountId",
                                 "_EnterGuid",
                                 "_Money" },
                new object[] {  OwnAccountId,
                                 Util.GetString(_EnterGuid),
                                 _Money
                 });
        }

        public void Update(IRelationHelper DataContion)
        {
            // OwnAccountId is left out of the SET list, so changing it after the insert does not
            // reach the table.
            DataContion.ExecuteUpdateSQL(this.GetType().Name, new string[] { "_EnterGuid",
                                 "_Money" },
                new object[] {  Util.GetString(_EnterGuid),
                                 _Money},
                 new string[] { "id" },
                new object[] { this.ID }
                );
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name, new string[] { "id" }, new object[] { this.ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;
            // OwnAccountId is an auto-property, so it is set through its setter here rather than
            // through a backing field.
            this._id = Util.GetInt(row["id"]);
            this.OwnAccountId = Util.GetInt(row["OwnAccountId"]);
            this._EnterGuid = Util.GetString(row["_EnterGuid"]);
            this._Money = Util.GetDecimal(row["_Money"]);
        }

        #endregion
    }
}
