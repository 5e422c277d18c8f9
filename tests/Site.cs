/*
 * Builds the ASP.NET test site in a temporary folder and hosts it in its own application domain at
 * /site. Site copies the page files and every DLL from the test output, draws the images the tests
 * expect and creates the host. SiteHost runs either a delegate inside a simulated request or a
 * whole page. SiteCollection shares one Site among all tests in the "site" collection.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.Hosting;
using Xunit;

namespace Utility.Tests
{
    /// <summary>
    /// Lives in the ASP.NET application domain of the test site and runs work inside a request.
    /// </summary>
    public class SiteHost : MarshalByRefObject
    {
        public string[] Call(string query, Func<string[]> job)
        {
            // A request for a.aspx with the given query, so helpers that read the current request
            // resolve against /site/a.aspx.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("a.aspx", query, new StringWriter()));
            try
            {
                return job();
            }
            finally
            {
                // Cleared so the context doesn't carry over to later work on the same thread.
                HttpContext.Current = null;
            }
        }

        public string Page(string page, string query)
        {
            StringWriter writer = new StringWriter();
            HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, query, writer));
            return writer.ToString();
        }
    }

    /// <summary>
    /// A copy of tests/site in a temporary folder, with this build in its bin, served at /site.
    /// </summary>
    public class Site : IDisposable
    {
        /// <summary>
        /// A new GUID in the name gives each run its own folder.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "utility-site-" + Guid.NewGuid().ToString("N"));
        public readonly SiteHost Host;

        public Site()
        {
            string output = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(Dir, "bin"));
            Directory.CreateDirectory(Path.Combine(Dir, "img"));
            Directory.CreateDirectory(Path.Combine(Dir, "App_Data"));
            // Only top-level files are copied; subfolders of site are not.
            foreach (string file in Directory.GetFiles(Path.Combine(output, "site")))
                File.Copy(file, Path.Combine(Dir, Path.GetFileName(file)));
            // The DLLs go into bin so the site's application domain can load them, including the
            // assembly that holds SiteHost.
            foreach (string file in Directory.GetFiles(output, "*.dll"))
                File.Copy(file, Path.Combine(Dir, "bin", Path.GetFileName(file)));
            // ImageTags relies on these sizes: a.png and b.png at 200x100, a thumbnail only for a,
            // and no c.png at all.
            Draw("img/a.png", 200, 100);
            Draw("img/a_thumb.png", 40, 20);
            Draw("img/b.png", 200, 100);
            // Gives ShowImg a file with the .swf extension for the object-tag case.
            File.WriteAllBytes(Path.Combine(Dir, "img/f.swf"), new byte[] { 0x46, 0x57, 0x53, 6 });
            // Creates the application domain with /site mapped to Dir and returns a proxy to a
            // SiteHost living there.
            Host = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/site", Dir);
        }

        void Draw(string name, int width, int height)
        {
            // A blank bitmap: only its width and height matter to the tests.
            using (Bitmap bitmap = new Bitmap(width, height))
                bitmap.Save(Path.Combine(Dir, name), ImageFormat.Png);
        }

        public void Dispose()
        {
            // An IOException during cleanup is ignored, so failing to delete the folder does not
            // fail the run.
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// Ties the name "site" to Site, so xUnit builds one Site for the collection and disposes it
    /// after the last test.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site>
    {
    }
}
