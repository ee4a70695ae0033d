// Stand-in for the Unity engine: UnityEngine.Analytics (records and sends nothing).
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Only Ok exists here; Unity's enum also has failure values such as NotInitialized.
    /// </summary>
    public enum AnalyticsResult { Ok = 0 }

    public enum Gender { Male = 0, Female = 1, Unknown = 2 }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) { return AnalyticsResult.Ok; }
        public static AnalyticsResult SetUserId(string userId) { return AnalyticsResult.Ok; }
        public static AnalyticsResult SetUserGender(Gender gender) { return AnalyticsResult.Ok; }
        public static AnalyticsResult SetUserBirthYear(int birthYear) { return AnalyticsResult.Ok; }
        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature) { return AnalyticsResult.Ok; }
    }
}
