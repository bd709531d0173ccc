// Stand-in for the framework's ORM (Dot.StreamObject): entities mapped with [AttributeMapping],
// read and written over SQLite through Mono.Data.Sqlite. Every value goes to SQL as a parameter;
// only the columns an entity maps reach the SQL text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ixlelin.Framework.Util;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		public string Name { get; set; }
		public string TableName { get; set; }
		public string ColumnName { get; set; }
	}

	public class EntityObject
	{
		public bool Verified { get; set; }
	}

	public class Condition
	{
		List<Tuple<string, string, object>> terms = new List<Tuple<string, string, object>>();
		List<Condition> groups = new List<Condition>();

		public void Equals(string column, object value) { Term(column, "=", value); }
		public void GreaterThan(string column, object value) { Term(column, ">", value); }
		public void LessThan(string column, object value) { Term(column, "<", value); }
		public void Expression(string column, string text)
		{
			if (!string.IsNullOrEmpty(column) && !string.IsNullOrEmpty(text)) Term(column, "LIKE", "%" + text + "%");
		}
		public Condition NewCondition()
		{
			Condition c = new Condition();
			groups.Add(c);
			return c;
		}
		void Term(string column, string op, object value) { terms.Add(Tuple.Create(column, op, value)); }

		// Terms joined with AND, child groups ORed among themselves and ANDed to the terms;
		// a term on a column that resolve() does not know is left out.
		internal string Sql(Func<string, string> resolve, List<object> args)
		{
			List<string> and = new List<string>();
			foreach (Tuple<string, string, object> t in terms) {
				string column = resolve(t.Item1);
				if (column == null) continue;
				args.Add(t.Item3);
				and.Add(column + " " + t.Item2 + " @p" + (args.Count - 1));
			}
			List<string> or = groups.Select(g => g.Sql(resolve, args)).Where(s => s != "").ToList();
			if (or.Count > 0) and.Add("(" + string.Join(" OR ", or) + ")");
			return string.Join(" AND ", and.Select(s => "(" + s + ")"));
		}
	}

	public class CriteriaRetrieve
	{
		internal Type EntityType;
		internal Condition Root = new Condition();
		internal string Order;
		internal bool Ascending = true;

		public CriteriaRetrieve(Type entityType) { EntityType = entityType; }
		public int Top { get; set; }
		public Condition NewCondition() { return Root; }
		public void OrderBy(string column, bool ascending)
		{
			Order = column;
			Ascending = ascending;
		}
	}

	public class StreamContext
	{
		string dbName;
		SqliteConnection connection;
		SqliteTransaction transaction;
		internal Dictionary<string, object[]> Bound = new Dictionary<string, object[]>();
		Dictionary<string, List<string>> keyColumns = new Dictionary<string, List<string>>();

		public StreamContext(string dbName) { this.dbName = dbName; }
		public bool Writeable { get; set; }

		public void Commit()
		{
			if (transaction != null) transaction.Commit();
			End();
		}
		public void RollBack()
		{
			if (transaction != null) transaction.Rollback();
			End();
		}
		public void Close() { RollBack(); }
		void End()
		{
			if (connection != null) connection.Dispose();
			connection = null;
			transaction = null;
		}

		// Runs one statement; a Writeable context keeps its connection and transaction open.
		internal T Run<T>(string sql, IList<object> args, Func<SqliteCommand, T> use)
		{
			SqliteConnection c = connection;
			if (c == null) {
				c = new SqliteConnection("Data Source=" + dbName);
				c.Open();
				if (Writeable) {
					connection = c;
					transaction = c.BeginTransaction();
				}
			}
			try {
				using (SqliteCommand cmd = c.CreateCommand()) {
					cmd.CommandText = sql;
					cmd.Transaction = transaction;
					for (int i = 0; i < args.Count; i++) cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
					return use(cmd);
				}
			} finally {
				if (!Writeable) c.Dispose();
			}
		}

		internal List<object[]> Rows(string sql, IList<object> args, int top)
		{
			return Run(sql, args, cmd => {
				List<object[]> rows = new List<object[]>();
				using (SqliteDataReader r = cmd.ExecuteReader())
					while ((top <= 0 || rows.Count < top) && r.Read()) {
						object[] row = new object[r.FieldCount];
						r.GetValues(row);
						rows.Add(row);
					}
				return rows;
			});
		}

		// The framework tables' rows, each a VContexts of column name to text.
		internal List<VContexts> Table(string sql, params object[] args)
		{
			return Run(sql, args, cmd => {
				List<VContexts> rows = new List<VContexts>();
				using (SqliteDataReader r = cmd.ExecuteReader())
					while (r.Read()) {
						VContexts row = new VContexts();
						for (int i = 0; i < r.FieldCount; i++) row[r.GetName(i)] = Convert.ToString(r.GetValue(i));
						rows.Add(row);
					}
				return rows;
			});
		}

		internal List<string> KeyColumns(string table)
		{
			if (!keyColumns.ContainsKey(table))
				keyColumns[table] = Table("PRAGMA table_info(\"" + table.Replace("\"", "") + "\")")
					.Where(c => c.getInteger("pk") > 0).OrderBy(c => c.getInteger("pk")).Select(c => c.getValue("name")).ToList();
			return keyColumns[table];
		}

		public List<EntityObject> RetrieveEntitys(CriteriaRetrieve criteria)
		{
			Mapping m = new Mapping(criteria.EntityType);
			List<string> keys = KeyColumns(m.Table);
			List<object> args = new List<object>();
			string where = criteria.Root.Sql(m.Resolve, args);
			string dir = criteria.Ascending ? " ASC" : " DESC";
			List<string> order = keys.ToList();
			string first = m.Resolve(criteria.Order ?? "");
			if (first != null) order.Insert(0, first);
			string sql = "SELECT " + string.Join(", ", m.Columns) + " FROM " + m.Table + (where == "" ? "" : " WHERE " + where)
				+ " ORDER BY " + string.Join(", ", order.Select(o => o + dir));
			return Rows(sql, args, criteria.Top).Select(row => m.Fill((EntityObject)Activator.CreateInstance(m.Type), row)).ToList();
		}

		public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
		{
			criteria.Top = 1;
			return RetrieveEntitys(criteria).FirstOrDefault();
		}

		public void RetrieveEntity(EntityObject entity)
		{
			Mapping m = new Mapping(entity.GetType());
			List<object> args;
			object[] row = Rows("SELECT " + string.Join(", ", m.Columns) + " FROM " + m.Table + KeyWhere(m, entity, out args), args, 1).FirstOrDefault();
			if (row != null) m.Fill(entity, row);
			else entity.Verified = false;
		}

		public void SaveChanges(EntityObject entity)
		{
			Mapping m = new Mapping(entity.GetType());
			List<object> args = m.Columns.Select(c => m.Value(entity, c)).ToList();
			Run("INSERT OR REPLACE INTO " + m.Table + " (" + string.Join(", ", m.Columns) + ") VALUES ("
				+ string.Join(", ", args.Select((a, i) => "@p" + i)) + ")", args, cmd => cmd.ExecuteNonQuery());
			entity.Verified = true;
		}

		public void DeleteEntity(EntityObject entity)
		{
			Mapping m = new Mapping(entity.GetType());
			List<object> args;
			Run("DELETE FROM " + m.Table + KeyWhere(m, entity, out args), args, cmd => cmd.ExecuteNonQuery());
			entity.Verified = false;
		}

		string KeyWhere(Mapping m, EntityObject entity, out List<object> args)
		{
			List<string> keys = KeyColumns(m.Table);
			args = keys.Select(k => m.Value(entity, k)).ToList();
			return " WHERE " + string.Join(" AND ", keys.Select((k, i) => k + " = @p" + i));
		}

		// The table and columns that an entity class maps with [AttributeMapping].
		class Mapping
		{
			internal Type Type;
			internal string Table;
			internal Dictionary<string, PropertyInfo> Properties = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
			internal List<string> Columns = new List<string>();

			internal Mapping(Type type)
			{
				Type = type;
				foreach (PropertyInfo p in type.GetProperties()) {
					AttributeMapping a = p.GetCustomAttribute<AttributeMapping>();
					if (a == null || (Table != null && a.TableName != Table)) continue;
					Table = a.TableName;
					Properties[a.ColumnName] = p;
					Columns.Add(a.ColumnName);
				}
			}

			// "COLUMN" or "TABLE.COLUMN" to a mapped column; null for anything else.
			internal string Resolve(string column)
			{
				int dot = column.IndexOf('.');
				if (dot >= 0 && column.Substring(0, dot) != Table) return null;
				column = column.Substring(dot + 1);
				return Properties.ContainsKey(column) ? Properties[column].GetCustomAttribute<AttributeMapping>().ColumnName : null;
			}

			internal object Value(EntityObject entity, string column)
			{
				object v = Properties[column].GetValue(entity);
				if (v is DateTime) return (DateTime)v == DateTime.MinValue ? null : ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss");
				return v;
			}

			internal EntityObject Fill(EntityObject entity, object[] row)
			{
				for (int i = 0; i < Columns.Count; i++) {
					PropertyInfo p = Properties[Columns[i]];
					object v = row[i] is DBNull ? null : row[i];
					if (p.PropertyType == typeof(DateTime)) p.SetValue(entity, v == null ? DateTime.MinValue : DateTime.Parse(v.ToString()));
					else if (p.PropertyType == typeof(int)) p.SetValue(entity, v == null ? 0 : Convert.ToInt32(v));
					else p.SetValue(entity, v == null ? "" : Convert.ToString(v));
				}
				entity.Verified = true;
				return entity;
			}
		}
	}
}
