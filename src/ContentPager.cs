/*
 * Splits a long article into pages at the separator in the PagerSplit app setting, shows the page
 * named by a request parameter and builds HTML page links. DataPager reads the current request and
 * calls the recursive StringSplit overloads. It leaves its results in Pager and DisplayContent for
 * the caller to read.
 */
using System;
using System.Web;
using System.Configuration;

namespace Utility
{
	/// <summary>
	/// 大文章内容分页处理模块
	/// </summary>
	public class ContentPager
	{
		private string pager;
		private string displayContent;

		/// <summary>
		/// 页码字符串
		/// </summary>
		public string Pager
		{
			set
			{
				pager = value;
			}
			get
			{
				return pager;
			}
		}

		/// <summary>
		/// 显示的内容
		/// </summary>
		public string DisplayContent
		{
			set
			{
				displayContent = value;
			}
			get
			{
				return displayContent;
			}
		}

		public ContentPager()
		{
		}

		/// <summary>
		/// 进行分页处理
		/// </summary>
		/// <param name="pageName"></param>
		/// <param name="content"></param>
		/// <param name="query"></param>
		public void DataPager(string pageName,string content,string query)
		{
			// A missing or non-numeric parameter becomes page 1.
			int currentPage = StringHelper.GetInt(HttpContext.Current.Request.Params[pageName],1);
			string pageurl = HttpContext.Current.Request.CurrentExecutionFilePath;
			string pagerSplit = ConfigurationSettings.AppSettings["PagerSplit"];

			string[] conArray = StringSplit(content,pagerSplit);
			int length = conArray.Length;
			string link = "";

			// Keeps the page within 1..length, so with three pieces page 5 shows page 3. length is
			// never 0 because StringSplit always returns at least one element.
			if (currentPage < 1){currentPage=1;}
			if (currentPage > length){currentPage=length;}

			// No separator was found, so the whole content is shown with no links.
			if (length == 1)
			{
				pager = "";
				DisplayContent = content;
			}
			else
			{
				DisplayContent = conArray[currentPage - 1];

				for(int i=1;i<=length;i++)
				{
					// query goes straight after the path, so it must bring its own "?" for the
					// appended "&" to form a valid URL.
					link = pageurl + query + "&" + pageName + "=" + i;
					
					// The current page is a plain span, not a link.
					if (currentPage == i)
                        this.pager += "<span class='current'>" + currentPage + "</span>";
					else
                        this.pager += "<a href='" + link + "'>" + i + "</a>";
				}
			}
		}


		/// <summary>
		/// 瀛楃涓插垎鎷? 杩斿洖鎷嗗垎鍚庣殑瀛楃涓叉暟缁? 
		/// </summary>
		/// <param name="strSource">瑕佹媶鍒嗙殑瀛楃涓? </param>
		/// <param name="strSplit">鍒嗛殧绗? </param>
		/// <returns></returns>
		public String[] StringSplit(String strSource, String strSplit)
		{
			// Cuts off the text before the first separator and recurses on the rest, so "a|b|c"
			// with "|" gives ["a","b","c"].
			String[] returnValue = new String[1];
			int k = strSource.IndexOf(strSplit, 0);
			if (k < 0)
			{
				returnValue[0] = strSource;
				return returnValue;
			}
			returnValue[0] = strSource.Substring(0, k);
			return StringSplit(strSource.Substring(k + strSplit.Length), strSplit, returnValue);
		}

		/// <summary>
		/// 瀛楃涓插垎鎷? 杩斿洖鎷嗗垎鍚庣殑瀛楃涓叉暟缁? 
		/// </summary>
		/// <param name="strSource">瑕佹媶鍒嗙殑瀛楃涓? </param>
		/// <param name="strSplit">鍒嗛殧绗? </param>
		/// <param name="attachArray">闄勫姞鍦ㄦ棫鏁扮粍涔嬪墠鐨勬暟缁? </param>
		/// <returns></returns>
		private String[] StringSplit(String strSource, String strSplit, String[] attachArray)
		{

			// Each step copies the earlier pieces into an array one element longer and adds the
			// next piece. It stops when no separator remains.
			String[] returnValue = new String[attachArray.Length + 1];
			attachArray.CopyTo(returnValue, 0);
			int k = strSource.IndexOf(strSplit, 0);
			if (k < 0)
			{
				returnValue[attachArray.Length] = strSource;
				return returnValue;
			}
			returnValue[attachArray.Length] = strSource.Substring(0, k);
			return StringSplit(strSource.Substring(k + strSplit.Length), strSplit, returnValue);
		}
	}
}
