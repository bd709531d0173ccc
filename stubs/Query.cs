// Stand-in for the framework's query definitions (Ixlelin.Framework.Process): a query is the list
// of TABLE.COLUMN rows of ZZUSQL; its clauses keep their values as parameters, which the
// StreamContext holds for the statement text until QueryRows opens it.
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Process
{
	public class ZZSQLStatement
	{
		public StreamContext Trans { get; set; }
		public string UID_CODE { get; set; }
		public string ZZLiveBlock { get; set; }
		public int Restrict { get; set; }
		public ZZQLite oZZQLite = new ZZQLite();

		public void Process(string usqlCode)
		{
			oZZQLite.Trans = Trans;
			oZZQLite.Restrict = Restrict;
			foreach (VContexts c in Trans.Table("SELECT TABLE_NAME, COLUMN_NAME FROM ZZUSQL WHERE USQL_CODE = @p0 ORDER BY ORDINAL", usqlCode))
				oZZQLite.AttributeMappings.Add(new AttributeMapping { Name = c.getValue("COLUMN_NAME"), TableName = c.getValue("TABLE_NAME"), ColumnName = c.getValue("COLUMN_NAME") });
		}
	}

	public class ZZQLite
	{
		internal StreamContext Trans;
		internal int Restrict;
		List<string> clauses = new List<string>();
		List<object> values = new List<object>();

		public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();
		public string SQLStatement { get; set; }

		// kind "" : the column contains value; "ZZLOOKUP_ANY_COLUMN": any of the ';'-separated columns does.
		public void AddXWhereClause(string kind, string columns, string value)
		{
			if (string.IsNullOrEmpty(columns) || string.IsNullOrEmpty(value)) return;
			IEnumerable<string> list = kind == "ZZLOOKUP_ANY_COLUMN" ? columns.Split(';') : new[] { columns };
			List<string> known = list.Select(Column).Where(c => c != null).ToList();
			if (known.Count == 0) return;
			clauses.Add(string.Join(" OR ", known.Select(c => c + " LIKE @p" + values.Count)));
			values.Add("%" + value + "%");
		}

		internal void AddEqual(string column, string value)
		{
			if (string.IsNullOrEmpty(value) || Column(column) == null) return;
			clauses.Add(Column(column) + " = @p" + values.Count);
			values.Add(value);
		}

		// A column of the query, as "TABLE.COLUMN" or "COLUMN"; null for any other text.
		string Column(string name)
		{
			AttributeMapping m = AttributeMappings.FirstOrDefault(a => a.TableName + "." + a.ColumnName == name || a.ColumnName == name);
			return m == null ? null : m.TableName + "." + m.ColumnName;
		}

		public void Make()
		{
			List<string> columns = AttributeMappings.Select(a => a.TableName + "." + a.ColumnName).ToList();
			SQLStatement = "SELECT " + string.Join(", ", columns) + " FROM " + AttributeMappings.First().TableName
				+ (clauses.Count == 0 ? "" : " WHERE " + string.Join(" AND ", clauses.Select(c => "(" + c + ")")))
				+ " ORDER BY " + string.Join(", ", columns) + (Restrict > 0 ? " LIMIT " + Restrict : "");
			Trans.Bound[SQLStatement] = values.ToArray();
		}
	}

	public class QueryRows
	{
		StreamContext trans;
		List<object[]> rows;
		int at;

		public QueryRows(StreamContext trans) { this.trans = trans; }
		public string CommandText { get; set; }
		public int Top { get; set; }
		public void Open()
		{
			object[] args;
			rows = trans.Rows(CommandText, trans.Bound.TryGetValue(CommandText, out args) ? args : new object[0], Top);
			at = 0;
		}
		public bool EOF { get { return at >= rows.Count; } }
		public object this[int column] { get { return rows[at][column]; } }
		public void MoveNext() { at++; }
		public void Close() { rows = null; }
	}

	public class ZZCOLUMN
	{
		public StreamContext Trans { get; set; }
		public bool PK_COLUMN_BIT { get; set; }
		public void getDefault(string table, string column) { PK_COLUMN_BIT = Trans.KeyColumns(table).Contains(column); }
	}
}

namespace Ixlelin.Framework
{
	// A small row set: the declared columns, then one row per Update, each with its PK_DATA.
	public class Wxf
	{
		Dictionary<string, object> row;
		public List<string> Columns = new List<string>();
		public List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();

		public void XDeclareStart() { Columns.Clear(); Rows.Clear(); }
		public void XDeclare(AttributeMapping mapping) { Columns.Add(mapping.Name); }
		public void XDeclareFinal() { }
		public void AddNew() { row = new Dictionary<string, object>(); }
		public object this[string name]
		{
			get { object v; return row != null && row.TryGetValue(name, out v) ? v : null; }
			set { row[name] = value; }
		}
		public string PK_DATA
		{
			get { return (string)this["PK_DATA"]; }
			set { this["PK_DATA"] = value; }
		}
		public void Update() { Rows.Add(row); }
	}
}
