/*
 * Shows the tower retry confirmation, formatting MyInformation.retryTowerAp into entry 6279. It
 * then passes the sprite, bundle and atlas names to the popup. Only step1_try is handled; every
 * other step logs and returns without a popup.
 */
using UnityEngine;
using static ManageScript;

public class TopPopUpTowerRetry : MakeTopPopUp {

	public enum stepType { step_none, step1_try, step2_complted, step2_require_gold, step2_require_cash, step_size}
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
			// 1회 구매 주의 사항!
			setMainString(6280);
			
			// 중단했던 단계로 도전 하시겠습니까?
			if(MyInformation.design.m_dicDesignLanguage.TryGetValue(6201, out selectInfo) == false)
				return;
			setDescriptionString(6279);
			// With retryTowerAp of 5, any {0} in entry 6279 becomes 5.
			setDescriptionString(string.Format(ManageScript.getLanguageString(6279), ManageScript.MyInformation.retryTowerAp));

			// A missing entry 6201 or 6202 ends the call before makeTopPopUp.
			if(MyInformation.design.m_dicDesignLanguage.TryGetValue(6202, out selectInfo) == false)
				return;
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
		
		// 이미지 가격표.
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
