/*
 * Sends a text message by POSTing account, password, number and content as a form to the URL from
 * the mobile_url setting. Sending happens only when the issendmobile setting is "1" or isTest is
 * true; otherwise the call does nothing.
 */
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Net;
using System.Web;
public class Sms
{
    public static bool IsSendMobile
    {
        get
        { 
            return (Helper.GetWebconfig("issendmobile") == "1"); 
        }

    }

    public static void SendMobile(string mobile, string content, bool useTemplate = true, bool isTest = false)
    {
        if (Helper.GetWebconfig("issendmobile") == "1" || isTest)
        {
            if (useTemplate)
            {
                // With useTemplate, the text is wrapped in a fixed order-notice sentence before it
                // is encoded.
                content = "您的订单：【" + content + "】。请登录网站查看。";
            }
            string account = Helper.GetWebconfig("mobile_account");
            string password = Helper.GetWebconfig("mobile_password");
            string url = Helper.GetWebconfig("mobile_url");
            string postDataFormat = "account={0}&password={1}&mobile={2}&content={3}";
            UTF8Encoding utf8encoding = new UTF8Encoding();
            // Each value is URL-encoded before the fields are joined, so characters such as & or =
            // in the content stay inside their field. ContentLength is the UTF-8 byte count, not
            // the character count.
            byte[] postData = utf8encoding.GetBytes(string.Format(postDataFormat, HttpUtility.UrlEncode(account), HttpUtility.UrlEncode(password), HttpUtility.UrlEncode(mobile), HttpUtility.UrlEncode(content)));

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Method = "POST";
            webRequest.ContentType = "application/x-www-form-urlencoded;charset=UTF-8";
            webRequest.ContentLength = postData.Length;

            using (Stream httpstream = webRequest.GetRequestStream())
            {
                httpstream.Write(postData, 0, postData.Length);
                httpstream.Flush();
                httpstream.Close();
            }
            // The response is fetched only to complete the request and is closed without being
            // read. An error status makes GetResponse throw.
            webRequest.GetResponse().Close();
        }

    }
}
