/*
 * Tests request-bound helpers inside the shared test site. ContentPager splits content on "##" and
 * builds page links. Form.aspx sends blank fields to the Recorder data source as null. GetWebPath
 * resolves paths from the /site application. ShowImg, ShowThumbImage and GetThumbImage build image
 * markup from the images Site draws. Most calls run through SiteHost.Call with a query string, and
 * the form tests run whole pages through SiteHost.Page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;
using Xunit;

namespace Utility.Tests
{
    /// <summary>
    /// The data source of site/Form.aspx: keeps the values that the FormView handed on.
    /// </summary>
    public class Recorder
    {
        /// <summary>
        /// Static, so the last values handed on survive the data-source instance that received
        /// them; the form tests look for them in the page output after "received:".
        /// </summary>
        public static string Received;

        public int ID { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public string Memo { get; set; }

        public List<Recorder> Select()
        {
            // Edit mode works on this one row, which is why the update test expects ID 7.
            return new List<Recorder> { new Recorder { ID = 7, Name = "n", Note = "o", Memo = "m" } };
        }

        public void Insert(string Name, string Note, string Memo)
        {
            Received = Show(Name, Note, Memo);
        }

        public void Update(int ID, string Name, string Note, string Memo)
        {
            Received = ID + "," + Show(Name, Note, Memo);
        }

        static string Show(params string[] values)
        {
            // null prints as null and any other value in brackets, so an empty string would show
            // as [] and can be told apart from null.
            return string.Join(",", values.Select(v => v == null ? "null" : "[" + v + "]"));
        }
    }

    [Collection("site")]
    public class RequestTests
    {
        readonly SiteHost host;

        public RequestTests(Site site)
        {
            host = site.Host;
        }

        static string[] Page(string content)
        {
            ContentPager pager = new ContentPager();
            // Reads the page number from query key p, splits the content on ##, and uses ?id=5 as
            // the base query of the links.
            pager.DataPager("p", content, "?id=5");
            return new[] { pager.DisplayContent, pager.Pager };
        }

        [Fact]
        public void DataPagerShowsOnePartWithLinks()
        {
            // Page 2 of three shows B. Its links point at /site/a.aspx, the page SiteHost.Call
            // simulates, and page 2 itself shows as a span instead of a link.
            Assert.Equal(new[] { "B", "<a href='/site/a.aspx?id=5&p=1'>1</a><span class='current'>2</span><a href='/site/a.aspx?id=5&p=3'>3</a>" },
                host.Call("p=2", () => Page("A##B##C")));
            // A page past the end shows the last part; a non-number or a negative page shows the
            // first.
            Assert.Equal("C", host.Call("p=9", () => Page("A##B##C"))[0]);
            Assert.Equal("A", host.Call("p=x", () => Page("A##B##C"))[0]);
            Assert.Equal("A", host.Call("p=-1", () => Page("A##B##C"))[0]);
            // Without ## the whole content is one part and no pager markup is made.
            Assert.Equal(new[] { "A B", "" }, host.Call("p=2", () => Page("A B")));
        }

        [Fact]
        public void InsertGivesNullForBlankFields()
        {
            // The empty Name arrives as null, but the single space in Memo is kept, so only empty
            // fields become null.
            Assert.Contains("received:null,[x],[ ]", host.Page("Form.aspx", "mode=insert&Name=&Note=x&Memo=%20"));
        }

        [Fact]
        public void UpdateGivesNullForBlankFields()
        {
            Assert.Contains("received:7,null,[x],[ ]", host.Page("Form.aspx", "mode=edit&Name=&Note=x&Memo=%20"));
        }

        [Fact]
        public void WebPathsStartAtTheApplication()
        {
            // With ~ or without, the path is resolved from the application root /site/.
            Assert.Equal(new[] { "/site/", "/site/img/a.png", "/site/img/a.png" },
                host.Call("", () => new[] { StringHelper.GetWebPath(), StringHelper.GetWebPath("~/img/a.png"), StringHelper.GetWebPath("img/a.png") }));
        }

        [Fact]
        public void ImageTags()
        {
            string[] tags = host.Call("", () => new[]
            {
                StringHelper.ShowImg("img/", "a.png", "a \"b\"", "", "class='c'", 50, 50),
                StringHelper.ShowImg("img/", "", "desc", "", "", 50, 50),
                StringHelper.ShowImg("img/f.swf", "", "", "", 30, 40),
                StringHelper.ShowImg("img/none.png", "", "", "", 30, 40),
                StringHelper.ShowThumbImage("img/a.png", "t", "none", "", 50, 50),
                StringHelper.ShowThumbImage("img/b.png", "t", "none", "", 50, 50),
                StringHelper.ShowThumbImage("img/c.png", "t", "", "", 50, 50),
                StringHelper.GetThumbImage("img/b.png"),
                StringHelper.GetThumbImage("img/c.png"),
            });
            // a.png is 200x100 and is fitted into 50x50 as 50x25, and the quotes in the alt text
            // come out HTML-encoded.
            Assert.Equal("<img src=\"img/a.png\" alt=\"a &quot;b&quot;\"  width=50px height=25px  border=0 class='c'> ", tags[0]);
            // An empty file name gives the placeholder text.
            Assert.Equal("暂无图片", tags[1]);
            Assert.StartsWith("<object classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\"", tags[2]);
            // The .swf gets an object tag at exactly the given 30x40, with no fitting.
            Assert.Contains(" width=30px height=40px >", tags[2]);
            Assert.Contains("<param name=\"movie\" value=\"img/f.swf\">", tags[2]);
            // A missing file also gives the placeholder.
            Assert.Equal("暂无图片", tags[3]);
            // a_thumb.png is used in place of a.png, and at 40x20 it already fits 50x50, so it
            // keeps its size.
            Assert.Equal("<img src=\"img/a_thumb.png\" alt=\"t\"  width=40px height=20px  border=0 > ", tags[4]);
            // b.png has no thumbnail file, so the given fallback text is returned.
            Assert.Equal("none", tags[5]);
            // c.png does not exist and the fallback is empty, so the placeholder is used.
            Assert.Equal("暂无图片", tags[6]);
            Assert.Equal("img/b_thumb.png", tags[7]);
            // b_thumb.png is returned though only b.png exists, while c.png, which doesn't exist,
            // gives an empty string.
            Assert.Equal("", tags[8]);
        }
    }
}
