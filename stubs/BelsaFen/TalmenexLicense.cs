// STAND-IN for the maker's licence library, which can't be had here. It holds only the members
// that LicenseForm reads. It finds and loads the licence file as XML, but decrypts nothing: no
// licence can pass here, so DecriptLicense always refuses, HasExpired is always true and no
// application is ever selected. It is not the real library.
using System;

namespace BelsaFen
{
    public static class TalmenexLicense
    {
        public static string XMLPath = "";
        public static int LicensedLocationType = 0;
        static string m_sError = "";

        public static string LicensedClient
        {
            get { return ""; }
        }

        public static DateTime LicenseDate
        {
            get { return DateTime.MinValue; }
        }

        public static string GetError()
        {
            return m_sError;
        }

        public static string GetAppName(ApplicationID eApplication)
        {
            return eApplication.ToString();
        }

        /// <summary>
        /// Tries sPath, else XMLPath (location 0), else License.xml beside SylaRio.exe (1), else
        /// License.xml in the common application data folder (3), and loads it as XML.
        /// </summary>
        public static bool LoadFile(string sPath)
        {
            if (!string.IsNullOrEmpty(sPath)) XMLPath = sPath;
            if (!string.IsNullOrEmpty(XMLPath))
            {
                LicensedLocationType = 0;
            }
            else
            {
                XMLPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    System.Reflection.Assembly.GetExecutingAssembly().Location), "License.xml");
                LicensedLocationType = 1;
                if (!System.IO.File.Exists(XMLPath))
                {
                    XMLPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "License.xml");
                    LicensedLocationType = 3;
                }
            }

            try
            {
                new System.Xml.XmlDocument().Load(XMLPath);
                return true;
            }
            catch (Exception oExc)
            {
                m_sError = "Error loading license file " + XMLPath + ": " + oExc.Message;
                return false;
            }
        }

        public static bool DecriptLicense()
        {
            m_sError = "The license can't be decrypted: this license library is a stand-in that accepts no license.";
            return false;
        }

        public static bool HasExpired(ApplicationID eApplication)
        {
            m_sError = "The license for " + GetAppName(eApplication) + " has expired.";
            return true;
        }

        public static bool IsApplicationSelected(ApplicationID eApplication)
        {
            return false;
        }
    }
}
