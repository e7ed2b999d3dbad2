/*
 * Records one commission item: which employee earns how much commission and performance on which
 * entry of which document, and under which commission sub-item. Replication replicates the linked
 * work-order project entry or goods sale entry, then finds the sub-item again by name in the
 * DeductList of the replicated entry's project or goods. It also replicates the employee, takes
 * the article from the entry, and saves this object. In the relational table, references are
 * stored as IDs, except the article, which is stored as a GUID, and the entry's runtime type name,
 * which Load uses to choose the type to query. Load does not restore the document itself, only its
 * ID into DeductDocumentID.
 */
using System;
using System.Text;
using System.Data;

namespace DbPersistence.DbObject.提成管理
{
    /// <summary>
    /// 单据提成明细
    /// </summary>
    public class ProjectDeductEntry : IReplication, IRelationDataBase
    {
        /// <summary>
        /// Replication overwrites this with DeductDocument.WorkId whenever a document is set.
        /// </summary>
        private string _WorkId;
        public string WorkId
        {
            get { return _WorkId; }
            set { _WorkId = value; }
        }

        /// <summary>
        /// 企业ID
        /// </summary>
        private string _EnterGUID;
        /// <summary>
        /// 企业ID
        /// </summary>
        public string EnterGUID
        {
            get { return _EnterGUID; }
            set { _EnterGUID = value; }
        }

        /// <summary>
        /// 企业名称
        /// </summary>
        private string _EnterName;
        /// <summary>
        /// 企业名称
        /// </summary>
        public string EnterName
        {
            get { return _EnterName; }
            set { _EnterName = value; }
        }
        /// <summary>
        /// The full type name of DeductProjectEntry, or empty when there is no entry. Insert and
        /// Update set it just before writing, and Load uses it to choose the type to query.
        /// </summary>
        private string DeductProjectEntryClassType = string.Empty;
        /// <summary>
        /// Set only by Load, from column DeductDocument; Load does not restore DeductDocument
        /// itself.
        /// </summary>
        public int DeductDocumentID { get; set; }
        /// <summary>
        /// 单据
        /// </summary>
        public IDocument DeductDocument { get; set; }
        /// <summary>
        /// 单据明细
        /// </summary>
        public IProjectDeduct DeductProjectEntry { get; set; }
        /// <summary>
        /// 物品
        /// </summary>
        public IArticleOfConsumption deductArticle { get; set; }
        /// <summary>
        /// 提成子项
        /// </summary>
        public DeductEntry DeductSubEntry { get; set; }
        /// <summary>
        /// 提成子项名称
        /// </summary>
        public string DeductSubEntryName { get; set; }
        /// <summary>
        /// 提成人
        /// </summary>
        public Employee DeductEmployee { get; set; }
        /// <summary>
        /// 提成人名称
        /// </summary>
        public string DeductEmployeeName { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CreatTime { get; set; }
        /// <summary>
        /// 单据项目的提成
        /// </summary>
        public decimal DeductMoney { get; set; }
        /// <summary>
        /// 提成状态
        /// </summary>
        public EDeductStat DeductStat { get; set; }
        /// <summary>
        /// 分配绩效
        /// </summary>
        public decimal PerformanceMoney { get; set; }
        #region IReplication 成员

        /// <summary>
        /// 复制/同步
        /// </summary>
        /// <param name="destination"></param>
        /// <returns></returns>
        public IReplication Replication(IObjectDatabase destination)
        {
            // A null destination returns null before any field is changed.
            if (destination == null) return null;
            if (DeductDocument != null)
                WorkId = DeductDocument.WorkId;

            #region 同步提成
            // A work-order entry earns an employee commission, and its sub-item is found in the
            // project's DeductList.
            if (this.DeductProjectEntry is WorkOrderProjectEntry)
            {
                //雇员提成
                var work = this.DeductProjectEntry as WorkOrderProjectEntry;
                // The replicated entry is kept only in the local variable, and DeductProjectEntry
                // keeps its current reference.
                work = work.Replication(destination);
                // Takes the first sub-item whose DeductName equals DeductSubEntryName. For
                // example, with name "A" and list [B, A, A], the second element is chosen. If
                // nothing matches, DeductSubEntry keeps its old value; if the project or its list
                // is null, it becomes null.
                if (work.OwnBeautyProject != null && work.OwnBeautyProject.DeductList != null)
                {
                    foreach (var deductEntry in work.OwnBeautyProject.DeductList)
                    {
                        if (DeductSubEntryName == deductEntry.DeductName)
                        {
                            DeductSubEntry = deductEntry;
                            break;
                        }
                    }
                }
                else
                {
                    DeductSubEntry = null;
                }
            }
            // A goods sale entry earns a sales-guide commission, and it is matched the same way
            // against the goods' DeductList. The two type checks are separate ifs, so an entry of
            // neither type leaves DeductSubEntry as it was.
            if (this.DeductProjectEntry is GoodsSaleEntry)
            {
                //导购提成
                var good = this.DeductProjectEntry as GoodsSaleEntry;
                good = good.Replication(destination);
                if (good.OwnGoods != null && good.OwnGoods.DeductList != null)
                {
                    foreach (var deductEntry in good.OwnGoods.DeductList)
                    {
                        if (DeductSubEntryName == deductEntry.DeductName)
                        {
                            DeductSubEntry = deductEntry;
                            break;
                        }
                    }
                }
                else
                {
                    DeductSubEntry = null;
                }
            }
            // Because of the as-cast, a replicated object that is not an Employee clears the
            // reference.
            if (this.DeductEmployee != null)
                DeductEmployee = this.DeductEmployee.Replication(destination) as Employee;
            #endregion

            // The article is taken from the entry's OwnProject after the sub-item matching, and is
            // left unchanged when there is no entry.
            if (DeductProjectEntry != null)
                this.deductArticle = DeductProjectEntry.OwnProject;


            // Saves and returns this same instance.
            destination.Save(this);
            return this;
        }

        #endregion

        #region IRelationDataBase 成员

        /// <summary>
        /// Stays 0 until Insert stores the generated key or Load reads it; IsNew treats any value
        /// &lt;= 0 as not yet stored.
        /// </summary>
        private int _id = 0;
        public int ID
        {
            get { return _id; }
        }

        public bool IsNew { get { return ID <= 0; } }

        /// <summary>
        /// An item with ID &lt;= 0 is inserted; any other is updated in place.
        /// </summary>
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
            // Refreshes the type name first, so the stored name always describes the entry that is
            // being written with it.
            if (DeductProjectEntry != null)
                this.DeductProjectEntryClassType = this.DeductProjectEntry.GetType().FullName;
            else
                this.DeductProjectEntryClassType = string.Empty;

            // The arrays are parallel by position. Null references become 0, except the article,
            // which is written as its GUID or an empty string.
            this._id =DataContion.ExecuteInsertSQL(this.GetType().Name,
               new string[] { 
                    "_WorkId",
                    "_EnterGUID", 
                    "_EnterName" , 
                    "DeductDocument",
                    "DeductProjectEntryClassType", 
                    "DeductProjectEntry", 
                    "deductArticle",
                    "DeductSubEntry", 
                    "DeductSubEntryName", 
                    "DeductEmployee", 
                    "DeductEmployeeName", 
                    "CreatTime", 
                    "DeductMoney" ,
                    "DeductStat" ,
                    "PerformanceMoney" ,
                },
               new object[] { 
                      Util.GetString(this._WorkId),
                      Util.GetString(this._EnterGUID) , 
                      Util.GetString(this._EnterName),
                     this.DeductDocument == null ? 0 : this.DeductDocument.ID,
                     Util.GetString(this.DeductProjectEntryClassType),
                     this.DeductProjectEntry == null ? 0 : this.DeductProjectEntry.ID,
                     this.deductArticle == null ? string.Empty : this.deductArticle.GUID,
                     this.DeductSubEntry == null ? 0 : this.DeductSubEntry.ID,
                     Util.GetString(this.DeductSubEntryName),
                     this.DeductEmployee == null ? 0 : this.DeductEmployee.ID,
                     Util.GetString(this.DeductEmployeeName),
                      DataContion.GetSQLDateTime(this.CreatTime),
                     this.DeductMoney,
                     (int)this.DeductStat,
                     this.PerformanceMoney,
               }
               );


        }

        /// <summary>
        /// Refreshes the stored type name the same way as Insert before writing.
        /// </summary>
        public void Update(IRelationHelper DataContion)
        {
            if (DeductProjectEntry != null)
                this.DeductProjectEntryClassType = this.DeductProjectEntry.GetType().FullName;
            else
                this.DeductProjectEntryClassType = string.Empty; 

            // The column list has no DeductDocument, so that column keeps the value written at
            // insert.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
               new string[] { 
                    "_WorkId",
                    "_EnterGUID", 
                    "_EnterName"  ,
                    "DeductProjectEntryClassType", 
                    "DeductProjectEntry", 
                    "deductArticle",
                    "DeductSubEntry", 
                    "DeductSubEntryName", 
                    "DeductEmployee", 
                    "DeductEmployeeName", 
                    "CreatTime", 
                    "DeductMoney" ,
                    "DeductStat",
                    "PerformanceMoney" ,
                },
               new object[] { 
                     Util.GetString(this._WorkId),
                    Util.GetString(this._EnterGUID) , 
                     Util.GetString(this._EnterName) ,
                     Util.GetString(this.DeductProjectEntryClassType),
                     this.DeductProjectEntry == null ? 0 : this.DeductProjectEntry.ID,
                     this.deductArticle == null ? string.Empty : this.deductArticle.GUID,
                     this.DeductSubEntry == null ? 0 : this.DeductSubEntry.ID,
                     Util.GetString(this.DeductSubEntryName),
                     this.DeductEmployee == null ? 0 : this.DeductEmployee.ID,
                     Util.GetString(this.DeductEmployeeName),
                     DataContion.GetSQLDateTime(this.CreatTime),
                     this.DeductMoney,
                     (int)this.DeductStat,
                     this.PerformanceMoney,

               },
               new string[] { "id" }, 
               new object[] { this.ID }
               );
        }

        /// <summary>
        /// Deletes only this item's own row; the entry, employee and document it refers to are left
        /// in place.
        /// </summary>
        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL(this.GetType().Name,
              new string[] { "id" },
              new object[] { this.ID }
              );
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            // A null row leaves the object unchanged.
            if (row == null) return;
            _id = Util.GetInt(row["id"]);
            _WorkId = Util.GetString(row["_WorkId"]);
            _EnterGUID = Util.GetString(row["_EnterGUID"]);
            _EnterName = Util.GetString(row["_EnterName"]);
            // Only the document's ID is kept, and DeductDocument stays as it was.
            this.DeductDocumentID = Util.GetInt(row["DeductDocument"]);
            this.DeductProjectEntryClassType = Util.GetString(row["DeductProjectEntryClassType"]);
            if (!string.IsNullOrEmpty(this.DeductProjectEntryClassType))
            {
                // Type.GetType with false and true returns null instead of throwing, and ignores
                // case. A name that is not assembly-qualified is looked up only in the calling
                // assembly and mscorlib, so if it is not found, DeductProjectEntry is not set.
                Type type = Type.GetType(this.DeductProjectEntryClassType, false, true);
                if (type != null)
                    DeductProjectEntry = DatabaseManager.dbManager.GetDbcontainer.Query(
                        type,
                        "id", Util.GetInt(row["DeductProjectEntry"])) as IProjectDeduct;


            }

            // The sub-item and the employee are resolved by their stored IDs.
            this.DeductSubEntry = DatabaseManager.dbManager.GetDbcontainer.Query<DeductEntry>(
                "id", Util.GetInt(row["DeductSubEntry"]));
            this.DeductEmployee = DatabaseManager.dbManager.GetDbcontainer.Query<Employee>(
                "id", Util.GetInt(row["DeductEmployee"]));
            this.DeductSubEntryName = Util.GetString(row["DeductSubEntryName"]);
            // The article is stored as its GUID, that of a project or of a goods item.
            string article = Util.GetString(row["deductArticle"]);
            // Tries BeautyProject first and queries Goods only when no project has that GUID; an
            // empty value leaves deductArticle unchanged.
            if (!string.IsNullOrEmpty(article))
                this.deductArticle = (IArticleOfConsumption)DatabaseManager.dbManager.GetDbcontainer.Query<BeautyProject>("_GUID", article)
                    ?? DatabaseManager.dbManager.GetDbcontainer.Query<Goods>("_GUID", article);
            this.DeductEmployeeName = Util.GetString(row["DeductEmployeeName"]);
            this.CreatTime = Util.GetDateTime(row["CreatTime"]);
            this.DeductMoney = Util.GetDecimal(row["DeductMoney"]);
            // Casts the int straight to the enum, so a number that EDeductStat does not define is
            // kept as it is.
            this.DeductStat = (EDeductStat)Util.GetInt(row["DeductStat"]);
            this.PerformanceMoney = Util.GetDecimal(row["PerformanceMoney"]);
        }

        #endregion
    }
}
