using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// A row of the label master ZULABELM: a label id and its caption.
	/// </summary>
	public class ZULABELMEntity : EntityObject
	{
		[AttributeMapping(TableName = "ZULABELM", ColumnName = "LABEL_ID")]
		public String LABEL_ID { get; set; } = "";

		[AttributeMapping(TableName = "ZULABELM", ColumnName = "LANG_NAME")]
		public String LANG_NAME { get; set; } = "";
	}
}
