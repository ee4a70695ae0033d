/*
 * Builds the bottom navigation menu from an asset-bundle prefab and routes its button clicks, by
 * GameObject name, to scene changes, network requests and popups. InitGlobalMenu must run first,
 * because it finds and caches the three "NewIcon" sprites. The Update…NewIcon methods later toggle
 * those sprites and do nothing while a sprite is still null. Coupon entry is a loop: OnCoupon
 * opens an input popup whose OK calls OnCouponOk. That either sends the code or opens a retry
 * popup, whose OK calls OnCouponFail and so OnCoupon again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GlobalMenu : MonoBehaviour
{
	private GameObject		_menuObj;
	private UISprite		_mailNew;
	private UISprite		_collectionNew;
	private UISprite		_friendRequestNew;
	
	/// <summary>
	/// Instantiates the menu under FixedRoot, disables the button for the scene already loaded and
	/// shows each sub-menu only in its own scene. It then wires every button to OnBtnClick and sets
	/// the starting state of the badges.
	/// </summary>
	public void InitGlobalMenu()
	{
		GameObject prefabObj		= AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_GlobalMenu") as GameObject;
		_menuObj					= FixedRoot.AddChild(prefabObj);
		_menuObj.name				= "GlobalMenu";
		
		List<string> MenuButtonList	= new List<string> {"home", "worldMap", "multiplay", "tower", "gacha"};
		UIButton curMenuButton		= null;
		
		foreach (string buttonName in MenuButtonList)
		{
			curMenuButton	= _menuObj.transform.FindChild (buttonName).GetComponent <UIButton>();
			// The button whose name equals the loaded scene name is disabled; in scene "tower",
			// for example, only the tower button is off.
			curMenuButton.isEnabled	= (Application.loadedLevelName == buttonName) ? false : true;
		}
		
		GameObject homeMenu		= _menuObj.transform.FindChild("HomeMenu").gameObject;
		_mailNew				= homeMenu.transform.FindChild("Mail").FindChild ("NewIcon").GetComponent<UISprite>();
		_friendRequestNew		= homeMenu.transform.FindChild("Friend").FindChild ("NewIcon").GetComponent<UISprite>();
		// HomeMenu is visible only in the "home" scene and QuestMenu only in "worldMap"; their
		// icons are cached even while the menu is hidden.
		homeMenu.SetActive		(Application.loadedLevelName == "home" ? true : false);
		
		GameObject questMenu	= _menuObj.transform.FindChild("QuestMenu").gameObject;
		questMenu.SetActive		(Application.loadedLevelName == "worldMap" ? true : false);
		_collectionNew			= questMenu.transform.FindChild("collection").FindChild ("NewIcon").GetComponent<UISprite>();
		
		// Buttons are matched by name in OnBtnClick, so renaming a child in the prefab disconnects
		// it from its branch.
		ManageScript.MyInformation.setEventButton(_menuObj, "OnBtnClick", this);
		
		// Runs after the sprites above are cached, since both updaters skip their work when the
		// sprite is null.
		UpdateStorageNewIcon ();
		UpdateCollectionNewIcon ();
	}
	
	/// <summary>
	/// Branches on the clicked button's GameObject name. The comparison is case-sensitive, so
	/// "character" and "Character" are separate branches; both load the character scene, but only
	/// the lowercase one advances the tutorial.
	/// </summary>
	private void OnBtnClick(UIButton btn)
	{
		if (btn.gameObject.name.Equals("home"))
		{
			// For the home, character and gacha buttons, an active tutorial is advanced before the
			// scene changes.
			if (Tutorial._tutorial != null)
			{
				Tutorial._tutorial.NextTutorial();
			}
			
			ManageScript.ChangeScene("home");
		}
		else if (btn.gameObject.name.Equals("worldMap"))
		{
			ManageScript.ChangeScene("worldMap");
		}
		else if (btn.gameObject.name.Equals("Friend"))
		{
			networkMain.Instance.net.StartLoadFriendList(FriendInfo.CATEGORY_FRIEND_LIST.CATEGORY_FRIEND_LIST_JUST);
		}
		else if (btn.gameObject.name.Equals("character"))
		{
			if (Tutorial._tutorial != null)
			{
				Tutorial._tutorial.NextTutorial();
			}
			
			ManageScript.ChangeScene("character");
		}
		else if (btn.gameObject.name.Equals("multiplay"))
		{
			ManageScript.ChangeScene("multiplay");
		}
		else if (btn.gameObject.name.Equals("tower"))
		{
			ManageScript.ChangeScene("tower");
		}
		else if (btn.gameObject.name.Equals("collection"))
		{
			ManageScript.ChangeScene("collection");
		}
		else if (btn.gameObject.name.Equals("gacha"))
		{
			if (Tutorial._tutorial != null)
			{
				Tutorial._tutorial.NextTutorial();
			}
			
			ManageScript.ChangeScene("gacha");
		}
		else if (btn.gameObject.name.Equals("Coupon"))
		{
			// 쿠폰입력
			OnCoupon();
		}
		else if (btn.gameObject.name.Equals("Mail"))
		{
			// In single test mode the mail button does nothing.
			if ( ManageScript.MyInformation.isSingleTestMode )
				return;
			
			networkMain.Instance.net.isDirectSendGiftStorage = true;
			networkMain.Instance.net.SendUserGiftStorage();
		}
		else if (btn.gameObject.name.Equals("Option"))
		{
			// The manager returns the shown popup object, and its PopupOption behaviour is added
			// and initialised on it at runtime.
			GameObject curPopup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Option);
			
			PopupOption popup = curPopup.AddComponent<PopupOption>();
			popup.InitPopup();
		}
		else if (btn.gameObject.name.Equals("Character"))
		{
			ManageScript.ChangeScene("character");
		}
		else if (btn.gameObject.name.Equals("Alert"))
		{
			// Shown without the usual popup animation; it opens the URL held under the
			// "NOTICE_URL" environment key.
			GameObject curPopup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.WebView, Define.POPUPANIMATION.Popup_None);
			
			PopupWebView popup = curPopup.AddComponent<PopupWebView>();
			popup.InitPopup(ManageScript.MyInformation.design.getEnvironment("NOTICE_URL"));
		}
	}
	
	/// <summary>
	/// Opens the coupon input popup only when no other top popup exists, so repeated taps never
	/// stack popups.
	/// </summary>
	private void OnCoupon()
	{
		if( null == ManageScript.instance.TopPopUpObject ) {

			// 텍스트 입력가능한 버튼1개짜리 팝업

			ManageScript.instance.isDontDestroyTopPopUp = true;
			// The popup is a bare GameObject kept in the shared TopPopUpObject slot. Both the null
			// check above and OnCouponOk rely on that slot.
			ManageScript.instance.TopPopUpObject = new GameObject ("TopPopUp");
			TopPopUpSimple popupComponent = ManageScript.instance.TopPopUpObject.AddComponent <TopPopUpSimple>();
			popupComponent.setMainString(6092);
			popupComponent.setDescriptionString(6096);
			popupComponent.popupType = MakeTopPopUp.ePopUpType.popup_ok_input;
			popupComponent.scriptToInvoke = this;
			// OK is dispatched by method name to this script, so OnCouponOk must keep that exact
			// name.
			popupComponent.OKmethodToInvoke = "OnCouponOk";	
			
			popupComponent.showTopPopUp();
		}
	}
	
	/// <summary>
	/// Reads the typed code, destroys the input popup and sends the code when it is not empty. An
	/// empty entry, or a missing popup, falls through to the failure popup.
	/// </summary>
	private void OnCouponOk()
	{
		MyDebug.Log("OnCouponOk()");	
		ManageScript.instance.isDontDestroyTopPopUp = false;

			if(null != ManageScript.instance && null != ManageScript.instance.TopPopUpObject   
			  			  && null != ManageScript.instance.TopPopUpObject.GetComponent < TopPopUpSimple >()) {
			string str = ManageScript.instance.TopPopUpObject.GetComponent< TopPopUpSimple >().popup_input_string;
			
			GameObject.Destroy( ManageScript.instance.TopPopUpObject );
			// The slot is nulled so that the check below sees no popup and can open the retry
			// popup.
			ManageScript.instance.TopPopUpObject = null;
			
			if( ! string.IsNullOrEmpty(str) ) {
				networkMain.Instance.net.SendRewardCoupon( str );	
				return;
			}
		}
		
		// The failure popup's OK goes to OnCouponFail, which reopens the input popup, so the user
		// can retry until a non-empty code is entered.
		if( null == ManageScript.instance.TopPopUpObject ) {
			// 코드입력확인 실패로 재테 팝업
			ManageScript.instance.TopPopUpObject = new GameObject ("TopPopUp");
			TopPopUpSimple popupComponent = ManageScript.instance.TopPopUpObject.AddComponent <TopPopUpSimple>();
			popupComponent.setMainString(6101);
			popupComponent.setDescriptionString(6102);
			popupComponent.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
			popupComponent.scriptToInvoke = this;
			popupComponent.OKmethodToInvoke = "OnCouponFail";	
			
			popupComponent.showTopPopUp();
		}
	}
	
	private void OnCouponFail()
	{
		OnCoupon();
	}
	
	/// <summary>
	/// Works only in the home scene. The mail badge is hidden first, then shown again when either
	/// the normal or the gift storage holds at least one entry. If either dictionary is still null,
	/// the badge stays hidden.
	/// </summary>
	public void UpdateStorageNewIcon()
	{
		if (ManageScript.MyInformation.SceneEquals (eSceneType.home) == true && _mailNew != null)
		{
			_mailNew.gameObject.SetActive (false);
			if (ManageScript.MyInformation.m_dicNormalStorage == null)
				return;
			
			if (ManageScript.MyInformation.m_dicGiftStorage == null)
				return;
			
			if (ManageScript.MyInformation.m_dicNormalStorage.Count > 0 ||
			    ManageScript.MyInformation.m_dicGiftStorage.Count > 0)
			{
				_mailNew.gameObject.SetActive (true);
			}
		}
	}
	
	/// <summary>
	/// Shows the collection badge when some puzzle group is fully cleared but has no collection
	/// entry yet. A group counts as cleared when its number of cleared fixed puzzles equals the
	/// number the design data lists for it. For example, 4 of 4 cleared with no m_dicCollectionInfo
	/// key for the group turns the badge on.
	/// </summary>
	public void UpdateCollectionNewIcon()
	{
		if (_collectionNew == null)
			return;
		
		_collectionNew.gameObject.SetActive (false);
		
		List<short> fixedPuzzleClearList;
		List<short> fixedPuzzleIndexList;
		bool	isCurClear	= false;
		
		foreach (short group in ManageScript.MyInformation.design.m_lstDesignPuzzleGroup)
		{
			isCurClear	= false;
			
			if (ManageScript.MyInformation.m_dicStageClearFixedPuzzleList.ContainsKey (group))
			{
				ManageScript.MyInformation.m_dicStageClearFixedPuzzleList.TryGetValue (group, out fixedPuzzleClearList);
				if (ManageScript.MyInformation.design.m_dicDesignStageFixedPuzzleIndex.ContainsKey (group))
				{
					ManageScript.MyInformation.design.m_dicDesignStageFixedPuzzleIndex.TryGetValue (group, out fixedPuzzleIndexList);
					
					// Only the counts are compared, not the puzzle IDs themselves.
					if (fixedPuzzleClearList.Count == fixedPuzzleIndexList.Count)
					{
						isCurClear	= true;
					}
				}
			}
			
			if (isCurClear == true && ManageScript.MyInformation.m_dicCollectionInfo.ContainsKey (group) == false)
			{
				_collectionNew.gameObject.SetActive (true);
				// One qualifying group is enough, so the scan stops at the first.
				break;
			}
		}
	}
	
	/// <summary>
	/// In the home scene the badge simply mirrors the pending-friend-request flag.
	/// </summary>
	public void UpdateFriendRequestNewIcon()
	{
		if (ManageScript.MyInformation.SceneEquals (eSceneType.home) == true && _friendRequestNew != null)
		{
			_friendRequestNew.gameObject.SetActive (ManageScript.MyInformation._isFriendRequest);
		}
	}
	
	/// <summary>
	/// ShowAll and HideAll toggle the whole menu object, which InitGlobalMenu must already have
	/// created.
	/// </summary>
	public void ShowAll()
	{
		_menuObj.SetActive(true);
	}
	
	public void HideAll()
	{
		_menuObj.SetActive(false);
	}
}
