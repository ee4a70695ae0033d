using UnityEngine;

// The end of the ready-go effect, which MakeGame.cs, MakeGame.MatchSetup/.TutorialSteps and PopupItemTutorial name by string
// (ManageSFXOnce.m_methodToInvoke) and no piece holds. Play begins: the stage clock runs (UpdateTime, and the
// monster AI waits on it; pauses, shops and retries stop it and start it again). It starts what waits for it: the first-run tutorial
// overlay in the tutorial scene (MakeTutorial.StartTutorial), else the quest tutorial of a normal stage,
// which also takes down the Lock popup MakeGame.Update put up for it (CheckTutorial).
public partial class MakeGame : MonoBehaviour {

	void OnSFXReadyGoEnd() {
		isReadyGo = true;
		isTimerStart = true;
		// A line-clear booster spent at the start (RecvSingleStart/RecvTowerStart: delItem5) sweeps the hint lines
		// once, the clock held (UpdateLineClearItem starts it again); a tap on the choice plane stops the sweep.
		if (isFirstOnLineClearItemChoice && 0 < ManageScript.MyInformation.delItem5) {
			isUseLineClearItem = true;
			isTimerStart = false;
			formChoicePlane = (Transform)Instantiate(PrefabNGUIObject, Vector3.zero, Quaternion.identity);
			formChoicePlane.name = "Line Clear Choice";
			formChoicePlane.parent = ParentObject;
			formChoicePlane.GetComponent<UIStretch>().relativeSize = Vector2.one;
			InvokeUI choice = formChoicePlane.gameObject.AddComponent<InvokeUI>();
			choice.scriptWithMethodToInvoke = this;
			choice.methodToInvoke = "OnLineClearItemChoice";
		}
		if (eSceneType.tutorial == ManageScript.MyInformation.typeScene && null != MakeTutorial.instance)
			MakeTutorial.instance.StartTutorial();
		else
			CheckTutorial();
	}
}
