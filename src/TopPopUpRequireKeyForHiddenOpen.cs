/*
 * Builds a title and description for a key-requirement popup from language entries and
 * MyInformation.key, then shows it with makeTopPopUp; any failed lookup returns first, so no popup
 * appears.
 */
using UnityEngine;

public class TopPopUpRequireKeyForHiddenOpen : MakeTopPopUp {
		
	/// <summary>
	/// Same layout as the gate-key popup; only the final description entry differs.
	/// </summary>
	public void showTopPopUp()
	{
		designData.stDesignLanguage selectInfo;
		if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6110, out selectInfo) == false)
			return;
		string str1 = selectInfo.getString();

		if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6006, out selectInfo) == false)
			return;
		string str2 = selectInfo.getString();

		// The two entries are joined before formatting, so MyInformation.key fills a {0}
		// placeholder in either of them.
		setMainString(string.Format(str1 + " " + str2, ManageScript.MyInformation.key)); 

		setMainString(6006);
		
		if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6110, out selectInfo) == false)
			return;
		str1 = selectInfo.getString();
		
		if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6111, out selectInfo) == false)
			return;
		str2 = selectInfo.getString();

		if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6115, out selectInfo) == false)
			return;
		string str3 = selectInfo.getString();

		// The newline puts entry 6115 on its own line under the joined 6110 and 6111 text.
		setDescriptionString(string.Format(str1 + str2 + "\n" + str3, ManageScript.MyInformation.key)); 

		// This id-based description is set after the composed text.
		setDescriptionString(6115);
		makeTopPopUp();
	}
}
