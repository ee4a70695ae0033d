/*
 * Builds step-dependent text for a confirmation popup, which is either a try prompt with a fixed
 * cost, a completion notice or a shortage notice, then shows it with makeTopPopUp.
 */
using UnityEngine;
using static ManageScript;

public class TopPopUpSkillInitialize : MakeTopPopUp
{
	public enum stepType { step_none, step1_try, step2_complted, step2_require_gold, step_size}
	public stepType step = stepType.step_size;
		
	/// <summary>
	/// Mirrors the skill change popup, with a cost of 1000 and different language entries.
	/// </summary>
	public void showTopPopUp()
	{
		// step_size is the unset default, so a caller that never assigns step gets only a log
		// message and no popup.
		if(step == stepType.step_size)
		{
			MyDebug.Log("invalid type : " + step);
			return;
		}
		
		designData.stDesignLanguage selectInfo;
		string[] strText = new string[5];
		int totalText = 0;
		
		// step_none is not handled by any case, so it reaches the default branch and returns
		// without a popup.
		switch(step)
		{
		case stepType.step1_try:
			#region step1_try
			setMainString(6121);

			if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6117, out selectInfo) == false)
				return;
			// Step1 appends five pieces (6117, a newline, 6033, the cost and 6120), filling the
			// five-slot strText array exactly.
			strText[totalText++] = selectInfo.getString();

			strText[totalText++] = "\n";
			if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6033, out selectInfo) == false)
				return;
			strText[totalText++] = selectInfo.getString();


			// Fixed price shown in the text, e.g. "...1000..." between the cost label and suffix.
			int nCost = 1000;
			strText[totalText++] = System.Convert.ToInt32(nCost).ToString();
			if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6120, out selectInfo) == false)
				return;
			strText[totalText++] = selectInfo.getString();

			// This id-based description is replaced by the joined text after the switch.
			setDescriptionString(6120);
			break;
			#endregion
		case stepType.step2_complted:
			#region step2_complted
			setMainString(6121);

			strText[totalText++] = "\n";
			if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6118, out selectInfo) == false)
				return;
			strText[totalText++] = selectInfo.getString();

			setDescriptionString(6118);
			break;
			#endregion
		case stepType.step2_require_gold:
			#region step2_require_gold
			setMainString(6121);
			if(ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6031, out selectInfo) == false)
				return;
			strText[totalText++] = selectInfo.getString();
			
			// Entry 6032 is set here but is then replaced by the joined 6031 text below.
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
		// Concatenates the collected pieces in insertion order.
		while (totalText-->0)
		{ 
			strDesc += strText[i++];
		}
		setDescriptionString(strDesc);
		
		makeTopPopUp();
	}
}
