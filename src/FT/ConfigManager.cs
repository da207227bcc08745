/*
 * Reads each setting from the appSettings of Web.config under the name of the property that asks
 * for it. CallerMemberName fills Setting's key with the caller's name, so MENU_TYPE reads the key
 * MENU_TYPE. IPOConfigManager and MFConfigManager share the same Setting. Values come back as raw
 * strings, and a key missing from Web.config gives null.
 */
using System.Configuration;
using System.Runtime.CompilerServices;

namespace FT
{
    /// <summary>
    /// The site's settings, read from the appSettings of Web.config: one key per member, under the member's name.
    /// </summary>
    public static class ConfigManager
    {
        /// <summary>
        /// Callers leave the argument out; passing one reads that key instead. Renaming a property
        /// changes the key it reads, so the Web.config key must be renamed with it.
        /// </summary>
        internal static string Setting([CallerMemberName] string strKey = null)
        {
            // AppSettings is a NameValueCollection, so a missing key returns null rather than
            // throwing.
            return ConfigurationManager.AppSettings[strKey];
        }

        /// <summary>
        /// Text, not a number; the tests run one site with menu type 1 and one with type 0.
        /// </summary>
        public static string MENU_TYPE { get { return Setting(); } }
        public static string CONST_SECONDLEVEL_AUTH_STATUS { get { return Setting(); } }
        /// <summary>
        /// The key is spelled exactly as the property, so Web.config must use the same spelling.
        /// </summary>
        public static string SEONDLEVELAUTH_VENDOR_LIST { get { return Setting(); } }
        public static string CONST_NEWS_ALLOWED { get { return Setting(); } }
        public static string QUICKINFOPAGE_VIEW { get { return Setting(); } }
        public static string BULK_ORDERENTRY_STATUS { get { return Setting(); } }
        public static string MAILBOX_STATUS { get { return Setting(); } }
        public static string CONST_ALERT_ALLOWED { get { return Setting(); } }
        public static string LICENSING_BACKOFFICE_STATUS { get { return Setting(); } }
        public static string NO_OF_DYNAMIC_SSOLINKS { get { return Setting(); } }
        public static string QUICKINFO_MENU { get { return Setting(); } }
        public static string CONST_SOR_ALLOWED { get { return Setting(); } }
        public static string CONST_LBS_MENUS_ALLOWED { get { return Setting(); } }
        public static string DP_ALLOWEDBANKS { get { return Setting(); } }
        public static string XPLAZA_ACTIVE_STATUS { get { return Setting(); } }
    }

    /// <summary>
    /// The IPO settings.
    /// </summary>
    public static class IPOConfigManager
    {
        /// <summary>
        /// Read through ConfigManager.Setting, so the key is IPO_MIS_REPORTS_STATUS.
        /// </summary>
        public static string IPO_MIS_REPORTS_STATUS { get { return ConfigManager.Setting(); } }
    }

    /// <summary>
    /// The mutual fund settings.
    /// </summary>
    public static class MFConfigManager
    {
        /// <summary>
        /// Each of these reads the key of its own name, like the other settings.
        /// </summary>
        public static string MF_INDEXTRIGGER { get { return ConfigManager.Setting(); } }
        public static string MF_EXCHNSE { get { return ConfigManager.Setting(); } }
        public static string MF_EXCHBSE { get { return ConfigManager.Setting(); } }
        public static string MF_TRIGGER { get { return ConfigManager.Setting(); } }
        public static string MF_BSE_STARMF_ONLINE_MODE { get { return ConfigManager.Setting(); } }
        public static string MF_BSE_OFFLINE_MODE_STATUS { get { return ConfigManager.Setting(); } }
    }
}
