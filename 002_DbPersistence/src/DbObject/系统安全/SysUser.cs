/*
 * Holds a login user: name, password, linked employee and a list of role strings. It is mapped to
 * the SysUser table through IRelationHelper or copied into another object database. The employee
 * is stored by its ID and the roles as one comma-joined string, and Load turns both back into
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DbPersistence;

using System.Data.SqlClient;


namespace DbPersistence.DbObject.系统安全
{
    /// <summary>
    /// 用户
    /// </summary>
    public class SysUser : IReplication, IRelationDataBase
    {
        private string _Name;
        /// <summary>
        /// 用户的登录名
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _PassWord;
        /// <summary>
        /// 用户的密码
        /// </summary>
        public string PassWord
        {
            get { return _PassWord; }
            set { _PassWord = value; }
        }

        private Employee _TheEmployee;
        /// <summary>
        /// 该用户关联的员工
        /// </summary>
        public Employee TheEmployee
        {
            get { return _TheEmployee; }
            set { _TheEmployee = value; }
        }

        /// <summary>
        /// Starts empty; the setter and Load replace the whole list.
        /// </summary>
        private List<string> _Role = new List<string>();
        /// <summary>
        /// 用户所有的权限
        /// </summary>
        public List<string> Role
        {
            get { return _Role; }
            set { _Role = value; }
        }               

        /// <summary>
        /// Returns null when the destination is missing or closed. A user with the same _Name there
        /// is returned as it is. Otherwise the linked employee is replicated first, and this user's
        /// TheEmployee is pointed at the destination's copy before the user is saved.
        /// </summary>
        public IReplication Replication(IObjectDatabase destination)
        {
            if ( destination == null || destination.IsClose )
                return null;

            SysUser theCopy = destination.Query<SysUser>("_Name",Util.GetString(Name));
            if ( theCopy == null )
            {
                //将关联的员工复制过去
                if(TheEmployee != null)
                    TheEmployee = TheEmployee.Replication(destination) as Employee;

                theCopy = this;
                destination.Save(theCopy);
            }

            return theCopy;
        }

        private int _id = 0;

        public int ID
        {
            get
            {
                return _id;
            }
        }

        public bool IsNew
        {
            get
            {
                return ID <= 0;
            }			
        }

        public void Save(IRelationHelper DataContion)
        {
            // Throws at once when no helper is given, before Insert or Update would use it.
            if ( DataContion == null )
                throw new Exception("无效的数据库连接");

            if ( IsNew )
                this.Insert ( DataContion );
            else
                this.Update ( DataContion );
        }


        public void Insert(IRelationHelper DataContion)
        {
            // A missing employee is stored as 0; roles ["Admin","Sales"] become "Admin,Sales".
            this._id = DataContion.ExecuteInsertSQL("SysUser",
            new string[]{ 
				"_Name",
				"_PassWord",
                "_TheEmployee",
                "_Role"
            },
            new object[]{ 
				Name,
				PassWord,
                TheEmployee == null ? 0 : TheEmployee.ID,
                String.Join(",",Role.ToArray())
            });
        }

        public void Update(IRelationHelper DataContion)
        {
            // The name is rewritten here too; the row is matched on id.
            DataContion.ExecuteUpdateSQL("SysUser",
             new string[] { 
                "_Name",
				"_PassWord",
                "_TheEmployee",
                "_Role",
            },
            new object[]{ 
                Name,
				PassWord,
                TheEmployee == null ? 0 : TheEmployee.ID,
                String.Join(",",Role.ToArray())
            } 
            ,
            new string[] { "id" },
            new object[]{ this.ID }
            );
        }

        public void Delete(IRelationHelper DataContion)
        {
            DataContion.ExecuteDeleteSQL("SysUser",
            new string[] { "id" },
            new object[] { this.ID }
            );
        }

        public void Load(DataRow row, IRelationHelper DataContion)
        {
            if (row == null)
                return;

            this._id = Util.GetInt(row["id"]);
            Name = Util.GetString(row["_Name"]);
            PassWord = Util.GetString(row["_PassWord"]);


            // Splitting drops empty parts, so an empty column gives an empty list and
            // "Admin,,Sales" gives two roles. A role that contains a comma comes back as two.
            Role = new List<string>(Util.GetString(row["_Role"]).Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));

            // The employee is looked up in the helper's object database by the stored id,
            // including 0 when none was saved.
            TheEmployee = DataContion.GetObjectDatabase().Query<Employee>( "id", Util.GetInt(row["_TheEmployee"]) );
        }
    }
}
