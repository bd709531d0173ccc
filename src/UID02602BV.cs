/*
 * Builds and renders a web screen that edits one option record (code, value, label, language name,
 * ordinal) beside a paged grid of option rows. OnInit must run first: it reads the request status
 * store, opens the StreamContext shared by every helper, builds the form, lookup, grid panel and
 * window, and adds them to the window. setValue copies the form controls into the entity, and
 * getValue copies the entity back into the controls and into the shared panel values. Render then
 * builds the toolbar, filters the grid by the parent screen's option code and any lookup text, and
 * writes the window.
 */
namespace Ixlelin.UserPanel
{
	#region Using 
	using System;
	using System.Web;
	using System.Collections.Generic;
	
	using Ixlelin.Framework;
	using Ixlelin.Framework.Business;
	using Ixlelin.Framework.Util;
	using Ixlelin.Framework.UI;
	using Dot.StreamObject;
	#endregion
	public class UID02602BV
	{
		
		/// <summary>
		/// Tag passed to the ZZTrace debug and error calls to name this class.
		/// </summary>
		private	const string ZFILE_NAME = "UID02602BV";
		/// <summary>
		/// Copied into the grid panel's ZZMUKI_EDITION during OnInit.
		/// </summary>
		private const string IXLELIN_EDITION = "MIN";
		
		/// <summary>
		/// Created in OnInit. It receives every input, caption, hidden and custom field control,
		/// and then the window receives it.
		/// </summary>
		XForm oXForm;
		/// <summary>
		/// Created in OnInit from DbName and shared by the converter, permission check, tab,
		/// window, lookup, toolbars and grid, so Render depends on OnInit having run.
		/// </summary>
		private StreamContext Trans;
		
		/// <summary>
		/// OnInit replaces this with the panels from dbTab. getValue writes XOPT_CODE and
		/// XOPT_VALUE under key "UID02602B", and Render reads XOPT_CODE under "UID02602A" to filter
		/// the grid.
		/// </summary>
		private WebPanels objWebPanels = new WebPanels();
		
		XEventArgs objXEventArgs = new XEventArgs ();
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission ();
		/// <summary>
		/// Request status store: OnInit loads it and reads the event and view keys, and Render
		/// writes the view status and stage back and hands the store to the window.
		/// </summary>
		private XStatus _STATUS_DATA = new XStatus ();
		
		private WebLookup _WebLookup = new WebLookup ();
		private WebOption _WebOption = new WebOption ();
		
		private Window  oWindow = new Window ();
		private WebBTNS objWebBTNS = new WebBTNS ();
		private WebCellsPanel _WebCellsPanel = new WebCellsPanel ();
		
		/// <summary>
		/// Read-only security and audit captions. getValue always fills their text, but OnInit
		/// attaches them to the form only when the user has the SECURITY_CODE access right.
		/// </summary>
		private WebCaption objZNOPTDTM_USECURITY_CODE1 = new WebCaption ();
		private WebCaption objZNOPTDTM_USECURITY_CODE2 = new WebCaption ();
		private WebCaption objZNOPTDTM_USECURITY_CODE3 = new WebCaption ();
		private WebCaption objZNOPTDTM_USECURITY_CODE4 = new WebCaption ();
		private WebCaption objZNOPTDTM_USECURITY_CODE5 = new WebCaption ();
		private WebCaption objZNOPTDTM_USECURITY_CODE6 = new WebCaption ();
		private WebCaption objZNOPTDTM_UZADD_DATE = new WebCaption ();
		
		private WebCaption objZNOPTDTM_UZADD_USER = new WebCaption ();
		private WebCaption objZNOPTDTM_UZCHG_DATE = new WebCaption ();
		private WebCaption objZNOPTDTM_UZCHG_USER = new WebCaption ();
		private WebCaption objZNOPTDTM_USECURITY_RIGHT = new WebCaption ();
		
		private WebCaption objZNOPTDTM_USTAGE_CODE = new WebCaption ();
		/// <summary>
		/// Hidden box that OnInit adds to the form with status HIDDEN and index 102002.
		/// </summary>
		private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox ();
		private WebCaption objZNOPTDTM_XUID_CODE = new WebCaption ();
		/// <summary>
		/// Collects the components built from custom field rows in OnInit. Each one is also added
		/// to the form.
		/// </summary>
		List<AComponent>   _ZZCDFElect = new List<AComponent >();
		
		/// <summary>
		/// Handed to the window just before it renders.
		/// </summary>
		public List<LogisticException > Exceptions = new List<LogisticException>();
		
		private string _ATVT_CODE = "";
		/// <summary>
		/// Screen code used as the caption key, panel key and toolbar key throughout. OnInit
		/// assigns it again with the same value.
		/// </summary>
		private string UID_CODE = "UID02602B";
		private string _DbName = "";
		/// <summary>
		/// Exposed only through the DATA_STATUS_CODE property. The toolbars in Render take their
		/// data status from the entity instead.
		/// </summary>
		private string _DATA_STATUS_CODE = "NONE";
		private string _LOGON_LANG = "";
		private string _ZZLiveBlock = "";
		private string _ZZEventOpts = "";
		private string _ZZVIEW_STATUS_CODE = "";
		private string _ZZVIEW_STAGEU_CODE = "";
		private string _ZZEventStatus = "";
		
		private string _ZZEventStage = "";
		private string _ZZEventArgs = "";
		private string _ZZLOGON_ID = "";
		
		
		/// <summary>
		/// OnInit gives it the live block and Trans before any conversion that needs them.
		/// </summary>
		private XConvert  _Convert = new XConvert ();
		private ZZCaptions _Captions = new ZZCaptions ();
		
		/// <summary>
		/// Record behind the form. setValue fills it, getValue reads it, and Render uses its
		/// DATA_STATUS_CODE and PK_DATA.
		/// </summary>
		private UID02602BE _UID02602BEntity = new UID02602BE ();
		
		private WebTextBox objZNOPTDTM_OPT_CODE = new WebTextBox ();
		private WebTextBox objZNOPTDTM_OPT_VALUE = new WebTextBox ();
		private WebTextBox objZNOPTDTM_LABEL_ID = new WebTextBox ();
		
		private WebTextBox objVARIABLE_LANG_NAME = new WebTextBox ();
		private WebDigitBox objZNOPTDTM_ORDINAL = new WebDigitBox ();
		
		public UID02602BV ()
		{
		}
		
		/// <summary>
		/// Copies the form controls into the entity. On a first request (IsPostBack empty), a
		/// non-empty lnk_ request value overrides OPT_CODE or OPT_VALUE. For example,
		/// lnk_ZNOPTDTM_OPT_CODE=A1 with an empty text box yields OPT_CODE A1.
		/// </summary>
		public void setValue ()
		{
			_UID02602BEntity.OPT_CODE = _Convert.ToString (objZNOPTDTM_OPT_CODE.Text);
			if (_STATUS_DATA ["IsPostBack"] == "") {
				if (ZZGeneral.XRequest ("lnk_ZNOPTDTM_OPT_CODE") != "") {
					_UID02602BEntity.OPT_CODE = ZZGeneral.XRequest ("lnk_ZNOPTDTM_OPT_CODE");			
				}
			}
			
			_UID02602BEntity.OPT_VALUE = _Convert.ToString (objZNOPTDTM_OPT_VALUE.Text);
			if (_STATUS_DATA ["IsPostBack"] == "") {
				if (ZZGeneral.XRequest ("lnk_ZNOPTDTM_OPT_VALUE") != "") {
					_UID02602BEntity.OPT_VALUE = ZZGeneral.XRequest ("lnk_ZNOPTDTM_OPT_VALUE");			
				}
			}
			
			// LABEL_ID and LANG_NAME have no request override and always come from their text
			// boxes.
			_UID02602BEntity.LABEL_ID = _Convert.ToString (objZNOPTDTM_LABEL_ID.Text);
			
			_UID02602BEntity.LANG_NAME = _Convert.ToString (objVARIABLE_LANG_NAME.Text);
			// ORDINAL is the only numeric field and goes through _Convert.ToInt.
			_UID02602BEntity.ORDINAL = _Convert.ToInt (objZNOPTDTM_ORDINAL.Text);
		}
		
		/// <summary>
		/// Reverse of setValue. It also publishes the code and value in the panel store so other
		/// panels can read them under "UID02602B".
		/// </summary>
		public void getValue ()
		{
			objWebPanels ["UID02602B", "XOPT_CODE"] = _Convert.ToString (_UID02602BEntity.OPT_CODE);
			objWebPanels ["UID02602B", "XOPT_VALUE"] = _Convert.ToString (_UID02602BEntity.OPT_VALUE);
			
			objZNOPTDTM_OPT_CODE.Text = _Convert.ToString (_UID02602BEntity.OPT_CODE);
			
			objZNOPTDTM_OPT_VALUE.Text = _Convert.ToString (_UID02602BEntity.OPT_VALUE);
			
			objZNOPTDTM_LABEL_ID.Text = _Convert.ToString (_UID02602BEntity.LABEL_ID);
			
			objVARIABLE_LANG_NAME.Text = _Convert.ToString (_UID02602BEntity.LANG_NAME);
			objZNOPTDTM_ORDINAL.Text = _Convert.ToString (_UID02602BEntity.ORDINAL);
			// The security and audit fields are shown as-is; USTAGE_CODE is not set here, because
			// Render fills it from the view stage.
			objZNOPTDTM_USECURITY_CODE1.Text = _UID02602BEntity.USECURITY_CODE1;
			objZNOPTDTM_USECURITY_CODE2.Text = _UID02602BEntity.USECURITY_CODE2;
			objZNOPTDTM_USECURITY_CODE3.Text = _UID02602BEntity.USECURITY_CODE3;
			
			objZNOPTDTM_USECURITY_CODE4.Text = _UID02602BEntity.USECURITY_CODE4;
			objZNOPTDTM_USECURITY_CODE5.Text = _UID02602BEntity.USECURITY_CODE5;
			objZNOPTDTM_USECURITY_CODE6.Text = _UID02602BEntity.USECURITY_CODE6;
			objZNOPTDTM_USECURITY_RIGHT.Text = _UID02602BEntity.USECURITY_RIGHT.ToString ();
			
			objZNOPTDTM_UZADD_DATE.Text = _UID02602BEntity.UZADD_DATE;
			objZNOPTDTM_UZADD_USER.Text = _UID02602BEntity.UZADD_USER;
			objZNOPTDTM_UZCHG_DATE.Text = _UID02602BEntity.UZCHG_DATE;
			objZNOPTDTM_UZCHG_USER.Text = _UID02602BEntity.UZCHG_USER;
		}
		
		/// <summary>
		/// Wires up every component for one request; the steps depend on each other in order.
		/// </summary>
		public void OnInit (HttpContext objHttpContext)
		{
			
			UID_CODE = "UID02602B";
			// DbName must be set before the StreamContext is created below.
			DbName = ZZGeneral.DbName ();
			// The store is loaded from the request before any key is read from it.
			_STATUS_DATA.OnInit (objHttpContext);
			_STATUS_DATA ["ZZXUID_CODE"] = UID_CODE;
			// The same query code is given to the grid panel further down.
			_STATUS_DATA ["ZZUSQL_CODE"] = "QID02602B";
			
			ZZEventOpts = _STATUS_DATA ["ZZEventOpts"];
			ZZLiveBlock = _STATUS_DATA ["ZZLiveBlock"];
			LOGON_LANG = _STATUS_DATA ["LOGON_LANG"];
			ZZEventStatus = _STATUS_DATA ["ZZEventStatus"];
			
			ZZEventStage = _STATUS_DATA ["ZZEventStage"];
			ZZEventArgs = _STATUS_DATA ["ZZEventArgs"];
			ZZVIEW_STATUS_CODE = _STATUS_DATA ["ZZVIEW_STATUS_CODE"];
			ZZVIEW_STAGEU_CODE = _STATUS_DATA ["ZZVIEW_STAGEU_CODE"];
			
			Trans = new StreamContext (DbName);
			
			ZZTrace.Debug (ZFILE_NAME, "...123456..." + "---" + ZZLiveBlock);
			// The shared live-management instance gets DbName and is then indexed by the live
			// block to read the logon id. The live block supplies the language only when the
			// status store had none.
			XLiveManagement objXLiveManagement = XLiveManagement.getInstance ();
			objXLiveManagement.DbName = DbName;
			ZZLOGON_ID = objXLiveManagement [ZZLiveBlock].getValue("LOGON_ID"); 
			
			if (LOGON_LANG == "") {
				LOGON_LANG = objXLiveManagement [ZZLiveBlock].getValue("LOGON_LANG");
			}
			
			_Convert.ZZLiveBlock = ZZLiveBlock;
			_Convert.Trans = Trans;
			
			_Captions = new ZZCaptions ();
			_Captions.DbName = DbName;
			
			_DocsPermission.Trans = Trans;
			
			// Create builds the panels for this screen code; the window then takes them.
			dbTab oTab = new dbTab ();
			oTab.UID_CODE = UID_CODE;
			oTab.Trans = Trans;
			
			oTab.Create ();
			objWebPanels = oTab.Panels;
			
			oWindow.AddPanels (objWebPanels);
			
			oWindow.Trans = Trans;
			oWindow.ZZLiveBlock =ZZLiveBlock;
			
			oWindow.LOGON_LANG =LOGON_LANG;
			
			ZZSetting objZZSetting = new ZZSetting ();
			objZZSetting.Trans = Trans;
			
			// Captions are loaded before the first Caption lookup below.
			_Captions.LoadCaption();
			_WebOption.Name = "Txt_Quick_Field";
			_WebOption.STATUS_CODE = "VIEW";
			_WebOption.VIEW_STATUS_CODE = "VIEW";
			
			// When the any-column setting is on, the lookup option list starts with an any-column
			// entry and the option control's status and view stage become HIDDEN.
			bool bZZLOOKUP_ANY_COLUMN_Field = objZZSetting.getBoolean ("ZZLOOKUP_ANY_COLUMN", "YES");
			if (bZZLOOKUP_ANY_COLUMN_Field) {
				_WebOption.Add ("ZZLOOKUP_ANY_COLUMN",  _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
				
				_WebOption.STATUS_CODE = "HIDDEN";
				_WebOption.VIEW_STAGEU_CODE = "HIDDEN";
			}
			
			// These column keys match the list Render builds for an any-column search.
			_WebOption.Add ("ZNOPTDTM.OPT_CODE", _Captions.Caption(UID_CODE, "lbl_OPT_CODE"));
			_WebOption.Add ("ZNOPTDTM.OPT_VALUE", _Captions.Caption(UID_CODE, "lbl_OPT_VALUE"));
			_WebOption.Add ("ZNOPTDTM.LABEL_ID", _Captions.Caption(UID_CODE, "lbl_LABEL_ID"));
			
			// The lookup receives the option list and joins the window.
			_WebLookup.UGET_CODE = "QDD02602B";
			
			_WebLookup.Trans = Trans;
			_WebLookup.DbName=DbName;
			_WebLookup.XWebOption = _WebOption;
			oWindow.AddLookUp (_WebLookup);
			
			XOption  objXOption = new XOption();
			objXOption.UID_CODE = UID_CODE;
			objXOption.Trans = Trans;
			
			XDepend objXDepend = new XDepend ();
			objXDepend.UID_CODE = UID_CODE;
			objXDepend.Trans = Trans;
			
			ZZCDF objZZCDF = new ZZCDF ();
			objZZCDF.UID_CODE = UID_CODE;
			objZZCDF.Trans = Trans;
			
			oXForm = new XForm ();
			oXForm.UID_CODE = UID_CODE;
			oXForm.DbName =DbName;
			
			
			// Each fixed field sets name, length, status list, required flag and caption. Its
			// Index (104000 to 108000 in steps of 1000) gives its place among the form objects.
			// OPT_CODE is required but has an empty status list, and LABEL_ID is required with
			// status list ADDNEW,UPDATE.
			objZNOPTDTM_OPT_CODE.Name = "Txt_ZNOPTDTM_OPT_CODE";
			objZNOPTDTM_OPT_CODE.OnBlurEvents = "";
			objZNOPTDTM_OPT_CODE.Length = 15;
			
			objZNOPTDTM_OPT_CODE.Height = 0;
			objZNOPTDTM_OPT_CODE.Decimal_Point = 0;
			objZNOPTDTM_OPT_CODE.STATUS_CODE = "";
			objZNOPTDTM_OPT_CODE.Compulsory = true;
			objZNOPTDTM_OPT_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_OPT_CODE");
			
			objZNOPTDTM_OPT_CODE.COLSPAN = 1;
			objZNOPTDTM_OPT_CODE.ROWSPAN = 1;
			objZNOPTDTM_OPT_CODE.Index = 104000;
			objZNOPTDTM_OPT_CODE.NEW_LINE = true;
			
			objZNOPTDTM_OPT_CODE.NEW_CELL = true;
			objZNOPTDTM_OPT_CODE.LINE_REVEAL = false;
			oXForm.AddObject (objZNOPTDTM_OPT_CODE);
			
			
			objZNOPTDTM_OPT_VALUE.Name = "Txt_ZNOPTDTM_OPT_VALUE";
			objZNOPTDTM_OPT_VALUE.OnBlurEvents = "";
			objZNOPTDTM_OPT_VALUE.Length = 27;
			
			objZNOPTDTM_OPT_VALUE.Height = 0;
			objZNOPTDTM_OPT_VALUE.Decimal_Point = 0;
			objZNOPTDTM_OPT_VALUE.STATUS_CODE = "ADDNEW";
			objZNOPTDTM_OPT_VALUE.Compulsory = false;
			objZNOPTDTM_OPT_VALUE.Caption = _Captions.Caption(UID_CODE, "lbl_OPT_VALUE");
			
			objZNOPTDTM_OPT_VALUE.COLSPAN = 1;
			objZNOPTDTM_OPT_VALUE.ROWSPAN = 1;
			objZNOPTDTM_OPT_VALUE.Index = 105000;
			objZNOPTDTM_OPT_VALUE.NEW_LINE = true;
			
			objZNOPTDTM_OPT_VALUE.NEW_CELL = true;
			objZNOPTDTM_OPT_VALUE.LINE_REVEAL = false;
			oXForm.AddObject (objZNOPTDTM_OPT_VALUE);
			
			
			objZNOPTDTM_LABEL_ID.Name = "Txt_ZNOPTDTM_LABEL_ID";
			objZNOPTDTM_LABEL_ID.OnBlurEvents = "";
			objZNOPTDTM_LABEL_ID.Length = 30;
			
			objZNOPTDTM_LABEL_ID.Height = 0;
			objZNOPTDTM_LABEL_ID.Decimal_Point = 0;
			objZNOPTDTM_LABEL_ID.STATUS_CODE = "ADDNEW,UPDATE";
			objZNOPTDTM_LABEL_ID.Compulsory = true;
			objZNOPTDTM_LABEL_ID.Caption = _Captions.Caption(UID_CODE, "lbl_LABEL_ID");
			
			objZNOPTDTM_LABEL_ID.COLSPAN = 1;
			objZNOPTDTM_LABEL_ID.ROWSPAN = 1;
			objZNOPTDTM_LABEL_ID.Index = 106000;
			objZNOPTDTM_LABEL_ID.NEW_LINE = true;
			
			objZNOPTDTM_LABEL_ID.NEW_CELL = true;
			objZNOPTDTM_LABEL_ID.LINE_REVEAL = false;
			oXForm.AddObject (objZNOPTDTM_LABEL_ID);
			// This replaces the empty blur script set earlier with a RefreshData call that passes
			// UGET0043A, VIEW and the field's own control name.
			objZNOPTDTM_LABEL_ID.OnBlurEvents = "RefreshData('UGET0043A','VIEW','Txt_ZNOPTDTM_LABEL_ID');";
			
			
			objVARIABLE_LANG_NAME.Name = "Txt_VARIABLE_LANG_NAME";
			objVARIABLE_LANG_NAME.OnBlurEvents = "";
			objVARIABLE_LANG_NAME.Length = 40;
			
			objVARIABLE_LANG_NAME.Height = 0;
			objVARIABLE_LANG_NAME.Decimal_Point = 0;
			objVARIABLE_LANG_NAME.STATUS_CODE = "";
			objVARIABLE_LANG_NAME.Compulsory = false;
			objVARIABLE_LANG_NAME.Caption = _Captions.Caption(UID_CODE, "lbl_LANG_NAME");
			
			objVARIABLE_LANG_NAME.COLSPAN = 1;
			objVARIABLE_LANG_NAME.ROWSPAN = 1;
			objVARIABLE_LANG_NAME.Index = 107000;
			objVARIABLE_LANG_NAME.NEW_LINE = true;
			
			objVARIABLE_LANG_NAME.NEW_CELL = true;
			objVARIABLE_LANG_NAME.LINE_REVEAL = false;
			oXForm.AddObject (objVARIABLE_LANG_NAME);
			
			
			objZNOPTDTM_ORDINAL.Name = "Txt_ZNOPTDTM_ORDINAL";
			objZNOPTDTM_ORDINAL.OnBlurEvents = "";
			objZNOPTDTM_ORDINAL.Length = 10;
			
			objZNOPTDTM_ORDINAL.Height = 0;
			objZNOPTDTM_ORDINAL.Decimal_Point = 0;
			objZNOPTDTM_ORDINAL.STATUS_CODE = "ADDNEW,UPDATE";
			objZNOPTDTM_ORDINAL.Compulsory = false;
			objZNOPTDTM_ORDINAL.Caption = _Captions.Caption(UID_CODE, "lbl_ORDINAL");
			
			objZNOPTDTM_ORDINAL.COLSPAN = 1;
			objZNOPTDTM_ORDINAL.ROWSPAN = 1;
			objZNOPTDTM_ORDINAL.Index = 108000;
			objZNOPTDTM_ORDINAL.NEW_LINE = true;
			
			objZNOPTDTM_ORDINAL.NEW_CELL = true;
			objZNOPTDTM_ORDINAL.LINE_REVEAL = false;
			oXForm.AddObject (objZNOPTDTM_ORDINAL);
			// Each custom field row becomes a control chosen by CDF_TP_CODE. D gives a date box, L
			// a check box, N a float box, and any other code a text box.
			objZZCDF.Process();
			
			foreach (VContexts oZZCDFS  in objZZCDF.ZZCDFS) {
				
				AComponent objComponent;
				if (oZZCDFS.getValue ("CDF_TP_CODE") == "D") {
					objComponent = new WebDateBox ();
				} else if (oZZCDFS.getValue ("CDF_TP_CODE") == "L") {
					objComponent = new WebCheckBox ();
				} else if (oZZCDFS.getValue ("CDF_TP_CODE") == "N") {
					objComponent = new WebFloatBox ();
				} else {
					objComponent = new WebTextBox ();
				}
				// The control name is Txt_CDF_ plus the row's CDF_CODE. Length, decimals, status
				// and Index all come from the row.
				objComponent.Name = "Txt_CDF_" + oZZCDFS.getValue ("CDF_CODE");
				
				objComponent.Length = oZZCDFS.getInteger ("CDF_LENGTH");
				objComponent.Height = 1;
				objComponent.Decimal_Point = oZZCDFS.getInteger ("DECIMAL_POINT");
				
				objComponent.STATUS_CODE = oZZCDFS.getValue ("STATUS_CODE");
				// A field is required exactly when its column is not nullable.
				objComponent.Compulsory = ! oZZCDFS.getBoolean ("COLUMN_NULLABLE");
				
				// A non-empty LABEL_ID is looked up as a caption; otherwise CDF_NAME01 is shown as
				// the caption text.
				if (oZZCDFS.getValue ("LABEL_ID") != "") {
					objComponent.Caption = _Captions.Caption(UID_CODE, oZZCDFS.getValue ("LABEL_ID"));
				} else {
					objComponent.Caption = oZZCDFS.getValue ("CDF_NAME01");
				}
				
				
				objComponent.COLSPAN = 1;
				objComponent.ROWSPAN = 1;
				objComponent.Index = oZZCDFS.getInteger ("ORDINAL");
				objComponent.NEW_LINE = true;
				objComponent.NEW_CELL = true;
				objComponent.LINE_REVEAL = false;
			
				_ZZCDFElect.Add (objComponent);
				oXForm.AddObject (objComponent);
			}
			
			// Security and audit captions join the form only if the logon id has the SECURITY_CODE
			// right for this screen. Those with NEW_LINE true start a row, so codes 1 and 2, 3 and
			// 4, 5 and 6, and the right and stage, share rows.
			if (_DocsPermission.AccessRight (UID_CODE, ZZLOGON_ID, "SECURITY_CODE")) {
				
				objZNOPTDTM_USECURITY_CODE1.NEW_LINE = true;
				objZNOPTDTM_USECURITY_CODE1.Name = "Txt_ZNOPTDTM_USECURITY_CODE1";
				objZNOPTDTM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
				oXForm.AuthObject (objZNOPTDTM_USECURITY_CODE1 );
				
				objZNOPTDTM_USECURITY_CODE2.Name = "Txt_ZNOPTDTM_USECURITY_CODE2";
				objZNOPTDTM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
				oXForm.AuthObject (objZNOPTDTM_USECURITY_CODE2 );
				
				objZNOPTDTM_USECURITY_CODE3.NEW_LINE = true;
				objZNOPTDTM_USECURITY_CODE3.Name = "Txt_ZNOPTDTM_USECURITY_CODE3";
				objZNOPTDTM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
				oXForm.AuthObject (objZNOPTDTM_USECURITY_CODE3 );
				
				objZNOPTDTM_USECURITY_CODE4.Name = "Txt_ZNOPTDTM_USECURITY_CODE4";
				objZNOPTDTM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
				oXForm.AuthObject (objZNOPTDTM_USECURITY_CODE4 );
				
				objZNOPTDTM_USECURITY_CODE5.NEW_LINE = true;
				objZNOPTDTM_USECURITY_CODE5.Name = "Txt_ZNOPTDTM_USECURITY_CODE5";
				objZNOPTDTM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
				oXForm.AuthObject (objZNOPTDTM_USECURITY_CODE5 );
				
				objZNOPTDTM_USECURITY_CODE6.Name = "Txt_ZNOPTDTM_USECURITY_CODE6";
				objZNOPTDTM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
				oXForm.AuthObject (objZNOPTDTM_USECURITY_CODE6 );
				
				objZNOPTDTM_USECURITY_RIGHT.NEW_LINE = true;
				objZNOPTDTM_USECURITY_RIGHT.Name = "Txt_ZNOPTDTM_USECURITY_RIGHT";
				objZNOPTDTM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
				oXForm.AuthObject (objZNOPTDTM_USECURITY_RIGHT );
				
				objZNOPTDTM_USTAGE_CODE.NEW_LINE = false;
				objZNOPTDTM_USTAGE_CODE.Name = "Txt_ZNOPTDTM_USTAGE_CODE";
				objZNOPTDTM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
				oXForm.AuthObject (objZNOPTDTM_USTAGE_CODE );
				
				objZNOPTDTM_UZADD_DATE.NEW_LINE = true;
				objZNOPTDTM_UZADD_DATE.Name = "Txt_ZNOPTDTM_UZADD_DATE";
				objZNOPTDTM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
				oXForm.AuthObject (objZNOPTDTM_UZADD_DATE );
				
				
				objZNOPTDTM_UZADD_USER.Name = "Txt_ZNOPTDTM_UZADD_USER";
				objZNOPTDTM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
				
				oXForm.AuthObject (objZNOPTDTM_UZADD_USER );
				
				objZNOPTDTM_UZCHG_DATE.NEW_LINE = true;
				objZNOPTDTM_UZCHG_DATE.Name = "Txt_ZNOPTDTM_UZCHG_DATE";
				objZNOPTDTM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
				oXForm.AuthObject (objZNOPTDTM_UZCHG_DATE );
				
				objZNOPTDTM_UZCHG_USER.Name = "Txt_ZNOPTDTM_UZCHG_USER";
				objZNOPTDTM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
				oXForm.AuthObject (objZNOPTDTM_UZCHG_USER );
				
				
			}
			
			
			// The hidden box and the screen-code caption below are added whether or not the
			// permission check passed.
			objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
			objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption (UID_CODE, "lbl_UXDIR_CODE");
			objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
			objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
			objDATA_VFS_UXDIR_CODE.Index = 102002;
			objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
			oXForm.AddObject (objDATA_VFS_UXDIR_CODE);
			
			objZNOPTDTM_XUID_CODE.NEW_LINE = true;
			objZNOPTDTM_XUID_CODE.Name = "Txt_ZNOPTDTM_XUID_CODE";
			objZNOPTDTM_XUID_CODE.Caption = _Captions.Caption (UID_CODE, "lbl_XUID_CODE");
			// The caption shows this screen's own code.
			objZNOPTDTM_XUID_CODE.Text = UID_CODE;
			oXForm.AuthObject (objZNOPTDTM_XUID_CODE);
			_Captions.Caption (UID_CODE, "lbl_XUID_CODE");
			
		
			// Dependencies are processed after all fields exist and are then attached to the form.
			objXDepend.Process();
			oXForm.AddXDepend (objXDepend.Depends);
				
		
			// The grid panel is configured for the same query code, shows 15 rows per page, and
			// runs its own OnInit before the lookup flag is set.
			oWindow.AddWebForm (oXForm);
			_WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
			_WebCellsPanel.Name = "Wxf";
			_WebCellsPanel.UID_CODE = UID_CODE;
			_WebCellsPanel.USQL_CODE = "QID02602B";
			_WebCellsPanel.STATUS_CODE = "VIEW";
			_WebCellsPanel.IsRender = true;
			_WebCellsPanel.DbName =DbName;
			
			_WebCellsPanel.PageSize = 15;
		
			_WebCellsPanel.OnInit (objHttpContext);
			
			
			_WebCellsPanel.WxfLook_Up=true;
			if (_WebCellsPanel.USQL_CODE != "") {
				oWindow.AddWxfPanel (_WebCellsPanel);
			}
			
			oWindow.DbName=DbName;
			
			// The window is initialized last, after its panels, lookup, form and grid have been
			// added.
			oWindow.OnInit(objHttpContext);
			
		}
		/// <summary>
		/// Produces the page output; relies on the state that OnInit built and on the entity filled
		/// by setValue or the caller.
		/// </summary>
		public void Render (System.Web.UI.HtmlTextWriter objTextWriter){
			
			// Publishes the grid's view status and the current stage in this screen's panel
			// values.
			objWebPanels.setValue ("UID02602B","view_status",_WebCellsPanel.VIEW_STATUS);
			objWebPanels ["UID02602B","stage"] = ZZVIEW_STAGEU_CODE ;
			
			// The toolbar is built from the BASIC button set, and the entity's data status is
			// passed in.
			dbToolbar objBTNS = new dbToolbar();
			objBTNS.BTNS_CODE = "BASIC;";
			objBTNS.UID_CODE = UID_CODE;
			objBTNS.Trans = Trans;
			objBTNS.DATA_STATUS_CODE = _UID02602BEntity.DATA_STATUS_CODE; 
			objBTNS.Process();
			objWebBTNS = objBTNS.XWebBTNS;
			
			
			// The FUNS and PRINT sets are processed with the same data status, but only objWebBTNS
			// from the basic toolbar is added to the window.
			ZZBTNS objZZBTNSFUNS = new ZZBTNS();
			objZZBTNSFUNS.BTNS_CODE = "UID02602B_FUNS;Basic_VFS";
			objZZBTNSFUNS.UID_CODE = UID_CODE;
			objZZBTNSFUNS.BTN_CLASS_CODE = "FUNS";
			objZZBTNSFUNS.Trans = Trans;
			objZZBTNSFUNS.DATA_STATUS_CODE =_UID02602BEntity.DATA_STATUS_CODE;  
		objZZBTNSFUNS.Process();
			if (objZZBTNSFUNS.BTNS != null) {
				
			}
			
			
			ZZBTNS objZZBTNSPRINT = new ZZBTNS();
			objZZBTNSPRINT.BTNS_CODE = "ADVANCE;UID02602B";
			objZZBTNSPRINT.UID_CODE = UID_CODE;
			objZZBTNSPRINT.BTN_CLASS_CODE = "PRINT";
			objZZBTNSPRINT.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			objZZBTNSPRINT.Trans = Trans;
			objZZBTNSPRINT.DATA_STATUS_CODE =_UID02602BEntity.DATA_STATUS_CODE;  
			
			objZZBTNSPRINT.Process();
			if (objZZBTNSPRINT.BTNS != null) {
				
			}
			
			
			oWindow.AddToolBar (objWebBTNS);
			
			
			// The stage caption is filled here, not in getValue.
			objZNOPTDTM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
			
			
			// Writing the view status and stage back lets the next request's OnInit read them
			// again.
			_STATUS_DATA ["ZZVIEW_STATUS_CODE"] =ZZVIEW_STATUS_CODE;
			
			_STATUS_DATA ["ZZVIEW_STAGEU_CODE"] =ZZVIEW_STAGEU_CODE;
			oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			_WebCellsPanel.Trans = Trans;
			_WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			_WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			_WebCellsPanel.ZZEventArgs = ZZEventArgs;
			
			// Gives the grid the key of the current record.
			_WebCellsPanel.Pointer_Value = _UID02602BEntity.PK_DATA;
			
			
			if (_WebCellsPanel.USQL_CODE != "") {
				
				// Limits the grid to rows whose OPT_CODE equals the code published by the parent
				// panel "UID02602A".
				_WebCellsPanel.AddSimpleWhereClause ("ZNOPTDTM", "OPT_CODE", objWebPanels ["UID02602A", "XOPT_CODE"]);
				
				// A lookup filter applies only when both the option and the search text are
				// non-empty.
				if (_WebOption.Text != "" && _WebLookup.Text != "") { 
					
					// This list starts with a semicolon, for example
					// ";ZNOPTDTM.OPT_CODE;ZNOPTDTM.OPT_VALUE;ZNOPTDTM.LABEL_ID".
					string XLookUpAllField = "";
					XLookUpAllField += ";" + "ZNOPTDTM.OPT_CODE";
					XLookUpAllField += ";" + "ZNOPTDTM.OPT_VALUE";
					XLookUpAllField += ";" + "ZNOPTDTM.LABEL_ID";
					
					ZZTrace.Error (ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
					// An option text with a semicolon is passed as a column list under the
					// any-column tag. The plain any-column entry expands to the three columns
					// above. Any other text is one column with an empty tag, so option
					// ZNOPTDTM.LABEL_ID with text abc becomes ("", "ZNOPTDTM.LABEL_ID", "abc").
					if (_WebOption.Text.IndexOf(";") >= 0) {
						
						_WebCellsPanel.AddXWhereClause ("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
					} else if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN") {
						_WebCellsPanel.AddXWhereClause ("ZZLOOKUP_ANY_COLUMN", XLookUpAllField, _WebLookup.Text);
					} else {
						_WebCellsPanel.AddXWhereClause ("", _WebOption.Text, _WebLookup.Text);
					}
				}
			}
			
			
			// The grid is processed only after every where clause has been added.
			_WebCellsPanel.Process();
			
			// The window receives the updated status store, screen code, an empty template, Trans
			// and the exception list before it writes the output.
			oWindow.WindowsStatus = _STATUS_DATA;
			
			
			oWindow.UID_CODE = "UID02602B";
			oWindow.Template = "";
			
			oWindow.Trans = Trans;
			
			oWindow.Exceptions=Exceptions;
			oWindow.Render (objTextWriter);
		}
		
		/// <summary>
		/// setValue, getValue and Render all act on whichever entity is assigned here.
		/// </summary>
		public UID02602BE Entity {
			get {
				return _UID02602BEntity;
			}
			set {
				_UID02602BEntity = value;
			}
		}
		/// <summary>
		/// This text and the option below drive the lookup filter in Render.
		/// </summary>
		public string ZZLookup {
			get {return _WebLookup.Text;} 
  			set {_WebLookup.Text = value;}
		}
		public string ZZWebOption {
			get {return _WebOption.Text;} 
  			set {_WebOption.Text= value;}
		}
		public WebPanels ZZPanels {
			get {return objWebPanels;} 
  			set {objWebPanels = value;}
		}
		/// <summary>
		/// OnInit overwrites this with ZZGeneral.DbName(), so a value set before OnInit does not
		/// survive.
		/// </summary>
		public string DbName {
			get {
				return _DbName;
			}
			set {
				_DbName = value;
			}
		}
		/// <summary>
		/// OnInit overwrites this and the event, view and language properties below from the status
		/// store, so values set before OnInit are replaced.
		/// </summary>
		public string ZZLiveBlock {
			get {
				return _ZZLiveBlock;
			}
			set {
				_ZZLiveBlock = value;
			}
		}
		/// <summary>
		/// OnInit fills this from the live block. It is the id used in the SECURITY_CODE permission
		/// check.
		/// </summary>
		public string ZZLOGON_ID {
			get {
				return _ZZLOGON_ID;
			}
			set {
				_ZZLOGON_ID = value;
			}
		}
		public string ZZEventOpts {
			get {
				return _ZZEventOpts;
			}
			set {
				_ZZEventOpts = value;
			}
		}
		
		public string ZZVIEW_STATUS_CODE {
			get {
				return _ZZVIEW_STATUS_CODE;
			}
			set {
				_ZZVIEW_STATUS_CODE = value;
			}
		}
		public string ZZVIEW_STAGEU_CODE {
			get {
				return _ZZVIEW_STAGEU_CODE;
			}
			set {
				_ZZVIEW_STAGEU_CODE = value;
			}
		}
		public string ZZEventStatus {
			get {
				return _ZZEventStatus;
			}
			set {
				_ZZEventStatus = value;
			}
		}
		
		public string ZZEventStage {
			get {
				return _ZZEventStage;
			}
			set {
				_ZZEventStage = value;
			}
		}
		public string ZZEventArgs {
			get {
				return _ZZEventArgs;
			}
			set {
				_ZZEventArgs = value;
			}
		}
		
		public string LOGON_LANG {
			get {
				return _LOGON_LANG;
			}
			set {
				_LOGON_LANG = value;
			}
		}
		public string ATVT_CODE {
			get {
				return _ATVT_CODE;
			}
			set {
				_ATVT_CODE = value;
			}
		}
		public string DATA_STATUS_CODE {
			get {
				return _DATA_STATUS_CODE;
			}
			set {
				_DATA_STATUS_CODE = value;
			}
		}
	}
	
}
