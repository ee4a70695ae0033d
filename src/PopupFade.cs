/*
 * Runs popup fade transitions by adding a new AnimationSequence component for each step and
 * chaining the steps through completion callbacks.
 */
using UnityEngine;

public class PopupFade : MonoBehaviour {

    public EventDelegate.Callback _fadePopupCallback = null;

    private GameObject _popupObj = null;

    private GameObject _popupBackgroundAlpha = null;

	/// <summary>
	/// Needs a sibling named BackgroundAlpha under the popup's parent. Both stay hidden during
	/// "Popup_Fade_Out" and are shown again when EndFadeOpen plays "Popup_Fade_In".
	/// </summary>
	public void FadeOpen(GameObject popupObj)
	{
        _popupObj = popupObj;
        _popupBackgroundAlpha = _popupObj.transform.parent.FindChild("BackgroundAlpha").gameObject;

        _popupBackgroundAlpha.SetActive(false);
        _popupObj.SetActive(false);

        AnimationSequence seq = this.gameObject.AddComponent<AnimationSequence>();
        seq.PlaySequence("Popup_Fade_Out", EndFadeOpen);

    }
	
	private void EndFadeOpen()
    {
        _popupBackgroundAlpha.SetActive(true);
        _popupObj.SetActive(true);

        AnimationSequence seq = this.gameObject.AddComponent<AnimationSequence>();
        seq.PlaySequence("Popup_Fade_In");
    }

    /// <summary>
    /// Plays the fade-out. EndFadeClose then closes the popup through PopupManager, plays the
    /// fade-in and runs the callback if one was given.
    /// </summary>
    public void FadeClose(GameObject popupObj, EventDelegate.Callback callBack)
    {
        _popupObj = popupObj;
        _fadePopupCallback = callBack;

        AnimationSequence seq = this.gameObject.AddComponent<AnimationSequence>();
        seq.PlaySequence("Popup_Fade_Out", EndFadeClose);
    }

    private void EndFadeClose()
    {
        PopupManager.Instance.Close(_popupObj, true);

        AnimationSequence seq = this.gameObject.AddComponent<AnimationSequence>();
        seq.PlaySequence("Popup_Fade_In");

        if(_fadePopupCallback != null)
        {
            _fadePopupCallback();
        }
    }
}
