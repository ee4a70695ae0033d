using UnityEngine;

/// <summary>
/// Singleton bridge to the native Android store and push plugin, the twin of iOSManager. The plugin
/// answers by message to the script manager object: SendReceiptValidationForAndroid, cancleIAP,
/// failedIAP and ackRegistrationId.
/// </summary>
public class AndroidManager : MonoBehaviour
{
    const string RECEIVER = "Script Manager";

    private static AndroidManager _instance = null;

    public bool init = false;

    public static AndroidManager GetInstance()
    {
        if (null == _instance)
        {
            _instance = new GameObject("AndroidManager").AddComponent<AndroidManager>();
            DontDestroyOnLoad(_instance);
        }

        return _instance;
    }

    public void InAppInit(string verifyKey, bool isDebug)
    {
        if (init == false)
        {
            init = true;
            AndroidNative.InAppInit(verifyKey);
        }
    }

    public void InAppBuyItem(string productId)
    {
        AndroidNative.InAppBuyItem(RECEIVER, productId);
    }

    public void InAppfinishCompletedTransactions()
    {
        if (!init) { return; }
        AndroidNative.InAppFinishCompletedTransactions();
    }

    public string getRegisterId()
    {
        return AndroidNative.GetRegisterId(RECEIVER);
    }
}
