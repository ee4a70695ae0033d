/*
 * Builds and refreshes an NGUI reward popup for single, multi and tower results. Each mode has its
 * own group of widgets inside a shared frame, together with a shared reward row and a pair of
 * buttons. initialize must run first to supply the prefabs. PopUp then calls the builders in a
 * fixed order, starting with makeCommon, which creates the frame that the later builders parent
 * into. Each builder checks one static GameObject: if it is still null, the group is created (only
 * when showing); otherwise the existing widgets get new text, sprites and visibility from the
 * fields filled by setSingleReward or setMultiReward. The buttons and close icon call back by
 * method name into OnButton1, OnButton2 and OnQuit, which change the scene.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour that owns the popup's reward values and layout code. Its widgets are kept in
/// static fields, so every instance of the class shares them instead of holding its own.
/// </summary>
public class MakePopUpRewardVictory : MonoBehaviour
{
	/// <summary>
	/// Popup mode set by PopUp. The builders compare it against single, multi and tower. Any other
	/// value, such as none, takes each method's final else branch: in makeInfo that shows the item
	/// row, and in makeButton and the button handlers it gets the same handling as multi.
	/// </summary>
	public enum ePopUpType
	{
		none = 0,
		single,
		multi,
		tower,
		popUpSize,
	};

	/// <summary>
	/// Set by initialize. PopUp does nothing while it is false, since every builder clones the
	/// prefabs stored alongside it.
	/// </summary>
	bool bInitializeFlag = false;
	/// <summary>
	/// Label prefab cloned for every text widget. The code expects each clone to carry UILabel,
	/// UIAnchor and UIStretch components, and reads them with GetComponent without null checks.
	/// </summary>
	Transform prefabNUGILabelObject;
	/// <summary>
	/// Widget prefab cloned for the main frame, its dimmed back, the close button and every picture
	/// frame. The code reads UISprite, UIAnchor and UIStretch from each clone and adds any other
	/// components it needs.
	/// </summary>
	Transform prefabNGUIObject;

	/// <summary>
	/// Root of the whole popup. Because it is static, once built it is reused by later PopUp calls
	/// on any instance. The null test goes through UnityEngine.Object equality, so after the
	/// GameObject is destroyed, for example by a scene change, it compares equal to null and
	/// makeCommon builds a new one.
	/// </summary>
	static GameObject popupObj = null;

	/// <summary>
	/// Info group: sub1 is the character background, sub2 the title outline, sub3 and sub4 the two
	/// reward rows, and sub5 and sub6 their icons. makeInfo tests only sub1, so all six are
	/// expected to be created together in one call.
	/// </summary>
	static GameObject popupObj_sub1 = null;
	static GameObject popupObj_sub2 = null;
	static GameObject popupObj_sub3 = null;
	static GameObject popupObj_sub4 = null;
	static GameObject popupObj_sub5 = null;
	static GameObject popupObj_sub6 = null;
	/// <summary>
	/// sub7 is the left button and sub8 the right one. makeButton decides between building and
	/// refreshing by testing sub7 alone.
	/// </summary>
	static GameObject popupObj_sub7 = null;
	static GameObject popupObj_sub8 = null;
	/// <summary>
	/// sub10 to sub16 belong to makeMulti: the score label, my rank picture, my arrow and my frame,
	/// then the other player's picture, arrow and frame. sub10 alone decides whether the group
	/// exists.
	/// </summary>
	static GameObject popupObj_sub10 = null;
	static GameObject popupObj_sub11 = null;
	static GameObject popupObj_sub12 = null;
	static GameObject popupObj_sub13 = null;
	static GameObject popupObj_sub14 = null;
	static GameObject popupObj_sub15 = null;
	static GameObject popupObj_sub16 = null;
	/// <summary>
	/// sub30 to sub34 belong to makeSingle: the star, the score, the badge toggled by isKillNew,
	/// and the current-kill and max-kill labels.
	/// </summary>
	static GameObject popupObj_sub30 = null;
	static GameObject popupObj_sub31 = null;
	static GameObject popupObj_sub32 = null;
	static GameObject popupObj_sub33 = null;
	static GameObject popupObj_sub34 = null;
	/// <summary>
	/// sub40 to sub44 belong to makeTower: the score, the time, the floor row, the owner picture
	/// and the owner frame.
	/// </summary>
	static GameObject popupObj_sub40 = null;
	static GameObject popupObj_sub41 = null;
	static GameObject popupObj_sub42 = null;
	static GameObject popupObj_sub43 = null;
	static GameObject popupObj_sub44 = null;

	/// <summary>
	/// Rewritten on every PopUp call before any builder runs. The button handlers read it later to
	/// choose the scene, so it always holds the mode of the most recent PopUp call.
	/// </summary>
	ePopUpType popUpType = ePopUpType.single;
	/// <summary>
	/// Parent transform for every sub-widget. It is assigned only inside makeCommon when the root
	/// is created, so the other builders need that call to have happened on this instance before
	/// they create anything.
	/// </summary>
	Transform mainform;

	// reward Type Single,Multi
	int getItemID = 0;
	int getItemValue = 0;
	bool isKillNew = false;
	/// <summary>
	/// These defaults are what the labels show if PopUp runs before setSingleReward or
	/// setMultiReward has filled the fields. getScore is shared by the single, multi and tower
	/// score labels.
	/// </summary>
	int getGold = 123;
	int getLP = 456;
	int getScore = 999999999;
	int myRank = 1;
	string myName = string.Empty;
	int otherRank = 2;
	string otherName = string.Empty;
	public short stageinTable;
	/// <summary>
	/// A star count from 1 to 5 selects reward_star_01 to reward_star_05 in makeSingle. Any other
	/// value leaves the star sprite as it was, but it is still passed to the star effect.
	/// </summary>
	int getStar = 1;
	int curKill = 123;
	int maxKill = 456;

	// reward Type Tower
	float playTime = 15000.0f;
	/// <summary>
	/// Tower values read by makeTower. playTime is treated as milliseconds there, so the default
	/// 15000 becomes 0 minutes and 15 seconds.
	/// </summary>
	int floor = 234;
	string ownerName = "try";
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	/// <summary>
	/// Stores the two prefabs and marks the component ready. It must be called before PopUp;
	/// otherwise PopUp returns without building anything.
	/// </summary>
	public void initialize(Transform ParentObj, Transform PrefabNGUIObj, Transform PrefabNGUILabelObj)
	{
		prefabNGUIObject = PrefabNGUIObj;
		bInitializeFlag = true;
		prefabNUGILabelObject = PrefabNGUILabelObj;
	}

	/// <summary>
	/// Entry point. bShow true builds any group that does not exist yet. bShow false never creates
	/// widgets, but groups that already exist are still refreshed for eType, and makeCommon leaves
	/// an existing root's active state unchanged.
	/// </summary>
	public void PopUp(bool bShow, ePopUpType eType)
	{
		if (bInitializeFlag == false) return;

		// Set before the builders run, because each of them branches on popUpType.
		popUpType = eType;

		// makeCommon must come first, because it assigns mainform, which every later builder
		// passes to AddSubFrames as the parent.
		makeCommon(bShow);
		makeInfo(bShow);
		makeButton(bShow);
		makeMulti(bShow);
		makeSingle(bShow);
		makeTower(bShow);
	}

	/// <summary>
	/// Creates the popup root on the first visible call. Later visible calls only reactivate the
	/// existing root.
	/// </summary>
	void makeCommon(bool bShow)
	{
		// Already built: show it again when asked, and return in either case so the frame and
		// close button are never created twice.
		if (null != popupObj)
		{
			if (bShow == true)
			{
				popupObj.SetActive(true);
			}
			return;
		}

		if (bShow == true)
		{
			///// PopUp Window BackGround
			object[] mainFrameInfo = new object[] { string.Empty, null, string.Empty, 0, string.Empty, new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f), string.Empty, new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f) };
			// Slot layout shared by AddMainFrame and AddSubFrames: 0 object name, 1 atlas, 2
			// sprite name, 3 language-table key, 4 preformatted text, 5 anchor offset, 6 stretch
			// size, 7 method name for InvokeUI, 8 label offset, 9 label size.
			mainFrameInfo[0] = "RewardVictoryPopUp";
			// The atlas is taken from the GameObject that AssetBundleManager returns for this
			// bundle path and asset name. The cast and GetComponent assume that asset is loaded
			// and carries a UIAtlas.
			mainFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			mainFrameInfo[2] = "pop_main_2";
			// Slot 4 stays empty, so AddMainFrame calls setLabelfromTable with only this key for
			// the title label.
			mainFrameInfo[3] = 6065;
			mainFrameInfo[4] = string.Empty;
			// UIAnchor and UIStretch read these values as fractions of the anchored area. With the
			// top-left side, the frame starts 0.117 across and 0.140 down (y is negative
			// downwards) and stretches to 0.764 by 0.691.
			mainFrameInfo[5] = new Vector2(0.117f, -0.140f);
			mainFrameInfo[6] = new Vector2(0.764f, 0.691f);
			mainform = AddMainFrame(ref mainFrameInfo);
			// Storing the root in the static field is what sends later makeCommon calls down the
			// reactivate-only path.
			popupObj = mainform.gameObject;

			// The close button is built once, together with the frame, and calls OnQuit.
			AddQuitButton(mainform);
		}
	}

	/// <summary>
	/// Stores the multi reward values. Nothing on screen changes until the next PopUp call, because
	/// the builders read these fields at that point. The item fields keep their old values, which
	/// makeInfo does not read in multi mode.
	/// </summary>
	public void setMultiReward(int _getGold, int _getLP, int _getScore, int _myRank, string _myName, int _otherRank, string _otherName)
	{
		getGold = _getGold;
		getLP = _getLP;
		getScore = _getScore;
		myRank = _myRank;
		myName = _myName;
		otherRank = _otherRank;
		otherName = _otherName;
	}

	/// <summary>
	/// Stores the single reward values for the next PopUp call. getLP, the ranks and the names keep
	/// their previous values, and only the multi widgets read those.
	/// </summary>
	public void setSingleReward(int _getGold, int _getItemID, int _getItemValue, int _getStar, int _getScore, int _curKill, int _maxKill, bool _isKillNew)
	{
		this.getGold = _getGold;
		getItemID = _getItemID;
		getItemValue = _getItemValue;
		getStar = _getStar;
		getScore = _getScore;
		curKill = _curKill;
		maxKill = _maxKill;
		isKillNew = _isKillNew;
	}
	
	/// <summary>
	/// Fills the two reward rows under the frame. When the group exists, it only refreshes them.
	/// Otherwise it builds all six widgets and then runs the same refresh, so the first display
	/// already reflects the current mode and values.
	/// </summary>
	void makeInfo(bool bShow)
	{
		UILabel ulabel = null;
		UISprite uSprite = null;

		// A non-null sub1 is taken to mean that all six info widgets exist, because they are only
		// created together in the branch below.
		if (null != popupObj_sub1)
		{
			MyDebug.Log("MakePopUpRewardVitory.makeInfo 1");

			// Picks the first UILabel under sub3, which is the row label. AddSubFrames parents it
			// before it adds the second bonus label.
			ulabel = popupObj_sub3.GetComponentInChildren<UILabel>();
			uSprite = popupObj_sub5.GetComponentInChildren<UISprite>();

			// The first row shows only for a positive getGold. For 0 or a negative value, the text
			// is blanked and the icon hidden, while the row frame itself stays visible.
			if (getGold > 0)
			{
				ManageScript.setLabelfromTable(6226, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6226].getString(), getGold));
				uSprite.spriteName = "gold_icon";

				popupObj_sub5.SetActive(true);
			}
			else
			{
				ulabel.text = string.Empty;
				popupObj_sub5.SetActive(false);
			}

			ulabel = popupObj_sub4.GetComponentInChildren<UILabel>();
			uSprite = popupObj_sub6.GetComponentInChildren<UISprite>();

			// Multi mode shows the ladder value with an explicit sign: getLP -30 passes "-" and
			// 30, while getLP 0 or 40 passes "+" and the value.
			if (popUpType == ePopUpType.multi)
			{
				ManageScript.setLabelfromTable(6227, ulabel, string.Format(
					ManageScript.MyInformation.design.m_dicDesignLanguage[6227].getString(), (getLP < 0 ? "-" : "+"), Mathf.Abs(getLP)));
				uSprite.spriteName = "ladder_point_icon";

				popupObj_sub6.SetActive(true);
			}
			else
			{
				//Item
				if(0 < getItemID && 0 < getItemValue)
				{
					// The item row needs both a positive item ID and a positive amount. If either
					// is 0 or less, the text is blanked and the icon hidden.
					int tableNum = 0;

					// IDs 1 to 22 each map to a sprite and a language key, and IDs 3, 4 and 5
					// share ap_icon but use different keys. Any other positive ID takes the
					// default, which reuses key 6227 from the multi row.
					switch (getItemID)
					{
					case 1:
						uSprite.spriteName = "gold_icon";
						tableNum = 6226;
						break;
					case 2:
						uSprite.spriteName = "medal_icon";
						tableNum = 6283;
						break;
					case 3:
						uSprite.spriteName = "ap_icon";
						tableNum = 6284;
						break;
					case 4:
						uSprite.spriteName = "ap_icon";
						tableNum = 6285;
						break;
					case 5:
						uSprite.spriteName = "ap_icon";
						tableNum = 6286;
						break;
					case 6:
						uSprite.spriteName = "potion_1_icon";
						tableNum = 6287;
						break;
					case 7:
						uSprite.spriteName = "vision_icon";
						tableNum = 6288;
						break;
					case 8:
						uSprite.spriteName = "bomb_1";
						tableNum = 6289;
						break;
					case 9:
						uSprite.spriteName = "fever_icon";
						tableNum = 6290;
						break;
					case 10:
						uSprite.spriteName = "line_break_icon";
						tableNum = 6291;
						break;
					case 11:
						uSprite.spriteName = "boost_icon";
						tableNum = 6292;
						break;
					case 12:
						uSprite.spriteName = "cha_gatcha_1";
						tableNum = 6293;
						break;
					case 13:
						uSprite.spriteName = "cha_gatcha_2";
						tableNum = 6294;
						break;
					case 14:
						uSprite.spriteName = "cha_gatcha_3";
						tableNum = 6295;
						break;
					case 15:
						uSprite.spriteName = "cha_gatcha_4";
						tableNum = 6296;
						break;
					case 16:
						uSprite.spriteName = "random_box_1";
						tableNum = 6297;
						break;
					case 17:
						uSprite.spriteName = "random_box_2";
						tableNum = 6298;
						break;
					case 18:
						uSprite.spriteName = "random_box_3";
						tableNum = 6299;
						break;
					case 19:
						uSprite.spriteName = "random_box_4";
						tableNum = 6300;
						break;
					case 20:
						uSprite.spriteName = "random_box_5";
						tableNum = 6301;
						break;
					case 21:
						uSprite.spriteName = "random_box_6";
						tableNum = 6302;
						break;
					case 22:
						uSprite.spriteName = "random_box_7";
						tableNum = 6303;
						break;
					default:
						uSprite.spriteName = "friend_katalk_icon";
						tableNum = 6227;
						break;
					}

					// The template receives "+" and the amount, so getItemValue 5 is passed as "+"
					// and 5 into the template for tableNum.
					ManageScript.setLabelfromTable(tableNum, ulabel, string.Format(
						ManageScript.MyInformation.design.m_dicDesignLanguage[tableNum].getString(), "+", getItemValue));

					popupObj_sub6.SetActive(true);
				}
				else
				{
					// Hide case: the text is blanked and the icon hidden, the same as for the
					// first row.
					ulabel.text = string.Empty;
					popupObj_sub6.SetActive(false);
				}
			}
		}
		else
		{
			// No widgets exist yet, so a hide request leaves nothing to do and nothing is created.
			if (!bShow)
			{
				MyDebug.Log("MakePopUpRewardVitory.makeInfo 2");
				return;
			}

			MyDebug.Log("MakePopUpRewardVitory.makeInfo 3");

			object[] subFrameInfo = new object[] { string.Empty, null, string.Empty, 0, string.Empty, new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f), string.Empty, new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f) };

			//// Victory BackGround Picture
			subFrameInfo[0] = "win bg";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("characterList_renewal/", "prefab_character-c")).GetComponent<UIAtlas>();
			// Slot 2 becomes "c" followed by the character ID found for the current slot, so ID 12
			// gives "c12". AddSubFrames only tests slots 1 and 2 to decide whether a frame object
			// is created.
			subFrameInfo[2] = string.Format("c{0}", ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1));
			subFrameInfo[3] = 0;
			subFrameInfo[4] = string.Empty;
			subFrameInfo[5] = new Vector2(0.338f, -0.457f);
			subFrameInfo[6] = new Vector2(0.669f, 0.446f);
			// Flags: no invoke, no label, and a center pivot. isLabelCenter has no effect here
			// because no label is created.
			AddSubFrames(mainform, ref popupObj_sub1, ref subFrameInfo, 0, false, false, true, false, false, false, true, false);

			//// Reward Title Picture
			subFrameInfo[0] = "outline";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "outline_02";
			subFrameInfo[3] = 0;
			subFrameInfo[4] = string.Empty;
			subFrameInfo[5] = new Vector2(0.202f, -0.686f);
			subFrameInfo[6] = new Vector2(0.592f, 0.006f);
			AddSubFrames(mainform, ref popupObj_sub2, ref subFrameInfo, 0, false, false, false, false, false, false, true, false);

			//// Bonus Gold Label
			subFrameInfo[0] = "bonus 1";
			// Because the name begins with "bonus 1", AddSubFrames adds a second right-aligned
			// label with key 6329; "bonus 2" below gets key 6330.
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "outline_03_3";
			subFrameInfo[3] = 6226;
			subFrameInfo[4] = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6226].getString(), getGold);
			subFrameInfo[5] = new Vector2(0.202f, -0.721f);
			subFrameInfo[6] = new Vector2(0.598f, 0.025f);
			// The array is reused from call to call, so slots 7 to 9 are set explicitly here. The
			// two calls above still carried the initial empty values in those slots.
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(0.0f, -0.0f);
			subFrameInfo[9] = new Vector2(1, 1);
			AddSubFrames(mainform, ref popupObj_sub3, ref subFrameInfo, 0, false, true, false, false, false, false, true, false);

			//// Bonus LadderPoint Label
			subFrameInfo[0] = "bonus 2";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "outline_03_3";
			subFrameInfo[3] = 6227;
			// Same sign handling as the refresh: the minus or plus sign is passed separately and
			// the absolute value follows it.
			subFrameInfo[4] = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6227].getString(), (getLP < 0 ? "-" : "+"), Mathf.Abs(getLP));
			subFrameInfo[5] = new Vector2(0.202f, -0.772f);
			subFrameInfo[6] = new Vector2(0.598f, 0.025f);
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(0.0f, -0.0f);
			subFrameInfo[9] = new Vector2(1, 1);
			AddSubFrames(mainform, ref popupObj_sub4, ref subFrameInfo, 0, false, true, false, false, false, false, true, false);

			//// Bonus Gold Picture
			subFrameInfo[0] = "bonus 1 icon";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "gold_icon";
			subFrameInfo[3] = 0;
			subFrameInfo[4] = string.Empty;
			subFrameInfo[5] = new Vector2(0.253f, -0.722f);
			// The height comes from ManageScript.getRelativeSize applied to the width fraction
			// 0.103, not from a fixed fraction.
			subFrameInfo[6] = new Vector2(0.103f, ManageScript.getRelativeSize(0.103f));
			AddSubFrames(mainform, ref popupObj_sub5, ref subFrameInfo, 0, false, false, true, false, false, false, true, false);

			//// Bonus LadderPoint Picture
			subFrameInfo[0] = "bonus 2 icon";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "ladder_point_icon";
			subFrameInfo[3] = 0;
			subFrameInfo[4] = string.Empty;
			subFrameInfo[5] = new Vector2(0.253f, -0.773f);
			subFrameInfo[6] = new Vector2(0.103f, ManageScript.getRelativeSize(0.103f));
			AddSubFrames(mainform, ref popupObj_sub6, ref subFrameInfo, 0, false, false, true, false, false, false, true, false);

			// The refresh repeats the existing-widget branch, because the text passed at build
			// time neither hides rows nor picks item icons.
			ulabel = popupObj_sub3.GetComponentInChildren<UILabel>();
			uSprite = popupObj_sub5.GetComponentInChildren<UISprite>();

			if (getGold > 0)
			{
				ManageScript.setLabelfromTable(6226, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6226].getString(), getGold));
				uSprite.spriteName = "gold_icon";

				popupObj_sub5.SetActive(true);
			}
			else
			{
				ulabel.text = string.Empty;
				popupObj_sub5.SetActive(false);
			}

			ulabel = popupObj_sub4.GetComponentInChildren<UILabel>();
			uSprite = popupObj_sub6.GetComponentInChildren<UISprite>();

			if (popUpType == ePopUpType.multi)
			{
				ManageScript.setLabelfromTable(6227, ulabel, string.Format(
					ManageScript.MyInformation.design.m_dicDesignLanguage[6227].getString(), (getLP < 0 ? "-" : "+"), Mathf.Abs(getLP)));
				uSprite.spriteName = "ladder_point_icon";

				popupObj_sub6.SetActive(true);
			}
			else
			{
				//Item
				if(0 < getItemID && 0 < getItemValue)
				{
					int tableNum = 0;

					switch (getItemID)
					{
					case 1:
						uSprite.spriteName = "gold_icon";
						tableNum = 6226;
						break;
					case 2:
						uSprite.spriteName = "medal_icon";
						tableNum = 6283;
						break;
					case 3:
						uSprite.spriteName = "ap_icon";
						tableNum = 6284;
						break;
					case 4:
						uSprite.spriteName = "ap_icon";
						tableNum = 6285;
						break;
					case 5:
						uSprite.spriteName = "ap_icon";
						tableNum = 6286;
						break;
					case 6:
						uSprite.spriteName = "potion_1_icon";
						tableNum = 6287;
						break;
					case 7:
						uSprite.spriteName = "vision_icon";
						tableNum = 6288;
						break;
					case 8:
						uSprite.spriteName = "bomb_1";
						tableNum = 6289;
						break;
					case 9:
						uSprite.spriteName = "fever_icon";
						tableNum = 6290;
						break;
					case 10:
						uSprite.spriteName = "line_break_icon";
						tableNum = 6291;
						break;
					case 11:
						uSprite.spriteName = "boost_icon";
						tableNum = 6292;
						break;
					case 12:
						uSprite.spriteName = "cha_gatcha_1";
						tableNum = 6293;
						break;
					case 13:
						uSprite.spriteName = "cha_gatcha_2";
						tableNum = 6294;
						break;
					case 14:
						uSprite.spriteName = "cha_gatcha_3";
						tableNum = 6295;
						break;
					case 15:
						uSprite.spriteName = "cha_gatcha_4";
						tableNum = 6296;
						break;
					case 16:
						uSprite.spriteName = "random_box_1";
						tableNum = 6297;
						break;
					case 17:
						uSprite.spriteName = "random_box_2";
						tableNum = 6298;
						break;
					case 18:
						uSprite.spriteName = "random_box_3";
						tableNum = 6299;
						break;
					case 19:
						uSprite.spriteName = "random_box_4";
						tableNum = 6300;
						break;
					case 20:
						uSprite.spriteName = "random_box_5";
						tableNum = 6301;
						break;
					case 21:
						uSprite.spriteName = "random_box_6";
						tableNum = 6302;
						break;
					case 22:
						uSprite.spriteName = "random_box_7";
						tableNum = 6303;
						break;
					default:
						uSprite.spriteName = "friend_katalk_icon";
						tableNum = 6227;
						break;
					}

					ManageScript.setLabelfromTable(tableNum, ulabel, string.Format(
						ManageScript.MyInformation.design.m_dicDesignLanguage[tableNum].getString(), "+", getItemValue));

					popupObj_sub6.SetActive(true);
				}
				else
				{
					ulabel.text = string.Empty;
					popupObj_sub6.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the two bottom buttons once and sets their labels by mode on every call. The left
	/// button calls OnButton1 and the right calls OnButton2 through InvokeUI.
	/// </summary>
	void makeButton(bool bShow)
	{
		if (null != popupObj_sub7)
		{
			UILabel ulabel;

			////Set Left Button Label
			if (popUpType == ePopUpType.single)
			{
				// Single uses right key 6053 and left key 6075; tower uses right 6228 and left
				// 6198; every other mode uses right 6053 and left 6052. A button whose label is
				// not found is skipped.
				ulabel = popupObj_sub8.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6053, ulabel);
				}
				
				ulabel = popupObj_sub7.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6075, ulabel);
				}
			}
			else if (popUpType == ePopUpType.tower)
			{
				ulabel = popupObj_sub8.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6228, ulabel);
				}
				
				ulabel = popupObj_sub7.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6198, ulabel);
				}
			}
			else
			{
				ulabel = popupObj_sub8.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6053, ulabel);
				}

				ulabel = popupObj_sub7.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6052, ulabel);
				}
			}
		}
		else
		{
			// Nothing exists yet and the popup is being hidden, so no buttons are created.
			if (!bShow)
				return;

			object[] subFrameInfo = new object[] { string.Empty, null, string.Empty, 0, string.Empty, new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f), string.Empty, new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f) };

			/// Button BackGround 좌측
			subFrameInfo[0] = "Left Button";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "button_01";
			// These keys are only the build-time text; the mode switch below overwrites both
			// labels.
			subFrameInfo[3] = 6075;
			subFrameInfo[4] = string.Empty;
			subFrameInfo[5] = new Vector2(0.303f, -0.895f);
			subFrameInfo[6] = new Vector2(0.359f, 0.073f);
			// InvokeUI looks up this method name on this component, so renaming OnButton1 without
			// updating the string breaks the button.
			subFrameInfo[7] = "OnButton1";
			subFrameInfo[8] = new Vector2(0.0f, -0.0f);
			subFrameInfo[9] = new Vector2(1, 1);
			// isInvoke together with isCenter also adds a TweenScale, which AddSubFrames hands to
			// InvokeUI as its press-scale tween. isLabel adds the button caption.
			AddSubFrames(mainform, ref popupObj_sub7, ref subFrameInfo, 0, true, true, true, false, false, false, true, false);

			/// Button BackGround 우측
			subFrameInfo[0] = "Right Button";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "button_02";
			subFrameInfo[3] = 6208;
			subFrameInfo[4] = string.Empty;
			subFrameInfo[5] = new Vector2(0.692f, -0.895f);
			subFrameInfo[6] = new Vector2(0.359f, 0.073f);
			subFrameInfo[7] = "OnButton2";
			subFrameInfo[8] = new Vector2(0.0f, -0.0f);
			subFrameInfo[9] = new Vector2(1, 1);
			AddSubFrames(mainform, ref popupObj_sub8, ref subFrameInfo, 0, true, true, true, false, false, true, true, false);

			UILabel ulabel;

			if (popUpType == ePopUpType.single)
			{
				ulabel = popupObj_sub8.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6053, ulabel);
				}
				
				ulabel = popupObj_sub7.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6075, ulabel);
				}
			}
			else if (popUpType == ePopUpType.tower)
			{
				ulabel = popupObj_sub8.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6228, ulabel);
				}
				
				ulabel = popupObj_sub7.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6198, ulabel);
				}
			}
			else
			{
				ulabel = popupObj_sub8.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6053, ulabel);
				}
				
				ulabel = popupObj_sub7.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6052, ulabel);
				}
			}
		}
	}

	/// <summary>
	/// Builds or refreshes the multi result: the score, the player's rank, picture and name, and
	/// the opponent's when a name is set. In any other mode, all seven widgets are hidden.
	/// </summary>
	void makeMulti(bool bShow)
	{
		UILabel ulabel = null;
		UIAnchor uAnchor = null;
		UIStretch uStretch = null;
		UISprite uSprite = null;

		if (null != popupObj_sub10)
		{
			if (popUpType == ePopUpType.multi)
			{
				ulabel = popupObj_sub10.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					// Each label is refilled from its language template with the stored value; a
					// label that is not found is skipped.
					ManageScript.setLabelfromTable(6267, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6267].getString(), getScore));
				}

				ulabel = popupObj_sub11.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6272, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6272].getString(), myRank));
				}

				ulabel = popupObj_sub13.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6274, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6274].getString(), myName));
				}

				ulabel = popupObj_sub14.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6273, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6273].getString(), otherRank));
				}

				ulabel = popupObj_sub16.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					// A null opponent name is passed as an empty string, so the template still
					// receives an argument.
					ManageScript.setLabelfromTable(6274, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6274].getString(),
						(otherName != null ? otherName : string.Empty)));
				}

				popupObj_sub10.SetActive(true);
				popupObj_sub11.SetActive(true);
				popupObj_sub12.SetActive(true);
				popupObj_sub13.SetActive(true);

				// With no opponent name, the layout switches to a solo version. My picture and
				// frame move to (0.578, -0.551), the arrow becomes arrow_03 at (0.797, -0.551)
				// sized 0.075 by 0.017, and the opponent's three widgets are hidden.
				if (otherName == null || otherName.Equals(string.Empty) == true)
				{
					// my rank picture
					uSprite = popupObj_sub11.GetComponentInChildren<UISprite>();
					// The sprite is searched on sub11 and its children, and the UIAnchor on that
					// same object is the one that gets moved.
					uAnchor = uSprite.gameObject.GetComponent<UIAnchor>();
					uAnchor.relativeOffset = new Vector2(0.578f, -0.551f);

					// arrow
					uSprite = popupObj_sub12.GetComponentInChildren<UISprite>();
					uSprite.spriteName = "arrow_03";
					uAnchor = uSprite.gameObject.GetComponent<UIAnchor>();
					uAnchor.relativeOffset = new Vector2(0.797f, -0.551f);
					uStretch = uAnchor.gameObject.GetComponent<UIStretch>();
					uStretch.relativeSize = new Vector2(0.075f, 0.017f);

					// my rank picture frame
					uSprite = popupObj_sub13.GetComponentInChildren<UISprite>();
					uAnchor = uSprite.gameObject.GetComponent<UIAnchor>();
					uAnchor.relativeOffset = new Vector2(0.578f, -0.551f);

					popupObj_sub14.SetActive(false);
					popupObj_sub15.SetActive(false);
					popupObj_sub16.SetActive(false);
				}
				else
				{
					// my rank picture
					uSprite = popupObj_sub11.GetComponentInChildren<UISprite>();
					// With an opponent, positions and the arrow return to the values used at build
					// time: (0.581, -0.483), and arrow_01 at (0.756, -0.476) sized 0.056 by 0.042.
					// This makes switching between the two layouts reversible.
					uAnchor = uSprite.gameObject.GetComponent<UIAnchor>();
					uAnchor.relativeOffset = new Vector2(0.581f, -0.483f);

					// arrow
					uSprite = popupObj_sub12.GetComponentInChildren<UISprite>();
					uSprite.spriteName = "arrow_01";
					uAnchor = uSprite.gameObject.GetComponent<UIAnchor>();
					uAnchor.relativeOffset = new Vector2(0.756f, -0.476f);
					uStretch = uAnchor.gameObject.GetComponent<UIStretch>();
					uStretch.relativeSize = new Vector2(0.056f, 0.042f);

					// my rank picture frame
					uSprite = popupObj_sub13.GetComponentInChildren<UISprite>();
					uAnchor = uSprite.gameObject.GetComponent<UIAnchor>();
					uAnchor.relativeOffset = new Vector2(0.581f, -0.483f);

					popupObj_sub14.SetActive(true);
					popupObj_sub15.SetActive(true);
					popupObj_sub16.SetActive(true);
				}
			}
			else
			{
				popupObj_sub10.SetActive(false);
				popupObj_sub11.SetActive(false);
				popupObj_sub12.SetActive(false);
				popupObj_sub13.SetActive(false);
				popupObj_sub14.SetActive(false);
				popupObj_sub15.SetActive(false);
				popupObj_sub16.SetActive(false);
			}
		}
		else
		{
			if (!bShow)
				return;

			object[] subFrameInfo = new object[] { string.Empty, null, string.Empty, 0, string.Empty, new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f), string.Empty, new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f) };

			// Score Info
			subFrameInfo[0] = "Score Multi";
			// A null atlas means AddSubFrames creates no frame. The label is then parented
			// straight to mainform, anchored top-left at the slot 8 offset (0.6, -0.2), and
			// becomes the stored object.
			subFrameInfo[1] = null;
			subFrameInfo[2] = string.Empty;
			subFrameInfo[3] = 6267;
			subFrameInfo[4] = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6267].getString(), getScore);
			subFrameInfo[5] = new Vector2(0.0f, -0.0f);
			subFrameInfo[6] = new Vector2(1, 1);
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(0.6f, -0.2f);
			subFrameInfo[9] = new Vector2(1, 1);
			AddSubFrames(mainform, ref popupObj_sub10, ref subFrameInfo, 0, false, true, false, false, false, false, false, false);

			// My Rank Picture
			subFrameInfo[0] = "My Rank Picture";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "me_katalk_icon";
			subFrameInfo[3] = 6272;
			subFrameInfo[4] = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6272].getString(), myRank);
			subFrameInfo[5] = new Vector2(0.581f, -0.483f);
			subFrameInfo[6] = new Vector2(0.107f, ManageScript.getRelativeSize(0.107f));
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(1.1f, -0.0f);
			subFrameInfo[9] = new Vector2(2, 1);
			AddSubFrames(mainform, ref popupObj_sub11, ref subFrameInfo, 0, false, true, true, false, false, false, false, false);
			// The rank label is re-anchored to the right side of its picture; the slot 8 offset of
			// 1.1 shifts it further by that fraction of the picture's size.
			ulabel =popupObj_sub11.GetComponentInChildren<UILabel>();
			uAnchor = ulabel.gameObject.GetComponent<UIAnchor>();
			uAnchor.side = UIAnchor.Side.Right;

			// My Rank
			subFrameInfo[0] = "My Rank";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "arrow_01";
			subFrameInfo[3] = 0;
			subFrameInfo[4] = string.Format(string.Empty);
			subFrameInfo[5] = new Vector2(0.756f, -0.476f);
			subFrameInfo[6] = new Vector2(0.056f, 0.042f);
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(0.0f, -0.0f);
			subFrameInfo[9] = new Vector2(1, 1);
			// No label is created for the arrow, so it is only a frame centered on (0.756,
			// -0.476).
			AddSubFrames(mainform, ref popupObj_sub12, ref subFrameInfo, 0, false, false, true, false, false, false, false, false);

			// My Rank Picture Frame
			subFrameInfo[0] = "My Rank Picture Frame";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "player_icon_01";
			subFrameInfo[3] = 6274;
			subFrameInfo[4] = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6274].getString(), myName);
			subFrameInfo[5] = new Vector2(0.581f, -0.483f);
			subFrameInfo[6] = new Vector2(0.122f, ManageScript.getRelativeSize(0.122f));
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(1.51f, -0.35f);
			subFrameInfo[9] = new Vector2(2, 1);
			// tabNumber 1 raises the depths to 11 for the frame and 12 for its label. That is
			// above the picture's 9 and 10, so the frame draws over the picture it surrounds.
			AddSubFrames(mainform, ref popupObj_sub13, ref subFrameInfo, 1, false, true, true, false, false, false, false, false);

			// Other Rank Picture
			subFrameInfo[0] = "Other Rank Picture";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "friend_katalk_icon";
			subFrameInfo[3] = 6273;
			subFrameInfo[4] = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6273].getString(), otherRank);
			subFrameInfo[5] = new Vector2(0.739f, -0.618f);
			subFrameInfo[6] = new Vector2(0.107f, ManageScript.getRelativeSize(0.107f));
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(-1.1f, -0.0f);
			subFrameInfo[9] = new Vector2(2, 1);
			// isLabelRight right-aligns the opponent's rank label. The lines below also set a
			// right pivot and a right anchor side, and its slot 8 offset of -1.1 mirrors the
			// player's +1.1.
			AddSubFrames(mainform, ref popupObj_sub14, ref subFrameInfo, 0, false, true, true, false, false, false, false, true);
			ulabel =popupObj_sub14.GetComponentInChildren<UILabel>();
			ulabel.pivot = UIWidget.Pivot.Right;
			uAnchor = ulabel.gameObject.GetComponent<UIAnchor>();
			uAnchor.side = UIAnchor.Side.Right;

			// Other Rank
			subFrameInfo[0] = "Other Rank";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "arrow_02";
			subFrameInfo[3] = 0;
			subFrameInfo[4] = string.Format(string.Empty);
			subFrameInfo[5] = new Vector2(0.569f, -0.610f);
			subFrameInfo[6] = new Vector2(0.056f, 0.042f);
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(0.0f, -0.0f);
			subFrameInfo[9] = new Vector2(1, 1);
			AddSubFrames(mainform, ref popupObj_sub15, ref subFrameInfo, 0, false, false, true, false, false, false, false, true);

			// Other Rank Picture Frame
			subFrameInfo[0] = "Other Rank Picture Frame";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "player_icon_02";
			subFrameInfo[3] = 6274;
			subFrameInfo[4] = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6274].getString(),
				(otherName != null ? otherName : string.Empty));
			subFrameInfo[5] = new Vector2(0.739f, -0.618f);
			subFrameInfo[6] = new Vector2(0.122f, ManageScript.getRelativeSize(0.122f));
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(-1.54f, -0.35f);
			subFrameInfo[9] = new Vector2(2, 1);
			AddSubFrames(mainform, ref popupObj_sub16, ref subFrameInfo, 1, false, true, true, false, false, false, false, true);

			// The newly built widgets get the same refresh as the existing-widget branch, which
			// also sets their visibility for the current mode.
			if (popUpType == ePopUpType.multi)
			{
				ulabel = popupObj_sub10.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6267, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6267].getString(), getScore));
				}
				
				ulabel = popupObj_sub11.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6272, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6272].getString(), myRank));
				}
				
				ulabel = popupObj_sub13.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6274, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6274].getString(), myName));
				}
				
				ulabel = popupObj_sub14.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6273, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6273].getString(), otherRank));
				}

				ulabel = popupObj_sub16.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6274, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6274].getString(),
						(otherName != null ? otherName : string.Empty)));
				}

				popupObj_sub10.SetActive(true);
				popupObj_sub11.SetActive(true);
				popupObj_sub12.SetActive(true);
				popupObj_sub13.SetActive(true);

				if (otherName == null || otherName.Equals(string.Empty) == true)
				{
					// my rank picture
					uSprite = popupObj_sub11.GetComponentInChildren<UISprite>();
					uAnchor = uSprite.gameObject.GetComponent<UIAnchor>();
					uAnchor.relativeOffset = new Vector2(0.578f, -0.551f);
					
					// arrow
					uSprite = popupObj_sub12.GetComponentInChildren<UISprite>();
					uSprite.spriteName = "arrow_03";
					uAnchor = uSprite.gameObject.GetComponent<UIAnchor>();
					uAnchor.relativeOffset = new Vector2(0.797f, -0.551f);
					uStretch = uAnchor.gameObject.GetComponent<UIStretch>();
					uStretch.relativeSize = new Vector2(0.075f, 0.017f);
					
					// my rank picture frame
					uSprite = popupObj_sub13.GetComponentInChildren<UISprite>();
					uAnchor = uSprite.gameObject.GetComponent<UIAnchor>();
					uAnchor.relativeOffset = new Vector2(0.578f, -0.551f);

					popupObj_sub14.SetActive(false);
					popupObj_sub15.SetActive(false);
					popupObj_sub16.SetActive(false);
				}
				else
				{
					// my rank picture
					uSprite = popupObj_sub11.GetComponentInChildren<UISprite>();
					uAnchor = uSprite.gameObject.GetComponent<UIAnchor>();
					uAnchor.relativeOffset = new Vector2(0.581f, -0.483f);
					
					// arrow
					uSprite = popupObj_sub12.GetComponentInChildren<UISprite>();
					uSprite.spriteName = "arrow_01";
					uAnchor = uSprite.gameObject.GetComponent<UIAnchor>();
					uAnchor.relativeOffset = new Vector2(0.756f, -0.476f);
					uStretch = uAnchor.gameObject.GetComponent<UIStretch>();
					uStretch.relativeSize = new Vector2(0.056f, 0.042f);
					
					// my rank picture frame
					uSprite = popupObj_sub13.GetComponentInChildren<UISprite>();
					uAnchor = uSprite.gameObject.GetComponent<UIAnchor>();
					uAnchor.relativeOffset = new Vector2(0.581f, -0.483f);
					
					popupObj_sub14.SetActive(true);
					popupObj_sub15.SetActive(true);
					popupObj_sub16.SetActive(true);
				}
			}
			else
			{
				popupObj_sub10.SetActive(false);
				popupObj_sub11.SetActive(false);
				popupObj_sub12.SetActive(false);
				popupObj_sub13.SetActive(false);
				popupObj_sub14.SetActive(false);
				popupObj_sub15.SetActive(false);
				popupObj_sub16.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Builds or refreshes the single result: the star rating with a fade-in and a star effect, the
	/// score, the kill counts, and a badge shown when isKillNew is set. In other modes, the five
	/// widgets are hidden.
	/// </summary>
	void makeSingle(bool bShow)
	{
		if (null != popupObj_sub30)
		{
			if (popUpType == ePopUpType.single)
			{
				UISprite sprite = null;
				UILabel label = null;

				// Star
				sprite = popupObj_sub30.GetComponentInChildren<UISprite>();
				if (null != sprite)
				{
					// getStar 1 to 5 picks the matching star sprite; any other value keeps the
					// current sprite.
					switch (getStar)
					{
					case 1:
						sprite.spriteName = "reward_star_01";
						break;
					case 2:
						sprite.spriteName = "reward_star_02";
						break;
					case 3:
						sprite.spriteName = "reward_star_03";
						break;
					case 4:
						sprite.spriteName = "reward_star_04";
						break;
					case 5:
						sprite.spriteName = "reward_star_05";
						break;
					}
				}

				// Any TweenColor on the star is removed, and a TweenAlpha is added that fades from
				// 0 to 1 over 0.2 seconds after a 2.1-second delay. Alpha is set to 0 first, so
				// the star stays invisible until the tween starts.
				TweenColor tColor = sprite.gameObject.GetComponent<TweenColor>();
				if (null != tColor)
				{
					GameObject.Destroy(tColor);
				}

				TweenAlpha tAlpha = sprite.gameObject.AddComponent<TweenAlpha>();
				tAlpha.from = 0.0f;
				tAlpha.to = 1.0f;
				tAlpha.duration = 0.2f;
				tAlpha.delay = 2.1f;
				tAlpha.tweenGroup = 0;
				sprite.alpha = 0.0f;

				// A star effect is cloned from the scene's prefab under the scene's effect parent.
				// It is scaled on x and y by the screen size divided by the target resolution,
				// then started with getStar.
				Transform receiveRewardStarTransform =
					(Transform)GameObject.Instantiate(ManageScene.m_Instance.m_PrefabSFX_RewardStar, Vector3.zero, Quaternion.identity);
				receiveRewardStarTransform.name = string.Format("Reward Star SFX");
				receiveRewardStarTransform.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
				receiveRewardStarTransform.localScale = new Vector3(1.0f * (MyScreen.width / ManageScript.targetResolution_Width), 1.0f * (MyScreen.height / ManageScript.targetResolution_Height), 1.0f);
				ManageSFXRewardStar mrs = receiveRewardStarTransform.gameObject.AddComponent<ManageSFXRewardStar>();
				mrs.isLoop = false;
				mrs.Initialize();
				// SetStart receives the same star count that chose the sprite above.
				mrs.SetStart(getStar);

				// Score
				label = popupObj_sub31.GetComponentInChildren<UILabel>();
				if (null != label)
				{
					ManageScript.setLabelfromTable(6267, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6267].getString(), getScore));
				}

				// Current Splash Kill
				label = popupObj_sub33.GetComponentInChildren<UILabel>();
				if (null != label)
				{
					ManageScript.setLabelfromTable(6268, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6268].getString(), curKill));
				}

				// Max Splash Kill
				label = popupObj_sub34.GetComponentInChildren<UILabel>();
				if (null != label)
				{
					ManageScript.setLabelfromTable(6269, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6269].getString(), maxKill));
				}

				popupObj_sub30.SetActive(true);
				popupObj_sub31.SetActive(true);
				// The badge follows isKillNew on every refresh, so a false value hides a badge
				// left over from an earlier result.
				if (isKillNew == true)
				{
					popupObj_sub32.SetActive(true);
				}
				else
				{
					popupObj_sub32.SetActive(false);
				}
				popupObj_sub33.SetActive(true);
				popupObj_sub34.SetActive(true);
			}
			else
			{
				popupObj_sub30.SetActive(false);
				popupObj_sub31.SetActive(false);
				popupObj_sub32.SetActive(false);
				popupObj_sub33.SetActive(false);
				popupObj_sub34.SetActive(false);
			}
		}
		else
		{
			if (!bShow)
				return;

			object[] subFrameInfo = new object[] { string.Empty, null, string.Empty, 0, string.Empty, new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f), string.Empty, new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f) };

			// Star
			subFrameInfo[0] = "Star";
			// The star widget names an atlas from the game_bg bundle. As with every subframe, a
			// non-null atlas and a non-empty sprite name are what make AddSubFrames create the
			// frame.
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "reward_star_06";
			subFrameInfo[3] = 0;
			subFrameInfo[4] = string.Format(string.Empty);
			subFrameInfo[5] = new Vector2(0.473f, -0.230f);
			subFrameInfo[6] = new Vector2(0.345f, 0.093f);
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(0.0f, -0.0f);
			subFrameInfo[9] = new Vector2(1, 1);
			// tabNumber 1 places the star above the tab-0 widgets; no label is created for it.
			AddSubFrames(mainform, ref popupObj_sub30, ref subFrameInfo, 1, false, false, false, false, false, false, false, false);

			// Score
			subFrameInfo[0] = "Score Single";
			subFrameInfo[1] = null;
			subFrameInfo[2] = string.Empty;
			subFrameInfo[3] = 6267;
			subFrameInfo[4] = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6267].getString(), getScore);
			subFrameInfo[5] = new Vector2(0.0f, -0.0f);
			subFrameInfo[6] = new Vector2(1, 1);
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(0.6f, -0.3f);
			subFrameInfo[9] = new Vector2(1, 1);
			// Label-only widget: the score text is placed at (0.6, -0.3) from the top-left of
			// mainform.
			AddSubFrames(mainform, ref popupObj_sub31, ref subFrameInfo, 0, false, true, false, false, false, false, false, false);

			// Kill Up
			subFrameInfo[0] = "Kill New";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "new_icon_2";
			subFrameInfo[3] = 0;
			subFrameInfo[4] = string.Format(string.Empty);
			subFrameInfo[5] = new Vector2(0.491f, -0.444f);
			subFrameInfo[6] = new Vector2(0.095f, 0.028f);
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(0.0f, -0.0f);
			subFrameInfo[9] = new Vector2(1, 1);
			// Badge frame at tab-1 depth; the refresh decides whether it is shown.
			AddSubFrames(mainform, ref popupObj_sub32, ref subFrameInfo, 1, false, false, false, false, false, false, false, false);

			// Current Splash Kill
			subFrameInfo[0] = "Current Kill";
			subFrameInfo[1] = null;
			subFrameInfo[2] = string.Empty;
			subFrameInfo[3] = 6268;
			subFrameInfo[4] = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6268].getString(), curKill);
			subFrameInfo[5] = new Vector2(0.0f, -0.0f);
			subFrameInfo[6] = new Vector2(1, 1);
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(0.6f, -0.47f);
			subFrameInfo[9] = new Vector2(1, 1);
			AddSubFrames(mainform, ref popupObj_sub33, ref subFrameInfo, 0, false, true, false, false, false, false, false, false);

			// Max Splash Kill
			subFrameInfo[0] = "Max Kill";
			subFrameInfo[1] = null;
			subFrameInfo[2] = string.Empty;
			subFrameInfo[3] = 6269;
			subFrameInfo[4] = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6269].getString(), maxKill);
			subFrameInfo[5] = new Vector2(0.0f, -0.0f);
			subFrameInfo[6] = new Vector2(1, 1);
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(-0.09f, -0.65f);
			subFrameInfo[9] = new Vector2(1, 1);
			// Right-aligned label-only widget placed at (-0.09, -0.65).
			AddSubFrames(mainform, ref popupObj_sub34, ref subFrameInfo, 0, false, true, false, false, false, false, false, true);

			// Same refresh as the existing-widget branch, except that here the tween and the star
			// effect run only when a sprite was found.
			if (popUpType == ePopUpType.single)
			{
				UISprite sprite = null;
				UILabel label = null;

				// Star
				sprite = popupObj_sub30.GetComponentInChildren<UISprite>();
				if (null != sprite)
				{
					switch (getStar)
					{
					case 1:
						sprite.spriteName = "reward_star_01";
						break;
					case 2:
						sprite.spriteName = "reward_star_02";
						break;
					case 3:
						sprite.spriteName = "reward_star_03";
						break;
					case 4:
						sprite.spriteName = "reward_star_04";
						break;
					case 5:
						sprite.spriteName = "reward_star_05";
						break;
					}

					TweenColor tColor = sprite.gameObject.GetComponent<TweenColor>();
					if (null != tColor)
					{
						GameObject.Destroy(tColor);
					}

					TweenAlpha tAlpha = sprite.gameObject.AddComponent<TweenAlpha>();
					tAlpha.from = 0.0f;
					tAlpha.to = 1.0f;
					tAlpha.duration = 0.2f;
					tAlpha.delay = 2.1f;
					tAlpha.tweenGroup = 0;
					sprite.alpha = 0.0f;

					Transform receiveRewardStarTransform =
						(Transform)GameObject.Instantiate(ManageScene.m_Instance.m_PrefabSFX_RewardStar, Vector3.zero, Quaternion.identity);
					receiveRewardStarTransform.name = string.Format("Reward Star SFX");
					receiveRewardStarTransform.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
					receiveRewardStarTransform.localScale = new Vector3(1.0f * (MyScreen.width / ManageScript.targetResolution_Width), 1.0f * (MyScreen.height / ManageScript.targetResolution_Height), 1.0f);
					ManageSFXRewardStar mrs = receiveRewardStarTransform.gameObject.AddComponent<ManageSFXRewardStar>();
					mrs.isLoop = false;
					mrs.Initialize();
					mrs.SetStart(getStar);
				}

				// Score
				label = popupObj_sub31.GetComponentInChildren<UILabel>();
				if (null != label)
				{
					ManageScript.setLabelfromTable(6267, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6267].getString(), getScore));
				}

				// Current Splash Kill
				label = popupObj_sub33.GetComponentInChildren<UILabel>();
				if (null != label)
				{
					ManageScript.setLabelfromTable(6268, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6268].getString(), curKill));
				}

				// Max Splash Kill
				label = popupObj_sub34.GetComponentInChildren<UILabel>();
				if (null != label)
				{
					ManageScript.setLabelfromTable(6269, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6269].getString(), maxKill));
				}

				popupObj_sub30.SetActive(true);
				popupObj_sub31.SetActive(true);
				if (isKillNew == true)
				{
					popupObj_sub32.SetActive(true);
				}
				else
				{
					popupObj_sub32.SetActive(false);
				}
				popupObj_sub33.SetActive(true);
				popupObj_sub34.SetActive(true);
			}
			else
			{
				popupObj_sub30.SetActive(false);
				popupObj_sub31.SetActive(false);
				popupObj_sub32.SetActive(false);
				popupObj_sub33.SetActive(false);
				popupObj_sub34.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Builds or refreshes the tower result: the score, the play time, the floor and the floor
	/// owner. In other modes, these widgets are hidden.
	/// </summary>
	void makeTower(bool bShow)
	{
		// playTime is in milliseconds: 125500 gives min = floor(125.5 / 60) = 2 and sec =
		// floor((125500 - 120000) / 1000) = 5. Both are computed before the branch, so build and
		// refresh use the same values.
		int min = Mathf.FloorToInt(playTime / 1000.0f / 60.0f);
		int sec = Mathf.FloorToInt((playTime - (min * 1000 * 60)) / 1000.0f);

		if (null != popupObj_sub40)
		{
			if (popUpType == ePopUpType.tower)
			{
				UILabel ulabel = null;

				// Score
				ulabel = popupObj_sub40.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6267, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6267].getString(), getScore));
				}

				// Time
				ulabel = popupObj_sub41.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					// Template 6270 receives the minutes and seconds as two separate arguments.
					ManageScript.setLabelfromTable(6270, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6270].getString(), min, sec));
				}

				// current floor
				ulabel = popupObj_sub42.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6271, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6271].getString(), floor));
				}

				// floor owner
				ulabel = popupObj_sub44.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6274, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6274].getString(), ownerName));
				}
				
				popupObj_sub40.SetActive(true);
				popupObj_sub41.SetActive(true);
				popupObj_sub42.SetActive(true);
				popupObj_sub43.SetActive(true);
				popupObj_sub44.SetActive(true);
			}
			else
			{
				popupObj_sub40.SetActive(false);
				popupObj_sub41.SetActive(false);
				popupObj_sub42.SetActive(false);
				popupObj_sub43.SetActive(false);
				popupObj_sub44.SetActive(false);
			}
		}
		else
		{
			if (!bShow)
				return;

			object[] subFrameInfo = new object[] { string.Empty, null, string.Empty, 0, string.Empty, new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f), string.Empty, new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f) };

			// Score
			subFrameInfo[0] = "Score Tower";
			subFrameInfo[1] = null;
			subFrameInfo[2] = string.Empty;
			subFrameInfo[3] = 6267;
			subFrameInfo[4] = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6267].getString(), getScore);
			subFrameInfo[5] = new Vector2(0.0f, -0.0f);
			subFrameInfo[6] = new Vector2(1, 1);
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(0.6f, -0.2f);
			subFrameInfo[9] = new Vector2(1, 1);
			// Label-only widget, like the score widgets of the other modes.
			AddSubFrames(mainform, ref popupObj_sub40, ref subFrameInfo, 0, false, true, false, false, false, false, false, false);

			// Time
			subFrameInfo[0] = "Time Tower";
			subFrameInfo[1] = null;
			subFrameInfo[2] = string.Empty;
			subFrameInfo[3] = 6270;
			subFrameInfo[4] = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6270].getString(), min, sec);
			subFrameInfo[5] = new Vector2(0.0f, -0.0f);
			subFrameInfo[6] = new Vector2(1, 1);
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(0.6f, -0.35f);
			subFrameInfo[9] = new Vector2(1, 1);
			AddSubFrames(mainform, ref popupObj_sub41, ref subFrameInfo, 0, false, true, false, false, false, false, false, false);

			// current floor
			subFrameInfo[0] = "Floor Owner";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "outline_04_2";
			subFrameInfo[3] = 6271;
			subFrameInfo[4] = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6271].getString(), floor);
			subFrameInfo[5] = new Vector2(0.542f, -0.508f);
			subFrameInfo[6] = new Vector2(0.263f, 0.031f);
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(0.0f, -0.0f);
			subFrameInfo[9] = new Vector2(1, 1);
			// Frame with the floor text centered inside it.
			AddSubFrames(mainform, ref popupObj_sub42, ref subFrameInfo, 0, false, true, false, false, false, false, true, false);

			// floor owner picture
			subFrameInfo[0] = "Floor Owner Picture";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "friend_katalk_icon";
			subFrameInfo[3] = 0;
			subFrameInfo[4] = string.Format(string.Empty);
			subFrameInfo[5] = new Vector2(0.673f, -0.592f);
			subFrameInfo[6] = new Vector2(0.107f, ManageScript.getRelativeSize(0.107f));
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(-1.1f, -0.0f);
			subFrameInfo[9] = new Vector2(1, 1);
			// isLabel is false, so only the picture frame is created and slots 8 and 9 are not
			// read.
			AddSubFrames(mainform, ref popupObj_sub43, ref subFrameInfo, 0, false, false, true, false, false, false, false, false);

			// floor owner picture frame
			subFrameInfo[0] = "Floor Owner Picture Frame";
			subFrameInfo[1] = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			subFrameInfo[2] = "player_icon_01";
			subFrameInfo[3] = 6274;
			// The tower refresh below replaces this build-time name with ownerName; in other modes
			// the frame is hidden.
			subFrameInfo[4] = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6274].getString(), "SamplePlayer");
			subFrameInfo[5] = new Vector2(0.673f, -0.592f);
			subFrameInfo[6] = new Vector2(0.122f, ManageScript.getRelativeSize(0.122f));
			subFrameInfo[7] = string.Empty;
			subFrameInfo[8] = new Vector2(0.0f, -0.8f);
			subFrameInfo[9] = new Vector2(2, 1);
			// Tab 1 again places the frame and its name label above the owner picture.
			AddSubFrames(mainform, ref popupObj_sub44, ref subFrameInfo, 1, false, true, true, false, false, false, true, false);

			if (popUpType == ePopUpType.tower)
			{
				UILabel ulabel = null;

				// Score
				ulabel = popupObj_sub40.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6267, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6267].getString(), getScore));
				}

				// Time
				ulabel = popupObj_sub41.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6270, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6270].getString(), min, sec));
				}

				// current floor
				ulabel = popupObj_sub42.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6271, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6271].getString(), floor));
				}

				// floor owner
				ulabel = popupObj_sub44.GetComponentInChildren<UILabel>();
				if (null != ulabel)
				{
					ManageScript.setLabelfromTable(6274, ulabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6274].getString(), ownerName));
				}

				popupObj_sub40.SetActive(true);
				popupObj_sub41.SetActive(true);
				popupObj_sub42.SetActive(true);
				popupObj_sub43.SetActive(true);
				popupObj_sub44.SetActive(true);
			}
			else
			{
				popupObj_sub40.SetActive(false);
				popupObj_sub41.SetActive(false);
				popupObj_sub42.SetActive(false);
				popupObj_sub43.SetActive(false);
				popupObj_sub44.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Creates one widget from a slot array and hands it back through MakedGameObject; callers read
	/// that ref parameter, and the return value is always null. A frame is cloned only when slot 1
	/// holds an atlas and slot 2 a non-empty name. A label is added when isLabel is set, and if no
	/// frame exists, the label is parented to mainForm and becomes the stored object.
	/// </summary>
	GameObject AddSubFrames(Transform mainForm, ref GameObject MakedGameObject, ref object[] subFrameInfo, byte tabNumber,
	                        bool isInvoke, bool isLabel, bool isCenter, bool isToggle, bool isToggleActive,
	                        bool isSliced, bool isLabelCenter, bool isLabelRight)
	{
		Transform parentOfSub = null;
		Transform subLabel = null;
		
		InvokeUI invokeButton = null;
		UIAnchor uAnchor = null;
		UIStretch uStretch = null;
		UILabel uLabel = null;
		TweenScale tweenScale = null;
		UITexture uTexture = null;

		// The atlas and sprite name are tested here but not applied to any component; they only
		// decide whether the frame exists.
		if (null != (UIAtlas)subFrameInfo[1] && ((string)subFrameInfo[2]).Equals(string.Empty) == false)
		{
			parentOfSub = (Transform)GameObject.Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
			parentOfSub.name = (string)subFrameInfo[0];
			parentOfSub.parent = mainForm;
			MakedGameObject = parentOfSub.gameObject;
			// The z values follow a fixed order: main frame -40, its title -41, subframes -42,
			// their labels -43, close button -45.
			parentOfSub.localPosition = new Vector3(0.0f, 0.0f, -42.0f);
			
			if (isInvoke == true)
			{
				invokeButton = parentOfSub.gameObject.AddComponent<InvokeUI>();
				// InvokeUI calls the named method on this component, so slot 7 must match one of
				// this class's method names.
				invokeButton.scriptWithMethodToInvoke = this;
				invokeButton.methodToInvoke = (string)subFrameInfo[7];
				
				// A centered button also gets a TweenScale, which is handed to InvokeUI as its
				// press-scale tween.
				if (isCenter == true)
				{
					tweenScale = parentOfSub.gameObject.AddComponent<TweenScale>();
					invokeButton.nguiScaleButton = tweenScale;
				}
			}

			uTexture = parentOfSub.gameObject.AddComponent<UITexture>();
			// tabNumber 0 gives depth 9 with a label depth of 10; tabNumber 1 gives 11 and 12, so
			// higher tabs draw over lower ones. The main frame sits at 8 and its back at 7.
			uTexture.depth = 9 + tabNumber * 2;
			if (isCenter == true)
			{
				uTexture.pivot = UIWidget.Pivot.Center;
			}
			else
			{
				uTexture.pivot = UIWidget.Pivot.TopLeft;
			}
			
			uAnchor = parentOfSub.gameObject.GetComponent<UIAnchor>();
			// In debug mode the anchor is left running instead of positioning only once.
			if (true == ManageScript.isDebug)
			{
				uAnchor.runOnlyOnce = false;
			}
			else
			{
				uAnchor.runOnlyOnce = true;
			}
			uAnchor.side = UIAnchor.Side.TopLeft;
			uAnchor.relativeOffset = (Vector2)subFrameInfo[5];
			
			uStretch = parentOfSub.gameObject.GetComponent<UIStretch>();
			// The frame's stretch runs once even in debug mode, unlike the other anchors and
			// stretches set here.
			uStretch.runOnlyOnce = true;
			uStretch.style = UIStretch.Style.Both;
			uStretch.relativeSize = (Vector2)subFrameInfo[6];
		}

		if (isLabel == true)
		{
			subLabel = (Transform)GameObject.Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
			subLabel.name = string.Format((string)subFrameInfo[0] + " Label");
			// Without a frame, the label is parented to mainForm and stored as the widget. This is
			// how label-only entries such as the score labels are built.
			if (null == parentOfSub)
			{
				parentOfSub = mainForm;
				MakedGameObject = subLabel.gameObject;
			}
			subLabel.parent = parentOfSub;
			subLabel.localPosition = new Vector3(0.0f, 0.0f, -43.0f);
			
			uAnchor = subLabel.gameObject.GetComponent<UIAnchor>();
			if (true == ManageScript.isDebug)
			{
				uAnchor.runOnlyOnce = false;
			}
			else
			{
				uAnchor.runOnlyOnce = true;
			}
			// Only a label sitting directly on mainForm gets a top-left side and pivot. A label
			// inside a frame keeps the side from the prefab and is placed by slot 8 relative to
			// that frame.
			if (parentOfSub == mainForm)
			{
				uAnchor.side = UIAnchor.Side.TopLeft;
			}
			uAnchor.container = parentOfSub.gameObject;
			uAnchor.relativeOffset = (Vector2)subFrameInfo[8];
			
			uStretch = subLabel.gameObject.GetComponent<UIStretch>();
			if (true == ManageScript.isDebug)
			{
				uStretch.runOnlyOnce = false;
			}
			else
			{
				uStretch.runOnlyOnce = true;
			}
			uStretch.container = parentOfSub.gameObject;
			uStretch.style = UIStretch.Style.Both;
			uStretch.relativeSize = (Vector2)subFrameInfo[9];
			
			uLabel = subLabel.GetComponent<UILabel>();
			uLabel.depth = 10 + tabNumber * 2;
			// A positive key loads text from the language table, passing slot 4 as the
			// preformatted text when it is not empty. A key of 0 or less writes slot 4 as literal
			// text.
			if (0 < (int)subFrameInfo[3])
			{
				if (((string)subFrameInfo[4]).Equals(string.Empty))
				{
					ManageScript.setLabelfromTable((int)subFrameInfo[3], uLabel);
				}
				else
				{
					ManageScript.setLabelfromTable((int)subFrameInfo[3], uLabel, (string)subFrameInfo[4]);
				}
			}
			else
			{
				uLabel.text = (string)subFrameInfo[4];
			}
			// isLabelCenter takes precedence over isLabelRight; with neither set, the label is
			// left-aligned.
			if (isLabelCenter == false)
			{
				if (isLabelRight == false)
				{
					uLabel.alignment = NGUIText.Alignment.Left;
				}
				else
				{
					uLabel.alignment = NGUIText.Alignment.Right;
				}
			}
			else
			{
				uLabel.alignment = NGUIText.Alignment.Center;
			}
			if (parentOfSub == mainForm)
			{
				uLabel.pivot = UIWidget.Pivot.TopLeft;
			}

			// Names starting with "bonus" get a second label in the same parent. Its anchor and
			// stretch always keep running, it is anchored at the center and it is right-aligned.
			// Names starting with "bonus 1" use key 6329, and any other bonus name uses 6330, so
			// "bonus 2" gets 6330.
			if (((string)subFrameInfo[0]).StartsWith("bonus") == true)
			{
				subLabel = (Transform)GameObject.Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
				subLabel.name = string.Format((string)subFrameInfo[0] + " Label2");
				subLabel.parent = parentOfSub;
				subLabel.localPosition = new Vector3(0.0f, 0.0f, -43.0f);
				
				uAnchor = subLabel.gameObject.GetComponent<UIAnchor>();
				uAnchor.runOnlyOnce = false;
				uAnchor.side = UIAnchor.Side.Center;
				uAnchor.container = parentOfSub.gameObject;
				uAnchor.relativeOffset = (Vector2)subFrameInfo[8];
				
				uStretch = subLabel.gameObject.GetComponent<UIStretch>();
				uStretch.runOnlyOnce = false;
				uStretch.container = parentOfSub.gameObject;
				uStretch.style = UIStretch.Style.Both;
				uStretch.relativeSize = (Vector2)subFrameInfo[9];
				
				uLabel = subLabel.GetComponent<UILabel>();
				uLabel.depth = 10 + tabNumber * 2;
				uLabel.alignment = NGUIText.Alignment.Right;
				if (((string)subFrameInfo[0]).StartsWith("bonus 1") == true)
				{
					ManageScript.setLabelfromTable(6329, uLabel);
				}
				else
				{
					ManageScript.setLabelfromTable(6330, uLabel);
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Creates the popup root under the scene's UI parent. It consists of a sprite frame anchored
	/// and stretched by slots 5 and 6, a dimmed back behind it, and a title label whose text comes
	/// from key slot 3 and optional text slot 4. The returned root transform becomes mainform.
	/// </summary>
	Transform AddMainFrame(ref object[] mainFrameInfo)
	{
		Transform subForm = null;
		Transform subBack = null;
		Transform subLabel = null;

		UISprite uSprite = null;
		UIAnchor uAnchor = null;
		UIStretch uStretch = null;
		UILabel uLabel = null;
		TweenAlpha tAlpha = null;
		TweenColor tColor = null;

		subForm = (Transform)GameObject.Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
		subForm.name = (string)mainFrameInfo[0];
		subForm.parent = ManageScene.m_Instance.m_ParentObject.transform;
		subForm.localPosition = new Vector3(0.0f, 0.0f, -40.0f);
		
		uSprite = subForm.gameObject.GetComponent<UISprite>();
		uSprite.atlas = (UIAtlas)mainFrameInfo[1];
		uSprite.spriteName = (string)mainFrameInfo[2];
		uSprite.type = UISprite.Type.Simple;
		uSprite.depth = 8;
		uSprite.pivot = UIWidget.Pivot.TopLeft;
		
		uAnchor = subForm.gameObject.GetComponent<UIAnchor>();
		if (true == ManageScript.isDebug)
		{
			uAnchor.runOnlyOnce = false;
		}
		else
		{
			uAnchor.runOnlyOnce = true;
		}
		uAnchor.side = UIAnchor.Side.TopLeft;
		uAnchor.relativeOffset = (Vector2)mainFrameInfo[5];
		
		uStretch = subForm.gameObject.GetComponent<UIStretch>();
		if (true == ManageScript.isDebug)
		{
			uStretch.runOnlyOnce = false;
		}
		else
		{
			uStretch.runOnlyOnce = true;
		}
		uStretch.style = UIStretch.Style.Both;
		uStretch.relativeSize = (Vector2)mainFrameInfo[6];
		
		subBack = (Transform)GameObject.Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
		subBack.name = string.Format("Back");
		subBack.parent = subForm;
		subBack.localPosition = new Vector3(0.0f, 0.0f, -30.0f);
		
		// The collider lets NGUI raycasts hit the dimmed back.
		NGUITools.AddWidgetCollider(subBack.gameObject);
		
		uSprite = subBack.gameObject.GetComponent<UISprite>();
		uSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		uSprite.spriteName = "game_box_4";
		uSprite.depth = 7;
		uSprite.type = UISprite.Type.Simple;
		uSprite.pivot = UIWidget.Pivot.TopLeft;
		tColor = subBack.gameObject.GetComponent<TweenColor>();
		if (null != tColor)
		{
			GameObject.Destroy(tColor);
		}
		// TweenColor is removed first and the back is tinted black. The added TweenAlpha has both
		// from and to set to 0.7, so it holds the back at that alpha.
		uSprite.color = Color.black;
		
		tAlpha = subBack.gameObject.AddComponent<TweenAlpha>();
		tAlpha.to = tAlpha.from = 0.7f;
		
		uAnchor = subBack.gameObject.GetComponent<UIAnchor>();
		if (true == ManageScript.isDebug)
		{
			uAnchor.runOnlyOnce = false;
		}
		else
		{
			uAnchor.runOnlyOnce = true;
		}
		uAnchor.side = UIAnchor.Side.TopLeft;
		// With offset (-0.1, 0.1) and size 1.2 by 1.2, the back spans -0.1 to 1.1 of its area on
		// each axis, reaching 0.1 past every edge.
		uAnchor.relativeOffset = new Vector2(-0.1f, 0.1f);
		uStretch = subBack.gameObject.GetComponent<UIStretch>();
		if (true == ManageScript.isDebug)
		{
			uStretch.runOnlyOnce = false;
		}
		else
		{
			uStretch.runOnlyOnce = true;
		}
		uStretch.style = UIStretch.Style.Both;
		uStretch.relativeSize = new Vector2(1.2f, 1.2f);
		
		subLabel = (Transform)GameObject.Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
		subLabel.name = string.Format((string)mainFrameInfo[0] + "Label");
		subLabel.parent = subForm;
		subLabel.localPosition = new Vector3(0.0f, 0.0f, -41.0f);
		
		uLabel = subLabel.GetComponent<UILabel>();
		uLabel.depth = 9;
		// An empty slot 4 loads the plain table text for the slot 3 key; otherwise slot 4 is
		// passed in as the text.
		if (((string)mainFrameInfo[4]).Equals(string.Empty))
		{
			ManageScript.setLabelfromTable((int)mainFrameInfo[3], uLabel);
		}
		else
		{
			ManageScript.setLabelfromTable((int)mainFrameInfo[3], uLabel, (string)mainFrameInfo[4]);
		}
		
		uAnchor = subLabel.gameObject.GetComponent<UIAnchor>();
		if (true == ManageScript.isDebug)
		{
			uAnchor.runOnlyOnce = false;
		}
		else
		{
			uAnchor.runOnlyOnce = true;
		}
		uAnchor.side = UIAnchor.Side.TopLeft;
		uAnchor.container = subForm.gameObject;
		// The title is anchored to the frame at half its width and 0.066 of its height down, and
		// stretched to 0.3 by 0.2 of the frame.
		uAnchor.relativeOffset = new Vector2(0.5f, -0.066f);
		
		uStretch = subLabel.gameObject.GetComponent<UIStretch>();
		if (true == ManageScript.isDebug)
		{
			uStretch.runOnlyOnce = false;
		}
		else
		{
			uStretch.runOnlyOnce = true;
		}
		uStretch.style = UIStretch.Style.Both;
		uStretch.relativeSize = new Vector2(0.3f, 0.2f);
		
		return subForm;
	}

	/// <summary>
	/// Adds the close button to the frame; its InvokeUI calls OnQuit by name.
	/// </summary>
	void AddQuitButton(Transform mainform)
	{
		Transform subQuitButton = null;
		
		UISprite uSprite = null;
		UIAnchor uAnchor = null;
		UIStretch uStretch = null;
		
		InvokeUI invokeUI = null;
		
		subQuitButton = (Transform)GameObject.Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
		subQuitButton.name = string.Format("quit button");
		subQuitButton.parent = mainform;
		subQuitButton.localPosition = new Vector3(0.0f, 0.0f, -45.0f);
		
		invokeUI = subQuitButton.gameObject.AddComponent<InvokeUI>();
		invokeUI.scriptWithMethodToInvoke = this;
		invokeUI.methodToInvoke = "OnQuit";
		
		uSprite = subQuitButton.gameObject.GetComponent<UISprite>();
		uSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		uSprite.spriteName = "CLOSE_BUTTON_01";
		uSprite.type = UISprite.Type.Simple;
		uSprite.depth = 9;
		uSprite.pivot = UIWidget.Pivot.Center;
		
		uAnchor = subQuitButton.gameObject.GetComponent<UIAnchor>();
		if (true == ManageScript.isDebug)
		{
			uAnchor.runOnlyOnce = false;
		}
		else
		{
			uAnchor.runOnlyOnce = true;
		}
		uAnchor.side = UIAnchor.Side.TopLeft;
		// Centered on (0.863, -0.155) from the anchor's top-left, 0.094 wide, with the height
		// taken from ManageScript.getRelativeSize.
		uAnchor.relativeOffset = new Vector2(0.863f, -0.155f);
		
		uStretch = subQuitButton.gameObject.GetComponent<UIStretch>();
		if (true == ManageScript.isDebug)
		{
			uStretch.runOnlyOnce = false;
		}
		else
		{
			uStretch.runOnlyOnce = true;
		}
		uStretch.style = UIStretch.Style.Both;
		uStretch.relativeSize = new Vector2(0.094f, ManageScript.getRelativeSize(0.094f));
	}

	/// <summary>
	/// Closing behaves exactly like the right button.
	/// </summary>
	void OnQuit()
	{	
		OnButton2();
	}

	/// <summary>
	/// Left button: sets a flag on MyInformation for the current mode, then changes the scene.
	/// Single sets isNextSingleStage and loads worldMap, tower sets isNextTowerFloor and loads
	/// tower, and every other mode sets isReMultiMatch and loads worldMap.
	/// </summary>
	void OnButton1()
	{
		MyDebug.Log("MakePopUpRewardDefeat.OnButton1()");

		if (popUpType == ePopUpType.single)
		{
			ManageScript.MyInformation.isNextSingleStage = true;

			ManageScript.ChangeScene("worldMap");
		}
		else if (popUpType == ePopUpType.tower)
		{
			ManageScript.MyInformation.isNextTowerFloor = true;
			
			ManageScript.ChangeScene("tower");
		}
		else
		{
			ManageScript.MyInformation.isReMultiMatch = true;
			
			ManageScript.ChangeScene("worldMap");
		}
	}

	/// <summary>
	/// Right button and close icon: loads the same scenes as OnButton1 for each mode, without
	/// setting any MyInformation flag.
	/// </summary>
	void OnButton2()
	{
		MyDebug.Log("MakePopUpRewardDefeat.OnButton2()");

		if (popUpType == ePopUpType.single)
		{
			ManageScript.ChangeScene("worldMap");
		}
		else if (popUpType == ePopUpType.tower)
		{
			ManageScript.ChangeScene("tower");
		}
		else
		{
			ManageScript.ChangeScene("worldMap");
		}
	}
	
}
