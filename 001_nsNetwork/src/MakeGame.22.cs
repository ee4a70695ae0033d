using UnityEngine;

// The end of the ready-go effect, which MakeGame.cs, MakeGame.8/.10 and PopupItemTutorial name by string
// (ManageSFXOnce.m_methodToInvoke) and no piece holds. It starts what waits for it: the first-run tutorial
// overlay in the tutorial scene (MakeTutorial.StartTutorial), else the quest tutorial of a normal stage,
// which also takes down the Lock popup MakeGame.Update put up for it (CheckTutorial).
public partial class MakeGame : MonoBehaviour {

	void OnSFXReadyGoEnd() {
		isReadyGo = true;
		if (eSceneType.tutorial == ManageScript.MyInformation.typeScene && null != MakeTutorial.instance)
			MakeTutorial.instance.StartTutorial();
		else
			CheckTutorial();
	}
}
