/*
 * Models a staff member on top of the inherited Persion fields, adding department, job, ID-card
 * and money fields, and maps the whole object to one table named after the class. Save routes to
 * Insert or Update by the numeric ID; Insert writes the GUID once, while Update rewrites every
 * other column keyed by id. Replication copies an employee into another object database only when
 * no record with the same GUID is already there. The department link supports ownership checks up
 * the department chain.
 */
using System;
using System.Text;
namespace DbPersistence.DbObject
{
    public class Employee : Persion, IParentChild, IReplication,IRelationDataBase
    {
        /// <summary>
        /// Department the employee belongs to. It is persisted as the department's ID in
        /// _Owndepartment, with 0 when null, and is the parent used by GetIParent and IsOwner.
        /// </summary>
        private DepartMent _OwndepartMent;

        public DepartMent OwnDepartMent
        {
            get { return _OwndepartMent; }
            set { _OwndepartMent = value; }
        }

        /// <summary>
        /// 员工职位
        /// </summary>
        private string _EmpPost;
        /// <summary>
        /// Unlike Post, this value is not in the column lists of Insert, Update or Load, so it is
        /// not stored in the table.
        /// </summary>
        public string EmpPost
        {
            get { return _EmpPost; }
            set { _EmpPost = value; }
        }

        /// <summary>
        /// Money fields start at zero and are written to the table as decimals without conversion.
        /// </summary>
        private decimal _BorrowMoney = 0M;

        private decimal _BaseMoney = 0M;

        private decimal _DeductMoney = 0M;

        private string _IdCard;       //员工身份证号

        public string IdCard
        {
            get { return _IdCard; }
            set { _IdCard = value; }
        }
        private string _QQ;           // QQ

        public string QQ
        {
            get { return _QQ; }
            set { _QQ = value; }
        }
        private DateTime _JobDate;    //入职日期

        public DateTime JobDate
        {
            get { return _JobDate; }
            set { _JobDate = value; }
        }
        private DateTime _DimissionDate; //离职日期

        public DateTime DimissionDate
        {
            get { return _DimissionDate; }
            set { _DimissionDate = value; }
        }
        private string _Post;         //职务

        public string Post
        {
            get { return _Post; }
            set { _Post = value; }
        }

        /// <summary>
        /// 借款金额
        /// </summary>
        public decimal BorrowMoney
        {
            get { return _BorrowMoney; }
            set { _BorrowMoney = value; }
        }

        /// <summary>
        /// 底薪
        /// </summary>
        public decimal BaseMoney
        {
            get { return _BaseMoney; }
            set { _BaseMoney = value; }
        }

        /// <summary>
        /// 扣款金额
        /// </summary>
        public decimal DeductMoney
        {
            get { return _DeductMoney; }
            set { _DeductMoney = value; }
        }

        /// <summary>
        /// 员工唯一码
        /// </summary>
        private string _OnlyID = string.Empty;
        public string OnlyID
        {
            get { return _OnlyID; }
            set { _OnlyID = value; }
        }

        #region IParentChild Members
        /// <summary>
        /// Null gives false and equality with this employee gives true. An employee without a
        /// department gives false; otherwise the answer comes from OwnDepartMent.IsOwner, so the
        /// check walks up the department chain.
        /// </summary>
        public bool IsOwner(IParentChild theParentOrChild)
        {
            if (theParentOrChild == null)
                return false;

            if (this.Equals(theParentOrChild))
                return true;

            if (OwnDepartMent == null)
                return false;

            return OwnDepartMent.IsOwner(theParentOrChild);
        }
        #endregion

        #region IParentChild Members

        /// <summary>
        /// The department is the employee's parent in the IParentChild tree; null when unassigned.
        /// </summary>
        public IParentChild GetIParent()
        {
            return _OwndepartMent;
        }

        #endregion
        #region IReplication Members
        /// <summary>
        /// Looks in the destination for an employee with the same _GUID first. If one exists, it is
        /// returned as is and nothing is saved. Otherwise the department is replicated first so the
        /// stored _Owndepartment ID refers to the destination's copy, and this same instance is
        /// saved and returned.
        /// </summary>
        public IReplication Replication(DbPersistence.IObjectDatabase destination)
        {
            if (destination == null)
                return null;

            Employee theEmployee = destination.Query<Employee>("_GUID", Util.GetString(this.GUID));

            if (theEmployee == null)
            {
                if (this.OwnDepartMent != null)
                    this.OwnDepartMent = this.OwnDepartMent.Replication(destination) as DepartMent;

                theEmployee = this;

                destination.Save(theEmployee);
            }
            return theEmployee;
        }
        #endregion

        #region IRelationDataBase Members
        /// <summary>
        /// Numeric key: 0 until Insert stores the value from ExecuteInsertSQL or Load reads the id
        /// column; ID &lt;= 0 means unsaved.
        /// </summary>
        private int _id = 0;
        /// <summary>
        /// 获取物件的自增长ID--IRelationDataBase
        /// </summary>
        public int ID
        {
            get { return _id; }
        }
        /// <summary>
        /// 是否已经保存--IRelationDataBase
        /// </summary>
        public bool IsNew
        {
            get { return ID <= 0; }
        }
        /// <summary>
        /// 保存对象--IRelationDataBase
        /// </summary>
        /// <param name="DataContion"></param>
        public void Save(IRelationHelper DataContion)
        {
            // A null helper makes Save a no-op instead of failing inside Insert or Update.
            if (DataContion == null)
                return;

            if (this.IsNew)
                this.Insert(DataContion);
            else
                this.Update(DataContion);
        }
        /// <summary>
        /// 插入对象到数据库--IRelationDataBase
        /// </summary>
        /// <param name="DataContion"></param>
        public void Insert(IRelationHelper DataContion)
        {
            // Both arrays are matched by position, so a new column needs an entry at the same
            // index in each. The first twelve values come from inherited properties. Dates are
            // converted with GetSQLDateTime, and the department is written as its ID or 0.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name
                , new string[]{
                        "_GUID", "_LastTicks", "_IsExchange"
                        ,"_Name", "_NamePY", "_Sex"
                        ,"_TelePhone", "_Mobile", "_BirthDay"
                        ,"_IsLunar", "_Address", "_Memo","_Owndepartment","_IdCard",
                        "_QQ","_JobDate","_DimissionDate","_Post","_BorrowMoney",
                        "_BaseMoney","_DeductMoney","_OnlyID"
                }, new object[]{ 
                        this.GUID, this.LastTicks, this.IsExchange
                        ,Util.GetString(this.Name), Util.GetString(this.NamePY), this.Sex
                        ,Util.GetString(this.TelePhone), Util.GetString(this.Mobile), DataContion.GetSQLDateTime(this.BirthDay)
                        ,this.IsLunar, Util.GetString(this.Address), Util.GetString(this.Memo)
                        ,this.OwnDepartMent==null?0:this.OwnDepartMent.ID,Util.GetString(this.IdCard)
                        ,Util.GetString(this.QQ),DataContion.GetSQLDateTime(this.JobDate)
                        ,DataContion.GetSQLDateTime(this.DimissionDate),Util.GetString(this.Post)
                        ,this.BorrowMoney,this.BaseMoney,this.DeductMoney,Util.GetString(this.OnlyID)
                }
                );
        }
        /// <summary>
        /// 更新对象在数据库中对应的记录--IRelationDataBase
        /// </summary>
        /// <param name="DataContion"></param>
        public void Update(IRelationHelper DataContion)
        {
            // Same columns as Insert except _GUID, so the GUID stays as first inserted; the row is
            // matched on id equal to ID.
            DataContion.ExecuteUpdateSQL(this.GetType().Name
                , new string[]{
                       "_LastTicks", "_IsExchange"
                        ,"_Name", "_NamePY", "_Sex"
                        ,"_TelePhone", "_Mobile", "_BirthDay"
                        ,"_IsLunar", "_Address", "_Memo","_Owndepartment",
                        "_IdCard","_QQ","_JobDate","_DimissionDate","_Post",
                        "_BorrowMoney","_BaseMoney","_DeductMoney","_OnlyID"
                }
                , new object[]{ 
                        this.LastTicks, this.IsExchange
                        ,Util.GetString(this.Name), Util.GetString(this.NamePY), this.Sex
                        ,Util.GetString(this.TelePhone), Util.GetString(this.Mobile), DataContion.GetSQLDateTime(this.BirthDay)
                        ,this.IsLunar, Util.GetString(this.Address), Util.GetString(this.Memo)
                        ,this.OwnDepartMent==null?0:this.OwnDepartMent.ID,Util.GetString(this.IdCard)
                        ,Util.GetString(this.QQ),DataContion.GetSQLDateTime(this.JobDate)
                        ,DataContion.GetSQLDateTime(this.DimissionDate),Util.GetString(this.Post)
                        ,this.BorrowMoney,this.BaseMoney,this.DeductMoney,Util.GetString(this.OnlyID)
                }
                , new string[]{
                        "id"
                }, new object[]{
                        this.ID
                }
            );
        }
        /// <summary>
        /// 删除对象在数据库中对应的记录--IRelationDataBase
        /// </summary>
        /// <param name="DataContion"></param>
        public void Delete(IRelationHelper DataContion)
        {
            // Deletes only the employee row; the department is not touched.
            DataContion.ExecuteDeleteSQL(this.GetType().Name
                    , new string[] { "id" }
                    , new object[] { this.ID }
            );
        }
        /// <summary>
        /// 数据库中对应的记录加载员工对象--IRelationDataBase
        /// </summary>
        /// <param name="row"></param>
        /// <param name="DataContion"></param>
        public void Load(System.Data.DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;

            // Several column names here differ in letter case from those written by Insert, for
            // example _idcard against _IdCard. A DataRow lookup by name falls back to a
            // case-insensitive match, which lets them line up.
            this._id = Util.GetInt(row["id"]);
            this.IdCard = Util.GetString(row["_idcard"]);
            this.QQ = Util.GetString(row["_qq"]);
            this.JobDate = Util.GetDateTime(row["_jobDate"]);
            this.DimissionDate = Util.GetDateTime(row["_DimissionDate"]);
            this.Post = Util.GetString(row["_post"]);
            this.BorrowMoney = Util.GetDecimal(row["_borrowmoney"]);
            this.BaseMoney = Util.GetDecimal(row["_baseMoney"]);
            this.DeductMoney = Util.GetDecimal(row["_deductmoney"]);
            this.OnlyID = Util.GetString(row["_onlyid"]);

            this.GUID = Util.GetString(row["_guid"]);
            // The department is resolved by its stored ID through the object database obtained
            // from DataContion.
            this.OwnDepartMent = DataContion.GetObjectDatabase().Query<DepartMent>("id", Util.GetInt(row["_owndepartment"]));
            this.load(row, DataContion);
        }
        #endregion
    }
}
