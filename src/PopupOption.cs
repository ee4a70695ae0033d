/*
 * Runs an options popup. InitPopup fills the info labels, sets the BGM, SE and Push toggles from
 * ManageScript, records the starting push flag and calls pingPause. Toggle buttons write their
 * values straight into ManageScript. "Close" calls pingResume and sends the push setting to the
 * server only if it changed. It then saves the options and closes. The remaining buttons open
 * other popups, change scene or open URLs from the design environment table.
 */
using UnityEngine;

public class PopupOption : MonoBehaviour {

    /// <summary>
    /// Push setting when the popup opened. Close compares it with the current value so the server
    /// is told only about a real change.
    /// </summary>
    public bool _initPushFlag = false;

    void Awake()
    {
        PopupManager.Instance.SetPopupMessage(gameObject, PopupMessage);
    }

    public void InitPopup()
    {
        Transform title;
        UILabel text;

        title = transform.FindChild("Info");

        text = title.FindChild("Info").GetComponent<UILabel>();
        ManageScript.setLabelfromTable(6209, text, ManageScript.MyInformation.design.m_dicDesignLanguage[6209].getString());

        text = title.FindChild("Info2").GetComponent<UILabel>();
        // The format string's placeholders get, in order, the user id, the client version, real
        // cash and event cash.
        ManageScript.setLabelfromTable(6210, text, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6210].getString(), ManageScript.MyInformation.strUserId, networkMain.Instance.strVersion, ManageScript.MyInformation.realCash, ManageScript.MyInformation.eventCash ) );

        title = transform.FindChild("Toggle");
        UIToggle toggle = title.FindChild("BGM").GetComponent<UIToggle>();
        toggle.value = ManageScript.instance.isBackgroundMusic;
        toggle = title.FindChild("SE").GetComponent<UIToggle>();
        toggle.value = ManageScript.instance.isSoundEffect;
        
        toggle = title.FindChild("Push").GetComponent<UIToggle>();
        _initPushFlag = ManageScript.instance.isPushNotify;
        toggle.value = _initPushFlag;

        // Paired with pingResume in the Close branch.
        if (null != networkMain.Instance)
            networkMain.Instance.pingPause(false);
    }

    public void PopupMessage(GameObject popupObj, UIButton btn)
    {
        if (btn.gameObject.name.Equals("Close"))
        {
            if (null != networkMain.Instance)
                networkMain.Instance.pingResume();
            // For example, opening with push on and turning it off sends false. Turning it off and
            // back on sends nothing.
            if( _initPushFlag != ManageScript.instance.isPushNotify )
            {
                
               networkMain.Instance.net.SendMyOptionChange( ManageScript.instance.isPushNotify, false, false, 1);            
            }
            // Option changes are saved to storage only on Close. Leaving by "Daily" or "Tutorial"
            // does not save them here.
            ManageScript.MyInformation.SaveOptionData();
            PopupManager.Instance.Close(gameObject);
        }
        else if (btn.gameObject.name.Equals("BGM"))
        {
            UIToggle toggle = btn.gameObject.GetComponent<UIToggle>();
            // Copies the toggle's current value into ManageScript, then starts or pauses the music
            // to match.
            ManageScript.instance.isBackgroundMusic = toggle.value;

            if (null != ManageScript.instance)
            {
                if (ManageScript.instance.isBackgroundMusic)
                    ManageScript.instance.PlayBackgroundMusic();
                else
                    ManageScript.instance.PauseBackgroundSound();
            }
        }
        else if (btn.gameObject.name.Equals("SE"))
        {
            UIToggle toggle = btn.gameObject.GetComponent<UIToggle>();
            ManageScript.instance.isSoundEffect = toggle.value;
        }
        else if (btn.gameObject.name.Equals("Push"))
        {
            UIToggle toggle = btn.gameObject.GetComponent<UIToggle>();
            ManageScript.instance.isPushNotify = toggle.value;
        }
        else if ( btn.gameObject.name.Equals("Daily") )
        {
            // Closes this popup before opening the daily event popup.
            PopupManager.Instance.Close(gameObject);
            ManageScript.instance.PopUpDayEvent(false);

        }
        //CustomerService
        else if ( btn.gameObject.name.Equals("Customer") )
        {
            GameObject policyObj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Policy);
            // The Policy popup gets its script added at runtime and must be initialized right
            // away; the other popup buttons follow the same pattern.
            PopupPolicy script = policyObj.AddComponent<PopupPolicy>();
            script.InitPopup(PopupPolicy.PolicyType.CustomerQuestion);

        }
        //Tutorial
        else if( btn.gameObject.name.Equals("Tutorial") )
        {
            // Leaves the current scene without going through the Close branch, so the steps there
            // are skipped.
            ManageScript.ChangeScene("tutorial");
        }
        //Cafe
        else if (btn.gameObject.name.Equals("Cafe"))
        {
            // URLs come from environment keys in the design data.
            ManageScript.OpenURL(ManageScript.MyInformation.design.getEnvironment("NAVER_CAFE"));
        }
        //Device Change
        else if ( btn.gameObject.name.Equals("DeviceChange"))
        {
            GameObject go = PopupManager.Instance.Show(PopupManager.POPUPTYPE.DataTransfer);
            PopupDataTransfer pop = go.AddComponent<PopupDataTransfer>();
            pop.InitPopup();
        }
        //Guide
        else if ( btn.gameObject.name.Equals("Help") )
        {
            GameObject go = PopupManager.Instance.Show(PopupManager.POPUPTYPE.WebView, Define.POPUPANIMATION.Popup_None );
            PopupWebView pop = go.AddComponent<PopupWebView>();
            pop.InitPopup(ManageScript.MyInformation.design.getEnvironment("HELP_URL"));
        }
        //Clause
        else if (btn.gameObject.name.Equals("Policy"))
        {
            GameObject go = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Policy);
            PopupPolicy pop = go.AddComponent<PopupPolicy>();
            pop.InitPopup(PopupPolicy.PolicyType.ServicePolicy);
        }
        //Hint
        else if (btn.gameObject.name.Equals("Hint"))
        {
            GameObject go = PopupManager.Instance.Show(PopupManager.POPUPTYPE.WebView, Define.POPUPANIMATION.Popup_None );
            PopupWebView pop = go.AddComponent<PopupWebView>();
            pop.InitPopup(ManageScript.MyInformation.design.getEnvironment("HINT_URL"));
        }
    }
}
