/*
 * Runs the page's add, update, delete, user-defined and print button events end to end. It checks
 * the view status, input values and messages in the returned HTML, and reads the stored rows with
 * direct SQL. Each test first resets the database with the seed rows plus its own settings, data
 * rights, buttons or triggers, so each starts from the same tables. The last test calls the logic
 * class directly, with a StreamContext on the same database file, to check the Search rows and
 * their key tokens without the page.
 */
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.UserPanel;
using Xunit;
using static UID02216A.Tests.Host;

namespace UID02216A.Tests
{
	/// <summary>
	/// Shares the collection's single served page and database file with the other page tests.
	/// </summary>
	[Collection("page")]
	public class EditTests
	{
		private const string CODE = "Txt_ZNRTCDTM_ACCESS_RT_CODE";
		private const string NAME = "Txt_ZNRTCDTM_ACCESS_RT_NAME01";

		[Fact]
		public void New_TakesScreenDefaults_ElseKeepsTheValue()
		{
			// The name default becomes "New right" and the code's default row is dropped.
			Reset(OpenTests.ROWS + "UPDATE ZZDEFAULT SET DEFAULT_VALUE = 'New right' WHERE COLUMN_NAME = 'ACCESS_RT_NAME01';"
				+ "DELETE FROM ZZDEFAULT WHERE COLUMN_NAME = 'ACCESS_RT_CODE';");
			// NEW then fills the name from the defaults, while the code keeps A01 from the record
			// in view.
			string cHtml = Click(Get("ZZLiveBlock=DEMO"), "NEW");
			Assert.Equal("ADDNEW", Value(cHtml, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("New right", Value(cHtml, NAME));
			Assert.Equal("A01", Value(cHtml, CODE));
			// In ADDNEW the code input is editable.
			Assert.DoesNotContain("readonly", Input(cHtml, CODE));
		}

		[Fact]
		public void NewThenSave_StoresTrimmedCodeAuditAndSecurityCodes()
		{
			// Gives DEMO a data right on ZNRTCDTM with security code2 HQ and right 30, and moves
			// the seed rows into HQ.
			Reset(OpenTests.ROWS + "INSERT INTO ZZDATA_RIGHT (LOGON_ID, TABLE_NAME, SECURITY_CODE2, SECURITY_RIGHT) VALUES ('DEMO', 'ZNRTCDTM', 'HQ', 30);"
				+ "UPDATE ZNRTCDTM SET ZSECURITY_CODE2 = 'HQ';");
			string cHtml = Click(Get("ZZLiveBlock=DEMO"), "NEW");
			Assert.Equal("", Value(cHtml, CODE));
			// The code is posted with spaces around it and is stored and shown as D04.
			cHtml = Click(cHtml, "SAVE", CODE, " D04 ", NAME, "Depot two");
			Assert.Equal("", Messages(cHtml));
			Assert.Equal("VIEW", Value(cHtml, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("D04", Value(cHtml, CODE));
			Assert.Equal("D04", Current(cHtml));
			// One concatenated row checks the name, add user, security code and right taken from
			// the data right. The last part gives 1 when ZADD_DATE sorts after '2000', which shows
			// it was set.
			Assert.Equal("Depot two|DEMO|HQ|30|1", Execute("SELECT ACCESS_RT_NAME01 || '|' || ZADD_USER || '|' || ZSECURITY_CODE2 || '|' || ZSECURITY_RIGHT || '|' || (ZADD_DATE > '2000') FROM ZNRTCDTM WHERE ACCESS_RT_CODE = 'D04'"));
		}

		[Fact]
		public void Save_TakenCode_GivesDataExistAndStaysInAddNew()
		{
			Reset(OpenTests.ROWS);
			// "B02 " with its trailing space still hits the existing B02, so the save is refused.
			string cHtml = Click(Click(Get("ZZLiveBlock=DEMO"), "NEW"), "SAVE", CODE, "B02 ", NAME, "Other");
			Assert.Contains("DataExist B02", Messages(cHtml));
			Assert.Equal("ADDNEW", Value(cHtml, "ZZVIEW_STATUS_CODE"));
			// The stored B02 row keeps its name.
			Assert.Equal("Branch", Execute("SELECT ACCESS_RT_NAME01 FROM ZNRTCDTM WHERE ACCESS_RT_CODE = 'B02'"));
		}

		[Fact]
		public void EditThenSave_StoresNameAndChangeUser()
		{
			Reset(OpenTests.ROWS);
			// NEXT shows B02, and EDIT puts it in UPDATE with only the code locked.
			string cHtml = Click(Click(Get("ZZLiveBlock=DEMO"), "NEXT"), "EDIT");
			Assert.Equal("UPDATE", Value(cHtml, "ZZVIEW_STATUS_CODE"));
			Assert.Contains("readonly", Input(cHtml, CODE));
			Assert.DoesNotContain("readonly", Input(cHtml, NAME));
			cHtml = Click(cHtml, "SAVE", NAME, "Branch office");
			Assert.Equal("VIEW", Value(cHtml, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("Branch office", Value(cHtml, NAME));
			Assert.Equal("Branch office|DEMO", Execute("SELECT ACCESS_RT_NAME01 || '|' || ZCHG_USER FROM ZNRTCDTM WHERE ACCESS_RT_CODE = 'B02'"));
		}

		[Fact]
		public void Update_EmptyCodeGivesDataMiss_MissingRowGivesDataNotFd()
		{
			Reset(OpenTests.ROWS);
			// Both SAVEs post from this one UPDATE page, so neither depends on the other's result.
			string cHtml = Click(Get("ZZLiveBlock=DEMO"), "EDIT");
			// An empty code gives DataMiss, and Z99 gives DataNotFd without creating a row.
			Assert.Contains("DataMiss", Messages(Click(cHtml, "SAVE", CODE, "")));
			Assert.Contains("DataNotFd", Messages(Click(cHtml, "SAVE", CODE, "Z99")));
			Assert.Equal("0", Execute("SELECT COUNT(*) FROM ZNRTCDTM WHERE ACCESS_RT_CODE = 'Z99'"));
		}

		[Fact]
		public void DataRights_RowsOutsideThemAreNotSeenChangedOrDeleted()
		{
			// DEMO may see only rows with ZSECURITY_CODE1 HQ, and only B02 has it, so the page
			// opens on B02.
			Reset(OpenTests.ROWS + "INSERT INTO ZZDATA_RIGHT (LOGON_ID, TABLE_NAME, SECURITY_CODE1) VALUES ('DEMO', 'ZNRTCDTM', 'HQ');"
				+ "UPDATE ZNRTCDTM SET ZSECURITY_CODE1 = 'HQ' WHERE ACCESS_RT_CODE = 'B02';");
			string cHtml = Click(Get("ZZLiveBlock=DEMO"), "EDIT");
			Assert.Equal("B02", Value(cHtml, CODE));
			// Posting A01 or C03 in place of B02 targets rows outside the right, and each post
			// gives DataNotFd.
			Assert.Contains("DataNotFd", Messages(Click(cHtml, "SAVE", CODE, "A01", NAME, "Changed")));
			Assert.Contains("DataNotFd", Messages(Click(cHtml, "DELETE", CODE, "C03")));
			// A01 keeps its name and all three rows remain.
			Assert.Equal("Head office|3", Execute("SELECT ACCESS_RT_NAME01 || '|' || (SELECT COUNT(*) FROM ZNRTCDTM) FROM ZNRTCDTM WHERE ACCESS_RT_CODE = 'A01'"));
		}

		[Fact]
		public void Delete_RemovesTheRowAndShowsTheNext()
		{
			Reset(OpenTests.ROWS);
			// Deleting A01, the first record, leaves B02 in view and drops A01 from the table and
			// the grid.
			string cHtml = Click(Get("ZZLiveBlock=DEMO"), "DELETE");
			Assert.Equal("", Messages(cHtml));
			Assert.Equal("B02", Value(cHtml, CODE));
			Assert.Equal("0", Execute("SELECT COUNT(*) FROM ZNRTCDTM WHERE ACCESS_RT_CODE = 'A01'"));
			Assert.DoesNotContain("<td>A01</td>", cHtml);
		}

		[Fact]
		public void UserDefinedAction_KeepsTheEntityAndMovesStatus()
		{
			// Adds a function button whose event args are USERDEF:PRINT:X and whose event status
			// is UPDATE.
			Reset(OpenTests.ROWS + "INSERT INTO ZZBTNS (BTNS_CODE, BTN_CODE, BTN_CLASS_CODE, ORDINAL, CAPTION, EVENT_ARGS, EVENT_STATUS) VALUES"
				+ " ('UID02216A_FUNS', 'PRINT', 'FUNS', 20, 'Print', 'USERDEF:PRINT:X', 'UPDATE');");
			// Clicking it gives no message, moves the status to UPDATE and keeps A01 and its name.
			string cHtml = Click(Get("ZZLiveBlock=DEMO"), "PRINT");
			Assert.Equal("", Messages(cHtml));
			Assert.Equal("UPDATE", Value(cHtml, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("A01", Value(cHtml, CODE));
			Assert.Equal("Head office", Value(cHtml, NAME));
		}

		[Fact]
		public void PrintButtons_ShownInEveryStageOrOnlyInTheirOwn()
		{
			// CHECK moves the stage to CHECKED. PALL has an empty stage code, while PCHK is tied
			// to CHECKED.
			Reset(OpenTests.ROWS + "INSERT INTO ZZBTNS (BTNS_CODE, BTN_CODE, BTN_CLASS_CODE, ORDINAL, CAPTION, EVENT_ARGS, EVENT_STATUS, EVENT_STAGE, VIEW_STAGEU_CODE) VALUES"
				+ " ('UID02216A_FUNS', 'CHECK', 'FUNS', 20, 'Check', 'USERDEF:CHECK:X', 'VIEW', 'CHECKED', ''),"
				+ " ('UID02216A', 'PALL', 'PRINT', 30, 'Print', 'USERDEF:PRINT:ALL', 'VIEW', '', ''),"
				+ " ('UID02216A', 'PCHK', 'PRINT', 31, 'Print checked', 'USERDEF:PRINT:CHK', 'VIEW', '', 'CHECKED');");
			// In the first view PALL shows but PCHK does not.
			string cHtml = Get("ZZLiveBlock=DEMO");
			Assert.Contains("id=\"PALL\"", cHtml);
			Assert.DoesNotContain("id=\"PCHK\"", cHtml);
			// After CHECK both print buttons show.
			cHtml = Click(cHtml, "CHECK");
			Assert.Equal("CHECKED", Value(cHtml, "ZZVIEW_STAGEU_CODE"));
			Assert.Contains("id=\"PALL\"", cHtml);
			Assert.Contains("id=\"PCHK\"", cHtml);
		}

		[Fact]
		public void Rights_LoginWithAccessOnly_CannotAddUpdateOrDelete()
		{
			Reset(OpenTests.ROWS);
			// GUEST can view A01 but lacks the 登録社員 column header.
			string cHtml = Get("ZZLiveBlock=GUEST");
			Assert.Equal("A01", Value(cHtml, CODE));
			Assert.DoesNotContain("<th>登録社員</th>", cHtml);
			// Each action is refused with its own right message, and the names stay as seeded.
			Assert.Contains("NotAddnewRight", Messages(Click(Click(cHtml, "NEW"), "SAVE", CODE, "E05")));
			Assert.Contains("NotUpdateRight", Messages(Click(Click(cHtml, "EDIT"), "SAVE", NAME, "Changed")));
			Assert.Contains("NotDeleteRight", Messages(Click(cHtml, "DELETE")));
			Assert.Equal("Head office,Branch,Depot", Execute("SELECT group_concat(ACCESS_RT_NAME01) FROM ZNRTCDTM"));
		}

		[Fact]
		public void FailingHandler_ShowsTheError_RollsBackAndClosesTheTransaction()
		{
			// A trigger aborts any insert of code E05 with the text "blocked".
			Reset(OpenTests.ROWS + "CREATE TRIGGER BLOCK_E05 BEFORE INSERT ON ZNRTCDTM WHEN NEW.ACCESS_RT_CODE = 'E05' BEGIN SELECT RAISE(ABORT, 'blocked'); END;");
			// The save reports DataError with the trigger's text, stays in ADDNEW and still
			// renders the grid.
			string cHtml = Click(Click(Get("ZZLiveBlock=DEMO"), "NEW"), "SAVE", CODE, "E05");
			Assert.Contains("DataError", Messages(cHtml));
			Assert.Contains("blocked", Messages(cHtml));
			Assert.Equal("ADDNEW", Value(cHtml, "ZZVIEW_STATUS_CODE"));
			Assert.Contains("<td>A01</td>", cHtml);
			// Saving F06 from the same page then succeeds, and only F06 is stored above D, so E05
			// was not kept.
			Assert.Equal("VIEW", Value(Click(cHtml, "SAVE", CODE, "F06"), "ZZVIEW_STATUS_CODE"));
			Assert.Equal("F06", Execute("SELECT group_concat(ACCESS_RT_CODE) FROM ZNRTCDTM WHERE ACCESS_RT_CODE > 'D'"));
		}

		[Fact]
		public void Search_RowsOfTheQueryWithTheirKeyTokens()
		{
			// Adds N4 to N15, twelve rows with no name, for fifteen rows in all.
			Reset(OpenTests.ROWS + "INSERT INTO ZNRTCDTM (ACCESS_RT_CODE) WITH RECURSIVE N(I) AS (SELECT 4 UNION ALL SELECT I + 1 FROM N WHERE I < 15) SELECT 'N' || I FROM N;");
			UID02216AM objLogic = new UID02216AM();
			objLogic.Trans = new StreamContext(Db);
			objLogic.ZZLOGON_ID = "DEMO";
			// Runs the logic for login DEMO on the same database file as the page.
			objLogic.Initialize();
			XEventArgs objArgs = new XEventArgs();
			objArgs.Top = 20;
			// T1/V1 filters names containing "o", and T2 names no column. The result is A01 and
			// C03, as Branch and the unnamed N rows lack "o".
			objArgs.Data["T1"] = "ACCESS_RT_NAME01";
			objArgs.Data["V1"] = "o";
			objArgs.Data["T2"] = "NOT_A_COLUMN";
			objArgs.Data["V2"] = "x";
			Wxf objWxf = objLogic.Search(objArgs, new UID02216AE()).Wxf;
			objArgs = new XEventArgs();
			objArgs.Top = 11;
			// A page of 11 rows and the one row after it.
			Assert.Equal(12, objLogic.Search(objArgs, new UID02216AE()).Wxf.Rows.Count);
			// The context is closed before the asserts, so a failed assert does not leave it open.
			objLogic.Trans.Close();
			Assert.Equal(new[] { "A01", "C03" }, objWxf.Rows.ConvertAll(x => x["ACCESS_RT_CODE"]));
			Assert.Equal("Depot", objWxf.Rows[1]["ACCESS_RT_NAME01"]);
			// The key token is the Base64 of "ACCESS_RT_CODE=C03".
			Assert.Equal(ZZGeneral.Base64Encoder("ACCESS_RT_CODE=C03"), objWxf.Rows[1]["PK_DATA"]);
		}
	}
}
