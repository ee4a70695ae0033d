/*
 * Binds one banner button to its BannerInfo. InitBannerItem shows the banner's texture and routes
 * clicks to TouchBanner, which turns the action string into a shop popup, a scene change or a web
 * view.
 */
using System;
using UnityEngine;

public class BannerItem : MonoBehaviour
{
    designData.BannerInfo _bannerInfo;

    public void InitBannerItem(designData.BannerInfo info)
    {
        _bannerInfo = info;

        UIButton button = gameObject.GetComponent<UIButton>();
        // Clearing first keeps a re-initialised item from running TouchBanner more than once per
        // click.
        button.onClick.Clear();
        EventDelegate eventDelegate = new EventDelegate();
        // NGUI finds the handler by its method name, so renaming TouchBanner breaks the binding
        // without a compile error.
        eventDelegate.Set(this, "TouchBanner");
        button.onClick.Add(eventDelegate);

        UITexture banner = transform.FindChild("Texture").GetComponent<UITexture>();
        banner.mainTexture = _bannerInfo._texture;
    }

    void TouchBanner()
    {
        // The comparisons are exact and case-sensitive. The three shop actions open the same shop
        // popup and differ only in the tab passed to InitPopup.
        if (_bannerInfo._action.Equals("Shop"))
        {
            GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
            PopupShop shop = popup.AddComponent<PopupShop>();
            shop.InitPopup(PopupShop.eShopType.shop_medal);
        }
        else if (_bannerInfo._action.Equals("ShopAP"))
        {
            GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
            PopupShop shop = popup.AddComponent<PopupShop>();
            shop.InitPopup(PopupShop.eShopType.shop_ap);
        }
        else if (_bannerInfo._action.Equals("ShopGold"))
        {
            GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
            PopupShop shop = popup.AddComponent<PopupShop>();
            shop.InitPopup(PopupShop.eShopType.shop_gold);
        }
        else if (_bannerInfo._action.Equals("Character"))
        {
            ManageScript.ChangeScene("character");
        }
        else if (_bannerInfo._action.Equals("Gacha"))
        {
            ManageScript.ChangeScene("gacha");
        }
        else if (_bannerInfo._action.Equals("Quest"))
        {
            ManageScript.ChangeScene("worldMap");
        }
        else if (_bannerInfo._action.Equals("Tower"))
        {
            ManageScript.ChangeScene("tower");
        }
        else if (_bannerInfo._action.Equals("Multi"))
        {
            ManageScript.ChangeScene("multiplay");
        }
        else if (_bannerInfo._action.Equals("Friend"))
        {
            ManageScript.ChangeScene("friend");
        }
        else
        {
            // Any action not matched above is treated as an address and opened in a web view
            // without popup animation.
            GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.WebView, Define.POPUPANIMATION.Popup_None);
            PopupWebView web = popup.AddComponent<PopupWebView>();
            web.InitPopup(_bannerInfo._action);
        }
    }
}
