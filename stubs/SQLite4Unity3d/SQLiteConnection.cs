// Stand-in for the SQLite4Unity3d plug-in: its names, handed on to sqlite-net (the sqlite-net-pcl
// package) and the native SQLite that comes with it.
using System;

namespace SQLite4Unity3d
{
	[Flags]
	public enum SQLiteOpenFlags
	{
		ReadOnly = 1,
		ReadWrite = 2,
		Create = 4
	}

	public class SQLiteConnection : SQLite.SQLiteConnection
	{
		public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags)
			: base(databasePath, (SQLite.SQLiteOpenFlags)openFlags)
		{
		}
	}

	public class PrimaryKeyAttribute : SQLite.PrimaryKeyAttribute
	{
	}

	public class AutoIncrementAttribute : SQLite.AutoIncrementAttribute
	{
	}
}
