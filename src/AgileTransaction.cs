using UnityEngine;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using TELDALOR.DB;
using UnityEngine.SceneManagement;
using UnityEngine.Android;
using UnityEngine.UI;
using SimpleJSON;

/// <summary>
/// Gathers device details and event data for each tracked event, then stores the event in the local
/// database when offline or passes it to the server path otherwise.
/// </summary>
public class AgileTransaction : MonoBehaviour
{

	protected string ah;
	protected string onlyosname;
	/// <summary>
	/// Collects key/value pairs for the next event. GetLogEvent turns them into a string, and
	/// ClearLogEvent replaces the object once the event is sent or written to the database.
	/// </summary>
	public JSONObject jsonobj = new JSONObject();

	//parameter key
	protected static string Applicationid;
	protected static string Androidid;
	protected static string Eventtype;
	protected static string Values;
	protected static string Advertisingid; 
	protected static string Timer;
	protected static string packagename; 
	protected static string Applicationversion;
	protected static string gettime;
	protected static string timesnow;
	protected static string internetconnection;
	protected static string applanguage;
	protected static string devicename;
    protected static string devicemodel;
	protected static string osname;
	protected static string onlyosversion;
	protected static string osversion;
	protected static string platform;
	protected static string datetime;
	protected static string timezone;
	protected static string longitude = "";
	protected static string lattitude;

	protected float screentimecounter;
	private int counter = 1;
    private SqliteConnection dbCon;
    private PanelScript pscript;
    private bool checking;

    private bool Starttimer;

	private bool paused;
	
    public static bool fromdb = false;
    
	
	private int eventcount;
    private int finalevent;
    private int timer;
	private int paramtime;
	private Scene scene ;
	private string path;
	private string JsonDataString; 
	private string appidfromjson;

	private DateTime start;
	private DateTime last;
	void Awake ()
	{
	//app initialize
		packagename = Application.identifier;
		// Needs agile-sdk-config in a Resources folder. If it is missing, the cast gives null and
		// ToString on the next line throws.
		var jsonTextFile = Resources.Load("agile-sdk-config") as TextAsset;
		JsonDataString = jsonTextFile.ToString();

        // Expected shape: an "app" object holding an "id" field.
        var jsonFile = SimpleJSON.JSON.Parse(JsonDataString);
        var appdata = jsonFile["app"];
        appidfromjson = appdata["id"].Value;




    }
	// Startup - set public vaibles & component to apply script
	void Start ()
	{
        scene = SceneManager.GetActiveScene();
        GetAdvertisingid();



        // Opened once here and left open for the lifetime of the component.
        dbCon = DBHelper.GetConnection(new GameDatabaseDescriptor());
        dbCon.Open();
        
        
		// Started here so that Updatelocation can read lastData every frame once the user has
		// enabled location.
		Input.location.Start();

		Connectiontype();

		Starttimer = true;

		start = DateTime.Now;


    
	}
	
	/// <summary>
	/// Runs on the fixed timestep, so each call adds one fixed step to the counter.
	/// </summary>
	void FixedUpdate() 
	{
		Pausetiming();
    }

/// <summary>
/// accumulate the screen time and keep it as whole seconds
/// <returns>NIL</returns>
/// </summary>
	public void Pausetiming()
	{
		screentimecounter += Time.deltaTime;
		// Whole seconds, truncated: 12.98 s accumulated gives 12.
		paramtime = (int)screentimecounter;
	}
	
	// update every frame
	void Update()
	{	
		Updatelocation();
	}
	
	// update location after app launch
	private void Updatelocation()
	{
		// Coordinates refresh only while location is enabled. Otherwise the last stored strings
		// are kept.
		if (Input.location.isEnabledByUser)
		{
			lattitude = Input.location.lastData.latitude.ToString(CultureInfo.InvariantCulture);
			longitude = Input.location.lastData.longitude.ToString(CultureInfo.InvariantCulture);

		}
	}

// check OS name for device
	public  string getosname()
	{
		osname = SystemInfo.operatingSystem;
		// Keeps only the text before the first '/', or all of it when there is none.
		int slash = osname.IndexOf("/");
		onlyosname = slash >= 0 ? osname.Remove(slash) : osname;

		// The major version in the prefix decides the name, for example 8 in "Android OS 8.1.0 ".
		string version = Regex.Match(onlyosname, "[0-9]+").Value;
		if (version == "5")
		{
			onlyosname = "Lollipop";
		}
		else if (version == "6")
		{
			onlyosname = "Marshmallow";
		}
		else if (version == "7")
		{
			onlyosname = "Nougat";
		}
		else if (version == "8")
		{
			onlyosname = "Oreo";
		}
		else if (version == "9")
		{
			onlyosname = "Pie";
		}
		else
		{
			// A version without a name here, such as 10, yields a single space.
			onlyosname = " ";
		}
		return onlyosname;
	}

	// check internet connection for device: "false", "data" or "wifi"
	public static string Connectiontype()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			internetconnection = "false";
		}
		else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			internetconnection = "data";
		}
		else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			internetconnection = "wifi";
		}
		else
		{
			internetconnection = "NOdata";
		}
		return internetconnection;
	}


	// Kept between calls: the callback may run after GetAdvertisingid has returned, so a call
	// returns the id that an earlier request got.
	static string[] adsid = new string[1];

	// Get Device Advertising ID
	public string GetAdvertisingid()
	{

        Application.RequestAdvertisingIdentifierAsync(
        (string advertisingId, bool trackingEnabled, string error) =>
        {
            Debug.Log("advertisingId " + advertisingId + " " + trackingEnabled + " " + error);
            adsid[0] = advertisingId;
        }
    );
        return adsid[0];
	}
	/// <summary>
	/// event_transaction increments eventcount. event_log_page_activity adds the scene name
	/// captured in Start, not the scene active now.
	/// </summary>
	public void Tracklog(string eventType )
	{
		
		if (eventType.Equals("event_transaction"))
        {
            eventcount = eventcount + 1;

        }
        if (eventType.Equals("event_log_page_activity")){ 

            Setdata(AgEventParameter.AGILE_PARAMS_ACTIVITY_PAGE, scene.name);
        }		

        Validatelog(appidfromjson, eventType);

    }
	public void Validatelog(string appid,string eventType )
	{
       string androidid = SystemInfo.deviceUniqueIdentifier;
        string timestampdiff = "0";
        GetAdvertisingid();


        applanguage = Application.systemLanguage.ToString();
		devicename = SystemInfo.deviceName;
		devicemodel = SystemInfo.deviceModel;
		osversion = SystemInfo.operatingSystem;
		int slash = osversion.IndexOf("/");
		onlyosversion = slash >= 0 ? osversion.Remove(slash) : osversion;
		datetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		osname = getosname();
		Applicationversion = Application.version;
		timezone = TimeZone.CurrentTimeZone.StandardName;
        
		
		// Only logs bad characters; the event is still sent.
		Argumentvalidation(eventType);

		
		if (eventType != null && androidid != null)
		{
            Sendlog(appidfromjson,androidid, eventType, GetLogEvent(), GetAdvertisingid(), timestampdiff);
        }

	}
	
	public void Sendlog(string appid,string androidid, string eventType, string values, string advertisementid, string time)
	{
		// With no network the event goes to the database; with any reachability it is sent at
		// once.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
        
            Sendlogtodb( appidfromjson, androidid ,  eventType,  values,  advertisementid,  time);
            
        }
        else
        {
            Sendlogtoserver(  appidfromjson, androidid,  eventType,  values,  advertisementid,  time);

        }
    }
/// <summary>
/// package all the data and transfer to config file
/// <param>  Applicationid - parse values into global variables and transfer to config file </param>
/// <returns>NIL</returns>
/// </summary>
    public void Sendlogtoserver(string appid,string androidid, string eventType, string values, string advertisementid, string time)
	{
		Applicationid = appid;
		Androidid = androidid;
		Eventtype = eventType;
		Values = values;
		Advertisingid = advertisementid;
		Timer = time;

        Agileconfigtransaction.transacCallinconfig();
        ClearLogEvent();
    }

    /// <summary>
    /// transfer data to db script to insert into database
    /// <param>  Applicationid - parse values into global variables and insert into database </param>
    /// <returns>NIL</returns>
    /// </summary>

    public  void Sendlogtodb(string appid, string androidid, string eventType, string eventvalues, string advertisementid,string time)
    {
        Applicationid = appid;
        Androidid = androidid;
        Eventtype = eventType;
        Values = eventvalues;
        Advertisingid = GetAdvertisingid();
        Timer = time;
        
        new Agilelog().Sendlogtodb(appid, androidid, eventType, eventvalues, advertisementid, time);

        
        // Pending pairs go with this event only, as on the server path.
        ClearLogEvent();

    }

    /// <summary>
    /// transfer data from db to api
    /// <param>  Applicationid -  global variables and transfer json onto api to send to back end </param>
    /// <returns>NIL</returns>
    /// </summary>
    public static void sync(string appid, string androidid, string eventType, string values, string advertisementid, string time)
    {
        Agilelog agl = new Agilelog();

        
        
        agl.Sendlogtoserver(appid, androidid, eventType, values, advertisementid, time);
        // Set after the send call returns; nothing here resets it.
        fromdb = true;
    }

	/// <summary>
	/// Logs once per disallowed character and never changes or rejects the string.
	/// </summary>
	public void Argumentvalidation(string param)
	{
        for (int i = 0; i < param.Length; i++)
        {
            char c = param[i];
            if (!(char.IsLetterOrDigit(c) || c == '_' || c == '-'))
            {
                Debug.Log("<color=red>only supports a-z or A-Z or 0-9 or _ or -</color>");
            }
        }
    }
/// <summary>
/// assign string type of key and value
/// <param>  key - variable (Key) of Key value pair </param>
/// <param>  value - variable (Value) of Key value pair </param>
/// <returns>NIL</returns>
/// </summary>
    public void Setdata(string key, string value)
    {
        jsonobj.Add(key, value);

    }
	

    /// <summary>
    /// assign an object of key and value
    /// <param>  key - variable (Key) of Key value pair </param>
    /// <param>  value - variable (Value) of Key value pair </param>
    /// <returns>NIL</returns>
    /// </summary>
    public void Setdata(string key, JSONObject value) { 
        jsonobj.Add(key, value);
    }

    /// <summary>
    /// Get string value
    /// <returns>jsonobj - string type object value of log event </returns>
    /// </summary>
    public string GetLogEvent()
    {
        return jsonobj.ToString();

    }

    /// <summary>
    /// clear data after the event is sent or stored in db
    /// <returns>NIL</returns>
    /// </summary>
    public void ClearLogEvent()
    {
       // Replaces the object instead of emptying it, so anything holding the old one keeps its
       // contents.
       jsonobj = new JSONObject();
	}

    private void OnApplicationQuit()
	{
        timer = 0;
		Starttimer = false;
    }

    

}
