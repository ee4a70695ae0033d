using UnityEngine;

public class TopPopUpLogout : MakeTopPopUp {
		
	/// <summary>
	/// Fixed title and description, with no lookups.
	/// </summary>
	public void showTopPopUp()
	{
		setMainString(6005);
		
		// 로그아웃 후 초기화면으로 이동합니다. 재시작하시겠습니까?
		setDescriptionString(6098);
		makeTopPopUp();
	}
}
