/*
 * Static helpers for web pages, mostly string-based. Regex checks and lenient parsers turn request
 * text into int, double, float or bool, falling back to a caller-supplied value. Text helpers cut
 * strings by display width, strip or add HTML, escape XML, replace separators and wrap search
 * words in highlight spans. The image helpers map a virtual path to disk through the current
 * HttpContext, so they need a live request. They derive "_thumb" names, size pictures through
 * GetImageSize and build the tag markup, while password hashing goes to FormsAuthentication and
 * two formatters mask phone numbers and names for display.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.IO;
using Utility;
namespace Utility
{
	/// <summary>
	/// 常用的字符串方法集合类
	/// </summary>
    public class StringHelper
    {
        /// <summary>
        /// Needed only for the instance members Highlight and ReplaceKeyWords; every other member
        /// is static.
        /// </summary>
        public StringHelper()
        {

        }
        /// <summary>
        /// Each member name is passed as text to HashPasswordForStoringInConfigFile, so the names
        /// must stay equal to the algorithm names that call accepts.
        /// </summary>
        public enum EncryptMode
        {
            SHA1,
            MD5
        }
        #region 初始化正则表达式
        /// <summary>
        /// ^-?\d+$　　//整数
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNum(string str)
        {
            // Optional leading minus, then digits only: "-12" matches, while "1.5", " 12" and ""
            // do not. Regex.IsMatch throws on a null str.
            string pattern = @"^-?\d+$";
            return Regex.IsMatch(str, pattern);
        }

        public static bool IsDouble(string str)
        {
            // No sign is allowed: "3.14" and "7" match but "-1" and ".5" do not, so GetDouble
            // returns its fallback for negative text.
            string pattern = @"^\d+(\.\d+)?$";
            return Regex.IsMatch(str, pattern);
        }

        public static bool IsMoney(string str)
        {
            // Digits with either no fraction or exactly two decimals: "12.50" matches, "12.5" and
            // "12.500" do not.
            string pattern = @"^\d+(\.\d{2})?$";
            return Regex.IsMatch(str, pattern);
        }
        public static bool IsEmail(string str)
        {
            string pattern = @"^[\w-]+@[\w-]+\.(com|net|org|edu|mil|tv|biz|info)$";
            return Regex.IsMatch(str, pattern);
        }
        public static bool IsCHZN(string str)
        {
            // Not anchored, so the result is true when any single character in this range appears
            // anywhere in the text.
            string pattern = @"[\u4e00-\u9fa5]";
            return Regex.IsMatch(str, pattern);
        }
        #endregion

        /// <summary>
        /// 验证是否为数字
        /// </summary>
        /// <param name="strNumber">要验证的字符串</param>
        /// <returns>是否符合正则的布尔值</returns>
        public static bool IsNumber(string strNumber)
        {
            // Must start with a digit; after an optional dot any word characters may follow, so
            // "12" and "12.ab" match while "-1" and ".5" do not. StrToInt calls this on a single
            // character.
            Regex objNumberPattern = new Regex("^([0-9])[0-9]*(\\.\\w*)?$");
            return objNumberPattern.IsMatch(strNumber);
        }
        /// <summary>
        /// 分割字符串
        /// </summary>
        /// <param name="strContent"></param>
        /// <param name="strSplit"></param>
        /// <returns></returns>

        public static string[] SplitString(string strContent, string strSplit)
        {
            // With no separator present the input comes back as a one-element array; otherwise the
            // separator is escaped so "." or "|" split literally instead of acting as regex
            // syntax.
            if (strContent.IndexOf(strSplit) < 0)
            {
                string[] tmp = { strContent };
                return tmp;
            }
            else
                return Regex.Split(strContent, Regex.Escape(strSplit));
        }

        public static int GetInt(string str, int var)
        {
            if (str != null && str != "")
            {
                int result;
                // IsNum checks the form first and TryParse then rejects values outside int range,
                // so "99999999999" passes IsNum but still returns var.
                return IsNum(str) && int.TryParse(str, out result) ? result : var;
            }
            else
            {
                return var;
            }
        }

        public static int GetInt(string str)
        {
            return GetInt(str, 0);
        }

        /// <summary>
        /// Rounds toward positive infinity before converting: 2.1 gives 3 and -2.9 gives -2.
        /// Convert.ToInt32 throws when the ceiling is outside int range.
        /// </summary>
        public static int GetInt(double d)
        {
            return Convert.ToInt32(Math.Ceiling(d));
        }

        public static int GetInt(object str)
        {
            // Null becomes "", which yields 0; any other object is parsed through its ToString
            // text, so a boxed 5 gives 5 and a boxed 5.5 gives 0.
            return GetInt(str == null ? "" : str.ToString(), 0);
        }

        public static bool GetBool(string str, bool var)
        {
            if (!string.IsNullOrEmpty(str))
            {
                // Only "1" or "true" in any letter case give true; any other non-empty text, such
                // as "yes" or "0", gives false, and var is used only for null or empty input.
                if (str == "1" || str.ToLower() == "true")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return var;
            }

        }

        public static bool GetBool(string str)
        {
            return GetBool(str, false);
        }

        public static double GetDouble(string str, double var)
        {
            if (str != null && str != "")
            {
                // Because IsDouble rejects a sign, "-1.5" returns var instead of being parsed.
                return IsDouble(str) ? double.Parse(str) : var;
            }
            else
            {
                return var;
            }
        }

        public static double GetDouble(string str)
        {
            return GetDouble(str, 0);
        }

        public static double GetDouble(object str)
        {
            return GetDouble(str == null ? "" : str.ToString(), 0);
        }

        /// <summary>
        /// 将对象转换为Int32类型
        /// </summary>
        /// <param name="strValue">要转换的字符串</param>
        /// <returns>转换后的int类型结果</returns>
        public static int StrToInt(object strValue)
        {
            // The fallback here is -1, while the GetInt overloads fall back to 0.
            return StrToInt(strValue, -1);
        }

        /// <summary>
        /// 将对象转换为Int32类型
        /// </summary>
        /// <param name="strValue">要转换的字符串</param>
        /// <param name="defValue">缺省值</param>
        /// <returns>转换后的int类型结果</returns>
        public static int StrToInt(object strValue, int defValue)
        {
            // Empty text and text longer than 10 characters return defValue before any parsing, so
            // the 11-character "-2000000000" is rejected here.
            if ((strValue == null) || (strValue.ToString() == string.Empty) || strValue.ToString().Length > 10)
            {
                return defValue;
            }
            else
            {
                string strText = strValue.ToString();
                string firstChar = strText[0].ToString();
                // A 10-character value is accepted only if it starts with 0 or 1, which keeps it
                // below int.MaxValue 2147483647; "2000000000" and up return defValue. A
                // 10-character negative such as "-123456789" also returns defValue, because "-" is
                // not a digit.
                if (strText.Length == 10 && IsNumber(firstChar) && int.Parse(firstChar) > 1)
                {
                    return defValue;
                }
                else if (strText.Length == 10 && !IsNumber(firstChar))
                {
                    return defValue;
                }


                int intValue = defValue;
                if (strValue != null)
                {
                    // The whole text must be an optional minus and digits; "42" becomes 42, while
                    // "4.2" and " 42" keep defValue.
                    bool IsInt = new Regex(@"^-?[0-9]+$").IsMatch(strValue.ToString());
                    if (IsInt)
                    {
                        intValue = Convert.ToInt32(strValue);
                    }
                }
                return intValue;
            }
        }

        public static float StrToFloat(object strValue, float defValue)
        {
            if ((strValue == null) || (strValue.ToString().Length > 10))
            {
                return defValue;
            }

            float floatValue = defValue;
            if (strValue != null)
            {
                // Accepts "-3", "3.", "3.25" and "-.5", but not ".5" without a minus; empty text
                // fails and keeps defValue. Text up to 10 characters is far inside float range.
                bool IsFloat = new Regex(@"^(-?[0-9]+(\.[0-9]*)?|-\.[0-9]+)$").IsMatch(strValue.ToString());
                if (IsFloat)
                {
                    floatValue = Convert.ToSingle(strValue);
                }
            }
            return floatValue;
        }
        /// <summary>
        /// 清除HTML标记
        /// </summary>
        /// <param name="html"></param>
        /// <returns></returns>
        public static string clearHtml(string html)
        {
            if (html != null)
            {
                // Tags go first, then each whitespace run, including newlines, collapses to one
                // space. "&nbsp;" is replaced last, so it is not merged with its neighbours:
                // "a&nbsp; b" gives "a  b".
                string strOutput = Regex.Replace(html, @"<[^>]*>", "");
                strOutput = Regex.Replace(strOutput, @"\s+", " ");
                //将HTML空格标记换为空格
                return strOutput.Replace("&nbsp;", " ");
            }

            return "";
        }
        /// <summary>
        /// 格式化HTML文本，不丢失排版
        /// </summary>
        /// <param name="strContent">要格式化的文本</param>
        /// <returns>格式化后的文本</returns>
        public static string GetHtmlFormat(string strContent)
        {
            if (strContent == null)
            {
                return "";
            }
            else
            {
                // Trim runs before the replacements, so edge spaces are dropped rather than turned
                // into &nbsp;. A "\r\n" pair becomes "\r<br>", since only "\n" is replaced, and
                // markup already in the text is left as it is.
                strContent = strContent.Trim();
                strContent = strContent.Replace("\n", "<br>");
                strContent = strContent.Replace(" ", "&nbsp;");
                return strContent;
            }
        }

        //格式化输入到Xml文件中的数据
        public static string FormatForXml(object input)
        {
            if (input == null) return "";
            string output = input.ToString();
            // The ampersand must be escaped first; run later, it would turn the "&" of the
            // entities just written into "&amp;", giving "&amp;lt;".
            output = output.Replace("&", "&amp;");
            output = output.Replace("\"", "&quot;");
            output = output.Replace("'", "&apos;");
            output = output.Replace("<", "&lt;");
            output = output.Replace(">", "&gt;");

            return output;
        }

        /// <summary>
        /// 搜索关键词, 将各种分隔符替换为半角空格
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ReplaceQuerySpace(string str)
        {
            // ASCII and full-width commas and semicolons, the ideographic space and the
            // enumeration comma each become one ASCII space. Adjacent separators leave several
            // spaces, which are not collapsed, and a null str throws at the first Replace.
            string halfWidthSpace = " ";
            str = str.Replace(",", halfWidthSpace);
            str = str.Replace(";", halfWidthSpace);
            str = str.Replace("　", halfWidthSpace);
            str = str.Replace("，", halfWidthSpace);
            str = str.Replace("；", halfWidthSpace);
            str = str.Replace("、", halfWidthSpace);

            return str;

        }

        /// <summary>
        /// 获取sql安全字符串
        /// </summary>
        /// <param name="str">要转换安全字符的字符串</param>
        /// <returns>转换后的安全字符串</returns>
        public static string GetSafeString(string str)
        {
            if (str != null && str != "")
            {
                // Only the ASCII single quote and semicolon change, each into its full-width form;
                // null or empty input returns "".
                return str.Replace("'", "＇").Replace(";", "；");
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 获取sql安全字符串
        /// </summary>
        /// <param name="intStr">要转换安全字符的整型数据</param>
        /// <returns>转换后的安全字符串</returns>
        public static string GetSafeString(int intStr)
        {
            return GetSafeString(intStr.ToString());
        }

        /// <summary>
        /// 截取字符串str中的length长度内容
        /// </summary>
        /// <param name="str">输入要截取的字符串</param>
        /// <param name="length">要截取的长度(中文 2位,英文 1位) </param>
        /// <returns></returns>
        public static string GetSubString(string str, int length)
        {
            if (str == null || str == "")
                return str;
            if (length <= 0)
                return "";
            // len sums display width, counting 2 for any char above 127 and 1 otherwise, and sub
            // counts the chars kept. When a char would push the width past length, the text is cut
            // before it and "..." is appended. With length 5, "ab中文" reaches widths 1, 2, 4 and 6,
            // giving "ab中..."; text that fits comes back without dots.
            int len = 0;
            int sub = 0;
            foreach (char c in str)
            {
                if (c > 127)
                {
                    len += 2;
                }
                else
                {
                    len++;
                }
                if (len > length)
                {
                    str = str.Substring(0, sub) + "...";
                    break;
                }
                sub++;
            }
            return str;
        }

        /// <summary>
        /// 截取字符串，默认追加"..."
        /// </summary>
        /// <param name="str">输入要截取的字符串</param>
        /// <param name="len">要截取的长度(中文 2位,英文 1位) </param>
        /// <returns>截取后的字符串</returns>
        public static string GetSubStr(string str, int len)
        {
            return GetSubStr(str, len, "...");
        }

        /// <summary>
        /// 截取字符串
        /// </summary>
        /// <param name="srcStr">源字符串</param>
        /// <param name="limitedNum">限定长度</param>
        /// <param name="sep">分隔符</param>
        /// <returns>截取后的字符串</returns>
        public static string GetSubStr(string srcStr, int limitedNum, string sep)
        {
            // A limit of zero or less returns the source unchanged, whereas GetSubString returns
            // "" in that case.
            if (limitedNum <= 0)
                return srcStr;
            // Width is counted in GB2312 bytes, where a Chinese character is two bytes with high
            // values, and characters outside GB2312 come back as "?". The loop steps two bytes
            // past a lead byte above 127, so it never stops inside a character but may pass
            // limitedNum by one. For "a中b" with limit 2 it steps 0→1→3 and returns "a中" + sep.
            byte[] bytes = System.Text.Encoding.GetEncoding("GB2312").GetBytes(srcStr);
            if (bytes.Length <= limitedNum)
                return srcStr;
            int receiveLen = 0;
            while (receiveLen < limitedNum)
                receiveLen += bytes[receiveLen] > 127 ? 2 : 1;
            byte[] outstr = new byte[receiveLen];
            Array.Copy(bytes, outstr, receiveLen);
            return System.Text.Encoding.GetEncoding("GB2312").GetString(outstr) + sep;
        }

        /// <summary>
        /// Lowercases only the first character and keeps the rest; a null or empty letter throws,
        /// because Substring(0, 1) needs one character.
        /// </summary>
        public static string LowerFirstLetter(string letter)
        {
            string firstLetter = string.Empty;
            //第一个字母小写
            firstLetter = letter.Substring(0, 1).ToLower();
            //其余字母不变
            firstLetter += letter.Substring(1, letter.Length - 1);
            return firstLetter;
        }

        /// <summary>
        /// 获取网页标题
        /// </summary>
        /// <param name="html">网页内容</param>
        /// <returns>标题</returns>
        public static string GetTitle(string html)
        {
            // The match is case-sensitive and "." does not cross line breaks, so "<TITLE>" or a
            // title spread over lines is not captured. ".*" is greedy, so on a line with two title
            // pairs the capture runs to the last "</title>".
            Match match = Regex.Match(html, "<title>(.*)</title>");
            if (match.Groups.Count == 2)
                return match.Groups[1].Value;
            else
                return "(unknown)";
        }

        /// <summary>
        /// 获取相对于网站根目录的路径
        /// </summary>
        /// <param name="localPath">本地路径</param>
        /// <returns>网站路径</returns>
        public static string GetWebPath(string localPath)
        {
            // ApplicationPath is "/" at the site root and, for example, "/app" in a virtual
            // directory, so a slash is added only in the second case. Under "/app", "~/img/a.gif"
            // gives "/app/img/a.gif".
            string path = System.Web.HttpContext.Current.Request.ApplicationPath;
            if (path != "/")
            {
                path += "/";
            }
            if (localPath.StartsWith("~/"))
            {
                localPath = localPath.Substring(2);
            }
            return path + localPath;
        }

        /// <summary>
        /// 获取网站根目录路径
        /// </summary>
        /// <returns>网站路径</returns>
        public static string GetWebPath()
        {
            // Same root rule as the overload above; the result ends with a slash in both cases.
            string path = System.Web.HttpContext.Current.Request.ApplicationPath;
            if (path != "/")
            {
                path += "/";
            }
            return path;
        }

        /// <summary>
        /// 获取图片html代码
        /// </summary>
        /// <param name="filePath">文件目录路径</param>
        /// <param name="fileName">文件名</param>
        /// <param name="desc">文件描述</param>
        /// <param name="noImgTip">没有图片时的提示信息</param>
        /// <param name="cssName">样式名.class</param>
        /// <param name="imgWidth">缩放图片的宽</param>
        /// <param name="imgHeight">缩放图片的高</param>
        /// <returns>页面显示的html代码</returns>
        public static string ShowImg(string filePath, string fileName, string desc, string noImgTip, string cssName, int imgWidth, int imgHeight)
        {
            // filePath and fileName are joined as they are, so filePath must carry its own
            // trailing slash.
            if (noImgTip == string.Empty || noImgTip == null) noImgTip = "暂无图片";
            if (fileName == string.Empty || fileName == null)
            {
                return noImgTip;
            }

            return ShowImg(filePath + fileName, desc, noImgTip, cssName, imgWidth, imgHeight);


        }

        /// <summary>
        /// 获取图片html代码
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="desc">文件描述</param>
        /// <param name="noImgTip">没有图片时的提示信息</param>
        /// <param name="cssName">样式名.class</param>
        /// <param name="imgWidth">缩放图片的宽</param>
        /// <param name="imgHeight">缩放图片的高</param>
        /// <returns>页面显示的html代码</returns>
		public static string ShowImg(string fileName, string desc, string noImgTip, string cssName, int imgWidth, int imgHeight)
		{
			string ImgTag = "";
			string imgStyle = "";
			// fileName is a URL path. MapPath gives the disk path used for the existence check and
			// for GetImageSize, while the unmapped fileName goes into the markup.
			string sourceFilePath = System.Web.HttpContext.Current.Server.MapPath(fileName);
			noImgTip = string.IsNullOrEmpty(noImgTip) ? "暂无图片" : noImgTip;
			if (!System.IO.File.Exists(sourceFilePath))
			{
				return noImgTip;
			}
			// The extension is the text after the last dot, lowercased; with no dot LastIndexOf
			// gives -1 and the whole name is used.
			int dotIndex = fileName.LastIndexOf("\x002e");
			string FileExt = fileName.Substring(dotIndex + 1, fileName.Length - dotIndex - 1).ToLower();
			int outWidth = imgWidth, outHeight = imgHeight;
			// swf files keep the requested width and height. Other images are sized by the DB
			// mode, which fits them inside the box without enlarging them.
			if (FileExt != "swf")
				GetImageSize(sourceFilePath, imgWidth, imgHeight, out outWidth, out outHeight, ImageHelper.ThumbnailMode.DB);
			// A zero size omits that attribute. For images, a requested width or height of 0 makes
			// the DB mode return 0 for both, so the tag gets no size at all.
			if (outWidth != 0)
			{
				// Values are written unquoted, such as " width=120px"; the two attributes are
				// shared by the img tag and by both swf elements.
				imgStyle = " width=" + outWidth + "px";
			}
			if (outHeight != 0)
			{
				imgStyle = imgStyle + " height=" + outHeight + "px ";
			}

			if (FileExt == "swf")
			{
				// For swf, an object element holds the movie parameter and an inner embed element,
				// both pointing at fileName and both carrying the same size attributes.
				ImgTag = ImgTag + "<object classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" codebase=\"http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0\" " + imgStyle + ">\n";
				ImgTag = ImgTag + "  <param name=\"movie\" value=\"" + fileName + "\">\n";
				ImgTag = ImgTag + "  <param name=\"quality\" value=\"high\">";
				ImgTag = ImgTag + "  <embed src=\"" + fileName + "\" quality=\"high\" " + imgStyle + " pluginspage=\"http://www.macromedia.com/go/getflashplayer\" type=\"application/x-shockwave-flash\"></embed>\n";
				ImgTag = ImgTag + "</object>\n";
			}
			else
			{
				// Only desc is attribute-encoded. fileName and cssName go in verbatim, and cssName
				// sits bare inside the tag, so it must be a whole attribute such as class="x".
				ImgTag = "<img src=\"" + fileName + "\" alt=\"" + HttpUtility.HtmlAttributeEncode(desc) + "\" " + imgStyle + " border=0 " + cssName + "> ";
			}
			return ImgTag;
		}

		/// <summary>
		/// 显示缩略图
		/// </summary>
		public static string ShowThumbImage(string fileName, string desc, string noImgTip, string cssName, int imgWidth, int imgHeight)
		{
			noImgTip = string.IsNullOrEmpty(noImgTip) ? "暂无图片" : noImgTip;

			if (string.IsNullOrEmpty(fileName) || !System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(fileName)))
				return noImgTip;

			// "_thumb" is inserted before the last dot, so "/up/a.jpg" becomes "/up/a_thumb.jpg".
			// Both the original and the thumbnail must exist, or noImgTip is returned.
			string s = fileName.Substring(0, fileName.LastIndexOf('.')) + "_thumb" + fileName.Substring(fileName.LastIndexOf('.'));

			if (!System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(s)))
				return noImgTip;
			else
				return ShowImg(s, desc, noImgTip, cssName, imgWidth, imgHeight);
		}
		/// <summary>
		/// 获取缩略图地址
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public static string GetThumbImage(string fileName)
		{
			// Returns the derived thumbnail path as soon as the original exists, without checking
			// the thumbnail file as ShowThumbImage does; a missing original gives "".
			if (string.IsNullOrEmpty(fileName) || !System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(fileName)))
				return "";

			string s = fileName.Substring(0, fileName.LastIndexOf('.')) + "_thumb" + fileName.Substring(fileName.LastIndexOf('.'));

			return s;
		}
        /// <summary>
        /// 获取缩小的图片尺寸
        /// </summary>
        /// <param name="originalImagePath">原始图片物理路径</param>
        /// <param name="width">限定宽度</param>
        /// <param name="height">限定高度</param>
        /// <param name="towidth">输出宽度</param>
        /// <param name="toheight">输出高度</param>
        /// <param name="mode">输出方式</param>
        public static void GetImageSize(string originalImagePath, int width, int height, out int towidth, out int toheight, ImageHelper.ThumbnailMode mode)
        {
            //大小设置
            towidth = width;
            toheight = height;
            // A missing file returns the requested box unchanged. The HW mode and any value
            // without a case do the same.
            if (!System.IO.File.Exists(originalImagePath))
                return;
            // The image is opened only to read its pixel size and is disposed after the switch.
            System.Drawing.Image originalImage = System.Drawing.Image.FromFile(originalImagePath);
            int x = 0;
            int y = 0;
            int ow = originalImage.Width;
            int oh = originalImage.Height;
            switch (mode)
            {
                case ImageHelper.ThumbnailMode.HW://指定高宽缩放（可能变形）
                    break;
                case ImageHelper.ThumbnailMode.W://指定宽，高按比例 
                    // W keeps the given width and scales the height by the aspect ratio with
                    // integer truncation: 800x600 with width 200 gives 200x150.
                    toheight = originalImage.Height * width / originalImage.Width;
                    break;
                case ImageHelper.ThumbnailMode.H://指定高，宽按比例
                    towidth = originalImage.Width * height / originalImage.Height;
                    break;
                case ImageHelper.ThumbnailMode.Cut://指定高宽裁减（不变形）
                    // Cut only works out a centred crop rectangle in ow, oh, x and y; these locals
                    // are never copied to the outputs, so the result stays the requested box.
                    if ((double)originalImage.Width / (double)originalImage.Height > (double)towidth / (double)toheight)
                    {
                        oh = originalImage.Height;
                        ow = originalImage.Height * towidth / toheight;
                        y = 0;
                        x = (originalImage.Width - ow) / 2;
                    }
                    else
                    {
                        ow = originalImage.Width;
                        oh = originalImage.Width * height / towidth;
                        x = 0;
                        y = (originalImage.Height - oh) / 2;
                    }
                    break;
                case ImageHelper.ThumbnailMode.DB://按比率限定最小边 
                    // DB compares the two shrink ratios and binds the side that must shrink more,
                    // never enlarging. An 800x600 image in a 200x200 box has ratios 4 and 3, so
                    // the else branch gives width min(800,200)=200 and height 600*200/800=150. A
                    // 100x50 image in the same box keeps 100x50.
                    if ((double)originalImage.Width / (double)towidth < (double)originalImage.Height / (double)toheight)
                    {
                        toheight = Math.Min(oh, height);
                        towidth = originalImage.Width * toheight / originalImage.Height;
                    }
                    else
                    {
                        towidth = Math.Min(ow, width);
                        toheight = originalImage.Height * towidth / originalImage.Width;
                    }
                    break;
                default:
                    break;
            }
            originalImage.Dispose();
        }

        #region 高亮显示指定文字
        /// <summary>
        /// 高亮显示指定文字
        /// </summary>
        /// <param name="inputText">输入内容</param>
        /// <param name="searchWords">检索词</param>
        /// <param name="className">样式名称</param>
        /// <returns></returns>
        public static string HighlightText(string inputText, string searchWords, string className)
        {
            /*搜索关键字*/
            if (!string.IsNullOrEmpty(searchWords))
            {
                // Spaces, ideographic spaces and both kinds of comma all become "|", and empty
                // pieces are dropped, so "a, b" yields the words a and b.
                searchWords = searchWords.Trim();
                searchWords = searchWords.Replace(" ", "|");
                searchWords = searchWords.Replace("　", "|");
                searchWords = searchWords.Replace(",", "|");
                searchWords = searchWords.Replace("，", "|");
                string[] sWord = searchWords.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string findword in sWord)
                {
                    // Each escaped word is replaced in turn, ignoring case. $1 keeps the text's
                    // own casing and className is put inside single quotes.
                    string strPattern = "(" + Regex.Escape(findword) + ")";
                    inputText = Regex.Replace(inputText, strPattern, "<span class='" + className + "'>$1</span>", RegexOptions.IgnoreCase);
                }
            }
            return inputText;
        }
        #endregion
        /// <summary>
        /// 标题高亮显示指定文字
        /// </summary>
        /// <param name="inputText">输入内容</param>
        /// <param name="searchWords">检索词</param>
        /// <returns></returns>
        public static string HighlightTitle(string inputText, string searchWords)
        {
            /*搜索关键字*/
            return HighlightText(inputText, searchWords, "highlightTitle");
        }

        /// <summary>
        /// 内容高亮显示指定文字
        /// </summary>
        /// <param name="inputText">输入内容</param>
        /// <param name="searchWords">检索词</param>
        /// <returns></returns>
        public static string HighlightContent(string inputText, string searchWords)
        {
            /*搜索关键字*/
            return HighlightText(inputText, searchWords, "highlightContent");
        }

        #region 关键字加亮显示
        /// <summary>
        /// 关键字加亮显示
        /// </summary>
        /// <param name="searchWords">关键字多个关键词用空格隔开(替换空格是替换全角空格为|)</param>
        /// <param name="inputText">需要加亮的源文本</param>
        /// <returns>加亮后的文本</returns>
        public string Highlight(string searchWords, string inputText)
        {
            /*搜索关键字*/
            if (!string.IsNullOrEmpty(searchWords))
            {
                searchWords = searchWords.Trim();
                searchWords = searchWords.Replace(" ", "|");
                searchWords = searchWords.Replace("　", "|");
                searchWords = searchWords.Replace(",", "|");
                searchWords = searchWords.Replace("，", "|");

                // Each word is escaped and all are joined into one alternation, "a|b" for "a b",
                // so the text is scanned once and markup added for one word is not matched again.
                searchWords = string.Join("|", Array.ConvertAll(searchWords.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries), Regex.Escape));
                Regex r = new Regex(searchWords, RegexOptions.IgnoreCase);
                return r.Replace(inputText, new MatchEvaluator(ReplaceKeyWords));
            }

            return inputText;
        }
        /// <summary>
        /// 需要替换的高亮关键字
        /// </summary>
        /// <param name="m">正则匹配值</param>
        /// <returns></returns>
        public string ReplaceKeyWords(Match m)
        {
            // m.Value keeps the input's own casing; the class name is written without quotes.
            return "<span class=highlight>" + m.Value + "</span>";
        }
        #endregion

        #region 加密密码

        public static string EncryptPassword(string passwordString, EncryptMode encryptMode)
        {
            // Stays empty when encryptMode is a value outside the two members.
            string encryptPasswordString = "";
            switch (encryptMode)
            {
                case EncryptMode.SHA1:
                    // HashPasswordForStoringInConfigFile returns the digest as uppercase
                    // hexadecimal text.
                    encryptPasswordString = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(passwordString, EncryptMode.SHA1.ToString());
                    break;
                case EncryptMode.MD5:
                    encryptPasswordString = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(passwordString, EncryptMode.MD5.ToString());
                    break;
            }
            return encryptPasswordString;
        }

        public static string EncryptPasswordWithMD5(string passwordString)
        {
            return EncryptPassword(passwordString, EncryptMode.MD5);
        }

        #endregion

        #region -- 格式化数据 --
        /// <summary>
        /// 格式化手机号(显示给用户看)
        /// </summary>
        /// <param name="mobile"></param>
        /// <returns></returns>
        public static string FormatShowMobile(string mobile)
        {
            // The check is not anchored, so it finds 11 digits anywhere, with or without a leading
            // 86. The replacement keeps three digits, masks the next four and keeps the rest:
            // "13812345678" gives "138****5678" and "8613812345678" gives "86138****5678". A null
            // mobile throws at Trim.
            mobile = mobile.Trim();
            string pattern = @"(86)?\d{11}";
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
            if (reg.IsMatch(mobile))
            {
                string filter = @"(86)?(\d{3})(\d{4})(\d+)";
                return Regex.Replace(mobile, filter, "$1$2****$4");
            }
            return mobile;
        }
        /// <summary>
        /// 格式化姓名(显示给用户看)
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string FormatShowName(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                // Keeps the first character and pads with '*' to the original length, so "abc"
                // becomes "a**".
                return name.Substring(0, 1).PadRight(name.Length, '*');
            }
            return "";
        }
        #endregion
    }
}
