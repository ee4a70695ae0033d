/*
 * Shows and submits the two-field data-transfer form in one of two modes. The creator calls
 * InitPopup right after adding the component. It stores the mode, fills the title, descriptions,
 * field labels and placeholder text from the language table, and caches both inputs. PopupMessage
 * routes close and ok presses. On ok, OnSubmit validates the fields and sends an AES-encrypted
 * password. Register sends only the first field. Request sends the first field plus the encrypted
 * second field and the user key, over the connection chosen by STANDALONE_FLAG.
 */
using UnityEngine;

public class PopupDataTransferInput : MonoBehaviour
{
    public enum inputType
    {
        Register,
        Request,

        size
    }

    /// <summary>
    /// Starts at size, which matches neither mode. InitPopup must run before OnSubmit, or pressing
    /// ok sends nothing.
    /// </summary>
    inputType    m_type = inputType.size;

    UIInput	    m_input1;
    UIInput     m_input2;
    /// <summary>
    /// Set only through InitPopup's optional argument. When true, Close also forces a disconnect.
    /// </summary>
    bool        m_isTitle = false;

    private void Awake()
    {
        PopupManager.Instance.SetPopupMessage(gameObject, PopupMessage);
    }

    public void InitPopup( inputType _type , bool _isTitle = false )
    {
        m_type = _type;
        m_isTitle = _isTitle;

        UILabel title = transform.Find("label").GetComponent<UILabel>();
        UILabel desc1 = transform.Find("desc1").GetComponent<UILabel>();
        UILabel desc2 = transform.Find("desc2").GetComponent<UILabel>();
        m_input1 = transform.Find("id").Find("label").GetComponent<UIInput>();
        m_input2 = transform.Find("pw").Find("label").GetComponent<UIInput>();

        if (m_type == inputType.Register)
        {
            ManageScript.setLabelfromTable(10013, title);
            // The description is formatted with the user's id inserted into the table string
            // before it reaches the label setter.
            ManageScript.setLabelfromTable(10005, desc1, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[10005].getString(), ManageScript.MyInformation.strUserId));

            ManageScript.setLabelfromTable(10006, desc2);
            ManageScript.setLabelfromTable(10007, m_input1.label);
            ManageScript.setLabelfromTable(10008, m_input2.label);
            m_input1.label.color = new Color(0.35294118f, 0.11764706f, 0.11764706f, 1f);
            m_input2.label.color = new Color(0.35294118f, 0.11764706f, 0.11764706f, 1f);
            
            m_input1.defaultText = ManageScript.MyInformation.design.m_dicDesignLanguage[10007].getString();
            m_input2.defaultText = ManageScript.MyInformation.design.m_dicDesignLanguage[10008].getString();
        }
        else if( m_type == inputType.Request )
        {
            // Request mode hides the first description, so only desc2 explains the form.
            desc1.gameObject.SetActive(false);
            ManageScript.setLabelfromTable(10014, title);

            ManageScript.setLabelfromTable(10010, desc2);
            ManageScript.setLabelfromTable(10011, m_input1.label);
            ManageScript.setLabelfromTable(10012, m_input2.label);
            m_input1.label.color = new Color(0.35294118f, 0.11764706f, 0.11764706f, 1f);
            m_input2.label.color = new Color(0.35294118f, 0.11764706f, 0.11764706f, 1f);

            m_input1.defaultText = ManageScript.MyInformation.design.m_dicDesignLanguage[10011].getString();
            m_input2.defaultText = ManageScript.MyInformation.design.m_dicDesignLanguage[10012].getString();
        }
        // Runs for both modes after the branch, turning on NGUI encoding for both field labels.
        m_input1.label.supportEncoding = true;
        m_input2.label.supportEncoding = true;
    }

    public void PopupMessage(GameObject popupObj, UIButton btn)
    {
        ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01);
        if (btn.gameObject.name.Equals("close"))
        {
			// Both connections have their onlyConnect flag reset before closing, whichever one the
			// form would have used.
			networkMain.Instance.auth_net.onlyConnect = false;
			networkMain.Instance.net.onlyConnect = false;
            Close();
        }
        else if (btn.gameObject.name.Equals("ok"))
        {
            OnSubmit();
        }
    }

    void OnSelect()
    {
        MyDebug.Log(name);
    }

    void OnSubmit()
    {
        if (m_type == inputType.Register)
        {
            // Register requires both fields to be equal and 4 to 12 characters long. Since they
            // match, only the first field's value is encrypted and sent.
            if (!OnValidPassWord(m_input1.value, m_input2.value))
                return;
            
            if(m_input1.label.text.Length < 1)
                return;
            string _strEncPwd = Crypto.AES.Encrypt(m_input1.value);
            networkMain.Instance.net.SendRegisterDataTransfer(_strEncPwd);
        }
        else if (m_type == inputType.Request)
        {
            // If either field is empty, message 9472 is shown and nothing is sent.
            if (m_input1.value.Length < 1 || m_input2.value.Length < 1)
            {
                MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9472);
                return;
            }

            string _strEncPwd = Crypto.AES.Encrypt(m_input2.value);
            // When the config value is exactly "1", the request goes over net; otherwise it goes
            // over auth_net. Close uses the same test to pick which connection to drop.
            if( ManageScript.getDesignGameConfig( "STANDALONE_FLAG" ).Equals( "1" ) )
                networkMain.Instance.net.SendRequestDataTransfer(m_input1.value, _strEncPwd, networkMain.Instance.strUserKey);
            else 
                networkMain.Instance.auth_net.SendRequestDataTransfer(m_input1.value, _strEncPwd, networkMain.Instance.strUserKey);
        }
    }

    bool OnValidPassWord( string str1, string str2 )
    {
        if ( str1 != str2 )
        {
            MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9473);     // 비밀번호가 일치하지 않습니다!
            return false;
        }

        // The bounds are inclusive: "abc" (3 characters) fails, "abcd" (4) and any 12-character
        // string pass, and 13 fails. Mismatch is checked first, so unequal strings get 9473 even
        // when they are too short.
        if( str1.Length < 4 || str1.Length > 12 )
        {
            MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9474);     // 비밀번호는 4~12자로만 설정 가능합니다!
            return false;
        }

        return true;
    }

    private void Close()
    {
        // Only when opened from the title does closing set the disconnect reason and drop the
        // STANDALONE_FLAG-chosen connection before the popup itself closes.
        if( m_isTitle )
        {
			ManageScript.instance.disconnectReason = nsNetwork.ANSWER.ANS_FORCE_DISCONNECT;

            if( ManageScript.getDesignGameConfig( "STANDALONE_FLAG" ).Equals( "1" ) )
                networkMain.Instance.net.fnDisconnect(false);
            else 
                networkMain.Instance.auth_net.fnDisconnect(false);
		}

        PopupManager.Instance.Close(gameObject);
    }
}
