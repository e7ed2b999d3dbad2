/*
 * Holds process-wide static settings for the database layer. It also has helpers that build file
 * paths, manage backup files and turn loose values such as DataRow cells into typed values.
 * dbFilePath creates and caches the data directory under the application base directory;
 * SetDataBaseDirectory clears that cache. Backup file names take a counter that cycles from 0 to
 * 199 and is kept in application settings, and GetLastBackNumber reloads it. The numeric, boolean
 * and date converters return 0, false or DateTime.MinValue instead of throwing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using DbPersistence.ImpPersistence;
using DbPersistence.Impdb4oPersistence;

namespace DbPersistence
{
    public static class Util
    {
        #region 数据库操作
        public static readonly string dbExtension = ".yap";
        private static string dbDirectory = "data";
        private static readonly string backDbDirectory = "backup";
        public static string YapFileName = "CarBeauty.yap";
        public static string OtherYapFileName = "OtherCarBeauty.yap";
        public static string UpdateDatabaseFileName = "UpdateDataScrit.txt";

        public static int dbServerPort = 9999;
        public static string userName = "CarBeauty";
        public static string passWord = "YOUR_PASSWORD";

        /// <summary>
        /// Cache of the resolved data directory; empty means the next dbFilePath call builds it
        /// again.
        /// </summary>
        public static string databaseDirectory = string.Empty;
        private static string dataFilePath = string.Empty;
        private static string applicPath = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// The next backup number, from 0 to 199. GetLastBackNumber loads it and backDbFilePath
        /// advances it.
        /// </summary>
        private static int backNumber = 0;

        /// <summary>
        /// 数据库文件全路径
        /// </summary>
        /// <param name="dbFileName"></param>
        public static string dbFilePath(string dbFileName)
        {
            // A null or empty name falls back to the main database file.
            if (string.IsNullOrEmpty(dbFileName))
                dbFileName = YapFileName;

            if (databaseDirectory == string.Empty)
            {
                databaseDirectory = Path.Combine(applicPath, dbDirectory);
                if (!Directory.Exists(databaseDirectory))
                    Directory.CreateDirectory(databaseDirectory);
            }

            // Names without an extension get .yap: "Other" becomes Other.yap in the data
            // directory, while "x.db" keeps its own extension. dataFilePath only remembers the
            // last path built.
            dataFilePath = Path.Combine(databaseDirectory, Path.HasExtension(dbFileName) ? dbFileName : dbFileName + dbExtension);

            return dataFilePath;
        }

        public static string UpdateDataFilePath()
        {
            return Path.Combine(applicPath, UpdateDatabaseFileName);
        }

        public static void SetDataBaseDirectory(string baseDir)
        {
            if (string.IsNullOrEmpty(baseDir))
                baseDir = "data";
            // Clearing the cache makes the next dbFilePath combine the new directory with the base
            // directory and create it if needed.
            dbDirectory = baseDir;
            databaseDirectory = string.Empty;
        }

        public static string BackDbDirectory()
        {
            //获取当前日期字符串
            string str = DateTime.Today.ToString("yyyy-MM-dd");
            // Returns a relative path to a folder named for today's date in yyyy-MM-dd form under
            // backup; it is not combined with the application directory.
            return Path.Combine(backDbDirectory, str);
        }

        public static void GetLastBackNumber()
        {
            try
            {
                // Any failure reading the setting leaves the counter unchanged.
                backNumber = DbPersistence.Properties.Settings.Default.LastBackNumber;
            }
            catch { }
        }

        public static void DeleteOldBackDbDirectory(int Days)
        {
            bool deletedOne = false;
            do
            {
                try
                {
                    deletedOne = false;
                    // Starts at the folder exactly Days days old and steps back one day for each
                    // folder it deletes. The loop stops at the first day with no folder, so older
                    // folders beyond a gap survive. With Days 30, the folders 30 and 31 days old
                    // go; if day 32 has no folder, day 33 is kept.
                    DateTime oldate = DateTime.Today.AddDays(-Days);
                    //获取当前日期字符串
                    string str = oldate.Date.ToString("yyyy-MM-dd");
                    string dir = Path.Combine(applicPath, Path.Combine(backDbDirectory, str));
                    if (Directory.Exists(dir))
                    {
                        deletedOne = true;
                        Directory.Delete(dir, true);
                        Days++;
                    }
                }
                catch
                {
                    // A delete error also ends the walk.
                    deletedOne = false;
                }
            }
            while (deletedOne);
        }

        public static string backDbFilePath(string dbFileName)
        {
            try
            {
                //第一个备份点，当调用此函数的时候，指明一个备份码以后的备份都是用此备份码文件情况				 
                if (string.IsNullOrEmpty(dbFileName))
                {
                    // With no name given, the counter picks the file: 199 gives 199_ followed by
                    // YapFileName, and the counter wraps to 0 for the next call. The new value is
                    // saved to settings at once so it survives a restart.
                    dbFileName = string.Format("{0}_{1}", backNumber, YapFileName);
                    backNumber = (backNumber + 1) % 200;
                    DbPersistence.Properties.Settings.Default.LastBackNumber = backNumber;
                    DbPersistence.Properties.Settings.Default.Save();
                }

                string dir = GetBackupDirectory();
                // Numbered files go directly into the backup folder under the base directory, not
                // into the dated subfolders that DeleteOldBackDbDirectory removes.
                return Path.Combine(dir, dbFileName);
            }
            catch
            {
                // On any error the name is placed under the relative dated folder instead, without
                // creating that folder.
                return Path.Combine(BackDbDirectory(), dbFileName);
            }
        }

        private static string GetBackupDirectory()
        {
            string dir = Path.Combine(applicPath, backDbDirectory);
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// 设置客户端配置信息
        /// </summary>
        public static void setEvnt(string FileName, int serverPort, string _userName, string _passWord)
        {
            // An empty file name, user name or password keeps the current value; the port is
            // always replaced.
            if (!string.IsNullOrEmpty(FileName))
                YapFileName = FileName;
            dbServerPort = serverPort;
            if (!string.IsNullOrEmpty(_userName))
                userName = _userName;
            if (!string.IsNullOrEmpty(_passWord))
                passWord = _passWord;
        }


    


        /// <summary>
        /// 打印
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="Results"></param>
        public static void ListResult<T>(T[] Results) where T : class
        {
            Console.WriteLine("Result count: " + Results.Length);
            foreach (T result in Results)
                Console.WriteLine(result);

            Console.WriteLine("");
        }

        /// <summary>
        /// Deletes the stored rows of T under a document's key that are no longer in its list, so
        /// that an Update drops the lines taken off the document.
        /// </summary>
        public static void DeleteRemoved<T>(DbPersistence.DbObject.IRelationHelper DataContion, string parentField, object parentKey, List<T> list) where T : class, DbPersistence.DbObject.IRelationDataBase
        {
            // Every stored T whose parentField equals parentKey is checked against list by ID.
            // Null entries in list are skipped, and a stored row is deleted when no list entry has
            // its ID.
            foreach (T old in DataContion.GetObjectDatabase().QueryList<T>(parentField, parentKey))
                if (!list.Exists(e => e != null && e.ID == old.ID)) old.Delete(DataContion);
        }



        public static int GetInt(object theobj)
        {
            if (theobj == null)
                return 0;

            try
            {
                // Text that is not a number and values outside the int range make the conversion
                // throw, and both give 0, the same as null; the other numeric converters follow
                // this pattern.
                return Convert.ToInt32(theobj);
            }
            catch
            {
                return 0;
            }
        }

        public static long GetLong(object theobj)
        {
            if (theobj == null)
                return 0;

            try
            {
                return Convert.ToInt64(theobj);
            }
            catch
            {
                return 0;
            }
        }

        public static float GetFloat(object theobj)
        {
            if (theobj == null)
                return 0;

            try
            {
                return Convert.ToSingle(theobj);
            }
            catch
            {
                return 0;
            }

        }

        public static string GetString(object theObj)
        {
            if (theObj == null) return string.Empty;

            return theObj.ToString();
        }

        public static bool GetBoolean(object theObj)
        {
            if (theObj == null)
                return false;
            try
            {
                return Convert.ToBoolean(theObj);
            }
            catch
            {
                return false;
            }
        }

        public static DateTime GetDateTime(object theObj)
        {
            DateTime MinDateTime = new DateTime(1753, 1, 1);
            if (theObj == null)
                return DateTime.MinValue;
            try
            {
                DateTime dt = Convert.ToDateTime(theObj);
                // A date whose day is on or before the floor built above becomes
                // DateTime.MinValue. A date on the last representable day becomes
                // DateTime.MaxValue. Any other value is returned with its time of day.
                if (dt.Date <= MinDateTime.Date)
                    return DateTime.MinValue;

                if (dt.Date >= DateTime.MaxValue.Date)
                    return DateTime.MaxValue;
                return dt;
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        public static decimal GetDecimal(object theObj)
        {
            if (theObj == null)
                return 0;
            try
            {
                return Convert.ToDecimal(theObj);
            }
            catch
            {
                return 0;
            }
        }

        static string _EnterGUID = string.Empty;
        public static string EnterGUID
        {
            get
            {
                // Loaded on first use from the first stored Enterprise and then cached. While no
                // Enterprise is stored, the value stays empty and every read queries again.
                if (string.IsNullOrEmpty(_EnterGUID))
                {
                    List<DbPersistence.DbObject.公司管理.Enterprise> lstEnterprise =
                        DatabaseManager.dbManager.GetDbcontainer.Load<DbPersistence.DbObject.公司管理.Enterprise>();
                    if (lstEnterprise.Count > 0)
                    {
                        _EnterGUID = lstEnterprise[0].EnterId.ToString();
                    }
                }

                return _EnterGUID;
            }
        }
        #endregion
    }
}
