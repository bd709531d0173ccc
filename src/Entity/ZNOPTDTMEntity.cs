/*
 * Maps one ZNOPTDTM row to an object. Every public property carries an AttributeMapping that names
 * the ZNOPTDTM table and one of its columns, which lets an ORM reading these attributes build its
 * column list, fill the properties and write them back. String properties start as empty strings
 * rather than null. The int properties start at 0 and the DateTime properties at
 * DateTime.MinValue.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// A row of ZNOPTDTM: one value of an option, keyed by OPT_CODE and OPT_VALUE, with its
	/// audit and security columns.
	/// </summary>
	public class ZNOPTDTMEntity : EntityObject
	{
		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "OPT_CODE")]
		public String OPT_CODE { get; set; } = "";
		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "OPT_VALUE")]
		public String OPT_VALUE { get; set; } = "";
		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "LABEL_ID")]
		public String LABEL_ID { get; set; } = "";
		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "ORDINAL")]
		public int ORDINAL { get; set; }

		/// <summary>
		/// Both dates are plain DateTime, not nullable, so an unset date is DateTime.MinValue
		/// rather than null.
		/// </summary>
		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "ZADD_DATE")]
		public DateTime ZADD_DATE { get; set; }
		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "ZADD_USER")]
		public String ZADD_USER { get; set; } = "";
		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "ZCHG_DATE")]
		public DateTime ZCHG_DATE { get; set; }
		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "ZCHG_USER")]
		public String ZCHG_USER { get; set; } = "";

		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "ZSECURITY_CODE1")]
		public String ZSECURITY_CODE1 { get; set; } = "";
		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "ZSECURITY_CODE2")]
		public String ZSECURITY_CODE2 { get; set; } = "";
		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "ZSECURITY_CODE3")]
		public String ZSECURITY_CODE3 { get; set; } = "";
		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "ZSECURITY_CODE4")]
		public String ZSECURITY_CODE4 { get; set; } = "";
		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "ZSECURITY_CODE5")]
		public String ZSECURITY_CODE5 { get; set; } = "";
		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "ZSECURITY_CODE6")]
		public String ZSECURITY_CODE6 { get; set; } = "";
		/// <summary>
		/// This is the only numeric security column; the six codes above are strings.
		/// </summary>
		[AttributeMapping(TableName = "ZNOPTDTM", ColumnName = "ZSECURITY_RIGHT")]
		public int ZSECURITY_RIGHT { get; set; }
	}
}
