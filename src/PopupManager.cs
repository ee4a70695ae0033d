using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton that owns every open popup. Each popup is keyed by its GameObject in _delegateList and
/// _closeList, and _popupList keeps them in the order they were opened.
/// </summary>
public class PopupManager : MonoBehaviour
{
	public enum POPUPTYPE
	{
		None = 0,
		Option,
		CharacterInfo,
		Enchant,        //	강화
		EnchantResult,  //	강화 결과
		LevelUp,		//	레벨업
		GachaBuy,		//	가챠 구매
		GachaList_New,
		GachaResult,
		WebView,
		InventoryFilter,
		DataTransfer,
		DataTransferInput,
		BirthDate,
		GradeInfo,
		RankingInfo,
		IDMatch,       // ID매치
		IDMatchOption,
		IDMatchRecive,
		IDMatchingWait,
		RankChange,
		PartyChange,
		Shop,
		Policy,
		Party,
		EventPvpReward,
		Matching,
		GateInfo,		// 지역 정보
		FriendMatch,
		IAP,
		ItemTutorial,
		DayEvent,

		Lock,
		Stop,

		Max,

	}

	//	팝업 터치 이벤트 함수
	public delegate void PopupMessage(GameObject popupObj, UIButton btn);

	//	팝업 리스트
	//	key	: POPUPTYPE
	//	value	: Popup Prefab GameObejct
	public Dictionary<POPUPTYPE, GameObject> _popupPrefabList = new Dictionary<POPUPTYPE, GameObject>();

	//	팝업 콜백함수 리스트
	//	key		: GameObject ( 팝업 )
	//	value	: popup callback function	( CallBack Function; 팝업 터치라든지 이벤트 핸들러 )
	public Dictionary<GameObject, PopupMessage> _delegateList = new Dictionary<GameObject, PopupMessage>();

	//	팝업과 함께 닫힐 팝업 리스트
	//	key		: GameObject ( 팝업 )
	//	value	: 함께 닫힐 팝업 리스트
	public Dictionary<GameObject, List<GameObject>> _closeList = new Dictionary<GameObject, List<GameObject>>();

	//	팝업 오브젝트 리스트
	public List<GameObject> _popupList = new List<GameObject>();

	/// <summary>
	/// Running depth offset for popup panels. Show and SetupInteraction add to it, and Close
	/// subtracts the matching PopupDepth.depth, so it returns to 1 once everything is closed.
	/// </summary>
	public int _popupCount = 1;	//	팝업 카운트( 절대 값을 늘려서 ; 인벤토리 팝업 끄고 - 은하단 팝업; 할 경우 팝업 깊이로 인해 은하단 팝업이 가려초 수가 있다. 이를 방지하기 위한 것이다. )

	private	UIAtlas		_backGroundAtlas;					// 팝업에서 배경에 사용하는 아틀라스
	private AnimationClip[]			_popupAnimationList;	// 팝업 에니메이션 리스트

	private GameObject	_fadeEffectPrefab;					// Fade 효과

	static PopupManager _instance = null;

	public static PopupManager Instance
	{
		get
		{
			if (null == _instance)
			{
				// Built on first access, so the first caller pays for loading the atlas, the fade
				// prefab, the clips and every popup prefab.
				GameObject go = FixedRoot.AddChild();
				go.name = "PopupRoot";
				// Popups are placed at (360, -640) under this root, which cancels this offset and
				// centres them.
				go.transform.localPosition = new Vector3(-360, 640, 0);
				
				UIPanel panel = go.AddComponent<UIPanel>();
				panel.depth = 5000;

				_instance = go.AddComponent<PopupManager>();

				_instance.InitPopup();


			}

			return _instance;
		}
	}

	private void InitPopup()
	{
		//	사용할 에셋번들을 미리 로딩한다.
		_backGroundAtlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();

		_fadeEffectPrefab = AssetBundleManager.Instance.GetAssetBundle("popup/", "Prefab_Popup_Fade_Effect") as GameObject;


		PreLoadPopupAnimation();

		//	팝업을 에셋번들에서 미리 로딩한다.
		PreLoadPopup();


	}

	/// <summary>
	/// 팝업을 미리 로딩하는 메서드
	/// </summary>
	private void PreLoadPopup()
	{
		GameObject popupPreLoad = NGUITools.AddChild(gameObject);
		popupPreLoad.name = "PopupPreLoad";
		popupPreLoad.transform.localPosition = new Vector3(1000, 0, 0);


		GameObject tempPopup = null;
		// Relies on POPUPTYPE being contiguous between None and Max. A member placed after Max is
		// never loaded.
		for(POPUPTYPE popup = POPUPTYPE.None; popup < POPUPTYPE.Max; popup++)
		{
			if( popup == POPUPTYPE.None)
				continue;

			// The asset name comes from the enum member name, so renaming a member changes which
			// prefab is loaded. Missing prefabs are only logged.
			tempPopup = AssetBundleManager.Instance.GetAssetBundle("popup/", "Prefab_Popup_" + popup.ToString()) as GameObject;
			if (null == tempPopup)
			{
				MyDebug.Log(popup);
				continue;
			}

			//	팝업 리스트에 추가한다.
			_popupPrefabList.Add(popup, tempPopup);

			// Each prefab is instantiated once off screen and the holder is destroyed right away.
			NGUITools.AddChild(popupPreLoad, tempPopup);

		}

		Destroy(popupPreLoad);

	}

	/// <summary>
	/// 팝업 에니메이션 목록을 미리 로딩하는 메서드
	/// </summary>
	private void PreLoadPopupAnimation()
	{
		_popupAnimationList = new AnimationClip[(int)Define.POPUPANIMATION.Max];

		for(int index = 0; index < (int)Define.POPUPANIMATION.Max; index++)
		{
			// Clips are looked up by POPUPANIMATION names and later played by the same names, so
			// clip names must match the enum.
			_popupAnimationList[index] = AssetBundleManager.Instance.GetAssetBundle("popup/Animation/", ((Define.POPUPANIMATION)index).ToString()) as AnimationClip;
		}

	}

	#region Show Popup
	/// <summary>
	/// 팝업을 띄운다.
	/// </summary>
	/// <param name="popup"></param>
	/// <returns></returns>
	public GameObject Show(POPUPTYPE popup)
	{
		return Show(popup, null, Define.POPUPANIMATION.Popup_Open, true);
	}
	/// <summary>
	/// 팝업을 연다. ( popup animation )
	/// </summary>
	/// <param name="popup"></param>
	/// <param name="openAnimation"></param>
	/// <returns></returns>
	public GameObject Show(POPUPTYPE popup, Define.POPUPANIMATION openAnimation)
	{
		return Show(popup, null, openAnimation, true);
	}
	/// <summary>
	/// 팝업을 연다. ( popup callback )
	/// </summary>
	/// <param name="popup"></param>
	/// <param name="callBack"></param>
	/// <returns></returns>
	public GameObject Show(POPUPTYPE popup, PopupMessage callBack)
	{
		return Show(popup, callBack, Define.POPUPANIMATION.Popup_Open, true);
	}
	/// <summary>
	/// 팝업을 연다.
	/// </summary>
	/// <param name="popup"></param>
	/// <param name="callBack"></param>
	/// <param name="openAnimation"></param>
	/// <param name="isLock"></param>
	/// <returns></returns>
	public GameObject Show(POPUPTYPE popup, PopupMessage callBack, Define.POPUPANIMATION openAnimation, bool isLock = true)
	{
		GameObject popupParent = null;
		UIPanel popupPanel = null;
		if (isLock)
		{
			///	팝업 생성을 위한 부모 생성
			popupParent = NGUITools.AddChild(gameObject);
			popupParent.name = "Popup_" + popup.ToString() + "_Parent";

			// Covers the full 720x1280 area, so touches cannot reach anything under a locked
			// popup.
			BoxCollider tempCollider = popupParent.AddComponent<BoxCollider>();
			tempCollider.center = new Vector3(360, -640, 0);
			tempCollider.size = new Vector3(720, 1280, 0);

			///	팝업 배경 생성
			UISprite backgroundSprite = NGUITools.AddSprite(popupParent, _backGroundAtlas, "game_box_4");
			// The backdrop reaches 4 units past the collider's left and top edges.
			backgroundSprite.transform.localPosition = new Vector3(358, -638, 0);
			backgroundSprite.gameObject.name = "BackgroundAlpha";
			backgroundSprite.width = 724;
			backgroundSprite.height = 1284;
			backgroundSprite.depth = -10;
			backgroundSprite.color = Color.black;
			// Lock keeps the touch-blocking collider but shows no dimming.
			backgroundSprite.alpha = POPUPTYPE.Lock == popup ? 0 : 0.6f;

			// 팝업 패널 설정
			popupPanel = popupParent.GetComponent<UIPanel>();
			if (null == popupPanel)
			{
				popupPanel = popupParent.AddComponent<UIPanel>();
			}
			popupPanel.depth = 5000 + _popupCount;
			popupPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			popupPanel.startingRenderQueue = popupPanel.depth;

			// 40 is reserved per panel. Locked popups take two slots (parent and popup), so
			// PopupDepth.depth is 80 for them.
			_popupCount += 5 * 8;
		}
		else
		{
			popupParent = gameObject;
		}

		///	팝업 prefab 호출
		GameObject popupPrefab = GetPopupPrefab(popup);

		///	팝업 생성
		GameObject popupObj = NGUITools.AddChild(popupParent, popupPrefab);
		popupObj.name = popup.ToString();
		popupObj.transform.localPosition = new Vector3(360, -640, 0);

		// 팝업 패널 설정
		popupPanel = popupObj.GetComponent<UIPanel>();
		if (null == popupPanel)
		{
			popupPanel = popupObj.AddComponent<UIPanel>();
		}
		popupPanel.depth = 5000 + _popupCount;
		popupPanel.renderQueue = UIPanel.RenderQueue.StartAt;
		popupPanel.startingRenderQueue = popupPanel.depth;

		_popupCount += 5 * 8;


		///	팝업을 닫을 때 이전 팝업의 패널 깊이를 정리하는 참조자
		PopupDepth tempPopupDepth = popupObj.AddComponent<PopupDepth>();

		// 팝업에 속한 Panel 리스트를 얻어온다.
		UIPanel[] popupPanelList = popupPanel.GetComponentsInChildren<UIPanel>(true);
		// 팝업에 속한 Panel 깊이를 설정한다. ( 0; popup parent panel )
		foreach (UIPanel childPopupPanel in popupPanelList)
		{
			childPopupPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			// Child panels share the popup's starting render queue instead of getting their own.
			childPopupPanel.startingRenderQueue = popupPanel.depth;
		}

		// This must be set before SetupInteraction, which adds 20 per scroll view. For example,
		// with _popupCount at 1, a locked popup with one scroll view gets parent 5001, popup 5041
		// and scroll 5081 (scroll bars 5082). The count reaches 101 and PopupDepth is 100, so
		// Close restores 1.
		tempPopupDepth.depth = isLock ? 80 : 40;



		///	에니메이션 셋업
		SetupPopupAnimation(popupObj);

		///	팝업 UIButton Interaction 설정
		SetupInteraction(popupObj);

		///	popup 콜백 함수 딜리게이트 설정
		if (false == _delegateList.ContainsKey(popupObj))
		{
			_delegateList.Add(popupObj, callBack);
		}

		///	팝업 Close List
		List<GameObject> closelist = new List<GameObject>();
		// Every popup gets a close list here so that AddClosePopup can attach to it.
		_closeList.Add(popupObj, closelist);

		///	팝업 리스트에 추가
		_popupList.Add(popupObj);

		///	팝업 오픈 에니메이션 설정
		if (Define.POPUPANIMATION.Popup_None != openAnimation)
		{
			if (Define.POPUPANIMATION.Popup_Fade == openAnimation)
			{
				GameObject fadeEffectObj = NGUITools.AddChild(gameObject, _fadeEffectPrefab);
				fadeEffectObj.name = "FadeEffect";
				fadeEffectObj.transform.localPosition = new Vector3(360, -640, 0);

				popupPanel = fadeEffectObj.GetComponent<UIPanel>();
				// Sits above every popup panel as long as 5000 + _popupCount stays below 10000.
				popupPanel.depth = 10000;
				popupPanel.renderQueue = UIPanel.RenderQueue.StartAt;
				popupPanel.startingRenderQueue = popupPanel.depth;

				PopupFade popupFade = fadeEffectObj.AddComponent<PopupFade>();
				popupFade.FadeOpen(popupObj);
			}
			else
			{
				// The Animation component needs a clip with this exact name, which
				// SetupPopupAnimation adds.
				popupObj.GetComponent<Animation>().Play(openAnimation.ToString());
			}
		}


		// These result popups skip the generic pop-up sound.
		if (POPUPTYPE.GachaResult != popup && POPUPTYPE.EnchantResult != popup && POPUPTYPE.LevelUp != popup)
		{
			ManageScript.instance.PlaySoundEffect (eSoundName.interface___pop_up_01);
		}


		return popupObj;
	}
	#endregion
	#region GetPopup
	/// <summary>
	/// 이름이 일치하는 팝업을 가져온다.
	/// </summary>
	/// <param name="popup"></param>
	/// <returns>등록된 팝업 오브젝트 반환; 없을 시 null</returns>
	public GameObject GetPopup(POPUPTYPE popup)
	{
		// Matches on the GameObject name that Show set to the enum name. When the same type is
		// open twice, whichever entry the dictionary yields first is returned.
		foreach (KeyValuePair<GameObject, PopupMessage> kvp in _delegateList)
		{
			MyDebug.Log(kvp.Key.name);
			MyDebug.Log(popup.ToString());

			if (kvp.Key.name.Equals(popup.ToString()))
			{
				return kvp.Key;
			}
		}

		return null;
	}
	#endregion

	#region Close Popup
	/// <summary>
	/// 팝업을 닫는 메서드
	/// </summary>
	/// <param name="popup"></param>
	public bool ClosePopup(POPUPTYPE popup)
	{
		GameObject obj = GetPopup(popup);
		if (null != obj)
		{
			Close(obj, false, Define.POPUPANIMATION.Popup_Close);
			return true;
		}

		return false;
	}
	/// <summary>
	/// 팝업을 닫는 메서드
	/// </summary>
	/// <param name="popup"></param>
	/// <param name="isImmediately"></param>
	public void ClosePopup(POPUPTYPE popup, bool isImmediately)
	{
		GameObject obj = GetPopup(popup);
		if (null != obj)
		{
			Close(obj, isImmediately, Define.POPUPANIMATION.Popup_Close);
		}

	}
	/// <summary>
	/// 팝업을 닫는 메서드
	/// </summary>
	/// <param name="popup"></param>
	/// <param name="isImmediately"></param>
	/// <param name="closeAnimation"></param>
	public void ClosePopup(POPUPTYPE popup, bool isImmediately, Define.POPUPANIMATION closeAnimation)
	{
		GameObject obj = GetPopup(popup);
		if (null != obj)
		{
			Close(obj, isImmediately, closeAnimation);
		}

	}
	/// <summary>
	/// 가장 상위 팝업을 닫는다.
	/// </summary>
	/// <returns></returns>
	public bool CloseTopPopup()
	{
		if (_popupList.Count == 0)
		{
			return false;
		}

		// The last entry is the most recently opened popup.
		GameObject popup = _popupList[_popupList.Count - 1];

		UIButton closeBtn = null;
		Transform tempTrans = popup.transform.FindChild("Close");
		if (null != tempTrans)
		{
			closeBtn = tempTrans.GetComponent<UIButton>();
			// Runs the first onClick handler. If the prefab had none, that handler is the
			// OnBtnClick delegate added by SetupInteraction, so the callback sees the Close or
			// Back button.
			closeBtn.onClick[0].Execute();

			return true;
		}

		tempTrans = popup.transform.FindChild("Back");
		if (null != tempTrans)
		{
			closeBtn = tempTrans.GetComponent<UIButton>();
			closeBtn.onClick[0].Execute();

			return true;
		}

		return false;
	}

	/// <summary>
	/// 팝업이 닫힐 떄 동시에 닫히게 하는 함수
	/// </summary>
	/// <param name="popup">부모</param>
	/// <param name="addPopup">부속</param>
	public void AddClosePopup(GameObject popup, GameObject addPopup)
	{
		List<GameObject> list;

		// Ignored when the parent popup was not opened through Show or is already closed.
		if (_closeList.TryGetValue(popup, out list))
		{
			list.Add(addPopup);
		}
	}

	/// <summary>
	/// 팝업 메시지 ( 함수 ) 셋업
	/// </summary>
	/// <param name="popup"></param>
	/// <param name="callBack"></param>
	public void SetPopupMessage(GameObject popup, PopupMessage callBack)
	{
		if (true == _delegateList.ContainsKey(popup))
		{
			_delegateList.Remove(popup);
		}

		// Replaces any callback given to Show, including null.
		_delegateList.Add(popup, callBack);
	}

	/// <summary>
	/// 팝업을 닫는 메서드
	/// </summary>
	/// <param name="popup"></param>
	public void Close(GameObject popup)
	{
		if (null == popup)
		{
			return;
		}
		Close(popup, false, Define.POPUPANIMATION.Popup_Close);
		// This overload plays the button sound, which is why the OnBtnClick fallback uses it.
		ManageScript.instance.PlaySoundEffect (eSoundName.interface___button_01);
	}

	/// <summary>
	/// 팝업을 닫는 메서드
	/// </summary>
	/// <param name="popup"></param>
	/// <param name="isImmediately"></param>
	public void Close(GameObject popup, bool isImmediately)
	{
		if (null == popup)
		{
			return;
		}
		
		Close(popup, isImmediately, Define.POPUPANIMATION.Popup_Close);
	}

	/// <summary>
	/// 팝업을 닫는 메서드
	/// </summary>
	/// <param name="popup"></param>
	/// <param name="closeAnimation"></param>
	public void Close(GameObject popup, Define.POPUPANIMATION closeAnimation)
	{
		if (null == popup)
		{
			return;
		}

		if (Define.POPUPANIMATION.Popup_None == closeAnimation)
		{
			// With no close clip to play, the popup is removed at once.
			Close(popup, true, closeAnimation);
		}
		else
		{
			Close(popup, false, closeAnimation);
		}
	}

	/// <summary>
	/// 팝업을 닫는 메서드
	/// </summary>
	/// <param name="popup"></param>
	/// <param name="isImmediately"></param>
	/// <param name="closeAnimation"></param>
	public void Close(GameObject popup, bool isImmediately, Define.POPUPANIMATION closeAnimation)
	{
		if (null == popup)
		{
			return;
		}

		List<GameObject> closelist;
		if (true == _closeList.TryGetValue(popup, out closelist))
		{
			if (0 < closelist.Count)
			{
				foreach (GameObject obj in closelist)
				{
					// Attached popups are always removed immediately, before the parent's own
					// bookkeeping.
					Close(obj, true);
				}
			}
		}

		PopupDepth tempPopupDepth = popup.GetComponent<PopupDepth>();

		// The popup must come from Show, since PopupDepth is read without a check.
		_popupCount -= tempPopupDepth.depth;

		///	팝업 delegate (리스트) 제거
		if (_delegateList.ContainsKey(popup))
		{
			_delegateList.Remove(popup);
		}

		///	팝업 리스트 제거
		_popupList.Remove(popup);

		if (isImmediately)
		{
			// A locked popup's parent carries the backdrop and collider, so the whole parent is
			// destroyed.
			if (gameObject != popup.transform.parent.gameObject)
			{
				DestroyImmediate(popup.transform.parent.gameObject, true);
			}
			else
			{
				DestroyImmediate(popup, true);
			}
		}
		else
		{
			// Removes particle systems under the whole manager, not only under this popup.
			ImmediatelyDestroyEffect();

			if (gameObject != popup.transform.parent.gameObject)
			{
				// Fades the backdrop from full alpha, not from its shown 0.6.
				TweenAlpha tweenAlpha = popup.transform.parent.FindChild("BackgroundAlpha").gameObject.AddComponent<TweenAlpha>();
				tweenAlpha.from = 1;
				tweenAlpha.to = 0;
				tweenAlpha.method = UITweener.Method.EaseOut;
				tweenAlpha.duration = 0.2f;
				tweenAlpha.PlayForward();
			}

			AnimationSequence animationSequence = popup.AddComponent<AnimationSequence>();
			if (gameObject != popup.transform.parent.gameObject)
			{
				// Tells the sequence to remove the locked parent as well once the clip ends.
				animationSequence._isParentDestroy = true;
			}
			
			animationSequence.PlaySequence(closeAnimation.ToString());
		}

	}

	/// <summary>
	/// 팝업을 에니메이션 페이드 효과와 함께 닫는 메서드
	/// </summary>
	/// <param name="popup"></param>
	/// <param name="callBack"></param>
	public void CloseFade(GameObject popup, EventDelegate.Callback callBack = null)
	{
		GameObject fadeEffectObj = NGUITools.AddChild(gameObject, _fadeEffectPrefab);
		fadeEffectObj.name = "FadeEffect";
		fadeEffectObj.transform.localPosition = new Vector3(360, -640, 0);

		UIPanel popupPanel = fadeEffectObj.GetComponent<UIPanel>();
		popupPanel.depth = 10000;
		popupPanel.renderQueue = UIPanel.RenderQueue.StartAt;
		popupPanel.startingRenderQueue = popupPanel.depth;

		PopupFade popupFade = fadeEffectObj.AddComponent<PopupFade>();
		popupFade.FadeClose(popup, callBack);
	}
	#endregion


	/// <summary>
	/// 팝업이 열려있는지 확인
	/// </summary>
	/// <returns></returns>
	public bool CheckOpenPopup()
	{
		// Every popup opened by Show has an entry until it is closed, even when its callback is
		// null.
		if (1 <= _delegateList.Count)
		{
			return true;
		}

		return false;
	}
	/// <summary>
	/// 팝업 Prefab 가져오는 함수
	/// </summary>
	/// <param name="popup"></param>
	/// <returns></returns>
	private GameObject GetPopupPrefab(POPUPTYPE popup)
	{
		GameObject popupPrefab = null;
		if (false == _popupPrefabList.TryGetValue(popup, out popupPrefab))
		{
			return null;
		}

		return popupPrefab;
	}

	/// <summary>
	/// 팝업 에니메이션 셋업 함수
	/// </summary>
	/// <param name="popupObj"></param>
	private void SetupPopupAnimation(GameObject popupObj)
	{
		if (null == popupObj.GetComponent<Animation>())
		{
			popupObj.AddComponent<Animation>();
		}

		string[] animationList = new string[(int)Define.POPUPANIMATION.Max];
		for (int index = 0; index < animationList.Length; index++)
		{
			animationList[index] = ((Define.POPUPANIMATION)index).ToString();
		}

		for (int index = 0; index < _popupAnimationList.Length; index++)
		{
			// Every preloaded clip is attached to each popup so that any open or close animation
			// can be played on it.
			popupObj.GetComponent<Animation>().AddClip(_popupAnimationList[index], _popupAnimationList[index].name);
		}

	}

	/// <summary>
	/// 팝업 Interaction 셋업
	/// </summary>
	/// <param name="popupObj"></param>
	private void SetupInteraction(GameObject popupObj)
	{
		UIButton[] btnList = popupObj.GetComponentsInChildren<UIButton>(true);
		EventDelegate eventDelegate;
		foreach (UIButton btn in btnList)
		{
			eventDelegate = new EventDelegate();
			// Bound by method name, so renaming OnBtnClick breaks every popup button. Parameters 0
			// and 1 map to obj and btn.
			eventDelegate.Set(this, "OnBtnClick");
			eventDelegate.parameters[0] = SolsaVan.WeldeLix.MakeParameter(popupObj, typeof(GameObject));
			eventDelegate.parameters[1] = SolsaVan.WeldeLix.MakeParameter(btn, typeof(UIButton));

			btn.onClick.Add(eventDelegate);
		}

		UIPanel scrollPanel = null;
		UIScrollView[] scrollList = popupObj.GetComponentsInChildren<UIScrollView>(true);
		foreach (UIScrollView scroll in scrollList)
		{
			scrollPanel = scroll.panel;
			// Scroll panels are stacked above the popup panel, with their scroll bars one step
			// higher.
			scrollPanel.depth = 5000 + _popupCount;
			scrollPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			scrollPanel.startingRenderQueue = scroll.panel.depth;

			if (null != scroll.horizontalScrollBar)
			{
				scrollPanel = scroll.horizontalScrollBar.GetComponent<UIPanel>();
				if (null != scrollPanel)
				{
					scrollPanel.depth = scroll.panel.depth + 1;
					scrollPanel.renderQueue = UIPanel.RenderQueue.StartAt;
					scrollPanel.startingRenderQueue = scroll.panel.depth + 1;
				}
			}

			if (null != scroll.verticalScrollBar)
			{
				scrollPanel = scroll.verticalScrollBar.GetComponent<UIPanel>();
				if (null != scrollPanel)
				{
					scrollPanel.depth = scroll.panel.depth + 1;
					scrollPanel.renderQueue = UIPanel.RenderQueue.StartAt;
					scrollPanel.startingRenderQueue = scroll.panel.depth + 1;
				}
			}

			_popupCount += 5 * 4;
		}

		if (0 < scrollList.Length)
		{
			PopupDepth tempPopupDepth = popupObj.GetComponent<PopupDepth>();
			// Keeps the amount Close subtracts equal to the 20 added per scroll view.
			tempPopupDepth.depth = tempPopupDepth.depth + (scrollList.Length) * 20;
		}
	}

	/// <summary>
	/// 팝업 터치 이벤트; 팝업 내용 미구현 시 닫기 처리함.
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="btn"></param>
	private void OnBtnClick(GameObject obj, UIButton btn)
	{
		if (_delegateList.ContainsKey(obj))
		{
			if (null != _delegateList[obj])
			{
				_delegateList[obj](obj, btn);
			}
			else
			{
				// A popup with no callback closes on any button press.
				Close(obj);
			}
		}
		else if (_popupList.Contains(obj))
		{
			Close(obj);
		}
	}

	/// <summary>
	/// 파티클 잔상 없애기 (타임 스케일 1f || 0.5f 일 때 파티클 잔상이 남음 )
	/// </summary>
	private void ImmediatelyDestroyEffect()
	{
		ParticleSystem[] particleList = gameObject.GetComponentsInChildren<ParticleSystem>();

		foreach(ParticleSystem particle in particleList)
		{
			Destroy(particle);
		}
	}

}
