/*
 * Builds and drives a two-tab storage popup. One tab lists normal entries (AP received or to send
 * back) and the other lists gifts, both taken from ManageScript.MyInformation. The first
 * makeStorage call builds the whole NGUI hierarchy once and keeps it in static fields; later calls
 * only show it again and replay the open tweens. Each visible row and each tab button carries its
 * own MakePopUpStorage component, which InvokeUI calls by method name. Action handlers store the
 * tapped row's list index and the scroll view head index in statics so that DelInNormalList or
 * DelInGiftList can remove that row later. OnAllRecv and OnGiftRecvNext send gift-receive requests
 * one gift at a time.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


/// <summary>
/// Several instances of this component exist at once: the popup owner, one per tab button, and one
/// on each row's action button. They share the statics; the instance fields (nIndex, normalstorage,
/// giftstorage, byTabNumber) only mean something on the row or tab component they were set on.
/// </summary>
public class MakePopUpStorage : MonoBehaviour {
	#region "structure or enum"
	/// <summary>
	/// Only storage is handled by PopUp; the other values fall through its switch without doing
	/// anything. popUpSize is the count of the members before it.
	/// </summary>
	public enum ePopUpType{
		none,
		
		invitation,
		storage,
		itemshop,

		singleReward,
		multiReward,
		
		popUpSize,
	}
	/// <summary>
	/// Values are compared against the int storage.type of normal storage entries: APRecv shows a
	/// receive button and APSend a reply-send button. TypeSize equals the number of members before
	/// it.
	/// </summary>
	public enum eNormalStorageActionType {
		APRecv,
		APSend,

		TypeSize,
	}
	/// <summary>
	/// TypeSize is the count of the members before it, because C# numbers enum members from zero.
	/// </summary>
	public enum eGiftStorageActionType {
		Shop,
		System,
		Event,
		
		TypeSize,
	}

	#endregion
	
	/// <summary>
	/// Roots of the "no data" pictures for the normal tab (1) and the gift tab (2).
	/// AddDataNotExistsImage assigns them, and they stay null until it runs for that tab.
	/// </summary>
	public static Transform dataNotExistsImageForm1 = null;
	public static Transform dataNotExistsImageForm2 = null;
	
	/// <summary>
	/// The "receive all" button built in makeStorage. Its visibility is recomputed whenever the tab
	/// or the list contents change.
	/// </summary>
	public static Transform allRecvBtnForm = null;
	
	/// <summary>
	/// Holds an eStorageTabState value for the tab on screen. OnAllRecv and RefreshStorageCount
	/// branch on it, and Storage() sets it from the tab button's byTabNumber.
	/// </summary>
	public static byte byCurTab = 0;
	
	/// <summary>
	/// Set by initialize. PopUp does nothing until it is true, because building needs the two
	/// prefabs.
	/// </summary>
	bool bInitializeFlag = false;
	
	/// <summary>
	/// Copy of the row's entry, set by SetNormalStorageData or SetGiftStorageData on the row's
	/// action-button component and read when that button is pressed.
	/// </summary>
	MyStorage.stNormalStorage normalstorage;
	MyStorage.stGiftStorage giftstorage;
	
	/// <summary>
	/// Index of this row in list_normal or list_gift, as bound by the scroll view callback.
	/// </summary>
	int nIndex;
	
	/// <summary>
	/// Prefabs cloned for every sprite and label widget. Both must be set through initialize before
	/// any build method runs.
	/// </summary>
	Transform prefabNUGILabelObject = null;
	Transform prefabNGUIObject = null;

	/// <summary>
	/// Count badges on the two tab buttons, with their labels. AddSubFrames keeps them here so
	/// RefreshStorageCount can update them without searching the hierarchy.
	/// </summary>
	static Transform s_normal_storage_count = null;
	static Transform s_gift_storage_count = null;
	
	static UILabel s_normal_storage_count_label = null;
	static UILabel s_gift_storage_count_label = null;

	/// <summary>
	/// Written by the row action handlers and OnGiftRecvNext, read and then zeroed by
	/// DelInNormalList and DelInGiftList. Idx is the position in the list; HeadIdx is the scroll
	/// view's Head.Index at the time of the tap.
	/// </summary>
	static int deletedNormalStorageIdx = 0;
	static int deletedNormalStorageHeadIdx = 0;
	static int deletedGiftStorageIdx = 0;
	static int deletedGiftStorageHeadIdx = 0;

	/// <summary>
	/// Gift count reported from outside through RefreshStorageCount. The badge shows the larger of
	/// this value and the dictionary count; DelInGiftList and AddInGiftView move it by one.
	/// </summary>
	public int realCount = -1;
	/// <summary>
	/// Position in list_gift and server idx of the gift that OnGiftRecvNext last chose to receive.
	/// curIdx_giftRecv stays -1 when no gift qualifies.
	/// </summary>
	public int curIdx_giftList = -1;
	public long curIdx_giftRecv = -1;

	/// <summary>
	/// Root of the whole popup. A null value means the popup has never been built, and makeStorage
	/// uses this to choose between first build and re-show.
	/// </summary>
	public static GameObject storageObj = null;

	/// <summary>
	/// Tab buttons. Their sprite swaps between button_06_3 (selected) and button_06_3_toggle.
	/// </summary>
	static GameObject storageObj_sub1;//normal
	static GameObject storageObj_sub2;//gift
	/// <summary>
	/// Empty "Manager" containers returned by AddSubFrames. Each holds one tab's list and
	/// empty-state picture; only the selected tab's container is active.
	/// </summary>
	static GameObject storageObj_subManager1;
	static GameObject storageObj_subManager2;

	/// <summary>
	/// Colour tweens on the two tab labels. The selected tab goes to white and the other to 0.8
	/// grey, with zero duration so the change is immediate.
	/// </summary>
	static TweenColor manager1_color = null;
	static TweenColor manager2_color = null;
	
	/// <summary>
	/// Tab number given by AddSubFrames to a tab button's own component, 1 for normal and 2 for
	/// gift. Storage() reads it when that button is pressed.
	/// </summary>
	byte byTabNumber;
	/// <summary>
	/// Chooses which tab is selected when the popup is built or re-shown: true selects the normal
	/// tab, false the gift tab.
	/// </summary>
	bool isLeft;

	/// <summary>
	/// Full-screen dark backdrop made in AddMainFrame. It is shown, hidden and faded together with
	/// storageObj.
	/// </summary>
	Transform formBackground = null;

	/// <summary>
	/// Row template cloned by the scroll views. Child names inside it must match the FindChild
	/// paths in SetNormalStorageData and SetGiftStorageData.
	/// </summary>
	static Transform userListFormNormal = null;
	static Transform userListFormGift = null;

	/// <summary>
	/// Scroll views and grids for the two tabs. AddListInSubForm fills them through ref parameters
	/// only when the scroll view is still null, so they are built once and then reused.
	/// </summary>
	static UIDraggablePanel2 scrollviewNormal = null;
	public static UIDraggablePanel2 scrollviewGift = null;
	public static UIGrid gridNormal = null;
	public static UIGrid gridGift = null;

	/// <summary>
	/// Data behind the rows, in the enumeration order of the MyInformation dictionaries. Row index
	/// equals list index, and removal uses that index.
	/// </summary>
	static List<MyStorage.stNormalStorage> list_normal = new List<MyStorage.stNormalStorage> ();
	static List<MyStorage.stGiftStorage> list_gift = new List<MyStorage.stGiftStorage> ();
	
	/// <summary>
	/// Cleared on each first build of the popup.
	/// </summary>
	static Dictionary<long, Transform> m_dicNormalList = new Dictionary<long, Transform> ();
	static Dictionary<long, Transform> m_dicGiftList = new Dictionary<long, Transform> ();
	
	/// <summary>
	/// Asks Unity to keep this object when a new scene loads.
	/// </summary>
	void Awake() {
		GameObject.DontDestroyOnLoad(this);
	}
	
	void OnEnable() {   
		
	}
	void OnDisable() {   
		
	}
	
	/// <summary>
	/// Unlocks gift receiving and reactivates the popup and its backdrop, without any open
	/// animation. Nothing changes if the popup was never built or is already active.
	/// </summary>
	public void Show() {
		ManageScript.MyInformation.isGiftRecvLock = false;

		if(storageObj != null && !storageObj.activeSelf) {
			storageObj.SetActive(true);

			formBackground.gameObject.SetActive(true);
		}	
	}
	/// <summary>
	/// Locks gift receiving, so GiftStorageAction and OnAllRecv refuse while hidden, and
	/// deactivates the popup and backdrop.
	/// </summary>
	public void Hide() {
		ManageScript.MyInformation.isGiftRecvLock = true;

		if(storageObj != null && storageObj.activeSelf) {
			storageObj.SetActive(false);

			formBackground.gameObject.SetActive(false);
		}	
	}
	/// <summary>
	/// Uses activeInHierarchy, so a popup whose parent is inactive also counts as not active.
	/// </summary>
	public bool IsActive()
	{
		if(storageObj == null)
		{
			return false;
		}

		if(!storageObj.activeInHierarchy == true)
		{
			return false;
		}
		
		return true;
	}
	/// <summary>
	/// Must be called before PopUp. ParentObj is not stored.
	/// </summary>
	public void initialize(Transform ParentObj, Transform PrefabNGUIObj, Transform PrefabNGUILabelObj) {
		prefabNGUIObject = PrefabNGUIObj;
		
		bInitializeFlag = true;
		
		prefabNUGILabelObject = PrefabNGUILabelObj;
	}
	/// <summary>
	/// Forwards only the storage type to makeStorage; any other type, or a call before initialize,
	/// does nothing.
	/// </summary>
	public void PopUp(bool bShow, ePopUpType eType) {
		
		if(!bInitializeFlag)
		{
			return;
		}
		
		switch(eType) {
			case ePopUpType.storage:
				makeStorage(bShow);
				break;
		}
	}
	
	/// <summary>
	/// Binds the normal list to its scroll view. Rows are not created here: Init receives the item
	/// count and a callback that fills a recycled row for a given index through
	/// SetNormalStorageData.
	/// </summary>
	void MakeNormalStorage() {
		// Runs once per build, because makeStorage calls this only when the popup is first
		// created.
		userListFormNormal.gameObject.AddComponent<cUIScrollListBase>();
		scrollviewNormal.TemplatePrefab = userListFormNormal.gameObject;
		scrollviewNormal.Grid = gridNormal;
		scrollviewNormal.mFirstPositionInit = true;
		// Grid cell size is taken from the template's BoxCollider, so the template must carry one,
		// or GetComponent returns null and bc.size throws.
		BoxCollider bc =  userListFormNormal.gameObject.GetComponent<BoxCollider>();
		Vector3 boxSize = bc.size;

		scrollviewNormal.Grid.cellHeight = boxSize.y;
		scrollviewNormal.Grid.cellWidth = boxSize.x;

		MyDebug.Log ("list_normal Count "+list_normal.Count);
		// list_normal must already be filled (AddListInSubForm does that) because Init uses its
		// Count.
		scrollviewNormal.Init (list_normal.Count,
		                 delegate (UIListItem item, int index) {
			// 각 List Item의 데이타를 세팅한다.
			SetNormalStorageData(item.Target.transform, index);
		});
	}
	/// <summary>
	/// Same binding as MakeNormalStorage but for list_gift. RefreshGiftStorage calls it again after
	/// rebuilding the list.
	/// </summary>
	void MakeGiftStorage() {
		// Uses the normal row template, so gift rows have the same child names and BoxCollider
		// cell size that SetGiftStorageData looks up.
		scrollviewGift.TemplatePrefab = userListFormNormal.gameObject;
		scrollviewGift.Grid = gridGift;
		scrollviewGift.mFirstPositionInit = true;
		BoxCollider bc =  userListFormNormal.gameObject.GetComponent<BoxCollider>();
		Vector3 boxSize = bc.size;
		
		scrollviewGift.Grid.cellHeight = boxSize.y;
		scrollviewGift.Grid.cellWidth = boxSize.x;

		MyDebug.Log ("list_gift Count "+list_gift.Count);
		scrollviewGift.Init (list_gift.Count,
		                 delegate (UIListItem item, int index) {
			// 각 List Item의 데이타를 세팅한다.
			SetGiftStorageData(item.Target.transform, index);
			MyDebug.Log (""+index);
		});
	}
	
	/// <summary>
	/// Fills one recycled row from list_normal[index]: background stripe, action binding, icon,
	/// name text, button text, and the age of the entry. Each FindChild that returns null ends the
	/// method early and leaves the later parts of the row as they were.
	/// </summary>
	void SetNormalStorageData(Transform dataForm, int index)
	{
		Transform actionBtnForm = null;
		Transform temp = null;
		UILabel templabel = null;
		InvokeUI invokeUI = null;
		UISprite tempsprite = null;
		UITexture tex = null;
		
		MyDebug.Log("setData() index : " + index);
		
		// index comes from the scroll view and must be within list_normal.
		MyStorage.stNormalStorage storage = list_normal[index];
		// Gives each row a name that includes the user id.
		dataForm.name = string.Format("normalStorage" + storage.userId);
			
		tempsprite = dataForm.gameObject.GetComponent<UISprite> ();
		// Even rows get slot_01 and odd rows slot_02, which alternates the row background.
		if (index % 2 == 0) {
			tempsprite.spriteName = "pop_main_2_slot_01";
		}
		else {
			tempsprite.spriteName = "pop_main_2_slot_02";
		}
		
		// The action button carries its own MakePopUpStorage (added in MakeNormalItem). Index and
		// entry are written onto that component, so a tap acts on this row's data even after the
		// row is recycled.
		actionBtnForm = dataForm.FindChild("User Action");
		MakePopUpStorage script = actionBtnForm.gameObject.GetComponent<MakePopUpStorage>();
		script.nIndex = index;
		script.normalstorage = storage;
		
		invokeUI = actionBtnForm.gameObject.GetComponent<InvokeUI>();
		// InvokeUI calls the method by name on the row's component, not on the popup owner.
		invokeUI.scriptWithMethodToInvoke = (MonoBehaviour)script;
		invokeUI.methodToInvoke = "NormalStorageAction";
		
		temp = dataForm.FindChild("User Image Back").FindChild("User Image");
		if(temp == null) {
			return;
		}
		tex = temp.gameObject.GetComponent<UITexture>();
				
		// Both branches set the same texture, so every normal row shows the same icon.
		if (!storage.userId.Equals(string.Empty)) {
			tex.mainTexture = AssetBundleManager.Instance.GetAssetBundle ("imageIcon/", "photo_icon") as Texture2D;

		}
		else {
			tex.mainTexture = AssetBundleManager.Instance.GetAssetBundle ("imageIcon/", "photo_icon") as Texture2D;
		}
		
		//actionbuttonAtlas change spritename "button_03", "button_04"
		tempsprite = actionBtnForm.GetComponent<UISprite> ();

		temp = dataForm.FindChild("User NameLabel");
		if(temp == null) {
			return;
		}
		templabel = temp.gameObject.GetComponent<UILabel>();
		FriendInfo isFriend;
		string userName = string.Empty;
	
		// Name lookup: a friend entry wins. If there is none and the id is the local user's own,
		// the own name is used; otherwise the name stays empty and the format gets "".
		if (!ManageScript.MyInformation.m_dicFriendInfo.TryGetValue(storage.userId, out isFriend)) {
			if (storage.userId == ManageScript.MyInformation.myInfo._m_User.m_nUserId) {
				userName = ManageScript.MyInformation.myInfo._m_User.m_strUserName;
			}
		}
		else {
			userName = isFriend._userName;
		}
		
		// Button sprite and text-table key follow storage.type. A type outside APRecv and APSend
		// leaves the sprite and label as the template had them.
		switch (storage.type) {
		case (int)eNormalStorageActionType.APRecv:
			tempsprite.spriteName = "button_03";
			ManageScript.setLabelfromTable(6217, templabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6217].getString(), userName));
			break;
		case (int)eNormalStorageActionType.APSend:
			tempsprite.spriteName = "button_04";
			ManageScript.setLabelfromTable(6218, templabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6218].getString(), userName));
			break;
		}
		
		// Second pass over storage.type for the button caption.
		actionBtnForm = dataForm.FindChild("User Action").FindChild("User ActionLabel");
		if(actionBtnForm == null ){
			return;
		}
		templabel = actionBtnForm.gameObject.GetComponent<UILabel> ();
		switch (storage.type) {
		case (int)eNormalStorageActionType.APRecv:
				ManageScript.setLabelfromTable(6017, templabel);
			break;
		case (int)eNormalStorageActionType.APSend:
				ManageScript.setLabelfromTable(6018, templabel);
			break;
		}
		
		// eventTime is read as milliseconds since 1970-01-01. tempTimeValue is the number of whole
		// seconds from that moment to DateTime.Now.
		DateTime storageExpireTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		storageExpireTime = storageExpireTime.AddMilliseconds(storage.eventTime);
		
		DateTime curTime = DateTime.Now;
		
		TimeSpan tspan = curTime - storageExpireTime;
		int tempTimeValue = (int)tspan.TotalSeconds;

		temp = dataForm.FindChild("User timeBack").FindChild("User time");
		if(temp == null) {
			return;
		}
		templabel = temp.gameObject.GetComponent<UILabel>();
		
		// The largest unit is chosen with strict comparisons and integer division, which truncates
		// before RoundToInt. 90,000 s gives 90000/86400 = 1 day, exactly 86,400 s gives 24 hours,
		// and exactly 60 s gives 60 seconds. A negative age shows 0.
		if(tempTimeValue > 86400) {
			ManageScript.setLabelfromTable(6222, templabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6222].getString(), Mathf.RoundToInt(tempTimeValue/86400)));
		}
		else if(tempTimeValue > 3600) {
			ManageScript.setLabelfromTable(6221, templabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6221].getString(), Mathf.RoundToInt(tempTimeValue/3600)));
		}
		else if(tempTimeValue > 60) {
			ManageScript.setLabelfromTable(6220, templabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6220].getString(), Mathf.RoundToInt(tempTimeValue/60)));
		}
		else if(tempTimeValue < 0) {
			storage.eventTime -= tempTimeValue*1000;
			ManageScript.setLabelfromTable(6219, templabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6219].getString(), 0));
		}
		else {
			ManageScript.setLabelfromTable(6219, templabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6219].getString() , tempTimeValue));
		}
	}
	/// <summary>
	/// Fills one recycled gift row from list_gift[index]: reward and item lookup, icon,
	/// description, button, and the time left before the gift expires.
	/// </summary>
	void SetGiftStorageData(Transform dataForm, int index)
	{
		Transform actionBtnForm = null;
		Transform temp = null;
		UILabel templabel = null;
		InvokeUI invokeUI = null;
		UISprite tempsprite = null;
		UISprite itemSprite = null;
		UITexture tex = null;
		
		MyDebug.Log("setData() index : " + index);
		
		MyStorage.stGiftStorage storage = list_gift[index];


		// A reward or item with id 0 is only logged. The row is still filled with whatever the
		// lookups returned.
		designData.stDesignReward stReward = ManageScript.MyInformation.design.getReward(storage.itemId);
		if(stReward.m_tId == 0) {
			MyDebug.Log("SetGiftStorageData() - abnormal reward id " + storage.itemId);
		}
		// The reward's m_tSRewardType is used as the item id for the atlas lookup.
		designData.stDesignItem stItem = ManageScript.MyInformation.design.getItem(stReward.m_tSRewardType);
		if(stItem.m_tId == 0) {
			MyDebug.Log("SetGiftStorageData() - abnormal item id " + stReward.m_tSRewardType);
		}

		dataForm.name = string.Format("GiftStorage" + storage.userId);

		tempsprite = dataForm.gameObject.GetComponent<UISprite> ();
		if (index % 2 == 0) {
			tempsprite.spriteName = "pop_main_2_slot_01";
		}
		else {
			tempsprite.spriteName = "pop_main_2_slot_02";
		}

		// Binds this row's index and gift onto the action button's own component, as in
		// SetNormalStorageData, so GiftStorageAction reads them on tap.
		actionBtnForm = dataForm.FindChild ("User Action");
		MakePopUpStorage script = actionBtnForm.gameObject.GetComponent<MakePopUpStorage> ();
		script.nIndex = index;
		script.giftstorage = storage;

		invokeUI = actionBtnForm.gameObject.GetComponent<InvokeUI> ();
		invokeUI.scriptWithMethodToInvoke = (MonoBehaviour)script;
		invokeUI.methodToInvoke = "GiftStorageAction";

		// Gift rows hide the frame sprite behind the icon.
		tempsprite = dataForm.FindChild ("User Image Back").GetComponent<UISprite> ();
		tempsprite.enabled = false;
		temp = dataForm.FindChild ("User Image Back").FindChild ("User Image");
		if (temp == null) {
			return;
		}
		tex = temp.gameObject.GetComponent<UITexture> ();
		itemSprite = temp.gameObject.GetComponent<UISprite> ();
		// Icon priority: the reward's own texture image if named; otherwise the item's atlas
		// sprite if folder, atlas and sprite name are all set; otherwise the row keeps its
		// previous icon and the case is logged. Only one of texture or sprite is enabled at a
		// time.
		if(!string.IsNullOrEmpty(stReward.m_strImage))
		{
			itemSprite.enabled = false;
			tex.mainTexture = AssetBundleManager.Instance.GetAssetBundle("imageIcon/", stReward.m_strImage) as Texture2D;
			tex.enabled = true;
		}
		else if(!string.IsNullOrEmpty(stItem.m_strAtlasFolder) && !string.IsNullOrEmpty(stItem.m_strAtlas) && !string.IsNullOrEmpty(stItem.m_strImage))
		{
			//item atlas는 AssetBundle폴더 내에 있다.
			GameObject itemPrefab = AssetBundleManager.Instance.GetAssetBundle(stItem.m_strAtlasFolder, stItem.m_strAtlas) as GameObject;
			if(null == itemPrefab) {
				MyDebug.Log(string.Format("SetGiftStorageData() - abnormal item info 1 (rewardId {0}, itemId {1}, icon {2}, atlasFolder {3}, atlas {4}, image {5}", storage.itemId, stReward.m_tSRewardType, stReward.m_strImage, stItem.m_strAtlasFolder, stItem.m_strAtlas, stItem.m_strImage));
			}
			else {
				tex.enabled = false;
				itemSprite.atlas = itemPrefab.GetComponent<UIAtlas>();
				itemSprite.spriteName = stItem.m_strImage;
				itemSprite.enabled = true;
			}
		}
		else
		{
			MyDebug.Log(string.Format("SetGiftStorageData() - abnormal item info 2 (rewardId {0}, itemId {1}, icon {2}, atlasFolder {3}, atlas {4}, image {5}", storage.itemId, stReward.m_tSRewardType, stReward.m_strImage, stItem.m_strAtlasFolder, stItem.m_strAtlas, stItem.m_strImage));
		}

		// Gift rows always use the receive-style button.
		tempsprite = actionBtnForm.GetComponent<UISprite>();
		tempsprite.spriteName = "button_03";

		temp = dataForm.FindChild ("User NameLabel");
		if (temp == null) {
			return;
		}
		templabel = temp.gameObject.GetComponent<UILabel> ();
		// The name slot shows the reward's description text, looked up by its language id.
		ManageScript.setLabelfromTable(stReward.m_nDescLanguageId, templabel);

		actionBtnForm = dataForm.FindChild ("User Action").FindChild ("User ActionLabel");
		if (actionBtnForm == null) {
			return;
		}
		templabel = actionBtnForm.gameObject.GetComponent<UILabel> ();
		ManageScript.setLabelfromTable(6017, templabel);
	
		// Expiry moment = eventTime (ms since 1970) plus PRESENT_EXPIRYDATE from the game config,
		// read as minutes. tempTimeValue is the number of whole seconds remaining until then.
		DateTime storageExpireTime = new DateTime (1970, 1, 1, 0, 0, 0, 0);
		storageExpireTime = storageExpireTime.AddMilliseconds (storage.eventTime);
		storageExpireTime = storageExpireTime.AddMinutes (int.Parse(ManageScript.getDesignGameConfig("PRESENT_EXPIRYDATE")));
		DateTime curTime = DateTime.Now;
		
		TimeSpan tspan = storageExpireTime - curTime;
		int tempTimeValue = (int)tspan.TotalSeconds;

		temp = dataForm.FindChild ("User timeBack").FindChild ("User time");
		if (temp == null) {
			return;
		}
		templabel = temp.gameObject.GetComponent<UILabel> ();
		
		// Same unit buckets as the normal rows but for time remaining: 7,300 s shows 7300/3600 = 2
		// hours. An already expired gift shows 0.
		if (tempTimeValue > 86400) {
			ManageScript.setLabelfromTable (6222, templabel, string.Format (ManageScript.MyInformation.design.m_dicDesignLanguage [6222].getString (), Mathf.RoundToInt (tempTimeValue / 86400)));
		} else if (tempTimeValue > 3600) {
			ManageScript.setLabelfromTable (6221, templabel, string.Format (ManageScript.MyInformation.design.m_dicDesignLanguage [6221].getString (), Mathf.RoundToInt (tempTimeValue / 3600)));
		} else if (tempTimeValue > 60) {
			ManageScript.setLabelfromTable (6220, templabel, string.Format (ManageScript.MyInformation.design.m_dicDesignLanguage [6220].getString (), Mathf.RoundToInt (tempTimeValue / 60)));
		} else if (tempTimeValue < 0) {
			ManageScript.setLabelfromTable (6219, templabel, string.Format (ManageScript.MyInformation.design.m_dicDesignLanguage [6219].getString (), 0));
		} else {
			ManageScript.setLabelfromTable (6219, templabel, string.Format (ManageScript.MyInformation.design.m_dicDesignLanguage [6219].getString (), tempTimeValue));
		}
	}
	
	/// <summary>
	/// Builds the popup on first call and afterwards only re-shows it. The existing-popup branch
	/// returns at once if the popup is already active, and hides it through OnQuit when bShow is
	/// false.
	/// </summary>
	void makeStorage(bool bShow) {
		if (storageObj != null) {

			if (storageObj.activeSelf)
			{
				return;
			}

			// This is reached only while the popup is inactive.
			if (!bShow) {
				OnQuit();
				
				return;
			}
			
			storageObj.SetActive(true);

			// Only the selected tab's container is active, so only one list and its empty picture
			// are visible.
			storageObj_subManager1.SetActive(isLeft);
			storageObj_subManager2.SetActive(!isLeft);

			formBackground.gameObject.SetActive(true);
			
			UISprite temp;
			
			// The selected tab gets button_06_3 and the other button_06_3_toggle.
			if(isLeft) {
				temp = storageObj_sub1.GetComponent<UISprite>();
				temp.spriteName = "button_06_3";
				temp = storageObj_sub2.GetComponent<UISprite>();
				temp.spriteName = "button_06_3_toggle";
			}
			else {
				temp = storageObj_sub1.GetComponent<UISprite>();
				temp.spriteName = "button_06_3_toggle";
				temp = storageObj_sub2.GetComponent<UISprite>();
				temp.spriteName = "button_06_3";
			}
			
			
			// Zero-duration colour tweens apply white and grey at once after ResetToBeginning and
			// enabling.
			if(isLeft) {
				manager1_color.to = Color.white;
				manager1_color.duration = 0;
				manager1_color.ResetToBeginning();
				manager1_color.enabled = true;

				manager2_color.to = new Color(0.8f, 0.8f, 0.8f);
				manager2_color.duration = 0;
				manager2_color.ResetToBeginning();
				manager2_color.enabled = true;
			}
			else {
				manager2_color.to = Color.white;
				manager2_color.duration = 0;
				manager2_color.ResetToBeginning();
				manager2_color.enabled = true;

				manager1_color.to = new Color(0.8f, 0.8f, 0.8f);
				manager1_color.duration = 0;
				manager1_color.ResetToBeginning();
				manager1_color.enabled = true;
			}
			
			// make popup.
			TweenAlpha tpAlpha = null;
			TweenScale tpScale = null;
			
			// Reuses the TweenScale and TweenAlpha added on first build and replays the open
			// animation with no delay.
			tpScale = storageObj.gameObject.GetComponent<TweenScale>();
			tpScale.from = ManageScript.PopUpCloseScale;
			tpScale.to = ManageScript.PopUpOpenScale;
			tpScale.duration = ManageScript.PopUpOpenScaleDuration;
			tpScale.animationCurve = ManageScript.PopUpOpenScaleCurve;
			tpScale.style = UITweener.Style.Once;
			tpScale.delay = 0f;
			// OnQuit attaches endScale to this same TweenScale. It is removed here so that
			// finishing the open animation does not deactivate the popup again.
			EventDelegate.Remove( tpScale.onFinished, new EventDelegate.Callback(endScale));
			tpScale.ResetToBeginning();
			tpScale.enabled = true;
			
			tpAlpha = storageObj.gameObject.GetComponent<TweenAlpha>();
			tpAlpha.from = ManageScript.PopUpCloseAlpha;
			tpAlpha.to = ManageScript.PopUpOpenAlpha;
			tpAlpha.duration = ManageScript.PopUpOpenAlphaDuration;
			tpAlpha.animationCurve = ManageScript.PopUpOpenAlphaCurve;
			tpAlpha.style = UITweener.Style.Once;
			tpAlpha.delay = 0f;
			tpAlpha.ResetToBeginning();
			tpAlpha.enabled = true;

			//image Back		
			tpAlpha = formBackground.gameObject.GetComponent<TweenAlpha>();
			// Backdrop fade uses its own from/to values, which replace the 0.7 set in
			// AddMainFrame.
			tpAlpha.from = ManageScript.PopUpCloseBackAlpha;
			tpAlpha.to = ManageScript.PopUpOpenBackAlpha;
			tpAlpha.duration = ManageScript.PopUpOpenBackAlphaDuration;
			tpAlpha.animationCurve = ManageScript.PopUpOpenBackAlphaCurve;
			tpAlpha.style = UITweener.Style.Once;
			tpAlpha.delay = 0f;
			tpAlpha.ResetToBeginning();
			tpAlpha.enabled = true;

			
			// Both empty pictures are hidden first, then the selected tab's picture is shown only
			// if its list is empty.
			dataNotExistsImageForm1.gameObject.SetActive(false);
			dataNotExistsImageForm2.gameObject.SetActive(false);

			// On the normal tab the receive-all button is hidden in both branches; on the gift tab
			// it shows only when list_gift has entries.
			if(isLeft) {
				byCurTab = (byte)MakeStageData.eStorageTabState.normalGift;
				if(list_normal.Count < 1) {
					dataNotExistsImageForm1.gameObject.SetActive(true);
					allRecvBtnForm.gameObject.SetActive(false);
				}
				else {
					allRecvBtnForm.gameObject.SetActive(false);
				}
			}
			else {
				byCurTab = (byte)MakeStageData.eStorageTabState.giftBox;
				if(list_gift.Count < 1) {
					dataNotExistsImageForm2.gameObject.SetActive(true);
					allRecvBtnForm.gameObject.SetActive(false);
				}
				else {
					allRecvBtnForm.gameObject.SetActive(true);
				}
			}
		}
		else {
			//init
			m_dicNormalList.Clear();
			m_dicGiftList.Clear();

			// Clears any pending deletion left over from before.
			deletedGiftStorageIdx = 0;
			deletedGiftStorageHeadIdx = 0;
			deletedNormalStorageIdx = 0;
			deletedNormalStorageHeadIdx = 0;
					
			MyDebug.Log("makeStorage()");
			
			Transform storageForm = null;
			
			string atlasName = string.Empty;
			string iconName = string.Empty;
			string context = string.Empty;
			string title = string.Empty;
			Vector2 outfitFormPos = new Vector2(0, 0);
			Vector2 outfitFormScale = new Vector2(0, 0);
			Color backGroundColor = Color.black;
			int depth = 30;
			int widgetWidth = 0;
			int widgetHeight = 0;
			
			// Slots read by the build helpers: 0 object name, 1 sprite name, 2 text-table id as a
			// string (parsed with int.Parse), 3 position, 4 scale, and 5 the method name InvokeUI
			// calls on tab buttons. The array is reused and overwritten before each helper call.
			object[] mainStorageFormInfo = {atlasName, iconName, context, outfitFormPos, outfitFormScale, title, backGroundColor, depth, widgetWidth, widgetHeight};
			
			mainStorageFormInfo [0] = "Storage";
			mainStorageFormInfo [1] = "pop_main_2";
			mainStorageFormInfo [2] = "6014";
			mainStorageFormInfo [3] = new Vector2 (0.5f, -0.515625f);
			mainStorageFormInfo [4] = new Vector2 (0.764f, 0.72225f);
			// AddMainFrame also creates formBackground, which the later show and hide code depends
			// on.
			storageForm = AddMainFrame(ref mainStorageFormInfo);
		
			// Gives the popup its own NGUI panel with depth 15 for draw ordering.
			UIPanel dummyPanel = storageForm.gameObject.AddComponent<UIPanel> ();
			dummyPanel.depth = 15;


			storageObj = storageForm.gameObject;

			//add quit btn
			AddQuitButton(storageForm);
			
			//add subfame
			byte tabNumber = 0; 
			
			// tabNumber is pre-incremented, so the normal tab gets 1 and the gift tab 2. These
			// numbers are compared with eStorageTabState values in AddSubFrames, Storage and
			// RefreshStorageCount.
			mainStorageFormInfo [0] = "NormalStorage";
			if(isLeft) {
				mainStorageFormInfo[1] = "button_06_3";
			}
			else {
				mainStorageFormInfo[1] = "button_06_3_toggle";
			}
			mainStorageFormInfo [2] = "6015";
			mainStorageFormInfo [3] = new Vector2 (0.638f, -0.263375f);
			mainStorageFormInfo [4] = new Vector2 (0.206f, 0.05f);
			mainStorageFormInfo[5] = "Storage";
			// Returns the tab's content container and writes the tab button into storageObj_sub1
			// through ref.
			storageObj_subManager1 = AddSubFrames(storageForm, ref storageObj_sub1, ref mainStorageFormInfo, ++tabNumber);
			
			
			//add normal storage
			mainStorageFormInfo [0] = "NormalStorageList";
			mainStorageFormInfo [3] = new Vector2 (0f, 0f);
			mainStorageFormInfo [4] = new Vector2 (0f,0f);
			mainStorageFormInfo[5] = "Storage";
			int ListCount = ManageScript.MyInformation.m_dicNormalStorage.Count;
			// Refills list_normal from the dictionary and creates the scroll view under the normal
			// container if it does not exist yet.
			AddListInSubForm(storageObj_subManager1.transform, ref mainStorageFormInfo, ListCount, ref scrollviewNormal, ref gridNormal);


			//gift storage
			mainStorageFormInfo [0] = "GiftStorage";
			if(isLeft) {
				mainStorageFormInfo[1] = "button_06_3_toggle";
			}
			else {
				mainStorageFormInfo[1] = "button_06_3";
			}
			mainStorageFormInfo [2] = "6016";
			mainStorageFormInfo [3] = new Vector2 (0.3595f, -0.263375f);
			mainStorageFormInfo [4] = new Vector2 (0.206f, 0.05f);
			mainStorageFormInfo[5] = "Storage";
			// Second tab, placed left of the first by its x position.
			storageObj_subManager2 = AddSubFrames(storageForm, ref storageObj_sub2, ref mainStorageFormInfo, ++tabNumber);
			
			
			//add gift storage
			mainStorageFormInfo [0] = "GiftStorageList";
			mainStorageFormInfo [3] = new Vector2 (0f, 0.015625f);
			mainStorageFormInfo [4] = new Vector2 (0f, 0f);
			mainStorageFormInfo[5] = "Storage";
			ListCount =  ManageScript.MyInformation.m_dicGiftStorage.Count;
			// Same for the gift list, under the gift container.
			AddListInSubForm(storageObj_subManager2.transform, ref mainStorageFormInfo, ListCount, ref scrollviewGift, ref gridGift);
		
			//block touch form
			Transform dontTouchForm = (Transform)Instantiate (prefabNGUIObject, new Vector3 (0, 0, -70), Quaternion.identity);
			// A blank-sprite widget placed over the tab strip.
			dontTouchForm.name = "dontTouchObj";
			dontTouchForm.parent = storageForm;
			dontTouchForm.localPosition = new Vector3 (0, 0, -70);
			UISprite tempsprite =  dontTouchForm.gameObject.GetComponent<UISprite>();
			tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			tempsprite.spriteName = " ";
			tempsprite.depth = 12;
			tempsprite.pivot = UIWidget.Pivot.TopLeft;
			ManageScript.setLocalPositionXY (dontTouchForm, 0.131f, -0.222375f);
			ManageScript.setLocalScaleXY (dontTouchForm, 0.733f, 0.088f);
			
			//bottom btn
			dontTouchForm = (Transform)Instantiate (prefabNGUIObject, new Vector3 (0, 0, -75), Quaternion.identity);
			// The receive-all button. Its label comes from text id 6019, and a tap calls OnAllRecv
			// on this owner instance.
			dontTouchForm.name = "bottom btn";
			dontTouchForm.parent = storageForm;
			dontTouchForm.localPosition = new Vector3 (0, 0, -75);
			tempsprite =  dontTouchForm.gameObject.GetComponent<UISprite>();
			tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			tempsprite.spriteName = "button_07";
			tempsprite.depth = 12;
			tempsprite.pivot = UIWidget.Pivot.Center;
			ManageScript.setLocalPositionXY (dontTouchForm, 0.5f, -0.8173125f);
			// The tiny scale is followed by explicit widget dimensions, so the 204×81 size sets
			// the button's final size.
			ManageScript.setLocalScaleXY (dontTouchForm, 0.01f, 0.01f);
			tempsprite.SetDimensions(204, 81);
			
			Transform tempLabelForm = (Transform)Instantiate (prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
			tempLabelForm.name = string.Format("bottom btn Label");
			tempLabelForm.parent = dontTouchForm;
			UILabel templabel = tempLabelForm.GetComponent<UILabel>();
			templabel.depth = 13;
			ManageScript.setLabelfromTable(6019, templabel);
			templabel.alignment = NGUIText.Alignment.Center;
			ManageScript.setLocalPositionXY(tempLabelForm, dontTouchForm, 0, -0f);
			ManageScript.setLocalScaleXY(tempLabelForm, dontTouchForm, 0.01f, 0.01f);
			templabel.SetDimensions(204, 81);
			
			InvokeUI invokeUI = dontTouchForm.gameObject.AddComponent<InvokeUI>();
			invokeUI.scriptWithMethodToInvoke = this;
			invokeUI.methodToInvoke = "OnAllRecv";
			invokeUI.nguiScaleButton = dontTouchForm.gameObject.AddComponent<TweenScale>();

			allRecvBtnForm = dontTouchForm;

			// The row template is built only once; later builds reuse the static one.
			if(userListFormNormal == null) {
				MakeNormalItem(storageObj);
			}
			
			// Empty-state pictures are created only if they do not exist yet, and both are hidden
			// right after.
			if(dataNotExistsImageForm1 == null) {
				AddDataNotExistsImage(storageObj_subManager1.transform, 1);
			}
			if(dataNotExistsImageForm2 == null) {
				AddDataNotExistsImage(storageObj_subManager2.transform, 2);
			}
			
			dataNotExistsImageForm1.gameObject.SetActive(false);
			dataNotExistsImageForm2.gameObject.SetActive(false);
			
			if(isLeft) {
				byCurTab = (byte)MakeStageData.eStorageTabState.normalGift;
				if(list_normal.Count < 1) {
					dataNotExistsImageForm1.gameObject.SetActive(true);
					allRecvBtnForm.gameObject.SetActive(false);
				}
				else {
					allRecvBtnForm.gameObject.SetActive(false);
				}
			}
			else {
				byCurTab = (byte)MakeStageData.eStorageTabState.giftBox;
				if(list_gift.Count < 1) {
					dataNotExistsImageForm2.gameObject.SetActive(true);
					allRecvBtnForm.gameObject.SetActive(false);
				}
				else {
					allRecvBtnForm.gameObject.SetActive(true);
				}
			}
			
			// Activation happens before MakeNormalStorage and MakeGiftStorage, so the scroll views
			// are set up on active objects.
			storageObj.SetActive(true);
			storageObj_subManager1.SetActive(isLeft);
			storageObj_subManager2.SetActive(!isLeft);
			formBackground.gameObject.SetActive(true);
			
			if(isLeft) {
				tempsprite = storageObj_sub1.GetComponent<UISprite>();
				tempsprite.spriteName = "button_06_3";
				tempsprite = storageObj_sub2.GetComponent<UISprite>();
				tempsprite.spriteName = "button_06_3_toggle";
			}
			else {
				tempsprite = storageObj_sub1.GetComponent<UISprite>();
				tempsprite.spriteName = "button_06_3_toggle";
				tempsprite = storageObj_sub2.GetComponent<UISprite>();
				tempsprite.spriteName = "button_06_3";
			}
			
			ManageScript.poppScreenCorrect(storageObj.transform);

			
			// Both lists are bound here. list_normal and list_gift were filled earlier by
			// AddListInSubForm.
			MakeNormalStorage();
		
			MakeGiftStorage();
			// The popup starts at near-zero scale and zero alpha, so it stays invisible until the
			// delayed open tweens below start.
			storageObj.transform.localScale = new Vector3(0.00001f, 0.00001f, 0.00001f);
			storageObj.gameObject.GetComponent<UISprite>().alpha = 0;
			formBackground.gameObject.GetComponent<UISprite>().alpha = 0;


			scrollviewNormal.ResetPosition();
			scrollviewGift.ResetPosition();
			// make popup.
			TweenScale tpScale = null;
			TweenAlpha tpAlpha = null;
			
			// The tweens are added here, once. On later re-shows makeStorage and OnQuit fetch them
			// with GetComponent.
			tpScale = storageObj.gameObject.AddComponent<TweenScale>();
			tpScale.from = ManageScript.PopUpCloseScale;
			tpScale.to = ManageScript.PopUpOpenScale;
			tpScale.duration = ManageScript.PopUpOpenScaleDuration;
			tpScale.animationCurve = ManageScript.PopUpOpenScaleCurve;
			tpScale.style = UITweener.Style.Once;
			// The first opening waits PopUpOpenFirstDelay; re-shows use delay 0.
			tpScale.delay = ManageScript.PopUpOpenFirstDelay;
			
			tpAlpha = storageObj.gameObject.AddComponent<TweenAlpha>();
			tpAlpha.from = ManageScript.PopUpCloseAlpha;
			tpAlpha.to = ManageScript.PopUpOpenAlpha;
			tpAlpha.duration = ManageScript.PopUpOpenAlphaDuration;
			tpAlpha.animationCurve = ManageScript.PopUpOpenAlphaCurve;
			tpAlpha.style = UITweener.Style.Once;
			tpAlpha.delay = ManageScript.PopUpOpenFirstDelay;

			//image Back		
			tpAlpha = formBackground.gameObject.GetComponent<TweenAlpha>();
			tpAlpha.from = ManageScript.PopUpCloseBackAlpha;
			tpAlpha.to = ManageScript.PopUpOpenBackAlpha;
			tpAlpha.duration = ManageScript.PopUpOpenBackAlphaDuration;
			tpAlpha.animationCurve = ManageScript.PopUpOpenBackAlphaCurve;
			tpAlpha.style = UITweener.Style.Once;
			tpAlpha.delay = ManageScript.PopUpOpenFirstDelay;
		}
	}

	/// <summary>
	/// Rebuilds list_gift from the gift dictionary and rebinds the gift scroll view to the new
	/// count. The scroll view must already exist, so this needs a prior build.
	/// </summary>
	public void RefreshGiftStorage()
	{
		list_gift.Clear ();
		
		foreach (KeyValuePair<long, MyStorage.stGiftStorage> ele in ManageScript.MyInformation.m_dicGiftStorage)
		{		
			list_gift.Add(ele.Value);
		}
		MakeGiftStorage ();
		scrollviewGift.ResetPosition ();
	}

	//for realtime refresh
	public void RefreshStorageCount(int _realCount = -1)
	{
		// Updates the tab badges, the empty-state pictures and the receive-all button from current
		// data, then refreshes the external new-icon marker. Each part is skipped when the objects
		// it needs have not been built.
		if (null == ManageScript.MyInformation) {
				return;
		}
		if (s_normal_storage_count != null && ManageScript.MyInformation.m_dicNormalStorage != null) {
				if (ManageScript.MyInformation.m_dicNormalStorage.Count > 0) {
					s_normal_storage_count_label.text = string.Format ("" + ManageScript.MyInformation.m_dicNormalStorage.Count);
					s_normal_storage_count.gameObject.SetActive (true);
				} else {
					s_normal_storage_count.gameObject.SetActive (false);
				}
		}	

		if (s_gift_storage_count != null && ManageScript.MyInformation.m_dicGiftStorage != null) {
				// Only positive values replace realCount; the default -1 keeps the stored value.
				if(0 < _realCount)
					realCount = _realCount;
				
				if (ManageScript.MyInformation.m_dicGiftStorage.Count > 0) {
					// The badge shows the larger of the two counts. With 3 gifts in the dictionary
					// and realCount 5 it reads "5"; with 6 and 5 it reads "6". When the dictionary
					// is empty the badge is hidden whatever realCount is.
					if(ManageScript.MyInformation.m_dicGiftStorage.Count >= realCount)
						s_gift_storage_count_label.text = string.Format ("" + ManageScript.MyInformation.m_dicGiftStorage.Count);
					else
						s_gift_storage_count_label.text = string.Format ("" + realCount);

					s_gift_storage_count.gameObject.SetActive (true);
				} else {
					s_gift_storage_count.gameObject.SetActive (false);
				}
		}
	
		// Creates a missing empty picture on demand, then shows it only when its list is empty.
		if(storageObj_subManager1 != null && storageObj_subManager2 != null) {
			
			if(list_normal != null) {
				
				if(list_normal.Count < 1 ) {
					
					if(dataNotExistsImageForm1 == null)
					{
						AddDataNotExistsImage(storageObj_subManager1.transform, 1);
					}
					if(dataNotExistsImageForm1 != null)
					{
						dataNotExistsImageForm1.gameObject.SetActive(true);
					}
					
					
				}
				else {
					
					if(dataNotExistsImageForm1 == null)
					{
						AddDataNotExistsImage(storageObj_subManager1.transform, 1);
					}
					if(dataNotExistsImageForm1 != null)
					{
						dataNotExistsImageForm1.gameObject.SetActive(false);
					}
					
				}
				
			}
			
			
			if(list_gift != null) {
				
				if(list_gift.Count < 1 ) {
					
					if(dataNotExistsImageForm2 == null)
					{
						AddDataNotExistsImage(storageObj_subManager2.transform, 2);
					}
					if(dataNotExistsImageForm2 != null)
					{
						dataNotExistsImageForm2.gameObject.SetActive(true);
					}
				}
				else {
					if(dataNotExistsImageForm2 == null)
					{
						AddDataNotExistsImage(storageObj_subManager2.transform, 2);
					}
					if(dataNotExistsImageForm2 != null)
					{
						dataNotExistsImageForm2.gameObject.SetActive(false);
					}
				}
				
			}
			
		}
		
		// Here the button shows on either tab when that tab's list has entries.
		if(allRecvBtnForm != null) {
			if(byCurTab == (byte)MakeStageData.eStorageTabState.normalGift) {
				allRecvBtnForm.gameObject.SetActive(false);
				if(list_normal.Count < 1) {
					allRecvBtnForm.gameObject.SetActive(false);
				}
				else {
					allRecvBtnForm.gameObject.SetActive(true);
				}
			}
			else if(byCurTab == (byte)MakeStageData.eStorageTabState.giftBox) {
				if(list_gift.Count < 1) {
					allRecvBtnForm.gameObject.SetActive(false);
				}
				else {
					allRecvBtnForm.gameObject.SetActive(true);
				}
			}
		}
		// Runs even when the popup was never built.
		FixedRoot.Instance.UpdateStorageNewIcon ();
	}
	/// <summary>
	/// Creates one tab button under mainForm with its label, highlight colour tween and count
	/// badge. It also creates the empty "Manager" container that holds that tab's content, returns
	/// the container, and writes the button through MakedGameObject.
	/// </summary>
	GameObject AddSubFrames(Transform mainForm, ref GameObject MakedGameObject, ref object[] subFrameInfo, byte tabNumber) {
		//make sub frame.
		Transform subFrameForm = null;
		
		subFrameForm = (Transform)Instantiate (prefabNGUIObject, new Vector3 (0, 0, -75), Quaternion.identity);
		subFrameForm.name = (string)subFrameInfo [0];
		subFrameForm.parent = mainForm;
		subFrameForm.localPosition = new Vector3 (0, 0, -75);
		
		// The button gets its own component holding tabNumber; InvokeUI then calls the method
		// named in slot 5 ("Storage") on it.
		MakePopUpStorage script = subFrameForm.gameObject.AddComponent<MakePopUpStorage>();
		script.byTabNumber = tabNumber;
		InvokeUI invokeUI = subFrameForm.gameObject.AddComponent<InvokeUI>();
		invokeUI.scriptWithMethodToInvoke = (MonoBehaviour)script;
		// Slot 5 must name a method on MakePopUpStorage, because InvokeUI calls it by name.
		invokeUI.methodToInvoke = (string)subFrameInfo[5];

		TweenScale tempTween = subFrameForm.gameObject.AddComponent<TweenScale>();
		invokeUI.nguiScaleButton = tempTween;

		UISprite tempsprite = subFrameForm.gameObject.GetComponent<UISprite>();
		tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		tempsprite.spriteName = (string)subFrameInfo [1];
		// The two tab sprite names are drawn Simple; any other sprite is Sliced.
		if(((string)subFrameInfo [1]).Equals("button_06_3_toggle") || ((string)subFrameInfo [1]).Equals("button_06_3")) {
			tempsprite.type = UISprite.Type.Simple;
		}
		else {
			tempsprite.type = UISprite.Type.Sliced;
		}
		tempsprite.depth = 12;
		tempsprite.pivot = UIWidget.Pivot.Center;
		Vector2 tempPos1 = (Vector2)subFrameInfo [3];
		Vector2 tempPos2 = (Vector2)subFrameInfo [4];
		ManageScript.setLocalPositionXY (subFrameForm, tempPos1.x, tempPos1.y);
		ManageScript.setLocalScaleXY (subFrameForm, tempPos2.x, tempPos2.y);
		
		//set the name of content.
		Transform tempLabelForm = (Transform)Instantiate (prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
		tempLabelForm.name = string.Format((string)subFrameInfo [0] + "Label");
		tempLabelForm.parent = subFrameForm;
		UILabel templabel = tempLabelForm.GetComponent<UILabel>();
		templabel.depth = 13;
		ManageScript.setLabelfromTable(int.Parse((string)subFrameInfo [2]), templabel);
		templabel.alignment = NGUIText.Alignment.Center;
		ManageScript.setLocalPositionXY(tempLabelForm, subFrameForm, 0, 0);
		ManageScript.setLocalScaleXY(tempLabelForm, subFrameForm, 0.758f, 0.604f);
		
		// The label tween colours the selected tab white and the other 0.8 grey. The selected tab
		// is the normal one when isLeft is true. The tweens are stored in the statics used for
		// later tab switches.
		if(isLeft) {
			if(tabNumber == (byte)MakeStageData.eStorageTabState.normalGift) {
				manager1_color = tempLabelForm.gameObject.AddComponent<TweenColor>();
				manager1_color.to = Color.white;
				manager1_color.duration = 0;
			}
			else {
				manager2_color = tempLabelForm.gameObject.AddComponent<TweenColor>();
				manager2_color.to = new Color(0.8f, 0.8f, 0.8f);
				manager2_color.duration = 0;
			}
		}
		else {
			if(tabNumber == (byte)MakeStageData.eStorageTabState.normalGift) {
				manager1_color = tempLabelForm.gameObject.AddComponent<TweenColor>();
				manager1_color.to = new Color(0.8f, 0.8f, 0.8f);
				manager1_color.duration = 0;
			}
			else {
				manager2_color = tempLabelForm.gameObject.AddComponent<TweenColor>();
				manager2_color.to = Color.white;
				manager2_color.duration = 0;
			}
		}
		
		//add count
		Transform tempForm = (Transform)Instantiate (prefabNGUIObject, Vector3.zero, Quaternion.identity);
		// Count badge placed near the button's top-right corner.
		tempForm.name = string.Format("Count icon");
		tempForm.parent = subFrameForm;
		tempsprite = tempForm.gameObject.GetComponent<UISprite>();
		tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		tempsprite.spriteName = "resource_01";
		tempsprite.type = UISprite.Type.Simple;
		tempsprite.depth = 14;
		tempsprite.pivot = UIWidget.Pivot.Center;
		ManageScript.setLocalPositionXY (tempForm, subFrameForm, 0.417f, 0.375f);
		// Y scale is multiplied by width/height of the target resolution so the badge keeps its
		// shape. For a target twice as tall as wide, y becomes 0.0265.
		ManageScript.setLocalScaleXY (tempForm, 0.053f, 0.053f/ ManageScript.targetResolution_Height * ManageScript.targetResolution_Width); 
		
		tempLabelForm = (Transform)Instantiate (prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
		tempLabelForm.name = string.Format((string)subFrameInfo [0] + "Label");
		tempLabelForm.parent = tempForm;
		templabel = tempLabelForm.GetComponent<UILabel>();
		templabel.depth = 15;
		templabel.text = "0";
		templabel.alignment = NGUIText.Alignment.Center;
		
		int ListCount = 0;
		//store object and label in static for refresh.
		if(tabNumber == (byte)MakeStageData.eStorageTabState.normalGift) {
			// The badge and label are kept in statics for RefreshStorageCount. Any tabNumber other
			// than the normal tab is treated as the gift tab.
			ListCount = ManageScript.MyInformation.m_dicNormalStorage.Count;
			s_normal_storage_count = tempForm;		
			s_normal_storage_count_label = templabel;
		}
		else {
			ListCount =  ManageScript.MyInformation.m_dicGiftStorage.Count;
			templabel.text = string.Format(ManageScript.MyInformation.m_dicGiftStorage.Count+"");
			s_gift_storage_count = tempForm;
			s_gift_storage_count_label = templabel;
		}
		
		// A zero count hides the badge instead of showing "0".
		if(ListCount > 0) {
			templabel.text = string.Format(ListCount+"");
		}
		else {
			tempForm.gameObject.SetActive(false);
		}
		ManageScript.setLocalPositionXY(tempLabelForm, tempForm, 0, 0);
		ManageScript.setLocalScaleXY(tempLabelForm, tempForm, 0.735f, 0.556f);
		
		//make manager
		GameObject tempManager = new GameObject("Manager");
		// The container is parented to the main frame, not to the button, so hiding it does not
		// hide the tab button.
		tempManager.transform.parent = mainForm.transform;
		
		MakedGameObject = subFrameForm.gameObject;
		ManageScript.setLocalPositionXY (tempManager.transform, 0.5f, -0.5f);
		ManageScript.setLocalScaleXY (tempManager.transform, 1, 1);
		
		return tempManager;
	}
	
	//make item
	void MakeNormalItem(GameObject parentObj) {
		// Builds the single row template that the scroll views clone. It is parked off-screen at
		// (-100, -100). The child names "User NameLabel", "User timeBack/User time", "User Image
		// Back/User Image" and "User Action/User ActionLabel" are the paths the row fill methods
		// search for.
		Transform tempForm = null;
		UISprite tempsprite = null;
		UILabel templabel = null;
		
		userListFormNormal = (Transform)Instantiate (prefabNGUIObject, new Vector3 (0, 0, -20f), Quaternion.identity);
		userListFormNormal.name = string.Format ("userNumber ");
		userListFormNormal.parent = parentObj.transform;
		userListFormNormal.localPosition = new Vector3 (0, 0, -20f);
		tempsprite =  userListFormNormal.gameObject.GetComponent<UISprite>();
		tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		tempsprite.spriteName = "pop_main_2_slot_01";
		tempsprite.type = UISprite.Type.Simple;
		tempsprite.depth = 3;
		tempsprite.pivot = UIWidget.Pivot.TopLeft;
		ManageScript.setLocalPositionXY (userListFormNormal, -100, -100);
		ManageScript.setLocalScaleXY (userListFormNormal, 0.74f, 0.1010416f); 
		
		Transform tempLabelForm = (Transform)Instantiate (prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
		// Placeholder text; every bound row overwrites it.
		tempLabelForm.name = string.Format("User NameLabel");
		tempLabelForm.parent = userListFormNormal;
		templabel = tempLabelForm.GetComponent<UILabel>();
		templabel.pivot = UIWidget.Pivot.TopLeft;
		templabel.depth = 14;
		templabel.text = "334";
		templabel.fontSize = 30;
		templabel.color = Color.black;
		ManageScript.setLocalPositionXY(tempLabelForm, userListFormNormal, 0.301f, -0.454f);
		ManageScript.setLocalScaleXY(tempLabelForm, userListFormNormal, 0.367f, 0.495f);
		
		tempForm = (Transform)Instantiate (prefabNGUIObject, Vector3.zero, Quaternion.identity);
		tempForm.name = string.Format("User timeBack");
		tempForm.parent = userListFormNormal.transform;
		tempsprite = tempForm.gameObject.GetComponent<UISprite>();
		tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		tempsprite.spriteName = "outline_03_2";
		tempsprite.type = UISprite.Type.Simple;
		tempsprite.depth = 7;
		tempsprite.pivot = UIWidget.Pivot.Center;
		ManageScript.setLocalPositionXY (tempForm, userListFormNormal, 0.375f, -0.258f);
		ManageScript.setLocalScaleXY (tempForm, userListFormNormal,0.149f, 0.227f);
		
		tempLabelForm = (Transform)Instantiate (prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
		tempLabelForm.name = string.Format("User time");
		tempLabelForm.parent = tempForm;
		templabel = tempLabelForm.GetComponent<UILabel>();
		templabel.pivot = UIWidget.Pivot.Center;
		templabel.depth = 14;
		templabel.text = "334";
		templabel.fontSize = 14;
		templabel.color = Color.white;
		templabel.alignment = NGUIText.Alignment.Center;
		ManageScript.setLocalPositionXY(tempLabelForm, tempForm, 0f, 0f);
		ManageScript.setLocalScaleXY(tempLabelForm, tempForm, 1f, 1f);
		
		//add image back
		tempForm = (Transform)Instantiate (prefabNGUIObject, Vector3.zero, Quaternion.identity);
		tempForm.name = string.Format("User Image Back");
		tempForm.parent = userListFormNormal.transform;
		tempsprite = tempForm.gameObject.GetComponent<UISprite>();
		tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		tempsprite.spriteName = "player_icon_04";
		tempsprite.type = UISprite.Type.Simple;
		tempsprite.depth = 7;
		tempsprite.pivot = UIWidget.Pivot.Center;
		ManageScript.setLocalPositionXY (tempForm, userListFormNormal, 0.186f, -0.5f);
		// Aspect correction as for the count badge keeps the icon frame square.
		ManageScript.setLocalScaleXY (tempForm, 0.12432f, 0.12432f/ ManageScript.targetResolution_Height * ManageScript.targetResolution_Width); 
		
		//add user image
		Transform imageForm = (Transform)Instantiate (prefabNGUIObject, new Vector3 (0, 0, -30), Quaternion.identity);
		// The texture starts disabled; SetGiftStorageData enables it when a reward image exists.
		// The optional UISprite on the same object is also disabled and sized 110×110 for the
		// atlas-icon case.
		imageForm.name = string.Format("User Image");
		imageForm.parent = tempForm;
		imageForm.localPosition = new Vector3 (0, 0, -30);
		UITexture tex = imageForm.gameObject.AddComponent < UITexture > ();
		tex.uvRect = new Rect (0f, 0f, 1f, 1f);
		tex.shader = Shader.Find("Unlit/Transparent Colored");
		tex.depth = 7;
		tex.pivot = UIWidget.Pivot.Center;
		tex.alpha = 1;
		tex.enabled = false;
		ManageScript.setLocalPositionXY (imageForm, tempForm, -0.2f, -0.05f);
		ManageScript.setLocalScaleXY (imageForm, tempForm, 0.873f, 0.873f);
		tempsprite = imageForm.gameObject.GetComponent<UISprite>();
		if (null != tempsprite)
		{
			tempsprite.enabled = false;
			tempsprite.depth = 7;
			tempsprite.SetDimensions(110, 110);
		}
		
		//action button form
		Transform actionBtnForm = (Transform)Instantiate (prefabNGUIObject, new Vector3 (0, 0, -60), Quaternion.identity);
		actionBtnForm.name = string.Format("User Action");
		actionBtnForm.parent = userListFormNormal.transform;
		actionBtnForm.localPosition = new Vector3 (0, 0, -60);
		// This component is what SetNormalStorageData and SetGiftStorageData fetch to store the
		// row's index and data.
		actionBtnForm.gameObject.AddComponent<MakePopUpStorage>();
		InvokeUI invokeUI = actionBtnForm.gameObject.AddComponent<InvokeUI>();
		TweenScale tempTween = actionBtnForm.gameObject.AddComponent<TweenScale>();
		invokeUI.nguiScaleButton = tempTween;
		tempsprite = actionBtnForm.gameObject.GetComponent<UISprite>();
		tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		tempsprite.spriteName = "button_03";
		tempsprite.type = UISprite.Type.Simple;
		tempsprite.depth = 7;
		tempsprite.pivot = UIWidget.Pivot.Center;
		ManageScript.setLocalPositionXY (actionBtnForm, userListFormNormal, 0.797f, -0.505f);
		ManageScript.setLocalScaleXY (actionBtnForm, userListFormNormal, 0.247f, 0.619f);
		
		//actionbtn label
		Transform actionBtnLabel = (Transform)Instantiate (prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
		actionBtnLabel.name = string.Format("User ActionLabel");
		actionBtnLabel.parent = actionBtnForm;
		templabel = actionBtnLabel.GetComponent<UILabel>();
		templabel.depth = 8;
		templabel.fontSize = 20;
		templabel.color = Color.white;
		templabel.pivot = UIWidget.Pivot.Center;
		templabel.text = "test";
		ManageScript.setLocalPositionXY(actionBtnLabel, actionBtnForm, 0f, 0f);
		ManageScript.setLocalScaleXY(actionBtnLabel, actionBtnForm, 0.73f, 0.5f);
	}

	/// <summary>
	/// Builds a separate gift-row template into userListFormGift with the same child names as the
	/// normal template but different positions, depths and anchors.
	/// </summary>
	void MakeGiftItem(GameObject parentObj) {

		UISprite tempsprite = null;
		UILabel templabel = null;
		
		userListFormGift = (Transform)Instantiate (prefabNGUIObject, new Vector3 (0, 0, -20f), Quaternion.identity);
		userListFormGift.name = string.Format ("userNumber ");
		userListFormGift.parent = parentObj.transform;
		userListFormGift.localPosition = new Vector3 (0, 0, -20f);
		tempsprite =  userListFormGift.gameObject.GetComponent<UISprite>();
		tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		tempsprite.spriteName = "pop_main_2_slot_01";
		tempsprite.type = UISprite.Type.Simple;
		tempsprite.depth = 12;
		tempsprite.pivot = UIWidget.Pivot.TopLeft;
		// Placed off-screen like the normal template.
		ManageScript.setLocalPositionXY (userListFormGift, -100, 100);
		ManageScript.setLocalScaleXY (userListFormGift, 0.7328125f, 0.1010416f); 
		
		Transform tempLabelForm = (Transform)Instantiate (prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
		tempLabelForm.name = string.Format("User NameLabel");
		tempLabelForm.parent = userListFormGift;
		templabel = tempLabelForm.GetComponent<UILabel>();
		templabel.pivot = UIWidget.Pivot.TopLeft;
		templabel.depth = 14;
		templabel.text = "334";
		templabel.fontSize = 30;
		templabel.color = Color.black;
		ManageScript.setLocalPositionXY(tempLabelForm, userListFormGift, 0.367f, -0.454f);
		ManageScript.setLocalScaleXY(tempLabelForm, userListFormGift, 0.367f, 0.495f);


		Transform tempForm = null;

		tempForm = (Transform)Instantiate (prefabNGUIObject, Vector3.zero, Quaternion.identity);
		tempForm.name = string.Format("User timeBack");
		tempForm.parent = userListFormGift.transform;
		tempsprite = tempForm.gameObject.GetComponent<UISprite>();
		tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		tempsprite.spriteName = "outline_03_2";
		tempsprite.type = UISprite.Type.Simple;
		tempsprite.depth = 7;
		tempsprite.pivot = UIWidget.Pivot.Center;
		ManageScript.setLocalPositionXY (tempForm, userListFormGift, 0.24f, -0.38f);
		ManageScript.setLocalScaleXY (tempForm, 0.108f, 0.021f);
		
		Transform userTimeLabelForm = (Transform)Instantiate (prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
		userTimeLabelForm.name = string.Format("User time");
		userTimeLabelForm.parent = tempForm;
		templabel = userTimeLabelForm.GetComponent<UILabel>();
		templabel.pivot = UIWidget.Pivot.Center;
		templabel.depth = 14;
		templabel.text = "334";
		templabel.fontSize = 14;
		templabel.color = Color.white;
		templabel.SetAnchor (tempForm.gameObject);
		ManageScript.setLocalPositionXY(userTimeLabelForm, tempForm, 0f, 0f);
		ManageScript.setLocalScaleXY(userTimeLabelForm, tempForm, 1f, 1f);
		
		//add image back
		tempForm = (Transform)Instantiate (prefabNGUIObject, Vector3.zero, Quaternion.identity);
		tempForm.name = string.Format("User Image Back");
		tempForm.parent = userListFormGift.transform;
		tempsprite = tempForm.gameObject.GetComponent<UISprite>();
		tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		tempsprite.spriteName = "player_icon_04";
		tempsprite.type = UISprite.Type.Simple;
		tempsprite.depth = 7;
		tempsprite.pivot = UIWidget.Pivot.TopLeft;
		// size_differ is the width-minus-aspect-corrected-height gap. Half of it, plus a term
		// scaled by MyScreen.height, shifts the icon frame down so it stays centred in the row.
		float size_differ = 0.122f - (0.122f/ ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);
		ManageScript.setLocalPositionXY (tempForm, userListFormGift, 0f, -0.07f - (size_differ / 2) - (0.06f * MyScreen.height/2507));
		ManageScript.setLocalScaleXY (tempForm, 0.122f, 0.122f - size_differ); 
		
		//add user image
		Transform imageForm = (Transform)Instantiate (prefabNGUIObject, new Vector3 (0, 0, -30), Quaternion.identity);
		imageForm.name = string.Format("User Image");
		imageForm.parent = tempForm;
		imageForm.localPosition = new Vector3 (0, 0, -30);
		UITexture tex = imageForm.gameObject.AddComponent < UITexture > ();
		tex.uvRect = new Rect (0f, 0f, 1f, 1f);
		tex.shader = Shader.Find("Unlit/Transparent Colored");
		tex.depth = 7;
		tex.pivot = UIWidget.Pivot.Center;
		tex.alpha = 1;
		tex.enabled = false;
		tempsprite = imageForm.gameObject.GetComponent<UISprite>();
		if (null != tempsprite)
		{
			tempsprite.enabled = false;
			tempsprite.depth = 7;
			tempsprite.SetDimensions(110, 110);
		}
		ManageScript.setLocalPositionXY (imageForm, tempForm, 0.5f, -0.5f);
		ManageScript.setLocalScaleXY (imageForm, 0.097f, 0.097f/ ManageScript.targetResolution_Height * ManageScript.targetResolution_Width); 
		
		//action button form
		Transform actionBtnForm = (Transform)Instantiate (prefabNGUIObject, new Vector3 (0, 0, -60), Quaternion.identity);
		actionBtnForm.name = string.Format("User Action");
		actionBtnForm.parent = userListFormGift.transform;
		actionBtnForm.localPosition = new Vector3 (0, 0, -60);
		actionBtnForm.gameObject.AddComponent<MakePopUpStorage>();
		InvokeUI invokeUI = actionBtnForm.gameObject.AddComponent<InvokeUI>();
		TweenScale tempTween = actionBtnForm.gameObject.AddComponent<TweenScale>();
		invokeUI.nguiScaleButton = tempTween;
		tempsprite = actionBtnForm.gameObject.GetComponent<UISprite>();
		tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		tempsprite.spriteName = "button_03";
		tempsprite.type = UISprite.Type.Simple;
		tempsprite.depth = 7;
		tempsprite.pivot = UIWidget.Pivot.Center;
		ManageScript.setLocalPositionXY (actionBtnForm, userListFormGift, 0.84f, -0.5f);
		ManageScript.setLocalScaleXY (actionBtnForm, 0.16f, 0.059f);
		
		//actionbtn label
		Transform actionBtnLabel = (Transform)Instantiate (prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
		actionBtnLabel.name = string.Format("User ActionLabel");
		actionBtnLabel.parent = actionBtnForm;
		templabel = actionBtnLabel.GetComponent<UILabel>();
		templabel.depth = 8;
		templabel.fontSize = 20;
		templabel.color = Color.white;
		templabel.pivot = UIWidget.Pivot.Center;
		templabel.SetAnchor (actionBtnForm);
		templabel.text = "test";
		ManageScript.setLocalPositionXY(actionBtnLabel, actionBtnForm, 0f, 0f);
		ManageScript.setLocalScaleXY(actionBtnLabel, actionBtnForm, 1f, 1f);
	}


	// for realtime storage delete
	public void DelInNormalList(long _idx) {
		// Removes the entry at the index recorded by NormalStorageAction. The parameter is not
		// used, and a second call without a new tap removes index 0.
		list_normal.RemoveAt(deletedNormalStorageIdx);

		scrollviewNormal.ItemCount = list_normal.Count;

		// getItem takes a position relative to the scroll view head. A tap on list index 7 while
		// Head.Index was 4 removes visible item 3.
		scrollviewNormal.RemoveItem(scrollviewNormal.getItem(deletedNormalStorageIdx - deletedNormalStorageHeadIdx));

		// Indices are zeroed after use, so the next deletion must record fresh ones.
		deletedNormalStorageIdx = 0;
		deletedNormalStorageHeadIdx = 0;
		
		// Called after the count has changed so the template and scroll extents match the shorter
		// list.
		scrollviewNormal.updateTemplatePosition(list_normal.Count);

		scrollviewNormal.ResetPosition();
	}

	/// <summary>
	/// Gift version of DelInNormalList. It also tolerates a missing visible item, for example when
	/// the row has scrolled out of the pooled range, and lowers realCount by one without going
	/// below 0.
	/// </summary>
	public void DelInGiftList(long _idx) {
		list_gift.RemoveAt(deletedGiftStorageIdx);

		scrollviewGift.ItemCount = list_gift.Count;

		UIListItem item = scrollviewGift.getItem(deletedGiftStorageIdx - deletedGiftStorageHeadIdx);
		if(null != item)
		{

			scrollviewGift.RemoveItem(item);
		}
		
		deletedGiftStorageIdx = 0;
		deletedGiftStorageHeadIdx = 0;
		
		scrollviewGift.updateTemplatePosition(list_gift.Count);
		
		scrollviewGift.ResetPosition();	
		realCount--;
		realCount = Mathf.Max (realCount, 0);
	}

	// for realtime gift add
	public void AddInGiftView(MyStorage.stGiftStorage storage, int nIdex)
	{
		// Does nothing until the gift scroll view has been built.
		if(null == scrollviewGift)
		{
			return;
		}
		// The new gift is appended to list_gift while the view inserts an item at nIdex, so nIdex
		// should match the gift's list position for the row to show the right data.
		list_gift.Add(storage);

		scrollviewGift.AddItem(nIdex);

		scrollviewGift.updateTemplatePosition(list_gift.Count);
		
		scrollviewGift.ResetPosition();	
		realCount++;
	}

	/// <summary>
	/// Clears the list named by slot 0, builds the scroll view hierarchy under subForm if the
	/// passed scroll view is still null, then refills the list from the matching MyInformation
	/// dictionary. ListCount is not read.
	/// </summary>
	void AddListInSubForm(Transform subForm, ref object[] ListFrameInfo, int ListCount, ref UIDraggablePanel2 scrollview, ref UIGrid grid) {
		UISprite tempsprite = null;
		GameObject tempForm = null;

		// Any name other than "NormalStorageList" clears the gift list.
		if((string)ListFrameInfo[0] == "NormalStorageList") {
			list_normal.Clear();
		}
		else {
			list_gift.Clear();
		}

		// scrollview and grid are ref to the statics, so this block runs only on the first build
		// of each tab.
		if(null == scrollview)
		{
			// scrollViewSize fixes the visible area; the scroll view's clipping panel is anchored
			// to it.
			GameObject scrollViewSize = new GameObject("scrollViewSize");
			scrollViewSize.transform.parent = subForm;
			tempsprite = scrollViewSize.AddComponent<UISprite>();
			tempsprite.type = UISprite.Type.Simple;
			tempsprite.depth = 11;
			tempsprite.pivot = UIWidget.Pivot.TopLeft;
			ManageScript.setLocalPositionXY (scrollViewSize.transform, 0.131f, -0.323f);
			ManageScript.setLocalScaleXY (scrollViewSize.transform, 0.738f, 0.463f);
			if(tempForm == null) {
				tempForm = new GameObject("ScrollView");
			}
			tempForm.transform.parent = scrollViewSize.transform;
			// Vertical soft-clipped scroll view with panel depth 16, which draws above the main
			// popup panel (15).
			scrollview = tempForm.AddComponent<UIDraggablePanel2> ();
			scrollview.springDampenUserAmount = 1f;
			scrollview.isTopPivot = true;
			scrollview.panel.alpha = 1f;
			scrollview.panel.depth = 16;
			scrollview.panel.clipping = UIDrawCall.Clipping.SoftClip;
			scrollview.movement = UIScrollView.Movement.Vertical;
			scrollview.panel.SetAnchor(scrollViewSize.transform);
			scrollview.scrollWheelFactor = 0.4f;
			tempsprite = tempForm.AddComponent<UISprite>();
			tempsprite.type = UISprite.Type.Simple;
			tempsprite.depth = 11;
			tempsprite.pivot = UIWidget.Pivot.TopLeft;
			ManageScript.setLocalPositionXY(tempForm.transform, scrollViewSize.transform, 0, 0);
			ManageScript.setLocalScaleXY(tempForm.transform, scrollViewSize.transform, 1f, 1f);
			
			
			// An invisible full-size sprite whose BoxCollider resizes with it, so drags anywhere
			// in the list area scroll the view.
			Transform dragForm = new GameObject("dragForm").transform;
			dragForm.parent = tempForm.transform;
			dragForm.gameObject.AddComponent<UIDragScrollView>();
			dragForm.gameObject.AddComponent<BoxCollider>();
			tempsprite = dragForm.gameObject.AddComponent<UISprite>();
			tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			tempsprite.spriteName = " ";
			tempsprite.depth = 30;
			tempsprite.pivot = UIWidget.Pivot.TopLeft;
			tempsprite.autoResizeBoxCollider = true;

			UIAnchor tempAnchor = dragForm.gameObject.AddComponent<UIAnchor>();
			tempAnchor.runOnlyOnce = false;
			
			tempAnchor.side = UIAnchor.Side.TopLeft;
			tempAnchor.relativeOffset = new Vector2(0.131f, -0.323f);
			ManageScript.setLocalScaleXY (dragForm, tempForm.transform, 1f, 1f);
			
			// The grid, also under the scroll view, arranges the rows vertically from the
			// top-left.
			GameObject gridForm = new GameObject ("grid");
			gridForm.transform.parent = tempForm.transform;
			grid = gridForm.AddComponent<UIGrid>();
			grid.arrangement = UIGrid.Arrangement.Vertical;

			grid.pivot = UIWidget.Pivot.TopLeft;
			ManageScript.setLocalPositionXY(gridForm.transform, tempForm.transform, 0, 0);
			ManageScript.setLocalScaleXY(gridForm.transform, tempForm.transform, 1f, 1f);


			//add scroll bar
			UnityEngine.Object tempobj = UnityEngine.Object.Instantiate (ManageScene.m_Instance.m_PrefabNGUIScrollBar, new Vector3 (0, 0, -10), Quaternion.identity);
			// Fetches the newly instantiated scroll bar by its name and moves it under subForm.
			GameObject tempObj = GameObject.Find (tempobj.name);
			tempObj.transform.parent =  subForm;
			tempObj.name = "ScrollBar";
			tempObj.transform.localPosition = new Vector3 (0, 0, -10);

			//resize.
			Transform[] child = tempObj.GetComponentsInChildren<Transform> ();
			
			// Identifies the scroll bar's two child sprites by name whatever the order
			// GetComponentsInChildren returns. The child named "Foreground" becomes backObj, which
			// is restyled and anchored; the other is hidden.
			GameObject backObj = null;
			GameObject frontObj = null;
			
			if (child [0].name == "ScrollBar") {
				if (child [1].name == "Foreground") 
				{
					backObj = child[1].gameObject;
					frontObj = child[2].gameObject;
				}
				else 
				{
					frontObj = child[1].gameObject;
					backObj = child[2].gameObject;
				}
			} else if (child [1].name == "ScrollBar") {
				if (child [0].name == "Foreground")
				{
					backObj = child[0].gameObject;
					frontObj = child[2].gameObject;
				}
				else 
				{
					frontObj = child[0].gameObject;
					backObj = child[2].gameObject;
				}
			} else {
				if (child [0].name == "Foreground")
				{
					backObj = child[0].gameObject;
					frontObj = child[1].gameObject;
				}
				else 
				{
					frontObj = child[0].gameObject;
					backObj = child[1].gameObject;
				}
			}
			
			// The kept sprite is anchored to the scroll view's right edge, from 1.0 to 1.01 of its
			// width, which forms a thin vertical bar.
			UISprite backimgae = backObj.GetComponent<UISprite> ();
			backimgae.spriteName = "scroll_front_1";
			backimgae.SetAnchor(tempForm, 0, 0, 0, 0);
			backimgae.leftAnchor.relative = 1f;
			backimgae.rightAnchor.relative = 1.01f;
			backimgae.depth = 16;
			
			frontObj.SetActive (false);
			
			UIScrollBar scrollbar = tempObj.GetComponent<UIScrollBar> ();
			scrollbar.fillDirection = UIProgressBar.FillDirection.TopToBottom;
			scrollbar.value = 0f;
			
			// The bar is shown only while dragging.
			scrollview.verticalScrollBar = scrollbar;
			scrollview.showScrollBars = UIScrollView.ShowCondition.WhenDragging;	
		}

		// Row order follows dictionary enumeration order, and row indices refer to this order.
		if((string)ListFrameInfo[0] == "NormalStorageList") {
			foreach (KeyValuePair < long, MyStorage.stNormalStorage > ele in ManageScript.MyInformation.m_dicNormalStorage) {		
				list_normal.Add(ele.Value);
			}
		}
		else if((string)ListFrameInfo[0] == "GiftStorageList") {
			foreach (KeyValuePair < long, MyStorage.stGiftStorage > ele in ManageScript.MyInformation.m_dicGiftStorage) {		
				list_gift.Add(ele.Value);
			}
		}
	}
	
	/// <summary>
	/// Builds the popup frame from slots 0–4, its title label and bottom strip, and also the
	/// full-screen backdrop, which is stored in formBackground. Returns the frame transform.
	/// </summary>
	Transform AddMainFrame(ref object[] mainFrameInfo) {
		Transform storageForm = null;
		Transform tempForm = null;
		
		// back image.
		storageForm = (Transform)Instantiate(prefabNGUIObject, new Vector3 (0, 0, -9.5f), Quaternion.identity);
		storageForm.name = (string)mainFrameInfo[0];
		// Both the frame and the backdrop hang under the scene's shared parent object, not under
		// each other.
		storageForm.parent = ManageScene.m_Instance.m_ParentObject.transform;
		storageForm.localPosition = new Vector3(0, 0, -9.5f);
		
		UISprite tempsprite = storageForm.gameObject.GetComponent<UISprite>();
		tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		tempsprite.spriteName = (string)mainFrameInfo[1];
		tempsprite.type = UISprite.Type.Sliced;
		tempsprite.depth = 8;
		tempsprite.pivot = UIWidget.Pivot.Center;
		
		Vector2 tempPos1 = (Vector2)mainFrameInfo[3];
		Vector2 tempPos2 = (Vector2)mainFrameInfo[4];
		ManageScript.setLocalPositionXY(storageForm, tempPos1.x, tempPos1.y);
		ManageScript.setLocalScaleXY(storageForm, tempPos2.x, tempPos2.y);
		
		//add label
		tempForm = (Transform)Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
		tempForm.name = string.Format((string)mainFrameInfo[0] + "Label");
		tempForm.parent = storageForm;
		UILabel templabel = tempForm.GetComponent<UILabel>();
		templabel.depth = 9;
		// Slot 2 must hold a numeric string or int.Parse throws.
		ManageScript.setLabelfromTable(int.Parse((string)mainFrameInfo[2]), templabel);
		templabel.alignment = NGUIText.Alignment.Center;
		templabel.pivot = UIWidget.Pivot.Center;
		ManageScript.setLocalPositionXY(tempForm, 0.5f, -0.183375f);
		ManageScript.setLocalScaleXY(tempForm, 0.563f, 0.054f);
		
		// back image.
		tempForm = (Transform)Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
		tempForm.name = "subBackFrame";
		tempForm.parent = storageForm;
		tempForm.localPosition = new Vector3(tempForm.localPosition.x, tempForm.localPosition.y, -70);
		tempsprite = tempForm.gameObject.GetComponent<UISprite>();
		tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		tempsprite.spriteName = "pop_main_2_add_01";
		tempsprite.type = UISprite.Type.Sliced;
		tempsprite.depth = 8;
		tempsprite.pivot = UIWidget.Pivot.Center;
		ManageScript.setLocalPositionXY(tempForm, 0.5f, -0.8148125f);
		ManageScript.setLocalScaleXY(tempForm, 0.736f, 0.058f);
		// Keeps the computed width but fixes the strip height at 93.
		tempsprite.SetDimensions(tempsprite.width, 93);
		
		//make back image.
		Transform backForm = null;
		
		// Backdrop: a black sprite slightly larger than the screen, in its own panel at depth 14,
		// below the popup's 15.
		backForm = (Transform)Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
		backForm.name = string.Format("Back");
		backForm.parent = ManageScene.m_Instance.m_ParentObject.transform;
		backForm.localPosition = new Vector3(0, 0, -25);
		
		UIPanel tempPanel = backForm.gameObject.AddComponent<UIPanel>();
		tempPanel.depth = 14;
		
		formBackground = backForm;
		
		tempsprite = backForm.gameObject.GetComponent<UISprite>();
		tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		tempsprite.spriteName = "game_box_4";
		tempsprite.depth = 7;
		tempsprite.type = UISprite.Type.Simple;
		tempsprite.pivot = UIWidget.Pivot.TopLeft;
		
		// Removes any TweenColor the prefab copy carries, so the black colour set next is kept.
		TweenColor tempColor = backForm.gameObject.GetComponent<TweenColor>();
		if(tempColor != null) {
			Destroy(tempColor);
		}
		tempsprite.color = Color.black;
		TweenAlpha popupScript = backForm.gameObject.AddComponent<TweenAlpha>();
		
		// Placeholder alpha; makeStorage and OnQuit replace from/to before every play.
		popupScript.to = popupScript.from = 0.7f;
		ManageScript.setLocalPositionXY(backForm, -0.1f, 0.1f);
		ManageScript.setLocalScaleXY(backForm, 1.2f, 1.2f);
		
		return storageForm;
	}
	
	/// <summary>
	/// Adds the close button in the frame's top-right. A tap calls OnQuit on this owner instance.
	/// </summary>
	void AddQuitButton(Transform mainform) {
		Transform quitBtnForm = null;
		UISprite tempSprite = null;
		InvokeUI invokeUI = null;
		TweenScale tempTween = null;
		
		quitBtnForm = (Transform)Instantiate(prefabNGUIObject, new Vector3 (0, 0, -30), Quaternion.identity);
		quitBtnForm.name = string.Format("quit button");
		quitBtnForm.parent = mainform;
		quitBtnForm.localPosition = new Vector3(0, 0, -30);
		invokeUI = quitBtnForm.gameObject.AddComponent<InvokeUI>();
		invokeUI.scriptWithMethodToInvoke = this;
		invokeUI.methodToInvoke = "OnQuit";
		tempTween = quitBtnForm.gameObject.AddComponent<TweenScale>();
		invokeUI.nguiScaleButton = tempTween;
		
		tempSprite = quitBtnForm.gameObject.GetComponent<UISprite>();
		tempSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		tempSprite.spriteName = "CLOSE_BUTTON_01";
		tempSprite.type = UISprite.Type.Simple;
		tempSprite.depth = 9;
		tempSprite.pivot = UIWidget.Pivot.Center;
		ManageScript.setLocalPositionXY(quitBtnForm, 0.861f, -0.150375f);
		// Same width/height correction as the badge, giving a square button.
		ManageScript.setLocalScaleXY(quitBtnForm, 0.1f, 0.1f/ ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);
	}
	
	/// <summary>
	/// Plays the close animation and hides the popup when it ends. It also clears MakeStage's
	/// isPrevPopUpOpen flag if that instance exists. storageObj and formBackground must be non-null
	/// here.
	/// </summary>
	void OnQuit() {
		if (null != MakeStage.instance) {
				MakeStage.instance.isPrevPopUpOpen = false;
		}
		
		TweenAlpha popupScript = null;
		
		// Each tween runs from its open value to its close value and is replayed from the start; a
		// missing tween is skipped.
		popupScript = storageObj.gameObject.GetComponent<TweenAlpha>();
		
		if(null != popupScript) {
			popupScript.from = ManageScript.PopUpOpenAlpha;
			popupScript.to = ManageScript.PopUpCloseAlpha;
			popupScript.duration = ManageScript.PopUpCloseAlphaDuration;
			popupScript.animationCurve = ManageScript.PopUpCloseAlphaCurve;
			popupScript.style = UITweener.Style.Once;
			popupScript.delay = 0;
			popupScript.ResetToBeginning();
			popupScript.enabled = true;
		}
		
		//image Back		
		popupScript = formBackground.gameObject.GetComponent<TweenAlpha>();
		if(null != popupScript) {
			popupScript.from = ManageScript.PopUpOpenBackAlpha;
			popupScript.to = ManageScript.PopUpCloseBackAlpha;
			popupScript.duration = ManageScript.PopUpCloseBackAlphaDuration;
			popupScript.animationCurve = ManageScript.PopUpCloseBackAlphaCurve;
			popupScript.style = UITweener.Style.Once;
			popupScript.delay = 0;
			popupScript.ResetToBeginning();
			popupScript.enabled = true;
		}

		TweenScale popupScript_scale = storageObj.gameObject.GetComponent<TweenScale> ();
		if (null != popupScript_scale) {
			popupScript_scale.from = ManageScript.PopUpOpenScale;
			popupScript_scale.to = ManageScript.PopUpCloseScale;
			popupScript_scale.duration = ManageScript.PopUpCloseScaleDuration;
			popupScript_scale.animationCurve = ManageScript.PopUpCloseScaleCurve;
			popupScript_scale.style = UITweener.Style.Once;
			popupScript_scale.delay = 0;
			popupScript_scale.ResetToBeginning();
			popupScript_scale.enabled = true;
			// endScale runs when the scale tween finishes. The next open in makeStorage removes it
			// again.
			popupScript_scale.SetOnFinished(endScale);
		}
		else {
			// Without a scale tween the popup is hidden at once.
			endScale();
		}
	}
	
	/// <summary>
	/// Deactivates the popup, both tab containers and the backdrop; each is null-checked, so it can
	/// run before a full build.
	/// </summary>
	void endScale() {
		if(null != storageObj) {
			storageObj.SetActive(false);
		}
		if(null != storageObj_subManager1) {
			storageObj_subManager1.SetActive(false);
		}
		if(null != storageObj_subManager2) {
			storageObj_subManager2.SetActive(false);
		}
		if(null != formBackground) {
			formBackground.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Runs on a normal row's own component when its button is tapped. It records the deletion
	/// indices first, then sends the request for this entry.
	/// </summary>
	void NormalStorageAction() {
		deletedNormalStorageIdx = nIndex;
		// Head.Index is captured now because the view may scroll before the deletion is applied.
		deletedNormalStorageHeadIdx = scrollviewNormal.Head.Index;

		// Receive sends the entry idx and amount; reply-send sends idx and the sender's user id.
		// Other types do nothing beyond recording the indices.
		switch (normalstorage.type) {
		case (int)eNormalStorageActionType.APRecv:
			ManageScript.instance.PlaySoundEffect(eSoundName.interface___mail_get_01);
			networkMain.Instance.net.SendSingleAPRecv(normalstorage.idx, normalstorage.itemCount);
			break;
		case (int)eNormalStorageActionType.APSend:
			networkMain.Instance.net.SendSingleAPReplySend(normalstorage.idx, normalstorage.userId);
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Runs on a gift row's own component when tapped. It records the deletion indices, then checks
	/// in order: a known item, inventory room for character-like items, and the receive lock,
	/// before sending.
	/// </summary>
	void GiftStorageAction() {
		deletedGiftStorageIdx = nIndex;
		deletedGiftStorageHeadIdx = scrollviewGift.Head.Index;

		// Looks up the item by reward id; id 0 means the reward is unknown and nothing is sent.
		designData.stDesignItem stItem = ManageScript.MyInformation.design.getItemByRewardId(giftstorage.itemId);
		if(stItem.m_tId == 0) {
			Debug.LogError("GiftStorageAction invoke() Failed - abnormal reward id " + giftstorage.itemId);
			return;
		}
		// Preview and decoration items need a free inventory slot. When the character count has
		// reached inventoryMax, an OK-only popup is shown instead of sending.
		if(stItem.m_byFunctionType == (byte)designData.eItemFunctionType.preview_Charactor || stItem.m_byFunctionType == (byte)designData.eItemFunctionType.preview_Randommat 
		   || stItem.m_byFunctionType == (byte)designData.eItemFunctionType.preview_Freemat || stItem.m_byFunctionType == (byte)designData.eItemFunctionType.Decolation) {
			if(ManageScript.MyInformation.inventoryMax <= ManageScript.MyInformation.m_dicCharacter.Count) {
				ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
				TopPopUpSimple topPopUpSimple = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
				topPopUpSimple.setMainString(6280);
				topPopUpSimple.setDescriptionString(6706);
				topPopUpSimple.setOkString(6001);
				topPopUpSimple.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
				topPopUpSimple.scriptToInvoke = ManageScript.instance;
				topPopUpSimple.OKmethodToInvoke = "OnEmpty";
				topPopUpSimple.showTopPopUp();
				return;
			}
		}
		// The lock is set by Hide and cleared by Show.
		if(ManageScript.MyInformation.isGiftRecvLock) {
			MyDebug.Log("GiftStorageAction invoke() Failed - isGiftRecvLock " + giftstorage.itemId);
			return;
		}
		MyDebug.Log("GiftStorageAction invoke()");
		networkMain.Instance.net.SendGiftRecv(giftstorage.idx);
	}
	
	/// <summary>
	/// Tab button handler, run on the tab's own component. It selects the tab numbered byTabNumber:
	/// it swaps tab sprites and label colours, switches containers, sets the receive-all button,
	/// and then updates both empty pictures.
	/// </summary>
	void Storage() {
		MyDebug.Log("Storage invoke()" + byTabNumber);

		// byCurTab is static, so the tab choice is seen by every instance, including the owner
		// that handles OnAllRecv.
		byCurTab = byTabNumber;
		
		if(storageObj != null) {
			UISprite tempsprite = null;
			if(byTabNumber == (byte)MakeStageData.eStorageTabState.normalGift) {
				tempsprite = storageObj_sub1.GetComponent<UISprite>();
				tempsprite.spriteName = "button_06_3";
				tempsprite = storageObj_sub2.GetComponent<UISprite>();
				tempsprite.spriteName = "button_06_3_toggle";
				
				manager1_color.to = Color.white;
				manager1_color.duration = 0;
				manager1_color.ResetToBeginning();
				manager1_color.enabled = true;

				manager2_color.to = new Color(0.8f, 0.8f, 0.8f);
				manager2_color.duration = 0;
				manager2_color.ResetToBeginning();
				manager2_color.enabled = true;

				storageObj_subManager1.SetActive(true);
				storageObj_subManager2.SetActive(false);
				allRecvBtnForm.gameObject.SetActive(false);

				if(list_normal.Count < 1) {
					allRecvBtnForm.gameObject.SetActive(false);
				}
				else {
					allRecvBtnForm.gameObject.SetActive(false);
				}
			}
			else if(byTabNumber == (byte)MakeStageData.eStorageTabState.giftBox ) {
				tempsprite = storageObj_sub1.GetComponent<UISprite>();
				tempsprite.spriteName = "button_06_3_toggle";
				tempsprite = storageObj_sub2.GetComponent<UISprite>();
				tempsprite.spriteName = "button_06_3";
				
				manager2_color.to = Color.white;
				manager2_color.duration = 0;
				manager2_color.ResetToBeginning();
				manager2_color.enabled = true;
				
				manager1_color.to = new Color(0.8f, 0.8f, 0.8f);
				manager1_color.duration = 0;
				manager1_color.ResetToBeginning();
				manager1_color.enabled = true;

				storageObj_subManager1.SetActive(false);
				storageObj_subManager2.SetActive(true);

				if(list_gift.Count < 1) {
					allRecvBtnForm.gameObject.SetActive(false);
				}
				else {
					allRecvBtnForm.gameObject.SetActive(true);
				}
			}
			
			// Missing empty pictures are created on demand, then shown only when their list is
			// empty.
			if(list_normal.Count < 1 ) {
				if(dataNotExistsImageForm1 == null)
				{
					AddDataNotExistsImage(storageObj_subManager1.transform, 1);
				}
				dataNotExistsImageForm1.gameObject.SetActive(true);
			}
			else {
				if(dataNotExistsImageForm1 == null)
				{
					AddDataNotExistsImage(storageObj_subManager1.transform,1);
				}
				dataNotExistsImageForm1.gameObject.SetActive(false);
			}
			
			if(list_gift.Count < 1) {
				if(dataNotExistsImageForm2 == null)
				{
					AddDataNotExistsImage(storageObj_subManager2.transform,2);
				}
				dataNotExistsImageForm2.gameObject.SetActive(true);
			}
			else {
				if(dataNotExistsImageForm2 == null)
				{
					AddDataNotExistsImage(storageObj_subManager2.transform, 2);
				}
				dataNotExistsImageForm2.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Static helper that builds the empty-list picture under a tab's container: a character image,
	/// a darkened copy behind it as a shadow, and a message box. It stores the root in
	/// dataNotExistsImageForm1 for the normal tab, or dataNotExistsImageForm2 for any other tab
	/// number.
	/// </summary>
	static void AddDataNotExistsImage(Transform ManageForm, byte byTabNumber) {
		
		Transform emptyRoot = null;
		Transform emptyImage = null;
		Transform emptyShadow = null;
		Transform emptyLabelBack = null;
		Transform emptyLabel = null;
		UISprite tempsprite = null;
		TweenColor tpColor = null;
		

		UILabel tempabel = null;
		
		emptyRoot = new GameObject ("DataNotExistsManager").transform;
		emptyRoot.parent = ManageForm.transform;
		ManageScript.setLocalPositionXY (emptyRoot, 0.5f, -0.5f);
		ManageScript.setLocalScaleXY (emptyRoot, 1, 1);
		
		//add shadow image
		GameObject noneObj = new GameObject();
		// Plain GameObjects are positioned before parenting, then moved by setLocalPositionXY
		// after.
		emptyImage = noneObj.transform;
		emptyImage.localPosition = new Vector3(0, 0, 0);
		emptyImage.name = "DataNotExists";
		emptyImage.parent = emptyRoot.transform;
		UITexture tex = emptyImage.gameObject.AddComponent< UITexture > ();
		tex.mainTexture = AssetBundleManager.Instance.GetAssetBundle ("characterList/",  "c24") as Texture2D;
		tex.uvRect = new Rect (0f, 0f, 1f, 1f);
		tex.shader = Shader.Find("Unlit/Transparent Colored");
		tex.depth = 11;
		tex.pivot = UIWidget.Pivot.Center;
		ManageScript.setLocalPositionXY (emptyImage, 0.558f, -0.598f);
		ManageScript.setLocalScaleXY (emptyImage, 0.563f, 0.563f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);
		tex.SetDimensions(370, 439);
		
		
		// The shadow uses the same texture, offset slightly right and down, at depth 10 behind the
		// image's 11.
		noneObj = new GameObject();
		emptyShadow = noneObj.transform;
		emptyShadow.localPosition = new Vector3 (0, 0, -9.5f);
		emptyShadow.name = "DataNotExists shadow";
		emptyShadow.parent = emptyRoot.transform;
		tex = emptyShadow.gameObject.AddComponent< UITexture > ();
		tex.mainTexture = AssetBundleManager.Instance.GetAssetBundle ("characterList/",  "c24") as Texture2D;
		tex.uvRect = new Rect (0f, 0f, 1f, 1f);
		tex.shader = Shader.Find("Unlit/Transparent Colored");
		tex.depth = 10;
		tex.pivot = UIWidget.Pivot.Center;
		// from and to are equal and the duration is zero, so the shadow stays black at 70/255
		// alpha.
		tpColor = emptyShadow.gameObject.AddComponent<TweenColor>();
		tpColor.from = new Color(0f,0f,0f,70f/255f);
		tpColor.to = new Color(0f,0f,0f,70f/255f);
		tpColor.duration = 0;
		tpColor.enabled = true;
		ManageScript.setLocalPositionXY (emptyShadow, 0.569f, -0.603f);
		ManageScript.setLocalScaleXY (emptyShadow, 0.563f, 0.563f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);
		tex.SetDimensions(370, 439);
		
		//make item
		emptyLabelBack = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0, 0, -9.5f), Quaternion.identity);
		// Uses the scene's shared sprite and label prefabs instead of the instance prefabs,
		// because this method is static.
		emptyLabelBack.name = "DataNotExists LabelForm";
		emptyLabelBack.parent = emptyRoot.transform;
		emptyLabelBack.localPosition = new Vector3(0, 0, -9.5f);
		tempsprite = emptyLabelBack.gameObject.GetComponent<UISprite>();
		tempsprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		tempsprite.spriteName = string.Format("OUTLINE_BOX_04");
		tempsprite.type = UISprite.Type.Sliced;
		tempsprite.depth = 11;
		tempsprite.pivot = UIWidget.Pivot.Center;
		ManageScript.setLocalPositionXY(emptyLabelBack, 0.494f, -0.398f);
		ManageScript.setLocalScaleXY(emptyLabelBack, 0.391f, 0.157f);
		
		
		emptyLabel = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity);
		emptyLabel.name = string.Format("DataNotExists Label");
		emptyLabel.parent = emptyLabelBack;
		ManageScript.setLocalPositionXY(emptyLabel, emptyLabelBack, 0.5f, -0.5f);
		ManageScript.setLocalScaleXY(emptyLabel, emptyLabelBack, 1f, 1f);
		tempabel = emptyLabel.GetComponent<UILabel>();
		tempabel.SetAnchor(emptyLabelBack.gameObject);
		tempabel.depth = 13;
		
		// Message text differs per tab.
		if(byTabNumber == (byte)MakeStageData.eStorageTabState.normalGift) {
			ManageScript.setLabelfromTable(6356, tempabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6356].getString());
			dataNotExistsImageForm1 = emptyRoot;
		}
		else {
			ManageScript.setLabelfromTable(6357, tempabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6357].getString());
			dataNotExistsImageForm2 = emptyRoot;
		}
	}
	
	void OnOk() {
	}

	/// <summary>
	/// Callback after the receive-all summary box. It closes the box if given, marks the next
	/// gift-storage request as direct, and asks the server for the gift storage.
	/// </summary>
	public void OnAllRecvEnd(GameObject obj, UIButton btn) {
		if(null != obj) {
			MsgBox.Instance.Close(obj);
		}
		networkMain.Instance.net.isDirectSendGiftStorage = true;
		networkMain.Instance.net.SendUserGiftStorage();
	}

	/// <summary>
	/// Picks the first gift in list_gift that can be received now and sends a receive request for
	/// it. When none is left, it closes the IAP popup and reports how many gifts were received.
	/// </summary>
	public void OnGiftRecvNext()
	{
		long curTime = ManageScript.gettimeof64bit ();
		// PRESENT_EXPIRYDATE is read in minutes and converted to milliseconds: 1440 minutes gives
		// 86,400,000 ms.
		long expireTime = long.Parse(ManageScript.getDesignGameConfig ("PRESENT_EXPIRYDATE")) * 60 * 1000;

		// Reset so that -1 after the loop means no gift qualified.
		curIdx_giftRecv = -1;
		for (int i = 0; i < list_gift.Count; ++i) {
			MyStorage.stGiftStorage storage = list_gift [i];
			designData.stDesignItem stItem = ManageScript.MyInformation.design.getItemByRewardId (storage.itemId);
			if (stItem.m_tId == 0) {
				Debug.LogError ("OnGiftRecvNext() Failed - abnormal reward id " + storage.itemId);
				continue;
			}

			// Preview items and the INCREDIBLE_ITEM_ID item are always skipped; unknown rewards
			// are logged and skipped.
			if(stItem.m_byFunctionType == (byte)designData.eItemFunctionType.preview_Charactor
				|| stItem.m_byFunctionType == (byte)designData.eItemFunctionType.preview_Randommat
			   || stItem.m_byFunctionType == (byte)designData.eItemFunctionType.preview_Freemat
			   || stItem.m_tId == (byte)designData.eItemIdType.INCREDIBLE_ITEM_ID) {
				continue;
			}

			// Decoration gifts are skipped only while the inventory is full.
			if(stItem.m_byFunctionType == (byte)designData.eItemFunctionType.Decolation) {
				if(ManageScript.MyInformation.inventoryMax <= ManageScript.MyInformation.m_dicCharacter.Count) {
					continue;
				}
			}

			// A gift whose eventTime plus the expiry period lies before now is expired and
			// skipped.
			long eventTime = storage.eventTime;
			eventTime += expireTime;
			if(eventTime < curTime) {
				continue;
			}

			// The first qualifying gift in list order wins.
			curIdx_giftList = i;
			curIdx_giftRecv = storage.idx;
			break;
		}
		// End of the run: clears isGiftAllRecv. If any gifts were received it shows message 9427
		// with the count and calls OnAllRecvEnd on close; otherwise it shows 9428. The count is
		// then reset.
		if (curIdx_giftRecv == -1) {

			// end
			PopupManager.Instance.ClosePopup(PopupManager.POPUPTYPE.IAP, true);

				networkMain.Instance.net.isGiftAllRecv = false;
				if(0 < networkMain.Instance.net.giftAllRecvCount) MsgBox.Instance.Show (MsgBox.MSGBOXTYPE.MsgBox_1, 9427, string.Format(ManageScript.getLanguageString(9427), networkMain.Instance.net.giftAllRecvCount),	OnAllRecvEnd); 
				else MsgBox.Instance.Show (MsgBox.MSGBOXTYPE.MsgBox_1, 9428);
			networkMain.Instance.net.giftAllRecvCount = 0;
			return;
		}

		// Records the deletion indices the same way GiftStorageAction does, so DelInGiftList
		// removes the right row.
		deletedGiftStorageIdx = curIdx_giftList;
		deletedGiftStorageHeadIdx = scrollviewGift.Head.Index;

		MyDebug.Log ("OnGiftRecvNext() - " + curIdx_giftRecv);
		// Marks the request as part of a receive-all run before sending.
		networkMain.Instance.net.isGiftAllRecv = true;
		networkMain.Instance.net.SendGiftRecv (curIdx_giftRecv);
	}

	/// <summary>
	/// Receive-all button handler. It acts only on the gift tab and only while gift receiving is
	/// unlocked.
	/// </summary>
	public void OnAllRecv() {
		MyDebug.Log("OnAllRecv() " + byCurTab);

		if(ManageScript.MyInformation.isGiftRecvLock) {
			MyDebug.Log("OnAllRecv() Failed - isGiftRecvLock");
			return;
		}

		// Ensures the IAP popup is present, adding a PopupIAP component when it creates one,
		// before the run starts.
		if(byCurTab == (byte)MakeStageData.eStorageTabState.giftBox ) {
			GameObject popup = PopupManager.Instance.GetPopup ( PopupManager.POPUPTYPE.IAP );
				// show iap
				if(null == popup) {
					popup = PopupManager.Instance.Show ( PopupManager.POPUPTYPE.IAP, Define.POPUPANIMATION.Popup_None );
					if (null != popup) popup.AddComponent < PopupIAP > ();
				}
			// Clears the previous choice and the received counter, then starts the run with the
			// first eligible gift.
			curIdx_giftList = -1;
			curIdx_giftRecv = -1;
			networkMain.Instance.net.giftAllRecvCount = 0;
			OnGiftRecvNext ();
		}
	}

}
