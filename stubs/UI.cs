// Stand-in for the framework's screen (Ixlelin.Framework.UI): the components, the form, the
// lookup, the toolbar from ZZBTNS, the grid over a ZZUSQL query, the panels kept in the session,
// and the Window that reads a request into them and writes the page as one HTML form.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Process;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
	public class AComponent
	{
		public string Name { get; set; }
		public string Text { get; set; } = "";
		public string Caption { get; set; }
		public int Length { get; set; }
		public int Height { get; set; }
		public int Decimal_Point { get; set; }
		public string STATUS_CODE { get; set; } = "";
		public bool Compulsory { get; set; }
		public int COLSPAN { get; set; }
		public int ROWSPAN { get; set; }
		public int Index { get; set; }
		public bool NEW_LINE { get; set; }
		public bool NEW_CELL { get; set; }
		public bool LINE_REVEAL { get; set; }
		public string OnBlurEvents { get; set; } = "";

		internal virtual string InputType { get { return "text"; } }

		// A field is editable in the view states its STATUS_CODE lists; HIDDEN writes a hidden input.
		internal virtual void Render(HtmlTextWriter w, string viewStatus)
		{
			if (STATUS_CODE == "HIDDEN") {
				w.Write(Html.Input("hidden", Name, Text, ""));
				return;
			}
			bool edit = STATUS_CODE != "" && STATUS_CODE.Split(',').Contains(viewStatus);
			string more = (edit ? "" : InputType == "checkbox" ? " onclick=\"return false\"" : " readonly") + Html.Attr("size", Length.ToString())
				+ (OnBlurEvents == "" ? "" : Html.Attr("onblur", OnBlurEvents)) + (InputType == "checkbox" && VContexts.IsTrue(Text) ? " checked" : "");
			w.Write("<tr><th>" + Html.Encode(Caption) + (Compulsory ? " *" : "") + "</th><td>"
				+ Html.Input(InputType, Name, InputType == "checkbox" ? "Y" : Text, more) + "</td></tr>\n");
		}
	}

	public class WebTextBox : AComponent { }
	public class WebDigitBox : AComponent { }
	public class WebFloatBox : AComponent { }
	public class WebDateBox : AComponent { internal override string InputType { get { return "date"; } } }
	public class WebCheckBox : AComponent { internal override string InputType { get { return "checkbox"; } } }
	public class WebHideBox : AComponent { }
	public class WebCaption : AComponent
	{
		internal override void Render(HtmlTextWriter w, string viewStatus)
		{
			w.Write("<tr><th>" + Html.Encode(Caption) + "</th><td" + Html.Attr("id", Name) + ">" + Html.Encode(Text) + "</td></tr>\n");
		}
	}

	static class Html
	{
		internal static string Encode(string text) { return HttpUtility.HtmlEncode(text ?? ""); }
		internal static string Attr(string name, string value) { return " " + name + "=\"" + HttpUtility.HtmlAttributeEncode(value ?? "") + "\""; }
		internal static string Input(string type, string name, string value, string more)
		{
			return "<input" + Attr("type", type) + Attr("name", name) + Attr("value", value) + more + ">";
		}
		internal static string Post(string args, string status, string opts)
		{
			return Attr("onclick", "zzPost('" + args + "','" + status + "','" + opts + "');return false");
		}
		// A field of the request, query string or posted form; null when absent.
		internal static string Field(HttpContext context, string name)
		{
			return context.Request.QueryString[name] ?? context.Request.Form[name];
		}
		internal static IEnumerable<string> Fields(HttpContext context)
		{
			return context.Request.QueryString.AllKeys.Concat(context.Request.Form.AllKeys).Where(k => k != null);
		}
	}

	public class XForm
	{
		internal List<AComponent> Objects = new List<AComponent>();
		internal List<AComponent> Auths = new List<AComponent>();
		public string UID_CODE { get; set; }
		public string DbName { get; set; }
		public void AddObject(AComponent component) { Objects.Add(component); }
		public void AuthObject(AComponent component) { Auths.Add(component); }
		public void AddXDepend(List<VContexts> depends) { }
	}

	// The lookup's column chooser: a select, or a hidden input carrying its first value.
	public class WebOption
	{
		internal List<string[]> Options = new List<string[]>();
		public string Name { get; set; }
		public string Text { get; set; } = "";
		public string STATUS_CODE { get; set; }
		public string VIEW_STATUS_CODE { get; set; }
		public string VIEW_STAGEU_CODE { get; set; }
		public void Add(string value, string caption) { Options.Add(new[] { value, caption }); }
		internal void Render(HtmlTextWriter w)
		{
			if (STATUS_CODE == "HIDDEN") {
				w.Write(Html.Input("hidden", Name, Options.Count > 0 ? Options[0][0] : "", ""));
				return;
			}
			w.Write("<select" + Html.Attr("name", Name) + ">");
			foreach (string[] o in Options)
				w.Write("<option" + Html.Attr("value", o[0]) + (o[0] == Text ? " selected" : "") + ">" + Html.Encode(o[1]) + "</option>");
			w.Write("</select>");
		}
	}

	public class WebLookup
	{
		internal const string Name = "Txt_Quick_Lookup";
		public string UGET_CODE { get; set; }
		public StreamContext Trans { get; set; }
		public string DbName { get; set; }
		public WebOption XWebOption { get; set; }
		public string Text { get; set; } = "";
		internal void Render(HtmlTextWriter w)
		{
			w.Write("<div class=\"lookup\">");
			XWebOption.Render(w);
			w.Write(Html.Input("text", Name, Text, "") + "<button type=\"button\"" + Html.Post("RETRIEVE:LOOKUP", "VIEW", "") + ">Lookup</button></div>\n");
		}
	}

	// The status fields of the request: names starting with ZZ, LOGON_LANG and IsPostBack.
	public class XStatus
	{
		internal Dictionary<string, string> Values = new Dictionary<string, string>();
		public void OnInit(HttpContext context)
		{
			foreach (string key in Html.Fields(context))
				if (key.StartsWith("ZZ") || key == "LOGON_LANG" || key == "IsPostBack") Values[key] = Html.Field(context, key);
		}
		public string this[string key]
		{
			get { return Values.ContainsKey(key) ? Values[key] : ""; }
			set { Values[key] = value ?? ""; }
		}
	}

	public class WebPanels
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		Dictionary<string, VContexts> contexts = new Dictionary<string, VContexts>();
		public string this[string uid, string key]
		{
			get { string v; return values.TryGetValue(uid + "." + key, out v) ? v : ""; }
			set { values[uid + "." + key] = value ?? ""; }
		}
		public void setValue(string uid, string key, VContexts value) { contexts[uid + "." + key] = value; }
		public VContexts getVContexts(string uid, string key)
		{
			VContexts v;
			return contexts.TryGetValue(uid + "." + key, out v) ? v : new VContexts();
		}
	}

	// The panels live in the ASP.NET session, shared by the tabs of one user.
	public class dbTab
	{
		public string UID_CODE { get; set; }
		public StreamContext Trans { get; set; }
		public WebPanels Panels { get; set; }
		public void Create()
		{
			System.Web.SessionState.HttpSessionState session = HttpContext.Current == null ? null : HttpContext.Current.Session;
			Panels = session == null ? null : session["ZZPanels"] as WebPanels;
			if (Panels == null) Panels = new WebPanels();
			if (session != null) session["ZZPanels"] = Panels;
		}
	}

	public class WebBTNS
	{
		internal List<VContexts> Buttons = new List<VContexts>();
	}

	// The buttons of each ';'-separated set in ZZBTNS; one with a DATA_STATUS_CODE only when it is the entity's.
	public class ZZBTNS
	{
		public string BTNS_CODE { get; set; }
		public string UID_CODE { get; set; }
		public string BTN_CLASS_CODE { get; set; }
		public string VIEW_STAGEU_CODE { get; set; }
		public StreamContext Trans { get; set; }
		public string DATA_STATUS_CODE { get; set; }
		public WebBTNS BTNS { get; set; }
		public void Process()
		{
			BTNS = new WebBTNS();
			foreach (string code in BTNS_CODE.Split(';').Where(c => c != ""))
				BTNS.Buttons.AddRange(Trans.Table("SELECT * FROM ZZBTNS WHERE BTNS_CODE = @p0 ORDER BY ORDINAL", code)
					.Where(b => b.getValue("DATA_STATUS_CODE") == "" || b.getValue("DATA_STATUS_CODE") == DATA_STATUS_CODE));
		}
	}

	public class dbToolbar : ZZBTNS
	{
		public WebBTNS XWebBTNS { get { return BTNS; } }
	}

	// The grid: query USQL_CODE with the clauses added, PageSize rows of the page posted in "<Name>_PAGE".
	public class WebCellsPanel
	{
		List<Action<ZZQLite>> clauses = new List<Action<ZZQLite>>();
		Wxf rows = new Wxf();
		bool more;

		public string ZZMUKI_EDITION { get; set; }
		public string Name { get; set; }
		public string UID_CODE { get; set; }
		public string USQL_CODE { get; set; }
		public string STATUS_CODE { get; set; }
		public bool IsRender { get; set; }
		public string DbName { get; set; }
		public int PageSize { get; set; }
		public bool WxfLook_Up { get; set; }
		public VContexts VIEW_STATUS { get; set; } = new VContexts();
		public StreamContext Trans { get; set; }
		public string VIEW_STATUS_CODE { get; set; }
		public string VIEW_STAGEU_CODE { get; set; }
		public string ZZEventArgs { get; set; }
		public string Pointer_Value { get; set; }

		public void OnInit(HttpContext context) { VIEW_STATUS["PAGE"] = Html.Field(context, Name + "_PAGE"); }
		public void AddSimpleWhereClause(string table, string column, string value) { clauses.Add(q => q.AddEqual(table + "." + column, value)); }
		public void AddXWhereClause(string kind, string columns, string value) { clauses.Add(q => q.AddXWhereClause(kind, columns, value)); }

		public void Process()
		{
			int page = VIEW_STATUS.getInteger("PAGE");
			ZZSQLStatement statement = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE, Restrict = (page + 1) * PageSize + 1 };
			statement.Process(USQL_CODE);
			ZZQLite query = statement.oZZQLite;
			clauses.ForEach(c => c(query));
			query.Make();
			QueryRows found = new QueryRows(Trans) { CommandText = query.SQLStatement };
			found.Open();
			ZZCOLUMN key = new ZZCOLUMN { Trans = Trans };
			rows.XDeclareStart();
			query.AttributeMappings.ForEach(rows.XDeclare);
			for (int n = 0; !found.EOF; n++, found.MoveNext()) {
				more = n >= (page + 1) * PageSize;
				if (n < page * PageSize || more) continue;
				rows.AddNew();
				List<string> pk = new List<string>();
				for (int i = 0; i < query.AttributeMappings.Count; i++) {
					AttributeMapping m = query.AttributeMappings[i];
					rows[m.Name] = found[i];
					key.getDefault(m.TableName, m.ColumnName);
					if (key.PK_COLUMN_BIT) pk.Add(ZZGeneral.Base64Encoder(m.ColumnName + "=" + found[i]));
				}
				rows.PK_DATA = string.Join("|", pk);
				rows.Update();
			}
			found.Close();
		}

		internal void Render(HtmlTextWriter w)
		{
			int page = VIEW_STATUS.getInteger("PAGE");
			w.Write(Html.Input("hidden", Name + "_PAGE", page.ToString(), "") + "<table class=\"grid\"><tr><th></th>");
			rows.Columns.ForEach(c => w.Write("<th>" + Html.Encode(c) + "</th>"));
			w.Write("</tr>\n");
			foreach (Dictionary<string, object> row in rows.Rows) {
				w.Write("<tr" + ((string)row["PK_DATA"] == Pointer_Value ? " class=\"current\"" : "") + ">");
				w.Write("<td><a href=\"#\"" + Html.Post("RETRIEVE:PICKUP", "VIEW", (string)row["PK_DATA"]) + ">&gt;</a></td>");
				foreach (string c in rows.Columns) w.Write("<td>" + Html.Encode(Convert.ToString(row[c])) + "</td>");
				w.Write("</tr>\n");
			}
			w.Write("</table>\n");
			if (page > 0) w.Write(PageLink(page - 1, "Previous page"));
			if (more) w.Write(PageLink(page + 1, "Next page"));
		}

		string PageLink(int page, string text)
		{
			return "<a href=\"#\"" + Html.Attr("onclick", "document.forms[0]." + Name + "_PAGE.value=" + page + ";zzPost('','','');return false") + ">" + text + "</a> ";
		}
	}

	public class Window
	{
		List<XForm> forms = new List<XForm>();
		List<WebBTNS> toolbars = new List<WebBTNS>();
		WebLookup lookup;
		WebCellsPanel grid;
		string path = "/";

		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; }
		public string LOGON_LANG { get; set; }
		public string DbName { get; set; }
		public string VIEW_STATUS_CODE { get; set; }
		public string VIEW_STAGEU_CODE { get; set; }
		public XStatus WindowsStatus { get; set; }
		public string UID_CODE { get; set; }
		public string Template { get; set; }
		public List<LogisticException> Exceptions { get; set; }

		public void AddPanels(WebPanels panels) { }
		public void AddLookUp(WebLookup webLookup) { lookup = webLookup; }
		public void AddWebForm(XForm form) { forms.Add(form); }
		public void AddWxfPanel(WebCellsPanel panel) { grid = panel; }
		public void AddToolBar(WebBTNS buttons) { toolbars.Add(buttons); }

		// Copies each posted field into the component of that Name.
		public void OnInit(HttpContext context)
		{
			path = context.Request.Path;
			foreach (AComponent c in forms.SelectMany(f => f.Objects.Concat(f.Auths)))
				c.Text = Html.Field(context, c.Name) ?? c.Text;
			if (lookup != null) {
				lookup.Text = Html.Field(context, WebLookup.Name) ?? lookup.Text;
				lookup.XWebOption.Text = Html.Field(context, lookup.XWebOption.Name) ?? lookup.XWebOption.Text;
			}
		}

		public void Render(HtmlTextWriter w)
		{
			ZZCaptions captions = new ZZCaptions { DbName = DbName };
			captions.LoadCaption();
			w.Write("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>" + Html.Encode(UID_CODE) + "</title>\n"
				+ "<style>.current{font-weight:bold;background:#ffd}.exception{color:#b00}</style>\n"
				+ "<script>function zzPost(a,s,o){var f=document.forms[0];f.ZZEventArgs.value=a;f.ZZEventStatus.value=s;f.ZZEventOpts.value=o;f.submit();}</script>\n"
				+ "</head><body>\n<form method=\"post\"" + Html.Attr("action", path) + ">\n");
			foreach (string key in WindowsStatus.Values.Keys.Concat(new[] { "ZZEventArgs", "ZZEventStatus", "ZZEventOpts" }).Distinct().Where(k => k != "IsPostBack"))
				w.Write(Html.Input("hidden", key, key.StartsWith("ZZEvent") ? "" : WindowsStatus[key], "") + "\n");
			w.Write(Html.Input("hidden", "IsPostBack", "1", "") + "\n<ul>");
			foreach (LogisticException e in Exceptions ?? new List<LogisticException>())
				w.Write("<li class=\"exception\"" + Html.Attr("title", e.Logistic) + ">" + Html.Encode(e.Name + ": " + captions.Caption(UID_CODE, e.Logistic) + " " + e.Refx) + "</li>\n");
			w.Write("</ul>\n<div class=\"toolbar\">");
			foreach (VContexts b in toolbars.SelectMany(t => t.Buttons))
				w.Write("<button type=\"button\"" + Html.Post(b.getValue("EVENT_ARGS"), b.getValue("EVENT_STATUS"), "") + ">" + Html.Encode(b.getValue("CAPTION")) + "</button> ");
			w.Write("</div>\n");
			if (lookup != null) lookup.Render(w);
			foreach (XForm f in forms) {
				w.Write("<table class=\"form\">\n");
				foreach (AComponent c in f.Objects.OrderBy(c => c.Index)) c.Render(w, VIEW_STATUS_CODE);
				w.Write("</table>\n<table class=\"audit\">\n");
				foreach (AComponent c in f.Auths) c.Render(w, VIEW_STATUS_CODE);
				w.Write("</table>\n");
			}
			if (grid != null) grid.Render(w);
			w.Write("</form>\n</body></html>\n");
			w.Flush();
		}
	}
}
