/*
 * The "Close" button cancels multiplayer matching through MakeMulti.OnMultiCancel and then closes
 * the popup with the close animation; InitPopup does nothing.
 */
using UnityEngine;

public class PopupMatching : MonoBehaviour {

	void Awake () {
        PopupManager.Instance.SetPopupMessage(gameObject, PopupMessage);
	}
	
	public void InitPopup()
    {
        
    }

    public void PopupMessage(GameObject popupObj, UIButton btn)
    {
        if(btn.gameObject.name.Equals("Close"))
        {
            ManageScene.m_Instance.m_MakeMulti.OnMultiCancel();
            PopupManager.Instance.Close(gameObject, Define.POPUPANIMATION.Popup_Close);
        }
    }
}
