/*
 * Handles the three character slot buttons of one party panel, opening the info popup for the
 * character in the tapped slot.
 */
using UnityEngine;

public class PartyInfo : MonoBehaviour
{
	private byte		_partyID		= 0;

	public void InitPartyInfo(byte partyID)
	{
		_partyID		= partyID;
		
		ManageScript.MyInformation.setEventButton(this.gameObject, "OnBtnClick", this);
	}

	private void OnBtnClick(UIButton btn)
	{
		if (btn.gameObject.name.Equals("character1Set"))
		{
			// The party ID is one-based, so ID 1 reads m_Party[0]. A null entry at that index
			// opens no popup.
			stUserParty party	= ManageScript.MyInformation.m_Party[_partyID - 1];
			
			if (party != null)
			{
				ManageScene.m_Instance.m_MakeCharacter.OnPopUpInfo(party.slot1);
			}	
		}
		else if (btn.gameObject.name.Equals("character2Set"))
		{
			stUserParty party	= ManageScript.MyInformation.m_Party[_partyID - 1];
			
			if (party != null)
			{
				ManageScene.m_Instance.m_MakeCharacter.OnPopUpInfo(party.slot2);
			}	
		}
		else if (btn.gameObject.name.Equals("character3Set"))
		{
			stUserParty party	= ManageScript.MyInformation.m_Party[_partyID - 1];
			
			if (party != null)
			{
				ManageScene.m_Instance.m_MakeCharacter.OnPopUpInfo(party.slot3);
			}	
		}
	}
}
