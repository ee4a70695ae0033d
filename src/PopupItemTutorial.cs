/*
 * Shows a tutorial popup for one of three items: bomb, potion or hint. InitPopup sets the icon,
 * the title and info text ids, and the count to grant, taken from MyInformation's addItem fields.
 * Closing through either "Close" or "OK" adds that count to the matching item slot and refreshes
 * MakeGame's item counts. It then starts the ready-go sound, which names MakeGame.OnSFXReadyGoEnd
 * as its callback. If InitPopup never runs, the type stays Max and no slot is changed.
 */
using UnityEngine;

public class PopupItemTutorial : MonoBehaviour {

    public enum ItemTutorialType
    {
        Bomb,
        Potion,
        Hint,
        Max,
    }

    /// <summary>
    /// Read in InitPopup and applied in Close. It stays 0 when the type matches no case.
    /// </summary>
    private short _addItemCount = 0;
    private ItemTutorialType _itemTutorialType = ItemTutorialType.Max;

	void Awake ()
    {
        PopupManager.Instance.SetPopupMessage(gameObject, PopupMessage);
	}

    public void InitPopup(ItemTutorialType type)
    {
        _itemTutorialType = type;

        // FindChild looks the children up by name, so the prefab must contain "Title", "Info" and
        // "Icon".
        UILabel title = transform.FindChild("Title").GetComponent<UILabel>();
        UILabel info = transform.FindChild("Info").GetComponent<UILabel>();
        UISprite icon = transform.FindChild("Icon").GetComponent<UISprite>();
        switch (type)
        {
            case ItemTutorialType.Bomb:
                _addItemCount = ManageScript.MyInformation.addItem1;
                icon.spriteName = "bomb_1";
                ManageScript.setLabelfromTable(6171, title);
                ManageScript.setLabelfromTable(6172, info);
                break;

            case ItemTutorialType.Potion:
                _addItemCount = ManageScript.MyInformation.addItem2;
                icon.spriteName = "potion_1_icon";
                ManageScript.setLabelfromTable(6167, title);
                ManageScript.setLabelfromTable(6168, info);
                break;

            case ItemTutorialType.Hint:
                _addItemCount = ManageScript.MyInformation.addItem3;
                icon.spriteName = "vision_icon";
                ManageScript.setLabelfromTable(6169, title);
                ManageScript.setLabelfromTable(6170, info);
                break;
        }
    }


    void Close()
    {
        // Closes the popup first; the slot update and game restart steps still run afterward in
        // this same call.
        PopupManager.Instance.Close(gameObject);
        switch (_itemTutorialType)
        {
            case ItemTutorialType.Bomb:
                ManageScript.MyInformation.itemSlot1 += _addItemCount;
                break;

            case ItemTutorialType.Potion:
                ManageScript.MyInformation.itemSlot2 += _addItemCount;
                break;

            case ItemTutorialType.Hint:
                ManageScript.MyInformation.itemSlot3 += _addItemCount;
                break;
        }

        MakeGame.instance.refreshItemCount();
        MakeGame.instance.initBattleSFX();

        // The callback method is stored as a string, so it must match a method name on MakeGame.
        ManageSFXOnce soundObj = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_ready_go);
        soundObj.m_scriptWithMethodToInvoke = MakeGame.instance;
        soundObj.m_methodToInvoke = "OnSFXReadyGoEnd";

        ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___voice_ready_01);

        if (null != MakePuzzle.instance)
            MakePuzzle.instance.runPuzzleRotation();

        // Shows the Lock popup only when all four hold: the stage is normal, the scene is not the
        // tutorial, the Quest tutorial check returns false, and no Lock popup is already open.
        if (ManageScript.MyInformation.typeStage == eStageType.normal &&
            ManageScript.MyInformation.typeScene != eSceneType.tutorial &&
            !Tutorial.CheckTutorial(designData.stDesignTutorial.TutorialGroup.Quest) &&
            PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Lock) == null)
        {
            PopupManager.Instance.Show(PopupManager.POPUPTYPE.Lock, Define.POPUPANIMATION.Popup_None);
        }
    }

    public void PopupMessage(GameObject popupObj, UIButton btn)
    {
        ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01);
        // "Close" and "OK" behave the same; both grant the items.
        if (btn.gameObject.name.Equals("Close"))
        {
            Close();
        }
        else if (btn.gameObject.name.Equals("OK"))
        {
            Close();
        }
    }
}
