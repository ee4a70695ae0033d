/*
 * Handles a popup that can only be dismissed: after a toggle sound, a press on the button named
 * Close or OK closes it.
 */
using UnityEngine;

public class PopupDayEvent : MonoBehaviour
{
	void Awake()
	{
		PopupManager.Instance.SetPopupMessage(gameObject, PopupMessage);
	}
	public void InitPopup()
	{
	}

	void Close()
	{
		PopupManager.Instance.Close(gameObject);
	}

    public void PopupMessage(GameObject popupObj, UIButton btn)
    {
		ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01);

		if (btn.gameObject.name.Equals("Close"))
        {
			Close();
        }

		if (btn.gameObject.name.Equals("OK"))
        {
            Close();
        }
    }
}
