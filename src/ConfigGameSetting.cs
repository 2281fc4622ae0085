/*
 * Plain settings object whose public fields carry default values: service keys, store and web
 * links, in-app product id lists, a forced-update version code, debug and analytics flags, integer
 * time counts and an iOS delay. ConfigManager exposes an instance through its ConfigGameSetting
 * property.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigGameSetting
{
    public string SOOMLA_ID = "YOUR_SOOMLA_ID";

    public long VERSION_CODE_MINIMUM_FORCE_UPDATE = 0;

    public string IRONSRC_ANDROID_KEY = "YOUR_IRONSOURCE_ANDROID_KEY";
    public string IRONSRC_IOS_KEY = "";

    public bool IS_DEBUG_MODE = true;
    public string[] DEBUG_ACCOUNT = new string[] { "abc" };

    public string CHECK_GEO_IP_URL = "http://203.0.113.10:8081/geoip?pass=YOUR_GEOIP_PASSWORD&Game=";
    public string LINK_GAME = "https://play.google.com/store/apps/details?id=com.example.padgame";
    public string LINK_FAN_PAGE = "https://www.facebook.com/example.padgame/";
    public string APP_ICON_URL = "https://assets.example/topbillboard.png";
    public bool ENABLE_LOG_ANALYTICS = true;
    public string TERM_OF_SERVICE_URL = "http://terms.example/terms-of-service/";

    /// <summary>
    /// Holds one consumable product id; the three subscription ids are in SUBCRIPTION_IAP.
    /// </summary>
    public List<string> CONSUMABLE_IAP = new List<string>() { "com.evvezo.magicpad.removeads" };
    public List<string> SUBCRIPTION_IAP = new List<string>() { "com.evvezo.magicpad.onemonth",
        "com.evvezo.magicpad.threemonths",
        "com.evvezo.magicpad.oneyear"
    };

    public bool APPFLYER_ENABLE = true;
    public string APPFLYER_ANDROID_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
    public string APPFLYER_IOS_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
    public string IOS_ITUNE_APP_ID = "YOUR_ITUNES_APP_ID";

    public int TIME_FREE_TRIAL = 3;
    public int TIME_THREE_MONTH = 90;
    public int TIME_MONTH = 30;
    public int TIME_YEAR = 365;
    public int THREE_MONTHS = 60;

    public float DELAY_IN_IOS = 0.05f;

}
