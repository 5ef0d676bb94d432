/*
 * Holds key names for Setdata, which adds each key and value to a JSON object that GetLogEvent
 * turns into the upload's event_value field.
 */
using UnityEngine;
using System;


/// <summary>
/// AgEventParameter class is used to basically get the key names for sending parameters.
/// </summary>
public class AgEventParameter : MonoBehaviour
{
    public static String AGILE_PARAMS_PAGE_NAME = "param_page_name";
    public static String AGILE_PARAMS_PAGE_DETAILS = "param_page_details";
    public static String AGILE_PARAMS_INSTALL_DATE = "param_install_date_time";
    public static String AGILE_PARAMS_DURATION = "param_duration";
    public static String AGILE_PARAMS_EVENT_COUNT = "param_events_count";
    public static String AGILE_PARAMS_TRANSACTION_COUNT = "param_transaction_count";
    public static String AGILE_PARAMS_INSTANCE_COUNT = "param_screen_instance_count";
    public static String AGILE_PARAMS_SCREEN_DURATION = "param_screen_duration";
    public static String AGILE_PARAMS_ACTIVITY_PAGE = "param_activity_scene_name";
    /// <summary>
    /// Uninstall sends the token under this key only while the FIRSTTIMEOPENINGUNINSTALL flag in
    /// PlayerPrefs is 1.
    /// </summary>
    public static String AGILE_PARAMS_UNINSTALL_TOKEN = "param_install_token";
    /// <summary>
    /// Differs from AGILE_PARAMS_PAGE_DETAILS by the final "s", so the two keys land as separate
    /// JSON entries.
    /// </summary>
    public static String AGILE_PAGE_DETAILS = "param_page_detail";
    public static String AGILE_PURCHASE_STATUS  = "param_purchase_status";
}
