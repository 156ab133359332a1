/*
 * Drives the served page through its browse, pickup, grid paging and quick lookup events. Each
 * test resets the database, then chains Click calls, so every request posts the form fields of the
 * page the previous call returned. Assertions read input values, the grid row marked current and
 * the message list from the returned HTML. The seeded rows A01 Head office, B02 Branch and C03
 * Depot give a known order to step through.
 */
using System.Text.RegularExpressions;
using Xunit;
using static UID02216A.Tests.Host;

namespace UID02216A.Tests
{
	/// <summary>
	/// The collection's fixture starts the page once, and all tests rewrite the same database file.
	/// </summary>
	[Collection("page")]
	public class BrowseTests
	{
		private const string CODE = "Txt_ZNRTCDTM_ACCESS_RT_CODE";

		[Fact]
		public void Browse_FirstNextPrevLastCancel()
		{
			Reset(OpenTests.ROWS);
			string cHtml = Click(Get("ZZLiveBlock=DEMO"), "LAST");
			Assert.Equal("C03", Value(cHtml, CODE));
			Assert.Equal("C03", Current(cHtml));
			Assert.Equal("VIEW", Value(cHtml, "ZZVIEW_STATUS_CODE"));
			cHtml = Click(cHtml, "PREV");
			Assert.Equal("B02", Value(cHtml, CODE));
			Assert.Equal("Branch", Value(cHtml, "Txt_ZNRTCDTM_ACCESS_RT_NAME01"));
			// FIRST lands on A01, so NEXT must give B02.
			cHtml = Click(Click(cHtml, "FIRST"), "NEXT");
			Assert.Equal("B02", Value(cHtml, CODE));
			// After CANCEL the page shows A01 again, not B02.
			Assert.Equal("A01", Value(Click(cHtml, "CANCEL"), CODE));
		}

		[Fact]
		public void Browse_PastTheEndsAndOnEmptyTable()
		{
			Reset(OpenTests.ROWS);
			// PREV on the first record reports DataBOF and keeps A01 in view.
			string cHtml = Click(Get("ZZLiveBlock=DEMO"), "PREV");
			Assert.Contains("DataBOF", Messages(cHtml));
			Assert.Equal("A01", Value(cHtml, CODE));
			cHtml = Click(Click(cHtml, "LAST"), "NEXT");
			Assert.Contains("DataEOF", Messages(cHtml));
			Assert.Equal("C03", Value(cHtml, CODE));
			// Reset with no extra SQL leaves ZNRTCDTM empty, so FIRST reports DataBlank.
			Reset();
			Assert.Contains("DataBlank", Messages(Click(Get("ZZLiveBlock=DEMO"), "FIRST")));
		}

		[Fact]
		public void Browse_DescendingForTheLogin_StepsToTheNeighbour()
		{
			// The ZZOrderByAsc setting of NO for login DEMO reverses the order: FIRST gives C03,
			// then NEXT gives B02.
			Reset(OpenTests.ROWS + "INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'DEMO', 'NO');");
			string cHtml = Click(Get("ZZLiveBlock=DEMO"), "FIRST");
			Assert.Equal("C03", Value(cHtml, CODE));
			cHtml = Click(cHtml, "NEXT");
			Assert.Equal("B02", Value(cHtml, CODE));
			Assert.Equal("C03", Value(Click(cHtml, "PREV"), CODE));
			Assert.Equal("A01", Value(Click(cHtml, "LAST"), CODE));
		}

		[Fact]
		public void Open_ByLinkOnFirstRequest_ThenTheBoxStands()
		{
			Reset(OpenTests.ROWS);
			// The lnk_ parameter on the first GET opens B02 directly and marks it current.
			string cHtml = Get("ZZLiveBlock=DEMO&lnk_ZNRTCDTM_ACCESS_RT_CODE=B02");
			Assert.Equal("B02", Value(cHtml, CODE));
			Assert.Equal("B02", Current(cHtml));
			// The Replace puts lnk_ with C03 into every button's formaction, so the EDIT post
			// carries it, yet B02 stays in view.
			cHtml = Click(cHtml.Replace("formaction=\"?ZZEventArgs", "formaction=\"?lnk_ZNRTCDTM_ACCESS_RT_CODE=C03&amp;ZZEventArgs"), "EDIT");
			Assert.Equal("B02", Value(cHtml, CODE));
		}

		[Fact]
		public void Pickup_GridRowOpensAndIsMarked()
		{
			Reset(OpenTests.ROWS);
			// PICK_2 is the grid row holding C03, and picking it opens that record and marks it
			// current.
			string cHtml = Click(Get("ZZLiveBlock=DEMO"), "PICK_2");
			Assert.Equal("C03", Value(cHtml, CODE));
			Assert.Equal("Depot", Value(cHtml, "Txt_ZNRTCDTM_ACCESS_RT_NAME01"));
			Assert.Equal("C03", Current(cHtml));
		}

		[Fact]
		public void Grid_PagesOf15_ShowsThePageOfTheCurrentRecord()
		{
			// Inserts K10 to K26, 17 rows, so the grid has a full page of 15 and a second page of
			// 2.
			string cSQL = "";
			for (int i = 10; i < 27; i++)
				cSQL += "INSERT INTO ZNRTCDTM (ACCESS_RT_CODE) VALUES ('K" + i + "');";
			Reset(cSQL);
			string cHtml = Get("ZZLiveBlock=DEMO");
			Assert.Equal(15, Regex.Matches(cHtml, "id=\"PICK_").Count);
			Assert.Contains("id=\"Wxf_PAGE_2\"", cHtml);
			// LAST moves to K26, so the grid turns to its page, the second, with 2 rows.
			cHtml = Click(cHtml, "LAST");
			Assert.Equal("K26", Current(cHtml));
			Assert.Equal(2, Regex.Matches(cHtml, "id=\"PICK_").Count);
			Assert.Contains("<td>K10</td>", Click(cHtml, "Wxf_PAGE_1"));
		}

		[Fact]
		public void Lookup_AnyColumn_FindsCodeOrNameAndFiltersTheGrid()
		{
			Reset(OpenTests.ROWS);
			// Lookup over any column: "ranch" matches only the name Branch, so B02 opens and the
			// grid narrows to one row.
			string cHtml = Click(Get("ZZLiveBlock=DEMO"), "LOOKUP", "Txt_Quick_Lookup", "ranch");
			Assert.Equal("B02", Value(cHtml, CODE));
			Assert.Single(Regex.Matches(cHtml, "id=\"PICK_"));
			// The lowercase "c0" still matches code C03, and A01 leaves the grid.
			cHtml = Click(cHtml, "LOOKUP", "Txt_Quick_Lookup", "c0");
			Assert.Equal("C03", Value(cHtml, CODE));
			Assert.DoesNotContain("<td>A01</td>", cHtml);
			// Empty lookup text lifts the filter and all three rows return.
			Assert.Equal(3, Regex.Matches(Click(cHtml, "LOOKUP", "Txt_Quick_Lookup", ""), "id=\"PICK_").Count);
		}

		[Fact]
		public void Lookup_OneColumn_MatchesThatColumnOnly()
		{
			// With ZZLOOKUP_ANY_COLUMN set to NO, only the column named in Txt_Quick_Field is
			// matched.
			Reset(OpenTests.ROWS + "UPDATE ZZSETTING SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZLOOKUP_ANY_COLUMN';");
			string cHtml = Click(Get("ZZLiveBlock=DEMO"), "LOOKUP", "Txt_Quick_Field", "ZNRTCDTM.ACCESS_RT_NAME01", "Txt_Quick_Lookup", "epo");
			Assert.Equal("C03", Value(cHtml, CODE));
			// "ranch" against the code column matches nothing, so the grid is empty while C03
			// stays shown.
			cHtml = Click(cHtml, "LOOKUP", "Txt_Quick_Field", "ZNRTCDTM.ACCESS_RT_CODE", "Txt_Quick_Lookup", "ranch");
			Assert.Equal("C03", Value(cHtml, CODE));
			Assert.Empty(Regex.Matches(cHtml, "id=\"PICK_"));
		}

		[Fact]
		public void Lookup_UnknownColumn_NeverReachesTheSQL()
		{
			Reset(OpenTests.ROWS);
			// A field text that is not a column name gets no message, the first record and all
			// three rows, so "Depot" is not applied either.
			string cHtml = Click(Get("ZZLiveBlock=DEMO"), "LOOKUP", "Txt_Quick_Field", "1=1 OR ACCESS_RT_CODE", "Txt_Quick_Lookup", "Depot");
			Assert.Equal("", Messages(cHtml));
			Assert.Equal("A01", Value(cHtml, CODE));
			Assert.Equal(3, Regex.Matches(cHtml, "id=\"PICK_").Count);
		}

		[Fact]
		public void ActiveTab_RestoresLookupColumnAndRecord()
		{
			Reset(OpenTests.ROWS);
			string cHtml = Click(Get("ZZLiveBlock=DEMO"), "LOOKUP", "Txt_Quick_Field", "", "Txt_Quick_Lookup", "B0");
			Assert.Equal("B02", Value(cHtml, CODE));
			cHtml = Click(cHtml, "NEXT", "Txt_Quick_Lookup", "other");
			Assert.Equal("C03", Value(cHtml, CODE));
			// The page's own tab restores the lookup text B0, the field and record C03, not the
			// values posted with it.
			cHtml = Click(cHtml, "TAB_UID02216A", "Txt_Quick_Lookup", "typed", "Txt_Quick_Field", "ZNRTCDTM.ACCESS_RT_NAME01");
			Assert.Equal("C03", Value(cHtml, CODE));
			Assert.Equal("B0", Value(cHtml, "Txt_Quick_Lookup"));
			Assert.Equal("ACCESS_RT_CODE", Value(cHtml, "Txt_Quick_Field"));
		}
	}
}
