/*
 * Tests Http against a local HttpListener that each test instance starts on a free loopback port.
 * A background thread answers requests with fixed replies chosen by path. Dispose closes the
 * listener, which ends that thread. The cases cover charset decoding, HEAD, POST bodies, a 302
 * with a cookie, non-text content, a refused connection and UrlReplace.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Utility;
using Xunit;

namespace Utility.Tests
{
    public class HttpTests : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string root;

        public HttpTests()
        {
            root = "http://127.0.0.1:" + FreePort() + "/";
            listener.Prefixes.Add(root);
            listener.Start();
            // A background thread does not keep the test process alive while it is blocked in
            // GetContext.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Binding to port 0 makes the system choose an unused port, and stopping the probe leaves
        /// that port free. The listener can then bind it, or RefusedConnectionFails can find
        /// nothing listening there.
        /// </summary>
        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // Closing the listener makes GetContext throw, and returning here is what ends the
                // thread.
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                HttpListenerRequest request = context.Request;
                HttpListenerResponse response = context.Response;
                string contentType = "text/html; charset=utf-8";
                byte[] body;
                // /gbk, /post, /login and /home each have their own reply; any other path gets
                // three raw bytes as application/octet-stream.
                switch (request.Url.AbsolutePath)
                {
                    case "/gbk":
                        contentType = "text/html; charset=gbk";
                        // The bytes are encoded with GB2312 while the header says gbk, so Http
                        // must decode them by the declared charset to match the test.
                        body = Encoding.GetEncoding("GB2312").GetBytes("<p>中文</p>\n<p>x</p>");
                        break;
                    case "/post":
                        // Echoes the method and the request body so the test can check both.
                        body = Encoding.UTF8.GetBytes(request.HttpMethod + ":" + new StreamReader(request.InputStream).ReadToEnd());
                        break;
                    case "/login":
                        // A 302 to /home that also sets a cookie; /home echoes the Cookie header,
                        // which shows whether the redirected request carried it.
                        response.StatusCode = 302;
                        response.RedirectLocation = "/home";
                        response.AppendHeader("Set-Cookie", "sid=42; path=/");
                        body = Encoding.UTF8.GetBytes("moved");
                        break;
                    case "/home":
                        body = Encoding.UTF8.GetBytes("home " + request.Headers["Cookie"]);
                        break;
                    default:
                        contentType = "application/octet-stream";
                        body = new byte[] { 1, 2, 3 };
                        break;
                }
                response.ContentType = contentType;
                // HEAD gets the headers but no body.
                if (request.HttpMethod != "HEAD")
                    response.OutputStream.Write(body, 0, body.Length);
                // Closing the response sends it and frees the connection for the next request.
                response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        [Fact]
        public void GetDecodesTheCharsetAndHeadLeavesContentEmpty()
        {
            Http http = new Http();
            Assert.True(http.Send("GET", root + "gbk", 100, null, null));
            // The newline in the served body is absent here, so PageContent is expected without
            // line breaks.
            Assert.Equal("<p>中文</p><p>x</p>", http.PageContent);
            Assert.Equal("成功", http.Result);

            // HEAD leaves PageContent empty even though the content type is text.
            Assert.True(http.Send("HEAD", root + "gbk", 100, null, null));
            Assert.Equal("", http.PageContent);
        }

        [Fact]
        public void PostSendsItsBody()
        {
            Http http = new Http();
            Assert.True(http.Send("POST", root + "post", 100, "a=1&b=2", null));
            Assert.Equal("POST:a=1&b=2", http.PageContent);
        }

        [Fact]
        public void FoundIsFollowedWithItsCookie()
        {
            Http http = new Http();
            for (int i = 0; i < 3; i++)
            {
                // An unclosed 302 would hold its connection, and the later redirects would time out.
                Assert.True(http.Send("GET", root + "login", 100, null, null));
                Assert.Equal("home sid=42", http.PageContent);
            }
            // The cookie set by the 302 is kept in CookieCol after the redirect is followed.
            Assert.Equal("42", http.CookieCol["sid"].Value);
        }

        [Fact]
        public void OtherContentStaysInTheStream()
        {
            Http http = new Http();
            Assert.True(http.Send("GET", root + "data", 100, null, null));
            // Octet-stream content is not read into PageContent; the bytes are left in ResStream
            // for the caller to read.
            Assert.Equal("", http.PageContent);
            MemoryStream bytes = new MemoryStream();
            http.ResStream.CopyTo(bytes);
            Assert.Equal(new byte[] { 1, 2, 3 }, bytes.ToArray());
        }

        [Fact]
        public void RefusedConnectionFails()
        {
            Http http = new Http();
            // FreePort leaves nothing listening on the port it returns, so the connection is
            // refused and Send returns false.
            Assert.False(http.Send("GET", "http://127.0.0.1:" + FreePort() + "/", 100, null, null));
            Assert.StartsWith("网络连接失败！", http.Result);
            // On failure PageContent holds the same text as Result.
            Assert.Equal(http.Result, http.PageContent);
        }

        [Fact]
        public void UrlReplaceRestoresSeparators()
        {
            // %3a, %2f, %3f, %3d and %26 become their characters, while %253a ends as %3a, not a
            // colon, so the output is not decoded a second time.
            Assert.Equal("http://a/b?x=1&y=%3a", Http.UrlReplace("http%3a%2f%2fa%2fb%3fx%3d1%26y%3d%253a"));
            Assert.Equal("", Http.UrlReplace(""));
        }
    }
}
