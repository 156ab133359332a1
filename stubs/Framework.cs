// Stand-in for the missing in-house framework: Ixlelin.Framework and its Business, Util,
// Security, Catelog and Control parts, written from their callers. Each reads the framework's
// tables (stubs/Framework.sql) through Dot.StreamObject.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Security;
using Ixlelin.Framework.UI;

namespace Ixlelin.Framework
{
	/// <summary>
	/// A string map that answers "" for a missing key.
	/// </summary>
	public class VContexts : Dictionary<string, string>
	{
		public new string this[string cKey]
		{
			get { string cValue; return cKey != null && this.TryGetValue(cKey, out cValue) ? cValue : ""; }
			set { base[cKey] = value ?? ""; }
		}

		public string getValue(string cKey)
		{
			return this[cKey];
		}

		public int getInteger(string cKey)
		{
			int iValue;
			return int.TryParse(this[cKey], out iValue) ? iValue : 0;
		}

		public bool getBoolean(string cKey)
		{
			return this[cKey] == "YES" || this[cKey] == "1";
		}
	}

	public class XEventArgs
	{
		public string UDEF_CODE { get; set; } = "";
		public string Events { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string Sender { get; set; } = "";
		public int Top { get; set; }
		public VContexts Data { get; set; } = new VContexts();
	}

	public static class ZZGeneral
	{
		public static string DbName()
		{
			return ConfigurationManager.AppSettings["DbName"] ?? "";
		}

		public static string XRequest(string cName)
		{
			return HttpContext.Current == null ? "" : HttpContext.Current.Request[cName] ?? "";
		}

		public static string Base64Encoder(string cText)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(cText));
		}
	}

	/// <summary>
	/// Captions of a screen (table ZZCAPTION); a label without one is shown as its id.
	/// </summary>
	public class ZZCaptions
	{
		private VContexts _Captions = new VContexts();
		public string DbName { get; set; } = "";

		public void LoadCaption()
		{
			StreamContext objTrans = new StreamContext(this.DbName);
			foreach (VContexts objRow in objTrans.Select("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
				this._Captions[objRow["UID_CODE"] + ":" + objRow["LABEL_ID"]] = objRow["CAPTION"];
			objTrans.Close();
		}

		public string Caption(string cUID_CODE, string cLABEL_ID)
		{
			string cCaption = this._Captions[cUID_CODE + ":" + cLABEL_ID];
			return cCaption != "" ? cCaption : cLABEL_ID;
		}
	}

	/// <summary>
	/// Settings (table ZZSETTING): the login's row, else the shared row (LOGON_ID ''), else the
	/// default; "YES" is true.
	/// </summary>
	public class ZZSetting : BLogic
	{
		public bool getBoolean(string cSETTING_CODE, string cDefault)
		{
			List<VContexts> objRows = this.Trans.Select("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0 AND LOGON_ID IN (@p1, '') ORDER BY LOGON_ID DESC", cSETTING_CODE, this.ZZLOGON_ID);
			return (objRows.Count > 0 ? objRows[0]["SETTING_VALUE"] : cDefault) == "YES";
		}
	}

	/// <summary>
	/// Screen defaults (table ZZDEFAULT).
	/// </summary>
	public class ZZDefault : BLogic
	{
		public string UID_CODE { get; set; } = "";

		public string getDefault(string cCOLUMN_NAME, string cValue)
		{
			List<VContexts> objRows = this.Trans.Select("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", this.UID_CODE, cCOLUMN_NAME);
			return objRows.Count > 0 ? objRows[0]["DEFAULT_VALUE"] : cValue;
		}
	}

	/// <summary>
	/// The select of a query code, from its columns (table ZZUSQL_COLUMN).
	/// </summary>
	public class ZZSQLStatement : BLogic
	{
		public string UID_CODE { get; set; } = "";
		public int Restrict { get; set; }
		public ZZQLite oZZQLite { get; private set; }

		public void Process(string cUSQL_CODE)
		{
			this.oZZQLite = new ZZQLite();
			this.oZZQLite.Trans = this.Trans;
			this.oZZQLite.Restrict = this.Restrict;
			foreach (VContexts objRow in this.Trans.Select("SELECT TABLE_NAME, COLUMN_NAME FROM ZZUSQL_COLUMN WHERE USQL_CODE = @p0 ORDER BY ORDINAL", cUSQL_CODE))
			{
				AttributeMapping objMapping = new AttributeMapping();
				objMapping.TableName = objRow["TABLE_NAME"];
				objMapping.ColumnName = objRow["COLUMN_NAME"];
				objMapping.Name = objRow["COLUMN_NAME"];
				this.oZZQLite.AttributeMappings.Add(objMapping);
			}
		}
	}

	public class ZZQLite
	{
		internal StreamContext Trans;
		internal int Restrict;
		private List<string> _Where = new List<string>();
		private List<object> _Values = new List<object>();
		public List<AttributeMapping> AttributeMappings { get; private set; } = new List<AttributeMapping>();
		public string SQLStatement { get; private set; } = "";

		/// <summary>
		/// Rows whose value of any of the ';'-separated columns contains the text; names that are
		/// not columns of the query add nothing.
		/// </summary>
		public void AddXWhereClause(string cTYPE_CODE, string cColumns, string cValue)
		{
			List<string> objTerms = new List<string>();
			foreach (string cColumn in cColumns.Split(';'))
			{
				AttributeMapping objMapping = AttributeMapping.Find(this.AttributeMappings, cColumn);
				if (objMapping == null)
					continue;
				objTerms.Add(objMapping.TableName + "." + objMapping.ColumnName + " LIKE '%' || @p" + this._Values.Count + " || '%'");
				this._Values.Add(cValue);
			}
			if (objTerms.Count > 0)
				this._Where.Add("(" + string.Join(" OR ", objTerms) + ")");
		}

		/// <summary>
		/// Makes SQLStatement, and hands its values to the transaction for QueryRows.
		/// </summary>
		public void Make()
		{
			List<string> objTables = new List<string>();
			foreach (AttributeMapping objMapping in this.AttributeMappings)
				if (!objTables.Contains(objMapping.TableName))
					objTables.Add(objMapping.TableName);
			this.SQLStatement = "SELECT " + string.Join(", ", this.AttributeMappings.ConvertAll(x => x.TableName + "." + x.ColumnName))
				+ " FROM " + string.Join(", ", objTables) + (this._Where.Count > 0 ? " WHERE " + string.Join(" AND ", this._Where) : "")
				+ " ORDER BY 1" + (this.Restrict > 0 ? " LIMIT " + this.Restrict : "");
			this.Trans.Parameters = this._Values;
		}
	}

	/// <summary>
	/// Rows of a query: each a VContexts of its columns and its key token PK_DATA.
	/// </summary>
	public class Wxf
	{
		private VContexts _Row;
		public List<AttributeMapping> Columns { get; private set; } = new List<AttributeMapping>();
		public List<VContexts> Rows { get; private set; } = new List<VContexts>();

		public void XDeclareStart()
		{
			this.Columns.Clear();
			this.Rows.Clear();
		}

		public void XDeclare(AttributeMapping objMapping)
		{
			this.Columns.Add(objMapping);
		}

		public void XDeclareFinal()
		{
		}

		public void AddNew()
		{
			this._Row = new VContexts();
		}

		public object this[string cName]
		{
			get { return this._Row[cName]; }
			set { this._Row[cName] = Convert.ToString(value, CultureInfo.InvariantCulture); }
		}

		public string PK_DATA
		{
			get { return this._Row["PK_DATA"]; }
			set { this._Row["PK_DATA"] = value; }
		}

		public void Update()
		{
			this.Rows.Add(this._Row);
		}
	}

	public class ZZCOLUMN : BLogic
	{
		public bool PK_COLUMN_BIT { get; private set; }

		/// <summary>
		/// PK_COLUMN_BIT tells whether the column is part of the table's key.
		/// </summary>
		public void getDefault(string cTABLE_NAME, string cCOLUMN_NAME)
		{
			this.PK_COLUMN_BIT = this.Trans.KeyColumns(cTABLE_NAME).Contains(cCOLUMN_NAME);
		}
	}

	/// <summary>
	/// Key numbering; this screen takes its keys as typed, so nothing more is needed here.
	/// </summary>
	public class ZZHDKeyLib : BLogic
	{
	}
}

namespace Ixlelin.Framework.Business
{
	public class BLogic
	{
		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; } = "";
		public string ZZLOGON_ID { get; set; } = "";
	}

	/// <summary>
	/// Calls the handler that ZZEventArgs names: RETRIEVE:code, SAVE (by the view status),
	/// DELETE, DEFAULT, USERDEF:action:code; no event retrieves.
	/// </summary>
	public abstract class BaseAction
	{
		public StreamContext Trans { get; set; }
		public string DbName { get; set; } = "";
		public string ZZEventArgs { get; set; } = "";
		public string ZZVIEW_STATUS_CODE { get; set; } = "";

		public abstract void OnRetrieve(string cDefined_Code);
		public abstract void OnDefault();
		public abstract void OnUpdate();
		public abstract void OnAddNew();
		public abstract void OnDelete();
		public abstract void OnUserDef(string cAction_Code, string cDefined_Code);
		public abstract void OnInit(HttpContext objHttpContext);
		public abstract void Render(HtmlTextWriter objTextWriter);

		public virtual void Process()
		{
			string[] cArgs = (this.ZZEventArgs + "::").Split(':');
			if (cArgs[0] == "" || cArgs[0] == "RETRIEVE")
				this.OnRetrieve(cArgs[1]);
			else if (cArgs[0] == "SAVE" && this.ZZVIEW_STATUS_CODE == "ADDNEW")
				this.OnAddNew();
			else if (cArgs[0] == "SAVE" && this.ZZVIEW_STATUS_CODE == "UPDATE")
				this.OnUpdate();
			else if (cArgs[0] == "DELETE")
				this.OnDelete();
			else if (cArgs[0] == "DEFAULT")
				this.OnDefault();
			else if (cArgs[0] == "USERDEF")
				this.OnUserDef(cArgs[1], cArgs[2]);
		}
	}

	/// <summary>
	/// Screen rights (table ZZDOCS_RIGHT): one row a login, screen and right.
	/// </summary>
	public class ZZDocsPermission : BLogic
	{
		public bool AccessRight(string cUID_CODE, string cLOGON_ID, string cRIGHT_CODE)
		{
			return this.Trans.Select("SELECT 1 FROM ZZDOCS_RIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", cUID_CODE, cLOGON_ID, cRIGHT_CODE).Count > 0;
		}
	}

	/// <summary>
	/// Data rights (table ZZDATA_RIGHT): a login reaches the rows whose security codes match its
	/// non-empty ones.
	/// </summary>
	public class ZZDataPermission : BLogic
	{
		public string TABLE_NAME { get; set; } = "";
		public VContexts ACCESS_AUTH { get; private set; } = new VContexts();

		public void DataAccessRight()
		{
			List<VContexts> objRows = this.Trans.Select("SELECT * FROM ZZDATA_RIGHT WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", this.ZZLOGON_ID, this.TABLE_NAME);
			this.ACCESS_AUTH = objRows.Count > 0 ? objRows[0] : new VContexts();
		}

		public void AccessCondition(Condition objCondition)
		{
			for (int i = 1; i <= 6; i++)
				if (this.ACCESS_AUTH["SECURITY_CODE" + i] != "")
					objCondition.Equals("ZSECURITY_CODE" + i, this.ACCESS_AUTH["SECURITY_CODE" + i]);
		}

		public void UpdateCondition(Condition objCondition)
		{
			this.AccessCondition(objCondition);
		}

		public void DeleteCondition(Condition objCondition)
		{
			this.AccessCondition(objCondition);
		}
	}
}

namespace Ixlelin.Framework.Util
{
	public class XConvert : BLogic
	{
		public string ToString(string cValue)
		{
			return cValue ?? "";
		}

		public string ToDateTimeString(DateTime dValue)
		{
			return dValue == DateTime.MinValue ? "" : dValue.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Splits "A=1|B=2" (each part Base64 when DecodeBase64) into a map.
	/// </summary>
	public class Spliter
	{
		private string _Text;
		private VContexts _Values = new VContexts();
		public char Separator { get; set; } = '|';
		public char Separatorb { get; set; } = '=';
		public bool DecodeBase64 { get; set; }

		public Spliter(string cText)
		{
			this._Text = cText ?? "";
		}

		public void Split()
		{
			foreach (string cPart in this._Text.Split(this.Separator))
			{
				string cPair = this.DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(cPart)) : cPart;
				int iAt = cPair.IndexOf(this.Separatorb);
				if (iAt > 0)
					this._Values[cPair.Substring(0, iAt)] = cPair.Substring(iAt + 1);
			}
		}

		public string this[string cKey]
		{
			get { return this._Values[cKey]; }
		}
	}
}

namespace Ixlelin.Framework.Security
{
	/// <summary>
	/// The sign-in stand-in: a live block (table ZZLIVE_BLOCK) names its login; nothing else is
	/// checked.
	/// </summary>
	public class XLiveManagement
	{
		private static XLiveManagement _Instance = new XLiveManagement();
		public string DbName { get; set; } = "";

		public static XLiveManagement getInstance()
		{
			return _Instance;
		}

		public VContexts this[string cLiveBlock]
		{
			get
			{
				StreamContext objTrans = new StreamContext(this.DbName);
				List<VContexts> objRows = objTrans.Select("SELECT LOGON_ID, LOGON_LANG FROM ZZLIVE_BLOCK WHERE LIVE_BLOCK = @p0", cLiveBlock);
				objTrans.Close();
				return objRows.Count > 0 ? objRows[0] : new VContexts();
			}
		}
	}

	/// <summary>
	/// Every value of the request's query string and form (the query string wins); IsPostBack is
	/// non-empty on a POST only.
	/// </summary>
	public class XStatus : VContexts
	{
		public void OnInit(HttpContext objHttpContext)
		{
			HttpRequest objRequest = objHttpContext.Request;
			foreach (string cKey in objRequest.Form.AllKeys)
				this[cKey] = objRequest.Form[cKey];
			foreach (string cKey in objRequest.QueryString.AllKeys)
				this[cKey] = objRequest.QueryString[cKey];
			this["IsPostBack"] = objRequest.HttpMethod == "POST" ? "1" : "";
		}
	}
}

namespace Ixlelin.Framework.Catelog
{
	/// <summary>
	/// The panels (tabs) of a screen; this screen has its own panel only.
	/// </summary>
	public class dbTab : BLogic
	{
		public string UID_CODE { get; set; } = "";
		public WebPanels Panels { get; private set; }

		public void Create()
		{
			this.Panels = new WebPanels();
			this.Panels.Names.Add(this.UID_CODE);
		}
	}

	/// <summary>
	/// Buttons (table ZZBTNS) of the ';'-separated button sets, of one class when BTN_CLASS_CODE
	/// is set, shown for every data status or for the one they name; when VIEW_STAGEU_CODE is set,
	/// likewise for every view stage or for the one they name.
	/// </summary>
	public class ZZBTNS : BLogic
	{
		public string BTNS_CODE { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public string BTN_CLASS_CODE { get; set; } = "";
		public string DATA_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; }
		public WebBTNS BTNS { get; private set; }

		public void Process()
		{
			this.BTNS = new WebBTNS();
			this.BTNS.AddRange(this.Trans.Select("SELECT * FROM ZZBTNS WHERE instr(';' || @p0 || ';', ';' || BTNS_CODE || ';') > 0 AND @p1 IN ('', BTN_CLASS_CODE) AND DATA_STATUS_CODE IN ('', @p2)"
				+ " AND (@p3 IS NULL OR VIEW_STAGEU_CODE IN ('', @p3)) ORDER BY ORDINAL", this.BTNS_CODE, this.BTN_CLASS_CODE, this.DATA_STATUS_CODE, this.VIEW_STAGEU_CODE));
		}
	}

	public class dbToolbar : ZZBTNS
	{
		public WebBTNS XWebBTNS
		{
			get { return this.BTNS; }
		}
	}

	/// <summary>
	/// User-defined fields of a screen (table ZZCDF), in ORDINAL order.
	/// </summary>
	public class ZZCDF : BLogic
	{
		public string UID_CODE { get; set; } = "";
		public List<VContexts> ZZCDFS { get; private set; } = new List<VContexts>();

		public void Process()
		{
			this.ZZCDFS = this.Trans.Select("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", this.UID_CODE);
		}
	}
}

namespace Ixlelin.Framework.Control
{
	/// <summary>
	/// Field dependencies of a screen; this stand-in keeps none, so Depends stays empty.
	/// </summary>
	public class XDepend : BLogic
	{
		public string UID_CODE { get; set; } = "";
		public List<VContexts> Depends { get; private set; } = new List<VContexts>();

		public void Process()
		{
		}
	}

	/// <summary>
	/// Option lists of a screen; this screen asks for none.
	/// </summary>
	public class XOption : BLogic
	{
		public string UID_CODE { get; set; } = "";
	}
}
