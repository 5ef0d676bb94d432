/*
 * Drives the player through the harness and checks the analytics forms that reached the log
 * server, counting the rows left in the player's SQLite store between runs. Boot gives each test
 * its own data folder and clears the received forms, so passing an earlier folder back to Boot or
 * Fresh continues the same install. Sent with a minimum of 0 returns at once, which is how an
 * absence is checked right after a wait. The store-and-forward cases go offline, check the stored
 * rows, then come back online or restart and check that the rows are sent and then deleted.
 */
using System;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static Harness;

/// <summary>The analytics, from start-up to transactions, against the stand-in log server, then the rules they rest on.</summary>
public class AnalyticsTests
{
    /// <summary>
    /// Opens demo.db3 in the given data folder and returns the first column of the first row of the
    /// query, so each call sees whatever the player has written so far.
    /// </summary>
    static object Stored(string dataPath, string query)
    {
        using (SqliteConnection db = new SqliteConnection("URI=file:" + Path.Combine(dataPath, "demo.db3")))
        {
            db.Open();
            using (SqliteCommand command = db.CreateCommand())
            {
                command.CommandText = query;
                return command.ExecuteScalar();
            }
        }
    }

    /// <summary>
    /// SQLite returns COUNT(*) as a 64-bit integer, hence the cast to long; 0 means every stored
    /// event has been sent and removed.
    /// </summary>
    static long StoredRows(string dataPath)
    {
        return (long)Stored(dataPath, "SELECT COUNT(*) FROM my_users;");
    }

    /// <summary>
    /// Parses a form's event_value, the JSON object of the pairs set for that event.
    /// </summary>
    static JObject Value(System.Collections.Generic.Dictionary<string, string> form)
    {
        return JObject.Parse(form["event_value"]);
    }

    [Fact]
    public void StartUpSendsInstallOnceAndAppStartEachStart()
    {
        string install = Boot();
        // The two waits bracket the first upload: nothing has arrived at 2.9 seconds, and both
        // events have arrived by 3.1.
        Run("wait 2.9");
        Assert.Empty(Sent("event_app_start", 0));
        Run("wait 0.2");
        Assert.Single(Sent("event_install"));
        Assert.Single(Sent("event_app_start"));

        // Same data folder, so this is a restart of the install: app start is sent again, install
        // is not.
        Boot(install);
        Run("wait 3.1");
        Assert.Single(Sent("event_app_start"));
        Assert.Empty(Sent("event_install", 0));

        // In a run of its own, the first uploads of both trackers come before any location is known.
        string fresh = Boot();
        Fresh(fresh, "click AgileTransaction.Tracklog event_transaction", "wait 3.1");
        Assert.Equal("false", Sent("event_install").Single()["cur_latitude"]);
        Assert.Equal("false", Sent("event_transaction").Single()["cur_latitude"]);
    }

    [Fact]
    public void AnEventOnlineIsOneFormWithEveryField()
    {
        Boot();
        Run("wait 3.1", "click client.Clicknormal");
        var form = Sent("event_click").Single();
        // No Agileconfig object remains in the scene once the event has been sent.
        Assert.Null(Find<Agileconfig>());
        Assert.Equal(31, form.Count);
        Assert.Equal("game4096", form["app_id"]);
        Assert.Equal("{\"param_game_start\":\"2-4096\"}", form["event_value"]);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, form["android_id"]);
        Assert.Equal(SystemInfo.deviceModel, form["device_model"]);
        Assert.Equal("Pie", form["os_name"]);
        // os_version is the operating system text before its slash, with the trailing space kept,
        // while os_name maps the major version 9 to Pie.
        Assert.Equal("Android OS 9 ", form["os_version"]);
        Assert.Equal("com.game.game4096", form["package_name"]);
        Assert.Equal("wifi", form["wifi"]);
        Assert.Equal("UNITY", form["platform"]);
        Assert.NotEmpty(form["advertising_id"]);
        Assert.Equal(new[] { "Chennai", "Tamil Nadu", "600001", "India", "IN" },
            new[] { form["address"], form["locality"], form["postal_code"], form["country_name"], form["country_code"] });
        // The db_ fields are present but empty for an event sent straight away; only events read
        // back from the store fill them.
        Assert.Equal("", form["db_device_date_time"]);
    }

    [Fact]
    public void OfflineEventsAreStoredThenSentWithTheirDbFieldsAndDeleted()
    {
        string data = Boot();
        // The position is set before the events are stored, so it comes back on their forms as
        // db_latitude 13.08 and db_longitude 80.27.
        Input.location.SetPosition(13.08f, 80.27f);
        Run("offline", "click Agilelog.Sharedonfacebook", "click Agilelog.Ratingonplaystore");
        Assert.Equal(2, StoredRows(data));
        Assert.Empty(Sent("event_shared", 0));
        Assert.Single(Engine.Objects, go => go.GetComponent<PanelScript>() != null);

        // Going online sends both stored rows with their db_ fields, deletes them and sets the
        // output text to clear.
        Run("online");
        var shared = Sent("event_shared").Single();
        var rating = Sent("event_rating").Single();
        Assert.Equal("{\"Shared on\":\"Facebook\"}", shared["event_value"]);
        Assert.Equal("80.27", shared["db_longitude"]);
        Assert.Equal("13.08", rating["db_latitude"]);
        Assert.NotEmpty(shared["db_device_date_time"]);
        Assert.NotEmpty(rating["db_device_time_zone"]);
        Assert.Equal(0, StoredRows(data));
        Assert.Equal("clear", Text("output"));

        Run("click client.Clicknormal");
        // A live event after the flush has an empty db_longitude, so stored values do not carry
        // over into later forms.
        Assert.Equal("", Sent("event_click").Single()["db_longitude"]);

        Run("offline", "click Agilelog.Ratingonplaystore");
        // Calling Readfile directly sends the newly stored rating too; the count is 2 because
        // forms accumulate until the next Boot.
        PanelScript.Readfile();
        Assert.Equal(2, Sent("event_rating", 2).Count);
        Assert.Equal(0, StoredRows(data));

        // Stored in one run, sent at the first frame of the next, before that run has logged anything.
        string restarted = Boot();
        Fresh(restarted, "offline", "click Agilelog.Sharedonfacebook");
        Fresh(restarted, "wait 0.1");
        Assert.Equal("{\"Shared on\":\"Facebook\"}", Sent("event_shared").Single()["event_value"]);
        Assert.Equal(0, StoredRows(restarted));
    }

    [Fact]
    public void LifecycleSendsScreenOffScreenOnAndSession()
    {
        Boot();
        Run("click normal", "click client.Clicknormal", "wait 1", "pause");
        // After one click and one second in the game scene, the screen-off value reports a
        // duration of 1, one event and one transaction.
        Assert.Contains(Sent("event_screen_off").Select(Value), v =>
            (string)v["param_screen_duration"] == "1" && (string)v["param_events_count"] == "1" && (string)v["param_transaction_count"] == "1");
        Run("resume");
        Assert.NotEmpty(Sent("event_screen_on"));
        // finaltransactioncount is kept in PlayerPrefs and has grown past 1 by the resume; the
        // session sent on close must carry that same number.
        int transactions = PlayerPrefs.GetInt("finaltransactioncount");
        Assert.True(transactions > 1);

        // Execute returns false for the close command, and the session event is then read from the
        // server.
        Assert.False(Player.Execute("click closegame"));
        JObject session = Value(Sent("event_session").Single());
        Assert.Equal(transactions.ToString(), (string)session["param_transaction_count"]);
        Assert.Equal("1", (string)session["param_screen_instance_count"]);
        Assert.Equal("1", (string)session["param_events_count"]);
        Assert.NotNull(session["param_duration"]);
    }

    [Fact]
    public void ButtonsSendClickShareAndRating()
    {
        Boot();
        Run("click client.Clicknormal", "click client.Clickreverse", "click Sharedonfacebook", "click Sharedoninstagram", "click Ratingonplaystore", "pause");
        // The values are sorted before the comparison, since forms may reach the server in any
        // order.
        Assert.Equal(new[] { "2-4096", "4096-2" }, Sent("event_click", 2).Select(f => (string)Value(f)["param_game_start"]).OrderBy(s => s));
        Assert.Equal(new[] { "Facebook", "Instagram" }, Sent("event_shared", 2).Select(f => (string)Value(f)["Shared on"]).OrderBy(s => s));
        Assert.Equal("Playstore", (string)Value(Sent("event_rating").Single())["Rated on"]);
        // Five button events were sent, yet the screen-off count is 2.
        Assert.Contains(Sent("event_screen_off").Select(Value), v => (string)v["param_events_count"] == "2");
    }

    [Fact]
    public void UninstallTokenIsSentOnceAnInstall()
    {
        // The config is read from the Resources folder of the test output; the flag is switched on
        // for this test only, and the finally block writes the original text back so later tests
        // see it unchanged.
        string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "agile-sdk-config.json");
        string original = File.ReadAllText(config);
        try
        {
            File.WriteAllText(config, original.Replace("\"trace_app_uninstall\": \"0\"", "\"trace_app_uninstall\": \"1\""));
            string install = Boot();
            // The token event is due between 14.9 and 15.1 seconds, and it carries the tokenid
            // held by the token object.
            Run("wait 14.9");
            Assert.Empty(Sent("event_firebase_token", 0));
            Run("wait 0.2");
            string token = Find<token>().tokenid;
            Assert.NotEmpty(token);
            Assert.Equal(token, (string)Value(Sent("event_firebase_token").Single())["param_install_token"]);

            // Restarting the same install does not send the token again.
            Boot(install);
            Run("wait 15.1");
            Assert.Empty(Sent("event_firebase_token", 0));
        }
        finally
        {
            File.WriteAllText(config, original);
        }
    }

    [Fact]
    public void TransactionsPostOnlineAndAreStoredOffline()
    {
        string data = Boot();
        // Pairs set through Setdata go with the next Tracklog only: the first transaction carries
        // amount 3, the second carries {}.
        Find<AgileTransaction>().Setdata("amount", "3");
        Run("click AgileTransaction.Tracklog event_transaction", "click AgileTransaction.Tracklog event_transaction", "click client.Clicknormal");
        Assert.Equal(new[] { "{\"amount\":\"3\"}", "{}" }, Sent("event_transaction", 2).Select(f => f["event_value"]));
        // As with Agileconfig for events, no Agileconfigtransaction object remains after the
        // uploads.
        Assert.Null(Find<Agileconfigtransaction>());

        Find<AgileTransaction>().Setdata("amount", "5");
        Run("offline", "click AgileTransaction.Tracklog event_transaction");
        Assert.Equal(1, StoredRows(data));
        // The row keeps the event type and its JSON, which are joined here by a space so one
        // comparison covers both.
        Assert.Equal("event_transaction {\"amount\":\"5\"}", Stored(data, "SELECT eventype || ' ' || eventvalues FROM my_users;"));
        // Asking for 3 forms makes the poll run its full five seconds or so, and it still finds
        // only the two online transactions.
        Assert.Equal(2, Sent("event_transaction", 3).Count);

        // Same folder: the stored transaction is sent within the first 0.1 seconds of the restart,
        // and its row is deleted.
        Boot(data);
        Run("wait 0.1");
        Assert.Equal("{\"amount\":\"5\"}", Sent("event_transaction").Single()["event_value"]);
        Assert.Equal(0, StoredRows(data));
    }

    [Fact]
    public void EventNamesOutsideLettersDigitsAndDashesAreLoggedInRedAndStillSent()
    {
        Boot();
        // Spaces, ! and / fall outside letters, digits and dashes, yet both events are still sent;
        // the log gets three red lines for the two names.
        Run("click AgileTransaction.Tracklog event transaction!", "click Agilelog.Tracklog event/click");
        Assert.Single(Sent("event transaction!"));
        Assert.Single(Sent("event/click"));
        Assert.Equal(3, Log.ToString().Split('\n').Count(l => l.StartsWith("<color=red>")));
    }

    [Fact]
    public void SetdataPairsGoWithTheNextEventOnlyAndARepeatedKeyKeepsTheLastValue()
    {
        Boot();
        Agilelog agl = Find<Agilelog>();
        agl.Setdata("level", "1");
        agl.Setdata("level", "2");
        // The second Setdata for level replaced the first, so this event carries 2; it also uses
        // up the pairs, which leaves {} for the next event.
        agl.Tracklog(AgEventType.AGILE_LEVEL_SELECTED);
        agl.Tracklog(AgEventType.AGILE_SCORE_ACHIEVED);
        Assert.Equal("{\"level\":\"2\"}", Sent("event_level").Single()["event_value"]);
        Assert.Equal("{}", Sent("event_score_achieved").Single()["event_value"]);
    }

    [Fact]
    public void OsNameComesFromTheMajorVersionBeforeTheSlash()
    {
        Boot();
        Agilelog agl = Find<Agilelog>();
        AgileTransaction transaction = Find<AgileTransaction>();
        // Each case pairs the OS text with the expected os_name: major versions 5 to 9 map to
        // names, while 10 and above and non-Android text give a single space.
        string[][] cases =
        {
            new[] { "Android OS 5.1.1 / API-22 (LMY48B)", "Lollipop" },
            new[] { "Android OS 6.0 / API-23 (MRA58K)", "Marshmallow" },
            new[] { "Android OS 7.1.2 / API-25 (N2G47H)", "Nougat" },
            new[] { "Android OS 8.1.0 / API-27 (OPM1.171019.011)", "Oreo" },
            new[] { "Android OS 9 / API-28 (PPR1.180610.011)", "Pie" },
            new[] { "Android OS 10 / API-29 (QP1A.190711.020)", " " },
            new[] { "Android OS 15 / API-35 (AP3A.240905.015)", " " },
            new[] { "Android OS 16 / API-36 (BP2A.250605.031)", " " },
            new[] { "iOS 12.1", " " },
        };
        foreach (string[] c in cases)
        {
            // getosname reads the OS text set through this variable; Boot resets it to null, so
            // the last value does not carry into other tests.
            Environment.SetEnvironmentVariable("UNITY_OPERATING_SYSTEM", c[0]);
            Assert.Equal(c[1], agl.getosname());
            Assert.Equal(c[1], transaction.getosname());
        }
        // With "iOS 12.1" still set, which has no slash, os_version is the whole text.
        transaction.Tracklog("event_transaction");
        Assert.Equal("iOS 12.1", Sent("event_transaction").Single()["os_version"]);
    }
}
