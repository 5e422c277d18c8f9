/*
 * Pins the behaviour of the static StringHelper routines by example. These cover input checks,
 * conversions with defaults, text clean-up, truncation by display width, keyword highlighting,
 * hashing, masking and image sizing. Each assertion is a traced case, so the expected values show
 * the boundaries each routine keeps.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Utility;
using Utility.ImageHelper;
using Xunit;

namespace Utility.Tests
{
    public class StringHelperTests
    {
        [Fact]
        public void InputChecks()
        {
            // IsNum takes a minus but no decimals, and IsDouble and IsNumber take decimals but no
            // minus. IsMoney wants exactly two decimals. IsEmail rejects the .cn address here.
            // IsCHZN is true when any Chinese character is present.
            Assert.True(StringHelper.IsNum("-12"));
            Assert.False(StringHelper.IsNum("1.5"));
            Assert.True(StringHelper.IsDouble("1.5"));
            Assert.False(StringHelper.IsDouble("-1"));
            Assert.True(StringHelper.IsMoney("1.50"));
            Assert.False(StringHelper.IsMoney("1.5"));
            Assert.True(StringHelper.IsEmail("a_b@site.com"));
            Assert.False(StringHelper.IsEmail("a@site.cn"));
            Assert.True(StringHelper.IsCHZN("a中"));
            Assert.False(StringHelper.IsCHZN("abc"));
            Assert.True(StringHelper.IsNumber("1.5"));
            Assert.False(StringHelper.IsNumber("-1"));
        }

        [Fact]
        public void ValueConversion()
        {
            Assert.Equal(12, StringHelper.GetInt("12", 5));
            Assert.Equal(5, StringHelper.GetInt("x", 5));
            Assert.Equal(5, StringHelper.GetInt(null, 5));
            // "1.5" gives 0, not the default 5, while an 11-digit string, too big for an int,
            // gives the default.
            Assert.Equal(0, StringHelper.GetInt("1.5"));
            Assert.Equal(5, StringHelper.GetInt("12345678901", 5));
            // A double of 1.2 gives 2, so the double overload rounds up rather than to the
            // nearest.
            Assert.Equal(2, StringHelper.GetInt(1.2));
            Assert.Equal(7, StringHelper.GetInt((object)7));
            Assert.Equal(0, StringHelper.GetInt((object)null));

            // "TRUE" matches regardless of case and "1" counts as true; "yes" is false even with a
            // true default, and only the empty string falls back to the default.
            Assert.True(StringHelper.GetBool("TRUE"));
            Assert.True(StringHelper.GetBool("1", false));
            Assert.False(StringHelper.GetBool("yes", true));
            Assert.True(StringHelper.GetBool("", true));

            Assert.Equal(1.5, StringHelper.GetDouble("1.5", 9));
            // A negative number gives the default 9, and "x" without a default gives 0.
            Assert.Equal(9, StringHelper.GetDouble("-1.5", 9));
            Assert.Equal(0, StringHelper.GetDouble("x"));
            Assert.Equal(2.5, StringHelper.GetDouble((object)"2.5"));

            Assert.Equal(-5, StringHelper.StrToInt("-5"));
            // 1999999999 parses, but 2000000000 gives -1 rather than the default.
            Assert.Equal(1999999999, StringHelper.StrToInt("1999999999"));
            Assert.Equal(-1, StringHelper.StrToInt("2000000000"));
            // The 10-character "-123456789", the 11-digit string and "1a" all give the default 3.
            Assert.Equal(3, StringHelper.StrToInt("-123456789", 3));
            Assert.Equal(3, StringHelper.StrToInt("12345678901", 3));
            Assert.Equal(3, StringHelper.StrToInt("1a", 3));

            Assert.Equal(1.5f, StringHelper.StrToFloat("1.5", 0));
            Assert.Equal(4f, StringHelper.StrToFloat("a", 4));
            Assert.Equal(4f, StringHelper.StrToFloat(null, 4));
        }

        [Fact]
        public void TextCleanUp()
        {
            // Tags go, &nbsp; becomes a space, and the newlines and <br/> between b and c collapse
            // into one space.
            Assert.Equal("a b c", StringHelper.clearHtml("<p>a&nbsp;b</p>\n\n<br/>c"));
            Assert.Equal("", StringHelper.clearHtml(null));
            // The ends are trimmed first, then inner spaces become &nbsp; and the newline becomes
            // <br>.
            Assert.Equal("a&nbsp;b<br>c", StringHelper.GetHtmlFormat(" a b\nc "));
            Assert.Equal("&lt;a href=&quot;x&quot;&gt;&apos;&amp;&apos;", StringHelper.FormatForXml("<a href=\"x\">'&'"));
            Assert.Equal("", StringHelper.FormatForXml(null));
            // ASCII and full-width commas and semicolons, the full-width space and 、 all become
            // single spaces.
            Assert.Equal("a b c d e f g", StringHelper.ReplaceQuerySpace("a,b;c　d，e；f、g"));
            // The quote and semicolon are swapped for their full-width forms.
            Assert.Equal("a＇；", StringHelper.GetSafeString("a';"));
            Assert.Equal("", StringHelper.GetSafeString(null));
            Assert.Equal("5", StringHelper.GetSafeString(5));
            // "." and "|" are taken literally as separators, and a string without the separator
            // comes back as one element.
            Assert.Equal(new[] { "a", "b", "c" }, StringHelper.SplitString("a.b.c", "."));
            Assert.Equal(new[] { "abc" }, StringHelper.SplitString("abc", ","));
            Assert.Equal(new[] { "a", "b" }, StringHelper.SplitString("a|b", "|"));
            Assert.Equal("nameId", StringHelper.LowerFirstLetter("NameId"));
            Assert.Equal("Hi", StringHelper.GetTitle("<html><title>Hi</title></html>"));
            Assert.Equal("(unknown)", StringHelper.GetTitle("<html></html>"));
        }

        [Fact]
        public void TruncationByDisplayWidth()
        {
            // Chinese characters count 2 and others 1, and the character that reaches or passes
            // the limit is kept. a, b and 中 reach 4, so "ab中" plus "..." results.
            Assert.Equal("ab中...", StringHelper.GetSubString("ab中文", 4));
            // The whole string fits in 6, so no suffix is added.
            Assert.Equal("ab中文", StringHelper.GetSubString("ab中文", 6));
            Assert.Equal("", StringHelper.GetSubString("ab", 0));
            // 中 reaches 2 and 文 reaches 4, which passes 3, so 文 is kept and the rest is cut.
            Assert.Equal("中文...", StringHelper.GetSubStr("中文abc", 3));
            Assert.Equal("中文a~", StringHelper.GetSubStr("中文abc", 5, "~"));
            // A limit of 0 returns the text unchanged, unlike GetSubString, where 0 gives an empty
            // string.
            Assert.Equal("中文abc", StringHelper.GetSubStr("中文abc", 7));
            Assert.Equal("中文abc", StringHelper.GetSubStr("中文abc", 0));
        }

        [Fact]
        public void KeywordHighlighting()
        {
            // Keywords are split on the full-width comma and matched without regard to case, and
            // the text keeps its own casing. The + is matched literally.
            Assert.Equal("<span class='k'>Tree</span> and <span class='k'>a+</span>",
                StringHelper.HighlightText("Tree and a+", "tree，a+", "k"));
            Assert.Equal("x", StringHelper.HighlightText("x", "", "k"));
            // Two spaces between keywords create no empty keyword, and an empty keyword string
            // leaves the text as it is.
            Assert.Equal("<span class='k'>a</span><span class='k'>b</span>", StringHelper.HighlightText("ab", "a  b", "k"));
            Assert.Equal("<span class='highlightTitle'>a</span>", StringHelper.HighlightTitle("a", "a"));
            Assert.Equal("<span class='highlightContent'>a</span>", StringHelper.HighlightContent("a", "a"));
            // The instance Highlight splits its keywords on spaces, ignores case and writes the
            // class without quotes; null keywords leave the text unchanged and ( is matched
            // literally.
            Assert.Equal("<span class=highlight>A</span>-<span class=highlight>b</span>", new StringHelper().Highlight("a b", "A-b"));
            Assert.Equal("A-b", new StringHelper().Highlight(null, "A-b"));
            Assert.Equal("x<span class=highlight>a(</span>y", new StringHelper().Highlight("a(", "xa(y"));
        }

        [Fact]
        public void PasswordHashing()
        {
            // These are the standard MD5 and SHA-1 digests of "abc", in uppercase hex.
            Assert.Equal("90DAD17FCFF9DC007EECF3757E79146E", StringHelper.EncryptPassword("abc", StringHelper.EncryptMode.MD5));
            Assert.Equal("A98DD75BD4EA27CA8DCDFD604F907E06161E6CFE", StringHelper.EncryptPassword("abc", StringHelper.EncryptMode.SHA1));
            Assert.Equal("90DAD17FCFF9DC007EECF3757E79146E", StringHelper.EncryptPasswordWithMD5("abc"));
        }

        [Fact]
        public void MaskingForDisplay()
        {
            // The input is trimmed, the last four digits stay, the four before them become *, and
            // anything before that, such as 86, stays. A string shorter than 11 is returned
            // unchanged.
            Assert.Equal("138****5678", StringHelper.FormatShowMobile(" 13812345678 "));
            Assert.Equal("86138****5678", StringHelper.FormatShowMobile("8613812345678"));
            Assert.Equal("12345", StringHelper.FormatShowMobile("12345"));
            // The first character stays and each later character becomes *.
            Assert.Equal("张**", StringHelper.FormatShowName("张三丰"));
            Assert.Equal("", StringHelper.FormatShowName(null));
        }

        [Fact]
        public void ImageSizeForEachMode()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (Bitmap bitmap = new Bitmap(200, 100))
                bitmap.Save(path, ImageFormat.Png);
            try
            {
                int w, h;
                // The 200x100 image is sized into 50x50. HW gives exactly the box. W keeps width
                // 50 and scales height to 25. H keeps height 50 and scales width to 100.
                StringHelper.GetImageSize(path, 50, 50, out w, out h, ThumbnailMode.HW);
                Assert.Equal(new[] { 50, 50 }, new[] { w, h });
                StringHelper.GetImageSize(path, 50, 50, out w, out h, ThumbnailMode.W);
                Assert.Equal(new[] { 50, 25 }, new[] { w, h });
                StringHelper.GetImageSize(path, 50, 50, out w, out h, ThumbnailMode.H);
                Assert.Equal(new[] { 100, 50 }, new[] { w, h });
                StringHelper.GetImageSize(path, 50, 50, out w, out h, ThumbnailMode.Cut);
                Assert.Equal(new[] { 50, 50 }, new[] { w, h });
                // DB fits within both limits without enlarging. 50x50 gives 50x25, and 400x20 is
                // bound by height, giving 40x20. 400x400 leaves 200x100.
                StringHelper.GetImageSize(path, 50, 50, out w, out h, ThumbnailMode.DB);
                Assert.Equal(new[] { 50, 25 }, new[] { w, h });
                StringHelper.GetImageSize(path, 400, 20, out w, out h, ThumbnailMode.DB);
                Assert.Equal(new[] { 40, 20 }, new[] { w, h });
                StringHelper.GetImageSize(path, 400, 400, out w, out h, ThumbnailMode.DB);
                Assert.Equal(new[] { 200, 100 }, new[] { w, h });
                // A missing file gives back the requested size.
                StringHelper.GetImageSize(path + ".missing", 30, 40, out w, out h, ThumbnailMode.DB);
                Assert.Equal(new[] { 30, 40 }, new[] { w, h });
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
