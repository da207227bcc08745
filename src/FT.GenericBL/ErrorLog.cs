using System;
using System.IO;
using System.Web.Hosting;

namespace FT.GenericBL
{
    public static class ErrorLog
    {
        private static readonly object objLock = new object();

        /// <summary>
        /// Appends one entry to the site's error log, App_Data/ErrorLog.txt, with the stack trace when the status is ON.
        /// </summary>
        public static void WriteLog(string strPage, string strMethod, string strStackTraceStatus, Exception ex)
        {
            string strEntry = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + strPage + " " + strMethod + ": "
                + (strStackTraceStatus == "ON" ? ex.ToString() : ex.GetType().FullName + ": " + ex.Message) + Environment.NewLine;
            string strPath = HostingEnvironment.MapPath("~/App_Data/ErrorLog.txt");
            lock (objLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(strPath));
                File.AppendAllText(strPath, strEntry);
            }
        }
    }
}
