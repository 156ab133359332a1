/*
 * Runs a web panel for one access-right record by linking a view object (_UID02216AV), a business
 * model (_UID02216AM) and a writeable StreamContext held in base.Trans. OnInit copies the database
 * name, event arguments, view status and logon id from the view into the base class and the model.
 * Process then opens the context, gives it to the model and calls base.Process. Each On* handler
 * sends the view's entity through one model call and publishes the result's exceptions to the
 * view. It copies the result back only on success: a Verified status for retrieve, or an empty
 * exception list otherwise. Render reads values back from the view and writes its HTML.
 */
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace Ixlelin.UserPanel
{
	public class UID02216AUI : BaseAction
	{
        /// <summary>
        /// Tag passed as the source name to every ZZTrace call in this class.
        /// </summary>
        private const string ZFILE_NAME = "UID02216AC";
		private const string IXLELIN_EDITION = "MIN";
		/// <summary>
		/// One instance lives for the whole action object, so OnRetrieve and OnUserDef both fill
		/// this same object before handing it to the model.
		/// </summary>
		private XEventArgs _XEventArgs = new XEventArgs();
		private Ixlelin.UserPanel.UID02216AM _UID02216AM = new Ixlelin.UserPanel.UID02216AM();
		private WebLookup objWebLookup = new WebLookup();
		private WebOption objWebOption = new WebOption();
		private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
		private Ixlelin.Framework.ZZCaptions _Captions = new Ixlelin.Framework.ZZCaptions();
		private Ixlelin.UserPanel.UID02216AV _UID02216AV = new Ixlelin.UserPanel.UID02216AV();
		public UID02216AUI()
		{
		}
		/// <summary>
		/// cDefined_Code decides how the query is prepared. LOOKUP sends lookup data and a column
		/// name and saves both in ZZPanels. PICKUP reads the key from the event options. ACTIVETAB
		/// restores the saved panel state. Any other code, such as "NEXT" from OnDelete, goes
		/// straight to Retrieves with the entity as it is.
		/// </summary>
		public override void OnRetrieve(string cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
			UID02216AE entity = _UID02216AV.Entity;
			if (cDefined_Code == "LOOKUP")
			{
				// An empty option falls through to the else branch, which looks up by
				// ACCESS_RT_CODE alone.
				if (_UID02216AV.ZZWebOption != "")
				{
					if (_UID02216AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
					{
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02216AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02216AV.ZZWebOption;
						_UID02216AV.ZZPanels["UID02216A", "lookup"] = _UID02216AV.ZZLookup;
						_UID02216AV.ZZPanels["UID02216A", "column"] = _UID02216AV.ZZWebOption;
					}
					else
					{
						// Builds ";ZNRTCDTM.ACCESS_RT_CODE;ZNRTCDTM.ACCESS_RT_NAME01", with a
						// leading separator before each column. The panel stores the marker
						// instead of the list, so after ACTIVETAB restores it, the next LOOKUP
						// rebuilds the same list.
						string lookupColumns = "";
						lookupColumns += ";";
						lookupColumns += "ZNRTCDTM.ACCESS_RT_CODE";
						lookupColumns += ";";
						lookupColumns += "ZNRTCDTM.ACCESS_RT_NAME01";
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02216AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = lookupColumns;
						_UID02216AV.ZZPanels["UID02216A", "lookup"] = _UID02216AV.ZZLookup;
						_UID02216AV.ZZPanels["UID02216A", "column"] = "ZZLOOKUP_ANY_COLUMN";
					}
				}
				else
				{
					_XEventArgs.Data["LOOKUP_DATA"] = _UID02216AV.ZZLookup;
					_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "ACCESS_RT_CODE";
					_UID02216AV.ZZPanels["UID02216A", "lookup"] = _UID02216AV.ZZLookup;
					_UID02216AV.ZZPanels["UID02216A", "column"] = "ACCESS_RT_CODE";
				}
			}
			else if (cDefined_Code == "PICKUP")
			{
				// ZZEventOpts is split at '|' into pairs at '=' with Base64 decoding turned on,
				// and only the ACCESS_RT_CODE entry is used. That is the field name PK_DATA
				// encodes.
				Spliter spliter = new Spliter(_UID02216AV.ZZEventOpts);
				spliter.Separator = '|';
				spliter.Separatorb = '=';
				spliter.DecodeBase64 = true;
				spliter.Split();
				entity.ACCESS_RT_CODE = spliter["ACCESS_RT_CODE"];
			}
			else if (cDefined_Code == "ACTIVETAB")
			{
				// Reads back the lookup and column that the LOOKUP branch saved under "UID02216A",
				// plus the stage and key slots, so a tab switch keeps the earlier search.
				_UID02216AV.ZZLookup = _UID02216AV.ZZPanels["UID02216A", "lookup"];
				_UID02216AV.ZZWebOption = _UID02216AV.ZZPanels["UID02216A", "column"];
				_UID02216AV.ZZEventStage = _UID02216AV.ZZPanels["UID02216A", "stage"];
				this.oWebWxfPanel.VIEW_STATUS = _UID02216AV.ZZPanels.getVContexts("UID02216A", "view_status");
				entity.ACCESS_RT_CODE = _UID02216AV.ZZPanels["UID02216A", "XACCESS_RT_CODE"];
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
			// The model receives the shared event args, including UDEF_CODE set above, together
			// with the entity whose key may have just been filled.
			UID02216AE result = this._UID02216AM.Retrieves(this._XEventArgs, entity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + result.DATA_STATUS_CODE);
			foreach (LogisticException current in result.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + current.Name + " - " + current.Logistic + " - " + current.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + result.Exceptions.Count);
			ZZTrace.Debug(ZFILE_NAME, result.ACCESS_RT_CODE);
			// Both branches take the result only when its status is "Verified". Any other status
			// leaves the view's previous entity in place.
			if (cDefined_Code == "LOOKUP")
			{
				if (result.DATA_STATUS_CODE == "Verified")
				{
					_UID02216AV.Entity = result;
					_UID02216AV.ZZVIEW_STATUS_CODE = _UID02216AV.ZZEventStatus;
					_UID02216AV.ZZVIEW_STAGEU_CODE = _UID02216AV.ZZEventStage;
				}
			}
			else if (result.DATA_STATUS_CODE == "Verified")
			{
				_UID02216AV.Entity = result;
				_UID02216AV.ZZVIEW_STATUS_CODE = _UID02216AV.ZZEventStatus;
				_UID02216AV.ZZVIEW_STAGEU_CODE = _UID02216AV.ZZEventStage;
			}
			// Assigned whatever the status, so retrieve failures still reach the view.
			_UID02216AV.Exceptions = result.Exceptions;
		}
		/// <summary>
		/// Asks the model for default values for the current entity.
		/// </summary>
		public override void OnDefault()
		{
			UID02216AE result = this._UID02216AM.Default(this._UID02216AV.Entity);
			if (result.Exceptions.Count == 0)
			{
				// Commits only when the model reported no exceptions. Otherwise the transaction is
				// left uncommitted for Process to close.
				base.Trans.Commit();
				this._UID02216AV.Entity = result;
				this._UID02216AV.ZZVIEW_STATUS_CODE = this._UID02216AV.ZZEventStatus;
				this._UID02216AV.ZZVIEW_STAGEU_CODE = this._UID02216AV.ZZEventStage;
			}
			this._UID02216AV.Exceptions = result.Exceptions;
		}
		/// <summary>
		/// Same flow as OnAddNew: trace the status and each exception, then commit and take the
		/// result only if the list is empty.
		/// </summary>
		public override void OnUpdate()
		{
			UID02216AE result = this._UID02216AM.Update(this._UID02216AV.Entity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + result.DATA_STATUS_CODE);
			foreach (LogisticException current in result.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + current.Name + " - " + current.Logistic + " - " + current.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + result.Exceptions.Count);
			if (result.Exceptions.Count == 0)
			{
				base.Trans.Commit();
				this._UID02216AV.Entity = result;
				this._UID02216AV.ZZVIEW_STATUS_CODE = this._UID02216AV.ZZEventStatus;
				this._UID02216AV.ZZVIEW_STAGEU_CODE = this._UID02216AV.ZZEventStage;
			}
			this._UID02216AV.Exceptions = result.Exceptions;
		}
		public override void OnAddNew()
		{
			// The model creates the record from the entity currently held by the view.
			UID02216AE result = this._UID02216AM.AddNew(this._UID02216AV.Entity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + result.DATA_STATUS_CODE);
			foreach (LogisticException current in result.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + current.Name + " - " + current.Logistic + " - " + current.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + result.Exceptions.Count);
			if (result.Exceptions.Count == 0)
			{
				base.Trans.Commit();
				this._UID02216AV.Entity = result;
				this._UID02216AV.ZZVIEW_STATUS_CODE = this._UID02216AV.ZZEventStatus;
				this._UID02216AV.ZZVIEW_STAGEU_CODE = this._UID02216AV.ZZEventStage;
			}
			this._UID02216AV.Exceptions = result.Exceptions;
		}
		public override void OnDelete()
		{
			// On success the deleted entity is not copied back. Instead the view is reloaded
			// through OnRetrieve("NEXT").
			UID02216AE result = this._UID02216AM.Delete(this._UID02216AV.Entity);
			if (result.Exceptions.Count == 0)
			{
				base.Trans.Commit();
				this.OnRetrieve("NEXT");
				this._UID02216AV.ZZVIEW_STATUS_CODE = this._UID02216AV.ZZEventStatus;
				this._UID02216AV.ZZVIEW_STAGEU_CODE = this._UID02216AV.ZZEventStage;
			}
			this._UID02216AV.Exceptions = result.Exceptions;
		}
		/// <summary>
		/// Fills the shared event args with the action, the defined code, the current view status
		/// and a fixed sender name before calling the model. Unlike the other write handlers, it
		/// does not commit.
		/// </summary>
		public override void OnUserDef(string cAction_Code, string cDefined_Code)
		{
			this._XEventArgs.UDEF_CODE = cDefined_Code;
			this._XEventArgs.Events = cAction_Code;
			this._XEventArgs.STATUS_CODE = this._UID02216AV.ZZVIEW_STATUS_CODE;
			this._XEventArgs.Sender = "UID02216A";
			UID02216AE result = this._UID02216AM.UserDefine(this._XEventArgs, this._UID02216AV.Entity);
			if (result.Exceptions.Count == 0)
			{
				this._UID02216AV.Entity = result;
				this._UID02216AV.ZZVIEW_STATUS_CODE = this._UID02216AV.ZZEventStatus;
				this._UID02216AV.ZZVIEW_STAGEU_CODE = this._UID02216AV.ZZEventStage;
				ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
			}
			this._UID02216AV.Exceptions = result.Exceptions;
		}
		/// <summary>
		/// Order matters here. The context must exist before the model receives it, and Initialize
		/// runs before base.Process.
		/// </summary>
		public override void Process()
		{
			try
			{
                base.Trans = new StreamContext(base.DbName);
				base.Trans.Writeable = true;
				// The model shares this same context, so its work is covered by the Commit and
				// RollBack calls made here.
				this._UID02216AM.Trans = base.Trans;
				this._UID02216AM.ZZLiveBlock = this._UID02216AV.ZZLiveBlock;
				this._UID02216AM.Initialize();
				base.Process();
                Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "Process");
			}
			catch (LogisticException logisticException)
			{
				// Only LogisticException is added to the view's list. Other exceptions are traced
				// but are not shown in the view.
				this._UID02216AV.Exceptions.Add(logisticException);
				ZZTrace.Error(ZFILE_NAME, logisticException);
				// A failed rollback is traced, so the original error handling still finishes.
				try
				{
					base.Trans.RollBack();
				}
				catch (Exception rollbackException)
				{
					ZZTrace.Error(ZFILE_NAME, rollbackException);
				}
			}
			catch (Exception exception)
			{
				ZZTrace.Error(ZFILE_NAME, exception);
				try
				{
					base.Trans.RollBack();
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				// Runs on every path, including after a commit, so each request closes its
				// context.
				base.Trans.Close();
				ZZTrace.Debug(ZFILE_NAME, "Finally");
			}
		}
		/// <summary>
		/// The view's OnInit must run first, because the lines after it read DbName, event args,
		/// status and logon id from the view. setValue runs last.
		/// </summary>
		public override void OnInit(HttpContext objHttpContext)
		{
			this._UID02216AV.OnInit(objHttpContext);
			base.DbName = this._UID02216AV.DbName;
			base.ZZEventArgs = this._UID02216AV.ZZEventArgs;
			base.ZZVIEW_STATUS_CODE = this._UID02216AV.ZZVIEW_STATUS_CODE;
			this._UID02216AM.ZZLOGON_ID = this._UID02216AV.ZZLOGON_ID;
			this._UID02216AV.setValue();
		}
		public override void Render(HtmlTextWriter objTextWriter)
		{
			// getValue runs before the view renders.
			this._UID02216AV.getValue();
			this._UID02216AV.Render(objTextWriter);
		}
	}
	/// <summary>
	/// Record for one row of ZNRTCDTM, plus status, audit and security fields that the UI and model
	/// pass around.
	/// </summary>
	public class UID02216AE : EntityObject
	{
		private string _ACCESS_RT_CODE = "";
		private string _ACCESS_RT_NAME01 = "";
		/// <summary>
		/// Maps this property to column ACCESS_RT_CODE of table ZNRTCDTM.
		/// </summary>
		[AttributeMapping(TableName = "ZNRTCDTM", ColumnName = "ACCESS_RT_CODE")]
		public string ACCESS_RT_CODE
		{
			get
			{
				return this._ACCESS_RT_CODE;
			}
			set
			{
				this._ACCESS_RT_CODE = value;
			}
		}
		[AttributeMapping(TableName = "ZNRTCDTM", ColumnName = "ACCESS_RT_NAME01")]
		public string ACCESS_RT_NAME01
		{
			get
			{
				return this._ACCESS_RT_NAME01;
			}
			set
			{
				this._ACCESS_RT_NAME01 = value;
			}
		}
		/// <summary>
		/// Starts empty. The UI handlers treat Count == 0 as success for default, update, add,
		/// delete and user actions.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();
		private string _DATA_ATVT_CODE = "";
		/// <summary>
		/// Starts as "Unproven", so a retrieve result is copied to the view only after the model
		/// sets "Verified".
		/// </summary>
		private string _DATA_STATUS_CODE = "Unproven";
		private string _ATVT_CODE = "";
		private string _P_DATA = "";
		private Wxf _Wxf = new Wxf();
		private string _USECURITY_CODE1 = "";
		private string _USECURITY_CODE2 = "";
		private string _USECURITY_CODE3 = "";
		private string _USECURITY_CODE4 = "";
		private string _USECURITY_CODE5 = "";
		private string _USECURITY_CODE6 = "";
		private int _USECURITY_RIGHT = 50;
		private string _UZADD_DATE = "";
		private string _UZADD_USER = "";
		private string _UZCHG_DATE = "";
		private string _UZCHG_USER = "";
		public string DATA_STATUS_CODE
		{
			get
			{
				return this._DATA_STATUS_CODE;
			}
			set
			{
				this._DATA_STATUS_CODE = value;
			}
		}
		public string DATA_ATVT_CODE
		{
			get
			{
				return this._DATA_ATVT_CODE;
			}
			set
			{
				this._DATA_ATVT_CODE = value;
			}
		}
		public string ATVT_CODE
		{
			get
			{
				return this._ATVT_CODE;
			}
			set
			{
				this._ATVT_CODE = value;
			}
		}
		public string P_DATA
		{
			get
			{
				return this._P_DATA;
			}
			set
			{
				this._P_DATA = value;
			}
		}
		public Wxf Wxf
		{
			get
			{
				return this._Wxf;
			}
			set
			{
				this._Wxf = value;
			}
		}
		/// <summary>
		/// Read-only key token. For example, code "A1" yields the Base64 form of
		/// "ACCESS_RT_CODE=A1", and an empty code still encodes the "ACCESS_RT_CODE=" prefix.
		/// </summary>
		public string PK_DATA
		{
			get
			{
				return ZZGeneral.Base64Encoder("ACCESS_RT_CODE=" + this.ACCESS_RT_CODE);
			}
		}
		public string USECURITY_CODE1
		{
			get
			{
				return this._USECURITY_CODE1;
			}
			set
			{
				this._USECURITY_CODE1 = value;
			}
		}
		public string USECURITY_CODE2
		{
			get
			{
				return this._USECURITY_CODE2;
			}
			set
			{
				this._USECURITY_CODE2 = value;
			}
		}
		public string USECURITY_CODE3
		{
			get
			{
				return this._USECURITY_CODE3;
			}
			set
			{
				this._USECURITY_CODE3 = value;
			}
		}
		public string USECURITY_CODE4
		{
			get
			{
				return this._USECURITY_CODE4;
			}
			set
			{
				this._USECURITY_CODE4 = value;
			}
		}
		public string USECURITY_CODE5
		{
			get
			{
				return this._USECURITY_CODE5;
			}
			set
			{
				this._USECURITY_CODE5 = value;
			}
		}
		public string USECURITY_CODE6
		{
			get
			{
				return this._USECURITY_CODE6;
			}
			set
			{
				this._USECURITY_CODE6 = value;
			}
		}
		public int USECURITY_RIGHT
		{
			get
			{
				return this._USECURITY_RIGHT;
			}
			set
			{
				this._USECURITY_RIGHT = value;
			}
		}
		public string UZADD_DATE
		{
			get
			{
				return this._UZADD_DATE;
			}
			set
			{
				this._UZADD_DATE = value;
			}
		}
		public string UZADD_USER
		{
			get
			{
				return this._UZADD_USER;
			}
			set
			{
				this._UZADD_USER = value;
			}
		}
		public string UZCHG_DATE
		{
			get
			{
				return this._UZCHG_DATE;
			}
			set
			{
				this._UZCHG_DATE = value;
			}
		}
		public string UZCHG_USER
		{
			get
			{
				return this._UZCHG_USER;
			}
			set
			{
				this._UZCHG_USER = value;
			}
		}
		public UID02216AE()
		{
		}
	}
}
