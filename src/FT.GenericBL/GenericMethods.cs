namespace FT.GenericBL
{
    public static class GenericMethods
    {
        /// <summary>
        /// Turns a comma list into the quoted values of an "in (...)" filter: B1,B2 gives 'B1','B2'.
        /// </summary>
        public static string FormatStringinInQueryFormat(string strList)
        {
            return "'" + strList.Replace(",", "','") + "'";
        }
    }
}
