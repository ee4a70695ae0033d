/*
 * Sets up the character draw popup by step and hands the three prices to it as popup parameters.
 * step1_try uses fixed language ids for the main text and both descriptions. The two shortage
 * steps build a description from text pieces. Other steps, including step_none and step2_complted,
 * log and return without a popup.
 */
using UnityEngine;
using static ManageScript;

public class TopPopUpGachaCharacter : MakeTopPopUp {

	public enum stepType { step_none, step1_try, step2_complted, step2_require_gold, step2_require_cash, step_size}
	public stepType step = stepType.step_size;

	public int RareCashPrice = 0;
	public int CashPrice = 0;
	public int GoldPrice = 0;
		
	public void showTopPopUp()
	{
		designData.stDesignLanguage selectInfo;
		string[] strText = new string[5];
		int totalText = 0;
		switch(step)
		{
		case stepType.step1_try: // ~에 지원하기.
			#region step1_try
			setMainString(6180); // 1회 구매 주의 사항!
			setDescriptionString(6182); // 캐릭터 뽑기 시 다음과 같은 문구가 사용 됩니다.
			setDescription2String(6181); // 캐릭터 기본 획득 비율
			break;
			#endregion
		case stepType.step2_require_cash:
			#region step2_require_cash
			// 구입용 텍스트 만들기
			setMainString(6121);
			
			// A cash shortage gives three pieces; a gold shortage gives one.
			if(MyInformation.design.m_dicDesignLanguage.TryGetValue(6030, out selectInfo) == false)
				return;
			strText[totalText++] = selectInfo.getString();
				
			strText[totalText++] = "\n";
			if(MyInformation.design.m_dicDesignLanguage.TryGetValue(6032, out selectInfo) == false)
				return;
			strText[totalText++] = selectInfo.getString();
			setDescriptionString(6032);

			break;
			#endregion
		case stepType.step2_require_gold:
			#region step2_require_gold
			// 구입용 텍스트 만들기
			setMainString(6121);
			if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6031, out selectInfo) == false)
				return;
			strText[totalText++] = selectInfo.getString();
			
			setDescriptionString(6032);

			break;
			#endregion
		default:
			MyDebug.Log("invalid type");
			return;
			
		}
		
		// step1_try adds no pieces, so only the shortage steps join and set a composed
		// description.
		if(step != stepType.step1_try)
		{
			// 구입용 텍스트 만들기
			string strDesc = string.Empty;
			int i=0;
			while (totalText-->0)
			{ 
				strDesc += strText[i++];
			}
			setDescriptionString(strDesc);
		}
		
		// 이미지 가격표.
		object[] temp = new object[]{ 
			CashPrice, GoldPrice, RareCashPrice
		};
		
		// 받는 순서에 유의해 주세요!
		popup_parameter = temp;
		
		// The popup reads the parameter array by position: cash price, then gold price, then rare
		// cash price.
		makeTopPopUp();
	}
}
