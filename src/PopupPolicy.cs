/*
 * Shows one of several text popups, one for each PolicyType: terms of service, customer support,
 * private info, cash payment or trade law. For terms of service, it compares the server's policy
 * version with the version stored in PlayerPrefs to decide whether the user has agreed, and shows
 * either the Policy or the PolicyCancel buttons. Button names route the result back to the title
 * screen, when one exists, or open a stacked private info popup or a support email.
 */
using UnityEngine;

public class PopupPolicy : MonoBehaviour
{
    public enum PolicyType
    {
        ServicePolicy,
        CustomerQuestion,
        PrivateInfo,
        CashPayment,
        TradeLaw,
    }

    /// <summary>
    /// True only when the stored policy version is at least the server version; Close on the title
    /// screen uses it to decide whether to report a cancel.
    /// </summary>
    public bool _checkServicePolicyAgree = false; // 전체약관동의여부
    PolicyType _policyType = PolicyType.ServicePolicy;

    void Awake()
    {
        PopupManager.Instance.SetPopupMessage(gameObject, PopupMessage);
    }

    public void InitPopup(PolicyType policyType)
    {       
        _policyType = policyType;

        // 스크롤
        UIScrollView scroll = transform.FindChild("Scroll").GetComponent<UIScrollView>();

        UILabel label = scroll.transform.FindChild("Desc").GetComponent<UILabel>();
        if (policyType == PolicyType.ServicePolicy)
        {
            TextAsset text = (AssetBundleManager.Instance.GetAssetBundle("XML/", "ServicePolicy")) as TextAsset;
            if (text != null)
            {
                // The terms text comes from the ServicePolicy TextAsset and is inserted into
                // language entry 6791; if the asset is missing, the label is left unchanged.
                ManageScript.setLabelfromTable(6791, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6791].getString(), text.text));
            }
        }
        else if (policyType == PolicyType.CustomerQuestion)
        {
            ManageScript.setLabelfromTable(11204, label);
        }
        else if (policyType == PolicyType.PrivateInfo)
        {
            ManageScript.setLabelfromTable(11207, label);
        }
        else if (policyType == PolicyType.CashPayment)
        {
            ManageScript.setLabelfromTable(6117, label);
        }
        else if (policyType == PolicyType.TradeLaw)
        {
            ManageScript.setLabelfromTable(6116, label);
        }

        // 약관
        GameObject policy = transform.FindChild("Policy").gameObject;
        if (policyType == PolicyType.ServicePolicy)
        {
            // Both versions are parsed with Convert.ToInt16, and the server version defaults to 1
            // when the SERVICE_POLICY_VERSION entry is empty. For example, server 3 against stored
            // 2 means not agreed, stored 3 means agreed, and no stored value also means not
            // agreed.
            int serviceVersion = 1;
            string environmentVersion = ManageScript.MyInformation.design.getEnvironment("SERVICE_POLICY_VERSION");
            if(environmentVersion.Length > 0)
                serviceVersion = System.Convert.ToInt16(environmentVersion);
            string localVersion = PlayerPrefs.GetString("SERVICE_POLICY", string.Empty); 
            if (localVersion.Length > 0)
            {
                if (serviceVersion > System.Convert.ToInt16(localVersion))
                    _checkServicePolicyAgree = false;
                else
                    _checkServicePolicyAgree = true;
            }
            else
            {
                _checkServicePolicyAgree = false;
            }

            // On the title screen, a user who has not agreed sees the Policy group and one who has
            // agreed sees PolicyCancel. Outside the title screen, PolicyCancel is always shown.
            if (ManageScene.m_Instance.m_MakeTitle != null)
            {
                if (_checkServicePolicyAgree)
                {
                    policy.SetActive(false);
                    policy = transform.FindChild("PolicyCancel").gameObject;
                    policy.SetActive(true);
                }
                else
                {
                    policy.SetActive(true);
                    policy = transform.FindChild("PolicyCancel").gameObject;
                    policy.SetActive(false);
                }
            }
            else
            {
                policy.SetActive(false);
                policy = transform.FindChild("PolicyCancel").gameObject;
                policy.SetActive(true);
            }

            
        }
        else
        {
            // Popups other than the terms hide both button groups.
            policy.SetActive(false);
            policy = transform.FindChild("PolicyCancel").gameObject;
            policy.SetActive(false);
        }

        // 고객지원
        policy = transform.FindChild("Customer").gameObject;
        policy.SetActive(policyType == PolicyType.CustomerQuestion ? true : false);

        scroll.ResetPosition();
    }

    public void PopupMessage(GameObject popupObj, UIButton btn)
    {
        if (btn.gameObject.name.Equals("Close"))
        {
            // The popup is closed before the title is notified. Only a terms popup on the title
            // screen without prior agreement reports a cancel, so closing an already agreed copy
            // keeps the agreement.
            PopupManager.Instance.Close(popupObj);
            
            // 약관은 타이틀에서만사용되므로
            if (_policyType == PolicyType.ServicePolicy)
            {
                if (ManageScene.m_Instance.m_MakeTitle != null)
                {                    
                    if(_checkServicePolicyAgree == false)
                        ManageScene.m_Instance.m_MakeTitle.OnPolicyCancle();
                }
            }
        }
        else if (btn.gameObject.name.Equals("Agree"))
        {
            PopupManager.Instance.Close(popupObj);

            // 약관은 타이틀에서만사용되므로
            if (ManageScene.m_Instance.m_MakeTitle != null)
            {
                ManageScene.m_Instance.m_MakeTitle.OnPolicyOK();
            }

        }
        else if (btn.gameObject.name.Equals("Cancel"))
        {
            PopupManager.Instance.Close(popupObj);

            // 약관은 타이틀에서만사용되므로
            if (ManageScene.m_Instance.m_MakeTitle != null)
            {
                ManageScene.m_Instance.m_MakeTitle.OnPolicyCancle();
            }
        }
        else if (btn.gameObject.name.Equals("PolicyClose"))
        {
            PopupManager.Instance.Close(popupObj);
        }
        else if (btn.gameObject.name.Equals("PrivateInfo"))
        {
            // Opens a second policy popup on top of this one and adds a new PopupPolicy component
            // to it for the private info text, leaving this popup open.
            GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Policy);

            // 개인정보 약관
            PopupPolicy policy = popup.AddComponent<PopupPolicy>();
            policy.InitPopup(PopupPolicy.PolicyType.PrivateInfo);
        }
        else if (btn.gameObject.name.Equals("Customer"))
        {
            PopupManager.Instance.Close(popupObj);

            string strToEmail = ManageScript.MyInformation.design.getEnvironment("CUSTOMER_MAIL");
            string strSubject = ManageScript.MyInformation.design.m_dicDesignLanguage[9826].getString();
            string strBody = ManageScript.MyInformation.design.m_dicDesignLanguage[9825].getString();
            // The body template is filled with, in order: the user key, the user name, the client
            // version, the device model and OS, and the user id.
            strBody = string.Format(strBody, networkMain.Instance.strUserKey,
                ManageScript.MyInformation.myInfo._m_User.m_strUserName + string.Empty,
                networkMain.Instance.strVersion,
                SystemInfo.deviceModel + ", " + SystemInfo.operatingSystem,
                ManageScript.MyInformation.strUserId);


            ManageScript.OpenEmail(strToEmail, strSubject, strBody);
        }
    }
}
