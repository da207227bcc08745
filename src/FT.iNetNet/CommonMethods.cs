/*
 * Reads the user's session id as the sSessionId of the first row of the first result set that
 * stp_GetSessionId returns for the user and group.
 */
using System;
using FT.GenericBL;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace FT.iNetNet
{
    public static class CommonMethods
    {
        /// <summary>
        /// The user's session id from the site database.
        /// </summary>
        public static string GetSessionId(int userId, int groupId, int intSource)
        {
            // When the procedure returns no row, Rows[0] throws IndexOutOfRangeException.
            return Convert.ToString(DatabaseFactory.CreateDatabase(GenericConfigManager.INETNET_CONN_STRING, true).ExecuteDataSet("stp_GetSessionId", userId, groupId).Tables[0].Rows[0]["sSessionId"]);
        }
    }
}
