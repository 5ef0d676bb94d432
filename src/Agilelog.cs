using UnityEngine;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using TELDALOR.DB;
using Mono.Data.Sqlite;
using Object = System.Object;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// Agilelog is the base class,used for getting the values from the agile json,
/// Initiating the Agileconfig class for perform the Rest API Call
/// Agilelog also check if the data is from Database to send or live data
/// Agilelog class is used for getting values from agile json validate it ,
/// then send the values to server.
/// To send the log from the game reference object is Agilelog object
/// 
/// Methods:
/// Awake  
/// Start 
/// OnApplicationPause
/// OnApplicationFocus 
/// Pausetiming
/// Gamestart 
/// FixedUpdate 
/// Installer  
/// Tracklog 
/// Validatelog 
/// Sendlog
/// Setdata
/// Sendlogtoserver
/// Sendlogtodb
/// Argumentvalidation 
/// GetLogEvent 
/// ClearLogEvent 
/// Sharedonfacebook 
/// Ratingonplaystore 
/// getosname 
/// Connectiontype 
/// GetAdvertisingid 
/// </summary>
public class Agilelog : MonoBehaviour
{
    /// <summary>
    /// Never read.
    /// </summary>
    private int counter = 1;
    protected string ag;
    protected string onlyosname;
    protected static string Applicationid;
    protected static string Androidid;
    protected static string Eventtype;
    protected static string Values;
    protected static string Advertisingid;
    protected static string Timer;
    protected static string packagename;
    // The statics set to "" start empty, not null: a stored row synced at start goes out before
    // Validatelog or Star has filled them, and a null form field throws.
    protected static string Applicationversion = "";
    protected static string gettime;
    protected static string timesnow;
    protected static string internetconnection;
    protected static string applanguage = "";
    protected static string devicename = "";
    protected static string devicemodel = "";
    protected static string osname = "";
    protected static string onlyosversion = "";
    protected static string osversion;
    protected static string platform;
    protected static String datetime = "";
    protected static String longitude = "";
    protected static String lattitude = "";
    protected static String timezone = "";
    protected String trackuninstall;
    String path;
    /// <summary>
    /// Set by sync before it sends a stored record; Datagetter reads and clears it, so the db_*
    /// fields go with that record's upload.
    /// </summary>
    public static bool fromdb = false;
    String JsonDataString;
    private String appidfromjson;
    private String tokenfromfirebase;
    protected float screentimecounter = 0f;
    SqliteConnection dbCon;
    PanelScript pscript;
    bool isfirst;
    bool paused = false;
    bool checking = false;
    bool Starttimer = false;
    int countpause = 0;
    int finalcount;
    int eventcount = 0;
    int finalevent;
    int timer = 0;
    int finalfocustime;
    int finaltransactioncount;
    int paramtime = 0;
    Scene scene;
    DateTime start;
    DateTime last;
    public token tokenscript;
    private String tokenid;
    /// <summary>
    /// Awake is used to initilize any variables or game state before the game starts.
    /// Awake is called only once during the lifetime of the script instance.
    /// 
    /// </summary>
    void Awake()
    {
        Input.location.Start();
        packagename = Application.identifier;
        // Needs Resources/agile-sdk-config.json with an app.id; if it is missing, textData is null
        // and Awake throws.
        TextAsset textData = Resources.Load("agile-sdk-config") as TextAsset;
        JsonDataString = textData.ToString();
        JSONNode jsonFile = JSON.Parse(JsonDataString);
        JSONNode appdata = jsonFile["app"];
        appidfromjson = appdata["id"].Value;
     
        trackuninstall = appdata["trace_app_uninstall"].Value;
        // Equals throws if the value is null; SimpleJSON returns an empty string for a missing
        // key, which simply turns tracking off.
        if (trackuninstall.Equals("1"))
        {
            // The delay gives the token component time to get a Firebase token before it is read;
            // Start has assigned tokenscript by then.
            Invoke("Uninstallvalues", 15f);
        }


    }

    /// <summary>
    /// Start is used for game state creation and get startup values.
    /// Start is called at last in the first frame 
    /// </summary>
    void Start()
    {
        scene = SceneManager.GetActiveScene();

        GetAdvertisingid();

        Connectiontype();
        Starttimer = true;


        start = DateTime.Now;
        // The connection is opened here and kept open for the object's lifetime.
        dbCon = DBHelper.GetConnection(new GameDatabaseDescriptor());
        dbCon.Open();
        StartCoroutine("Star");
        StartCoroutine("First");
        tokenscript = GetComponent<token>();

    }

    IEnumerator Star()
    {
        //Check if user has location service enabled
        if (!Input.location.isEnabledByUser)
        {
            lattitude = "false";
            longitude = "false";
            yield break;
        }

        // Starts the location service.
        Input.location.Start();

        // Waits until the location service initializes
        int maxWait = 2;
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return new WaitForSeconds(1);
            maxWait--;
        }

        // If the service didn't initialize in time this cancels location service use.
        if (maxWait < 1 && Input.location.status == LocationServiceStatus.Initializing)
        {
            print("Timed out");
            Input.location.Stop();
            yield break;
        }

        // If the connection failed this cancels location service use.
        if (Input.location.status == LocationServiceStatus.Failed)
        {
            print("Unable to determine device location");
            Input.location.Stop();
            yield break;
        }
        else
        {
            lattitude = Input.location.lastData.latitude.ToString(CultureInfo.InvariantCulture);
            longitude = Input.location.lastData.longitude.ToString(CultureInfo.InvariantCulture);
            // Stops the location service if there is no need to query location updates continuously.
            Input.location.Stop();

        }
    }

    IEnumerator First()
    {

        // The delay lets the location, IP lookup and advertising id requests finish before the
        // install and start events are built.
        yield return new WaitForSeconds(3f);

        Installer(AgEventType.AGILE_EVENT_INSTALL);
        Gamestart(AgEventType.AGILE_EVENT_SCRREN_START);

    }

    public void Uninstallvalues()
    {

        // Throws if there is no token component on this object.
        tokenfromfirebase = tokenscript.tokenid;
        Uninstall(AgEventType.AGILE_UNINSTALL_TOKEN);
    }
    public void Uninstall(string eventType)
    {
        // Default 1 means a fresh install, so the token is sent only once per install.
        if (PlayerPrefs.GetInt("FIRSTTIMEOPENINGUNINSTALL", 1) == 1)
        {
            Setdata(AgEventParameter.AGILE_PARAMS_UNINSTALL_TOKEN, tokenfromfirebase);
            Tracklog(eventType);
            PlayerPrefs.SetInt("FIRSTTIMEOPENINGUNINSTALL", 0);
        }
    }

    /// <summary>
    /// FixedUpdate is used to Pausetiming method.
    /// FixedUpdate is often called more frequently.
    /// </summary>
    void FixedUpdate()
    {

        Pausetiming();
    }

    /// <summary>
    /// Pausetiming is used to initiate the timer.
    /// </summary>
    public void Pausetiming()
    {

        // Counts scaled game time from first frame, including time between pauses; never reset.
        screentimecounter += Time.deltaTime;
        paramtime = (int)screentimecounter;
    }

    /// <summary>
    /// OnApplicationPause is called if Unity pauses. 
    /// This happens when a player gets a phone call, 
    /// switches to another application or similar.
    /// </summary>
    /// <param name="pause"></param>
    void OnApplicationPause(bool pause)
    {
        // Counts this call on top of the count stored for this run, see Transactioncount.
        int totalcount = Transactioncount();
        if (pause)
        {
            countpause++;
            Setdata(AgEventParameter.AGILE_PARAMS_SCREEN_DURATION, paramtime.ToString());
            Setdata(AgEventParameter.AGILE_PARAMS_EVENT_COUNT, eventcount.ToString());
            Setdata(AgEventParameter.AGILE_PARAMS_TRANSACTION_COUNT, totalcount.ToString());
            // Tracklog sends and clears jsonobj, so the three parameters above go only with this
            // event.
            Tracklog(AgEventType.AGILE_EVENT_SCRREN_OFF);
        }


    }

    /// <summary>
    /// OnApplicationFocus is called when the player gets or loses focus. 
    /// This is similar to pause, but only applies to Windows Store apps.
    /// </summary>
    /// <param name="focus"></param>
    void OnApplicationFocus(bool focus)
    {
        Starttimer = true;
        Pausetiming();
        // The first focus event at launch only arms this flag, so SCREEN_ON is sent for later
        // regains only.
        if (checking)
        {
            if (focus)
            {
                Tracklog(AgEventType.AGILE_EVENT_SCRREN_ON);

            }
        }
        else if (!checking)
        {
            checking = true;
        }

    }



    /// <summary>
    /// getosname is used for getting the current os name of the device
    /// ex:if the device os is oreo it returns as oreo
    /// </summary>
    /// <returns></returns>
    public string getosname()
    {
        osname = SystemInfo.operatingSystem;
        int slash = osname.IndexOf("/");
        onlyosname = slash >= 0 ? osname.Remove(slash) : osname;
        // The major version before the slash decides, for example 8 in "Android OS 8.1.0 / API-27";
        // a version without a name here, such as 10, gives " ".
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
            onlyosname = " ";
        }
        return onlyosname;
    }
    /// <summary>
    /// Connectiontype is used to check for the internet connectivity in the device
    /// If net is false return nodata
    /// if system is connected to internet via wifi return wifi
    /// if system is connected to internet via data return data
    /// </summary>
    /// <returns></returns>
    public static String Connectiontype()
    {
        // "false" marks offline; "NOdata" covers any other reachability value.
        if (Application.internetReachability == NetworkReachability.NotReachable) { internetconnection = "false"; }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) { internetconnection = "data"; }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) { internetconnection = "wifi"; }
        else { internetconnection = "NOdata"; }

        return internetconnection;
    }

    /// <summary>
    /// Kept between calls: the callback may run after GetAdvertisingid has returned, so a call
    /// returns the id that an earlier request got, and the very first call can give null.
    /// </summary>
    static String[] advertisingIDString = new string[1];

    /// <summary>
    ///  GetAdvertisingid is used for getting the device advertising is
    ///  the id is then return.
    /// </summary>
    public string GetAdvertisingid()
    {
        Application.RequestAdvertisingIdentifierAsync(
            (string advertisingId, bool trackingEnabled, string error) => {
                Debug.Log("advertisingId " + advertisingId + " " + trackingEnabled + " " + error);
                advertisingIDString[0] = advertisingId;
            }
        );
        return advertisingIDString[0];
    }


    /// <summary>
    /// Gamestart is used to track the game start with event type
    /// </summary>
    public void Gamestart(string eventType)
    {

        Tracklog(eventType);

    }

    public void Installer(string eventType)
    {
        // Default 1 means first launch; the flag is cleared after the install event is queued or
        // sent.
        if (PlayerPrefs.GetInt("FIRSTTIMEOPENING", 1) == 1)
        {
            Tracklog(eventType);
            PlayerPrefs.SetInt("FIRSTTIMEOPENING", 0);
        }
    }

    public void Session()
    {


        last = DateTime.Now;
        // Seconds since Start, measured by wall clock.
        int timespend = (int)(last - start).TotalSeconds;
        Setdata(AgEventParameter.AGILE_PARAMS_DURATION, timespend.ToString());
        // The count that Transactioncount has stored for this run.
        int totalcount = Finaltransactioncount(PlayerPrefs.GetInt("finaltransactioncount", 0));
        if (countpause > 0)
        {
            // finalcount stays 0 until the app has been paused at least once.
            finalcount = countpause;
        }
        Setdata(AgEventParameter.AGILE_PARAMS_INSTANCE_COUNT, finalcount.ToString());
        Setdata(AgEventParameter.AGILE_PARAMS_EVENT_COUNT, eventcount.ToString());
        Setdata(AgEventParameter.AGILE_PARAMS_SCREEN_DURATION, paramtime.ToString());
        Setdata(AgEventParameter.AGILE_PARAMS_TRANSACTION_COUNT, totalcount.ToString());
        Tracklog(AgEventType.AGILE_EVENT_SESSION);
        // Sends the session event and quits at once; the upload coroutine may not finish before
        // the app closes.
        Application.Quit();
    }
    /// <summary>
    /// Tracklog is used to track as event type.
    ///Here it sends the data from Tracklog() to
    ///to Sendlog()
    ///and then Agileconfig is initiated
    /// </summary>
    /// <param tracklog="eventType"></param>
    public void Tracklog(String eventType)
    {
        // Only clicks raise eventcount, which is reported with SCREEN_OFF and session events.
        if (eventType.Equals(AgEventType.AGILE_EVENT_CLICK))
        {
            eventcount++;
            Debug.Log("the eventcount is" + eventcount);
        }
        if (eventType.Equals(AgEventType.AGILE_EVENT_LOG_PAGE))
        {
            Setdata(AgEventParameter.AGILE_PARAMS_ACTIVITY_PAGE, scene.name);
        }
        // The appid argument is ignored downstream; the id from the config file is always used.
        Validatelog(appidfromjson, eventType);
    }

    /// <summary>
    /// Validatelog is methodused to validate the data from parameter
    /// it get the SystemInfo.deviceUniqueIdentifier as androidid
    /// </summary>
    /// <param Validatelog="appid"></param>
    /// <param Validatelog="eventType"></param>
    public void Validatelog(String appid, String eventType)
    {
        String androidid = SystemInfo.deviceUniqueIdentifier;
        // Sent as timestamp_diff; always "0" here.
        String timestampdiff = "0";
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
        // Only logs a warning; invalid event types are still sent.
        Argumentvalidation(eventType);

        if ((eventType != null) && (androidid != null))
        {
            // GetLogEvent reads jsonobj here, and both send paths clear it afterwards, so
            // parameters set by Setdata belong to exactly one event.
            Sendlog(appidfromjson, androidid, eventType, GetLogEvent(), GetAdvertisingid(), timestampdiff);
        }


    }
    /// <summary>
    /// Sendlog is used to send the acquired data to method 
    /// for sending data act as common connector
    /// </summary>
    /// <param Sendlog="appid"></param>
    /// <param Sendlog="androidid"></param>
    /// <param Sendlog="eventType"></param>
    /// <param Sendlog="values"></param>
    /// <param Sendlog="advertisementid"></param>
    /// <param Sendlog="time"></param>
    public void Sendlog(String appid, String androidid, String eventType, String values, String advertisementid, String time)
    {


        // Reachability only says a route exists; a send that later fails is not moved to the local
        // store.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Sendlogtoserver(appidfromjson, androidid, eventType, values, advertisementid, time);
        }
        else
        {
            Sendlogtodb(appidfromjson, androidid, eventType, values, advertisementid, time);
        }

    }

    /// <summary>
    /// jsonobj holds the data set through Setdata
    /// </summary>
    public JSONObject jsonobj = new JSONObject();



    /// <summary>
    /// Sendlogtoserver is method is used to send the all the collected data
    /// to Agileconfig class 
    /// Where data are furthur sends
    /// </summary>
    /// <param Sendlogtoserver="appid"></param>
    /// <param Sendlogtoserver="androidid"></param>
    /// <param Sendlogtoserver="eventType"></param>
    /// <param Sendlogtoserver="values"></param>
    /// <param Sendlogtoserver="advertisementid"></param>
    /// <param Sendlogtoserver="time"></param>
    public void Sendlogtoserver(String appid, String androidid, String eventType, String values, String advertisementid, String time)
    {
        Applicationid = appid;
        Androidid = androidid;
        Eventtype = eventType;
        Values = values;
        Advertisingid = GetAdvertisingid();
        Timer = time;
        // The statics must be set before this call, because Datagetter copies them immediately.
        Agileconfig.Callinconfig();
        ClearLogEvent();
    }


    /// <summary>
    /// Sendlogtodb is used for sending the data to the gameanalyticsdb
    /// using DBHelper class in sqlite database 
    /// where the data as logevent is stored.
    /// </summary>
    /// <param Sendlogtodb="appid"></param>
    /// <param Sendlogtodb="androidid"></param>
    /// <param Sendlogtodb="eventType"></param>
    /// <param Sendlogtodb="eventvalues"></param>
    /// <param Sendlogtodb="advertisementid"></param>
    /// <param Sendlogtodb="time"></param>
    public void Sendlogtodb(String appid, String androidid, String eventType, String eventvalues, String advertisementid, String time)
    {
        Applicationid = appid;
        Androidid = androidid;
        Eventtype = eventType;
        Values = eventvalues;
        Advertisingid = GetAdvertisingid();
        Timer = time;
        // PanelScript reads the same statics, so they must be set first.
        PanelScript.Gettodb();
        ClearLogEvent();
    }

    /// <summary>
    /// sync Method is used for syncing the log from database to server.
    /// </summary>
    /// <param sync="appid"></param>
    /// <param sync="androidid"></param>
    /// <param sync="eventType"></param>
    /// <param sync="values"></param>
    /// <param sync="advertisementid"></param>
    /// <param sync="time"></param>
    public static void sync(String appid, String androidid, String eventType, String values, String advertisementid, String time)
    {
        // A MonoBehaviour made with new has no GameObject; this works only because Sendlogtoserver
        // uses statics and a static call.
        Agilelog agl = new Agilelog();

        // Set before the send, because Datagetter runs Tocheckfromdb during it.
        fromdb = true;
        agl.Sendlogtoserver(appid, androidid, eventType, values, advertisementid, time);
    }

    /// <summary>
    /// Argumentvalidation is used to validate the arguments which are used as 
    /// parameter of eventtype,key and value
    /// if any illegal character found it returns as invalid
    /// </summary>
    /// <param Argumentvalidation="param"></param>
    public void Argumentvalidation(String param)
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
    /// Setdata method is used for setting the data in jsonObject Format.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void Setdata(String key, String value)
    {
        // Adding a key that is already there replaces its value, so a repeated Setdata before one
        // Tracklog keeps the last value.
        jsonobj.Add(key, value);
    }



    /// <summary>
    /// method Setdata is used for setting the data in jsonObject Format.
    /// </summary>
    /// <param Setdata="key"></param>
    /// <param Setdata="value"></param>
    public void Setdata(String key, JSONObject value)
    {
        jsonobj.Add(key, value);
    }

    /// <summary>
    /// Method GetLogEvent is used for getting the logevent i.e log data in JSon Format
    /// and return the logevent.
    /// </summary>
    /// <returns></returns>
    public string GetLogEvent()
    {
        return jsonobj.ToString();
    }

    /// <summary>
    /// ClearLogEvent method is used for clearing the logevent i.e log data in jsonObject Format.
    /// </summary>
    public void ClearLogEvent()
    {
        jsonobj = new JSONObject();
    }



    /// <summary>
    /// Method Transactioncount counts a transaction and stores it as the final transaction count.
    /// </summary>
    public static int Transactioncount()
    {
        // Goes on from the count stored for this run, which OnApplicationQuit clears.
        int transactioncount = PlayerPrefs.GetInt("finaltransactioncount", 0);
        transactioncount++;
        Finaltransactioncount(transactioncount);

        return transactioncount;
    }

    public static int Finaltransactioncount(int finaltransactioncount)
    {
        // Writes first and then reads the same key, so the condition is never true and the
        // argument comes straight back.
        PlayerPrefs.SetInt("finaltransactioncount", finaltransactioncount);
        if (finaltransactioncount > (PlayerPrefs.GetInt("finaltransactioncount", finaltransactioncount)))
        {
            finaltransactioncount = (PlayerPrefs.GetInt("finaltransactioncount", finaltransactioncount));
        }
        return finaltransactioncount;
    }

    /// <summary>
    /// Sharedonfacebook method track shared on which social site
    /// </summary>
    public void Sharedonfacebook()
    {
        Setdata("Shared on", "Facebook");
        Tracklog(AgEventType.AGILE_EVENT_SHARED);
    }
    /// <summary>
    /// Sharedoninstagram method track shared on which social site
    /// </summary>
    public void Sharedoninstagram()
    {
        Setdata("Shared on", "Instagram");
        Tracklog(AgEventType.AGILE_EVENT_SHARED);
    }


    /// <summary>
    /// Ratingonplaystore method track rating         
    /// </summary>
    public void Ratingonplaystore()
    {
        Setdata("Rated on", "Playstore");
        Tracklog(AgEventType.AGILE_EVENT_RATING);
    }



    void OnApplicationQuit()
    {
        timer = 0;
        Starttimer = false;
        // Clears the stored count so each run starts without it.
        PlayerPrefs.DeleteKey("finaltransactioncount");
    }

}
