/*
 * Sends one HTTP request through HttpWebRequest, follows a 302 redirect by calling itself, and
 * keeps the outcome in instance fields that the properties expose. Send clears the page text,
 * builds the request, attaches any given cookies and, for POST, writes the form body. It then
 * reads the body as text only when Content-Type contains text/html. Because every call overwrites
 * the same fields, the properties describe the latest Send on this instance, including a nested
 * redirect call. UrlReplace turns some of the URL encoding that Send applies to non-POST URLs back
 * into literal characters.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Web;
namespace Utility
{
    public class Http
    {
        #region Member

        private bool bSuccess;
        private string sResult;
        private string sPageContent = "";
        private Stream resStream;
        private HttpWebRequest req;
        /// <summary>
        /// Replaced only when a response carries cookies, so otherwise it keeps the collection from
        /// an earlier call.
        /// </summary>
        private CookieCollection cookieCol = null;
        /// <summary>
        /// Holds the latest response and is closed in the finally block only for HTML responses, so
        /// other responses stay open for reading through ResStream.
        /// </summary>
        public HttpWebResponse res = null;

        #endregion

        public Http()
        {
        }

        /// <summary>
        /// 返回网页内容
        /// </summary>
        public string PageContent
        {
            get
            {
                return sPageContent;
            }
        }
        /// <summary>
        /// 返回响应流
        /// </summary>
        public Stream ResStream
        {
            get
            {
                return resStream;
            }
        }
        public CookieCollection CookieCol
        {
            get
            {
                return cookieCol;
            }
        }
        /// <summary>
        /// 返回是否调用成功
        /// </summary>
        public bool Success
        {
            get
            {
                return bSuccess;
            }
        }
        /// <summary>
        /// 返回调用结果
        /// </summary>
        public string Result
        {
            get
            {
                return sResult;
            }
        }

        /// <summary>
        ///  执行HTTP请求
        /// </summary>
        /// <param name="sMethod">GET/POST/HEAD(返回的PageContent和ResStream都是空）</param>
        /// <param name="sUrl">URL</param>
        /// <param name="nTimeout">网络超时参数，单位：100毫秒</param>
        /// <param name="paramsList">要POST的内容</param>
        /// <returns>成功返回true;否则返回false</returns>
        public bool Send(string sMethod, string sUrl, int nTimeout, string paramsList,
                        CookieCollection ExistingCookieCol)
        {
            sPageContent = "";
            string sContentType = "";
            try
            {
                //创建新请求
                if (sMethod.ToUpper() == "POST")
                {
                    req = (HttpWebRequest)WebRequest.Create(sUrl);
                }
                else
                {
                    string encodedUrl = UrlReplace(HttpUtility.UrlEncode(sUrl, System.Text.Encoding.Default));
                    req = (HttpWebRequest)WebRequest.Create(encodedUrl);
                }

                req.Method = sMethod;
                if (nTimeout != -1)
                {
                    // nTimeout counts 100 ms steps, so 60 gives 6000 ms, and -1 selects 1500 ms.
                    req.Timeout = nTimeout * 100;
                }
                else
                {
                    req.Timeout = 1500;
                }

                // With automatic redirects off, only a 302 Found is followed, through the check
                // further below.
                req.AllowAutoRedirect = false; //重定向无效 
                req.ContentType = "application/x-www-form-urlencoded";
                req.Accept = "*/*";
                req.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.1.4322)";
                req.Referer = sUrl;
                // A new container is made on every call. The given cookies get their Domain set to
                // the request host, which changes the caller's Cookie objects, so the container
                // takes them for this URL.
                CookieContainer c = new CookieContainer();
                req.CookieContainer = c;
                if (ExistingCookieCol != null)
                {
                    Uri uri = new Uri(sUrl);
                    foreach (Cookie tempCookie in ExistingCookieCol)
                    {
                        tempCookie.Domain = uri.Host;
                    }
                    req.CookieContainer.Add(ExistingCookieCol);
                }
                if (sMethod.ToUpper() == "POST")
                {
                    if (paramsList != null)
                    {
                        byte[] b = System.Text.Encoding.Default.GetBytes(paramsList);
                        req.ContentLength = b.Length;

                        Stream reqStream = req.GetRequestStream();
                        reqStream.Write(b, 0, b.Length);
                        reqStream.Close();
                    }
                    else
                        req.ContentLength = 0;
                }
                // 获得响应信息
                res = (HttpWebResponse)req.GetResponse();
                // A response without cookies leaves the earlier collection in place.
                if (res.Cookies.Count > 0) cookieCol = res.Cookies;

                if (res.StatusCode == HttpStatusCode.Found)
                {
                    string tmpUrl = res.Headers["Location"];
                    // Location is resolved against ResponseUri so that relative targets work. A
                    // target equal to sUrl is not followed, which avoids an immediate loop. The
                    // follow-up request uses GET with a 6-second timeout.
                    Uri uri = new Uri(res.ResponseUri, tmpUrl);
                    tmpUrl = uri.AbsoluteUri;
                    if (tmpUrl != sUrl)
                    {
                        // The 302 response is closed first. The nested call overwrites res,
                        // resStream, sPageContent, cookieCol and bSuccess on this instance, and
                        // its result is returned.
                        res.Close();
                        return Send("GET", tmpUrl, 60, null, cookieCol);
                    }
                }

                resStream = res.GetResponseStream();
                sContentType = res.Headers["Content-Type"] ?? "";
                if (sContentType.IndexOf("text/html") > -1)
                {
                    Encoding encoding = null;

                    if (sContentType.IndexOf("charset") > -1)
                    {
                        // The charset is everything after the last '='. For example, "text/html;
                        // charset=gbk" yields "gbk", which is mapped to GB2312. A name that
                        // GetEncoding rejects falls back to Encoding.Default.
                        int i = sContentType.LastIndexOf("=");
                        string encodingName = sContentType.Substring(i + 1, sContentType.Length - i - 1);
                        if (string.Compare(encodingName, "gbk", true) == 0)
                            encodingName = "GB2312";
                        try
                        {
                            encoding = System.Text.Encoding.GetEncoding(encodingName);
                        }
                        catch
                        {
                            encoding = System.Text.Encoding.Default;
                        }
                    }
                    else
                    {
                        encoding = System.Text.Encoding.Default;
                    }

                    StreamReader strmRead = new StreamReader(resStream, encoding);
                    string sLine = "";
                    while ((sLine = strmRead.ReadLine()) != null)
                    {
                        // Lines are joined without their line breaks.
                        sPageContent = sPageContent + sLine;
                    }
                }
                else
                {
                    sPageContent = "";
                }
                sResult = "成功";
                bSuccess = true;
            }
            catch (WebException ex)
            {
                sResult = "网络连接失败！" + ex.Message;
                // The error message is also copied into PageContent, so that property holds the
                // error text after a failure.
                sPageContent = sResult;
                bSuccess = false;
            }
            catch (IOException ex)
            {
                sResult = "读取网页失败" + ex.Message;
                sPageContent = sResult;
                bSuccess = false;
            }
            finally
            {
                // sContentType is still "" when the exception came before the headers were read,
                // so in that case no close happens here.
                if (res != null && sContentType.IndexOf("text/html") > -1)
                {
                    res.Close();
                }
            }
            return bSuccess;
        }

        //有些字符不替换就无法获取网页的内容


        public static string UrlReplace(string content)
        {
            // An empty string is returned unchanged.
            if (content != "")
            {
                content = content.Replace("%3a", ":");
                content = content.Replace("%2f", "/");
                content = content.Replace("%3f", "?");
                content = content.Replace("%3d", "=");
                content = content.Replace("%26", "&");
                // %25 is replaced last so that an encoded literal percent does not get decoded
                // twice. For example, a literal "%3a" in the URL is encoded to "%253a", which
                // matches none of the earlier patterns and then becomes "%3a" again rather than
                // ":".
                content = content.Replace("%25", "%");
            }
            return content;
        }
    }
}
