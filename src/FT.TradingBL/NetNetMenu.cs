using System;
using System.Data;
using System.Web;
using FT.GenericBL;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace FT.TradingBL
{
    public static class NetNetMenu
    {
        private const string MENU_CACHE_KEY = "NetNetMenu";

        /// <summary>
        /// The menu set from the application cache: [0] the menu rows, [1] the products. On a miss it is loaded from
        /// the site database; null when it can't be loaded.
        /// </summary>
        public static DataSet GetMenuFromCache()
        {
            DataSet dsMenu = (DataSet)HttpRuntime.Cache[MENU_CACHE_KEY];
            if (dsMenu == null)
            {
                try
                {
                    dsMenu = DatabaseFactory.CreateDatabase(GenericConfigManager.INETNET_CONN_STRING, true).ExecuteDataSet("stp_GetMenuDetails");
                    HttpRuntime.Cache.Insert(MENU_CACHE_KEY, dsMenu);
                }
                catch (Exception ex)
                {
                    ErrorLog.WriteLog("NetNetMenu", "GetMenuFromCache", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                }
            }
            return dsMenu;
        }
    }
}
