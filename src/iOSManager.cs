/*
 * Lazily creates one persistent GameObject carrying this component and forwards purchase and
 * transaction requests to native functions linked into the iOS binary. InAppInit must run first,
 * since buying, restoring, finishing, updating and ResultBuyItem return silently while init is
 * false. Result calls only store a text line that GetLog reads back.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class iOSManager : MonoBehaviour
{
    private static iOSManager _instance = null;

    public bool init = false;

    [DllImport("__Internal")]
    private static extern void iOSInAppInit();
    [DllImport("__Internal")]
    private static extern void iOSBuyItem(string strProductId);
    [DllImport("__Internal")]
    private static extern void iOSRestoreCompletedTransactions();
    [DllImport("__Internal")]
    private static extern void iOSFinishCompletedTransactions();
    [DllImport("__Internal")]
    private static extern void iOSUpdateNoneCompletedTransactions();
    //Log
    private string strLog = "Unity3D iOS In App Purchase Sample";
    //PostMsg;
    public string strPostMsg = string.Empty;

    public static iOSManager GetInstance()
    {
        if (null == _instance) 
        {
            // The instance is only ever made here, so a copy placed in a scene would not become
            // _instance.
            _instance = new GameObject("iOSManager").AddComponent<iOSManager>();
            // Keeps the object and its init flag alive across scene loads.
            DontDestroyOnLoad(_instance);
        }

        return _instance;
    }
    
    public void InAppInit()
    {
        if (init == false)
        {
            // Setting the flag before the native call means a repeat InAppInit never
            // reinitializes.
            init = true;
            iOSInAppInit();
        }
    }

    public void BuyItem(string strProductId)
    {
        if (!init) { return;}
        iOSBuyItem(strProductId);
    }

    public void ResultBuyItem(string strResult)
    {
        if (!init) { return; }
        SetLog("ResultBuyItem " + strResult);
    }

    public void RestoreCompletedTransactions()
    {
        if (!init) { return; }
        iOSRestoreCompletedTransactions();
    }

    public void finishCompletedTransactions()
    {
        if (!init) { return; }
        iOSFinishCompletedTransactions();
    }

    public void updateNoneCompletedTransactions()
    {
        if (!init) { return; }
        iOSUpdateNoneCompletedTransactions();
    }

    /// <summary>
    /// Unlike ResultBuyItem, this records even before InAppInit.
    /// </summary>
    public void ResultRestoreItem(string strRestoreItemId)
    {
        SetLog("ResultRestoreItem " + strRestoreItemId);
    }

    public void SetLog(string _strLog)
    {
        // Overwrites rather than appends, so GetLog returns only the latest message.
        strLog = _strLog;
    }

    public string GetLog()
    {
        return strLog;
    }
}
