using System.Data.Common;
using UnityEngine;
using SimpleJSON;
using System;
using System.Globalization;
using System.Text;
using System.Collections;
using Object = System.Object;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Mono.Data.Sqlite;
using TELDALOR.DB;
using System.Data;
using UnityEngine.UI;

/// <summary>
/// Agileconfigtransaction is used for getting the  config values for like ApplicationId,
/// Url,Database Name.
/// It Also check if the data is from Database to send or live data,
/// For send the log to server.
/// Agileconfigtransaction is only connected to Server
/// </summary>
public class Agileconfigtransaction : AgileTransaction
{
    /// <summary>
    /// Same endpoint as Agileconfig; keep the two in step.
    /// </summary>
    private String url = "https://log.analytics.example:8080/log.js";
    private String sdkversion = "1.0";

    protected String eventtype;
    protected String appid;
    protected String androidid;
    protected String advertisementid;
    protected String time;
    protected String values;
    protected String appidfromjson;
    public String internetconnection1;
    public String applanguage1;
    public String Applicationversion1;
    public String devicename1;
    public String devicemodel1;
    public String osname1;
    public String osversion1;
    public String plaform1;
    public String currentdatetime;
    public String packagename1;
    public String JSONdatastring;
    public String City;
    public String Countryname;
    public String Statename;
    public String postalcode;
    public String Countrycode = null;
    Agileconfig agl;
    /// <summary>
    /// Static and separate from Agileconfig's copy, so each class keeps its own last known
    /// position.
    /// </summary>
    protected static String currentlongtitude = "false";
    protected static String currentlattitude = "false";
    public String longitude1;
    public String lattitude1;
    public String datetime1;
    public String timezone1;
    public String dbtimezone;
    public Text t1;
    bool lookupdone;
    void Awake()
    {

        currentdatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        // A 0,0 fix counts as unknown and is sent as "false".
        if ((currentlattitude == "0") && (currentlongtitude == "0"))
        {
            currentlattitude = "false";
            currentlongtitude = "false";
        }
        
        // Started by name, so renaming Getvalues breaks it silently.
        StartCoroutine("Getvalues");
    }

    IEnumerator Start()
    {
        //Check if user has location service enabled
        if (!Input.location.isEnabledByUser)
        {
            currentlattitude = "false";
            currentlongtitude = "false";
            yield break;
        }

        // Starts the location service.
        Input.location.Start();

        // Waits until the location service initializes
        int maxWait = 2;
        // Gives up after about two seconds; the coordinates stay at their last value or "false".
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
            // A point as the decimal separator, whatever the device's locale.
            currentlattitude = Input.location.lastData.latitude.ToString(CultureInfo.InvariantCulture);
            currentlongtitude = Input.location.lastData.longitude.ToString(CultureInfo.InvariantCulture);
            // Stops the location service if there is no need to query location updates continuously.
            Input.location.Stop();
        }
    }

    IEnumerator Getvalues()
    {

        // The IP-based location replaces the region code only when the request succeeds.
        UnityWebRequest www = UnityWebRequest.Get("http://ip-api.com/json");
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            // Show results as text
            Debug.Log(www.downloadHandler.text);
            JSONdatastring = www.downloadHandler.text;
            var responseData = JSON.Parse(JSONdatastring);

            City = responseData["city"].Value;

            Countryname = responseData["country"].Value;
            Statename = responseData["regionName"].Value;


            postalcode = responseData["zip"].Value;
            Countrycode = responseData["countryCode"].Value;



            // Shares its PlayerPrefs keys with Agileconfig, so whichever lookup finishes last
            // wins.
            PlayerPrefs.SetString("City", City);
            PlayerPrefs.SetString("Countryname", Countryname);

            PlayerPrefs.SetString("Statename", Statename);
            PlayerPrefs.SetString("postalcode", postalcode);
            PlayerPrefs.SetString("countryCode", Countrycode);
        }
        www.Dispose();
        lookupdone = true;
    }
    /// <summary>
    /// transacCallinconfig is used for initiating the Rest API Call
    /// </summary>
    public static void transacCallinconfig()
    {
        // The object goes once its upload and its location lookup are done.
        new GameObject().AddComponent<Agileconfigtransaction>().Datagetter();
    }


    /// <summary>
    /// Datagetter is used for initiating the Rest API Call
    /// </summary>
    public void Datagetter()
    {

        // Copies the statics filled by Agilelog's send path; a later event overwrites them.
        appidfromjson = Applicationid;
        androidid = Androidid;
        eventtype = Eventtype;
        values = Values;
        advertisementid = Advertisingid;
        time = Timer;

        internetconnection1 = Connectiontype();
        applanguage1 = applanguage;
        devicename1 = devicename;
        devicemodel1 = devicemodel;
        osname1 = osname;
        osversion1 = onlyosversion;
        timezone1 = timezone;
        Applicationversion1 = Applicationversion;
        packagename1 = packagename;

        // Fills or clears the db_* fields; must come before Upload.
        Tocheckfromdb();
        StartCoroutine(Upload());
    }

    /// <summary>
    /// Tocheckfromdb is used for checking if the data is from database,
    /// If the data is from database it will get the current details
    /// </summary>
    public void Tocheckfromdb()
    {
        // fromdb is a static on Agilelog and is shared with Agileconfig, so whichever class runs
        // first takes the stored values and clears the flag.
        if (fromdb == true)
        {
            datetime1 = datetime;
            longitude1 = longitude;
            lattitude1 = lattitude;
            dbtimezone = timezone;
            fromdb = false;
        }
        else
        {
            datetime1 = "";
            longitude1 = "";
            lattitude1 = "";
            dbtimezone = "";
        }
    }

    /// <summary>
    /// using coroutine for setting the values
    /// </summary>
    /// <returns></returns>
    IEnumerator Upload()
    {
        string cityname = PlayerPrefs.GetString("City");
        string countryname = PlayerPrefs.GetString("Countryname");
        string state = PlayerPrefs.GetString("Statename");
        string zip = PlayerPrefs.GetString("postalcode");
        // Read from PlayerPrefs because Getvalues may not have finished yet.
        string cCode = PlayerPrefs.GetString("countryCode");

        WWWForm form = new WWWForm();
        form.AddField("app_id", appidfromjson);
        form.AddField("android_id", androidid);
        form.AddField("event_type", eventtype);
        form.AddField("event_value", values);
        form.AddField("timestamp_diff", time);
        form.AddField("advertising_id", advertisementid);
        form.AddField("wifi", internetconnection1);
        form.AddField("device_brand", devicename1);
        form.AddField("device_language", applanguage1);
        form.AddField("device_model", devicemodel1);
        form.AddField("os_name", osname1);
        form.AddField("os_version", osversion1);
        form.AddField("app_version", Applicationversion1);
        form.AddField("sdk_version", sdkversion);
        form.AddField("cur_longitude", currentlongtitude);
        form.AddField("cur_latitude", currentlattitude);
        form.AddField("platform", "UNITY");
        form.AddField("cur_device_date_time", currentdatetime);
        form.AddField("cur_device_time_zone", timezone1);
        // The stored record's coordinates, filled by Tocheckfromdb.
        form.AddField("db_longitude", longitude1);
        form.AddField("db_latitude", lattitude1);
        form.AddField("db_device_date_time", datetime1);
        form.AddField("db_device_time_zone", dbtimezone);
        form.AddField("package_name", packagename1);
        form.AddField("address", cityname);
        form.AddField("locality", state);
        form.AddField("postal_code", zip);
        form.AddField("country_name", countryname);
        form.AddField("country_code", cCode);
        form.AddField("imei1", "");
        form.AddField("imei2", "");

        // Failures are only logged; nothing is queued again.
        using (UnityWebRequest www = UnityWebRequest.Post(url, form))
        {
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log("Form upload complete!");
            }
        }
        // The location lookup that Awake started still fills PlayerPrefs for later events.
        while (!lookupdone)
        {
            yield return null;
        }
        Destroy(gameObject);
    }
}
