// Stand-in for the framework's general services (Ixlelin.Framework, .Business, .Util):
// the action and model base classes, event arguments, tracing, conversions and small helpers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Text;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework.Business
{
	public class BLogic
	{
		public string ZZLiveBlock { get; set; }
		public StreamContext Trans { get; set; }
		public string ZZLOGON_ID { get; set; }
	}

	public class XEventArgs
	{
		public string UDEF_CODE { get; set; }
		public string Events { get; set; }
		public string STATUS_CODE { get; set; }
		public string Sender { get; set; }
		public int Top { get; set; }
		public NameValueCollection Data = new NameValueCollection();
	}

	public class BaseAction
	{
		public StreamContext Trans { get; set; }
		public string DbName { get; set; }
		public string ZZEventArgs { get; set; }
		public string ZZVIEW_STATUS_CODE { get; set; }

		public virtual void OnInit(HttpContext objHttpContext) { }
		public virtual void Render(System.Web.UI.HtmlTextWriter objTextWriter) { }
		public virtual void OnRetrieve(string cDefined_Code) { }
		public virtual void OnDefault() { }
		public virtual void OnAddNew() { }
		public virtual void OnUpdate() { }
		public virtual void OnDelete() { }
		public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }

		// ZZEventArgs is "ACTION" or "ACTION:DEFINED".
		public virtual void Process()
		{
			if (string.IsNullOrEmpty(ZZEventArgs)) return;
			string[] parts = ZZEventArgs.Split(new[] { ':' }, 2);
			string defined = parts.Length > 1 ? parts[1] : "";
			switch (parts[0]) {
			case "RETRIEVE": OnRetrieve(defined); break;
			case "DEFAULT": OnDefault(); break;
			case "ADDNEW": OnAddNew(); break;
			case "UPDATE": OnUpdate(); break;
			case "DELETE": OnDelete(); break;
			default: OnUserDef(parts[0], defined); break;
			}
		}
	}
}

namespace Ixlelin.Framework
{
	using Ixlelin.Framework.Util;

	public class LogisticException : Exception
	{
		public LogisticException(string name, string logistic, string refx) : base(name + ": " + logistic + " " + refx)
		{
			Name = name;
			Logistic = logistic;
			Refx = refx;
		}
		public string Name { get; set; }
		public string Logistic { get; set; }
		public string Refx { get; set; }
	}

	public static class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG;
		public static void Debug(string file, string text)
		{
			if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine(file + ": " + text);
		}
		public static void Error(string file, object error) { Console.Error.WriteLine(file + ": " + error); }
	}

	public static class ZZGeneral
	{
		public static string XRequest(string name)
		{
			HttpContext c = HttpContext.Current;
			return c == null ? "" : UI.Html.Field(c, name) ?? "";
		}
		// Read from the program's App.config; System.Web's own configuration system has no site here.
		public static string DbName()
		{
			KeyValueConfigurationElement e = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["DbName"];
			return e == null ? "" : e.Value;
		}
		public static string Base64Encoder(string text) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(text)); }
	}

	public class Spliter
	{
		string text;
		Dictionary<string, string> values = new Dictionary<string, string>();

		public Spliter(string text) { this.text = text ?? ""; }
		public char Separator { get; set; }
		public char Separatorb { get; set; }
		public bool DecodeBase64 { get; set; }
		public void Split()
		{
			foreach (string part in text.Split(Separator)) {
				string s = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(part)) : part;
				int at = s.IndexOf(Separatorb);
				if (at >= 0) values[s.Substring(0, at)] = s.Substring(at + 1);
			}
		}
		public string this[string name] { get { return values.ContainsKey(name) ? values[name] : ""; } }
	}

	public class ZZHDKeyLib
	{
		public StreamContext Trans { get; set; }
	}

	public class XOption
	{
		public string UID_CODE { get; set; }
		public StreamContext Trans { get; set; }
	}
}

namespace Ixlelin.Framework.Util
{
	public static class Util
	{
		public static bool IsNullOrEmpty(string text) { return string.IsNullOrEmpty(text); }
	}

	public class XConvert
	{
		public string ZZLiveBlock { get; set; }
		public StreamContext Trans { get; set; }
		public string ToString(object value) { return value == null ? "" : value.ToString(); }
		public int ToInt(string text)
		{
			int i;
			return int.TryParse(text, out i) ? i : 0;
		}
		public string ToDateTimeString(DateTime date) { return date == DateTime.MinValue ? "" : date.ToString("yyyy-MM-dd HH:mm:ss"); }
	}

	public class VContexts
	{
		internal Dictionary<string, string> Values = new Dictionary<string, string>();

		public string this[string key]
		{
			get { return getValue(key); }
			set { Values[key] = value ?? ""; }
		}
		public string getValue(string key) { return key != null && Values.ContainsKey(key) ? Values[key] : ""; }
		public int getInteger(string key)
		{
			int i;
			return int.TryParse(getValue(key), out i) ? i : 0;
		}
		public bool getBoolean(string key) { return IsTrue(getValue(key)); }
		internal static bool IsTrue(string text) { return Array.IndexOf(new[] { "YES", "Y", "1", "true" }, text) >= 0; }
	}
}
