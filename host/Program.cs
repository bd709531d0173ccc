// The host example: does the web host's part for screen UID02602B and no more. It listens with
// HttpListener, builds a System.Web.HttpContext for each request with an in-memory session kept
// per cookie, plays the parent tab UID02602A on a first load, and runs the screen's action.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.UserPanel;
using Mono.Data.Sqlite;

namespace UID02602BHost
{
	public static class Program
	{
		/// <summary>
		/// Sessions are keyed by the ZZSession cookie value. Main handles one request at a time on
		/// a single thread, so the dictionary is read and written without locking.
		/// </summary>
		static Dictionary<string, HttpSessionStateContainer> sessions = new Dictionary<string, HttpSessionStateContainer>();

		public static void Main()
		{
			// Makes relative paths, such as a relative DbName, resolve in the program's folder
			// rather than in the folder the program was started from.
			Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
			// Without an Address setting the listener takes loopback port 8080. An HttpListener
			// prefix must end with a slash.
			string address = ConfigurationManager.AppSettings["Address"] ?? "http://127.0.0.1:8080/";
			if (!File.Exists(ZZGeneral.DbName())) CreateDatabase(ZZGeneral.DbName());
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(address);
			listener.Start();
			Console.WriteLine("Serving " + address + "UID02602B?ZZLiveBlock=DEMO&lnk_ZNOPTDTM_OPT_CODE=COLOR");
			while (true) {
				HttpListenerContext call = listener.GetContext();
				try {
					// A POST passes its form body and a GET passes its URL query without the '?'.
					// Either way Handle gets name=value pairs, and posted fields reach System.Web
					// as query-string fields.
					string query = call.Request.HttpMethod == "POST" ? new StreamReader(call.Request.InputStream).ReadToEnd() : call.Request.Url.Query.TrimStart('?');
					Cookie cookie = call.Request.Cookies["ZZSession"];
					// A cookie is kept only if it names a session still held. A missing or unknown
					// cookie, as after a restart, gets a new 32-hex-digit id and a Set-Cookie with
					// path /.
					string id = cookie != null && sessions.ContainsKey(cookie.Value) ? cookie.Value : Guid.NewGuid().ToString("N");
					if (!sessions.ContainsKey(id)) {
						sessions[id] = NewSession(id);
						call.Response.AppendCookie(new Cookie("ZZSession", id, "/"));
					}
					byte[] page = Encoding.UTF8.GetBytes(Handle(call.Request.Url.GetLeftPart(UriPartial.Path), query, sessions[id]));
					call.Response.ContentType = "text/html; charset=utf-8";
					call.Response.OutputStream.Write(page, 0, page.Length);
				} catch (Exception e) {
					Console.Error.WriteLine(e);
					// Any failure is logged and answered with status 500, and the loop goes on to
					// the next request.
					call.Response.StatusCode = 500;
				}
				call.Response.Close();
			}
		}

		public static HttpSessionStateContainer NewSession(string id)
		{
			// The arguments give an empty item collection, a 20-minute timeout, a new session,
			// cookie mode, in-process storage and no read-only flag.
			return new HttpSessionStateContainer(id, new SessionStateItemCollection(), new HttpStaticObjectsCollection(),
				20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
		}

		// One request: query is the query string, or the posted form body.
		public static string Handle(string url, string query, HttpSessionStateContainer session)
		{
			// The response writes to a discarded StringWriter; the returned page comes from
			// rendering the screen, not from this response.
			HttpContext context = new HttpContext(new HttpRequest("", url, query), new HttpResponse(new StringWriter()));
			SessionStateUtility.AddHttpSessionStateToContext(context, session);
			// Code that reads HttpContext.Current, such as ZZGeneral.XRequest and dbTab.Create,
			// sees this request only while it is set. The finally clears it, even after an
			// exception.
			HttpContext.Current = context;
			try {
				// A first load has no IsPostBack but carries lnk_ZNOPTDTM_OPT_CODE, which is COLOR
				// for the printed URL. That code is stored in the session panels under UID02602A
				// and XOPT_CODE before the screen runs.
				if (ZZGeneral.XRequest("IsPostBack") == "" && ZZGeneral.XRequest("lnk_ZNOPTDTM_OPT_CODE") != "") {
					dbTab parent = new dbTab { UID_CODE = "UID02602A" };
					parent.Create();
					parent.Panels["UID02602A", "XOPT_CODE"] = ZZGeneral.XRequest("lnk_ZNOPTDTM_OPT_CODE");
				}
				UID02602BUI screen = new UID02602BUI();
				screen.OnInit(context);
				screen.Process();
				StringWriter html = new StringWriter();
				screen.Render(new HtmlTextWriter(html));
				return html.ToString();
			} finally {
				HttpContext.Current = null;
			}
		}

		public static void CreateDatabase(string dbName)
		{
			using (SqliteConnection db = new SqliteConnection("Data Source=" + dbName)) {
				db.Open();
				// UID02602B.sql runs before framework.sql, each file read from the program folder
				// as one command text. SQLite creates the database file on Open when it is
				// missing.
				foreach (string script in new[] { "UID02602B.sql", "framework.sql" })
					using (SqliteCommand sql = db.CreateCommand()) {
						sql.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, script));
						sql.ExecuteNonQuery();
					}
			}
		}
	}
}
