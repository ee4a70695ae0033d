/*
 * Builds the skill change confirmation, completion or gold shortage popup from text pieces chosen
 * by step. Each handled step sets main text 6121 and gathers pieces into a five-slot array. The
 * joined pieces become the description before makeTopPopUp runs. step_none reaches the default,
 * logs and returns.
 */
using UnityEngine;
using static ManageScript;

public class TopPopUpSkillChange : MakeTopPopUp
{
	public enum stepType { step_none, step1_try, step2_complted, step2_require_gold, step_size}
	public stepType step = stepType.step_size;
		
	public void showTopPopUp()
	{
		if(step == stepType.step_size)
		{
			MyDebug.Log("invalid type : " + step);
			return;
		}
		
		designData.stDesignLanguage selectInfo;
		string[] strText = new string[5];
		int totalText = 0;
		
		switch(step)
		{
		case stepType.step1_try:
			#region step1_try
			setMainString(6121);
			
			if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6116, out selectInfo) == false)
				return;
			// The try step fills all five slots: 6116, a line break, 6033, the cost and 6120.
			strText[totalText++] = selectInfo.getString();
			
			strText[totalText++] = "\n";
			if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6033, out selectInfo) == false)
				return;
			strText[totalText++] = selectInfo.getString();
			
			// The cost is fixed at 100 here rather than read from design data, so the text always
			// shows "100".
			int nCost = 100;
			strText[totalText++] = System.Convert.ToInt32(nCost).ToString();
			if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6120, out selectInfo) == false)
				return;
			strText[totalText++] = selectInfo.getString();
			
			setDescriptionString(6120);
			break;
			#endregion
		case stepType.step2_complted:
			#region step2_complted
			setMainString(6121);

			// The completion text is a line break followed by entry 6074.
			strText[totalText++] = "\n";
			if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6074, out selectInfo) == false)
				return;
			strText[totalText++] = selectInfo.getString();

			setDescriptionString(6074);
			break;
			#endregion
		case stepType.step2_require_gold:
			#region step2_require_gold
			setMainString(6121);
			// A gold shortage shows only entry 6031.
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
		// 구입용 텍스트 만들기
		string strDesc = string.Empty;
		int i=0;
		while (totalText-->0)
		{ 
			strDesc += strText[i++];
		}
		setDescriptionString(strDesc);
		
		makeTopPopUp();
	}

}
