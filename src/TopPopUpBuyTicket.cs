/*
 * Shows a prompt to buy lives, joining entries 6086, 6085, a line break and 6032 into the
 * description.
 */
using UnityEngine;
using static ManageScript;

public class TopPopUpBuyTicket : MakeTopPopUp {
		
	public void showTopPopUp()
	{
		//세이브 목숨 카드가 없으니, 목숨을 구매 하시겠습니까?
		setMainString(6036);
		
		designData.stDesignLanguage selectInfo;
		// If any of the three entries is missing, the method returns and no popup is made, though
		// the main string is already set.
		if(MyInformation.design.m_dicDesignLanguage.TryGetValue(6086, out selectInfo) == false)
			return;
		string str1 = selectInfo.getString();
		
		if(MyInformation.design.m_dicDesignLanguage.TryGetValue(6085, out selectInfo) == false)
			return;
		string str2 = selectInfo.getString();

		if(MyInformation.design.m_dicDesignLanguage.TryGetValue(6032, out selectInfo) == false)
			return;
		string str3 = selectInfo.getString();
		
		setDescriptionString(string.Format(str1 + str2 + "\n" + str3)); 
			
		setDescriptionString(6032);
		makeTopPopUp();
	}
}
