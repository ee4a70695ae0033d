using UnityEngine;

// Watches the connection while the patch downloads: on a mobile data network it raises ManageScript's
// 3G warning once (ContinueDownLoadOK / ContinueDownLoadCancel).
public class InternetChecker : MonoBehaviour {
	bool _warned = false;

	void Update() {
		if (_warned || null == ManageScript.instance)
			return;
		if (NetworkReachability.ReachableViaCarrierDataNetwork == Application.internetReachability) {
			_warned = true;
			ManageScript.instance.setCarrierUse(true);
		}
	}
}
