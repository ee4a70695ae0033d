/*
 * Routes button presses on the data-transfer menu popup. The button named close only closes it;
 * dataSet and dataTransfer each close it, open the data-transfer input popup, attach a
 * PopupDataTransferInput and initialize it in Register or Request mode. The handler is registered
 * with PopupManager in Awake.
 */
using UnityEngine;

public class PopupDataTransfer : MonoBehaviour
{
    private void Awake()
    {
        PopupManager.Instance.SetPopupMessage(gameObject, PopupMessage);
    }

    public void InitPopup()
    {
    }

    public void PopupMessage(GameObject popupObj, UIButton btn)
    {
        ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01);
        if (btn.gameObject.name.Equals("close"))
        {
            Close();
        }
        else if (btn.gameObject.name.Equals("dataSet"))
        {
            // This menu is closed before the input popup is shown. The input component is added at
            // runtime, and InitPopup must be called on it right away to choose its mode.
            Close();
            GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.DataTransferInput);
            PopupDataTransferInput script = obj.AddComponent<PopupDataTransferInput>();
            script.InitPopup(PopupDataTransferInput.inputType.Register);
        }
        else if (btn.gameObject.name.Equals("dataTransfer"))
        {
            Close();
            GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.DataTransferInput);
            PopupDataTransferInput script = obj.AddComponent<PopupDataTransferInput>();
            script.InitPopup(PopupDataTransferInput.inputType.Request);
        }
    }

    private void Close()
    {
        PopupManager.Instance.Close(gameObject);
    }
}
