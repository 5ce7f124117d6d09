using System;
using System.DirectoryServices;

public class ADHelper
{
    // a bind to the LDAP path of the settings with the account; ad_domain, when set, prefixes the name
    public static bool LoginByAccount(string username, string password)
    {
        if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
        {
            return false;
        }
        string domain = Helper.GetWebconfig("ad_domain");
        string account = domain == "" ? username : domain + "\\" + username;
        try
        {
            using (DirectoryEntry entry = new DirectoryEntry(Helper.GetWebconfig("ad_path"), account, password))
            using (DirectorySearcher searcher = new DirectorySearcher(entry))
            {
                searcher.SearchScope = SearchScope.Base;
                searcher.FindOne();
                return true;
            }
        }
        catch (Exception)
        {
            return false;
        }
    }
}
