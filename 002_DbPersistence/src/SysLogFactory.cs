/*
 * Appends formatted log entries to one text file under the application base directory and rolls it
 * over to a single backup file when it grows too large. SysLog builds each entry in a
 * StringBuilder: it numbers it, stamps the time, type and thread, and dumps the declared fields of
 * the optional business and log objects. It then writes and flushes the entry under a shared lock.
 * The writer is opened lazily on first use and kept open across calls. Close logs a final entry
 * and releases the writer, and any later SysLog opens it again.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using DbPersistence.ImpPersistence;

namespace DbPersistence
{
    /// <summary>
    /// 系统日志工厂
    /// </summary>
    public class SysLogFactory
    {
        /* --------------------------------------------------------------------
         * syslog文件保存位置：
         *  applicationPath+logsFilePath+logsFileName
         * 备份文件位置：
         *  applicationPath+logsBackPath+logsFilename
         * -------------------------------------------------------------------
         */
        /// <summary>
        /// log文件保存
        /// </summary>
        private static string logsFilePath = "logs";
        /// <summary>
        /// log备份文件保存位置
        /// </summary>
        private static string logsBackPath = "logsback";
        /// <summary>
        /// log文件名
        /// </summary>
        private static string logsFileName = "syslogs.log";
        /// <summary>
        /// 应用程序路径
        /// </summary>
        private static string applicPath = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Filled once by GetLogFilePath and reused, so the directory check and creation run only
        /// on the first lookup.
        /// </summary>
        private static string logsFullPathFileName = string.Empty;
        private static StreamWriter _Writer = null;
        /// <summary>
        /// 操作序号
        /// </summary>
        private static long optNumber = 1;
        /// <summary>
        /// Guards the shared writer: opening, writing and closing it.
        /// </summary>
        private static object _synWriterObj = new object();

        /// <summary>
        /// 获取log文件路径
        /// </summary>
        private static string GetLogFilePath
        {
            get
            {
                if(string.IsNullOrEmpty(logsFullPathFileName))
                {
                    //指定保存目录
                    string logBasePath=Path.Combine(applicPath,logsFilePath);

                    if (!Directory.Exists(logBasePath))
                        Directory.CreateDirectory(logBasePath);

                    logsFullPathFileName = Path.Combine(logBasePath,logsFileName);
                }
                return logsFullPathFileName;
            }
        }

        /// <summary>
        /// 获取备份文件路径
        /// </summary>
        private static string GetBackupLogFilePath
        {
            get
            {
                // Unlike the log path, this path is rebuilt and its directory checked on every
                // access.
                string backDir = Path.Combine(applicPath,logsBackPath);
                if (!Directory.Exists(backDir))
                    Directory.CreateDirectory(backDir);

                return Path.Combine(backDir,logsFileName);
            }
        }

        /// <summary>
        /// 获取StreamWriter
        /// </summary>
        private static StreamWriter GetWriter
        {
            get
            {
                // Size is checked only when the writer is being opened, so a file that grows while
                // the writer stays open is not rolled over until the next open.
                if(_Writer==null)
                {
                    if(File.Exists(GetLogFilePath))
                    {
                        FileInfo fi=new FileInfo(GetLogFilePath);
                        // 20971520 bytes is 20 × 1024 × 1024, so a file over 20 MB is moved aside.
                        // An existing backup is deleted first because MoveTo fails when the target
                        // exists, which leaves at most one backup.
                        if (fi.Length >20971520)
                        {
                            //备份
                            if(File.Exists(GetBackupLogFilePath))
                                File.Delete(GetBackupLogFilePath);

                            fi.MoveTo(GetBackupLogFilePath);
                        }
                    }
                    // Opened in append mode, so entries from earlier runs are kept.
                    _Writer = new StreamWriter(GetLogFilePath,true);
                }
                return _Writer;
            }
        }

        /// <summary>
        /// 关闭StreamWriter
        /// </summary>
        private static void CloseWriter()
        {
            lock (_synWriterObj)
            {
                if (_Writer != null)
                {
                    // The writer is flushed before it is closed, and the field is nulled
                    // afterwards so that the next GetWriter opens a fresh writer instead of
                    // returning a closed one.
                    _Writer.Flush();
                    _Writer.Close();
                }
                _Writer = null;
            }
        }

		/// <summary>
		/// 保存日志
		/// </summary>
		/// <param name="logTitile">日志标题</param>
		/// <param name="logtype">日志类型</param>
		/// <param name="logObject">日志对象</param>
        public static void SysLog(string logTitile,ELogTypes logtype,object logObject)
        {
            SysLog(logTitile,logtype,null,logObject);
        }

		/// <summary>
		/// 保存日志
		/// </summary>
		/// <param name="logTitile">日志标题</param>
		/// <param name="logtype">日志类型</param>
		/// <param name="bussObj">相关对象</param>
		/// <param name="logObject">日志对象</param>
        public static void SysLog(string logTitile,ELogTypes logtype,object bussObj,object logObject)
        {
            //获取日志内容
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("--------------------------------------------------------------------------------------");
            // The counter starts at 1 per process; each call takes its own number.
            sb.AppendLine(string.Format("操作序号:【{0}】",Interlocked.Increment(ref optNumber) - 1));
            sb.AppendLine(string.Format("日志标题:【{0}】",logTitile));
            sb.AppendLine(string.Format("日志时间:【{0}】", DateTime.Now.ToString()));
            sb.AppendLine(string.Format("日志类型:【{0}】", logtype));
            sb.AppendLine(string.Format("线程  ID:【{0}】", Thread.CurrentThread.ManagedThreadId));

			if (bussObj!=null) {
				sb.AppendLine(string.Format("操作对象:【{0}】",bussObj.GetType()));
				sb.AppendLine(string.Format("{0}",bussObj));
				// Besides the ToString line, the object's own declared fields are dumped by
				// reflection.
				GetFieldValue(bussObj,sb);
			}

			if (logObject!=null) {
				sb.AppendLine(string.Format("对象Hash:【{0}】", logObject.GetHashCode()));
				sb.AppendLine("日志内容：");
				sb.AppendLine(string.Format("{0}", logObject));
				GetFieldValue(logObject,sb);
			}

            // The text is built outside the lock and only the write and flush are serialized, so
            // whole entries from different threads never interleave in the file.
            lock (_synWriterObj)
            {
                GetWriter.WriteLine(sb.ToString());
                GetWriter.Flush();
            }
        }

        internal static void Close(){
            // The closing entry is written first so it reaches the file before the writer is
            // closed.
            SysLog("数据库关闭,程序结束", ELogTypes.警告,null);
            CloseWriter();
        }

		public static void GetFieldValue(object theObj,StringBuilder sb) {
			if (theObj==null||sb==null)
				return;
			Type t= theObj.GetType();
			// Strings and dbContainerStat objects get no field dump; for them only the ToString
			// line appears.
			if (t==typeof(string)||t==typeof(dbContainerStat))
				return;
			System.Reflection.FieldInfo[] fs=t.GetFields(System.Reflection.BindingFlags.NonPublic
																						|System.Reflection.BindingFlags.Public
																						|System.Reflection.BindingFlags.Instance);
			foreach (System.Reflection.FieldInfo f in fs) {
				// Only fields declared on the runtime type itself are listed; inherited fields are
				// skipped.
				if (f.DeclaringType==t) {
					object val=f.GetValue(theObj);
					// A null field value formats as empty text after the colon.
					sb.AppendLine(string.Format("{0}:{1}", f.Name, val));
				}
			}
		}
    }
}
