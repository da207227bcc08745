using System;
using System.Collections;
using System.Data;
using System.Web;
using FT.GenericBL;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace FT.TradingBL
{
    /// <summary>
    /// A user of the site, loaded from the site database.
    /// </summary>
    public class User
    {
        public User(int userId, int groupId, bool loginThroughOdin, bool reload, string ocToken, string clientIp)
        {
            DataSet dsUser = DatabaseFactory.CreateDatabase(GenericConfigManager.INETNET_CONN_STRING, true).ExecuteDataSet("stp_GetUserDetails", userId, groupId);
            DataRow drUser = dsUser.Tables[0].Rows[0];

            UserId = userId;
            GroupId = groupId;
            LoginThroughOdin = loginThroughOdin;
            OCToken = ocToken;
            UserCode = Convert.ToString(drUser["sUserCode"]);
            GroupCode = Convert.ToString(drUser["sGroupCode"]);
            OdinUser = Convert.ToBoolean(drUser["bOdinUser"]);
            LoginMode = Convert.ToInt32(drUser["nLoginMode"]);
            VendorId = Convert.ToString(drUser["sVendorId"]);
            NewsVendorId = Convert.ToString(drUser["sNewsVendorId"]);
            ManagerVersion = Convert.ToString(drUser["sManagerVersion"]);
            intProductAllowed = Convert.ToInt32(drUser["nProductAllowed"]);
            UserInfo = new UserInfo
            {
                bDPHoldStatus = Convert.ToBoolean(drUser["bDPHoldStatus"]),
                OMConString = Convert.ToString(drUser["sOMConString"]),
                OMIP = Convert.ToString(drUser["sOMIP"])
            };

            ProductsAllowed = new Hashtable();
            foreach (DataRow drProduct in dsUser.Tables[1].Rows)
            {
                ProductsAllowed[drProduct["nProductId"]] = drProduct["sProductName"];
            }
        }

        private readonly int intProductAllowed;

        public int UserId { get; private set; }
        public int GroupId { get; private set; }
        public string UserCode { get; private set; }
        public string GroupCode { get; private set; }
        public bool OdinUser { get; private set; }
        /// <summary>Whether this sign-in came through ODIN.</summary>
        public bool LoginThroughOdin { get; private set; }
        public int LoginMode { get; private set; }
        public string VendorId { get; private set; }
        public string NewsVendorId { get; private set; }
        public string ManagerVersion { get; private set; }
        /// <summary>The token that the sign-in handed over.</summary>
        public string OCToken { get; private set; }
        /// <summary>The user's product ids as keys, their names as values.</summary>
        public Hashtable ProductsAllowed { get; private set; }
        public UserInfo UserInfo { get; private set; }

        /// <summary>
        /// The user's product bit mask.
        /// </summary>
        public int GetProductAllowed()
        {
            return intProductAllowed;
        }

        /// <summary>
        /// The PTN type rows (column nPTNTypeId) of the signed-in user.
        /// </summary>
        public static DataTable GetUserPTNType()
        {
            User user = SessionManager.GetLoggedinUser;
            return DatabaseFactory.CreateDatabase(GenericConfigManager.INETNET_CONN_STRING, true).ExecuteDataSet("stp_GetUserPTNType", user.UserId, user.GroupId).Tables[0];
        }

        /// <summary>
        /// Logs the user out: the session ends.
        /// </summary>
        public void SendLogoutRequest()
        {
            HttpContext.Current.Session.Abandon();
        }
    }

    /// <summary>
    /// The user's details from the other systems: the DP hold status and the user's OM database and server.
    /// </summary>
    public class UserInfo
    {
        public bool bDPHoldStatus { get; set; }
        public string OMConString { get; set; }
        public string OMIP { get; set; }
    }

    /// <summary>
    /// The signed-in user, kept in the ASP.NET session.
    /// </summary>
    public static class SessionManager
    {
        private const string LOGGEDIN_USER = "LoggedinUser";

        public static User GetLoggedinUser
        {
            get { return (User)HttpContext.Current.Session[LOGGEDIN_USER]; }
        }

        public static void SetLoggedinUser(User user)
        {
            HttpContext.Current.Session[LOGGEDIN_USER] = user;
        }
    }
}
