// Stand-in for DalleRex.DataBaseLibrary's DatabaseManager: site look-ups of a DataBase and the site-name rule.
using System.Collections;
using System.IO;
using DalleRex.CommonData;

namespace DalleRex.DataBaseLibrary
{
    public class DatabaseManager
    {
        // Characters no file name may hold on any system the sites may be copied to.
        private static readonly char[] s_chrInvalid = "\\/:*?\"<>|".ToCharArray();

        private readonly DataBase m_objDataBase;

        public DatabaseManager(DataBase a_objDataBase)
        {
            m_objDataBase = a_objDataBase;
        }

        /// <summary>A site name is valid when it is not blank and can be used as a file name.</summary>
        public static bool IsValidName(string a_strName)
        {
            return !string.IsNullOrEmpty(a_strName) && a_strName.Trim().Length > 0
                && a_strName.IndexOfAny(s_chrInvalid) < 0
                && a_strName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>The sites (PWObjects) of one logger family.</summary>
        public ArrayList LookUpFamilySites(string a_strLoggerFamily)
        {
            ArrayList objSites = new ArrayList();
            foreach (PWObject objSite in m_objDataBase.GetSites())
            {
                if (objSite.LoggerFamily == a_strLoggerFamily)
                    objSites.Add(objSite);
            }
            return objSites;
        }
    }
}
