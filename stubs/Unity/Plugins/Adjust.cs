// Stand-in for the Adjust SDK calls (AdjustEvent, AdjustManager): events are built and sent nowhere.
namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        public string eventToken;
        public double? revenue;
        public string currency;

        public AdjustEvent(string eventToken) { this.eventToken = eventToken; }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }
    }
}

public static class AdjustManager
{
    public static void Start(bool sandbox, bool isAd) { }
    public static void trackEvent(com.adjust.sdk.AdjustEvent adjustEvent) { }
}
