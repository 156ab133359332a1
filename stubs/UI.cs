// Stand-in for the missing in-house framework: Ixlelin.Framework.UI, written from its callers.
// It writes plain HTML: one form whose submit buttons carry their event and the status to move to
// in the query string of their formaction, so no JavaScript is needed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Security;

namespace Ixlelin.Framework.UI
{
	internal static class XHtml
	{
		internal static string Encode(string cText)
		{
			return HttpUtility.HtmlEncode(cText);
		}

		internal static string Input(string cType, string cName, string cValue, string cAttributes)
		{
			return "<input type=\"" + cType + "\" name=\"" + Encode(cName) + "\" value=\"" + Encode(cValue) + "\"" + cAttributes + ">";
		}

		internal static string Button(string cId, string cCaption, string cEventArgs, string cStatus, string cStage, string cMore)
		{
			return "<button type=\"submit\" id=\"" + Encode(cId) + "\" formaction=\"?" + Encode("ZZEventArgs=" + HttpUtility.UrlEncode(cEventArgs)
				+ "&ZZEventStatus=" + HttpUtility.UrlEncode(cStatus) + "&ZZEventStage=" + HttpUtility.UrlEncode(cStage) + cMore) + "\">" + Encode(cCaption) + "</button>";
		}
	}

	/// <summary>
	/// A control of the form, posted under its Name: editable when its STATUS_CODE list holds
	/// the view status, a hidden input when it is HIDDEN, else read-only.
	/// </summary>
	public class AComponent
	{
		protected string InputType = "text";
		public string Name { get; set; } = "";
		public string Caption { get; set; } = "";
		public string Text { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string OnBlurEvents { get; set; } = "";
		public int Length { get; set; }
		public int Height { get; set; }
		public int Decimal_Point { get; set; }
		public int COLSPAN { get; set; }
		public int ROWSPAN { get; set; }
		public int Index { get; set; }
		public bool Compulsory { get; set; }
		public bool NEW_LINE { get; set; }
		public bool NEW_CELL { get; set; }
		public bool LINE_REVEAL { get; set; }

		internal void Render(HtmlTextWriter objWriter, string cVIEW_STATUS_CODE)
		{
			if (this.STATUS_CODE == "HIDDEN")
				objWriter.Write(XHtml.Input("hidden", this.Name, this.Text, ""));
			else
				objWriter.Write("<th>" + XHtml.Encode(this.Caption) + "</th><td>" + this.Field(Array.IndexOf(this.STATUS_CODE.Split(','), cVIEW_STATUS_CODE) >= 0) + "</td>");
		}

		protected virtual string Field(bool bEdit)
		{
			return XHtml.Input(this.InputType, this.Name, this.Text, (this.Length > 0 ? " maxlength=\"" + this.Length + "\"" : "")
				+ (bEdit ? (this.Compulsory ? " required" : "") : " readonly"));
		}
	}

	public class WebTextBox : AComponent
	{
	}

	public class WebDateBox : AComponent
	{
		public WebDateBox()
		{
			this.InputType = "date";
		}
	}

	public class WebFloatBox : AComponent
	{
		public WebFloatBox()
		{
			this.InputType = "number";
		}

		protected override string Field(bool bEdit)
		{
			return base.Field(bEdit).Replace(">", " step=\"" + Math.Pow(10, -this.Decimal_Point).ToString(CultureInfo.InvariantCulture) + "\">");
		}
	}

	public class WebCheckBox : AComponent
	{
		protected override string Field(bool bEdit)
		{
			return XHtml.Input("checkbox", this.Name, "1", (this.Text == "1" ? " checked" : "") + (bEdit ? "" : " disabled"));
		}
	}

	public class WebCaption : AComponent
	{
		protected override string Field(bool bEdit)
		{
			return "<span id=\"" + XHtml.Encode(this.Name) + "\">" + XHtml.Encode(this.Text) + "</span>";
		}
	}

	public class WebHideBox : AComponent
	{
	}

	/// <summary>
	/// The form: its controls in Index order, then the ones added by AuthObject.
	/// </summary>
	public class XForm
	{
		private List<AComponent> _Objects = new List<AComponent>();
		private List<AComponent> _AuthObjects = new List<AComponent>();
		public string UID_CODE { get; set; } = "";
		public string DbName { get; set; } = "";

		internal IEnumerable<AComponent> Objects
		{
			get { return this._Objects.OrderBy(x => x.Index).Concat(this._AuthObjects); }
		}

		public void AddObject(AComponent objComponent)
		{
			this._Objects.Add(objComponent);
		}

		public void AuthObject(AComponent objComponent)
		{
			this._AuthObjects.Add(objComponent);
		}

		public void AddXDepend(List<VContexts> objDepends)
		{
		}

		internal void Render(HtmlTextWriter objWriter, string cVIEW_STATUS_CODE)
		{
			foreach (AComponent objComponent in this.Objects.Where(x => x.STATUS_CODE == "HIDDEN"))
				objComponent.Render(objWriter, cVIEW_STATUS_CODE);
			objWriter.Write("<table class=\"form\"><tr>");
			bool bFirst = true;
			foreach (AComponent objComponent in this.Objects.Where(x => x.STATUS_CODE != "HIDDEN"))
			{
				if (objComponent.NEW_LINE && !bFirst)
					objWriter.Write("</tr><tr>");
				bFirst = false;
				objComponent.Render(objWriter, cVIEW_STATUS_CODE);
			}
			objWriter.Write("</tr></table>");
		}
	}

	/// <summary>
	/// The lookup column: a select, or a hidden input when its status is HIDDEN; the first option
	/// is taken while Text is empty.
	/// </summary>
	public class WebOption
	{
		private List<string[]> _Options = new List<string[]>();
		public string Name { get; set; } = "";
		public string Text { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";

		public void Add(string cValue, string cCaption)
		{
			this._Options.Add(new string[] { cValue, cCaption });
		}

		internal void Render(HtmlTextWriter objWriter)
		{
			string cValue = this.Text != "" || this._Options.Count == 0 ? this.Text : this._Options[0][0];
			if (this.STATUS_CODE == "HIDDEN")
			{
				objWriter.Write(XHtml.Input("hidden", this.Name, cValue, ""));
				return;
			}
			objWriter.Write("<select name=\"" + XHtml.Encode(this.Name) + "\">");
			foreach (string[] cOption in this._Options)
				objWriter.Write("<option value=\"" + XHtml.Encode(cOption[0]) + "\"" + (cOption[0] == cValue ? " selected" : "") + ">" + XHtml.Encode(cOption[1]) + "</option>");
			objWriter.Write("</select>");
		}
	}

	public class WebLookup
	{
		public string Name { get; set; } = "Txt_Quick_Lookup";
		public string Text { get; set; } = "";
		public string UGET_CODE { get; set; } = "";
		public string DbName { get; set; } = "";
		public StreamContext Trans { get; set; }
		public WebOption XWebOption { get; set; }

		internal void Render(HtmlTextWriter objWriter)
		{
			objWriter.Write("<div class=\"lookup\">");
			if (this.XWebOption != null)
				this.XWebOption.Render(objWriter);
			objWriter.Write(XHtml.Input("text", this.Name, this.Text, "") + XHtml.Button("LOOKUP", "検索", "RETRIEVE:LOOKUP", "VIEW", "", "") + "</div>");
		}
	}

	/// <summary>
	/// Values kept per panel; the window carries the string values in hidden fields from one
	/// request to the next.
	/// </summary>
	public class WebPanels
	{
		internal List<string> Names = new List<string>();
		internal VContexts Values = new VContexts();
		private Dictionary<string, VContexts> _Contexts = new Dictionary<string, VContexts>();

		public string this[string cPanel, string cKey]
		{
			get { return this.Values[cPanel + ":" + cKey]; }
			set { this.Values[cPanel + ":" + cKey] = value; }
		}

		public VContexts getVContexts(string cPanel, string cKey)
		{
			VContexts objValue;
			return this._Contexts.TryGetValue(cPanel + ":" + cKey, out objValue) ? objValue : new VContexts();
		}

		public void setValue(string cPanel, string cKey, VContexts objValue)
		{
			this._Contexts[cPanel + ":" + cKey] = objValue;
		}
	}

	public class WebBTNS : List<VContexts>
	{
	}

	/// <summary>
	/// The result grid: the rows of a query for a login with the screen's ACCESS right, filtered
	/// by the lookup, PageSize a page (by default the page of the current row), each with a pick
	/// button that posts RETRIEVE:PICKUP and its key token.
	/// </summary>
	public class WebCellsPanel
	{
		private string _LiveBlock = "";
		private int _Page;
		private Wxf _Wxf = new Wxf();
		private List<string[]> _Where = new List<string[]>();
		public string ZZMUKI_EDITION { get; set; } = "";
		public string Name { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public string USQL_CODE { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string DbName { get; set; } = "";
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";
		public string ZZEventArgs { get; set; } = "";
		public string Pointer_Value { get; set; } = "";
		public bool IsRender { get; set; }
		public bool WxfLook_Up { get; set; }
		public int PageSize { get; set; } = 15;
		public StreamContext Trans { get; set; }

		public VContexts VIEW_STATUS
		{
			get { VContexts objStatus = new VContexts(); objStatus["PAGE"] = this._Page.ToString(); return objStatus; }
			set { this._Page = value.getInteger("PAGE"); }
		}

		public void OnInit(HttpContext objHttpContext)
		{
			XStatus objStatus = new XStatus();
			objStatus.OnInit(objHttpContext);
			this._LiveBlock = objStatus["ZZLiveBlock"];
			this._Page = objStatus.getInteger(this.Name + "_PAGE");
		}

		public void AddXWhereClause(string cTYPE_CODE, string cColumns, string cValue)
		{
			this._Where.Add(new string[] { cTYPE_CODE, cColumns, cValue });
		}

		public void Process()
		{
			try
			{
				ZZDocsPermission objPermission = new ZZDocsPermission();
				objPermission.Trans = this.Trans;
				if (!objPermission.AccessRight(this.UID_CODE, XLiveManagement.getInstance()[this._LiveBlock].getValue("LOGON_ID"), "ACCESS"))
					return;
				ZZSQLStatement objStatement = new ZZSQLStatement();
				objStatement.Trans = this.Trans;
				objStatement.Process(this.USQL_CODE);
				ZZQLite objQLite = objStatement.oZZQLite;
				foreach (string[] cWhere in this._Where)
					objQLite.AddXWhereClause(cWhere[0], cWhere[1], cWhere[2]);
				objQLite.Make();
				QueryRows objRows = new QueryRows(this.Trans);
				objRows.CommandText = objQLite.SQLStatement;
				objRows.Open();
				this._Wxf.XDeclareStart();
				objQLite.AttributeMappings.ForEach(this._Wxf.XDeclare);
				List<bool> objIsKey = objQLite.AttributeMappings.ConvertAll(x => this.Trans.KeyColumns(x.TableName).Contains(x.ColumnName));
				for (; !objRows.EOF; objRows.MoveNext())
				{
					List<string> objKey = new List<string>();
					this._Wxf.AddNew();
					for (int i = 0; i < objQLite.AttributeMappings.Count; i++)
					{
						AttributeMapping objMapping = objQLite.AttributeMappings[i];
						this._Wxf[objMapping.Name] = objRows[i];
						if (objIsKey[i])
							objKey.Add(ZZGeneral.Base64Encoder(objMapping.ColumnName + "=" + objRows[i]));
					}
					this._Wxf.PK_DATA = string.Join("|", objKey);
					this._Wxf.Update();
				}
				objRows.Close();
			}
			catch (LogisticException objException)
			{
				ZZTrace.Error("WebCellsPanel", objException);
			}
		}

		internal void Render(HtmlTextWriter objWriter, ZZCaptions objCaptions)
		{
			if (!this.IsRender)
				return;
			List<VContexts> objRows = this._Wxf.Rows;
			int iCurrent = objRows.FindIndex(x => x["PK_DATA"] == this.Pointer_Value);
			int iPages = Math.Max(1, (objRows.Count + this.PageSize - 1) / this.PageSize);
			int iPage = this._Page > 0 ? Math.Min(this._Page, iPages) : iCurrent / this.PageSize + 1;
			objWriter.Write("<table class=\"grid\"><tr><th></th>");
			foreach (AttributeMapping objMapping in this._Wxf.Columns)
				objWriter.Write("<th>" + XHtml.Encode(objCaptions.Caption(this.UID_CODE, "lbl_" + objMapping.ColumnName)) + "</th>");
			for (int i = (iPage - 1) * this.PageSize; i < Math.Min(objRows.Count, iPage * this.PageSize); i++)
			{
				objWriter.Write(i == iCurrent ? "</tr><tr class=\"current\"><td>▶" : "</tr><tr><td>");
				if (this.WxfLook_Up)
					objWriter.Write(XHtml.Button("PICK_" + i, "選択", "RETRIEVE:PICKUP", "VIEW", "", "&ZZEventOpts=" + HttpUtility.UrlEncode(objRows[i]["PK_DATA"])));
				foreach (AttributeMapping objMapping in this._Wxf.Columns)
					objWriter.Write("</td><td>" + XHtml.Encode(objRows[i][objMapping.Name]));
				objWriter.Write("</td>");
			}
			objWriter.Write("</tr></table><div class=\"pages\">");
			for (int i = 1; i <= iPages; i++)
				objWriter.Write(XHtml.Button(this.Name + "_PAGE_" + i, i.ToString(), "RETRIEVE:", "VIEW", "", "&" + this.Name + "_PAGE=" + i));
			objWriter.Write("</div>");
		}
	}

	/// <summary>
	/// The page: the status values it carries and the panel values as hidden fields, the panel
	/// tabs, the toolbar, the lookup, the messages, the forms and the grids.
	/// </summary>
	public class Window
	{
		private WebPanels _Panels = new WebPanels();
		private WebLookup _Lookup;
		private WebBTNS _ToolBar = new WebBTNS();
		private List<XForm> _Forms = new List<XForm>();
		private List<WebCellsPanel> _WxfPanels = new List<WebCellsPanel>();
		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; } = "";
		public string LOGON_LANG { get; set; } = "";
		public string DbName { get; set; } = "";
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public string Template { get; set; } = "";
		public XStatus WindowsStatus { get; set; } = new XStatus();
		public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();

		public void AddPanels(WebPanels objPanels)
		{
			this._Panels = objPanels;
		}

		public void AddLookUp(WebLookup objLookup)
		{
			this._Lookup = objLookup;
		}

		public void AddWebForm(XForm objForm)
		{
			this._Forms.Add(objForm);
		}

		public void AddWxfPanel(WebCellsPanel objPanel)
		{
			this._WxfPanels.Add(objPanel);
		}

		public void AddToolBar(WebBTNS objButtons)
		{
			this._ToolBar = objButtons;
		}

		/// <summary>
		/// Puts the posted values into the forms' controls, the lookup box, its option box and
		/// the panels.
		/// </summary>
		public void OnInit(HttpContext objHttpContext)
		{
			XStatus objStatus = new XStatus();
			objStatus.OnInit(objHttpContext);
			foreach (AComponent objComponent in this._Forms.SelectMany(x => x.Objects))
				if (objStatus.ContainsKey(objComponent.Name))
					objComponent.Text = objStatus[objComponent.Name];
			if (this._Lookup != null && objStatus.ContainsKey(this._Lookup.Name))
				this._Lookup.Text = objStatus[this._Lookup.Name];
			if (this._Lookup != null && this._Lookup.XWebOption != null && objStatus.ContainsKey(this._Lookup.XWebOption.Name))
				this._Lookup.XWebOption.Text = objStatus[this._Lookup.XWebOption.Name];
			foreach (string cKey in objStatus.Keys)
				if (cKey.StartsWith("ZZPanels:"))
					this._Panels.Values[cKey.Substring(9)] = objStatus[cKey];
		}

		public void Render(HtmlTextWriter objWriter)
		{
			ZZCaptions objCaptions = new ZZCaptions();
			objCaptions.DbName = this.DbName;
			objCaptions.LoadCaption();
			objWriter.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + XHtml.Encode(this.UID_CODE)
				+ "</title><style>.current{background:#ffc}</style></head><body><form method=\"post\" action=\"?\">");
			foreach (string cName in new string[] { "ZZLiveBlock", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE" })
				objWriter.Write(XHtml.Input("hidden", cName, this.WindowsStatus[cName], ""));
			foreach (KeyValuePair<string, string> objValue in this._Panels.Values)
				objWriter.Write(XHtml.Input("hidden", "ZZPanels:" + objValue.Key, objValue.Value, ""));
			objWriter.Write("<div class=\"tabs\">");
			foreach (string cPanel in this._Panels.Names)
				objWriter.Write(XHtml.Button("TAB_" + cPanel, cPanel, "RETRIEVE:ACTIVETAB", "VIEW", "", ""));
			objWriter.Write("</div><div class=\"toolbar\">");
			foreach (VContexts objButton in this._ToolBar)
				objWriter.Write(XHtml.Button(objButton["BTN_CODE"], objButton["CAPTION"], objButton["EVENT_ARGS"], objButton["EVENT_STATUS"], objButton["EVENT_STAGE"], ""));
			objWriter.Write("</div>");
			if (this._Lookup != null)
				this._Lookup.Render(objWriter);
			objWriter.Write("<ul class=\"messages\">");
			foreach (LogisticException objException in this.Exceptions)
				objWriter.Write("<li>" + XHtml.Encode(objException.Name + ": " + objCaptions.Caption(this.UID_CODE, objException.Logistic) + " " + objException.Refx) + "</li>");
			objWriter.Write("</ul>");
			foreach (XForm objForm in this._Forms)
				objForm.Render(objWriter, this.VIEW_STATUS_CODE);
			foreach (WebCellsPanel objPanel in this._WxfPanels)
				objPanel.Render(objWriter, objCaptions);
			objWriter.Write("</form></body></html>");
		}
	}
}
