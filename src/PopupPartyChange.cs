/*
 * Shows a small chooser that places the character selected in the character screen into position
 * 1, 2 or 3 of that screen's active party. While the chooser is open, InitPopup raises the party
 * scroll panel's depth to 5050 and draws the button panel 10 above the popup. Close sets the
 * scroll depth to 4 and the action state to none. Any button press, and a click on the background,
 * closes it.
 */
using UnityEngine;

public class PopupPartyChange : MonoBehaviour 
{
    void Awake()
    {
        PopupManager.Instance.SetPopupMessage(gameObject, PopupMessage);
    }

    public void InitPopup()
    {
        GameObject btn = transform.Find("BackgroundAlpha").gameObject;
        UIButton uiBtn = btn.GetComponent<UIButton>();

        ManageScript.MyInformation.setEventButton(uiBtn.gameObject, "OnBackGround", this);
		
		ManageScene.m_Instance.m_MakeCharacter._partyScroll.panel.depth = 5050;

		UIPanel panel = gameObject.GetComponent<UIPanel>();
		UIPanel partyBtnPanel = transform.FindChild ("partyBtn").GetComponent<UIPanel> ();

		partyBtnPanel.depth = panel.depth + 10;
		// The button panel's render queue is set to its new depth so that it draws above the
		// raised scroll panel.
		partyBtnPanel.startingRenderQueue = partyBtnPanel.depth;
    }

    void OnBackGround(UIButton btn)
    {
        if (btn.name.Equals("BackgroundAlpha"))
        {
            Close();
        }
    }

    public void PopupMessage(GameObject popupObj, UIButton btn)
    {
		ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01);

		// The party number is read from the character screen at click time. An unknown button name
		// changes nothing but still closes the popup.
		byte nIdx = ManageScene.m_Instance.m_MakeCharacter._activeParty;

		if(btn.gameObject.name.Equals("party1st")) {
			ManageScene.m_Instance.m_MakeCharacter.changeCharacter(nIdx, 1, ManageScene.m_Instance.m_MakeCharacter.m_selectedIdx);
		}
		else if(btn.gameObject.name.Equals("party2nd")) {
			ManageScene.m_Instance.m_MakeCharacter.changeCharacter(nIdx, 2, ManageScene.m_Instance.m_MakeCharacter.m_selectedIdx);
		}		
		else if(btn.gameObject.name.Equals("party3rd")) {
			ManageScene.m_Instance.m_MakeCharacter.changeCharacter(nIdx, 3, ManageScene.m_Instance.m_MakeCharacter.m_selectedIdx);
		}		

        Close();                   
    }

    public void Close()
    {
		ManageScene.m_Instance.m_MakeCharacter._partyScroll.panel.depth = 4;

		ManageScene.m_Instance.m_MakeCharacter.setActionState(MakeCharacter.actionState.none, 0);
        PopupManager.Instance.Close(gameObject);
    }
}
