/*
 * Shows the popup asking for keys. It formats the player's key count into both the main and
 * description texts, then applies the fixed ids 6006 and 6114.
 */
using UnityEngine;

public class TopPopUpRequireKeyForGateOpen : MakeTopPopUp {
		
	public void showTopPopUp()
	{
		designData.stDesignLanguage selectInfo;
		// Each lookup that fails returns before makeTopPopUp, so no popup appears.
		if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6110, out selectInfo) == false)
			return;
		string str1 = selectInfo.getString();

		if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6006, out selectInfo) == false)
			return;
		string str2 = selectInfo.getString();

		// Any {0} in the joined text receives MyInformation.key.
		setMainString(string.Format(str1 + " " + str2, ManageScript.MyInformation.key)); 

		setMainString(6006);
		
		if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6110, out selectInfo) == false)
			return;
		str1 = selectInfo.getString();
		
		if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6111, out selectInfo) == false)
			return;
		str2 = selectInfo.getString();

		if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6114, out selectInfo) == false)
			return;
		string str3 = selectInfo.getString();

		// The description joins 6110, 6111, a line break and 6114.
		setDescriptionString(string.Format(str1 + str2 + "\n" + str3, ManageScript.MyInformation.key)); 

		setDescriptionString(6114);
		makeTopPopUp();
	}
}
