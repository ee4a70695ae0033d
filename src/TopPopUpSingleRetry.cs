/*
 * Shows the single-mode retry popup, chosen by step: either a medal-priced confirmation or a
 * not-enough-cash notice. After the texts are set, the item sprite name, bundle path and atlas
 * name go to the popup as parameters. Other steps log and return without a popup.
 */
using UnityEngine;
using static ManageScript;

public class TopPopUpSingleRetry : MakeTopPopUp {
	
	public enum stepType { step_none, step1_try, step2_require_cash, step_size}
	public stepType step = stepType.step_size;
	public string itemSpriteName = string.Empty;
	
	public void showTopPopUp()
	{
		designData.stDesignLanguage selectInfo;
		string[] strText = new string[5];
		int totalText = 0;
		switch(step)
		{
			#region step1_try
		case stepType.step1_try:
			designData.stDesignGameConfig singleSet;
			// The medal price comes from game config and must be numeric text, since
			// Convert.ToInt32 throws on anything else.
			if(MyInformation.design.m_dicDesignGameConfig.TryGetValue("RETRY_SINGLE_MEDAL_PRICE", out singleSet) == false)
				return;
			
			// 1회 구매 주의 사항!
			setMainString(6280);
			
			// 소탕전의 단계를 건너 뛰시겠습니까? 메달 %s
			if(MyInformation.design.m_dicDesignLanguage.TryGetValue(6201, out selectInfo) == false)
				return;

			if(MyInformation.design.m_dicDesignLanguage.TryGetValue(6360, out selectInfo) == false)
				return;
			setDescriptionString(6360);
			// With a config value of "30", any {0} in entry 6360 becomes 30.
			setDescriptionString(string.Format(selectInfo.getString(), System.Convert.ToInt32(singleSet.m_strConfigValue)));
			// A missing entry 6202 still ends the call before makeTopPopUp.
			if(MyInformation.design.m_dicDesignLanguage.TryGetValue(6202, out selectInfo) == false)
				return;

			break;
			#endregion
		case stepType.step2_require_cash:
			#region step2_require_cash
			// 구입용 텍스트 만들기
			if(MyInformation.design.m_dicDesignLanguage.TryGetValue(6030, out selectInfo) == false)
				return;
			// A cash shortage shows entry 6030, a line break, then 6032.
			strText[totalText++] = selectInfo.getString();
			
			strText[totalText++] = "\n";
			if(MyInformation.design.m_dicDesignLanguage.TryGetValue(6032, out selectInfo) == false)
				return;
			strText[totalText++] = selectInfo.getString();
			setDescriptionString(6032);
			
			break;
			#endregion
		default:
			MyDebug.Log("invalid type");
			return;
		}
		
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
		
		string bundleInfo = "game_renewal_01/";
		string atlasInfo = "Prefab_UI_01_Image";
		
		// 예) string spriteName = "UI_01-1_ingame_item_02";
		
		// 받는 순서에 유의해 주세요!
		object[] temp = new object[]{
			itemSpriteName, bundleInfo, atlasInfo
		};
		
		// 받는 순서에 유의해 주세요!
		popup_parameter = temp;
		
		// The popup reads the parameters by position: sprite, bundle, atlas.
		makeTopPopUp();
	}
}
