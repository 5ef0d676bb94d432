/*
 * Keeps event records in a local SQLite table, my_users, and passes them on through Agilelog.sync.
 * SaveData copies the current Agilelog static fields into a new row; GetData reads every row and
 * hands each to Synctoserver, which syncs it and then deletes it by id. While the component lives,
 * Update runs GetData on each frame the device reports network reachability. Gettodb and Readfile
 * do a single save or read on a temporary GameObject and close its connection before destroying
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Mono.Data.Sqlite;
using System.Data;
using TELDALOR.DB;



public class PanelScript : Agilelog
{

	public Button save;
	public Button getData;
	public Text output;
	public Text testing;

	/// <summary>
	/// Set and opened by Start; SaveData, GetData and Clear all use it, so Start must run before
	/// them.
	/// </summary>
	private SqliteConnection dbCon;

	protected string eventtype;

	protected string appid;

	protected string androidid;

	protected string advertisementid;

	protected string time;
	protected string eventvalues;
	int counter;
	/// <summary>
	/// Holds the row count from the last COUNT query.
	/// </summary>
	int finalsize;
	int increment = 1;
	void Start()
	{

		dbCon = DBHelper.GetConnection(new GameDatabaseDescriptor());
		dbCon.Open();


	}

	void Update()
	{

		// Runs a full read and sync of every stored row each frame while a network is reported.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			GetData();
		}


	}
	/// <summary>
	/// Start runs only before a component's first frame, not on AddComponent, so SaveData opens the
	/// connection itself; the object goes with its connection once the row is saved, so it never
	/// reaches a frame.
	/// </summary>
	public static void Gettodb()
	{

		GameObject gameObj = new GameObject();
		PanelScript panel = gameObj.AddComponent<PanelScript>();
		panel.SaveData();
		panel.dbCon.Close();
		Destroy(gameObj);
	}


	public void SaveData()
	{
		string query = "INSERT INTO my_users(applicationid,androidid,eventype,eventvalues,advertisementid,time) VALUES (@applicationid,@androidid,@eventype,@eventvalues,@advertisementid,@time);";

		Start();

		using (SqliteCommand cmd = dbCon.CreateCommand())
		{
			// Each row takes the Agilelog values current at the moment of the call.
			appid = Agilelog.Applicationid;

			androidid = Agilelog.Androidid;

			eventtype = Agilelog.Eventtype;

			advertisementid = Agilelog.Advertisingid;

			time = Agilelog.datetime;

			eventvalues = Agilelog.Values;

			cmd.CommandText = query;

			// Values are bound as parameters, so quotes or other SQL characters in them are stored
			// as plain text.
			cmd.Parameters.AddWithValue("@applicationid", appid);
			cmd.Parameters.AddWithValue("@androidid", androidid);
			cmd.Parameters.AddWithValue("@eventype", eventtype);
			cmd.Parameters.AddWithValue("@eventvalues", eventvalues);
			cmd.Parameters.AddWithValue("@advertisementid", advertisementid);
			cmd.Parameters.AddWithValue("@time", time);

			cmd.ExecuteNonQuery();
		}
	}

	public static void Readfile()
	{
		GameObject gameObj = new GameObject();
		PanelScript panel = gameObj.AddComponent<PanelScript>();
		// Start is called by hand because it does not run before this same-frame GetData.
		panel.Start();
		panel.GetData();
		panel.dbCon.Close();
		Destroy(gameObj);
	}


	public void GetData()
	{

		string query = "SELECT * FROM my_users;";

		string countQuery = "SELECT COUNT(id) FROM my_users;";

		using (SqliteCommand countCommand = dbCon.CreateCommand())
		{
			countCommand.CommandText = countQuery;

			using (SqliteDataReader countReader = countCommand.ExecuteReader())
			{
				while (countReader.Read())
				{
					finalsize = countReader.GetInt32(0);
				}
			}
		}

		using (SqliteCommand cmd = dbCon.CreateCommand())
		{
			cmd.CommandText = query;

			using (SqliteDataReader reader = cmd.ExecuteReader())
			{

				while (reader.Read())
				{
					// Column 0 is the id and columns 1 to 6 follow the order the INSERT names.
					appid = reader.GetString(1);

					androidid = reader.GetString(2);

					eventtype = reader.GetString(3);

					eventvalues = reader.GetString(4);

					advertisementid = reader.GetString(5);

					time = reader.GetString(6);
					counter += increment;
					// A panel made by Readfile has no output Text.
					if (output != null)
					{
						output.text = output.text + reader.GetInt32(0) + "|" + reader.GetString(1) + "|" + reader.GetString(2) + " " + reader.GetString(3) + " " + reader.GetString(4) + " " + reader.GetString(5) + " " + reader.GetString(6) + "\n";
					}

					int identity = reader.GetInt32(0);


					// Each row is deleted as soon as it has been passed on, while the reader over
					// the same table is still open.
					Synctoserver(appid, androidid, eventtype, eventvalues, advertisementid, time, identity);



				}
			}
		}

	}

	public void Synctoserver(string appid, string androidid, string eventType, string eventvalues, string advertisementid, string time, int identity)
	{


		Agilelog.sync(appid, androidid, eventType, eventvalues, advertisementid, time);

		Clear(identity);


	}
	public void Clear(int id)
	{

		string query = "DELETE FROM my_users where id=@id";

		using (SqliteCommand deleteCommand = dbCon.CreateCommand())
		{
			if (output != null)
			{
				// Replaces any text the read loop appended for earlier rows.
				output.text = "clear";
			}
			deleteCommand.CommandText = query;

			deleteCommand.Parameters.AddWithValue("@id", id);

			deleteCommand.ExecuteNonQuery();


		}
	}
	void OnApplicationQuit()
	{


		// Closes the connection opened in Start.
		dbCon.Close();

	}

}
