/*
 * Fills the UILabel on the same object from the language table when the object wakes or when Apply
 * is called again.
 */
using UnityEngine;

public class LanguageApply : MonoBehaviour {

	public bool _onlyAttribute;
	public int _LanguageID = 0;
	public string _text = string.Empty;

	void Awake () {
        Apply();
    }

	public void Apply () {

		UILabel label = gameObject.GetComponent<UILabel>();

		// Leaves objects without a UILabel unchanged. An id missing from the table also leaves the
		// label unchanged and logs the object and parent names.
		if (label == null) {
			return;
		}

        if (!ManageScript.MyInformation.design.m_dicDesignLanguage.ContainsKey(_LanguageID))
        {
            MyDebug.Log("not found LanguageId !!, objectName : " + gameObject.name + ", parentObjectName : " + transform.parent.name + ", languageId : " + _LanguageID);
			return;
		}

		// _onlyAttribute takes priority; otherwise the table string is used when _text is empty,
		// and _text otherwise.
		if (_onlyAttribute) {
			ManageScript.setLabelfromTableAttribute(_LanguageID, label);
		}else if (string.IsNullOrEmpty(_text)) {
            ManageScript.setLabelfromTable(_LanguageID, label, ManageScript.MyInformation.design.m_dicDesignLanguage[_LanguageID].getString());
        } else {
			ManageScript.setLabelfromTable(_LanguageID, label, _text);
		}
	}
}
