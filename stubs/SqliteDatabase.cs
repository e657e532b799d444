// Stand-in for the SQLite helper the game bundles: runs a query on the config database in persistentDataPath.
using System.Data;
using Microsoft.Data.Sqlite;
using UnityEngine;

public class SqliteDatabase {
	readonly string connection;

	/// <summary>Uses Archery_config.sqlite in Application.persistentDataPath, where GameData copies it.</summary>
	public SqliteDatabase() {
		string path = System.IO.Path.Combine(Application.persistentDataPath, "Archery_config.sqlite");
		connection = new SqliteConnectionStringBuilder { DataSource = path, Mode = SqliteOpenMode.ReadOnly, Pooling = false }.ToString();
	}

	/// <summary>Rows of the query; each value is an int (INTEGER), double (REAL), string (TEXT), byte[] (BLOB) or DBNull.</summary>
	public DataTable ExecuteQuery(string query) {
		DataTable table = new DataTable();
		using (SqliteConnection con = new SqliteConnection(connection)) {
			con.Open();
			using (SqliteCommand cmd = con.CreateCommand()) {
				cmd.CommandText = query;
				using (SqliteDataReader reader = cmd.ExecuteReader()) {
					for (int i = 0; i < reader.FieldCount; i++) {
						table.Columns.Add(reader.GetName(i), typeof(object));
					}
					while (reader.Read()) {
						object[] values = new object[reader.FieldCount];
						for (int i = 0; i < values.Length; i++) {
							object v = reader.GetValue(i);
							values[i] = v is long ? (object)(int)(long)v : v;
						}
						table.Rows.Add(values);
					}
				}
			}
		}
		return table;
	}
}
