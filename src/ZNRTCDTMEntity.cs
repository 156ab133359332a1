/*
 * Holds the column values of one ZNRTCDTM row as properties. Each property carries an
 * AttributeMapping naming the table and the column of the same name, so a data layer that reads
 * those attributes can map rows to and from this object.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// One row of ZNRTCDTM (terminal access-right codes); the key is ACCESS_RT_CODE.
	/// </summary>
	public class ZNRTCDTMEntity : EntityObject
	{
		/// <summary>
		/// Every string property starts as "" rather than null, so a new entity carries empty text
		/// in each string column until it is set.
		/// </summary>
		[AttributeMapping(TableName = "ZNRTCDTM", ColumnName = "ACCESS_RT_CODE")]
		public string ACCESS_RT_CODE { get; set; } = "";
		[AttributeMapping(TableName = "ZNRTCDTM", ColumnName = "ACCESS_RT_NAME01")]
		public string ACCESS_RT_NAME01 { get; set; } = "";
		/// <summary>
		/// This property has no initializer, so a new entity holds DateTime.MinValue here until a
		/// value is set; the same holds for ZCHG_DATE.
		/// </summary>
		[AttributeMapping(TableName = "ZNRTCDTM", ColumnName = "ZADD_DATE")]
		public DateTime ZADD_DATE { get; set; }
		[AttributeMapping(TableName = "ZNRTCDTM", ColumnName = "ZADD_USER")]
		public string ZADD_USER { get; set; } = "";
		[AttributeMapping(TableName = "ZNRTCDTM", ColumnName = "ZCHG_DATE")]
		public DateTime ZCHG_DATE { get; set; }
		[AttributeMapping(TableName = "ZNRTCDTM", ColumnName = "ZCHG_USER")]
		public string ZCHG_USER { get; set; } = "";
		[AttributeMapping(TableName = "ZNRTCDTM", ColumnName = "ZSECURITY_CODE1")]
		public string ZSECURITY_CODE1 { get; set; } = "";
		[AttributeMapping(TableName = "ZNRTCDTM", ColumnName = "ZSECURITY_CODE2")]
		public string ZSECURITY_CODE2 { get; set; } = "";
		[AttributeMapping(TableName = "ZNRTCDTM", ColumnName = "ZSECURITY_CODE3")]
		public string ZSECURITY_CODE3 { get; set; } = "";
		[AttributeMapping(TableName = "ZNRTCDTM", ColumnName = "ZSECURITY_CODE4")]
		public string ZSECURITY_CODE4 { get; set; } = "";
		[AttributeMapping(TableName = "ZNRTCDTM", ColumnName = "ZSECURITY_CODE5")]
		public string ZSECURITY_CODE5 { get; set; } = "";
		[AttributeMapping(TableName = "ZNRTCDTM", ColumnName = "ZSECURITY_CODE6")]
		public string ZSECURITY_CODE6 { get; set; } = "";
		/// <summary>
		/// This is the only int column, so a new entity holds 0 here until it is set.
		/// </summary>
		[AttributeMapping(TableName = "ZNRTCDTM", ColumnName = "ZSECURITY_RIGHT")]
		public int ZSECURITY_RIGHT { get; set; }
	}
}
