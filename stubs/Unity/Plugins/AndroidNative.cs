// Stand-in for the game's native Android plug-in (store billing and push registration) behind AndroidManager.
// It answers as the native side does, by a message to the named receiver object on a later frame: every purchase
// is answered "not paid" (failedIAP before InAppInit, else cancleIAP); only a test's own call to
// PayNextPurchaseForTest makes the next purchase answer with that receipt. The push id is made up once per install.
using UnityEngine;

public static class AndroidNative
{
    const string REGISTER_ID_KEY = "ANDROID_REGISTER_ID";

    static bool s_Init;
    static string s_PaidReceipt;

    public static void PayNextPurchaseForTest(string purchaseDataJson) { s_PaidReceipt = purchaseDataJson; }

    public static void InAppInit(string verifyKey) { s_Init = true; }

    public static void InAppBuyItem(string receiver, string productId)
    {
        if (!s_Init) Answer(receiver, "failedIAP", productId);
        else if (s_PaidReceipt != null) { Answer(receiver, "SendReceiptValidationForAndroid", s_PaidReceipt); s_PaidReceipt = null; }
        else Answer(receiver, "cancleIAP", productId);
    }

    public static void InAppFinishCompletedTransactions() { }

    public static string GetRegisterId(string receiver)
    {
        string id = PlayerPrefs.GetString(REGISTER_ID_KEY, string.Empty);
        if (id.Length == 0)
        {
            id = "local-" + System.Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(REGISTER_ID_KEY, id);
            PlayerPrefs.Save();
        }
        Answer(receiver, "ackRegistrationId", id);
        return id;
    }

    // UnitySendMessage: delivered on the next frame.
    static void Answer(string receiver, string method, string message)
    {
        new GameObject("AndroidNative answer").AddComponent<Messenger>().Set(receiver, method, message);
    }

    class Messenger : MonoBehaviour
    {
        string m_Receiver, m_Method, m_Message;

        public void Set(string receiver, string method, string message) { m_Receiver = receiver; m_Method = method; m_Message = message; }

        void Update()
        {
            GameObject target = GameObject.Find(m_Receiver);
            if (target != null) target.SendMessage(m_Method, m_Message, SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject);
        }
    }
}
