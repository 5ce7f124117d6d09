using System;
using System.Web;

public class AppHelper
{
    // the apppath setting that the installer writes, e.g. "/" or "/car/"
    public static string GetAppPath()
    {
        string path = Helper.GetWebconfig("apppath");
        if (path == "")
        {
            path = HttpRuntime.AppDomainAppVirtualPath;
        }
        if (!path.StartsWith("/"))
        {
            path = "/" + path;
        }
        if (!path.EndsWith("/"))
        {
            path += "/";
        }
        return path;
    }
}
