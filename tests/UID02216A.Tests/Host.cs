using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UID02216A.Tests
{
	/// <summary>
	/// Serves the page the README way (start.sh) on 127.0.0.1:8290 while the tests run, and drives
	/// it as a browser does: a click posts the form's fields to the button's formaction.
	/// </summary>
	public class Host : IDisposable
	{
		public static readonly string Root = Path.GetFullPath(Path.Combine(Folder(), "..", ".."));
		public static readonly string Db = Path.Combine(Root, "src", "App_Data", "UID02216A.db");
		private const string URL = "http://127.0.0.1:8290/UID02216A.aspx";

		public Host()
		{
			Start();
		}

		/// <summary>
		/// Starts the page with start.sh, stopping the one before, and waits until it answers.
		/// </summary>
		public static void Start()
		{
			Process.Start("sh", Root + "/start.sh 8290").WaitForExit();
			for (int i = 0; i < 120; i++)
			{
				try
				{
					Get("");
					return;
				}
				catch (WebException)
				{
					Thread.Sleep(500);
				}
			}
		}

		public void Dispose()
		{
			Process.Start("sh", "-c \"kill $(cat '" + Root + "'/run/*.pid)\"").WaitForExit();
		}

		private static string Folder([CallerFilePath] string cPath = "")
		{
			return Path.GetDirectoryName(cPath);
		}

		/// <summary>
		/// Makes the tables anew from the SQL files, then runs the test's own SQL.
		/// </summary>
		public static void Reset(string cSQL = "")
		{
			Execute(File.ReadAllText(Path.Combine(Root, "stubs", "Framework.sql")) + File.ReadAllText(Path.Combine(Root, "src", "UID02216A.sql")) + cSQL);
		}

		public static string Execute(string cSQL)
		{
			using (SqliteConnection objConnection = new SqliteConnection("Data Source=" + Db))
			{
				objConnection.Open();
				SqliteCommand objCommand = objConnection.CreateCommand();
				objCommand.CommandText = cSQL;
				return Convert.ToString(objCommand.ExecuteScalar());
			}
		}

		public static string Get(string cQuery)
		{
			using (WebClient objClient = new WebClient())
			{
				objClient.Encoding = Encoding.UTF8;
				return objClient.DownloadString(URL + "?" + cQuery);
			}
		}

		/// <summary>
		/// Posts the page's inputs, with the given name/value pairs in place of theirs, as the
		/// button of that id does.
		/// </summary>
		public static string Click(string cHtml, string cId, params string[] cFields)
		{
			NameValueCollection objForm = new NameValueCollection();
			foreach (Match objInput in Regex.Matches(cHtml, "<input type=\"(\\w+)\" name=\"([^\"]*)\" value=\"([^\"]*)\"([^>]*)>"))
				if (objInput.Groups[1].Value != "checkbox" || objInput.Groups[4].Value.Contains("checked"))
					objForm[HttpUtility.HtmlDecode(objInput.Groups[2].Value)] = HttpUtility.HtmlDecode(objInput.Groups[3].Value);
			foreach (Match objSelect in Regex.Matches(cHtml, "<select name=\"([^\"]*)\">(.*?)</select>"))
			{
				Match objSelected = Regex.Match(objSelect.Groups[2].Value, "value=\"([^\"]*)\" selected");
				objForm[objSelect.Groups[1].Value] = HttpUtility.HtmlDecode((objSelected.Success ? objSelected : Regex.Match(objSelect.Groups[2].Value, "value=\"([^\"]*)\"")).Groups[1].Value);
			}
			for (int i = 0; i < cFields.Length; i += 2)
				objForm[cFields[i]] = cFields[i + 1];
			Match objButton = Regex.Match(cHtml, "id=\"" + cId + "\" formaction=\"\\?([^\"]*)\"");
			Assert.True(objButton.Success, "no button " + cId);
			using (WebClient objClient = new WebClient())
				return Encoding.UTF8.GetString(objClient.UploadValues(URL + "?" + HttpUtility.HtmlDecode(objButton.Groups[1].Value), objForm));
		}

		/// <summary>
		/// The whole input tag of that name, or "" when the page has none.
		/// </summary>
		public static string Input(string cHtml, string cName)
		{
			return Regex.Match(cHtml, "<input type=\"\\w+\" name=\"" + cName + "\"[^>]*>").Value;
		}

		public static string Value(string cHtml, string cName)
		{
			return HttpUtility.HtmlDecode(Regex.Match(Input(cHtml, cName), "value=\"([^\"]*)\"").Groups[1].Value);
		}

		/// <summary>
		/// The code of the grid row marked as the current one.
		/// </summary>
		public static string Current(string cHtml)
		{
			return Regex.Match(cHtml, "class=\"current\">.*?</td><td>([^<]*)<").Groups[1].Value;
		}

		public static string Messages(string cHtml)
		{
			return Regex.Match(cHtml, "<ul class=\"messages\">(.*?)</ul>", RegexOptions.Singleline).Groups[1].Value;
		}
	}

	[CollectionDefinition("page")]
	public class PageCollection : ICollectionFixture<Host>
	{
	}
}
