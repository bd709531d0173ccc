using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web.SessionState;
using Ixlelin.Framework;
using Mono.Data.Sqlite;
using UID02602BHost;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// One user's browser on the screen, on a database made fresh from the two SQL files: each page
// goes through the host's own request handling, and a post sends back the page's form fields.
public class Screen
{
	const string Url = "http://127.0.0.1:8080/UID02602B";
	HttpSessionStateContainer session = Program.NewSession("tests");
	public string Html = "";

	public Screen()
	{
		File.Delete(ZZGeneral.DbName());
		Program.CreateDatabase(ZZGeneral.DbName());
	}

	public Screen Open(string liveBlock = "DEMO", string optCode = "COLOR")
	{
		Html = Program.Handle(Url, "ZZLiveBlock=" + liveBlock + "&lnk_ZNOPTDTM_OPT_CODE=" + optCode, session);
		return this;
	}

	// Presses a button: ZZEventArgs, ZZEventStatus and ZZEventOpts, with fields changed as "name=value"
	// ("name" alone leaves the field out).
	public Screen Post(string args, string status = "VIEW", string opts = "", params string[] changes)
	{
		Dictionary<string, string> form = Regex.Matches(Html, "<(?:input|select)[^>]* name=\"([^\"]*)\"(?: value=\"([^\"]*)\")?")
			.Cast<Match>().GroupBy(m => m.Groups[1].Value).ToDictionary(g => g.Key, g => WebUtility.HtmlDecode(g.First().Groups[2].Value));
		form["ZZEventArgs"] = args;
		form["ZZEventStatus"] = status;
		form["ZZEventOpts"] = opts;
		foreach (string change in changes) {
			string[] nv = change.Split(new[] { '=' }, 2);
			if (nv.Length == 1) form.Remove(nv[0]); else form[nv[0]] = nv[1];
		}
		Html = Program.Handle(Url, string.Join("&", form.Select(f => f.Key + "=" + WebUtility.UrlEncode(f.Value))), session);
		return this;
	}

	public string Field(string name)
	{
		Match m = Regex.Match(Html, "name=\"" + name + "\" value=\"([^\"]*)\"");
		return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
	}
	public string Value { get { return Field("Txt_ZNOPTDTM_OPT_VALUE"); } }
	public string[] Exceptions { get { return Regex.Matches(Html, "class=\"exception\" title=\"(\\w+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray(); } }

	// The grid's rows as OPT_VALUE, the current one marked with '*'.
	public string[] Grid
	{
		get {
			return Regex.Matches(Html, "<tr( class=\"current\")?><td><a.*?</td><td>[^<]*</td><td>([^<]*)</td>").Cast<Match>()
				.Select(m => (m.Groups[1].Success ? "*" : "") + m.Groups[2].Value).ToArray();
		}
	}
	public string PkData(string optValue)
	{
		return Regex.Match(Html, "PICKUP&#39;,&#39;VIEW&#39;,&#39;([^&]*)&#39;[^\n]*?<td>" + optValue + "</td>").Groups[1].Value;
	}

	// Rows of a statement, each as its columns joined with '|'; values go as parameters @p0, @p1, ...
	public static List<string> Query(string sql, params object[] values)
	{
		List<string> rows = new List<string>();
		using (SqliteConnection db = new SqliteConnection("Data Source=" + ZZGeneral.DbName())) {
			db.Open();
			using (SqliteCommand c = db.CreateCommand()) {
				c.CommandText = sql;
				for (int i = 0; i < values.Length; i++) c.Parameters.AddWithValue("@p" + i, values[i]);
				using (SqliteDataReader r = c.ExecuteReader())
					while (r.Read()) rows.Add(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(r.GetValue)));
			}
		}
		return rows;
	}
}
