/*
 * Shows one gacha entry, downloads its background image at runtime, and opens the purchase popup
 * when tapped. Awake binds the click to OnBuy. InitData needs the button found in Awake; it
 * disables the button and starts the download, and the button is enabled again only after the
 * image arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaItem : MonoBehaviour
{
    GameObject _loadingIndicator = null;

    UITexture _background = null;
    UIButton _button = null;
    public stGachaCharacter _gachaData = null;

    void Awake()
    {
        _button = gameObject.GetComponent<UIButton>();
        _button.onClick.Clear();
        EventDelegate eventDelegate = new EventDelegate();
        eventDelegate.Set(this, "OnBuy");
        _button.onClick.Add(eventDelegate);

        _background = transform.FindChild("Background").GetComponent<UITexture>();
    }

    public void InitData(stGachaCharacter data)
    {
        _gachaData = data;
        _button.enabled = false;
        _loadingIndicator = transform.FindChild("Indicator").gameObject;
        StartGachaBackgroundLoad();
    }

    void StartGachaBackgroundLoad()
    {
        StartCoroutine(GetGachaBackgroundLoa());
    }

    IEnumerator GetGachaBackgroundLoa()
    {
        if (_gachaData == null)
        {
            yield break;
        }

        WWW www = new WWW(_gachaData.m_strImageUrl);
        yield return www;

        if (www.error != null)
        {
            // A failed download is retried after 0.5 seconds, and this repeats for as long as the
            // request fails, with the button disabled the whole time.
            Invoke("StartGachaBackgroundLoad", 0.5f);
            yield break;
        }

        _background.mainTexture = www.texture;
        _button.enabled = true;
        _loadingIndicator.SetActive(false);
    }

    /// <summary>
    /// Taps are ignored while the gacha screen holds its buy lock or a purchase popup is already
    /// open, so repeated taps open only one popup.
    /// </summary>
    void OnBuy()
    {
        if(ManageScene.m_Instance.m_MakeGacha != null)
        {
            if(ManageScene.m_Instance.m_MakeGacha._gachaBuyLock)
            {
                return;
            }
        }

        if( PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.GachaBuy) != null)
        {
            return;
        }

        GameObject popup = null;
        // During the tutorial the popup opens without animation, and the tutorial moves on one
        // step once the popup is set up.
        if (Tutorial._tutorial != null)
            popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.GachaBuy, Define.POPUPANIMATION.Popup_None);
        else
            popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.GachaBuy);

        PopupGachaBuy _popupGachaBuy = popup.AddComponent<PopupGachaBuy>();
        _popupGachaBuy.InitPopup(_gachaData);

        if (Tutorial._tutorial != null)
        {
            Tutorial._tutorial.NextTutorial();
            StatisticsManager.SendEvent("startTutorial", 1);
        }
    }
}
