/*
 * Sends a named statistics event to two trackers, AsatPlugin and Adjust. The name is looked up in
 * designData to get each tracker's token. An unknown name is logged and sends nothing. Start sets
 * AsatPlugin's options, calls its Track, and then starts AdjustManager.
 */
using UnityEngine;

class StatisticsManager
{

    public static void SendEvent(string strStatisticsName, int numberOfTimes)
    {
        MyDebug.Log("StatisticsManager Called : " + strStatisticsName + ", " + numberOfTimes);

        designData.stDesignStatistics s_Stati = designData.getStatistics(strStatisticsName);
        if (s_Stati == null)
        {
            MyDebug.Log("StatisticsManager Failed : " + strStatisticsName + ", " + numberOfTimes);
            return;
        }

        // The Adjust token always comes from the Android field, whatever the platform.
        string adjustToken = s_Stati.m_strAdjustAndroid;
        string asatToken = s_Stati.m_strAsat;

        // Only the Asat call receives numberOfTimes; the Adjust event is tracked once per call.
        AsatPlugin.Event(asatToken, numberOfTimes);
        com.adjust.sdk.AdjustEvent t_Event = new com.adjust.sdk.AdjustEvent(adjustToken);
        AdjustManager.trackEvent(t_Event);
    }

    public static void SendEventWithPrice(string strStatisticsName, string eventCurrencyCode, double eventPrice, int numberOfTimes)
    {
        MyDebug.Log("StatisticsManager Called : " + strStatisticsName + ", " + eventCurrencyCode + ", " + eventPrice + ", " + numberOfTimes);

        designData.stDesignStatistics s_Stati = designData.getStatistics(strStatisticsName);
        if (s_Stati == null)
        {
            MyDebug.Log("StatisticsManager Failed : " + strStatisticsName + ", " + numberOfTimes);
            return;
        }

        string adjustToken = s_Stati.m_strAdjustAndroid;
        string asatToken = s_Stati.m_strAsat;

        AsatPlugin.EventWithPrice(asatToken, eventCurrencyCode, eventPrice, numberOfTimes);
        com.adjust.sdk.AdjustEvent t_Event = new com.adjust.sdk.AdjustEvent(adjustToken);
        // The price and currency go to Adjust as revenue on the event.
        t_Event.setRevenue(eventPrice, eventCurrencyCode);
        AdjustManager.trackEvent(t_Event);
    }

    public static void Start(bool isSandBox, bool isAd)
    {
        AsatPlugin.iOSAccessCode = "YOUR_ASAT_ACCESS_CODE";
        AsatPlugin.sandbox = isSandBox;
        AsatPlugin.iOSiAd = isAd;

        AsatPlugin.Track();
        AdjustManager.Start(isSandBox, isAd);

        MyDebug.Log("StatisticsManager Start()");
    }
}
