using System.Collections;
using UnityEngine;

// Stands in for the native Android store / push bridge (Google Play billing and push registration), which
// is not here. Written like its twin iOSManager. The native side answers through the game's own
// ManageScript callbacks on a later frame: every purchase is answered "not paid" (cancleIAP, or failedIAP
// before InAppInit). Only a test that sets paidReceiptForTest gets one purchase answered with that receipt
// (SendReceiptValidationForAndroid). The push token is an id made up once per install, kept in PlayerPrefs.
public class AndroidManager : MonoBehaviour
{
    const string REGISTER_ID_KEY = "ANDROID_REGISTER_ID";

    private static AndroidManager _instance = null;

    // Purchase data JSON (with a "purchaseData" field) that answers the next purchase as paid. Null by
    // default; no start path or setting sets it: only a test does.
    public static string paidReceiptForTest = null;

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
        init = true;
    }

    public void InAppBuyItem(string productId)
    {
        StartCoroutine(AnswerPurchase(productId));
    }

    public void InAppfinishCompletedTransactions()
    {
    }

    public string getRegisterId()
    {
        string registerId = PlayerPrefs.GetString(REGISTER_ID_KEY, string.Empty);
        if (string.IsNullOrEmpty(registerId))
        {
            registerId = "local-" + System.Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(REGISTER_ID_KEY, registerId);
            PlayerPrefs.Save();
        }
        StartCoroutine(AnswerRegisterId(registerId));
        return registerId;
    }

    IEnumerator AnswerPurchase(string productId)
    {
        yield return null;
        if (null == ManageScript.instance)
            yield break;

        if (!init)
        {
            ManageScript.instance.failedIAP(productId);
        }
        else if (null != paidReceiptForTest)
        {
            string receipt = paidReceiptForTest;
            paidReceiptForTest = null;
            ManageScript.instance.SendReceiptValidationForAndroid(receipt);
        }
        else
        {
            ManageScript.instance.cancleIAP(productId);
        }
    }

    IEnumerator AnswerRegisterId(string registerId)
    {
        yield return null;
        if (null != ManageScript.instance)
            ManageScript.instance.ackRegistrationId(registerId);
    }
}
