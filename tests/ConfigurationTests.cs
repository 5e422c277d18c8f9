/*
 * Round-trips settings through Configuration inside the shared test site. SaveSettings needs a
 * request context to map ~/App_Data, so the work runs in the site's application domain through
 * SiteHost.Call. The steps are collected as strings and compared in one assertion. That assertion
 * covers the written file, index order, CopyTo, lookup by key, Reverse, the List overload and a
 * missing settings name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Utility.XML;
using Xunit;

namespace Utility.Tests
{
    /// <summary>
    /// Joins the "site" collection, so these tests share the one Site fixture with RequestTests and
    /// do not run in parallel with them.
    /// </summary>
    [Collection("site")]
    public class ConfigurationTests
    {
        readonly SiteHost host;

        public ConfigurationTests(Site site)
        {
            host = site.Host;
        }

        /// <summary>
        /// Shows the Index, so the expected strings also check the position each item is given on
        /// reading.
        /// </summary>
        static string Show(KeyValueSettings item)
        {
            return item.Index + ":" + item.Key + "=" + item.Value + "(" + item.Description + ")";
        }

        static string[] RoundTrip()
        {
            KeyValueList list = new KeyValueList();
            list.Add(new KeyValueSettings { Key = "title", Value = "Utility", Description = "site title" });
            list.Add(new KeyValueSettings { Key = "size", Value = "20", Description = "page size" });
            Configuration.SaveSettings("SiteSettings", list);
            // The file is expected under App_Data, named after the settings name plus .config.
            bool written = File.Exists(HttpContext.Current.Server.MapPath("~/App_Data/SiteSettings.config"));

            KeyValueList read = Configuration.GetSettingsList("SiteSettings");
            KeyValueSettings[] copy = new KeyValueSettings[3];
            // Copying into slot 1 of three leaves slot 0 null, which shows as the trailing True.
            read.CopyTo(copy, 1);
            string copied = string.Join(" ", copy.Skip(1).Select(Show)) + " " + (copy[0] == null);
            // The final Count is still 2, so setting by an existing key replaces that entry
            // instead of adding one.
            read["title"] = new KeyValueSettings { Value = "New" };
            // A missing key yields an item with a null Key, and because Count stays 2 the lookup
            // adds nothing to the list.
            string byKey = Show(read["size"]) + " " + read["title"].Value + " " + (read["none"].Key == null);
            // After this, read[0] is the size entry.
            read.Reverse();

            // Description is never set here, so it shows as empty in "0:k=v()".
            Configuration.SaveSettings("ListSettings", new List<KeyValueSettings> { new KeyValueSettings { Key = "k", Value = "v" } });
            List<KeyValueSettings> saved = Configuration.GetList("ListSettings");

            return new[]
            {
                written + " " + read.Count,
                copied,
                byKey,
                read[0].Key,
                string.Join(" ", saved.Select(Show)),
                Configuration.GetSettingsList("MissingSettings").Count.ToString(),
            };
        }

        [Fact]
        public void SettingsRoundTrip()
        {
            // Each expected string matches one entry of RoundTrip in order; the last, "0", means a
            // settings name with no file reads as an empty list.
            Assert.Equal(new[]
            {
                "True 2",
                "0:title=Utility(site title) 1:size=20(page size) True",
                "1:size=20(page size) New True",
                "size",
                "0:k=v()",
                "0",
            }, host.Call("", RoundTrip));
        }
    }
}
