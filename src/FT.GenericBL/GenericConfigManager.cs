using System;
using System.Collections.Generic;
using System.Linq;

namespace FT.GenericBL
{
    /// <summary>
    /// The settings shared by the site's parts, read from the appSettings of Web.config under the member's name.
    /// </summary>
    public static class GenericConfigManager
    {
        public static string DISPLAY_MAPPED_DP_BANK { get { return ConfigManager.Setting(); } }
        public static string EXCEPTION_STACKTRACE_STATUS { get { return ConfigManager.Setting(); } }
        public static string DPGATEWAY_CONN_STRING { get { return ConfigManager.Setting(); } }
        public static string WEBADMIN_CONN_STRING { get { return ConfigManager.Setting(); } }
        public static string INETNET_CONN_STRING { get { return ConfigManager.Setting(); } }

        public static bool BOND_ACTIVE_STATUS { get { return Convert.ToBoolean(ConfigManager.Setting()); } }

        /// <summary>
        /// The manager versions, a comma list in the setting, as the keys of a dictionary.
        /// </summary>
        public static Dictionary<string, string> MANAGER_VERSION_INTEGRATED_10X_LIST
        {
            get { return ConfigManager.Setting().Split(',').Select(v => v.Trim()).Distinct().ToDictionary(v => v); }
        }
    }
}
