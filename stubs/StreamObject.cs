// Stand-in for the missing in-house framework: the Dot.StreamObject data layer, written from its
// callers. It runs real SQL on the SQLite file named by DbName (Mono.Data.Sqlite), with values
// always passed as parameters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Ixlelin.Framework;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
	/// <summary>
	/// One connection to the database; a writeable context runs everything in one transaction,
	/// begun at first use and again after each Commit or RollBack.
	/// </summary>
	public class StreamContext
	{
		private string _DbName = "";
		private SqliteConnection _Connection;
		private SqliteTransaction _Transaction;
		public bool Writeable { get; set; }
		// Values of the statement that ZZQLite made last, read by QueryRows.
		internal List<object> Parameters = new List<object>();

		public StreamContext(string cDbName)
		{
			this._DbName = cDbName;
		}

		internal SqliteDataReader Reader(string cSQL, IList<object> objValues)
		{
			try
			{
				if (this._Connection == null)
				{
					this._Connection = new SqliteConnection("Data Source=" + System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, this._DbName));
					this._Connection.Open();
				}
				if (this.Writeable && this._Transaction == null)
					this._Transaction = this._Connection.BeginTransaction();
				SqliteCommand objCommand = this._Connection.CreateCommand();
				objCommand.CommandText = cSQL;
				objCommand.Transaction = this._Transaction;
				for (int i = 0; i < objValues.Count; i++)
					objCommand.Parameters.AddWithValue("@p" + i, objValues[i]);
				return objCommand.ExecuteReader();
			}
			catch (SqliteException objException)
			{
				throw new LogisticException("StreamContext", "DataError", objException.Message);
			}
		}

		internal List<VContexts> Select(string cSQL, params object[] objValues)
		{
			List<VContexts> objRows = new List<VContexts>();
			using (SqliteDataReader objReader = this.Reader(cSQL, objValues))
			{
				while (objReader.Read())
				{
					VContexts objRow = new VContexts();
					for (int i = 0; i < objReader.FieldCount; i++)
						if (!objReader.IsDBNull(i))
							objRow[objReader.GetName(i)] = Convert.ToString(objReader.GetValue(i), CultureInfo.InvariantCulture);
					objRows.Add(objRow);
				}
			}
			return objRows;
		}

		internal List<string> KeyColumns(string cTABLE_NAME)
		{
			return this.Select("SELECT name FROM pragma_table_info(@p0) WHERE pk > 0 ORDER BY pk", cTABLE_NAME).ConvertAll(x => x["name"]);
		}

		public void Commit()
		{
			if (this._Transaction != null)
				this._Transaction.Commit();
			this._Transaction = null;
		}

		public void RollBack()
		{
			if (this._Transaction != null)
				this._Transaction.Rollback();
			this._Transaction = null;
		}

		/// <summary>
		/// Rolls back what was not committed and closes the connection.
		/// </summary>
		public void Close()
		{
			this.RollBack();
			if (this._Connection != null)
				this._Connection.Close();
			this._Connection = null;
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve objRetrieve) where T : EntityObject
		{
			List<T> objEntitys = new List<T>();
			List<object> objValues = new List<object>();
			foreach (VContexts objRow in this.Select(objRetrieve.SQL(objValues), objValues.ToArray()))
			{
				T objEntity = (T)Activator.CreateInstance(objRetrieve.EntityType);
				this.Fill(objEntity, objRow, objRetrieve.Mappings);
				objEntitys.Add(objEntity);
			}
			return objEntitys;
		}

		/// <summary>
		/// The first entity that matches, or null.
		/// </summary>
		public EntityObject RetrieveEntity(CriteriaRetrieve objRetrieve)
		{
			objRetrieve.Top = 1;
			List<EntityObject> objEntitys = this.RetrieveEntitys<EntityObject>(objRetrieve);
			return objEntitys.Count > 0 ? objEntitys[0] : null;
		}

		/// <summary>
		/// Fills the entity from the row of its key, and marks it Verified when there is one.
		/// </summary>
		public void RetrieveEntity(EntityObject objEntity)
		{
			List<object> objValues = new List<object>();
			CriteriaRetrieve objRetrieve = this.KeyCriteria(objEntity);
			foreach (VContexts objRow in this.Select(objRetrieve.SQL(objValues), objValues.ToArray()))
				this.Fill(objEntity, objRow, objRetrieve.Mappings);
		}

		/// <summary>
		/// Inserts an entity that is not Verified, else updates its row by key.
		/// </summary>
		public void SaveChanges(EntityObject objEntity)
		{
			List<AttributeMapping> objMappings = AttributeMapping.Of(objEntity.GetType());
			List<object> objValues = new List<object>();
			List<string> objColumns = new List<string>();
			foreach (AttributeMapping objMapping in objMappings)
			{
				object objValue = objMapping.Property.GetValue(objEntity, null);
				objColumns.Add(objMapping.ColumnName + " = @p" + objValues.Count);
				objValues.Add(DateTime.MinValue.Equals(objValue) ? DBNull.Value : objValue);
			}
			string cSQL;
			if (!objEntity.Verified)
				cSQL = "INSERT INTO " + objMappings[0].TableName + " (" + string.Join(", ", objMappings.ConvertAll(x => x.ColumnName))
					+ ") VALUES (" + string.Join(", ", Enumerable.Range(0, objValues.Count).Select(i => "@p" + i)) + ")";
			else
				cSQL = "UPDATE " + objMappings[0].TableName + " SET " + string.Join(", ", objColumns) + this.KeyCriteria(objEntity).Where(objValues);
			this.Reader(cSQL, objValues).Close();
			objEntity.Verified = true;
		}

		public void DeleteEntity(EntityObject objEntity)
		{
			List<object> objValues = new List<object>();
			CriteriaRetrieve objRetrieve = this.KeyCriteria(objEntity);
			this.Reader("DELETE FROM " + objRetrieve.Mappings[0].TableName + objRetrieve.Where(objValues), objValues).Close();
		}

		private CriteriaRetrieve KeyCriteria(EntityObject objEntity)
		{
			CriteriaRetrieve objRetrieve = new CriteriaRetrieve(objEntity.GetType());
			Condition objCondition = objRetrieve.NewCondition();
			List<string> objKeys = this.KeyColumns(objRetrieve.Mappings[0].TableName);
			foreach (AttributeMapping objMapping in objRetrieve.Mappings)
				if (objKeys.Contains(objMapping.ColumnName))
					objCondition.Equals(objMapping.ColumnName, Convert.ToString(objMapping.Property.GetValue(objEntity, null)));
			return objRetrieve;
		}

		private void Fill(EntityObject objEntity, VContexts objRow, List<AttributeMapping> objMappings)
		{
			foreach (AttributeMapping objMapping in objMappings)
			{
				Type objType = objMapping.Property.PropertyType;
				if (objRow[objMapping.ColumnName] != "" || objType == typeof(string))
					objMapping.Property.SetValue(objEntity, Convert.ChangeType(objRow[objMapping.ColumnName], objType, CultureInfo.InvariantCulture), null);
			}
			objEntity.Verified = true;
		}
	}

	public class EntityObject
	{
		public bool Verified { get; set; }
	}

	/// <summary>
	/// Maps a property to a column; a query's columns (ZZQLite) carry the same form.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		public string TableName { get; set; } = "";
		public string ColumnName { get; set; } = "";
		public string Name { get; set; } = "";
		internal PropertyInfo Property;

		internal static List<AttributeMapping> Of(Type objType)
		{
			List<AttributeMapping> objMappings = new List<AttributeMapping>();
			foreach (PropertyInfo objProperty in objType.GetProperties())
				foreach (AttributeMapping objMapping in objProperty.GetCustomAttributes(typeof(AttributeMapping), true))
				{
					objMapping.Property = objProperty;
					objMapping.Name = objProperty.Name;
					objMappings.Add(objMapping);
				}
			return objMappings;
		}

		/// <summary>
		/// The mapping of a column named plainly or as TABLE.COLUMN; null for any other name.
		/// </summary>
		internal static AttributeMapping Find(List<AttributeMapping> objMappings, string cName)
		{
			return objMappings.Find(x => x.ColumnName == cName || x.TableName + "." + x.ColumnName == cName);
		}
	}

	public class CriteriaRetrieve
	{
		internal Type EntityType;
		internal List<AttributeMapping> Mappings;
		private Condition _Condition;
		private List<string> _OrderBy = new List<string>();
		public int Top { get; set; }

		public CriteriaRetrieve(Type objType)
		{
			this.EntityType = objType;
			this.Mappings = AttributeMapping.Of(objType);
			this._Condition = new Condition(this.Mappings);
		}

		public Condition NewCondition()
		{
			this._Condition = new Condition(this.Mappings);
			return this._Condition;
		}

		public void OrderBy(string cColumn, bool bAsc)
		{
			AttributeMapping objMapping = AttributeMapping.Find(this.Mappings, cColumn);
			if (objMapping != null)
				this._OrderBy.Add(objMapping.ColumnName + (bAsc ? " ASC" : " DESC"));
		}

		internal string Where(List<object> objValues)
		{
			string cWhere = this._Condition.SQL(objValues);
			return cWhere == "" ? "" : " WHERE " + cWhere;
		}

		internal string SQL(List<object> objValues)
		{
			return "SELECT " + string.Join(", ", this.Mappings.ConvertAll(x => x.ColumnName)) + " FROM " + this.Mappings[0].TableName
				+ this.Where(objValues) + (this._OrderBy.Count > 0 ? " ORDER BY " + string.Join(", ", this._OrderBy) : "")
				+ (this.Top > 0 ? " LIMIT " + this.Top : "");
		}
	}

	/// <summary>
	/// Terms of one condition are AND-ed; its nested conditions are OR-ed with each other, and that
	/// group is AND-ed with the terms. A column that is not mapped adds nothing.
	/// </summary>
	public class Condition
	{
		private List<AttributeMapping> _Mappings;
		private List<string> _Terms = new List<string>();
		private List<object> _Values = new List<object>();
		private List<Condition> _Conditions = new List<Condition>();

		internal Condition(List<AttributeMapping> objMappings)
		{
			this._Mappings = objMappings;
		}

		public Condition NewCondition()
		{
			Condition objCondition = new Condition(this._Mappings);
			this._Conditions.Add(objCondition);
			return objCondition;
		}

		public void Equals(string cColumn, string cValue)
		{
			this.Add(cColumn, " = {0}", cValue);
		}

		public void GreaterThan(string cColumn, string cValue)
		{
			this.Add(cColumn, " > {0}", cValue);
		}

		public void LessThan(string cColumn, string cValue)
		{
			this.Add(cColumn, " < {0}", cValue);
		}

		/// <summary>
		/// Matches the rows whose column contains the value.
		/// </summary>
		public void Expression(string cColumn, string cValue)
		{
			this.Add(cColumn, " LIKE '%' || {0} || '%'", cValue);
		}

		private void Add(string cColumn, string cOperator, string cValue)
		{
			AttributeMapping objMapping = AttributeMapping.Find(this._Mappings, cColumn);
			if (objMapping == null)
				return;
			this._Terms.Add(objMapping.ColumnName + cOperator);
			this._Values.Add(cValue);
		}

		internal string SQL(List<object> objValues)
		{
			List<string> objParts = new List<string>();
			for (int i = 0; i < this._Terms.Count; i++)
			{
				objParts.Add(string.Format(this._Terms[i], "@p" + objValues.Count));
				objValues.Add(this._Values[i]);
			}
			List<string> objGroups = new List<string>();
			foreach (Condition objCondition in this._Conditions)
			{
				string cSQL = objCondition.SQL(objValues);
				if (cSQL != "")
					objGroups.Add("(" + cSQL + ")");
			}
			if (objGroups.Count > 0)
				objParts.Add("(" + string.Join(" OR ", objGroups) + ")");
			return string.Join(" AND ", objParts);
		}
	}

	/// <summary>
	/// Reads the rows of a statement one at a time, at most Top of them when Top is set.
	/// </summary>
	public class QueryRows
	{
		private StreamContext _Trans;
		private SqliteDataReader _Reader;
		private int _Count;
		public string CommandText { get; set; } = "";
		public int Top { get; set; }
		public bool EOF { get; private set; }

		public QueryRows(StreamContext objTrans)
		{
			this._Trans = objTrans;
		}

		public void Open()
		{
			this._Reader = this._Trans.Reader(this.CommandText, this._Trans.Parameters);
			this.MoveNext();
		}

		public void MoveNext()
		{
			this.EOF = (this.Top > 0 && this._Count >= this.Top) || !this._Reader.Read();
			this._Count++;
		}

		public object this[int index]
		{
			get { return this._Reader.GetValue(index); }
		}

		public void Close()
		{
			this._Reader.Close();
		}
	}

	public class LogisticException : Exception
	{
		public string Name { get; private set; }
		public string Logistic { get; private set; }
		public string Refx { get; private set; }

		public LogisticException(string cName, string cLogistic, string cRefx) : base(cName + " " + cLogistic + " " + cRefx)
		{
			this.Name = cName;
			this.Logistic = cLogistic;
			this.Refx = cRefx;
		}
	}

	/// <summary>
	/// Writes to the standard error, which the host keeps in its log; Debug only while
	/// IXLELIN_DEBUG_LOG is on.
	/// </summary>
	public static class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG { get; set; }

		public static void Debug(string cFileName, string cMessage, params object[] objArgs)
		{
			if (IXLELIN_DEBUG_LOG)
				Console.Error.WriteLine(cFileName + " DEBUG " + cMessage);
		}

		public static void Error(string cFileName, object objError, params object[] objArgs)
		{
			Console.Error.WriteLine(cFileName + " ERROR " + objError);
		}
	}
}
