/*
 * Wraps one SQLite connection to a database file in the app's persistent data folder and offers
 * table-specific reads and writes for the game. The constructor opens the file and creates it if
 * it is missing. CreateDatabase must then run as a coroutine to create the tables and seed default
 * rows before other methods query them. Several writes replace rather than update: they delete the
 * matching rows and insert a fresh one. Score queries take their keys from GameState.Instance
 * (active user id, age as level, lesson as unit, language), so GameState must be filled in before
 * they run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SQLite4Unity3d;
using System;

public class DBManager : MonoBehaviour
{
	/// <summary>
	/// Opened once in the constructor and used by every method below. Nothing in this class closes
	/// it.
	/// </summary>
	SQLiteConnection _connection;

	public DBManager()
	{
		var dbName = GetDatabaseName();

		var databasePath = string.Format("{0}/{1}", Application.persistentDataPath, dbName);
		// Both messages are only logged. The file itself comes from the Create flag on the
		// connection below, which makes an empty database when none exists.
		if (!File.Exists(databasePath))
		{
			Debug.Log("Database not in Persistent path");
			Debug.Log("Database written");
		}

		_connection = new SQLiteConnection(databasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
		Debug.Log("Final PATH: " + databasePath);     
	}

	private static string GetDatabaseName()
	{
		return "tempDatabase.db";
	}

	/// <summary>
	/// Each statement uses IF NOT EXISTS, so on later starts existing tables and their rows stay
	/// untouched. Seeding runs after a half-second wait.
	/// </summary>
	public IEnumerator CreateDatabase()
	{
		string queryCreateCuadernoDescargado =
			"CREATE TABLE IF NOT EXISTS CuadernoDescargado (cuaderno TEXT, version INTEGER);";
		
		string queryCreateCurrentVersion =
			"CREATE TABLE IF NOT EXISTS CurrentUser (name TEXT, version TEXT, email TEXT ,pass TEXT);";

		string queryCreateActiveUser = 
			"CREATE TABLE IF NOT EXISTS ActiveUser (name TEXT, identifier INTEGRER, cara INTEGRER);";

		string queryCreateUsers = 
			"CREATE TABLE IF NOT EXISTS Users (name TEXT, identifier INTEGRER, cara INTEGRER);";

		string queryCreateLanguaje = 
			"CREATE TABLE IF NOT EXISTS Languaje (name TEXT);";
		
		string queryCreateMarcadores =
			"CREATE TABLE IF NOT EXISTS Marcadores (usuario INTEGER, cuaderno TEXT, ficha TEXT, puntuacion INTEGER, level INTEGER, unit INTEGER, idioma TEXT);";
		
		string queryCreateComprado=
			"CREATE TABLE IF NOT EXISTS Metronomo (nbsi TEXT, buffer TEXT, idDetail TEXT);";
		

		var log = string.Empty;

		_connection.Execute(queryCreateCuadernoDescargado);
		log += "\nTable created: queryCreateCuadernoDescargado.";

		_connection.Execute(queryCreateCurrentVersion);
		log += "\nTable created: queryCreateCurrentVersion.";
		
		_connection.Execute(queryCreateActiveUser);
		log += "\nTable created: Usuario queryCreateActiveUser.";

		_connection.Execute(queryCreateUsers);
		log += "\nTable created: queryCreateUsers.";

		_connection.Execute(queryCreateLanguaje);
		log += "\nTable created: queryCreateUsers.";

		_connection.Execute(queryCreateMarcadores);
		log += "\nTable created: queryCreateMarcadores.";

		_connection.Execute(queryCreateComprado);
		log += "\nTable created: queryCreateMetronomo.";
		
		yield return new WaitForSeconds(0.5f);

		// createFirstUser reads the Users and Languaje tables, so it has to run after their CREATE
		// statements above.
		createFirstUser();

		Debug.Log(" >>>>>>>>>> Mensaje de base de datos: " + log);
		yield return 0;

	}


	/**
	 * ----------------------------------------------------------------------
	 * METRÓNOMO FUNCTIONS*/
	public void saveLibroComprado(string isbn, string fecha, string idDetail){
		
		//Borramos register anterior para ese libro
		string q = "DELETE FROM Metronomo WHERE nbsi= ?;";
		_connection.Execute(q, isbn);


		//Save new register
		q = "INSERT INTO Metronomo (nbsi,buffer, idDetail) VALUES (?, ?, ?);";
		// buffer receives fecha. isPurchased later parses it as a whole number of Unix seconds, so
		// it must be an integer string or int.Parse throws.
		_connection.Execute(q, isbn, fecha, idDetail);
	}

	public List<Metronomo> getProducts(){
		string query = "SELECT * FROM Metronomo;";
		var records = _connection.Query<Metronomo>(query);
		return records;
	}

	public bool isPurchased(string isbn){
		string query = "SELECT * FROM Metronomo WHERE nbsi= ?;";
		var records = _connection.Query<Metronomo>(query, isbn);
		foreach (Metronomo product in records) {
			// The SQL already filters on nbsi, so the first row returned decides the result and
			// any later duplicates are never looked at.
			if (product.nbsi.Equals (isbn)) {
				// Seconds since 1970-01-01 UTC. Example: with buffer "2000000000" and now at
				// 1700000000, expire > actual, so the product counts as purchased.
				int actual = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;

				int expire = int.Parse(product.buffer);
				if (expire > actual) {
					return true;
				} else {
					return false;
				}
			}
		}
		return false;
	}

	public void deleteProduct(string isbn) {
		string q = "DELETE FROM Metronomo WHERE nbsi= ?;";
		_connection.Execute(q, isbn);
	}

	public void deleteAllProducts() {
		string q = "DELETE FROM Metronomo;";
		_connection.Execute(q);
	}
	
	/**
	 * ----------------------------------------------------------------------
	 * USER FUNCTIOS*/

	public CurrentUser getCurrentUser()
	{
		string q = "SELECT * FROM CurrentUser;";
		var records = _connection.Query<CurrentUser>(q);
		// Returns null when the table is empty. With several rows, the last one enumerated is
		// returned.
		CurrentUser theUser = null;
		foreach (CurrentUser user in records)
		{
			theUser = user;
		}
		return theUser;
	}

	public void saveUser(CurrentUser user)
	{
		// Inserts without clearing the table first. getCurrentUser hands back only the last row
		// read if several exist.
		string q = "INSERT INTO CurrentUser (name,version,email,pass) VALUES (?, ?, ?, ?);";
		_connection.Execute(q, user.name, user.version, user.email, user.pass);
	}

	public void quitUser()
	{
		string q = "DELETE FROM CurrentUser;";
		_connection.Execute(q);
	}

	public void createFirstUser(){
		var sql = "SELECT * FROM Users;";
		var str = string.Empty;
		var playerName = string.Empty;
		// The Users rows are only counted. When there are none, it seeds six players "Player 1" to
		// "Player 6" with identifiers 0 to 5 and cara 1, and makes Player 1 (id 0) the active
		// user.
		var numUsers =  _connection.Query<ActiveUser>(sql).Count;
		if  (numUsers <= 0)  {
			
			for(var i=0;i<6;i++){
				playerName = "Player " + (i+1);
				str = "INSERT INTO Users (name,identifier,cara) VALUES (?, ?, ?);";
				_connection.Execute(str, playerName, i, 1);
			}
			var first = "INSERT INTO ActiveUser (name,identifier,cara) VALUES ('Player 1',0,1);";
			_connection.Execute(first);
		}


		// Seeds the language table with 'undefined' only when it has no rows, so getLanguaje finds
		// a row afterwards.
		var languaje =  _connection.Query<ActiveUser>("SELECT * FROM Languaje").Count;
		if  (languaje == 0)  {
			var first = "INSERT INTO Languaje (name) VALUES ('undefined');";
			_connection.Execute(first);
		}
	}

	public string getLanguaje() {
		string q = "SELECT * FROM Languaje;";
		// Falls back to "undefined" when no row exists. With several rows, the last one read wins.
		string idioma = "undefined";
		var records = _connection.Query<LanguajeDatabase>(q);	
		foreach (LanguajeDatabase rec in records) {
			idioma = rec.name;
			Debug.Log("langauje_"+idioma); 
		}
		return idioma;
	}

	public void updateLanguaje() {
		// Stores GameState's current language as the table's only row, so ActiveUserLanguaje must
		// be set before this call.
		var del = "DELETE FROM Languaje;";
		_connection.Execute(del);
		var first = "INSERT INTO Languaje (name) VALUES (?);";
		_connection.Execute (first, GameState.Instance.ActiveUserLanguaje);
	}

	public void saveActiveUser(string name, int id,int cara)
	{		
		// Clearing first leaves the inserted row as the only active user.
		var delete = "DELETE FROM ActiveUser;";
		_connection.Execute(delete);
		string q = "INSERT INTO ActiveUser (name,identifier,cara) VALUES (?, ?, ?);";
		_connection.Execute (q, name, id, cara);
	}

	public ActiveUser GetActiveUserFromBD()
	{
		string q = "SELECT * FROM ActiveUser;";
		var records = _connection.Query<ActiveUser>(q);
		ActiveUser theUser = null;
		foreach (ActiveUser user in records)
		{
			// Each row is copied into a fresh object, so the last row read is the one returned.
			theUser = new ActiveUser();
			theUser.name = user.name;
			theUser.identifier = user.identifier;
			theUser.cara = user.cara;
		}
		// Also pushes the identifier into GameState as a side effect.
		GameState.Instance.ActiveUserID = theUser.identifier;

		return theUser;
	}

	public IEnumerable<ActiveUser> GetUsersFromBD()
	{

		string q = "SELECT * FROM Users;";
		var num = _connection.Query<ActiveUser>(q).Count;
		// Returns null rather than an empty sequence when Users has no rows, so callers must check
		// for null.
		if (num > 0)
		{		
			var records = _connection.Query<ActiveUser>(q);
			return records;
		}
		return null;

	}


	public void updateUser(string name, int id, int cara)
	{
		// Replaces by identifier: every row with this id is removed and one new row is inserted.
		// For an id not yet stored, it acts as a plain insert.
		var q = "DELETE FROM Users WHERE identifier= ?;";
		_connection.Execute(q, id);

		q = "INSERT INTO Users (name,identifier, cara) VALUES (?, ?, ?);";
		_connection.Execute(q, name, id, cara);
	}

	public void deleteUser(int id)
	{
		var q = "DELETE FROM Users WHERE identifier= ?;";
		_connection.Execute(q, id);
	}



	public void cuadernoDescargado(string cuaderno, int version)
	{

		var q = "SELECT * FROM CuadernoDescargado WHERE cuaderno= ?;";
		var num = _connection.Query<CuadernoDescargado>(q, cuaderno).Count;
		if (num > 0)
		{
			//eliminamos cualaquier registro anterior sobre el cuaderno.
			//En la descarga se mira aquí que versión es la última para bajar solo las imágenes que no están en las otras versiones.
			//El servidor es el que da la versión del cuaderno.

			q = "DELETE FROM CuadernoDescargado WHERE cuaderno= ?;";
			_connection.Execute(q, cuaderno);
		}

		// After the optional delete, the table holds one row per notebook, carrying the latest
		// version passed in.
		q = "INSERT INTO CuadernoDescargado (cuaderno,version) VALUES (?, ?);";
		_connection.Execute(q, cuaderno, version);

	}
	
	public bool shouldUpdateCuaderno(string cuaderno, int version) {
		
		var q = "SELECT * FROM CuadernoDescargado where cuaderno = ?;";
		var num = _connection.Query<CuadernoDescargado>(q, cuaderno).Count;
		
		// A notebook with no stored version returns false, so only notebooks already recorded can
		// be flagged for update.
		if (num > 0) {
			var records = _connection.Query<CuadernoDescargado> (q, cuaderno);
			
			var update = true;
			// With one row per notebook this is a single comparison. Stored 3 against server 4
			// gives true; stored 4 against server 4 gives false.
			foreach (CuadernoDescargado rec in records)
			{
				if (rec.version >= version)
				{
					update = false;
				}
				else
				{
					update = true;
				}
			}
			
			return update;
		}
		
		return false;
	}
	
	public bool isDownloadedCuaderno(string cuaderno){
		
		// Checks for the notebook's folder on disk, not the CuadernoDescargado table, so the two
		// can disagree.
		var src = Application.persistentDataPath +"/"+ cuaderno;
		if (Directory.Exists(src)){
			return true;
		}

		return false;
	}

	public ActiveUser getUsuarioInfoById(int id)
	{
		var q = "SELECT * FROM Users WHERE identifier= ?;";
		var records = _connection.Query<ActiveUser>(q, id);
		// Null when no row has this identifier. On duplicates, the last row read is returned.
		ActiveUser user = null;
		foreach (ActiveUser rec in records)
		{
			user = new ActiveUser();
			user.name = rec.name;
			user.identifier = rec.identifier;
			user.cara = rec.cara;
		}
		return user;
	}

	public RecordScore getScore(string cuaderno, string ficha)
	{
		string q = "SELECT * FROM Marcadores where usuario = ? and cuaderno = ? and ficha = ? and level = ? and unit = ? and idioma = ?;";

		var records = _connection.Query<Marcadores>(q, GameState.Instance.ActiveUserID, cuaderno, ficha, GameState.Instance.ActiveUserAge, GameState.Instance.ActiveUserLesson, GameState.Instance.ActiveUserLanguaje);
		// Defaults to 0 stars when no row matches. The level is ActiveUserAge and the unit is
		// ActiveUserLesson, the same columns SaveRecordScore fills.
		RecordScore rec = new RecordScore();
		rec.UserID = GameState.Instance.ActiveUserID;
		rec.Workbook = cuaderno;
		rec.Sheet = ficha;
		rec.Stars = 0;
		rec.Level = GameState.Instance.ActiveUserAge;
		
		foreach (Marcadores r in records)
		{
			rec.Stars = r.puntuacion;

		}
		Debug.Log ("getScore cuaderno:"+cuaderno+", ficha: "+ficha+", estrellas: "+rec.Stars);
		return rec;

	}


	public void deleteRecordsUser()
	{
		// Targets every score of the active user for the current age, lesson and language, across
		// all notebooks and sheets.
		string q = "DELETE FROM Marcadores where usuario = ? and level = ? and unit = ? and idioma = ?;";
		
		_connection.Query<Marcadores>(q, GameState.Instance.ActiveUserID, GameState.Instance.ActiveUserAge, GameState.Instance.ActiveUserLesson, GameState.Instance.ActiveUserLanguaje);
		
	}


	//devolverá true si ha sustiuido realmente el marcador. Si el que teniamos ya era mejor, no la sustituiremos.
	public bool SaveRecordScore(RecordScore rec)
	{
		bool seHaSustituido = false;
		string q = "SELECT * FROM Marcadores where usuario = ? and cuaderno = ? and ficha = ? and level = ? and unit = ? and idioma = ?;";
		// Same key as getScore, except that level comes from rec.Level. The one args array serves
		// both the count and the read.
		object[] args = new object[] { GameState.Instance.ActiveUserID, rec.Workbook, rec.Sheet, rec.Level, GameState.Instance.ActiveUserLesson, GameState.Instance.ActiveUserLanguaje };
		var num = _connection.Query<Marcadores>(q, args).Count;

		if (num > 0) {

			var records = _connection.Query<Marcadores>(q, args);
			
			var sc = 0;
			
			foreach (Marcadores r in records)
			{
				sc = r.puntuacion;
			}
			
			// Only a strictly higher score replaces the stored one. Stored 2 with new 3 updates
			// and returns true; stored 3 with new 3 keeps the row and returns false.
			if (sc < rec.Stars)
			{
				
				string q2 = "UPDATE Marcadores set puntuacion = ? where usuario = ? and cuaderno = ? and ficha = ? and level = ? and unit = ? and idioma = ?;";
				//Sustituimos el antiguo con el nuevo
				_connection.Execute(q2, rec.Stars, GameState.Instance.ActiveUserID, rec.Workbook, rec.Sheet, rec.Level, GameState.Instance.ActiveUserLesson, GameState.Instance.ActiveUserLanguaje);
				seHaSustituido =  true;
			}
		}
		else
		{
			Debug.Log("No tiene, hay que insertar SaveRecordScore");
			// No row yet, so any score, even 0, is inserted and reported as replaced.
			String q2 = "INSERT INTO Marcadores (usuario, cuaderno, ficha, puntuacion, level, unit, idioma) VALUES (?, ?, ?, ?, ?, ?, ?);";
			_connection.Execute(q2, GameState.Instance.ActiveUserID, rec.Workbook, rec.Sheet, rec.Stars, rec.Level, GameState.Instance.ActiveUserLesson, GameState.Instance.ActiveUserLanguaje);
			seHaSustituido = true;
		}

		return seHaSustituido;

	}	

}
