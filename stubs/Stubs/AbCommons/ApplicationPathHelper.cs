// Stand-in for the maker's common library (AbCommons): the folders an application uses.
using System;
using System.IO;
using AbCommons.Models;

namespace AbCommons.Helper
{
    public static class ApplicationPathHelper
    {
        public static string GetApplicationPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string GetApplicationLocalAppDataPath(AppInformation appInformation)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), appInformation.CompanyName, appInformation.ProductName);
        }

        public static string GetApplicationJsonSettingsPath(AppInformation appInformation)
        {
            return Path.Combine(GetApplicationLocalAppDataPath(appInformation), "settings.json");
        }
    }
}
