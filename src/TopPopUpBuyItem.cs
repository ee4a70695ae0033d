/*
 * Builds the shop item purchase popup for the item set in itemShop, chosen by step and by
 * itemShop.m_bySellType. Design data must exist for itemShop.m_tItemType, even though item types
 * 21 and 22 take their name from entries 4008 and 4009. Text pieces are gathered into a five-slot
 * array, joined in order into the description and shown with makeTopPopUp. A failed TryGetValue
 * lookup ends the call with no popup.
 */
using UnityEngine;
using static ManageScript;

public class TopPopUpBuyItem : MakeTopPopUp {
	public enum stepType { step_none, step1_try, step2_complted, step2_require_cash_gold, step_size}
	public stepType step = stepType.step_size;
	public designData.stDesignShop itemShop = new designData.stDesignShop();
		
	public void showTopPopUp()
	{
		// Both step_none and step_size are rejected before any lookup.
		if(step == stepType.step_size || step == stepType.step_none)
		{
			MyDebug.Log("invalid type : " + step);
			return;
		}
		
		// A negative shop index means no item; zero is accepted.
		if(itemShop.m_nIdx < 0)
			return;
		
		designData.stDesignLanguage selectInfo;
		string[] strText = new string[5];
		int totalText = 0;

		designData.stDesignItem stItem;
		if(ManageScript.MyInformation.design.m_dicDesignItem.TryGetValue(itemShop.m_tItemType, out stItem) == false)
			return;
		
		// ** 아이템 팔기 | 아이템 구입 하시겠습니까?
		setMainString(6121);
		
		switch(step)
		{
		case stepType.step1_try:
			#region step1_try
			// A gold purchase gives three pieces: the name, an amount line, and a cost line that
			// begins with a line break. With amount 3 and cost 29000, those numbers fill any {0}
			// in entries 6126 and 6346.
			if(itemShop.m_bySellType == 2)
			{ // 금화로 구입시 _ **
				// Types 21 and 22 read their name through the dictionary indexer directly. Only
				// the default branch goes through the TryGetValue early return.
				switch(itemShop.m_tItemType)
				{
				case 21:
					strText[totalText++] = ManageScript.MyInformation.design.m_dicDesignLanguage[4008].getString();
					break;
				case 22:
					strText[totalText++] = ManageScript.MyInformation.design.m_dicDesignLanguage[4009].getString();
					break;
				default:
					if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(stItem.m_nNameLanguageId, out selectInfo) == false)
						return;
					strText[totalText++] = selectInfo.getString();
					break;
				}

				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6126, out selectInfo) == false)
					return;
				strText[totalText++] = string.Format(selectInfo.getString(), itemShop.m_nAmount);
					//		  x개를
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6346, out selectInfo) == false)
					return;
				// 29000 골드에 구매	
				strText[totalText++] = string.Format("\n" + selectInfo.getString(), itemShop.m_nCost);

				setDescriptionString(6126);
			}
			else if(itemShop.m_bySellType == 1)
			{ // 캐쉬로 구입시 _ **
				switch(itemShop.m_tItemType)
				{
				case 21:
					strText[totalText++] = ManageScript.MyInformation.design.m_dicDesignLanguage[4008].getString();
					break;
				case 22:
					strText[totalText++] = ManageScript.MyInformation.design.m_dicDesignLanguage[4009].getString();
					break;
				default:
					if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(stItem.m_nNameLanguageId, out selectInfo) == false)
						return;
					strText[totalText++] = selectInfo.getString();
					break;
				}

				// This follows the gold layout; only the cost line comes from 6347 instead of
				// 6346.
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6126, out selectInfo) == false)
					return;
				strText[totalText++] = string.Format(selectInfo.getString(), itemShop.m_nAmount);
				//		  x개를
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6347, out selectInfo) == false)
					return;
				strText[totalText++] = string.Format("\n" + selectInfo.getString(), itemShop.m_nCost);
				
				setDescriptionString(6126);
			}
			else if(itemShop.m_bySellType == 3)
			{ // 캐릭터카드는 점령창에서만 구입 가능함을 밝히기.
				// Sell type 3 shows a fixed notice without name or price. Other sell types add
				// nothing and leave the description empty.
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
			// Completion shows the item name followed by entry 6127, two pieces in all.
			switch(itemShop.m_tItemType)
			{
			case 21:
				strText[totalText++] = ManageScript.MyInformation.design.m_dicDesignLanguage[4008].getString();
				break;
			case 22:
				strText[totalText++] = ManageScript.MyInformation.design.m_dicDesignLanguage[4009].getString();
				break;
			default:
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(stItem.m_nNameLanguageId, out selectInfo) == false)
					return;
				strText[totalText++] = selectInfo.getString();
				break;
			}

			if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6127, out selectInfo) == false)
				return;
			strText[totalText++] = selectInfo.getString(); // 아이템을 구입하셨습니다
			
			setDescriptionString(6127);
			break;
			#endregion
		case stepType.step2_require_cash_gold:
			#region step2_require_cash_gold
			// A gold shortage uses three pieces; a cash shortage uses only entry 6031.
			if(itemShop.m_bySellType == 2)
			{ // [금화 | 잠금 해제] 구입 불가.
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6030, out selectInfo) == false)
					return;
				strText[totalText++] = selectInfo.getString();
				
				strText[totalText++] = "\n";
				if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6032, out selectInfo) == false)
					return;
				strText[totalText++] = selectInfo.getString();
				setDescriptionString(6032);
			}
			else if(itemShop.m_bySellType == 1)
			{ // [캐쉬 | 잠금 해제] 구입 불가.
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
		// totalText counts down while i counts up, joining pieces 0 to totalText-1 in order.
		while (totalText-->0)
		{ 
			strDesc += strText[i++];
		}
		setDescriptionString(strDesc);
		
		makeTopPopUp();
	}

	/// <summary>
	/// Defers entirely to the base popup's quit handling.
	/// </summary>
	protected override void OnQuit()
	{
		base.OnQuit();
	}
}
