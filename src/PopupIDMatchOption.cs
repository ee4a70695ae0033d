/*
 * Settings popup for ID matching. Three toggles choose the reject mode, and a scrolling list shows
 * the names in the player's quiesce list, each with a delete button. InitPopup loads the stored
 * rejectType into the toggles, fills the count and empty labels, and wires the recycling scroll
 * view that MakeList builds from the static list. refreshList copies quiesceList into that static
 * list and, when this popup is open, redraws the labels and rows. Update saves toggle changes as
 * they happen, and Plus opens either a name-input top popup or a limit notice.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupIDMatchOption : MonoBehaviour {
	/// <summary>
	/// These values are stored as a byte in ManageScript.instance.rejectType; getRejectType maps
	/// the toggles back to them.
	/// </summary>
	public enum IDMatch_RejectType : int
	{
		None,
		Friend,
		AllReject
	}

	/// <summary>
	/// The list is static so refreshList can rebuild it without a popup instance. SetListData and
	/// delQuiesceList index into it by row, so it must match the count last given to the scroll
	/// view.
	/// </summary>
	public static List<string> list = new List<string>();
	
	public UILabel labelRejectCount;
	
	UIToggle togAll;
	UIToggle togFriend;
	UIToggle togReciveReject;
	
	public UILabel labelEmptyReject;

	UIPanel panel;
	public UIDraggablePanel2 scrollview;

	Transform userListForm;

	UIGrid grid = null;

	void Awake() {
		PopupManager.Instance.SetPopupMessage(
			gameObject,
			new PopupManager.PopupMessage(PopupMessage)
			);
	}

	public void InitPopup() {
		Transform tf = null;
		Transform listScrollView = null;
		Transform menuPanel = null;

		togAll = transform.FindChild("Toggle").FindChild("ALL").GetComponent<UIToggle>();
		togFriend = transform.FindChild("Toggle").FindChild("Friend").GetComponent<UIToggle>();
		togReciveReject = transform.FindChild("Toggle").FindChild("ReciveReject").GetComponent<UIToggle>();
		// Any stored value other than Friend or AllReject, including None, selects the ALL toggle.
		switch ((IDMatch_RejectType)ManageScript.instance.rejectType)
		{
		case IDMatch_RejectType.Friend:
			togAll.value = false;
			togFriend.value = true;
			togReciveReject.value = false;
			break;
		case IDMatch_RejectType.AllReject:
			togAll.value = false;
			togFriend.value = false;
			togReciveReject.value = true;
			break;
		default:
			togAll.value = true;
			togFriend.value = false;
			togReciveReject.value = false;
			break;
		}

		labelRejectCount = transform.FindChild("RejectCount").GetComponent<UILabel>();

		// The label format receives the current number of names and the configured
		// IDMATCH_BANLIST_MAX string.
		ManageScript.setLabelfromTable(6676, labelRejectCount, string.Format(ManageScript.getLanguageString(6676), ManageInformation.instance.quiesceList.Count, ManageScript.getDesignGameConfig("IDMATCH_BANLIST_MAX")));

		labelEmptyReject = transform.FindChild("EmptyReject").GetComponent<UILabel>();

		if (ManageInformation.instance.quiesceList.Count == 0) 
		{
			labelEmptyReject.enabled = true;
		}
		else 
		{
			labelEmptyReject.enabled = false;
		}

		//토탈 스크롤 리스트 전체(부모-자식) 
		menuPanel = transform.FindChild("List");

		//스크롤뷰 , 패널 , 박스콜라이더
		listScrollView = menuPanel.FindChild("ScrollView");
		tf = listScrollView;

		panel = tf.GetComponent<UIPanel>();
		// The list panel is drawn one depth above the popup's own panel, so its rows render over
		// the popup.
		panel.depth = transform.GetComponent<UIPanel>().depth + 1;
		scrollview = tf.GetComponent<UIDraggablePanel2>();
		tf = listScrollView.FindChild("grid");

		grid = tf.GetComponent<UIGrid>();

		//스크롤뷰 아이템과 폼을 가져온다.

		listScrollView = menuPanel.FindChild("ScrollItem");

		userListForm = listScrollView;

		tf = listScrollView.FindChild("User NameLabel");

		tf = listScrollView.FindChild("Cancel");


		MakeList();     

	}
	
	/// <summary>
	/// Can be called without this popup open. The static list is always rebuilt, but the labels and
	/// rows update only when an IDMatchOption popup exists and carries this component.
	/// </summary>
	public static void refreshList(bool isInit = false) {
		list.Clear();
		
		// 유저 리스트 설정.
		foreach (string s in ManageScript.MyInformation.quiesceList) {
			list.Add(s);
		}

		GameObject popObj = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.IDMatchOption);
		if (null == popObj)
			return;

		PopupIDMatchOption popScript = popObj.GetComponent<PopupIDMatchOption>();
		if (null == popScript)
			return;

		ManageScript.setLabelfromTable(6676, popScript.labelRejectCount, string.Format(ManageScript.getLanguageString(6676), list.Count, ManageScript.getDesignGameConfig("IDMATCH_BANLIST_MAX")));

		if (list.Count == 0) 
		{
			popScript.labelEmptyReject.enabled = true;
		}
		else 
		{
			popScript.labelEmptyReject.enabled = false;
		}

		// Outside the initial build, updateList resizes the scroll view to the new count so that
		// added or removed names appear.
		if(null != PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.IDMatchOption) && !isInit)
			popScript.scrollview.updateList(list.Count);
	}

	#region 리스트

/// <summary>
/// Sets up the recycling scroll view. The ScrollItem form is the row template, and the cell size
/// comes from its BoxCollider. refreshList(true) then fills the data before Init creates rows for
/// list.Count entries.
/// </summary>
private void MakeList()
{
		//현재 앵커가 잡혀 있는 부분까지 스크롤이 가능하도록 한다.
		scrollview.panel.SetAnchor(scrollview.transform.parent. Find("scrollViewSize"));
		//복제할 아이콘을 셋팅한다.
		scrollview.TemplatePrefab = userListForm.gameObject;
		//그림이 복제되는 간격을 설정하기 위해 보더콜라이더 크기 값을 이용한다.
		BoxCollider bc = userListForm.gameObject.GetComponent<BoxCollider>();
		Vector3 size = bc.size;
		
		//그리드를 설정한다.
		scrollview.Grid = grid;

		//그리드 셀에 그림의 우너래 크기에 따라 간격을 지정해 준다.
		scrollview.Grid.cellHeight = size.y ;
		scrollview.Grid.cellWidth = size.x;
		//첫번째 셀 렌더링 여부를 지정한다.
			scrollview.mFirstPositionInit = true;

			// Passing true skips updateList, because Init has not run yet; the static list must be
			// filled before Init reads its Count.
			refreshList(true);

		// 한 화면에 렌더링 될 리스트의 경우 전체 갯수를 넘겨서 리스트에 일단 렌더링 시킨다.
		// 아래부터는 갑자기 스크롤바를 내리면 setListData로 와서 데이타를 셋팅 해 줘야 한다.
		scrollview.Init(list.Count, (UIListItem item, int index) => {
			// Called for each row as it comes into view, with that row's index into the static
			// list.
			SetListData(item.Target.transform, index);
		});
		
		//마지막으로 그리드 재정력을 한다.
		scrollview.Grid.Reposition();
}
#endregion
#region 리스트에 관계된 코딩들

	/// <summary>
	/// 각각의 폼에 기본 데이타 셋팅
	/// </summary>
	/// <param name="rankForm">Rank form.</param>
	/// <param name="index">Index.</param>
	public void SetListData(Transform rankForm, int index)
	{
		UILabel tempLb = null;

		string uName = list[index];

		tempLb = rankForm.FindChild("User NameLabel").GetComponent<UILabel>();
		
		ManageScript.setLabelfromTable(6677, tempLb, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6677].getString(), uName));
		
		ManageScript.MyInformation.setEventButton(rankForm.gameObject, "delQuiesceList", this);
		// The button is named after the row index so that delQuiesceList can parse it back. For
		// example, row 2 gets the name "2" and deletes list[2].
		rankForm.GetComponentInChildren<UIButton>().name = string.Format("" + index);
	}
	#endregion

	/// <summary>
	/// Friend takes precedence over ReciveReject; with neither on, None is returned, which is also
	/// the value that selects ALL.
	/// </summary>
	IDMatch_RejectType getRejectType()
	{
		IDMatch_RejectType rType;
		if (togFriend.value)
		{
			rType = IDMatch_RejectType.Friend;
		}
		else if (togReciveReject.value)
		{
			rType = IDMatch_RejectType.AllReject;
		}
		else
		{
			rType = IDMatch_RejectType.None;
		}
		return rType;
	}
	private void delQuiesceList(UIButton btn)
	{
		string uname = list[System.Convert.ToInt32(btn.name)];

		ManageScript.instance.OnUserNameDel(uname);
	}

	void Update()
	{
		// Runs every frame but saves option data only when the toggles differ from the stored
		// value, so each change is saved once.
		if (ManageScript.instance.rejectType != (byte)getRejectType())
		{
			ManageScript.instance.rejectType = (byte)getRejectType();
			ManageScript.MyInformation.SaveOptionData();
		}
	}

	/// <summary>
	/// Close and Cancel behave the same way: they save the toggle state, close this popup and
	/// reopen the ID match popup.
	/// </summary>
	public void PopupMessage(GameObject popupObj, UIButton btn) {
		if (btn.gameObject.name.Equals("Close"))
		{
			// 설정값 변경
			ManageScript.instance.rejectType = (byte)getRejectType();
			ManageScript.MyInformation.SaveOptionData();

			PopupManager.Instance.Close(gameObject);

			GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IDMatch);
			PopupIDMatch pop = popup.AddComponent<PopupIDMatch>();
			pop.InitPopup();
		}
		else if (btn.gameObject.name.Equals("Cancel"))
		{
			// 설정값 변경
			ManageScript.instance.rejectType = (byte)getRejectType();
			ManageScript.MyInformation.SaveOptionData();

			PopupManager.Instance.Close(gameObject);
			
			GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IDMatch);
			PopupIDMatch pop = popup.AddComponent<PopupIDMatch>();
			pop.InitPopup();
		}
		else if (btn.gameObject.name.Equals("Plus"))
		{
			// 셋팅 창 닫기
			PopupManager.Instance.Close(gameObject);

			// 등록 가능 갯수 초과시
			if (ManageInformation.instance.quiesceList.Count >= int.Parse(ManageScript.getDesignGameConfig("IDMATCH_BANLIST_MAX")))
			{
				// Reached when the quiesce count is at or above IDMATCH_BANLIST_MAX parsed as int;
				// for example, 10 names against a maximum of 10. Any existing top popup is
				// destroyed and replaced by a notice whose OK calls OnEmpty.
				if (null != ManageScript.instance.TopPopUpObject)
					Destroy(ManageScript.instance.TopPopUpObject);

				ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
				TopPopUpSimple topPopUpSimple = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
				
				topPopUpSimple.setMainString(6280);
				topPopUpSimple.setDescriptionString(6680);
				topPopUpSimple.setOkString(6001);
				
				topPopUpSimple.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
				topPopUpSimple.scriptToInvoke = ManageScript.instance;
				topPopUpSimple.OKmethodToInvoke = "OnEmpty";
				
				topPopUpSimple.showTopPopUp();
			}
			else
			{ // 문제 없음

				if (null != ManageScript.instance.TopPopUpObject)
					Destroy(ManageScript.instance.TopPopUpObject);
				
				// isDontDestroyTopPopUp is set before the input popup is created, and both its OK
				// and cancel call OnUserNameAdd on ManageScript.
				ManageScript.instance.isDontDestroyTopPopUp = true;
				
				ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
				TopPopUpSimple topPopUpSimple = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
				
				topPopUpSimple.setMainString(10011);
				topPopUpSimple.setDescriptionString(6664);
				topPopUpSimple.setQuitButton(true);
				
				topPopUpSimple.popupType = MakeTopPopUp.ePopUpType.popup_ok_input_username;
				topPopUpSimple.scriptToInvoke = ManageScript.instance;
				topPopUpSimple.OKmethodToInvoke = "OnUserNameAdd";
				topPopUpSimple.CancelmethodToInvoke = "OnUserNameAdd";
				
				topPopUpSimple.showTopPopUp();
			}
		}
	}
}
