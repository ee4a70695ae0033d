/*
 * Builds the title screen and runs guest login. Make loads design data, reads the current policy
 * version, then calls MakeBase, which instantiates the title scene prefab, wires its buttons to
 * OnBtnClick and compares that version with the one saved in PlayerPrefs. A login press opens the
 * policy popup until OnPolicyOK saves the accepted version; after that, a persisted guest ID (a
 * new GUID on first use) goes to Login. Login picks test or live server addresses from game config
 * and connects either straight to the game server or to the auth server. CheckLogin runs 0.2
 * seconds after Make and shows a maintenance box when the patch or auth service is switched off.
 */
using UnityEngine;

public class MakeTitle : MonoBehaviour
{
    private GameObject _sceneObj;
    /// <summary>
    /// True only when the saved accepted version is at least m_policyVersion, or once OnPolicyOK
    /// runs; OnLoginInput will not log in while it is false.
    /// </summary>
    public bool m_policyAgree = false;
    /// <summary>
    /// The current policy version, set in Make and written to PlayerPrefs when the user accepts.
    /// </summary>
    private short m_policyVersion;

    public UIButton _loginBtn;
    /// <summary>
    /// Set in OnEnable and again in Make, and cleared in OnDestroy.
    /// </summary>
    public static MakeTitle instance = null;

    void OnDestroy()
    {
        instance = null;
    }

    void OnDisable()
    {
    }

    void OnEnable()
    {
        instance = this;
    }

	// Update is called once per frame
	void Update () 
    {
    
	}

    void Awake()
    {
        FixedRoot.Instance.InitRoot(false, false);
    }

    public void Initialize()
    {
    }

    public void Make()
    {
        instance = this;

        // Loads design data before the environment values below are read from it.
        InitLoadData();

        string str = ManageScript.MyInformation.design.getEnvironment("SERVICE_POLICY_VERSION");
        // An empty setting means version 1; a non-numeric value or one above 32767 makes
        // Convert.ToInt16 throw.
        if (str.Length == 0)
            m_policyVersion = 1;
        else
            m_policyVersion = System.Convert.ToInt16(str);
        MakeBase();

        AndroidManager.GetInstance().getRegisterId(); //푸시정보가져온다.

        // Invoke finds CheckLogin by its name string, so renaming that method stops the
        // maintenance check without any compile error.
        Invoke("CheckLogin", 0.2f);
    }

    public void MakeBase()
    {
        StatisticsManager.Start(false, false);

        AutoFade.Instance.enabled = true;
        ShowNotification.Instance.enabled = true;

        GameObject _sceneBundle = AssetBundleManager.Instance.GetAssetBundle("title/", "Prefab_TitleScene") as GameObject;
        _sceneObj = FixedRoot.AddChild(_sceneBundle);
        _sceneObj.name = "TitleScene";
        // "OnBtnClick" is passed only as a name string here, so it must match the private
        // handler's name.
        ManageScript.MyInformation.setEventButton(_sceneObj, "OnBtnClick", this);

        // The prefab must have a child named "Login"; otherwise FindChild returns null and
        // GetComponent throws.
        _loginBtn = _sceneObj.transform.FindChild("Login").GetComponent<UIButton>();

        // policy check
        //
        string policy = PlayerPrefs.GetString("SERVICE_POLICY", string.Empty);
        // Example: saved "2" with current version 3 gives 3 > 2, so the policy must be accepted
        // again; saved "3" or higher counts as agreed. No saved value counts as not agreed.
        if (policy.Length != 0)
        {
            if (m_policyVersion > System.Convert.ToInt16(policy))
                m_policyAgree = false;
            else
                m_policyAgree = true;
        }
        else
            m_policyAgree = false;

        ManageScript.MyInformation.strValue = string.Format("MakeBase()");

        networkMain.Instance.Empty();

        ManageScript.instance.PlayBackgroundMusic();
    }

    private void OnBtnClick(UIButton btn)
    {
        // Buttons are told apart by GameObject name; any other name is ignored.
        if (btn.gameObject.name.Equals("Login"))
        {
            // login
            OnLoginInput();
        }
        else if (btn.gameObject.name.Equals("Policy"))
        {
            OnPolicyClick();
        }
        else if (btn.gameObject.name.Equals("Transfer"))
        {
            OnDataTransfer();
        }
    }

    public void CheckLogin()
    {
        // Either flag set to "0" is enough to show the box; its text is INSPECTION_MSG and
        // INSPECTION_TIME separated by a blank line.
        if (ManageScript.MyInformation.design.getEnvironment("PATCH_SERVER_ENABLE").Equals("0") ||
            ManageScript.MyInformation.design.getEnvironment("AUTH_SERVER_ENABLE").Equals("0"))
        {
            string msg = ManageScript.MyInformation.design.getEnvironment("INSPECTION_MSG") + "\n\n" +
                ManageScript.MyInformation.design.getEnvironment("INSPECTION_TIME");
            MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1, 9830, msg,
                networkMain.Instance.net.OnDisconnectInspection);
        }
    }

    public void OnDataTransfer()
    {
        // Ignores the press while a scene is loading.
        if (ManageScript.isLoadScene)
            return;

        // Both connections are flagged onlyConnect before fnConnect below; Login sets
        // isUIButtonConnect instead.
        networkMain.Instance.auth_net.onlyConnect = true;
        networkMain.Instance.net.onlyConnect = true;

        // 자동 로그인시 필요
        //
        string str_lastuserid = PlayerPrefs.GetString("GUEST_LOGIN_ID", string.Empty);
        // Uses the same GUEST_LOGIN_ID key as OnLoginInput, so data transfer and guest login share
        // one identity.
        if (str_lastuserid.Length == 0)
        {
            System.Guid g = System.Guid.NewGuid();
            str_lastuserid = g.ToString();
            PlayerPrefs.SetString("GUEST_LOGIN_ID", str_lastuserid);
            PlayerPrefs.Save();
        }
        networkMain.Instance.strUserKey = str_lastuserid;

        // The same address selection appears in Login; change both together.
        if (ManageScript.getDesignGameConfig("TEST_CONNECT_FLAG").Equals("1"))
        {
            networkMain.Instance.ip = ManageScript.getDesignGameConfig("TEST_GAME_SERVER_IP");
            // An empty or non-numeric port value makes Convert.ToInt32 throw before any connection
            // is tried.
            networkMain.Instance.port = System.Convert.ToInt32(ManageScript.getDesignGameConfig("TEST_GAME_SERVER_PORT"));
            networkMain.Instance.rank_ip = ManageScript.getDesignGameConfig("TEST_RANK_SERVER_IP");
            networkMain.Instance.rank_port = System.Convert.ToInt32(ManageScript.getDesignGameConfig("TEST_RANK_SERVER_PORT"));
            networkMain.Instance.auth_ip = ManageScript.getDesignGameConfig("TEST_AUTH_SERVER_IP");
            networkMain.Instance.auth_port = System.Convert.ToInt32(ManageScript.getDesignGameConfig("TEST_AUTH_SERVER_PORT"));
            networkMain.Instance.pvp_ip = ManageScript.getDesignGameConfig("TEST_PVP_SERVER_IP");
            networkMain.Instance.pvp_port = System.Convert.ToInt32(ManageScript.getDesignGameConfig("TEST_PVP_SERVER_PORT"));
        }
        else
        {
            networkMain.Instance.ip = ManageScript.getDesignGameConfig("GAME_SERVER_IP");
            networkMain.Instance.port = System.Convert.ToInt32(ManageScript.getDesignGameConfig("GAME_SERVER_PORT"));
            networkMain.Instance.rank_ip = ManageScript.getDesignGameConfig("RANK_SERVER_IP");
            networkMain.Instance.rank_port = System.Convert.ToInt32(ManageScript.getDesignGameConfig("RANK_SERVER_PORT"));
            networkMain.Instance.auth_ip = ManageScript.getDesignGameConfig("AUTH_SERVER_IP");
            networkMain.Instance.auth_port = System.Convert.ToInt32(ManageScript.getDesignGameConfig("AUTH_SERVER_PORT"));
            networkMain.Instance.pvp_ip = ManageScript.getDesignGameConfig("PVP_SERVER_IP");
            networkMain.Instance.pvp_port = System.Convert.ToInt32(ManageScript.getDesignGameConfig("PVP_SERVER_PORT"));
        }

        // When STANDALONE_FLAG is "1", it connects straight to the game server; otherwise it
        // connects to the auth server.
        if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
        {
            networkMain.Instance.net.fnConnect(networkMain.Instance.ip, networkMain.Instance.port);
        } else
        {
            networkMain.Instance.auth_net.fnConnect(networkMain.Instance.auth_ip, networkMain.Instance.auth_port);
        }

        // The popup opens right after the connect call, without waiting for the connection to
        // finish.
        GameObject _obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.DataTransferInput);
        PopupDataTransferInput _popup = _obj.AddComponent<PopupDataTransferInput>();
        _popup.InitPopup(PopupDataTransferInput.inputType.Request, true);
    }

    public void OnPolicyClick()
    {
        if (ManageScript.isLoadScene)
            return;

        GameObject _obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Policy);
        PopupPolicy _popup = _obj.AddComponent<PopupPolicy>();
        _popup.InitPopup(PopupPolicy.PolicyType.ServicePolicy);
    }

    /// <summary>
    /// Saves the current version so the next MakeBase comparison passes, then carries on with
    /// login.
    /// </summary>
    public void OnPolicyOK()
    {
        m_policyAgree = true;
        PlayerPrefs.SetString("SERVICE_POLICY", m_policyVersion.ToString());
        PlayerPrefs.Save();

        OnLoginInput();
    }

    public void OnPolicyCancle()
    {
        MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9728, callBackPolicyCancle);
    }

    public void callBackPolicyCancle(GameObject obj, UIButton btn)
    {
        // "Yes" reopens the policy popup; any other button only closes the box, and m_policyAgree
        // stays false, so the next login press shows the policy again.
        if (btn.name.Equals("Yes"))
            OnPolicyClick();

        MsgBox.Instance.Close(obj);
    }

    public void OnUserName()
    {
        // Does nothing when there is no top popup or it lacks TopPopUpSimple; otherwise it sends
        // the popup's input text as the user name.
        if (null != ManageScript.instance.TopPopUpObject)
        {
            ManageScript.instance.isDontDestroyTopPopUp   = false;
            TopPopUpSimple _topPopUpSimple = ManageScript.instance.TopPopUpObject.GetComponent<TopPopUpSimple>();
            if(null != _topPopUpSimple)
            {
                networkMain.Instance.net.SendMyUserName(_topPopUpSimple.popup_input_string);
            }
        }
    }

    public void OnLoginInput()
    {
        if (ManageScript.isLoadScene)
            return;

        // Returns when networkMain reports isOnGUI, which blocks a second login attempt while that
        // flag is set.
        if (networkMain.Instance.isOnGUI) return;


        // policy check
        //
        if (!m_policyAgree)
        {
            OnPolicyClick();
            return;
        }

        // guest login
        {
            // The login button is disabled before connecting and is not enabled again anywhere in
            // this class.
            _loginBtn.enabled = false;

            // 자동 로그인
            //
            string _guestID = PlayerPrefs.GetString("GUEST_LOGIN_ID", string.Empty);
            // Creates and saves a GUID on first launch, so later launches log in as the same
            // guest.
            if (_guestID.Length == 0)
            {
                _guestID = System.Guid.NewGuid().ToString();
                PlayerPrefs.SetString("GUEST_LOGIN_ID", _guestID);
                PlayerPrefs.Save();
            }
            MyDebug.Log("Guest Login - " + _guestID + " " + _guestID.Length);
            Login(_guestID);
        }
    }

    public void InitLoadData()
    {
        ManageScript.MyInformation.design.LoadDesignData();        
        ManageScript.InitAnimationCurve();

        // make sound
        //
        ManageScene.m_Instance.m_MakeSound.Make();
    }

    // login
    public void Login(string loginID)
    {
        if (ManageScript.getDesignGameConfig("TEST_CONNECT_FLAG").Equals("1"))
        {
            networkMain.Instance.ip = ManageScript.getDesignGameConfig("TEST_GAME_SERVER_IP");
            networkMain.Instance.port = System.Convert.ToInt32(ManageScript.getDesignGameConfig("TEST_GAME_SERVER_PORT"));
            networkMain.Instance.rank_ip = ManageScript.getDesignGameConfig("TEST_RANK_SERVER_IP");
            networkMain.Instance.rank_port = System.Convert.ToInt32(ManageScript.getDesignGameConfig("TEST_RANK_SERVER_PORT"));
            networkMain.Instance.auth_ip = ManageScript.getDesignGameConfig("TEST_AUTH_SERVER_IP");
            networkMain.Instance.auth_port = System.Convert.ToInt32(ManageScript.getDesignGameConfig("TEST_AUTH_SERVER_PORT"));
            networkMain.Instance.pvp_ip = ManageScript.getDesignGameConfig("TEST_PVP_SERVER_IP");
            networkMain.Instance.pvp_port = System.Convert.ToInt32(ManageScript.getDesignGameConfig("TEST_PVP_SERVER_PORT"));
        }
        else
        {
            networkMain.Instance.ip = ManageScript.getDesignGameConfig("GAME_SERVER_IP");
            networkMain.Instance.port = System.Convert.ToInt32(ManageScript.getDesignGameConfig("GAME_SERVER_PORT"));
            networkMain.Instance.rank_ip = ManageScript.getDesignGameConfig("RANK_SERVER_IP");
            networkMain.Instance.rank_port = System.Convert.ToInt32(ManageScript.getDesignGameConfig("RANK_SERVER_PORT"));
            networkMain.Instance.auth_ip = ManageScript.getDesignGameConfig("AUTH_SERVER_IP");
            networkMain.Instance.auth_port = System.Convert.ToInt32(ManageScript.getDesignGameConfig("AUTH_SERVER_PORT"));
            networkMain.Instance.pvp_ip = ManageScript.getDesignGameConfig("PVP_SERVER_IP");
            networkMain.Instance.pvp_port = System.Convert.ToInt32(ManageScript.getDesignGameConfig("PVP_SERVER_PORT"));
        }
        // The guard checks only the game server IP, even when the auth server is the one that gets
        // connected.
        if (networkMain.Instance.ip != string.Empty)
        {
            networkMain.Instance.strUserKey = loginID;
            networkMain.Instance.net.isUIButtonConnect = true;

            if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
            {
                networkMain.Instance.net.fnConnect(networkMain.Instance.ip, networkMain.Instance.port);
            } else
            {
                networkMain.Instance.auth_net.fnConnect(networkMain.Instance.auth_ip, networkMain.Instance.auth_port);
            }
        }
    }

}
