// Stand-in for the SimpleSQL plugin (connection, query, generic data table), handing on to sqlite-net-pcl.
using System;
using System.Collections.Generic;
using SQLitePCL;

namespace SimpleSQL
{
	/// <summary>An open SQLite database file, read through sqlite-net (namespace SQLite).</summary>
	public class SQLiteConnection
	{
		readonly SQLite.SQLiteConnection connection;

		/// <summary>Opens an existing database file for reading; a file that cannot be opened throws SQLiteException.</summary>
		public SQLiteConnection(string path)
		{
			try
			{
				connection = new SQLite.SQLiteConnection(path, SQLite.SQLiteOpenFlags.ReadOnly | SQLite.SQLiteOpenFlags.FullMutex);
			}
			catch (Exception e) when (!(e is SQLiteException))
			{
				throw new SQLiteException(e.Message, e);
			}
		}

		/// <summary>Runs a query and maps each row onto a new T: columns to public properties of the same name
		/// (case ignored); columns without a property, such as rowid, are skipped.</summary>
		public List<T> Query<T>(string sql, params object[] args) where T : new()
		{
			try { return connection.Query<T>(sql, args); }
			catch (SQLite.SQLiteException e) { throw new SQLiteException(e.Message, e); }
		}

		public SQLiteCommand CreateCommand(string sql)
		{
			return new SQLiteCommand(connection, sql);
		}

		/// <summary>Closes the database file.</summary>
		public void Close() { connection.Close(); }
	}

	/// <summary>A statement without arguments.</summary>
	public class SQLiteCommand
	{
		readonly SQLite.SQLiteConnection connection;
		readonly string sql;

		internal SQLiteCommand(SQLite.SQLiteConnection connection, string sql)
		{
			this.connection = connection;
			this.sql = sql;
		}

		/// <summary>Runs the query and returns every row as untyped values: INTEGER as Int32, REAL as double,
		/// TEXT as string, BLOB as byte[], NULL as null. Column names are kept as the statement names them.</summary>
		public SimpleDataTable ExecuteQueryGeneric()
		{
			sqlite3 db = connection.Handle;
			int rc = raw.sqlite3_prepare_v2(db, sql, out sqlite3_stmt stmt);
			if (rc != raw.SQLITE_OK) throw new SQLiteException(raw.sqlite3_errmsg(db).utf8_to_string());
			try
			{
				SimpleDataTable table = new SimpleDataTable();
				int count = raw.sqlite3_column_count(stmt);
				for (int c = 0; c < count; c++)
				{
					table.columns.Add(new SimpleDataColumn(raw.sqlite3_column_name(stmt, c).utf8_to_string()));
				}
				while (true)
				{
					rc = raw.sqlite3_step(stmt);
					if (rc == raw.SQLITE_DONE) break;
					if (rc != raw.SQLITE_ROW) throw new SQLiteException(raw.sqlite3_errmsg(db).utf8_to_string());
					SimpleDataRow row = new SimpleDataRow();
					for (int c = 0; c < count; c++) row.fields.Add(Value(stmt, c));
					table.rows.Add(row);
				}
				return table;
			}
			finally
			{
				raw.sqlite3_finalize(stmt);
			}
		}

		static object Value(sqlite3_stmt stmt, int column)
		{
			switch (raw.sqlite3_column_type(stmt, column))
			{
				case raw.SQLITE_INTEGER: return raw.sqlite3_column_int(stmt, column);
				case raw.SQLITE_FLOAT: return raw.sqlite3_column_double(stmt, column);
				case raw.SQLITE_TEXT: return raw.sqlite3_column_text(stmt, column).utf8_to_string();
				case raw.SQLITE_BLOB: return raw.sqlite3_column_blob(stmt, column).ToArray();
				default: return null;
			}
		}
	}

	/// <summary>The rows and columns of a generic query.</summary>
	public class SimpleDataTable
	{
		public List<SimpleDataColumn> columns = new List<SimpleDataColumn>();
		public List<SimpleDataRow> rows = new List<SimpleDataRow>();
	}

	public class SimpleDataColumn
	{
		public string name;
		public SimpleDataColumn(string name) { this.name = name; }
	}

	public class SimpleDataRow
	{
		public List<object> fields = new List<object>();
		public object this[int index] { get { return fields[index]; } }
	}

	public class SQLiteException : Exception
	{
		public SQLiteException(string message) : base(message) { }
		public SQLiteException(string message, Exception inner) : base(message, inner) { }
	}

	/// <summary>Marks a mapped class's key property; queries here only read, so it changes nothing.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PrimaryKeyAttribute : Attribute { }
}
