/*
 * Builds the confirmation popup for unlocking a character, chosen by step and by the character's
 * sell type. The caller sets step and tCharacterId first. The method looks up the character's
 * design data and language entries, collects up to five text pieces in order, joins them into the
 * description and then calls makeTopPopUp. A missing character or language entry ends the call
 * early, possibly after the main string is set, and no popup is made.
 */
using UnityEngine;
using static ManageScript;

public class TopPopUpBuyCharacter : MakeTopPopUp {
	public enum stepType { step_none, step1_try, step2_complted, step2_require_cash_gold, step_size}
	public stepType step = stepType.step_size;

	int nCost = 0;
	public short tCharacterId = 0;
		
	public void showTopPopUp()
	{
		// Only step_size is rejected here; step_none passes and is turned away by the switch
		// default.
		if(step == stepType.step_size)
		{
			MyDebug.Log("invalid type : " + step);
			return;
		}

		// Ids below 1 are treated as no character.
		if(tCharacterId < 1)
			return;
		
		designData.stDesignLanguage selectInfo;
		string[] strText = new string[5];
		int totalText = 0;

		designData.stDesignCharacter stCharacter;
		if(ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(tCharacterId, out stCharacter) == false)
			return;

		// 캐릭터 잠금 해제 하시겠습니까?
		setMainString(6121);
		nCost = stCharacter.m_nCost;
		
		switch(step)
		{
		case stepType.step1_try:
			#region step1_try

			// A gold purchase fills all five slots in order: 6122 text, a line break, 6025 text,
			// the cost, 6120 text. For a cost of 500 the cost piece is "500".
			if(stCharacter.m_bySellType == 2)
			{ // 금화로 구입시
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6122, out selectInfo) == false)
					return;
				strText[totalText++] = selectInfo.getString();

				strText[totalText++] = "\n";
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6025, out selectInfo) == false)
					return;
				strText[totalText++] = selectInfo.getString();
				// The cost text itself is used as the format string, and plain digits come out
				// unchanged.
				strText[totalText++] = string.Format(nCost + string.Empty);
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6120, out selectInfo) == false)
					return;
				strText[totalText++] = selectInfo.getString();

				setDescriptionString(6120);
			}
			else if(stCharacter.m_bySellType == 1)
			{ // 캐쉬로 구입시
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6122, out selectInfo) == false)
					return;
				strText[totalText++] = selectInfo.getString();

				strText[totalText++] = "\n";
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6033, out selectInfo) == false)
					return;
				strText[totalText++] = selectInfo.getString();
				
				strText[totalText++] = string.Format(nCost + string.Empty);
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6120, out selectInfo) == false)
					return;
				strText[totalText++] = selectInfo.getString();

				setDescriptionString(6120);
			}
			else if(stCharacter.m_bySellType == 3)
			{ // 캐릭터 카드는, 점령형 hidden 삼지창에서만 구입 가능함을 알리기.
				// Sell type 3 gives three pieces and no cost. Any other sell type adds nothing, so
				// the joined description is empty.
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6124, out selectInfo) == false)
					return;
				strText[totalText++] = selectInfo.getString();
				
				strText[totalText++] = "\n";
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6125, out selectInfo) == false)
					return;
				strText[totalText++] = selectInfo.getString();
				
				setDescriptionString(6125);
			}

			break;
			#endregion
		case stepType.step2_complted:
			#region step2_complted

			// The completion text starts with a line break before entry 6123.
			strText[totalText++] = "\n";
			if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6123, out selectInfo) == false)
				return;
			strText[totalText++] = selectInfo.getString();

			setDescriptionString(6123);
			break;
			#endregion
		case stepType.step2_require_cash_gold:
			#region step2_require_cash_gold

			// When there is not enough currency, a gold sale yields three pieces and a cash sale a
			// single 6031 piece. Both then call setDescriptionString(6032).
			if(stCharacter.m_bySellType == 2)
			{
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6030, out selectInfo) == false)
					return;
				strText[totalText++] = selectInfo.getString();
				
				strText[totalText++] = "\n";
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6032, out selectInfo) == false)
					return;
				strText[totalText++] = selectInfo.getString();
				setDescriptionString(6032);
			}
			else if(stCharacter.m_bySellType == 1)
			{
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6031, out selectInfo) == false)
					return;
				strText[totalText++] = selectInfo.getString();
				
				setDescriptionString(6032);
			}
			break;
		#endregion
		default:
			MyDebug.Log("invalid type");
			return;
			
		}
		// 구입용 텍스트 만들기
		string strDesc = string.Empty;
		int i=0;
		// The post-decrement runs the loop totalText times while i walks forward, so the pieces
		// join in the order they were added.
		while (totalText-->0)
		{ 
			strDesc += strText[i++];
		}
		setDescriptionString(strDesc);
		
		makeTopPopUp();
	}
}
