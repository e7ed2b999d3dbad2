/*
 * Describes one wage column with a name, a calculation formula, a sort number and three flags, and
 * stores it in an object database and in a relational table named after the runtime type.
 * Relational column names equal the F-prefixed field names. Replication deduplicates by FGuid and
 * returns an object already stored under that value. The relational methods key rows by the
 * integer id set in Insert or Load, and Save picks Insert or Update from IsNew.
 */
namespace DbPersistence.DbObject.财务管理.工资管理
{
    using Db4objects.Db4o;
    using Db4objects.Db4o.Ext;
    using Db4objects.Db4o.Query;
    using System;
    using System.Data;

    public class WageColumn : IReplication, IRelationDataBase
    {
        /// <summary>
        /// No initial value, so Guid stays null until it is set or loaded; unlike CompanyCategory,
        /// no GUID is generated on construction.
        /// </summary>
        private string FGuid;

        private string FColumnName;

        private bool FUseState;

        private bool FIsUser;

        private string FCalcFormula;

        /// <summary>
        /// A double, so sort positions can be fractional, for example 1.5 to fall between 1 and 2.
        /// </summary>
        private double FSortNo;

        private bool FCanEdit;

        public string Guid
        {
            get
            {
                return this.FGuid;
            }

            set
            {
                // The inequality check only skips assigning an equal value; the stored state is
                // the same either way, and every setter here follows this pattern.
                if (this.FGuid != value) this.FGuid = value;
            }
        }

        public string ColumnName
        {
            get
            {
                return this.FColumnName;
            }

            set
            {
                if (this.FColumnName != value) this.FColumnName = value;
            }
        }

        public bool UseState
        {
            get
            {
                return this.FUseState;
            }

            set
            {
                if (this.FUseState != value) this.FUseState = value;
            }
        }

        public bool IsUser
        {
            get
            {
                return this.FIsUser;
            }

            set
            {
                if (this.FIsUser != value) this.FIsUser = value;
            }
        }

        public string CalcFormula
        {
            get
            {
                return this.FCalcFormula;
            }

            set
            {
                if (this.FCalcFormula != value) this.FCalcFormula = value;
            }
        }

        public double SortNo
        {
            get
            {
                return this.FSortNo;
            }

            set
            {
                if (this.FSortNo != value) this.FSortNo = value;
            }
        }

        public bool CanEdit
        {
            get
            {
                return this.FCanEdit;
            }

            set
            {
                if (this.FCanEdit != value) this.FCanEdit = value;
            }
        }

        #region 复制函数 可以产生一个深度复制的新对象

        /// <summary>
        /// 继承自IReplication接口，产生一个当前对象的深度复制副本，如果有非常复杂的类层次时，注意不要循环引用，这样会死锁
        /// 使用时务必判断null==检验返回值
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if (destination == null)
                return null;

            // A match on FGuid in the destination is returned instead of this object; only when
            // none is found is this object itself saved. No object references need replicating
            // first.
            WageColumn theReplication = destination.Query<WageColumn>("FGuid", Util.GetString(this.FGuid));
            if (theReplication == null)
            {
                theReplication = this;
                destination.Save(theReplication);
            }

            return theReplication;
        }

        #endregion 复制函数 可以产生一个深度复制的新对象

        #region IRelationDataBase 成员

        private int _id = 0;

        public int ID
        {
            get { return this._id; }
        }

        public bool IsNew
        {
            get
            {
                return this.ID <= 0;
            }
        }

        public void Save(IRelationHelper DataContion)
        {
            if (this.IsNew)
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
            // FSortNo goes in as a double; the returned id is stored, so IsNew becomes false.
            this._id = DataContion.ExecuteInsertSQL(this.GetType().Name,
            new string[] {
"FGuid",
"FColumnName",
"FUseState",
"FIsUser",
"FCalcFormula",
"FSortNo",
"FCanEdit",
                    },
            new object[]{
Util.GetString(this.FGuid),
Util.GetString(this.FColumnName),
this.FUseState,
this.FIsUser,
Util.GetString(this.FCalcFormula),
this.FSortNo,
this.FCanEdit,
            }
            );
        }

        public void Update(IRelationHelper DataContion)
        {
            // Unlike CompanyCategory.Update, FGuid is rewritten along with every other column, so
            // a changed Guid reaches the row matched by id.
            DataContion.ExecuteUpdateSQL(this.GetType().Name,
                        new string[] {
"FGuid",
"FColumnName",
"FUseState",
"FIsUser",
"FCalcFormula",
"FSortNo",
"FCanEdit",
                },
                        new object[]{
Util.GetString(this.FGuid),
Util.GetString(this.FColumnName),
this.FUseState,
this.FIsUser,
Util.GetString(this.FCalcFormula),
this.FSortNo,
this.FCanEdit},
                        new string[] { "id" },
                        new object[] { this.ID });
        }

        public void Delete(IRelationHelper DataContion)
        {
            // Deletes the row matched by id alone.
            DataContion.ExecuteDeleteSQL(this.GetType().Name,
            new string[] { "id" },
            new object[] { this.ID });
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null) return;
            // The id read here makes IsNew false, so a later Save updates this row instead of
            // inserting a new one.
            this._id = Util.GetInt(row["id"]);

            this.FGuid = Util.GetString(row["FGuid"]);
            this.FColumnName = Util.GetString(row["FColumnName"]);
            this.FUseState = Util.GetBoolean(row["FUseState"]);
            this.FIsUser = Util.GetBoolean(row["FIsUser"]);
            this.FCalcFormula = Util.GetString(row["FCalcFormula"]);
            // Read back through GetDecimal, so a fractional sort number keeps its fraction.
            this.FSortNo = (double)Util.GetDecimal(row["FSortNo"]);
            this.FCanEdit = Util.GetBoolean(row["FCanEdit"]);
        }

        #endregion IRelationDataBase 成员
    }
}
