using UnityEngine;

// Input of the scenes without their own input manager (title, home, character, tower, gacha, friend...):
// the button picking of ManageInputWorldMap. A press picks the InvokeUI under the pointer (OnInputOver),
// a release on the same object fires it (OnInput). The Android back key is ManageScript's.
public class ManageInput : MonoBehaviour {
	GameObject _pressed;

	void Update() {
		if (ManageScript.isLoadScene)
			return;

		bool down = Input.GetMouseButtonDown(0);
		bool up = Input.GetMouseButtonUp(0);
		Vector3 pos = Input.mousePosition;
		if (0 < Input.touchCount) {
			Touch touch = Input.GetTouch(0);
			down = TouchPhase.Began == touch.phase;
			up = TouchPhase.Ended == touch.phase;
			pos = touch.position;
		}

		if (down) {
			_pressed = null;
			// A top popup (drawn in front of everything, e.g. the leave-cancel question over the login wait box) takes input.
			if ((PopupManager.Instance.CheckOpenPopup() || MsgBox.Instance.CheckOpenBox()) && null == ManageScript.instance.TopPopUpObject)
				return;
			_pressed = Picking(pos);
			InvokeUI invoke = (null != _pressed) ? _pressed.GetComponent<InvokeUI>() : null;
			if (null != invoke)
				invoke.OnInputOver();
		}
		else if (up && null != _pressed) {
			GameObject pressed = _pressed;
			_pressed = null;
			InvokeUI invoke = pressed.GetComponent<InvokeUI>();
			if (null == invoke)
				return;
			invoke.OnInputOut();
			if (pressed == Picking(pos))
				invoke.OnInput();
		}
	}

	// Raycast forward from the main camera's world point of the pointer, as ManageInputWorldMap picks.
	static GameObject Picking(Vector3 screenPos) {
		if (null == Camera.main)
			return null;
		RaycastHit hit;
		if (Physics.Raycast(Camera.main.ScreenToWorldPoint(screenPos), Vector3.forward, out hit))
			return hit.collider.gameObject;
		return null;
	}
}
