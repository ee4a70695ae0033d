using UnityEngine;

// The reveal effect of a single gacha draw: a placeholder effect object under the scene; when it has
// played, the drawn character's result popup opens (PopupGachaResult.Result_Type.GachaResult, which no
// other code opens). The result popup's buttons detach the effect. It opens with the plain popup animation:
// InitPopup reads the repurchase price label with GetComponentInChildren, which a fade (popup inactive) hides.
public static class ApplyGachaEffect {
	static GameObject _effect = null;

	public static void AttachGachaEffect(eItemType item, GameObject sceneObj) {
		DetachEffect();
		_effect = NGUITools.AddChild(sceneObj);
		_effect.name = "GachaEffect";
		_effect.AddComponent<AnimationSequence>().PlaySequence("GachaEffect_" + item, ShowResult);
	}

	public static void DetachEffect() {
		if (null != _effect)
			Object.Destroy(_effect);
		_effect = null;
	}

	static void ShowResult() {
		if (0 == ManageScript.MyInformation.m_NGachaData.Count)
			return;
		GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.GachaResult);
		popup.AddComponent<PopupGachaResult>().InitPopup(PopupGachaResult.Result_Type.GachaResult, ManageScript.MyInformation.m_NGachaData[0]);
	}
}
