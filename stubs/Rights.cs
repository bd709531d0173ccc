// Stand-in for the framework's sign-in, rights, settings, defaults, captions and custom fields,
// each read from its table in stubs/framework.sql. XLiveManagement stands in for sign-in: there is
// no login page; a live block is a seeded row of ZZLIVEBLOCK naming its user.
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework
{
	public class XLiveManagement
	{
		static XLiveManagement instance = new XLiveManagement();
		public static XLiveManagement getInstance() { return instance; }
		public string DbName { get; set; }
		public VContexts this[string liveBlock]
		{
			get {
				return new StreamContext(DbName).Table("SELECT LOGON_ID, LOGON_LANG FROM ZZLIVEBLOCK WHERE ZZLIVE_BLOCK = @p0", liveBlock)
					.FirstOrDefault() ?? new VContexts();
			}
		}
	}

	public class ZZDocsPermission
	{
		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; }
		public bool AccessRight(string uid, string logonId, string right)
		{
			return Trans.Table("SELECT 1 FROM ZZDOCSRIGHT WHERE LOGON_ID = @p0 AND UID_CODE = @p1 AND RIGHT_CODE = @p2", logonId, uid, right).Count > 0;
		}
	}

	public class ZZDataPermission
	{
		public string ZZLiveBlock { get; set; }
		public StreamContext Trans { get; set; }
		public string TABLE_NAME { get; set; }
		public string ZZLOGON_ID { get; set; }
		public VContexts ACCESS_AUTH = new VContexts();

		public void DataAccessRight()
		{
			ACCESS_AUTH = Trans.Table("SELECT * FROM ZZDATARIGHT WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME)
				.FirstOrDefault() ?? new VContexts();
		}
		public void AccessCondition(Condition condition)
		{
			DataAccessRight();
			for (int i = 1; i <= 6; i++)
				if (ACCESS_AUTH.getValue("SECURITY_CODE" + i) != "") condition.Equals("ZSECURITY_CODE" + i, ACCESS_AUTH.getValue("SECURITY_CODE" + i));
		}
		public void UpdateCondition(Condition condition) { AccessCondition(condition); }
		public void DeleteCondition(Condition condition) { AccessCondition(condition); }
	}

	public class ZZSetting
	{
		public StreamContext Trans { get; set; }
		public string ZZLOGON_ID { get; set; }
		public bool getBoolean(string code, string defaultValue)
		{
			VContexts row = Trans.Table("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0", code).FirstOrDefault();
			return VContexts.IsTrue(row == null ? defaultValue : row.getValue("SETTING_VALUE"));
		}
	}

	public class ZZDefault
	{
		public string UID_CODE { get; set; }
		public string ZZLiveBlock { get; set; }
		public StreamContext Trans { get; set; }
		public string ZZLOGON_ID { get; set; }
		public string getDefault(string column, string value)
		{
			VContexts row = Trans.Table("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column).FirstOrDefault();
			return row == null ? value : row.getValue("DEFAULT_VALUE");
		}
		public int getDefault(string column, int value)
		{
			int i;
			return int.TryParse(getDefault(column, ""), out i) ? i : value;
		}
	}

	public class ZZCaptions
	{
		Dictionary<string, string> captions = new Dictionary<string, string>();
		public string DbName { get; set; }
		public void LoadCaption()
		{
			foreach (VContexts row in new StreamContext(DbName).Table("SELECT LABEL_ID, LANG_NAME FROM ZULABELM"))
				captions[row.getValue("LABEL_ID")] = row.getValue("LANG_NAME");
		}
		public string Caption(string uid, string labelId)
		{
			return captions.ContainsKey(labelId) ? captions[labelId] : labelId;
		}
	}

	public class ZZCDF
	{
		public string UID_CODE { get; set; }
		public StreamContext Trans { get; set; }
		public List<VContexts> ZZCDFS = new List<VContexts>();
		public void Process() { ZZCDFS = Trans.Table("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE); }
	}

	// The screen defines no field dependencies.
	public class XDepend
	{
		public string UID_CODE { get; set; }
		public StreamContext Trans { get; set; }
		public List<VContexts> Depends = new List<VContexts>();
		public void Process() { }
	}
}
