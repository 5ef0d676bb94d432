/*
 * Holds the event names that Tracklog sends as event_type; Tracklog compares by string value, so
 * the click name raises the event count and the page-log name adds the active scene's name.
 */
using UnityEngine;

/// <summary>
/// AgEventType class is used to basically get the event type names for sending parameters.
/// </summary>
public class AgEventType : MonoBehaviour
{
    public static string AGILE_EVENT_CLICK = "event_click";
    public static string AGILE_EVENT_LOG_PAGE = "event_log_page_activity";
    public static string AGILE_EVENT_TRANSACTION = "event_transaction";
    public static string AGILE_EVENT_SESSION = "event_session";
    public static string AGILE_EVENT_SCRREN_OFF = "event_screen_off";
    public static string AGILE_EVENT_SCRREN_ON = "event_screen_on";
    public static string AGILE_EVENT_SCRREN_START = "event_app_start";
    /// <summary>
    /// Installer tracks this only while the FIRSTTIMEOPENING flag in PlayerPrefs is still 1.
    /// </summary>
    public static string AGILE_EVENT_INSTALL = "event_install";
    public static string AGILE_EVENT_PARTNERAPP = "event_Partnerapp";
    public static string AGILE_EVENT_SHARED = "event_shared";
    public static string AGILE_EVENT_RATING = "event_rating";
    public static string AGILE_SCORE_ACHIEVED = "event_score_achieved";
    public static string AGILE_LEVEL_ACHIEVED = "event_level_achieved";
    public static string AGILE_LEVEL_SELECTED = "event_level";
    public static string AGILE_UNINSTALL_TOKEN = "event_firebase_token";
    /// <summary>
    /// Has the same value as AGILE_EVENT_LOG_PAGE, so Tracklog treats the two alike.
    /// </summary>
    public static string AGILE_PAGE_LOAD_ACTIVITY = "event_log_page_activity";
}
