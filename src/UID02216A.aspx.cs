/*
 * Builds and renders one server-side screen for records keyed by ACCESS_RT_CODE with a name field,
 * made of a header panel, a lookup box, an entry form and a paged grid. OnInit reads request state
 * from the HTTP context, opens a StreamContext shared by every helper, and assembles the window.
 * Render then adds the toolbar, applies any lookup filter to the grid and writes the HTML.
 * setValue and getValue copy values between the form controls and the UID02216AE entity.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Ixlelin.Framework;

using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Security;
using Ixlelin.Framework.Catelog;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Control;
using Dot.StreamObject;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Holds every control and helper for the screen between OnInit and Render, so one instance is
	/// meant to serve a single request.
	/// </summary>
	public class UID02216AV
	{
		#region VIEW_INIT_OBJECT(DECLARDE) 参照ボタンのオブジェクト
		//Txt_Quick_Field ロックアップ用インプットボックス
        private WebOption _WebOption = new WebOption();
        private WebLookup _WebLookup = new WebLookup();
        /// <summary>
        /// ZZLookup is the text typed into the lookup box and ZZWebOption is the column chosen in
        /// the option list; Render turns the two into a grid filter only when both are non-empty.
        /// </summary>
        public string ZZLookup { get { return _WebLookup.Text; } set { _WebLookup.Text = value; } }
        public string ZZWebOption { get{ return _WebOption.Text; } set{ _WebOption.Text = value; } }


		/// <summary>
		/// Replaced in OnInit by the panels built from the database, so whatever is assigned here
		/// before OnInit is discarded.
		/// </summary>
		private WebPanels objWebPanels = new WebPanels();
        public WebPanels ZZPanels { get { return objWebPanels; } set { objWebPanels = value; } }

        private XEventArgs objXEventArgs = new XEventArgs();

        private string _DbName = "";
        public string DbName { get { return _DbName; } set { _DbName = value; } }

        //LoginID ログインＩＤ
        public string ZZLiveBlock { get { return _ZZLiveBlock; } set { _ZZLiveBlock = value; } }
        public string ZZLOGON_ID { get { return this._ZZLOGON_ID; } set { _ZZLOGON_ID = value; } }

        //ZZEventOpts コマンドラインオプション
        public string ZZEventOpts { get { return this._ZZEventOpts; } set { _ZZEventOpts = value; } }

        //VIEW_STATUS_CODE 表示ステータス
        public string ZZVIEW_STATUS_CODE { get { return this._ZZVIEW_STATUS_CODE; } set { _ZZVIEW_STATUS_CODE = value; } }

        //VIEW_STAGEU_CODE 表示ステージ
        public string ZZVIEW_STAGEU_CODE { get { return this._ZZVIEW_STAGEU_CODE; } set { _ZZVIEW_STAGEU_CODE = value; } }

        //ZZEventStatus
        public string ZZEventStatus { get { return this._ZZEventStatus; } set { _ZZEventStatus = value; } }
        //ZZEventStage
        public string ZZEventStage { get { return this._ZZEventStage; } set { _ZZEventStage = value; } }


        //eventbody
        public string ZZEventArgs { get { return this._ZZEventArgs; } set { _ZZEventArgs = value; } }


        private string _ATVT_CODE = "";
        public string ATVT_CODE { get { return _ATVT_CODE; } set { _ATVT_CODE = value; } }
        public string DATA_STATUS_CODE { get { return _DATA_STATUS_CODE; } set { _DATA_STATUS_CODE = value; } }

        //LoginID ログイン言語
        public string LOGON_LANG { get { return this._LOGON_LANG; } set { _LOGON_LANG = value; } }
        /// <summary>
        /// Handed to the window in Render, so exceptions added to this list before Render are
        /// passed to the rendered page.
        /// </summary>
        public List<Dot.StreamObject.LogisticException> Exceptions = new List<Dot.StreamObject.LogisticException>();


        private const string ZFILE_NAME = "UID02216AV";
        private const string IXLELIN_EDITION = "MIN";


        private XStatus _STATUS_DATA = new XStatus();
        private ZZCaptions _Captions = new ZZCaptions();
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();

        private string _ZZLiveBlock = "";
        private string _ZZLOGON_ID = "";

        private string _ZZEventOpts = "";

        private string _ZZVIEW_STATUS_CODE = "";
        private string _ZZVIEW_STAGEU_CODE = "";

        private string _ZZEventStatus = "";
        private string _ZZEventStage = "";
        private string _ZZEventArgs = "";

        private XConvert _Convert = new XConvert();

        #endregion

		#region 宣言
		/// <summary>
		/// Screen identifier shared by the captions, panels, form, toolbar and grid lookups; OnInit
		/// sets it again to the same value.
		/// </summary>
		private String UID_CODE = "UID02216A";
		private Ixlelin.Framework.UI.XForm oXForm;
		private UID02216AE _UID02216AEntity = new UID02216AE();
		/// <summary>
		/// Stays null until OnInit creates it, and the same instance is then shared by the window,
		/// converter, permission check, lookup, form helpers, toolbar and grid.
		/// </summary>
		private			StreamContext	Trans;		//トランザクション
		private WebCellsPanel _WebCellsPanel = new WebCellsPanel();
		Window oWindow = new Window();
		/// <summary>
		/// Starts as "NONE"; the toolbar in Render reads the entity's own DATA_STATUS_CODE, not
		/// this field.
		/// </summary>
		private String _DATA_STATUS_CODE = "NONE";
		private String _LOGON_LANG = "";
		private WebBTNS objWebBTNS = new WebBTNS();


        private Ixlelin.Framework.UI.WebTextBox objZNRTCDTM_ACCESS_RT_CODE = new Ixlelin.Framework.UI.WebTextBox();
        
        private Ixlelin.Framework.UI.WebTextBox objZNRTCDTM_ACCESS_RT_NAME01 = new Ixlelin.Framework.UI.WebTextBox();
        
        private Ixlelin.Framework.UI.WebCaption objZNRTCDTM_USECURITY_CODE1 = new Ixlelin.Framework.UI.WebCaption();
        
        private Ixlelin.Framework.UI.WebCaption objZNRTCDTM_USECURITY_CODE2 = new Ixlelin.Framework.UI.WebCaption();
        
        private Ixlelin.Framework.UI.WebCaption objZNRTCDTM_USECURITY_CODE3 = new Ixlelin.Framework.UI.WebCaption();
        
        private Ixlelin.Framework.UI.WebCaption objZNRTCDTM_USECURITY_CODE4 = new Ixlelin.Framework.UI.WebCaption();
        
        private Ixlelin.Framework.UI.WebCaption objZNRTCDTM_USECURITY_CODE5 = new Ixlelin.Framework.UI.WebCaption();
        
        private Ixlelin.Framework.UI.WebCaption objZNRTCDTM_USECURITY_CODE6 = new Ixlelin.Framework.UI.WebCaption();
        
        private Ixlelin.Framework.UI.WebCaption objZNRTCDTM_UZADD_DATE = new Ixlelin.Framework.UI.WebCaption();
        
        private Ixlelin.Framework.UI.WebCaption objZNRTCDTM_UZADD_USER = new Ixlelin.Framework.UI.WebCaption();
        
        private Ixlelin.Framework.UI.WebCaption objZNRTCDTM_UZCHG_DATE = new Ixlelin.Framework.UI.WebCaption();
        
        private Ixlelin.Framework.UI.WebCaption objZNRTCDTM_UZCHG_USER = new Ixlelin.Framework.UI.WebCaption();
        
        private Ixlelin.Framework.UI.WebCaption objZNRTCDTM_USECURITY_RIGHT = new Ixlelin.Framework.UI.WebCaption();
        
        private Ixlelin.Framework.UI.WebCaption objZNRTCDTM_USTAGE_CODE = new Ixlelin.Framework.UI.WebCaption();
        
        private Ixlelin.Framework.UI.WebHideBox objDATA_VFS_UXDIR_CODE = new Ixlelin.Framework.UI.WebHideBox();
        
        private Ixlelin.Framework.UI.WebCaption objZNRTCDTM_XUID_CODE = new Ixlelin.Framework.UI.WebCaption();
        
		/// <summary>
		/// Collects each user-defined field control built in OnInit, in the order the definitions
		/// are returned, alongside its place in the form.
		/// </summary>
		private List<AComponent> _ZZCDFComponents = new List<AComponent>();
		#endregion
		
		/// <summary>
		/// 初期化
		/// </summary>
		public void OnInit(System.Web.HttpContext objHttpContext)
		{
			UID_CODE = "UID02216A";
			// The database name is resolved first because the StreamContext, live-session lookup,
			// captions, lookup box and grid all take it.
			DbName = ZZGeneral.DbName();

			// Status data must be initialised from the HTTP context before any key is read or
			// written; the screen and query codes are then stored so later steps and the rendered
			// window see them.
			this._STATUS_DATA.OnInit(objHttpContext);
			this._STATUS_DATA["ZZXUID_CODE"] = this.UID_CODE;
			this._STATUS_DATA["ZZUSQL_CODE"] = "QID02216A";

			//ZZEventOpts コマンドラインオプション
			ZZEventOpts = this._STATUS_DATA["ZZEventOpts"];
			ZZLiveBlock = this._STATUS_DATA["ZZLiveBlock"];
			this.LOGON_LANG = this._STATUS_DATA["LOGON_LANG"];

			// Each of these values comes from the status data with no default, so a key that is
			// absent leaves whatever value the status object returns for it.
			this.ZZEventStatus = this._STATUS_DATA["ZZEventStatus"];
			this.ZZEventStage = this._STATUS_DATA["ZZEventStage"];
			this.ZZEventArgs = this._STATUS_DATA["ZZEventArgs"];

			ZZVIEW_STATUS_CODE = this._STATUS_DATA["ZZVIEW_STATUS_CODE"];
			this.ZZVIEW_STAGEU_CODE = this._STATUS_DATA["ZZVIEW_STAGEU_CODE"];


			// Only created after DbName is known; every later step that sets a Trans property
			// depends on this instance.
			Trans = new StreamContext(DbName);
			Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...---" + this.ZZLiveBlock);
			XLiveManagement liveManagement = XLiveManagement.getInstance();
			liveManagement.DbName = this.DbName;
			// The logon ID always comes from the live session named by ZZLiveBlock, while the
			// language is taken from the status data first and from the live session only when the
			// status value is an empty string.
			this.ZZLOGON_ID = liveManagement[ZZLiveBlock].getValue("LOGON_ID");
			if(this.LOGON_LANG == "")
				this.LOGON_LANG = liveManagement[ZZLiveBlock].getValue("LOGON_LANG");

			_Convert.ZZLiveBlock = ZZLiveBlock;
			_Convert.Trans = Trans;

			// A fresh caption object replaces the one built at field initialisation, so the DbName
			// must be set on it before LoadCaption runs further down.
			_Captions = new ZZCaptions();
			_Captions.DbName = DbName;

			_DocsPermission.Trans = Trans;

			#region DB→WEB (XSteps,XPanels)

			// Builds the header panels for this screen from the database; they must exist before
			// the window receives them just below.
			dbTab tab = new dbTab();
			tab.UID_CODE =  UID_CODE;
			tab.Trans = Trans;
			tab.Create();
			objWebPanels = tab.Panels;

			#endregion

			#region 出力ウィンドウの設定
			oWindow.AddPanels(objWebPanels);

			oWindow.Trans = Trans;
			oWindow.ZZLiveBlock = ZZLiveBlock;
			oWindow.LOGON_LANG = this.LOGON_LANG;

			//権限の設定吟味
			ZZSetting setting = new ZZSetting();
			setting.Trans = Trans;

			_Captions.LoadCaption();

			//Txt_Quick_Field ロックアップ用インプットボックス
			_WebOption.Name = "Txt_Quick_Field";
	        _WebOption.STATUS_CODE = "VIEW";
            _WebOption.VIEW_STATUS_CODE = "VIEW";
	        // When this setting is true, the "any column" entry is added as the first option and
	        // the option box is marked HIDDEN for both status and stage; otherwise the option box
	        // stays in VIEW mode.
	        bool zzLookup_Any_Column = setting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
	        if (zzLookup_Any_Column == true)
	        {
	            _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
	            _WebOption.STATUS_CODE = "HIDDEN";
                _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
	        }
	        // The two column entries use table-qualified names; Render passes a chosen name
	        // straight into the grid filter, so these strings must match the grid query's columns.
	        _WebOption.Add("ZNRTCDTM.ACCESS_RT_CODE", _Captions.Caption(UID_CODE, "lbl_ACCESS_RT_CODE"));
        	_WebOption.Add("ZNRTCDTM.ACCESS_RT_NAME01", _Captions.Caption(UID_CODE, "lbl_ACCESS_RT_NAME01"));

			//ロックアップのテンプレート名フィールドを追加   
			_WebLookup.UGET_CODE = "QDD02216A";
			_WebLookup.Trans = Trans;
			_WebLookup.DbName = this.DbName;

			// The lookup box carries the option list with it, so the option must be fully filled
			// before the lookup is added to the window.
			this._WebLookup.XWebOption = this._WebOption;
			oWindow.AddLookUp(_WebLookup);

			#endregion

			#region XDEPEND
			XOption option = new XOption();
			option.UID_CODE =  UID_CODE;
			option.Trans = Trans;

			XDepend _XDepend = new XDepend();
			_XDepend.UID_CODE =  UID_CODE;
			_XDepend.Trans = Trans;
			#endregion

			#region ADD_USER_DEFINE_FIELD
			ZZCDF cdf = new ZZCDF();
			cdf.UID_CODE =  UID_CODE;
			cdf.Trans = Trans;

			#endregion

			// The form collects fixed fields, user-defined fields and permission-gated captions,
			// and is only added to the window after XDepend has been attached.
			oXForm = new XForm();
			oXForm.UID_CODE =  UID_CODE;
			oXForm.DbName = DbName;

			//ACCESS_RT_CODE（端末アクセス権コード）MR0504
			this.objZNRTCDTM_ACCESS_RT_CODE.Name = "Txt_ZNRTCDTM_ACCESS_RT_CODE";
			this.objZNRTCDTM_ACCESS_RT_CODE.OnBlurEvents = "";
			this.objZNRTCDTM_ACCESS_RT_CODE.Length =  8 ;
			this.objZNRTCDTM_ACCESS_RT_CODE.Height = 0;
			this.objZNRTCDTM_ACCESS_RT_CODE.Decimal_Point = 0;
			// The code box lists only ADDNEW as its status while the name box lists ADDNEW,UPDATE;
			// the form reads these lists, so changing them changes when each box is offered for
			// input.
			this.objZNRTCDTM_ACCESS_RT_CODE.STATUS_CODE = "ADDNEW";
			this.objZNRTCDTM_ACCESS_RT_CODE.Compulsory = false;
			this.objZNRTCDTM_ACCESS_RT_CODE.Caption =  _Captions.Caption(UID_CODE, "lbl_ACCESS_RT_CODE") ;
			this.objZNRTCDTM_ACCESS_RT_CODE.COLSPAN = 1;
			this.objZNRTCDTM_ACCESS_RT_CODE.ROWSPAN = 1;
			this.objZNRTCDTM_ACCESS_RT_CODE.Index = 102000;
			this.objZNRTCDTM_ACCESS_RT_CODE.NEW_LINE =  true ;
			this.objZNRTCDTM_ACCESS_RT_CODE.NEW_CELL =  true;
			this.objZNRTCDTM_ACCESS_RT_CODE.LINE_REVEAL =  false ;

			oXForm.AddObject(this.objZNRTCDTM_ACCESS_RT_CODE);

			//ACCESS_RT_NAME01（端末権限名称）MR0504
			this.objZNRTCDTM_ACCESS_RT_NAME01.Name = "Txt_ZNRTCDTM_ACCESS_RT_NAME01";
			this.objZNRTCDTM_ACCESS_RT_NAME01.OnBlurEvents = "";
			this.objZNRTCDTM_ACCESS_RT_NAME01.Length =  20 ;
			this.objZNRTCDTM_ACCESS_RT_NAME01.Height = 0;
			this.objZNRTCDTM_ACCESS_RT_NAME01.Decimal_Point = 0;
			this.objZNRTCDTM_ACCESS_RT_NAME01.STATUS_CODE = "ADDNEW,UPDATE" ;
			this.objZNRTCDTM_ACCESS_RT_NAME01.Compulsory = false;
			this.objZNRTCDTM_ACCESS_RT_NAME01.Caption =  _Captions.Caption(UID_CODE, "lbl_ACCESS_RT_NAME01") ;
			this.objZNRTCDTM_ACCESS_RT_NAME01.COLSPAN = 1;
			this.objZNRTCDTM_ACCESS_RT_NAME01.ROWSPAN = 1;
			this.objZNRTCDTM_ACCESS_RT_NAME01.Index = 103000;
			this.objZNRTCDTM_ACCESS_RT_NAME01.NEW_LINE =  true ;
			this.objZNRTCDTM_ACCESS_RT_NAME01.NEW_CELL =  true;
			this.objZNRTCDTM_ACCESS_RT_NAME01.LINE_REVEAL =  false ;

			oXForm.AddObject(this.objZNRTCDTM_ACCESS_RT_NAME01);

			#region ADD_USER_DEFINE_FIELD
			// Process loads the user-defined field definitions; each one becomes a control whose
			// kind follows CDF_TP_CODE.
			cdf.Process();
			AComponent component;

			foreach (VContexts item in cdf.ZZCDFS)
			{
				// Mapping: "D" gives a date box, "L" a check box, "N" a float box, and any other
				// value, including an empty one, a text box.
				if (item.getValue("CDF_TP_CODE") == "D")
				{
					component = new WebDateBox();
				}
				else if (item.getValue("CDF_TP_CODE") == "L")
				{
					component = new WebCheckBox();
				}
				else if (item.getValue("CDF_TP_CODE") == "N")
				{
					component = new WebFloatBox();
				}
				else
				{
					component = new WebTextBox();
				}


				// Control names are "Txt_CDF_" plus the definition code, so a definition with code
				// "ABC" yields "Txt_CDF_ABC"; two definitions sharing a code would yield the same
				// name.
				component.Name = "Txt_CDF_" + item.getValue("CDF_CODE");
				component.Length = item.getInteger("CDF_LENGTH");
				component.Height = 1;
				component.Decimal_Point =  item.getInteger("DECIMAL_POINT");
				component.STATUS_CODE = item.getValue("STATUS_CODE");
				// Required-ness is the inverse of the column's nullability: a nullable column
				// gives an optional control, a non-nullable one a compulsory control.
				component.Compulsory = !item.getBoolean("COLUMN_NULLABLE");

				// A non-empty LABEL_ID is resolved through the caption table; otherwise the
				// definition's own CDF_NAME01 text is shown as is.
				if (item.getValue("LABEL_ID") != "")
				{
					component.Caption = _Captions.Caption(UID_CODE, item.getValue("LABEL_ID"));
				}
				else
				{
					component.Caption = item.getValue("CDF_NAME01");
				}
				component.COLSPAN = 1;
				component.ROWSPAN = 1;
				component.Index = item.getInteger("ORDINAL");
				component.NEW_LINE = true;
				component.NEW_CELL = true;
				component.LINE_REVEAL = false;
				// Each user-defined control is kept in _ZZCDFComponents as well as added to the form.
				this._ZZCDFComponents.Add(component);
				oXForm.AddObject(component);
			}
			#endregion

			// The security codes, security level, stage and audit caption fields are added only
			// when the logon user passes this SECURITY_CODE check; otherwise those controls exist
			// but are never given to the form.
			if (this._DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE") == true)
			{
				//USECURITY_CODE1（セキュリティコード１）MR0385
				this.objZNRTCDTM_USECURITY_CODE1.NEW_LINE =  true ;
				this.objZNRTCDTM_USECURITY_CODE1.Name = "Txt_ZNRTCDTM_USECURITY_CODE1";
				this.objZNRTCDTM_USECURITY_CODE1.Caption =  _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1") ;
				oXForm.AuthObject(this.objZNRTCDTM_USECURITY_CODE1);

				//USECURITY_CODE2（セキュリティコード２）MR0385
				this.objZNRTCDTM_USECURITY_CODE2.Name = "Txt_ZNRTCDTM_USECURITY_CODE2";
				this.objZNRTCDTM_USECURITY_CODE2.Caption =  _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2") ;
				oXForm.AuthObject(this.objZNRTCDTM_USECURITY_CODE2);

				//USECURITY_CODE3（セキュリティコード３）MR0385
				this.objZNRTCDTM_USECURITY_CODE3.NEW_LINE =  true ;
				this.objZNRTCDTM_USECURITY_CODE3.Name = "Txt_ZNRTCDTM_USECURITY_CODE3";
				this.objZNRTCDTM_USECURITY_CODE3.Caption =  _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3") ;
				oXForm.AuthObject(this.objZNRTCDTM_USECURITY_CODE3);

				//USECURITY_CODE4（セキュリティコード４）MR0385
				this.objZNRTCDTM_USECURITY_CODE4.Name = "Txt_ZNRTCDTM_USECURITY_CODE4";
				this.objZNRTCDTM_USECURITY_CODE4.Caption =  _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4") ;
				oXForm.AuthObject(this.objZNRTCDTM_USECURITY_CODE4);

				//USECURITY_CODE5（セキュリティコード５）MR0385
				this.objZNRTCDTM_USECURITY_CODE5.NEW_LINE =  true ;
				this.objZNRTCDTM_USECURITY_CODE5.Name = "Txt_ZNRTCDTM_USECURITY_CODE5";
				this.objZNRTCDTM_USECURITY_CODE5.Caption =  _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5") ;
				oXForm.AuthObject(this.objZNRTCDTM_USECURITY_CODE5);

				//USECURITY_CODE6（セキュリティコード６）MR0385
				this.objZNRTCDTM_USECURITY_CODE6.Name = "Txt_ZNRTCDTM_USECURITY_CODE6";
				this.objZNRTCDTM_USECURITY_CODE6.Caption =  _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6") ;
				oXForm.AuthObject(this.objZNRTCDTM_USECURITY_CODE6);

				//USECURITY_RIGHT（セキュリティレベル）MR0504
				this.objZNRTCDTM_USECURITY_RIGHT.NEW_LINE =  true ;
				this.objZNRTCDTM_USECURITY_RIGHT.Name = "Txt_ZNRTCDTM_USECURITY_RIGHT";
				this.objZNRTCDTM_USECURITY_RIGHT.Caption =  _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT") ;
				oXForm.AuthObject(this.objZNRTCDTM_USECURITY_RIGHT);

				//USTAGE_CODE（ステージコード）MR0504
				this.objZNRTCDTM_USTAGE_CODE.NEW_LINE =  false ;
				this.objZNRTCDTM_USTAGE_CODE.Name = "Txt_ZNRTCDTM_USTAGE_CODE";
				this.objZNRTCDTM_USTAGE_CODE.Caption =  _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE") ;
				oXForm.AuthObject(this.objZNRTCDTM_USTAGE_CODE);

				//UZADD_DATE（登録日）MR0385
				this.objZNRTCDTM_UZADD_DATE.NEW_LINE =  true ;
				this.objZNRTCDTM_UZADD_DATE.Name = "Txt_ZNRTCDTM_UZADD_DATE";
				this.objZNRTCDTM_UZADD_DATE.Caption =  _Captions.Caption(UID_CODE, "lbl_UZADD_DATE") ;
				oXForm.AuthObject(this.objZNRTCDTM_UZADD_DATE);

				//UZADD_USER（登録社員）MR0385
				this.objZNRTCDTM_UZADD_USER.Name = "Txt_ZNRTCDTM_UZADD_USER";
				this.objZNRTCDTM_UZADD_USER.Caption =  _Captions.Caption(UID_CODE, "lbl_UZADD_USER") ;
				oXForm.AuthObject(this.objZNRTCDTM_UZADD_USER);

				//UZCHG_DATE（更新日）MR0385
				this.objZNRTCDTM_UZCHG_DATE.NEW_LINE =  true ;
				this.objZNRTCDTM_UZCHG_DATE.Name = "Txt_ZNRTCDTM_UZCHG_DATE";
				this.objZNRTCDTM_UZCHG_DATE.Caption =  _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE") ;
				oXForm.AuthObject(this.objZNRTCDTM_UZCHG_DATE);

				//UZCHG_USER（更新社員）MR0385
				this.objZNRTCDTM_UZCHG_USER.Name = "Txt_ZNRTCDTM_UZCHG_USER";
				this.objZNRTCDTM_UZCHG_USER.Caption =  _Captions.Caption(UID_CODE, "lbl_UZCHG_USER") ;
				oXForm.AuthObject(this.objZNRTCDTM_UZCHG_USER);
			}

			//UXDIR_CODE（_DataVFSフォルダコード）_DataVFS
      		this.objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
      		this.objDATA_VFS_UXDIR_CODE.Caption =  _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE") ;
			this.objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
			this.objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
			this.objDATA_VFS_UXDIR_CODE.Index = 102002;
			// The folder code box is added with a HIDDEN status and no value is set on it here.
			this.objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";

			oXForm.AddObject(this.objDATA_VFS_UXDIR_CODE);

			this.objZNRTCDTM_XUID_CODE.NEW_LINE =  true ;
			this.objZNRTCDTM_XUID_CODE.Name = "Txt_ZNRTCDTM_XUID_CODE";
			this.objZNRTCDTM_XUID_CODE.Caption =  _Captions.Caption(UID_CODE, "lbl_XUID_CODE") ;
			// Unlike the gated captions above, the screen-code caption is always added and always
			// shows this screen's own code.
			this.objZNRTCDTM_XUID_CODE.Text = "UID02216A";

			oXForm.AuthObject(this.objZNRTCDTM_XUID_CODE);
			_Captions.Caption(UID_CODE, "lbl_XUID_CODE");

			// Dependencies are processed after all controls are in the form and attached before
			// the form goes into the window.
			_XDepend.Process();
			oXForm.AddXDepend(_XDepend.Depends);

			oWindow.AddWebForm(oXForm);

			#region ADD_FRAME_WXF
			// The grid shows 15 rows per page and is initialised with the same HTTP context before
			// WxfLook_Up is set.
			_WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
			_WebCellsPanel.Name = "Wxf";
			_WebCellsPanel.UID_CODE =  UID_CODE;
			_WebCellsPanel.USQL_CODE = "QID02216A";
			_WebCellsPanel.STATUS_CODE = "VIEW";
			_WebCellsPanel.IsRender = true;
			_WebCellsPanel.DbName = this.DbName;

			//1頁あたりの行数
			_WebCellsPanel.PageSize = 15;
			_WebCellsPanel.OnInit(objHttpContext);
			_WebCellsPanel.WxfLook_Up = true;
			// The grid is only added to the window when it has a query code; Render applies the
			// same check before adding lookup filters.
			if (_WebCellsPanel.USQL_CODE != "")
				oWindow.AddWxfPanel(_WebCellsPanel);
			#endregion
			oWindow.DbName = this.DbName;
			// The window is initialised last, after panels, lookup, form and grid have been added
			// to it.
			oWindow.OnInit(objHttpContext);
		}
		/// <summary>
		/// 画面を出力
		/// </summary>
		public void Render(System.Web.UI.HtmlTextWriter objTextWriter)
		{
			// Render relies on Trans, the form and the grid set up by OnInit, and copies the
			// grid's view status and the current stage into the header panels before drawing.
			this.objWebPanels.setValue( UID_CODE, "view_status",_WebCellsPanel.VIEW_STATUS);
			this.objWebPanels[UID_CODE, "stage"] = ZZVIEW_STAGEU_CODE;

			//ツールバーボタン
			dbToolbar toolbar = new dbToolbar();
			toolbar.BTNS_CODE = "BASIC;";
			toolbar.UID_CODE = UID_CODE;
			toolbar.Trans = Trans;
			toolbar.DATA_STATUS_CODE =_UID02216AEntity.DATA_STATUS_CODE;
			toolbar.Process();
			objWebBTNS = toolbar.XWebBTNS;

			// Function buttons are appended after the basic ones; a null button list from Process
			// is skipped rather than added.
			ZZBTNS funsButtons = new ZZBTNS();
			funsButtons.BTNS_CODE = "UID02216A_FUNS;Basic_VFS";
			funsButtons.UID_CODE = UID_CODE;
			funsButtons.BTN_CLASS_CODE = "FUNS";
			funsButtons.Trans = Trans;
			funsButtons.DATA_STATUS_CODE =_UID02216AEntity.DATA_STATUS_CODE;
			funsButtons.Process();
			if (funsButtons.BTNS != null)
			{
				objWebBTNS.AddRange(funsButtons.BTNS);
			}


			// Print buttons are the only set filtered by the view stage, and they are appended
			// last, after the basic and function buttons.
			ZZBTNS printButtons = new ZZBTNS();
			printButtons.BTNS_CODE = "ADVANCE;UID02216A";
			printButtons.UID_CODE = UID_CODE;
			printButtons.BTN_CLASS_CODE = "PRINT";
			printButtons.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			printButtons.Trans = Trans;
			printButtons.DATA_STATUS_CODE =_UID02216AEntity.DATA_STATUS_CODE;
			printButtons.Process();

			if (printButtons.BTNS != null)
			{
				objWebBTNS.AddRange(printButtons.BTNS);
			}

			// The toolbar is added after all three sets are merged, so later additions to
			// objWebBTNS are not shown.
			oWindow.AddToolBar(objWebBTNS);

			this.objZNRTCDTM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;

			// The view status and stage are written back to the status data, which the window
			// receives below, so the same values are read again by OnInit on the next request.
			_STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
			_STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
			oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;

			_WebCellsPanel.Trans = Trans;
			_WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			_WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			this._WebCellsPanel.ZZEventArgs = this.ZZEventArgs;
			// The grid is pointed at the entity's primary key value and given the same status,
			// stage and event arguments as the window.
			this._WebCellsPanel.Pointer_Value = this._UID02216AEntity.PK_DATA;

			if (_WebCellsPanel.USQL_CODE != "")
			{
				#region lookup_any_Columns
				// Both the option text and the lookup text must be non-empty; an empty search or
				// an empty option adds no filter.
				if ((_WebOption.Text != "") && (_WebLookup.Text != ""))
				{
					string lookupColumns = "";
					lookupColumns += ";ZNRTCDTM.ACCESS_RT_CODE";
					lookupColumns += ";ZNRTCDTM.ACCESS_RT_NAME01";

					Dot.StreamObject.ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
					// Three cases: an option with a semicolon, such as "A;B", is passed as the
					// column list under the any-column key; the exact value "ZZLOOKUP_ANY_COLUMN"
					// expands to ";ZNRTCDTM.ACCESS_RT_CODE;ZNRTCDTM.ACCESS_RT_NAME01"; any other
					// value, such as "ZNRTCDTM.ACCESS_RT_CODE", filters that one column with an
					// empty key.
					if (_WebOption.Text.IndexOf(";") >= 0)
					{
						_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
					}
					else
					{
						if(_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
						_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", lookupColumns,_WebLookup.Text);
						else
						_WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
					}
				}
				#endregion
			}

			// Filters must be added before Process, which builds the grid from them.
			this._WebCellsPanel.Process();

			// The window gets the status data, screen code, Trans and exception list just before
			// Render writes the page to the writer.
			oWindow.WindowsStatus = this._STATUS_DATA;
			oWindow.UID_CODE = "UID02216A";
			oWindow.Template = "";
			oWindow.Trans = Trans;
			oWindow.Exceptions = this.Exceptions;
			oWindow.Render(objTextWriter);
		}

		#region WebController -> Entity
		/// <summary>
		/// 画面値をEntityへ設定
		/// </summary>
		public void setValue()
		{
            // The code is taken from the text box through the converter, and may be replaced below
            // when this is not a postback.
            this._UID02216AEntity.ACCESS_RT_CODE =this._Convert.ToString(this.objZNRTCDTM_ACCESS_RT_CODE.Text);

			// When the IsPostBack status is empty and the request carries a non-empty
			// lnk_ZNRTCDTM_ACCESS_RT_CODE, that request value replaces the text box value; on a
			// postback the text box value always wins.
			if (_STATUS_DATA["IsPostBack"] == "")
			{
				if (ZZGeneral.XRequest("lnk_ZNRTCDTM_ACCESS_RT_CODE") != "")
				{
                    this._UID02216AEntity.ACCESS_RT_CODE = ZZGeneral.XRequest("lnk_ZNRTCDTM_ACCESS_RT_CODE");
				}
			}
            this._UID02216AEntity.ACCESS_RT_NAME01 = this._Convert.ToString(this.objZNRTCDTM_ACCESS_RT_NAME01.Text);
		}
		#endregion

		#region Entity -> WebController
		/// <summary>
		/// Entityから画面値を設定
		/// </summary>
		public void getValue()
		{
		    // The code is also written into the header panels as XACCESS_RT_CODE; only the code
		    // and name go through the converter, while the other values are copied to the captions
		    // directly.
		    this.objWebPanels["UID02216A", "XACCESS_RT_CODE"] = this._Convert.ToString(this._UID02216AEntity.ACCESS_RT_CODE);
            this.objZNRTCDTM_ACCESS_RT_CODE.Text = this._Convert.ToString(this._UID02216AEntity.ACCESS_RT_CODE);
            this.objZNRTCDTM_ACCESS_RT_NAME01.Text = this._Convert.ToString(this._UID02216AEntity.ACCESS_RT_NAME01);
            this.objZNRTCDTM_USECURITY_CODE1.Text = this._UID02216AEntity.USECURITY_CODE1;
            this.objZNRTCDTM_USECURITY_CODE2.Text = this._UID02216AEntity.USECURITY_CODE2;
            this.objZNRTCDTM_USECURITY_CODE3.Text = this._UID02216AEntity.USECURITY_CODE3;
            this.objZNRTCDTM_USECURITY_CODE4.Text = this._UID02216AEntity.USECURITY_CODE4;
            this.objZNRTCDTM_USECURITY_CODE5.Text = this._UID02216AEntity.USECURITY_CODE5;
            this.objZNRTCDTM_USECURITY_CODE6.Text = this._UID02216AEntity.USECURITY_CODE6;
            this.objZNRTCDTM_USECURITY_RIGHT.Text = this._UID02216AEntity.USECURITY_RIGHT.ToString();
            this.objZNRTCDTM_UZADD_DATE.Text = this._UID02216AEntity.UZADD_DATE;
            this.objZNRTCDTM_UZADD_USER.Text = this._UID02216AEntity.UZADD_USER;
            this.objZNRTCDTM_UZCHG_DATE.Text = this._UID02216AEntity.UZCHG_DATE;
            this.objZNRTCDTM_UZCHG_USER.Text = this._UID02216AEntity.UZCHG_USER;
		}

		/// <summary>
		/// Replacing the entity changes what setValue fills, what getValue shows, and the status
		/// and key that Render uses for the toolbar and grid.
		/// </summary>
		public UID02216AE Entity
		{
			set
			{
				this._UID02216AEntity = value;
			}

			get
			{
				return this._UID02216AEntity;
			}
		}
		#endregion
    }
}
