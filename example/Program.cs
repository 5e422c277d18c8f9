using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

namespace Example
{
    /// <summary>
    /// Runs in the ASP.NET application domain over example/ and serves one request.
    /// </summary>
    public class Host : MarshalByRefObject
    {
        public string Get(string page, string query)
        {
            StringWriter writer = new StringWriter();
            HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, query, writer));
            return writer.ToString();
        }
    }

    /// <summary>
    /// Example.exe "page=2&amp;q=tree": prints Default.aspx as the site would serve it for that query.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string site = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", site);
            Console.Write(host.Get("Default.aspx", args.Length > 0 ? args[0] : ""));
        }
    }
}
