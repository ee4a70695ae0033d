/*
 * Shows stacked modal message popups under an NGUI root that is created on first access of
 * Instance, and routes their button clicks. Show builds a wrapper holding a dimmed backdrop and a
 * collider, instantiates the popup prefab under it, and sets panel depths from the shared
 * _popupCount counter. It also attaches the open and close clips and wires every button to
 * OnBtnClick. _msgList keeps open popups in opening order, so its last entry is the top one, and
 * _delegateList maps each popup to its optional callback. OnBtnClick forwards a click to that
 * callback, or closes the popup when none was given. Close takes the popup out of the list, resets
 * the counter to the new top, then destroys it or animates it out.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class MsgBox : MonoBehaviour
{
	// constant.
	const int MSGBOX_DEPTH = 10000;

	// singleton.
	static MsgBox _instance = null;
	/// <summary>
	/// Builds the root lazily on first access: a child of FixedRoot with its own UIPanel at depth
	/// MSGBOX_DEPTH, plus this component. InitMsgBox then loads the backdrop atlas and the
	/// animation clips, so the first access also loads those assets, and later accesses reuse the
	/// same object.
	/// </summary>
	public static MsgBox Instance
	{
		get
		{
			if (_instance == null)
			{
				//// root 생성.
				GameObject root = FixedRoot.AddChild();
				root.name = "MsgBoxRoot";
				UIPanel panel = root.AddComponent<UIPanel>();
				panel.depth = MSGBOX_DEPTH;
				_instance = root.AddComponent<MsgBox>();

				_instance.InitMsgBox();
			}

			return _instance;
		}
	}

	/// <summary>
	/// Each value's name picks the prefab ("Prefab_" + name) and names the popup object ("Msg_" +
	/// name). CloseTopMsg chooses its button by those object names.
	/// </summary>
	public enum MSGBOXTYPE	// msgbox에서 arrenge 하기.
	{
		None = 0,
		MsgBox_1 = 1,
		MsgBox_2 = 2,
		Max = 3,
	}



	// delegate.
	public delegate void MsgBoxMessage(GameObject popupObj, UIButton btn);

	// member variable.
	UIAtlas _backGroundAtlas;
	/// <summary>
	/// Holds the clips for the first two POPUPANIMATION values, loaded by their enum names.
	/// SetupPopupAnimation adds them to every popup.
	/// </summary>
	AnimationClip[] _popupAnimationList;
	/// <summary>
	/// Maps each popup object to the callback passed to Show, which may be null. OnBtnClick treats
	/// a null or missing entry as "just close the popup".
	/// </summary>
	public Dictionary<GameObject, MsgBoxMessage> _delegateList = new Dictionary<GameObject, MsgBoxMessage>();
	/// <summary>
	/// Open popups in the order they were shown. The last entry is the top one: CloseTopMsg acts on
	/// it, and Close uses its depth to reset _popupCount.
	/// </summary>
	public List<GameObject> _msgList = new List<GameObject>();
	/// <summary>
	/// Offset above MSGBOX_DEPTH for the next popup's panels. Each Show adds 40 twice. Starting at
	/// 1, the first wrapper gets depth 10001 and its popup panel 10041, which leaves 81 for the
	/// next popup.
	/// </summary>
	public int _popupCount = 1;

	// object setup.
	void InitMsgBox()
	{
		_backGroundAtlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject)
			.GetComponent<UIAtlas>();
		LoadPopupAnimation();
	}

	void LoadPopupAnimation()
	{
		// load popup animation.
		_popupAnimationList = new AnimationClip[2];
		// Clip asset names come from casting 0 and 1 to POPUPANIMATION. The bundle must hold clips
		// with those enum names, because Show and Close later play them by the same names.
		for (int i = 0; i < 2; ++i)
		{
			_popupAnimationList[i] = AssetBundleManager.Instance.GetAssetBundle("popup/Animation/",
				((Define.POPUPANIMATION)i).ToString()) as AnimationClip;
		}
	}

	/// <summary>
	/// Opens the popup with an empty message, then ChangeLabelStyle fills the "Msg" label from
	/// languageID. The three overloads below do the same, adding a msg text for LanguageApply, a
	/// button callback, or both.
	/// </summary>
	public GameObject Show(MSGBOXTYPE popup, int languageID)
	{
		MyDebug.Log(string.Format("MsgBox.Show() - " + popup.ToString() + ", " + languageID));

		GameObject addChild = Show(popup, "", null, Define.POPUPANIMATION.Popup_Open);
		this.ChangeLabelStyle(addChild, languageID, null);
		
		return addChild;
	}

	public GameObject Show(MSGBOXTYPE popup, int languageID, string msg)
	{
		GameObject addChild = Show(popup, "", null, Define.POPUPANIMATION.Popup_Open);
		this.ChangeLabelStyle(addChild, languageID, msg);
		
		return addChild;
	}

	public GameObject Show(MSGBOXTYPE popup, int languageID, MsgBoxMessage callBack)
	{
		GameObject addChild = Show(popup, "", callBack, Define.POPUPANIMATION.Popup_Open);
		this.ChangeLabelStyle(addChild, languageID, null);
		
		return addChild;
	}

	public GameObject Show(MSGBOXTYPE popup, int languageID, string msg, MsgBoxMessage callBack)
	{
		GameObject addChild = Show(popup, "", callBack, Define.POPUPANIMATION.Popup_Open);
		this.ChangeLabelStyle(addChild, languageID, msg);
		
		return addChild;
	}

	public GameObject Show(MSGBOXTYPE popup, string msg,
		MsgBoxMessage callBack, Define.POPUPANIMATION openAnimation)
	{
		// load background atlas.
		GameObject addChild = NGUITools.AddChild(this.gameObject);
		addChild.name = "Popup_" + popup.ToString() + "_Parent";
		BoxCollider collider = addChild.AddComponent<BoxCollider>();
		// The collider is sized close to the backdrop sprite's 724x1284 area, so it spans the
		// dimmed region behind the popup.
		collider.size = new Vector3(720f, 1280f, 0f);
			
		// background.
		UISprite sprite = NGUITools.AddSprite(addChild, _backGroundAtlas, "game_box_4");
		sprite.gameObject.name = "BackgroundAlpha";
		sprite.width = 724;
		sprite.height = 1284;
		sprite.color = Color.black;
		sprite.depth = -10;
		sprite.alpha = 0.6f;

		UIPanel panel = addChild.AddComponent<UIPanel>();
		// The wrapper panel sits at MSGBOX_DEPTH plus the current counter, and its render queue
		// starts at that same number, so popups opened later draw over earlier ones.
		panel.depth = MSGBOX_DEPTH + _popupCount;
		panel.renderQueue = UIPanel.RenderQueue.StartAt;
		panel.startingRenderQueue = panel.depth;
		_popupCount += 40;

		// load popup prefab and setup popup panel.
		GameObject popupPrefab = AssetBundleManager.Instance.GetAssetBundle("popup/",
			"Prefab_" + popup.ToString()) as GameObject;
		GameObject popupObj = NGUITools.AddChild(addChild, popupPrefab);
		popupObj.name = "Msg_" + popup.ToString();

		panel = popupObj.GetComponent<UIPanel>();
		if (panel == null)
		{
			panel = popupObj.AddComponent<UIPanel>();
		}
		// The popup's own panel, added if the prefab lacks one, goes 40 above its wrapper. The
		// loop below makes every nested panel start its render queue at this depth too.
		panel.depth = MSGBOX_DEPTH + _popupCount;
		panel.renderQueue = UIPanel.RenderQueue.StartAt;
		panel.startingRenderQueue = panel.depth;

		foreach (UIPanel childPanel in panel.GetComponentsInChildren<UIPanel>())
		{
			childPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			childPanel.startingRenderQueue = panel.depth;
		}

		_popupCount += 40;
		PopupDepth popupDepth = popupObj.AddComponent<PopupDepth>();
		// Close subtracts this 80 from _popupCount, matching the two += 40 steps above.
		popupDepth.depth = 80;
		
		// The prefab needs a child named "Msg" with a UILabel. ChangeLabelStyle, isExistMsg and
		// Close(int) look up the same child.
		UILabel textLabel = popupObj.transform.Find("Msg").GetComponent<UILabel>();
		textLabel.text = msg;
		textLabel.MakePixelPerfect();

		// setup animation.
		SetupPopupAnimation(popupObj);

		// setup interaction.
		SetupInteraction(popupObj);

		// add dictionary delegate list.
		if (!_delegateList.ContainsKey(popupObj))
		{
			_delegateList.Add(popupObj, callBack);
		}

		_msgList.Add(popupObj);
		// Playing by enum name works only if SetupPopupAnimation added a clip carrying that name.
		popupObj.GetComponent<Animation>().Play(openAnimation.ToString());

		return popupObj;
	}

	/// <summary>
	/// Sets the language id and the optional text on the "Msg" child's LanguageApply, then calls
	/// Apply to update the label. isExistMsg and Close(int) later match popups by this _LanguageID.
	/// </summary>
	public void ChangeLabelStyle(GameObject popup, int languageID, string msg)
	{
		LanguageApply languageApply = popup.transform.Find("Msg").GetComponent<LanguageApply>();
		languageApply._LanguageID = languageID;
		languageApply._text = msg;
		languageApply.Apply();
	}

	/// <summary>
	/// True when any open popup's "Msg" child has a LanguageApply with this languageID. Popups
	/// lacking that child or component are skipped.
	/// </summary>
	public bool isExistMsg(int languageID)
	{
		if (_msgList.Count == 0)
		{
			return false;
		}

		foreach(GameObject obj in _msgList)
		{
			Transform msgObj = obj.transform.Find( "Msg" );
			if( null == msgObj ) { continue; }

			LanguageApply languageApply = msgObj.gameObject.GetComponent<LanguageApply>();
			if( null == languageApply ) { continue; }

			if(languageApply._LanguageID == languageID)
				return true;
		}

		return false;
	}

	//창별로 종류 다름 msgbox_1->예 msgbox2 -> 아니오
	public bool CloseTopMsg()
	{
		if (_msgList.Count == 0)
		{
			return false;
		}

		// Picks the top popup. Popups named Msg_MsgBox_1 or Msg_MsgBox_4 are answered with their
		// Yes button, all others with No, by running that button's first onClick delegate as a
		// click would. Returns false when the list is empty or the chosen button is not found.
		GameObject obj = _msgList[_msgList.Count - 1];

		Transform YesObj = null;
		Transform NoObj = null;

		UIButton btn = null;

		if (obj.name.Equals("Msg_MsgBox_1") ||
			 obj.name.Equals("Msg_MsgBox_4"))
		{
			YesObj = obj.transform.FindChild("Background").FindChild("Yes");
			if (YesObj != null)
			{
				btn = YesObj.GetComponent<UIButton>();
				btn.onClick[0].Execute();
				return true;
			}
		}
		else
		{
			NoObj = obj.transform.FindChild("Background").FindChild("No");
			if (NoObj != null)
			{
				btn = NoObj.GetComponent<UIButton>();
				btn.onClick[0].Execute();
				return true;
			}
		}

		return false;
	}

	public void Close(int languageID)
	{
		if (_msgList.Count == 0)
		{
			return;
		}

		// Closes only the first matching popup, in opening order.
		foreach(GameObject obj in _msgList)
		{
			Transform msgObj = obj.transform.Find( "Msg" );
			if( null == msgObj ) { continue; }

			LanguageApply languageApply = msgObj.gameObject.GetComponent<LanguageApply>();
			if( null == languageApply ) { continue; }

			if(languageApply._LanguageID == languageID)
			{
				Close(obj, false, Define.POPUPANIMATION.Popup_Close);
				// Returning right after Close matters: Close removes obj from _msgList, and
				// advancing this foreach after that change would throw.
				return;
			}
		}
	}

	public void Close(GameObject popup)
	{
		Close(popup, false, Define.POPUPANIMATION.Popup_Close);
	}

	public void Close(GameObject popup, Define.POPUPANIMATION closeAnimation)
	{
		Close(popup, false, closeAnimation);
	}

	public void Close(GameObject popup, bool isImmediately, Define.POPUPANIMATION closeAnimation)
	{
		PopupDepth popupDepth = popup.GetComponent<PopupDepth>();
		// Returns this popup's 80 to the depth counter. The counter is then matched to the box
		// left on top, so the next box never lands on an occupied depth.
		_popupCount -= popupDepth.depth;

		// Removal comes before the reset so that the last remaining entry is the new top. Example:
		// with popup panels at 10041 and 10121, closing the second leaves 10041, giving 10041 -
		// 10000 + 40 = 81, so the next wrapper gets 10081. With no popups left the counter returns
		// to 1.
		_msgList.Remove(popup);
		_popupCount = (_msgList.Count > 0)
			? _msgList[_msgList.Count - 1].GetComponent<UIPanel>().depth - MSGBOX_DEPTH + 40
			: 1;
		if(isImmediately)
		{
			// When the popup sits in its own wrapper, destroying the wrapper removes the backdrop
			// too. A popup parented directly to the MsgBox root is destroyed alone, so the root
			// survives.
			if(this.gameObject != popup.transform.parent.gameObject)
			{
				Destroy(popup.transform.parent.gameObject);
			}
			else
			{
				Destroy(popup);
			}
		}
		else
		{
			// Without isImmediately, the popup stays alive while AnimationSequence plays the close
			// clip. It is already out of _msgList, so OnBtnClick ignores clicks on it in the
			// meantime.
			AnimationSequence aniSeq = popup.AddComponent<AnimationSequence>();
			// autoDestroy를 이용한 destroy의 경우 root는 파괴하지 않도록 검사한다.
			if(this.gameObject != popup.transform.parent.gameObject)
			{
				aniSeq._isParentDestroy = true;
			}

			aniSeq.PlaySequence(closeAnimation.ToString());
		}
	}

	/// <summary>
	/// True while at least one popup is open.
	/// </summary>
	public bool CheckOpenBox()
	{
		if(_msgList.Count < 1)		
			return false;
		return true;
	}

	void SetupPopupAnimation(GameObject popupObj)
	{
		// Adds an Animation component when the prefab has none, then registers each loaded clip
		// under its own name, so Show and Close can play clips by POPUPANIMATION name.
		if(popupObj.GetComponent<Animation>() == null)
			popupObj.AddComponent<Animation>();

		string[] animationName = new string[2];
		for (int i = 0; i < animationName.Length; ++i)
		{
			animationName[i] = ((Define.POPUPANIMATION)i).ToString();
		}

		for (int i = 0; i < _popupAnimationList.Length; ++i)
		{
			popupObj.GetComponent<Animation>()
				.AddClip(_popupAnimationList[i], _popupAnimationList[i].name);
		}
	}

	void SetupInteraction(GameObject popupObj)
	{
		// The true argument includes inactive buttons, so buttons shown later still report clicks.
		// Each button gets an EventDelegate that calls OnBtnClick by name, with this popup and
		// that button as its two parameters.
		UIButton[] buttonList = popupObj.GetComponentsInChildren<UIButton>(true);
		foreach(UIButton btn in buttonList)
		{
			EventDelegate eventDelegate = new EventDelegate();
			eventDelegate.Set(this, "OnBtnClick");
			eventDelegate.parameters[0] = SolsaVan.WeldeLix.MakeParameter
				(popupObj, typeof(GameObject));
			eventDelegate.parameters[1] = SolsaVan.WeldeLix.MakeParameter
				(btn, typeof(UIButton));
			
			btn.onClick.Add(eventDelegate);
		}

		ManageScript.instance.PlaySoundEffect(eSoundName.interface___pop_up_01);
	}

	void OnBtnClick(GameObject obj, UIButton btn)
	{
		// Clicks on a popup no longer in _msgList, such as one playing its close animation, are
		// dropped.
		if(!_msgList.Contains(obj))
		{
			return;
		}

		if(_delegateList.ContainsKey(obj))
		{
			// A registered callback takes over completely, including closing the popup. Only when
			// there is no callback does the click close the popup directly.
			if(_delegateList[obj] != null)
			{
				_delegateList[obj](obj, btn);
			}
			else
			{
				Close(obj);
			}
		}
		else
		{
			Close(obj);
		}
	}
}
