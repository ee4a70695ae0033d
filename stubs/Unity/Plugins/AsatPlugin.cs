// Stand-in for the ASAT attribution plug-in (native): keeps its settings, records and sends nothing.
public static class AsatPlugin
{
    public static string iOSAccessCode;
    public static bool sandbox;
    public static bool iOSiAd;

    public static void Track() { }
    public static void Event(string token, int count) { }
    public static void EventWithPrice(string token, string currency, double price, int count) { }
}
