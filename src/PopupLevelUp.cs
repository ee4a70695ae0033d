/*
 * Shows a level-up popup with the new level, the stamina, friend and inventory caps for level-1
 * beside those for level, and the reward item's count and icon. InitPopup records the time it
 * finished. PopupMessage ignores every click during the next two seconds. After that, the "Close"
 * button clears MakePopUpRewardRenewal.isLevelUp, closes the popup and runs the onFinished
 * callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupLevelUp : MonoBehaviour {

    /// <summary>
    /// Set at the end of InitPopup and read by PopupMessage to apply the two-second delay.
    /// </summary>
    System.DateTime start ;

    [HideInInspector]
    public List<EventDelegate> onFinished = new List<EventDelegate>();

	void Awake () {
        PopupManager.Instance.SetPopupMessage(gameObject, PopupMessage);
	}

    public void InitPopup(int level, EventDelegate.Callback del)
    {
        // EventDelegate.Set replaces the current list contents with del rather than adding to
        // them.
        EventDelegate.Set(onFinished, del);
     
        UILabel currentLevel = transform.FindChild("Text").FindChild("Level").GetComponent<UILabel>();
        currentLevel.text = level.ToString();

        // beforeLevelData holds the row for the new level and fills the "_now" labels.
        // afterLevelData holds the row for level-1 and fills the "_before" labels.
        designData.stDesignUserLevel beforeLevelData = ManageScript.MyInformation.design.getUserLevel(level);
        designData.stDesignUserLevel afterLevelData = ManageScript.MyInformation.design.getUserLevel(level-1);
        // Extra inventory the player has beyond the new level's base cap, added to both shown
        // values. For example, with inventoryMax 120, a new-level cap of 100 and a previous cap of
        // 90, the difference is 20, so "before" shows 110 and "now" shows 120.
        short addInventory = (short)(ManageScript.MyInformation.inventoryMax - beforeLevelData.m_tMaxInventory);

        UILabel text = transform.FindChild("Text").FindChild("StaminaMax_before").GetComponent<UILabel>();
        text.text = afterLevelData.m_tMaxStamina.ToString();

        text = transform.FindChild("Text").FindChild("StaminaMax_now").GetComponent<UILabel>();
        text.text = beforeLevelData.m_tMaxStamina.ToString();

        text = transform.FindChild("Text").FindChild("FriendMax_before").GetComponent<UILabel>();
        text.text = afterLevelData.m_tMaxFriend.ToString();

        text = transform.FindChild("Text").FindChild("FriendMax_now").GetComponent<UILabel>();
        text.text = beforeLevelData.m_tMaxFriend.ToString();

        text = transform.FindChild("Text").FindChild("InventoryMax_before").GetComponent<UILabel>();
        text.text = (addInventory + afterLevelData.m_tMaxInventory).ToString();

        text = transform.FindChild("Text").FindChild("InventoryMax_now").GetComponent<UILabel>();
        text.text = (addInventory + beforeLevelData.m_tMaxInventory).ToString();

        Transform reward = transform.FindChild("Text").FindChild("Bonus_Item");
        text = reward.FindChild("count").GetComponent<UILabel>();
        text.text = ManageScript.getDesignRewardItemCount(beforeLevelData.m_tRewardId).ToString();

        UISprite icon = reward.FindChild("Item_image").GetComponent<UISprite>();

        short itemId = ManageScript.getDesignRewardItemId(beforeLevelData.m_tRewardId);
        string spriteFolder = ManageScript.getItemSpriteAtlasFolder(itemId);
        string spriteAtlas = ManageScript.getItemSpriteAtlas(itemId);
        string spriteName = ManageScript.getItemSpriteName(itemId);

        // Falls back to the fixed "Prefab_UI_01_Image" atlas when the item gives a null or empty
        // folder or atlas name.
        if (!string.IsNullOrEmpty(spriteFolder) && !string.IsNullOrEmpty(spriteAtlas))
        {
            icon.atlas = (AssetBundleManager.Instance.GetAssetBundle(spriteFolder, spriteAtlas) as GameObject).
                    GetComponent<UIAtlas>();
        }
        else
        {
            icon.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).
                    GetComponent<UIAtlas>();
        }
        icon.spriteName = spriteName;

        start = System.DateTime.Now;
    }

    public void PopupMessage(GameObject popupObj, UIButton btn)
    {
        System.DateTime end = System.DateTime.Now;
        System.TimeSpan dif = end - start;

        // For example, a click 1.5 seconds after InitPopup returns early and is lost; the user
        // must click again later.
        if (2 > dif.TotalSeconds)
            return;

        if(btn.gameObject.name.Equals("Close"))
        {
            MakePopUpRewardRenewal.isLevelUp = false;
            ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01);
            PopupManager.Instance.Close(gameObject, Define.POPUPANIMATION.Popup_None);
            // The callbacks run after the close request, so they see isLevelUp already false.
            EventDelegate.Execute(onFinished);
        }
    }
}
