/*
 * Runs one editing screen for option rows keyed by option code and option value. UID02602BUI takes
 * each event from the view UID02602BV, hands the view's entity to the model UID02602BM, and copies
 * the returned entity, status codes and exceptions back into the view. OnInit must run first: it
 * fills the view from the HTTP request and copies the database name and event data into the base
 * action. Process then opens a writeable StreamContext, shares it with the model, runs
 * base.Process, rolls back on any exception and closes the context in finally. The add, update,
 * default and delete handlers commit only when the model returns no exceptions, while retrieve and
 * user-defined actions never commit themselves.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// 編輯層 : 公用經銷商品項選項設定
	///	Created On 06/03/2019 8:47:33 AM
	/// </summary>
	public class UID02602BUI : Ixlelin.Framework.Business.BaseAction
	{
		private const string ZFILE_NAME = "UID02602BC";
		private const string IXLELIN_EDITION = "MIN";

		/// <summary>
		/// One instance serves every call on this object, so entries put into Data by an earlier
		/// OnRetrieve are still present when OnUserDef passes the same object to the model.
		/// </summary>
		private Ixlelin.Framework.Business.XEventArgs _XEventArgs = new Ixlelin.Framework.Business.XEventArgs();
		private UID02602BM _UID02602BM = new UID02602BM();

		private Ixlelin.Framework.UI.WebLookup objWebLookup = new Ixlelin.Framework.UI.WebLookup();
		private Ixlelin.Framework.UI.WebOption objWebOption = new Ixlelin.Framework.UI.WebOption();
		/// <summary>
		/// Read only in the ACTIVETAB branch, where it takes the saved view status of this panel.
		/// </summary>
		private Ixlelin.Framework.UI.WebCellsPanel oWebWxfPanel = new Ixlelin.Framework.UI.WebCellsPanel();

		private Ixlelin.Framework.ZZCaptions _Captions = new Ixlelin.Framework.ZZCaptions();
		private UID02602BV _UID02602BV = new UID02602BV();

		public UID02602BUI()
		{

		}

		/// <summary>
		/// Builds a search from the view and the saved panel state according to cDefined_Code,
		/// forces the key from the parent panel, asks the model for the row, and replaces the
		/// view's entity only when the result is "Verified". Any other code, such as "NEXT" from
		/// OnDelete, skips the branches and is passed to the model through UDEF_CODE.
		/// </summary>
		public override void OnRetrieve(String cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
			UID02602BE entity = _UID02602BV.Entity;

			if (cDefined_Code == "LOOKUP")
			{
				// An empty option means no column was chosen, so the search falls back to
				// OPT_CODE.
				if (_UID02602BV.ZZWebOption != "")
				{
					if (_UID02602BV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
					{
						//039 Only find selected column to speed up
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02602BV.ZZLookup;
						// The lookup text and column are also saved in the panel state, so
						// ACTIVETAB can restore them later.
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02602BV.ZZWebOption;

						_UID02602BV.ZZPanels["UID02602B", "lookup"] = _UID02602BV.ZZLookup;
						_UID02602BV.ZZPanels["UID02602B", "column"] = _UID02602BV.ZZWebOption;
					}
					else
					{
						// The expression is built by appending, so it always starts with a
						// separator: ";ZNOPTDTM.OPT_CODE;ZNOPTDTM.OPT_VALUE;ZNOPTDTM.LABEL_ID".
						String cColumnExpr = "";
						cColumnExpr += ";ZNOPTDTM.OPT_CODE";
						cColumnExpr += ";ZNOPTDTM.OPT_VALUE";
						cColumnExpr += ";ZNOPTDTM.LABEL_ID";

						_XEventArgs.Data["LOOKUP_DATA"] = _UID02602BV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cColumnExpr;

						_UID02602BV.ZZPanels["UID02602B", "lookup"] = _UID02602BV.ZZLookup;
						// The marker is saved, not the expression, so a later ACTIVETAB restores
						// "ZZLOOKUP_ANY_COLUMN" into ZZWebOption and the expression is rebuilt on
						// the next lookup.
						_UID02602BV.ZZPanels["UID02602B", "column"] = "ZZLOOKUP_ANY_COLUMN";
					}
				}
				else
				{
					_XEventArgs.Data["LOOKUP_DATA"] = _UID02602BV.ZZLookup;
					_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "OPT_CODE";

					_UID02602BV.ZZPanels["UID02602B", "lookup"] = _UID02602BV.ZZLookup;
					// ZZWebOption is empty here, so the saved column is empty even though this
					// search ran on OPT_CODE.
					_UID02602BV.ZZPanels["UID02602B", "column"] = _UID02602BV.ZZWebOption;
				}
			}
			else if (cDefined_Code == "PICKUP")
			{
				// ZZEventOpts has the PK_DATA layout: base64 pieces split on '|', each decoded and
				// then split on '=' into a name and a value.
				Spliter oSpliter = new Spliter(_UID02602BV.ZZEventOpts);
				oSpliter.Separator = '|';
				oSpliter.Separatorb = '=';
				oSpliter.DecodeBase64 = true;
				oSpliter.Split();

				entity.OPT_CODE = oSpliter["OPT_CODE"];
				entity.OPT_VALUE = oSpliter["OPT_VALUE"];
			}
			else if (cDefined_Code == "ACTIVETAB")
			{
				// Restores the lookup text, column and stage that earlier events saved under
				// "UID02602B".
				_UID02602BV.ZZLookup = _UID02602BV.ZZPanels["UID02602B", "lookup"];
				_UID02602BV.ZZWebOption = _UID02602BV.ZZPanels["UID02602B", "column"];
				_UID02602BV.ZZEventStage = _UID02602BV.ZZPanels["UID02602B", "stage"];
				oWebWxfPanel.VIEW_STATUS = _UID02602BV.ZZPanels.getVContexts("UID02602B", "view_status");

				entity.OPT_CODE = _UID02602BV.ZZPanels["UID02602A", "XOPT_CODE"];
			}

			//Add entity keys
			entity.OPT_CODE = _UID02602BV.ZZPanels["UID02602A", "XOPT_CODE"];


			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");

			// The model gets both the event arguments and the keyed entity; the trace lines that
			// follow only log the result.
			UID02602BE aEntity = _UID02602BM.Retrieves(_XEventArgs, entity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + aEntity.DATA_STATUS_CODE);

			foreach (LogisticException e in aEntity.Exceptions) {
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " +  e.Name + " - " +  e.Logistic + " - " +  e.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + aEntity.Exceptions.Count);

			ZZTrace.Debug(ZFILE_NAME, aEntity.OPT_CODE);
			ZZTrace.Debug(ZFILE_NAME, aEntity.OPT_VALUE);

			// Both branches apply the same rule: the view keeps its old entity unless the model
			// marked the result "Verified".
			if (cDefined_Code == "LOOKUP")
			{
				if (aEntity.DATA_STATUS_CODE == "Verified")
				{
					_UID02602BV.Entity = aEntity;
					_UID02602BV.ZZVIEW_STATUS_CODE = _UID02602BV.ZZEventStatus;
					_UID02602BV.ZZVIEW_STAGEU_CODE = _UID02602BV.ZZEventStage;
				}
			}
			else
			{
				if (aEntity.DATA_STATUS_CODE == "Verified")
				{
					_UID02602BV.Entity = aEntity;
					_UID02602BV.ZZVIEW_STATUS_CODE = _UID02602BV.ZZEventStatus;
					_UID02602BV.ZZVIEW_STAGEU_CODE = _UID02602BV.ZZEventStage;
				}
			}

			// Exceptions reach the view even when the entity was not replaced, so a failed lookup
			// still shows its messages.
			_UID02602BV.Exceptions = aEntity.Exceptions;
		}
		public override void OnDefault()
		{
			UID02602BE aEntity = _UID02602BM.Default(_UID02602BV.Entity);

			// An empty exception list is the only success test; on failure the view keeps its
			// entity and nothing is committed here.
			if (aEntity.Exceptions.Count == 0)
			{
				//To inform other transaction to read data
				Trans.Commit();

				_UID02602BV.Entity = aEntity;
				_UID02602BV.ZZVIEW_STATUS_CODE = _UID02602BV.ZZEventStatus;
				_UID02602BV.ZZVIEW_STAGEU_CODE = _UID02602BV.ZZEventStage;
			}
			_UID02602BV.Exceptions = aEntity.Exceptions;

		}
		public override void OnUpdate()
		{
			UID02602BE aEntity = _UID02602BM.Update(_UID02602BV.Entity);

			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + aEntity.DATA_STATUS_CODE);
			foreach (LogisticException e in aEntity.Exceptions) {
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " +  e.Name + " - " +  e.Logistic + " - " +  e.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + aEntity.Exceptions.Count);

			if (aEntity.Exceptions.Count == 0)
			{
				//To inform other transaction to read data
				Trans.Commit();

				_UID02602BV.Entity = aEntity;
				_UID02602BV.ZZVIEW_STATUS_CODE = _UID02602BV.ZZEventStatus;
				_UID02602BV.ZZVIEW_STAGEU_CODE = _UID02602BV.ZZEventStage;
			}
			_UID02602BV.Exceptions = aEntity.Exceptions;

		}
		public override void OnAddNew()
		{
			UID02602BE aEntity = _UID02602BM.AddNew(_UID02602BV.Entity);

			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + aEntity.DATA_STATUS_CODE);
			foreach (LogisticException e in aEntity.Exceptions) {
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " +  e.Name + " - " +  e.Logistic + " - " +  e.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + aEntity.Exceptions.Count);

			if (aEntity.Exceptions.Count == 0)
			{
				//To inform other transaction to read data
				Trans.Commit();

				_UID02602BV.Entity = aEntity;
				_UID02602BV.ZZVIEW_STATUS_CODE = _UID02602BV.ZZEventStatus;
				_UID02602BV.ZZVIEW_STAGEU_CODE = _UID02602BV.ZZEventStage;
			}
			_UID02602BV.Exceptions = aEntity.Exceptions;

		}
		public override void OnDelete()
		{
			UID02602BE aEntity = _UID02602BM.Delete(_UID02602BV.Entity);
			// The refresh happens only after a clean delete, and only once the delete has been
			// committed.
			if (aEntity.Exceptions.Count == 0)
			{
				//To inform other transaction to read data
				Trans.Commit();

				// "NEXT" from the deleted value fills the screen with the value after it, under
				// the parent's option code.
				OnRetrieve("NEXT");

				_UID02602BV.ZZVIEW_STATUS_CODE = _UID02602BV.ZZEventStatus;
				_UID02602BV.ZZVIEW_STAGEU_CODE = _UID02602BV.ZZEventStage;
			}
			_UID02602BV.Exceptions = aEntity.Exceptions;

		}
		public override void OnUserDef(String cAction_Code, String cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			_XEventArgs.STATUS_CODE = _UID02602BV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02602B";

			// The model receives the action and code together with the view's current status and
			// "UID02602B" as sender; no commit follows, even on success.
			UID02602BE aEntity = _UID02602BM.UserDefine(_XEventArgs, _UID02602BV.Entity);

			if (aEntity.Exceptions.Count == 0)
			{
				_UID02602BV.Entity = aEntity;
				_UID02602BV.ZZVIEW_STATUS_CODE = _UID02602BV.ZZEventStatus;
				_UID02602BV.ZZVIEW_STAGEU_CODE = _UID02602BV.ZZEventStage;

				ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
			}
			_UID02602BV.Exceptions = aEntity.Exceptions;
		}
		public override void Process()
		{
            try
            {
                // A new writeable context is opened for each request and given to the model before
                // Initialize, so every handler run by base.Process shares this transaction.
                Trans = new StreamContext(DbName);
                Trans.Writeable = true;
                _UID02602BM.Trans = Trans;
				_UID02602BM.ZZLiveBlock = _UID02602BV.ZZLiveBlock;
				_UID02602BM.Initialize();

				base.Process();
				
				ZZTrace.Debug(ZFILE_NAME, "Process");
			}
            catch(LogisticException le)
            {
                _UID02602BV.Exceptions.Add(le);
                ZZTrace.Error(ZFILE_NAME, le);
                try
                {
                    Trans.RollBack();
                }
                catch (Exception ex)
                {
                    ZZTrace.Error(ZFILE_NAME, ex);
                }
            }
			catch (Exception e)
			{
				ZZTrace.Error(ZFILE_NAME, e);
				// Other errors are only logged, and a failing rollback is silently ignored.
				try
				{
					Trans.RollBack();
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				// Close runs on every path, including after a commit.
				Trans.Close();
				ZZTrace.Debug(ZFILE_NAME, "Finally");
			}
		}
		public override void OnInit(System.Web.HttpContext objHttpContext)
		{
			// The view must read the request before its database name, event data and logon id can
			// be copied out.
			_UID02602BV.OnInit(objHttpContext);

			DbName = _UID02602BV.DbName;
			ZZEventArgs = _UID02602BV.ZZEventArgs;
			ZZVIEW_STATUS_CODE = _UID02602BV.ZZVIEW_STATUS_CODE;
			_UID02602BM.ZZLOGON_ID = _UID02602BV.ZZLOGON_ID;

			_UID02602BV.setValue();

		}
		public override void Render(System.Web.UI.HtmlTextWriter objTextWriter)
		{
			// getValue runs before Render, so the output reflects the state left by the handlers.
			_UID02602BV.getValue();
			_UID02602BV.Render(objTextWriter);
		}
	}

	/// <summary>
	/// Carries one row between the view and the model: mapped columns, status strings, a security
	/// level and the model's exceptions.
	/// </summary>
	public class UID02602BE : Dot.StreamObject.EntityObject
	{
		/// <Summary>
		/// Class Construction
		/// </Summary>
		public UID02602BE()
		{
		}

		#region Private Variable
		private String _OPT_CODE = "";
		private String _OPT_VALUE = "";
		private String _LABEL_ID = "";
		private String _LANG_NAME = "";

		/// <summary>
		/// Mapped to ORDINAL, but it is not part of the key built by PK_DATA.
		/// </summary>
		private int _ORDINAL = 0;

		/// <summary>
		/// Starts empty, so the Count == 0 checks in the handlers pass when the model adds nothing.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();
		//業務欄位
		private String _DATA_ATVT_CODE = "";
		/// <summary>
		/// Starts as "Unproven"; OnRetrieve accepts a row only once the model sets it to
		/// "Verified".
		/// </summary>
		private String _DATA_STATUS_CODE = "Unproven";
		private String _ATVT_CODE = ""; //Current activty - I want to map this field
		private String _P_DATA = ""; //Pesudo data for programmer
		private Wxf _Wxf = new Wxf(); //calculated when changing activity
		private String _USECURITY_CODE1 = "";
		private String _USECURITY_CODE2 = "";
		private String _USECURITY_CODE3 = "";
		private String _USECURITY_CODE4 = "";
		private String _USECURITY_CODE5 = "";
		private String _USECURITY_CODE6 = "";
		/// <summary>
		/// Defaults to 50 when the model does not set it.
		/// </summary>
		private int _USECURITY_RIGHT = 50;
		private String _UZADD_DATE = "";
		private String _UZADD_USER = "";
		private String _UZCHG_DATE = "";
		private String _UZCHG_USER = "";
		#endregion
		#region Public Properties

		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "OPT_CODE")]
		public String OPT_CODE
		{
			get { return _OPT_CODE; }
			set { _OPT_CODE = value; }
		}
		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "OPT_VALUE")]
		public String OPT_VALUE
		{
			get { return _OPT_VALUE; }
			set { _OPT_VALUE = value; }
		}

		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "LABEL_ID")]
		public String LABEL_ID
		{
			get { return _LABEL_ID; }
			set { _LABEL_ID = value; }
		}

		/// <summary>
		/// Unlike the other mapped columns, this one is mapped to the table VARIABLE.
		/// </summary>
		[AttributeMapping(TableName = "VARIABLE", ColumnName = "LANG_NAME")]
		public String LANG_NAME
		{
			get { return _LANG_NAME; }
			set { _LANG_NAME = value; }
		}


		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "ORDINAL")]
		public int ORDINAL
		{
			get { return _ORDINAL; }
			set { _ORDINAL = value; }
		}

		public String DATA_STATUS_CODE
		{
			get { return _DATA_STATUS_CODE; }
			set { _DATA_STATUS_CODE = value; }
		}
		public String DATA_ATVT_CODE
		{
			get { return _DATA_ATVT_CODE; }
			set { _DATA_ATVT_CODE = value; }
		}

		public String ATVT_CODE
		{
			get { return _ATVT_CODE; }
			set { _ATVT_CODE = value; }
		}
		public String P_DATA
		{
			get { return _P_DATA; }
			set { _P_DATA = value; }
		}
		public Wxf Wxf
		{
			get { return _Wxf; }
			set { _Wxf = value; }
		}

		/// <summary>
		/// Each pair is base64-encoded before the join, so a value containing '|' or '=' cannot
		/// break the split; for example, code A and value B give Base64("OPT_CODE=A") + "|" +
		/// Base64("OPT_VALUE=B"), which the PICKUP branch decodes.
		/// </summary>
		public String PK_DATA
		{
			get
			{
				return ZZGeneral.Base64Encoder("OPT_CODE=" + OPT_CODE)
					+ "|"
					+ ZZGeneral.Base64Encoder("OPT_VALUE=" + OPT_VALUE);
			}
		}


		public String USECURITY_CODE1
		{
			get { return _USECURITY_CODE1; }
			set { _USECURITY_CODE1 = value; }
		}
		public String USECURITY_CODE2
		{
			get { return _USECURITY_CODE2; }
			set { _USECURITY_CODE2 = value; }
		}
		public String USECURITY_CODE3
		{
			get { return _USECURITY_CODE3; }
			set { _USECURITY_CODE3 = value; }
		}
		public String USECURITY_CODE4
		{
			get { return _USECURITY_CODE4; }
			set { _USECURITY_CODE4 = value; }
		}
		public String USECURITY_CODE5
		{
			get { return _USECURITY_CODE5; }
			set { _USECURITY_CODE5 = value; }
		}
		public String USECURITY_CODE6
		{
			get { return _USECURITY_CODE6; }
			set { _USECURITY_CODE6 = value; }
		}
		public int USECURITY_RIGHT
		{
			get { return _USECURITY_RIGHT; }
			set { _USECURITY_RIGHT = value; }
		}

		public String UZADD_DATE
		{
			get { return _UZADD_DATE; }
			set { _UZADD_DATE = value; }
		}
		public String UZADD_USER
		{
			get { return _UZADD_USER; }
			set { _UZADD_USER = value; }
		}
		public String UZCHG_DATE
		{
			get { return _UZCHG_DATE; }
			set { _UZCHG_DATE = value; }
		}
		public String UZCHG_USER
		{
			get { return _UZCHG_USER; }
			set { _UZCHG_USER = value; }
		}
		#endregion
	}
}
