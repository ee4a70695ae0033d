/*
 * Builds and runs a two-tab tower ranking popup with NGUI widgets made from two prefab templates.
 * The first show builds everything: a dimmed backdrop, the main frame, a close button, two tab
 * buttons with their own content containers, "my rank" labels, a recycled scroll list per tab and
 * a reward button. Later shows only reactivate those objects and replay the open tweens. The built
 * objects live in static fields, because each tab button carries its own instance of this
 * component, and that instance reaches the shared popup only through those statics. Rank rows come
 * from two dictionaries in MyInformation. The local user is added to each list, and the list is
 * sorted, before a scroll view shows it. Dragging past the bottom of the visible list requests
 * another page, and AddHigherList or AddOccupyList later rebuild that list and resize its view.
 * initialize must run before PopUp, and closing plays reverse tweens whose end callback hides the
 * popup and may open the reward popup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Two kinds of instance exist. The builder instance gets initialize and PopUp and owns the
/// instance fields, such as the lists, labels and backdrop. AddSubFrames adds one more instance on
/// each tab button, and those instances only use the static fields and their own byTabNumber.
/// </summary>
public class MakePopUpTowerRank : MonoBehaviour
{
    #region ### High Rank ###
	/// <summary>
	/// The popup's main frame. makeTowerRank treats non-null as "already built" and takes the
	/// reopen path, and InvokeRank does nothing while it is null.
	/// </summary>
	public static GameObject towerRankObj = null;

	/// <summary>
	/// Set only by initialize. PopUp returns early while it is false, which is the case on the
	/// tab-button instances.
	/// </summary>
	private bool bInitializeFlag = false;

	[HideInInspector]
	public Transform userImageForm;
	[HideInInspector]
	public Transform userNameForm;

	/// <summary>
	/// On the builder this field stays 0, because makeTowerRank numbers its tabs with a local
	/// variable. On a tab-button instance, AddSubFrames sets it to 1 or 2, and InvokeRank and
	/// MakeRankItem branch on it.
	/// </summary>
	private byte byTabNumber = 0;

	/// <summary>
	/// PopUp acts only on tower_rank. Any other value skips the switch and only sets isInitialize.
	/// </summary>
	public enum ePopUpType
	{
		none = 0,
		invitation,
		storage,
		itemshop,
		stage,
		singleReward,
		mutiplay,
		multiReward,
		tower_rank,
		popUpSize
	};

    [HideInInspector]
    public GameObject towerRankPositionObj ;
    /// <summary>
    /// Label prefab stored by initialize and cloned for every text widget.
    /// </summary>
    Transform prefabNUGILabelObject;
    /// <summary>
    /// Sprite prefab stored by initialize and cloned for every sprite widget, button and row
    /// template.
    /// </summary>
    Transform prefabNGUIObject;
    /// <summary>
    /// Sprite added to the position root during the build, with no atlas assigned here.
    /// </summary>
    private UISprite _sprite;

    /// <summary>
    /// Reset countdown label built in AddMainFrame. Its text is computed once, during the build,
    /// and the reopen path does not recompute it.
    /// </summary>
    UILabel rank_initailize_label;

    /// <summary>
    /// Tab 1 button. The reopen path and InvokeRank swap its sprite between the selected and toggle
    /// looks.
    /// </summary>
    private static GameObject towerRankObj_sub1 = null;
    /// <summary>
    /// Tab 2 button, swapped opposite to tab 1.
    /// </summary>
    private static GameObject towerRankObj_sub2 = null;

    /// <summary>
    /// Content container for tab 1, holding its my-rank labels, scroll view and scroll bar. Turning
    /// it on or off shows or hides the whole tab.
    /// </summary>
    private static GameObject towerRankObj_subManager1 = null;
    /// <summary>
    /// Content container for tab 2. While the popup is shown, the show code and InvokeRank keep
    /// exactly one of the two containers active.
    /// </summary>
    private static GameObject towerRankObj_subManager2 = null;

    /// <summary>
    /// Static so that AddListInSubForm builds it only once, and so that OnDragFinished and
    /// AddHigherList reach the same view.
    /// </summary>
    public static UIDraggablePanel2 scrollviewRank1;
    public static UIDraggablePanel2 scrollviewRank2;
    /// <summary>
    /// Grid inside the tab 1 scroll view. MakeRank1 sets its cell size from the row template's
    /// collider.
    /// </summary>
    public static UIGrid gridRank1;
    public static UIGrid gridRank2;

    /// <summary>
    /// Row template for tab 1, built by MakeRankItem. makeTowerRank builds it only while it is
    /// null.
    /// </summary>
    public Transform userListForm;
    /// <summary>
    /// Row template for tab 2, built by MakeRankItem2.
    /// </summary>
    public Transform userListForm2;

    /// <summary>
    /// Rank label of tab 1, assigned in AddMyRankForm. refreshRankLabel returns without changes
    /// while it is null.
    /// </summary>
    public UILabel my_rank_label;
    public UILabel my_rank2_label;

    /// <summary>
    /// Percent label of tab 1, also assigned in AddMyRankForm. refreshRankLabel needs both this
    /// label and the rank label before it writes anything.
    /// </summary>
    public UILabel my_rank_percent_label;
    public UILabel my_rank2_percent_label;

    /// <summary>
    /// Colour tween on the tab 1 label. Its duration is 0, so resetting and enabling it snaps the
    /// label to the "to" colour at once.
    /// </summary>
    public static TweenColor manager1_color;
    public static TweenColor manager2_color;

    /// <summary>
    /// Set by the first PopUp call that gets past the initialize check. It is static, so every
    /// instance sees the same value.
    /// </summary>
    public static bool isInitialize = false;

    /// <summary>
    /// The backdrop. AddMainFrame sets it, and the show, hide, close and reopen code all toggle or
    /// tween it.
    /// </summary>
    Transform formBackground;
    /// <summary>
    /// Set by OnRewardView and cleared by endScale. It decides whether closing also opens the
    /// reward popup.
    /// </summary>
    bool isRewardView = false;

    /// <summary>
    /// Sorted rows for tab 1. The scroll view's row index is used directly as an index into this
    /// list.
    /// </summary>
    private List<stInstanceRankTowerUser> list_rank1 = new List<stInstanceRankTowerUser>();
    /// <summary>
    /// Sorted rows for tab 2, indexed by row in the same way.
    /// </summary>
    private List<stOccupyRank> list_rank2 = new List<stOccupyRank>();

    #endregion

    private void Awake()
	{
		// The popup component survives scene loads, matching the static objects it keeps.
		DontDestroyOnLoad(this);
	}

	/// <summary>
	/// Stores the two prefabs and sets the ready flag. Every Instantiate in the build path clones
	/// one of these prefabs, so this method must run before PopUp.
	/// </summary>
	public void initialize(Transform ParentObj, Transform PrefabNGUIObj, Transform PrefabNGUILabelObj)
	{
		prefabNGUIObject = PrefabNGUIObj;
		bInitializeFlag = true;

		//프리팹으로부터 동적으로 생성해줄 생성될 UILabel 오브젝트의 포인터
		prefabNUGILabelObject = PrefabNGUILabelObj;
	}

    public void PopUp(bool bShow, ePopUpType eType)
    {
		// Calls before initialize() are ignored, because the prefabs would still be null.
		if (false == bInitializeFlag)
		{
			return;
		}

		// Only tower_rank reaches makeTowerRank. bShow is passed through to choose between show
		// and hide.
		switch (eType)
		{
		case ePopUpType.tower_rank:
			makeTowerRank(bShow);
			break;
		}

        if (!isInitialize)
        {
            isInitialize = true;
        }
    }

    /// <summary>
    /// First call builds the whole popup. Later calls reuse it, because towerRankObj is static and
    /// is never cleared here.
    /// </summary>
    void makeTowerRank(bool bShow)
    {
        // Reopen path. It always comes back on tab 1 and replays the open tweens from the start.
        if (null != towerRankObj)
        {
            // This hide path turns the parts off at once. It skips the close tweens and endScale,
            // so the reward flag is not checked here.
            if (!bShow)
            {
                towerRankObj.SetActive(false);
                towerRankObj_subManager1.SetActive(false);
                towerRankObj_subManager2.SetActive(false);
                formBackground.gameObject.SetActive(false);
                return;
            }

            UISprite sprite = towerRankObj_sub1.GetComponent<UISprite>();
            sprite.spriteName = "button_06_3";

            sprite = towerRankObj_sub2.GetComponent<UISprite>();
            sprite.spriteName = "button_06_3_toggle";

            // Only the show path reaches this line, so the popup is shown again here.
            towerRankPositionObj.gameObject.SetActive(true);
            towerRankObj.SetActive(true);
            towerRankObj_subManager1.SetActive(true);
            towerRankObj_subManager2.SetActive(false);
            formBackground.gameObject.SetActive(true);

            // Resets the label colours to match the tab 1 selection: white for tab 1 and 0.8 grey
            // for tab 2.
            manager1_color.to = Color.white;
            manager1_color.duration = 0f;
            manager1_color.ResetToBeginning();
            manager1_color.enabled = true;

            manager2_color.to = new Color(0.8f, 0.8f, 0.8f);
            manager2_color.duration = 0f;
            manager2_color.ResetToBeginning();
            manager2_color.enabled = true;

            TweenAlpha treanAlpha = null;
            TweenScale treanScale = null;

            // These tween components were added during the first build. GetComponent finds them
            // again here and gives them fresh open values.
            treanScale = towerRankObj.gameObject.GetComponent<TweenScale>();
            treanScale.from = ManageScript.PopUpCloseScale;
            treanScale.to = ManageScript.PopUpOpenScale;
            treanScale.duration = ManageScript.PopUpOpenScaleDuration;
            treanScale.animationCurve = ManageScript.PopUpOpenScaleCurve;
            treanScale.style = UITweener.Style.Once;
            // Reopening plays at once. Only the first build uses the configured first delay.
            treanScale.delay = 0;
            // Closing sets endScale on this tween. It is removed here, otherwise the end of the
            // open tween would hide the popup again.
            EventDelegate.Remove(treanScale.onFinished, endScale);
            treanScale.ResetToBeginning();
            treanScale.enabled = true;

            // The frame fades in together with the scale tween. Like the scale tween, it restarts
            // from its beginning.
            treanAlpha = towerRankObj.gameObject.GetComponent<TweenAlpha>();
            treanAlpha.from = ManageScript.PopUpCloseAlpha;
            treanAlpha.to = ManageScript.PopUpOpenAlpha;
            treanAlpha.duration = ManageScript.PopUpOpenAlphaDuration;
            treanAlpha.animationCurve = ManageScript.PopUpOpenAlphaCurve;
            treanAlpha.style = UITweener.Style.Once;
            treanAlpha.delay = 0;
            treanAlpha.ResetToBeginning();
            treanAlpha.enabled = true;

            // The backdrop fades from its closed alpha to its open alpha, using the same settings
            // as the first build.
            treanAlpha = formBackground.gameObject.GetComponent<TweenAlpha>();
            treanAlpha.from = ManageScript.PopUpCloseBackAlpha;
            treanAlpha.to = ManageScript.PopUpOpenBackAlpha;
            treanAlpha.duration = ManageScript.PopUpOpenBackAlphaDuration;
            treanAlpha.animationCurve = ManageScript.PopUpOpenBackAlphaCurve;
            treanAlpha.style = UITweener.Style.Once;
            treanAlpha.delay = 0;
            treanAlpha.ResetToBeginning();
            treanAlpha.enabled = true;

            return;
        }

        #region Default
        // The variables below only give objArray its starting contents. From here on, the build
        // path reads and writes the array alone.
        Transform makeObject = null;

        string strFormName = string.Empty;
        string strLabelName = string.Empty;
        string strSpriteName = string.Empty;
        string strSpriteBundleName = string.Empty;
        Vector2 tempPos = new Vector2(0, 0);
        Vector2 tempScalePer = new Vector2(0, 0);
        Color formColor = Color.black;
        int nLanguageIndex = 30;
        int nType = 0;
        int nDepth = 0;
        // A shared argument array for the build helpers. Slot 0 is the object name, slot 1 the
        // sprite name, slot 2 a language key as text, slot 3 the position, slot 4 the scale, and
        // slot 5 a method or list name. Each step below overwrites the slots it needs before the
        // next call.
        object[] objArray = new object[10]{strFormName, strLabelName, strSpriteName,
            tempPos, tempScalePer, strSpriteBundleName,
            formColor, nLanguageIndex, nType, nDepth};
        #endregion

        // The root is created fresh under the scene's parent object. Every part of the popup
        // except the backdrop is built beneath it.
        towerRankPositionObj = new GameObject("TowerRankPosition");
		towerRankPositionObj.transform.parent = ManageScene.m_Instance.m_ParentObject.transform;
		// Depth 15 puts this panel above the backdrop's panel, which AddMainFrame gives depth 14.
		UIPanel towerRankPositionPanel = towerRankPositionObj.AddComponent<UIPanel>();
        towerRankPositionPanel.depth = 15;
        _sprite = towerRankPositionObj.AddComponent<UISprite>();
        _sprite.type = UISprite.Type.Simple;
        _sprite.depth = 7;
        _sprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(towerRankPositionObj.transform, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(towerRankPositionObj.transform, 1, 1);

        // Values for the main frame: its name, frame sprite, title key, position and scale.
        objArray[0] = "TowerRank";
        objArray[1] = "pop_main_2";
        // This key is kept as text. AddMainFrame turns it back into a number with int.Parse.
        objArray[2] = "6304";
        objArray[3] = new Vector2(0.5f, -0.5f);
        objArray[4] = new Vector2(0.766f, 0.692f);

        // AddMainFrame also builds the dimmed backdrop and stores it in formBackground. That field
        // must be set before any show, hide or tween code uses it.
        makeObject = AddMainFrame(towerRankPositionObj, ref objArray);
        // From this assignment on, a later PopUp call takes the reopen path instead of building
        // again.
        towerRankObj = makeObject.gameObject;

        // The close button is parented to the main frame, so it scales and fades with the frame.
        AddQuitButton(towerRankPositionObj, makeObject);

		//탭버튼 1
		byte byTabNumber = 0;
        // Values for tab 1. Slot 5 names the method that the tab's InvokeUI calls on the tab's own
        // component.
        objArray[0] = "Rank1";
        objArray[1] = "button_06_3";
        objArray[2] = "6305";
        objArray[3] = new Vector2(0.359f, -0.279f);
        objArray[4] = new Vector2(0.206f, 0.05f);
        objArray[5] = "InvokeRank";
        // ++byTabNumber numbers the tabs 1 then 2. AddMyRankForm and the colour setup depend on
        // these exact values. This local hides the field of the same name.
        towerRankObj_subManager1 = AddSubFrames(towerRankPositionObj, makeObject, ref towerRankObj_sub1, ref objArray, ++byTabNumber);

		// Because the tab number is 1 here, this call fills my_rank_label and
		// my_rank_percent_label.
		AddMyRankForm(towerRankPositionObj, towerRankObj_subManager1.transform, byTabNumber);

        #region Active Okay
        // Only slots 0, 3, 4 and 5 are changed here. Slots 1 and 2 still hold the tab button's
        // values.
        objArray[0] = "Rank1List";

        objArray[3] = new Vector2(0.15f, -0.35f);
        objArray[4] = new Vector2(0.715f, 0.5f);
        objArray[5] = "Rank1List";
        #endregion

        int nListCount1 = 0;
        // The list's count argument is not used by AddListInSubForm. The rows are sized later by
        // MakeRank1 from list_rank1.
        AddListInSubForm(towerRankPositionObj, towerRankObj_subManager1.transform, ref objArray, nListCount1, ref scrollviewRank1, ref gridRank1);

		//탭버튼 2
        objArray[0] = "Rank2";
        // Tab 2 starts with the toggle sprite, so it looks unselected next to tab 1.
        objArray[1] = "button_06_3_toggle";
        objArray[2] = "6306";
        objArray[3] = new Vector2(0.638f, -0.279f);
        objArray[4] = new Vector2(0.206f, 0.05f);
        objArray[5] = "InvokeRank";
        // The pre-increment turns the local counter from 1 into 2 before the call.
        towerRankObj_subManager2 = AddSubFrames(towerRankPositionObj, makeObject, ref towerRankObj_sub2, ref objArray, ++byTabNumber);

        // With tab number 2, this call fills my_rank2_label and my_rank2_percent_label.
        AddMyRankForm(towerRankPositionObj, towerRankObj_subManager2.transform, byTabNumber);

        #region Active Okay
        objArray[0] = "Rank2List";

        objArray[3] = new Vector2(0.15f, -0.35f);
        objArray[4] = new Vector2(0.715f, 0.5f);
        objArray[5] = "Rank2List";
        #endregion

        int nListCount2 = 0;
        // Builds the tab 2 scroll view into scrollviewRank2 and gridRank2 if they are still null.
        AddListInSubForm(towerRankPositionObj, towerRankObj_subManager2.transform, ref objArray, nListCount2, ref scrollviewRank2, ref gridRank2);

        // 리워드 View
        Transform rankReward_btn_tr = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, 
            new Vector3(0.0f, 0.0f, -30), Quaternion.identity);
        // The reward button is parented to the main frame, so it moves and fades with it. Its
        // InvokeUI calls OnRewardView on this builder instance.
        rankReward_btn_tr.name = "rewardButton";
        rankReward_btn_tr.parent = makeObject;
        rankReward_btn_tr.localPosition = new Vector3(0.0f, 0.0f, -30);
        InvokeUI rewardButton = rankReward_btn_tr.gameObject.AddComponent<InvokeUI>();
        rewardButton.scriptWithMethodToInvoke = this;
        rewardButton.methodToInvoke = "OnRewardView";
        // This TweenScale is handed to InvokeUI as the button's press-scale tween.
        TweenScale rewardTweenScale = rankReward_btn_tr.gameObject.AddComponent<TweenScale>();
        rewardButton.nguiScaleButton = rewardTweenScale;

        UISprite rankReward_sprite = rankReward_btn_tr.gameObject.GetComponent<UISprite>();
        // The atlas is fetched from the asset bundle manager by folder and prefab name. The same
        // lookup repeats for every sprite built here.
        rankReward_sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        rankReward_sprite.spriteName = "button_01_5";
        rankReward_sprite.type = UISprite.Type.Simple;
        rankReward_sprite.depth = 6;
        rankReward_sprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(rankReward_btn_tr, 0.5f, -0.9f);
        // Sets the button's position and scale with the ManageScript helpers, as for the other
        // widgets.
        ManageScript.setLocalScaleXY(rankReward_btn_tr, 0.297f, 0.078f);


        // The label is a child of the button and anchored to it, so it follows the button's size.
        Transform rankReward_label_tr = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity);
        rankReward_label_tr.name = string.Format("rewardButtonLabel");
        rankReward_label_tr.parent = rankReward_btn_tr;

        UILabel rankReward_label = rankReward_label_tr.GetComponent<UILabel>();
        rankReward_label.depth = 7;
        rankReward_label.pivot = UIWidget.Pivot.Center;
        // The button text comes from language key 6423.
        ManageScript.setLabelfromTable(6423, rankReward_label);
        rankReward_label.alignment = NGUIText.Alignment.Center;
        rankReward_label.SetAnchor(rankReward_btn_tr.gameObject);
        ManageScript.setLocalPositionXY(rankReward_label_tr, rankReward_btn_tr, 0, 0);
        ManageScript.setLocalScaleXY(rankReward_label_tr, rankReward_btn_tr, 1, 1);

        /////////////////////////////////////////////////////////////////////////

        refreshListRank1();
        // The tab 1 list was refreshed on the line above. Both lists are filled before MakeRank1
        // and MakeRank2 pass their counts to the scroll views. Each refresh also writes the
        // my-rank labels, which AddMyRankForm has already built.
        refreshListRank2();

        ManageScript.poppScreenCorrect(towerRankObj.transform);    // 스크린 비율에 따른 조정

        // The row templates must exist before MakeRank1 and MakeRank2, which read their
        // BoxCollider and register them as the template.
        if (null == userListForm)
        {
            // The template is parented to the main frame. The scroll view then uses it as the
            // source for recycled rows.
            MakeRankItem(towerRankObj);
        }

        if (null == userListForm2)
        {
            MakeRankItem2(towerRankObj);
        }

        // The first show opens on tab 1, the same state the reopen path restores.
        towerRankObj.SetActive(true);
        towerRankObj_subManager1.SetActive(true);
        towerRankObj_subManager2.SetActive(false);
        formBackground.gameObject.SetActive(true);

        // Each call registers a row template, sets the grid cell size and passes the current row
        // count to its scroll view.
        MakeRank1();
        MakeRank2();

        // 이펙트 컨트롤
        towerRankObj.transform.localScale = new Vector3(0.00001f, 0.00001f, 0.00001f);
        // Together with the near-zero scale set above, this hides the frame and backdrop. Nothing
        // shows before the delayed open tweens start.
        towerRankObj.gameObject.GetComponent<UISprite>().alpha = 0;
        formBackground.gameObject.GetComponent<UISprite>().alpha = 0;

        // Moves each list back to its top after Init.
        scrollviewRank1.ResetPosition();
        scrollviewRank2.ResetPosition();

        {
        // The tweens built below play once. Each one waits PopUpOpenFirstDelay before it starts.
        TweenScale treanScale = null;
        TweenAlpha treanAlpha = null;

        // These tweens are added only on first build. The reopen path and OnQuit fetch them with
        // GetComponent and rely on them being here.
        treanScale = towerRankObj.gameObject.AddComponent<TweenScale>();
        // Scale runs from the closed value to the open value. The close code in OnQuit runs the
        // same tween in reverse.
        treanScale.from = ManageScript.PopUpCloseScale;
        treanScale.to = ManageScript.PopUpOpenScale;
        treanScale.duration = ManageScript.PopUpOpenScaleDuration;
        treanScale.animationCurve = ManageScript.PopUpOpenScaleCurve;
        treanScale.style = UITweener.Style.Once;
        treanScale.delay = ManageScript.PopUpOpenFirstDelay;

        // A new TweenAlpha for the frame's fade-in. The reopen path and OnQuit later fetch it with
        // GetComponent.
        treanAlpha = towerRankObj.gameObject.AddComponent<TweenAlpha>();
        treanAlpha.from = ManageScript.PopUpCloseAlpha;
        treanAlpha.to = ManageScript.PopUpOpenAlpha;
        treanAlpha.duration = ManageScript.PopUpOpenAlphaDuration;
        treanAlpha.animationCurve = ManageScript.PopUpOpenAlphaCurve;
        treanAlpha.style = UITweener.Style.Once;
        treanAlpha.delay = ManageScript.PopUpOpenFirstDelay;

        // The backdrop's TweenAlpha was added in AddMainFrame, so here it is only reconfigured.
        treanAlpha = formBackground.gameObject.GetComponent<TweenAlpha>();
        treanAlpha.from = ManageScript.PopUpCloseBackAlpha;
        treanAlpha.to = ManageScript.PopUpOpenBackAlpha;
        treanAlpha.duration = ManageScript.PopUpOpenBackAlphaDuration;
        treanAlpha.animationCurve = ManageScript.PopUpOpenBackAlphaCurve;
        treanAlpha.style = UITweener.Style.Once;
        treanAlpha.delay = ManageScript.PopUpOpenFirstDelay;
        // Registers popUpEffectEnd to run when the first backdrop fade ends.
        treanAlpha.SetOnFinished(popUpEffectEnd);
        }
    }

    /// <summary>
    /// Closes first. endScale sees the flag after the close tween ends and then opens the reward
    /// popup.
    /// </summary>
    void OnRewardView()
    {
        // Must be set before OnQuit, because endScale reads it when the close tween finishes.
        isRewardView = true;
        OnQuit();
    }

    /// <summary>
    /// Has an empty body. It is the finish callback of the first backdrop fade-in, so nothing extra
    /// happens when that fade ends.
    /// </summary>
    void popUpEffectEnd()
    {
    }

	/// <summary>
	/// Builds a tab's my-rank strip inside that tab's Manager: a background sprite and three
	/// labels. The layout is the same for both tabs, and tabnumber only chooses which pair of
	/// fields gets the rank label and the percent label.
	/// </summary>
	void AddMyRankForm(GameObject positionObj, Transform mainform, byte tabnumber)
	{
		#region 내 정보 표시 창.
		// The strip background is cloned at z -30 and placed as a child of the tab's container.
		Transform myRankBackground = (Transform)Instantiate(prefabNGUIObject, new Vector3(0, 0, -30), Quaternion.identity);
		myRankBackground.name = "myRank";
		myRankBackground.parent = mainform;
		myRankBackground.localPosition = new Vector3(0, 0, -30);

		UISprite myRanktextSprite = myRankBackground.gameObject.GetComponent<UISprite>();
		myRanktextSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		myRanktextSprite.spriteName = "outline_04_4";
		myRanktextSprite.type = UISprite.Type.Simple;
		myRanktextSprite.depth = 12;
		myRanktextSprite.pivot = UIWidget.Pivot.TopLeft;
		ManageScript.setLocalPositionXY(myRankBackground, 0.283f, -0.316f);				// 최상단
		ManageScript.setLocalScaleXY(myRankBackground, 0.565f, 0.025f);

		// The first label shows the fixed text of key 6314 and is not stored, so nothing updates
		// it later.
		Transform my_rank_Label = (Transform)Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
		my_rank_Label.name = string.Format("myRankLabel");
		my_rank_Label.parent = mainform;

		UILabel myRankLabel = my_rank_Label.GetComponent<UILabel>();
		myRankLabel.pivot = UIWidget.Pivot.Right;
		myRankLabel.alignment = NGUIText.Alignment.Right;
		myRankLabel.depth = 13;
		// The label text comes from key 6314, read with the dictionary indexer. A missing key
		// would throw here.
		ManageScript.setLabelfromTable(6314,
			myRankLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6314].getString());
		ManageScript.setLocalPositionXY(my_rank_Label, 0.497f, -0.328f);
		ManageScript.setLocalScaleXY(my_rank_Label, 0.234f, 0.04f);

		// The second label is the rank value. It starts as key 6315 formatted with 0, and
		// refreshRankLabel replaces it with the real rank.
		my_rank_Label = (Transform)Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
		my_rank_Label.name = string.Format("myRankLabel");
		my_rank_Label.parent = mainform;

		myRankLabel = my_rank_Label.GetComponent<UILabel>();
		myRankLabel.pivot = UIWidget.Pivot.Right;
		myRankLabel.alignment = NGUIText.Alignment.Right;
		myRankLabel.depth = 13;
		ManageScript.setLabelfromTable(6315,
			myRankLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6315].getString(), 0));
		// Both branches use the same position and scale. They differ only in which field keeps the
		// label.
		if (tabnumber == 1)
		{
			ManageScript.setLocalPositionXY(my_rank_Label, 0.613f, -0.329f);
			ManageScript.setLocalScaleXY(my_rank_Label, 0.222f, 0.04f);
			my_rank_label = myRankLabel;
		}
		else
		{
			ManageScript.setLocalPositionXY(my_rank_Label, 0.613f, -0.329f);
			ManageScript.setLocalScaleXY(my_rank_Label, 0.222f, 0.04f);
			my_rank2_label = myRankLabel;
		}

        // The percent label also starts with the 6315 format. refreshRankLabel switches it to the
        // 6448 format with the percent value.
        if(tabnumber == 1)
        {
            // Left-aligned, so the percent text sits just to the right of the right-aligned rank
            // label.
            my_rank_Label = (Transform)Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
            my_rank_Label.name = string.Format("myRankPercentLabel");
            my_rank_Label.parent = mainform;

            myRankLabel = my_rank_Label.GetComponent<UILabel>();
            myRankLabel.pivot = UIWidget.Pivot.Left;
            myRankLabel.alignment = NGUIText.Alignment.Left;
            myRankLabel.depth = 13;
            ManageScript.setLabelfromTable(6315,
                myRankLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6315].getString(), 0));
            ManageScript.setLocalPositionXY(my_rank_Label, 0.665f, -0.329f);
            ManageScript.setLocalScaleXY(my_rank_Label, 0.186f, 0.04f);
            my_rank_percent_label = myRankLabel;
        }
        else
        {
            // Tab 2 copy of the percent label, stored in my_rank2_percent_label.
            my_rank_Label = (Transform)Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
            my_rank_Label.name = string.Format("myRankPercentLabel");
            my_rank_Label.parent = mainform;

            myRankLabel = my_rank_Label.GetComponent<UILabel>();
            myRankLabel.pivot = UIWidget.Pivot.Left;
            myRankLabel.alignment = NGUIText.Alignment.Left;
            myRankLabel.depth = 13;
            ManageScript.setLabelfromTable(6315,
                myRankLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6315].getString(), 0));
            ManageScript.setLocalPositionXY(my_rank_Label, 0.665f, -0.329f);
            ManageScript.setLocalScaleXY(my_rank_Label, 0.186f, 0.04f);
            my_rank2_percent_label = myRankLabel;
        }
		#endregion
	}

	/// <summary>
	/// Tab 1 ranks by the highest floor reached. Any other value ranks by floors occupied. If
	/// either label has not been built yet, the call does nothing.
	/// </summary>
	public void refreshRankLabel(byte byTabNumber)
	{
		// Rank 0 is the "no rank" value that hides both labels further down.
		int nUserMyRank = 0;
		// Holds the percent value that is formatted with key 6448.
		float nUserMyPercent = 0;
		if (byTabNumber == 1)		// 도달 기준으로 순위를 구합니다.
		{
			if (null == my_rank_label)
				return ;
            if (null == my_rank_percent_label)
                return;

			bool bIn = false;
			// The refresh methods always add the local user, so normally their rank is their
			// position in the sorted loaded list, counted from 1.
			for (int i = 0; i < list_rank1.Count; ++i)
			{
				// The user is found by comparing each row's userId with the logged-in user's id.
				if (list_rank1[i].userId == ManageScript.MyInformation.myInfo._m_User.m_nUserId)
				{
					// The rank is the list position counted from 1. For example, a user at index 4
					// is shown as rank 5.
					nUserMyRank = i + 1;
					bIn = true;
					break;
				}
			}

			// If the user is not in the loaded list, the rank falls back to the value kept in
			// MyInformation.
			if (bIn == false)
			{
				// Falls back to the rank kept in MyInformation when the local user is not in the
				// loaded list.
				nUserMyRank = ManageScript.MyInformation.MyTowerRank;
			}

			// The percent always comes from MyInformation, even when the rank comes from the list.
			nUserMyPercent = ManageScript.MyInformation.MyTowerRankPercent;
			// Both labels are rewritten before the zero check, so the text is current once they
			// are shown again.
			my_rank_label.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6315].getString(), nUserMyRank);
			my_rank_percent_label.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6448].getString(), nUserMyPercent);

            // A rank of 0 means there is no rank to show, so both the rank label and the percent
            // label are hidden.
            if(nUserMyRank == 0)
            {
                my_rank_label.enabled = false;
                my_rank_percent_label.enabled = false;
            }
            else
            {
                my_rank_label.enabled = true;
                my_rank_percent_label.enabled = true;
            }
		}
		else						// 최초 점령 기준으로 순위를 구합니다.
		{
			if (null == my_rank2_label)
				return;
            if (null == my_rank2_percent_label)
                return;

            bool bIn = false;
			// Same position lookup as for tab 1, run on the occupy list.
			for (int i = 0; i < list_rank2.Count; ++i)
			{
				if (list_rank2[i].userId == ManageScript.MyInformation.myInfo._m_User.m_nUserId)
				{
					nUserMyRank = i + 1;
					bIn = true;
					break;
				}
			}

			if (bIn == false)
			{
				// The fallback for the occupy ranking is MyTowerRank_Owner.
				nUserMyRank = ManageScript.MyInformation.MyTowerRank_Owner;
			}

			// The percent for the occupy ranking is MyTowerRankPercent_Owner.
			nUserMyPercent = ManageScript.MyInformation.MyTowerRankPercent_Owner;
			my_rank2_label.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6315].getString(), nUserMyRank);
			my_rank2_percent_label.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6448].getString(), nUserMyPercent);

            // As for tab 1, a rank of 0 hides both labels and any other rank shows them.
            if (nUserMyRank == 0)
            {
                my_rank2_label.enabled = false;
                my_rank2_percent_label.enabled = false;
            }
            else
            {
                my_rank2_label.enabled = true;
                my_rank2_percent_label.enabled = true;
            }
		}
	}

    /// <summary>
    /// Builds one tab button and returns an empty "Manager" object that holds that tab's content. A
    /// new MakePopUpTowerRank is added to the button with its own byTabNumber, so InvokeRank runs
    /// on that component and not on this one. This is why the popup objects, scroll views and
    /// tweens it needs are static.
    /// </summary>
    GameObject AddSubFrames(GameObject positionObj, Transform mainForm, ref GameObject MakedGameObject, ref object[] subFrameInfo, byte tabNumber)
    {
        Transform makeObject = null;
        Transform makeLabelObject = null;
        InvokeUI makeObjectInvoke = null;
        UISprite sprite = null;
        MakePopUpTowerRank makeObjectPopScript = null;
        UILabel uiLabel = null;
        TweenScale tweenScaleButton = null;

        Vector2 tempPos = new Vector2(0f, 0f);
        Vector2 tempScalePer = new Vector2(0f, 0f);

        // The tab button is cloned at z -30 and made a child of the main frame.
        makeObject = (Transform)Instantiate(prefabNGUIObject, new Vector3(0, 0, -30), Quaternion.identity);
        makeObject.name = (string)subFrameInfo[0];
        makeObject.parent = mainForm;				// Form.
        makeObject.localPosition = new Vector3(0, 0, -30);

        // This component never gets initialize() called, so it only uses static state and its own
        // byTabNumber.
        makeObjectPopScript = makeObject.gameObject.AddComponent<MakePopUpTowerRank>();
        // The new component never receives initialize, so its PopUp would return at once. It only
        // serves as the target for InvokeRank.
        makeObjectPopScript.byTabNumber = tabNumber;


        //InvokeUI way
        makeObjectInvoke = makeObject.gameObject.AddComponent<InvokeUI>();
        makeObjectInvoke.scriptWithMethodToInvoke = makeObjectPopScript;
        // Slot 5 holds the method name that InvokeUI calls on the tab's component.
        makeObjectInvoke.methodToInvoke = (string)subFrameInfo[5];
        // This TweenScale is handed to InvokeUI as the button's press-scale tween.
        tweenScaleButton = makeObject.gameObject.AddComponent<TweenScale>();
        makeObjectInvoke.nguiScaleButton = tweenScaleButton;

        //여기는 밑에 프리팹 설정
        sprite = makeObject.gameObject.GetComponent<UISprite>();
        //respectively..
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        // Slot 1 is the starting sprite: "button_06_3" for tab 1 and the toggle variant for tab 2.
        sprite.spriteName = (string)subFrameInfo[1];
        if ((((string)subFrameInfo[1]).Equals("button_06_3_toggle") ||
            ((string)subFrameInfo[1]).Equals("button_06_3")))
        {
            sprite.type = UISprite.Type.Simple;
        }
        else
        {
            sprite.type = UISprite.Type.Simple;
        }
        sprite.depth = 12;
        sprite.pivot = UIWidget.Pivot.Center;

        // Slots 3 and 4 hold the button's position and scale.
        tempPos = (Vector2)subFrameInfo[3];
        tempScalePer = (Vector2)subFrameInfo[4];
        ManageScript.setLocalPositionXY(makeObject, tempPos.x, tempPos.y);
        ManageScript.setLocalScaleXY(makeObject, tempScalePer.x, tempScalePer.y);

        makeLabelObject = (Transform)Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
        makeLabelObject.name = string.Format((string)subFrameInfo[0] + "Label");
        makeLabelObject.parent = makeObject;				// Form.
        uiLabel = makeLabelObject.GetComponent<UILabel>();
        uiLabel.depth = 13;
        // int.Parse throws FormatException if slot 2 does not hold a whole number. Here it holds
        // "6305" or "6306".
        ManageScript.setLabelfromTable(int.Parse((string)subFrameInfo[2]), uiLabel);
        uiLabel.alignment = NGUIText.Alignment.Center;
        ManageScript.setLocalPositionXY(makeLabelObject, makeObject, 0, 0);
        // The label covers about 76% of the button's width and 60% of its height.
        ManageScript.setLocalScaleXY(makeLabelObject, makeObject, 0.758f, 0.604f);

        // Tab 1 starts selected with a white label, and tab 2 starts dimmed to 0.8 grey.
        // InvokeRank swaps these colours.
        if (tabNumber == 1)
        {
            // The colour tween is created here with duration 0, so later resets act as instant
            // colour changes.
            manager1_color = makeLabelObject.gameObject.AddComponent<TweenColor>();
            manager1_color.to = Color.white;
            manager1_color.duration = 0f;
        }
        else
        {
            manager2_color = makeLabelObject.gameObject.AddComponent<TweenColor>();
            manager2_color.to = new Color(0.8f, 0.8f, 0.8f);
            manager2_color.duration = 0f;
        }

        // An empty container parented to the main frame. AddMyRankForm and AddListInSubForm build
        // this tab's content inside it, and showing or hiding it switches the whole tab.
        GameObject manager = new GameObject("Manager");
        manager.transform.parent = mainForm.transform;

        // The tab button goes back through the ref parameter, into towerRankObj_sub1 or
        // towerRankObj_sub2.
        MakedGameObject = makeObject.gameObject;

        // The container gets the same position and unit scale as the position root.
        ManageScript.setLocalPositionXY(manager.transform, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(manager.transform, 1, 1);

        return manager;
    }

    /// <summary>
    /// Builds the scroll view only when the given reference is still null, so a second call with
    /// the same reference adds nothing.
    /// </summary>
    void AddListInSubForm(GameObject positionObj, Transform subForm, ref object[] ListFrameInfo, int ListCount, ref UIDraggablePanel2 scrollview, ref UIGrid grid)
    {
        UISprite _sprite = null;
        GameObject scrollView = null;

        // On a first build the passed static is still null, so the full view is created.
        if (null == scrollview)
        {
            // An invisible sized sprite that marks the list's area inside the tab.
            GameObject scrollViewSize = new GameObject("scrollViewSize");
            scrollViewSize.transform.parent = subForm;

            _sprite = scrollViewSize.AddComponent<UISprite>();
            _sprite.type = UISprite.Type.Simple;
            _sprite.depth = 11;
            _sprite.pivot = UIWidget.Pivot.TopLeft;
            ManageScript.setLocalPositionXY(scrollViewSize.transform, 0.131f, -0.352f);
            ManageScript.setLocalScaleXY(scrollViewSize.transform, 0.738f, 0.433f);

            // scrollView was set to null just above, so a new object is created on every run of
            // this block.
            if (null == scrollView)
                scrollView = new GameObject("ScrollView");
            scrollView.transform.parent = scrollViewSize.transform;

            // The panel's soft clip is anchored to scrollViewSize, so the visible area follows
            // that sprite's rect.
            scrollview = scrollView.AddComponent<UIDraggablePanel2>();
            scrollview.springDampenUserAmount = 1;
            scrollview.isTopPivot = true;
            scrollview.panel.alpha = 1;
            // Depth 17 draws the list above the popup panel (15) and the backdrop panel (14).
            scrollview.panel.depth = 17;
            // Soft clipping hides rows outside the panel's area, with soft edges.
            scrollview.panel.clipping = UIDrawCall.Clipping.SoftClip;
            // Only vertical movement is allowed.
            scrollview.movement = UIScrollView.Movement.Vertical;

            scrollview.panel.SetAnchor(scrollViewSize.transform);

            scrollview.scrollWheelFactor = 0.4f;
            // Both lists send their drag end to this same instance. OnDragFinished works out the
            // active list itself.
            scrollview.onDragFinished = OnDragFinished;

            // The ScrollView object gets its own sprite, sized to match scrollViewSize.
            _sprite = scrollView.AddComponent<UISprite>();
            _sprite.type = UISprite.Type.Simple;
            _sprite.depth = 11;
            _sprite.pivot = UIWidget.Pivot.TopLeft;
            ManageScript.setLocalPositionXY(scrollView.transform, scrollViewSize.transform, 0, 0);
            ManageScript.setLocalScaleXY(scrollView.transform, scrollViewSize.transform, 1, 1);


            //scrollGrid
            GameObject grid_go = new GameObject("grid");
            // The grid is a child of the scroll view, so its rows move when the view is dragged.
            // Its cell sizes are set later in MakeRank1 and MakeRank2.
            grid_go.transform.parent = scrollView.transform;

            grid = grid_go.AddComponent<UIGrid>();
            grid.arrangement = UIGrid.Arrangement.Vertical;

            ManageScript.setLocalPositionXY(grid_go.transform, scrollView.transform, 0, 0);
            ManageScript.setLocalScaleXY(grid_go.transform, scrollView.transform, 1, 1);


            // A transparent full-size sprite with a collider and UIDragScrollView, so a drag on
            // empty space still scrolls the list.
            Transform dragPanel = new GameObject("dragForm").transform;
            dragPanel.parent = scrollView.transform;

            // UIDragScrollView passes drags on this object to the scroll view it belongs to.
            dragPanel.gameObject.AddComponent<UIDragScrollView>();
            dragPanel.gameObject.AddComponent<BoxCollider>();

            _sprite = dragPanel.gameObject.AddComponent<UISprite>();
            _sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
            _sprite.spriteName = " ";
            _sprite.depth = 30;
            _sprite.pivot = UIWidget.Pivot.TopLeft;
            // With auto-resize on, the box collider follows the sprite's size, so the whole sprite
            // area accepts drags.
            _sprite.autoResizeBoxCollider = true;

            // runOnlyOnce is false, so the anchor keeps repositioning the drag area. Its offset
            // equals the position given to scrollViewSize above.
            UIAnchor _anchor = dragPanel.gameObject.AddComponent<UIAnchor>();
            _anchor.runOnlyOnce = false;
            _anchor.side = UIAnchor.Side.TopLeft;
            _anchor.relativeOffset = new Vector2(0.131f, -0.352f);

            ManageScript.setLocalScaleXY(dragPanel, scrollView.transform, 1, 1);

            // The scroll bar is cloned from the scene manager's prefab at z -10.
            Object scrollBarObj = Instantiate(ManageScene.m_Instance.m_PrefabNGUIScrollBar, new Vector3(0, 0, -10), Quaternion.identity);
            // The instantiated scroll bar is found again by name to get its GameObject.
            GameObject scrollBarObj_Copy = GameObject.Find(scrollBarObj.name);
            // The scroll bar is parented to the tab's container, so it hides together with its
            // tab.
            scrollBarObj_Copy.transform.parent = subForm;
            scrollBarObj_Copy.name = "ScrollBar";

            scrollBarObj_Copy.transform.localPosition = new Vector3(0, 0, -10);
            // The result includes the scroll bar's own transform, and its position in the array is
            // not assumed. The branches below locate the root by name and treat the entry named
            // Foreground as the thumb and the remaining one as the track.
            Transform[] childObjs = scrollBarObj_Copy.GetComponentsInChildren<Transform>();
            GameObject foreGround = null;
            GameObject bacGround = null;
            // The code expects three transforms: the root and two children. If the order is
            // ScrollBar, Background, Foreground, the first test passes and the inner check falls
            // through to index 2 for the thumb. If neither index 0 nor index 1 is the root, the
            // first two entries are the children.
            if (childObjs[0].name == "ScrollBar")
            {
                if (childObjs[1].name == "Foreground")
                {
                    foreGround = childObjs[1].gameObject;
                    bacGround = childObjs[2].gameObject;
                }
                else
                {
                    foreGround = childObjs[2].gameObject;
                    bacGround = childObjs[1].gameObject;
                }
            }
            else if (childObjs[1].name == "ScrollBar")
            {
                if (childObjs[0].name == "Foreground")
                {
                    foreGround = childObjs[0].gameObject;
                    bacGround = childObjs[2].gameObject;
                }
                else
                {
                    foreGround = childObjs[2].gameObject;
                    bacGround = childObjs[0].gameObject;
                }
            }
            else
            {
                if (childObjs[0].name == "Foreground")
                {
                    foreGround = childObjs[0].gameObject;
                    bacGround = childObjs[1].gameObject;
                }
                else
                {
                    foreGround = childObjs[1].gameObject;
                    bacGround = childObjs[0].gameObject;
                }
            }

            UISprite foreGroundSprite = foreGround.GetComponent<UISprite>();
            foreGroundSprite.spriteName = "scroll_front_1";
            // Anchors the thumb to the scroll view. Left relative 1 and right relative 1.01 make
            // it a strip 1% as wide as the view, just outside the view's right edge.
            foreGroundSprite.SetAnchor(scrollView, 0, 0, 0, 0);
            foreGroundSprite.leftAnchor.relative = 1;
            foreGroundSprite.rightAnchor.relative = 1.01f;
            // Depth 16 draws the thumb under the list panel's depth of 17.
            foreGroundSprite.depth = 16;

            // Only the thumb is shown. The track is hidden.
            bacGround.SetActive(false);

            UIScrollBar scrollBar = scrollBarObj_Copy.GetComponent<UIScrollBar>();
            // Fills top to bottom, and value 0 puts the thumb at the top to match the list's
            // starting position.
            scrollBar.fillDirection = UIProgressBar.FillDirection.TopToBottom;
            scrollBar.value = 0;

            scrollview.verticalScrollBar = scrollBar;
            // The bar only shows while the list is being dragged.
            scrollview.showScrollBars = UIScrollView.ShowCondition.WhenDragging;
        }
    }

    #region # Scroll View Item set #
    /// <summary>
    /// Each row has the size of the template's BoxCollider, and the grid uses those cell sizes to
    /// place recycled rows. The callback fills a row from list_rank1 at the given index.
    /// </summary>
    void MakeRank1()
    {
        // Adds the list-item component to the template. makeTowerRank calls this method only on
        // its first build.
        userListForm.gameObject.AddComponent<cUIScrollListBase>();

        scrollviewRank1.TemplatePrefab = userListForm.gameObject;
        scrollviewRank1.Grid = gridRank1;
        scrollviewRank1.mFirstPositionInit = true;

        BoxCollider _boxCollider;
        Vector3 boxSize;
        // The template is cloned from the sprite prefab, and this code expects a BoxCollider on
        // it. Its size becomes the grid cell size.
        _boxCollider = userListForm.gameObject.GetComponent<BoxCollider>();
        boxSize = _boxCollider.size;
        scrollviewRank1.Grid.cellHeight = boxSize.y;
        scrollviewRank1.Grid.cellWidth = boxSize.x;
        // The view starts with list_rank1.Count rows. For each row it places, the callback fills
        // that row from list_rank1 at the row's index, so changes to the list show the next time a
        // row is filled.
        scrollviewRank1.Init(list_rank1.Count, (item, index) =>
        {
            SetRankData(item.Target.transform, index);
        });
    }

    /// <summary>
    /// Does the same as MakeRank1 for the occupy tab: it uses userListForm2, gridRank2 and
    /// list_rank2, and fills rows with SetRankData2.
    /// </summary>
    void MakeRank2()
    {
        userListForm2.gameObject.AddComponent<cUIScrollListBase>();

        scrollviewRank2.TemplatePrefab = userListForm2.gameObject;
        scrollviewRank2.Grid = gridRank2;
        scrollviewRank2.mFirstPositionInit = true;

        BoxCollider _boxCollider;
        Vector3 boxSize;
        _boxCollider = userListForm2.gameObject.GetComponent<BoxCollider>();
        boxSize = _boxCollider.size;
        // The cell height and width come from the tab 2 template's collider, just as for tab 1.
        scrollviewRank2.Grid.cellHeight = boxSize.y;
        scrollviewRank2.Grid.cellWidth = boxSize.x;
        scrollviewRank2.Init(list_rank2.Count, (item, index) =>
        {
            SetRankData2(item.Target.transform, index);
        });
    }

    /// <summary>
    /// Fills one recycled row. It stops at the first missing child, so fields after it keep their
    /// previous values.
    /// </summary>
    void SetRankData(Transform rankForm, int index)
    {
        Transform user_back = null;
        Transform user = null;

        UILabel uiLabel = null;
        UISprite uiSprite = null;

        // index is the row's position in the sorted list, starting at 0 for first place.
        stInstanceRankTowerUser enemyItemData = list_rank1[index];

        // Children are found by the names given in MakeRankItem. The character icon sits under the
        // User Image Back object.
        user_back = rankForm.FindChild("User Image Back");
        user = user_back.FindChild("User Image");

        if (null == user)
        {
            return;
        }

        // 이미지 세팅
        uiSprite = user.gameObject.GetComponent<UISprite>();
        uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("characterList_renewal/", "prefab_character-i")).GetComponent<UIAtlas>();

        // The icon sprite name is "i" followed by char1. For example, char1 = 12 gives "i12".
        uiSprite.spriteName = string.Format("i{0}", enemyItemData.char1);
        // From here on uiSprite points at the row's own background sprite, not at the icon.
        uiSprite = rankForm.gameObject.GetComponent<UISprite>();
        // Even and odd rows alternate between two slot backgrounds.
        if (index % 2 == 0)
        {
            uiSprite.spriteName = "pop_main_2_slot_01";
        }
        else
        {
            uiSprite.spriteName = "pop_main_2_slot_02";
        }
        // 이미지 세팅

        // 아이디 세팅
        user = rankForm.FindChild("User NameLabel");
        if (null == user)
        {
            return;
        }

        // The name is written through the 6003 format, the same key MakeRankItem used for its
        // placeholder.
        uiLabel = user.gameObject.GetComponent<UILabel>();
        uiLabel.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6003].getString(), enemyItemData.userName);

        // 아이디 끝

        // 랭킹 이미지 및 숫자 세팅
        user_back = rankForm.FindChild("User Image Back");
        // The icon path is looked up again, with null checks this time, to reach the rank badge
        // under it.
        if (null == user_back)
        {
            return;
        }
        user = user_back.FindChild("User Image");
        if (null == user)
        {
            return;
        }

        //랭킹 이미지
        user = user.FindChild("User RankImage");
        if (null == user)
        {
            return;
        }

        // The badge sprite depends on the row's index, not on any score value.
        uiSprite = user.GetComponent<UISprite>();
        // The first three places get their own icons. Every later row shares the fourth icon.
        if (index == 0)
        {
            uiSprite.spriteName = "1st_icon";
        }
        else if (index == 1)
        {
            uiSprite.spriteName = "2st_icon";
        }
        else if (index == 2)
        {
            uiSprite.spriteName = "3st_icon";
        }
        else
        {
            uiSprite.spriteName = "4st_icon";
        }

        //랭킹 숫자
        user = user.FindChild("User RankNumber");
        if (null == user)
        {
            return;
        }
        // The rank number is index + 1, so the first row shows 1 and the tenth row shows 10.
        uiLabel = user.GetComponent<UILabel>();
        uiLabel.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6332].getString(), index + 1);
        // 랭킹 이미지 숫자 끝

        // 도달 층수 세팅
        user = rankForm.FindChild("User RankData");
        if (null == user)
        {
            return;
        }

        // The highest floor reached is written through the 6316 format.
        uiLabel = user.GetComponent<UILabel>();
        uiLabel.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6316].getString(), enemyItemData.floorMax);

        // 도달 층수 세팅 끝

        // 도전 시간 세팅
        user = rankForm.FindChild("User Time");
        // The time value goes into the object named "User Time". The "User TimeLabel" object built
        // next to it is not changed here.
        if (null == user)
        {
            return;
        }

        uiLabel = user.GetComponent<UILabel>();

        string timeString;
        // totalPlayedTime is in milliseconds. Anything under 1 ms shows as zero seconds.
        if (enemyItemData.totalPlayedTime < 1)
        {
            timeString = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6320].getString(), 0);
        }
        else if (enemyItemData.totalPlayedTime > (60000 * 60))
        {
            // Example for the hours branch: 3,725,000 ms gives 1 hour, 2 minutes and 5 seconds.
            // The test is strictly greater, so exactly 3,600,000 ms goes to the minutes branch and
            // shows 60 minutes and 0 seconds.
            int hour = Mathf.FloorToInt(enemyItemData.totalPlayedTime / 1000 / 60 / 60f);
            int minuate = Mathf.FloorToInt((enemyItemData.totalPlayedTime - (hour * 1000 * 60 * 60f)) / 1000f / 60f);
            int second = Mathf.FloorToInt((enemyItemData.totalPlayedTime - (hour * 1000 * 60 * 60f) - (minuate * 1000 * 60)) / 1000f);
            string hourString = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6318].getString(), hour);
            string minuateString = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6319].getString(), minuate);
            string secondString = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6320].getString(), second);
            // The three parts are joined with single spaces, in the order hours, minutes, seconds.
            timeString = string.Format(hourString + " " + minuateString + " " + secondString);
        }
        else if (enemyItemData.totalPlayedTime > (60000))
        {
            // Example for the minutes branch: 125,400 ms gives 2 minutes and floor(5.4) = 5
            // seconds.
            int minuate = Mathf.FloorToInt(enemyItemData.totalPlayedTime / 1000 / 60f);
            int second = Mathf.FloorToInt((enemyItemData.totalPlayedTime - (minuate * 1000 * 60)) / 1000f);
            string minuateString = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6319].getString(), minuate);
            string secondString = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6320].getString(), second);
            timeString = string.Format(minuateString + " " + secondString);
        }
        else
        {
            // At 60,000 ms or less, only whole seconds are shown. For example, 59,900 ms shows 59.
            int second = Mathf.FloorToInt(enemyItemData.totalPlayedTime / 1000f);
            timeString = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6320].getString(), second);
        }
        // Every branch ends with one string in timeString, which is written to the label here.
        uiLabel.text = timeString;

        // 도전 시간 세팅 끝
    }

    /// <summary>
    /// Same as SetRankData, for the occupy list. The floor label shows the count of floors
    /// occupied.
    /// </summary>
    void SetRankData2(Transform rankForm, int index)
    {
        Transform user_back = null;
        Transform user = null;

        UILabel uiLabel = null;
        UISprite uiSprite = null;

        // Reads the occupy row at the same index the scroll view asked for.
        stOccupyRank enemyItemData = list_rank2[index];

        user_back = rankForm.FindChild("User Image Back");
        user = user_back.FindChild("User Image");

        if (null == user)
        {
            return;
        }

        // 이미지 세팅
        uiSprite = user.gameObject.GetComponent<UISprite>();
        uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("characterList_renewal/", "prefab_character-i")).GetComponent<UIAtlas>();

        // The icon name is built the same way as in SetRankData, from the row's char1.
        uiSprite.spriteName = string.Format("i{0}", enemyItemData.char1);
        uiSprite = rankForm.gameObject.GetComponent<UISprite>();
        // The even and odd slot backgrounds alternate here as well.
        if (index % 2 == 0)
        {
            uiSprite.spriteName = "pop_main_2_slot_01";
        }
        else
        {
            uiSprite.spriteName = "pop_main_2_slot_02";
        }
        // 이미지 세팅 끝

        // 아이디 세팅
        user = rankForm.FindChild("User NameLabel");
        if (null == user)
        {
            return;
        }

        uiLabel = user.gameObject.GetComponent<UILabel>();

        // Occupy rows use name format 6004, matching the placeholder in MakeRankItem2.
        uiLabel.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6004].getString(), enemyItemData.userName);
        // 아이디 끝

        // 랭킹 이미지 및 숫자 세팅
        user_back = rankForm.FindChild("User Image Back");
        if (null == user_back)
        {
            return;
        }
        user = user_back.FindChild("User Image");
        if (null == user)
        {
            return;
        }

        //랭킹 이미지
        user = user.FindChild("User RankImage");
        if (null == user)
        {
            return;
        }

        uiSprite = user.GetComponent<UISprite>();
        // The rank badges follow the same index rules as on tab 1.
        if (index == 0)
        {
            uiSprite.spriteName = "1st_icon";
        }
        else if (index == 1)
        {
            uiSprite.spriteName = "2st_icon";
        }
        else if (index == 2)
        {
            uiSprite.spriteName = "3st_icon";
        }
        else
        {
            uiSprite.spriteName = "4st_icon";
        }

        //랭킹 숫자
        user = user.FindChild("User RankNumber");
        if (null == user)
        {
            return;
        }
        uiLabel = user.GetComponent<UILabel>();
        // The rank number is again index + 1.
        uiLabel.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6332].getString(), index + 1);
        // 랭킹 이미지 숫자 끝

        // 도달 층수 세팅
        user = rankForm.FindChild("User Rank Back");
        // The rank back strip is only checked for presence. If it is missing, the floor count is
        // not written.
        if (null == user)
        {
            return;
        }
        user = rankForm.FindChild("User RankData");
        if (null == user)
        {
            return;
        }

        uiLabel = user.GetComponent<UILabel>();

        // The count of occupied floors is written through the 6321 format.
        uiLabel.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6321].getString(), enemyItemData.nFloorCount);

        // 도달 층수 세팅 끝
    }
    #endregion

    #region #PopupMethodStart
    /// <summary>
    /// Builds two separate objects. The backdrop is stored in formBackground and parented to the
    /// scene's parent object, beside the position root. The main frame is parented to the position
    /// root and returned. The frame also gets its title, the reset countdown and the countdown's
    /// background strip.
    /// </summary>
    private Transform AddMainFrame(GameObject positionObj, ref object[] mainFrameInfo)
    {
        Transform makeObject = null;
        Transform makeLabelObject = null;
        UISprite sprite = null;
        UILabel uiLabel = null;
        TweenColor treanColor = null;
        TweenAlpha treanAlpha = null;

        Vector2 tempPos = new Vector2(0f, 0f);
        Vector2 tempScalePer = new Vector2(0f, 0f);

        string tmpString = string.Empty;

        makeObject = (Transform)Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
        makeObject.name = string.Format("Back");
        // The backdrop is parented to the scene root and not to the position root, so it has its
        // own panel and its own stacking.
        makeObject.parent = ManageScene.m_Instance.m_ParentObject.transform;				// Form.
        makeObject.localPosition = new Vector3(0f, 0f, -45);
        formBackground = makeObject;

        UIPanel uiPanel = makeObject.gameObject.AddComponent<UIPanel>();
        // Depth 14 keeps the backdrop panel under the popup panel, which has depth 15.
        uiPanel.depth = 14;

        // The collider on the full-screen backdrop catches touches, so nothing behind the popup
        // can be pressed.
        NGUITools.AddWidgetCollider(makeObject.gameObject);

        sprite = makeObject.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        sprite.spriteName = "game_box_4";
        // Sprite depth 7 applies inside the backdrop's own panel.
        sprite.depth = 7;
        sprite.type = UISprite.Type.Simple;
        sprite.pivot = UIWidget.Pivot.TopLeft;

        treanColor = makeObject.gameObject.GetComponent<TweenColor>();
        // A TweenColor on this object would override the black colour set below, so it is removed
        // first.
        if (null != treanColor)
        {
            Destroy(treanColor);
        }

        sprite.color = Color.black;

        treanAlpha = makeObject.gameObject.AddComponent<TweenAlpha>();
        // From and to are both 0.7, so the tween holds the backdrop at 70% alpha until the open or
        // close code sets real values.
        treanAlpha.to = treanAlpha.from = 0.7f;

        ManageScript.setLocalPositionXY(makeObject, -0.1f, 0.1f);
        // The 1.2 scale with a -0.1 offset makes the backdrop overhang the screen on every side.
        ManageScript.setLocalScaleXY(makeObject, 1.2f, 1.2f);

        // The main frame sits at local z -54.5 under the position root, in front of the backdrop.
        makeObject = (Transform)Instantiate(prefabNGUIObject, new Vector3(0, 0, -9.5f), Quaternion.identity);
        makeObject.name = (string)mainFrameInfo[0];
        makeObject.parent = positionObj.transform;				// Form.
        makeObject.localPosition = new Vector3(0f, 0f, -54.5f);

        sprite = makeObject.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        // Slot 1 holds the frame's sprite name, "pop_main_2" in the build path.
        sprite.spriteName = (string)mainFrameInfo[1];
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 8;
        sprite.pivot = UIWidget.Pivot.Center;

        tempPos = (Vector2)mainFrameInfo[3];
        tempScalePer = (Vector2)mainFrameInfo[4];
        ManageScript.setLocalPositionXY(makeObject, tempPos.x, tempPos.y);
        ManageScript.setLocalScaleXY(makeObject, tempScalePer.x, tempScalePer.y);

        makeLabelObject = (Transform)Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
        makeLabelObject.name = string.Format((string)mainFrameInfo[0] + "Label");
        makeLabelObject.parent = makeObject;				// Form.
        uiLabel = makeLabelObject.GetComponent<UILabel>();
        uiLabel.depth = 9;
        // Slot 2 is parsed into the title's language key. For example, "6304" becomes 6304.
        ManageScript.setLabelfromTable(int.Parse((string)mainFrameInfo[2]), uiLabel);
        uiLabel.alignment = NGUIText.Alignment.Center;
        uiLabel.pivot = UIWidget.Pivot.Center;
        // The title sits across the upper part of the frame, about 56% of its width.
        ManageScript.setLocalPositionXY(makeLabelObject, 0.5f, -0.199f);
        ManageScript.setLocalScaleXY(makeLabelObject, 0.563f, 0.054f);

        // 초기화 까지 남은 날짜 & 시간 표시
        Transform rankInitializeLabelTr = (Transform)Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
        rankInitializeLabelTr.name = string.Format("initialize Day Label");
        rankInitializeLabelTr.parent = makeObject;				// Form.
        // Kept in a field, although its text is only set below during this build.
        rank_initailize_label = rankInitializeLabelTr.GetComponent<UILabel>();
        rank_initailize_label.pivot = UIWidget.Pivot.Center;
        rank_initailize_label.alignment = NGUIText.Alignment.Center;               
        rank_initailize_label.depth = 14;

        // Small black text, set directly and not through the language table.
        rank_initailize_label.fontSize = 16;
        rank_initailize_label.color = new Color(0.0f, 0.0f, 0.0f);
        ManageScript.setLocalPositionXY(rankInitializeLabelTr, 0.5f, -0.81f);
        ManageScript.setLocalScaleXY(rankInitializeLabelTr, 0.65f, 0.046f);


        // Days until the weekly reset, counted to the next Monday. DayOfWeek runs Sunday = 0 to
        // Saturday = 6, so Wednesday (3) gives 1 - 3 = -2, plus 7 = 5 days, and Sunday gives 1
        // day.
        int substractTime = (int)1 - (int)System.DateTime.Now.DayOfWeek;

        // Days before Monday come out negative and get a week added. Tuesday (2) gives -1 + 7 = 6,
        // and Saturday (6) gives -5 + 7 = 2.
        if (0 > substractTime)
        {
            substractTime += 7;
        }
        else if (0 == substractTime)
        {
            // On Monday the reset counts as already passed once the clock is at 4:15 or later, or
            // at 5:00 or later, so the count jumps to a full 7 days. At 4:10 the result stays 0
            // and the hours branch below is used.
            if (4 <= System.DateTime.Now.Hour && 15 <= System.DateTime.Now.Minute || 5 <= System.DateTime.Now.Hour )
            {
                substractTime += 7;
            }
        }

        // Formats key 6216 with the day count. For example, with 5 days left the value 5 is
        // written into that text.
        tmpString = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6216].getString(), substractTime);
        ManageScript.setLabelfromTable(6216, rank_initailize_label, tmpString);
        // Zero days means the reset is later today, so the day text is replaced by an hours text.
        if(0 == substractTime)
        {
            // Hours left are measured to 4 o'clock. At 2:30 this shows 2. From 4:00 to 4:14 it
            // shows 0.
            int last_time = 4 - System.DateTime.Now.Hour;
            // Key 9913 is formatted with the hours left and replaces the day text set just above.
            tmpString = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9913].getString(), last_time);
            ManageScript.setLabelfromTable(9913, rank_initailize_label, tmpString);
        }

        // Background strip behind the countdown label, also a child of the main frame.
        Transform labelBackBackground = (Transform)Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
        labelBackBackground.name = "initLabelBack";
        labelBackBackground.parent = makeObject;
        // Keeps the cloned x and y and moves only z, to -70.
        labelBackBackground.localPosition = new Vector3(labelBackBackground.localPosition.x, labelBackBackground.localPosition.y, -70);

        sprite = labelBackBackground.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        sprite.spriteName = "pop_main_2_add_01";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 9;
        sprite.pivot = UIWidget.Pivot.TopLeft;

        ManageScript.setLocalPositionXY(labelBackBackground, 0.1325f, -0.778f);
        ManageScript.setLocalScaleXY(labelBackBackground, 0.736f, 0.058f);

        // Returns the main frame. The backdrop is reached later only through formBackground.
        return makeObject;
    }

    /// <summary>
    /// Builds the close button on the main frame. Its InvokeUI calls OnQuit on this builder
    /// instance, which owns formBackground.
    /// </summary>
    private void AddQuitButton(GameObject positionObj, Transform mainform)
    {
        Transform makeObject = null;
        UISprite sprite = null;
        InvokeUI invokeButton;
        TweenScale nguiScaleButton;

        makeObject = (Transform)Instantiate(prefabNGUIObject, new Vector3(0, 0, -30), Quaternion.identity);
        makeObject.name = string.Format("quit button");
        makeObject.parent = mainform;				// Form.
        makeObject.localPosition = new Vector3(0, 0, -30);
        // Pressing the button runs OnQuit. The TweenScale added next gives it a press-scale
        // effect.
        invokeButton = makeObject.gameObject.AddComponent<InvokeUI>();
        invokeButton.scriptWithMethodToInvoke = this;
        invokeButton.methodToInvoke = "OnQuit";
        nguiScaleButton = makeObject.gameObject.AddComponent<TweenScale>();
        invokeButton.nguiScaleButton = nguiScaleButton;

        //여기는 밑에 prefab설정
        sprite = makeObject.gameObject.GetComponent<UISprite>();
        //respectively..
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        sprite.spriteName = "CLOSE_BUTTON_01";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 9;
        sprite.pivot = UIWidget.Pivot.Center;

        // The button sits near the frame's top-right corner.
        ManageScript.setLocalPositionXY(makeObject, 0.861f, -0.166f);
        // The Y scale is multiplied by width over height of the target resolution, so the button
        // stays square on screens of other shapes.
        ManageScript.setLocalScaleXY(makeObject, 0.1f, 
            0.1f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);
    }

    /// <summary>
    /// Only the backdrop tweens alpha, scale and fade back to their closed values. endScale does
    /// the actual hiding.
    /// </summary>
    void OnQuit()
    {
		// Tells the stage screen that no popup is open, when a stage instance exists.
		if (null != MakeStage.instance)
		{
			MakeStage.instance.isPrevPopUpOpen = false;
		}

        TweenAlpha treanAlpha = null;

        // Runs the frame's fade tween in reverse, from open alpha to closed alpha, with no delay.
        treanAlpha = towerRankObj.gameObject.GetComponent<TweenAlpha>();
        treanAlpha.from = ManageScript.PopUpOpenAlpha;
        treanAlpha.to = ManageScript.PopUpCloseAlpha;
        treanAlpha.duration = ManageScript.PopUpCloseAlphaDuration;
        treanAlpha.animationCurve = ManageScript.PopUpCloseAlphaCurve;
        treanAlpha.style = UITweener.Style.Once;
        treanAlpha.delay = 0;
        treanAlpha.ResetToBeginning();
        treanAlpha.enabled = true;


        // The backdrop fades out over its own close duration and curve.
        treanAlpha = formBackground.gameObject.GetComponent<TweenAlpha>();
        treanAlpha.from = ManageScript.PopUpOpenBackAlpha;
        treanAlpha.to = ManageScript.PopUpCloseBackAlpha;
        treanAlpha.duration = ManageScript.PopUpCloseBackAlphaDuration;
        treanAlpha.animationCurve = ManageScript.PopUpCloseBackAlphaCurve;
        treanAlpha.style = UITweener.Style.Once;
        treanAlpha.delay = 0;
        treanAlpha.ResetToBeginning();
        treanAlpha.enabled = true;

        TweenScale treanScale = null;

        // The scale tween shrinks the frame back to the closed scale. Its finish event ends the
        // close.
        treanScale = towerRankObj.gameObject.GetComponent<TweenScale>();
        treanScale.from = ManageScript.PopUpOpenScale;
        treanScale.to = ManageScript.PopUpCloseScale;
        treanScale.duration = ManageScript.PopUpCloseScaleDuration;
        treanScale.animationCurve = ManageScript.PopUpCloseScaleCurve;
        treanScale.style = UITweener.Style.Once;
        treanScale.delay = 0;
        treanScale.ResetToBeginning();
        treanScale.enabled = true;
        // Hiding waits for this tween to finish, so the close animation is fully visible.
        treanScale.SetOnFinished(endScale);
    }

	/// <summary>
	/// Runs when the close scale tween ends. It hides every part, then opens the reward view if
	/// that was requested, and clears the flag so a plain close does not open it.
	/// </summary>
	void endScale()
	{
		// Hides the frame, both tab containers and the backdrop. The position root stays active,
		// and the reopen path activates it again.
		towerRankObj.SetActive(false);
        towerRankObj_subManager1.SetActive(false);
        towerRankObj_subManager2.SetActive(false);
        formBackground.gameObject.SetActive(false);

        if (isRewardView)
        {
            isRewardView = false;
            // The flag is cleared before the call, so a later plain close does not open the reward
            // popup.
            ManageScript.instance.PopUpRankRewardTower();
        }
	}
    #endregion
    #region ## 탭 해당 메뉴 보여주기 관련 부분 ##
    /// <summary>
    /// Runs on the tab button's own component. It swaps the button sprites and label colours and
    /// shows only the chosen tab's content.
    /// </summary>
    void InvokeRank()
    {
        // Logs which tab number this component holds.
        MyDebug.Log("InvokeRank" + byTabNumber);

        // Does nothing before the popup is built, because the tab buttons and tweens would not
        // exist yet.
        if (null != towerRankObj)
        {
            UISprite sprite = null;

            // Tab 1 restores the same look as the reopen path: tab 1 selected and white, tab 2
            // toggled and grey, tab 1's content shown.
            if (byTabNumber == 1)
            {
                sprite = towerRankObj_sub1.GetComponent<UISprite>();
                sprite.spriteName = "button_06_3";

                sprite = towerRankObj_sub2.GetComponent<UISprite>();
                sprite.spriteName = "button_06_3_toggle";

                manager1_color.to = Color.white;
                manager1_color.duration = 0f;
                manager1_color.ResetToBeginning();
                manager1_color.enabled = true;

                manager2_color.to = new Color(0.8f, 0.8f, 0.8f);
                manager2_color.duration = 0f;
                manager2_color.ResetToBeginning();
                manager2_color.enabled = true;

                towerRankObj_subManager1.SetActive(true);
                towerRankObj_subManager2.SetActive(false);
            }
            else if (byTabNumber == 2)
            {
                // Mirror of the tab 1 case, with sprites, colours and content swapped.
                sprite = towerRankObj_sub1.GetComponent<UISprite>();
                sprite.spriteName = "button_06_3_toggle";

                sprite = towerRankObj_sub2.GetComponent<UISprite>();
                sprite.spriteName = "button_06_3";

                manager2_color.to = Color.white;
                manager2_color.duration = 0f;
                manager2_color.ResetToBeginning();
                manager2_color.enabled = true;

                manager1_color.to = new Color(0.8f, 0.8f, 0.8f);
                manager1_color.duration = 0f;
                manager1_color.ResetToBeginning();
                manager1_color.enabled = true;

                towerRankObj_subManager1.SetActive(false);
                towerRankObj_subManager2.SetActive(true);
            }
        }
    }
#endregion

    /// <summary>
    /// Fires on the drag end of either list. Only the list on the visible tab is checked.
    /// </summary>
    void OnDragFinished()
    {
        Vector3 totalImpulse = Vector3.zero;
        // The tab whose container is active is the one being dragged. When tab 2 is shown, this
        // value is false.
        bool isVisibleScrollView1 = towerRankObj_subManager1.activeSelf;
        if (isVisibleScrollView1)
        {
            // CalculateConstrainOffset gives the shift needed to bring the list bounds back inside
            // the panel. Its y part is checked below.
            totalImpulse = scrollviewRank1.panel.CalculateConstrainOffset(scrollviewRank1.bounds.min, scrollviewRank1.bounds.max);
        }
        else
        {
            totalImpulse = scrollviewRank2.panel.CalculateConstrainOffset(scrollviewRank2.bounds.min, scrollviewRank2.bounds.max);
        }
        // A constrain offset below -100 means the list was pulled well past its bottom edge, which
        // is taken as a request for the next page.
        if (totalImpulse.y < -100)
        {
            // The request goes to the ranking of whichever tab is visible.
            if (isVisibleScrollView1)
            {
                requestHigherList();
            }
            else
            {
                requestOccupyList();
            }

            MyDebug.Log("Down Finished");
        }
    }

    /// <summary>
    /// With STANDALONE_FLAG set to "1" the request goes over the main connection, and otherwise
    /// over the rank connection. Nothing is sent while the chosen connection is down. The two
    /// arguments are the count of loaded pages and the next page.
    /// </summary>
    void requestOccupyList()
    {
        // The game config value is compared as text. Only exactly "1" selects the main connection.
        if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
        {
            if (networkMain.Instance.net.isConnect)
            {
                // With 2 pages loaded, the call sends 2 and 3. This method does not change
                // loadedPageOccupyRank.
                networkMain.Instance.net.SendRankOccupyTowerGet(ManageScript.MyInformation.loadedPageOccupyRank,
                    ManageScript.MyInformation.loadedPageOccupyRank + 1);
            }
        }
        else
        {
            if (networkMain.Instance.rank_net.isConnect)
            {
                // Same call on the rank connection, sent only while that connection reports
                // connected.
                networkMain.Instance.rank_net.SendRankOccupyTowerGet(ManageScript.MyInformation.loadedPageOccupyRank,
                    ManageScript.MyInformation.loadedPageOccupyRank + 1);
            }
        }
    }

    /// <summary>
    /// Same routing as requestOccupyList, for the highest-floor ranking.
    /// </summary>
    void requestHigherList()
    {
        if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
        {
            if (networkMain.Instance.net.isConnect)
            {
                // Sends the loaded page count of the floor ranking and the next page, in the same
                // way as the occupy request.
                networkMain.Instance.net.SendRankTowerUserGet(ManageScript.MyInformation.loadedPageHigherRank,
                    ManageScript.MyInformation.loadedPageHigherRank + 1);
            }
        }
        else
        {
            if (networkMain.Instance.rank_net.isConnect)
            {
                networkMain.Instance.rank_net.SendRankTowerUserGet(ManageScript.MyInformation.loadedPageHigherRank,
                    ManageScript.MyInformation.loadedPageHigherRank + 1);
            }
        }
    }

    ///////////////////////////////
	public void refreshListRank1()
	{
        // Rebuilds list_rank1 from the dictionary and the local user's data, then sorts it and
        // updates tab 1's my-rank labels.
        if (null == list_rank1)
        {
            return;
        }

        // The list is rebuilt from scratch each time. The dictionary's enumeration order does not
        // matter, because the sort below fixes the order.
        list_rank1.Clear();

		foreach(KeyValuePair<int, stInstanceRankTowerUser> oRankTowerUser in ManageScript.MyInformation.m_dicRankTowerUser)
		{
            list_rank1.Add(oRankTowerUser.Value);
		}

        // The local user is always put in the list. If the server data has no entry for them, one
        // is built from their own tower stats so they still appear in the ranking.
        if (false == ManageScript.MyInformation.m_dicRankTowerUser.ContainsKey(ManageScript.MyInformation.myInfo._m_User.m_nUserId))
        {
            // A new entry made from the local stats: last floor, its score, its time and the total
            // tower time.
            stInstanceRankTowerUser myInfoTower = new stInstanceRankTowerUser();
            myInfoTower.userId = ManageScript.MyInformation.myInfo._m_User.m_nUserId;
            myInfoTower.userName = ManageScript.MyInformation.myInfo._m_User.m_strUserName;
            myInfoTower.floorMax = ManageScript.MyInformation.lastFloor;
            myInfoTower.floorMaxScore = ManageScript.MyInformation.lastFloorScore;
            myInfoTower.floorMaxplayedTime = ManageScript.MyInformation.lastFloorPlayedTime;
            myInfoTower.totalPlayedTime = ManageScript.MyInformation.towerPlayedTotalTime;
            myInfoTower.profileURL = string.Empty;
            // With no floor reached there is no ranked character, so the icon uses the character
            // in the current slot 1.
            if (1 > myInfoTower.floorMax)
            {
                myInfoTower.char1 = ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1);
                stInstanceUserCharacter userCharacter = new stInstanceUserCharacter();
                // The experience value is copied only when the slot 1 character is found.
                if (ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1, out userCharacter))
                {
                    myInfoTower.char1Exp = userCharacter.exp;
                }
            }

            // This row is added after the loop, and the sort then moves it into its place.
            list_rank1.Add(myInfoTower);
        }
        else
        {
            stInstanceRankTowerUser rankTower;
            if (ManageScript.MyInformation.m_dicRankTowerUser.TryGetValue(ManageScript.MyInformation.myInfo._m_User.m_nUserId, out rankTower))
            {
                // The user's entry is already in the list from the loop above. It is removed and
                // re-added after patching, so the list holds exactly one entry for them and that
                // entry carries the patched character.
                list_rank1.Remove(rankTower);
                // An entry with no floor reached gets the character from slot 1, just like a new
                // entry.
                if (1 > rankTower.floorMax)
                {
                    rankTower.char1 = ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1);
                    stInstanceUserCharacter userCharacter = new stInstanceUserCharacter();
                    if (ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1, out userCharacter))
                    {
                        rankTower.char1Exp = userCharacter.exp;
                    }
                }
                list_rank1.Add(rankTower);
            }
        }
        
        // Sort order is highest floorMax first. On equal floors, the lower totalPlayedTime wins.
        // On equal floors and equal times, the lower userId wins. The comparer never returns 0.
        list_rank1.Sort(delegate(stInstanceRankTowerUser x, stInstanceRankTowerUser y)
        {
            if (x.floorMax == y.floorMax && x.totalPlayedTime == y.totalPlayedTime)
            {
                if (x.userId < y.userId)
                {
                    return -1;
                }
            }
            if (x.floorMax == y.floorMax && x.totalPlayedTime < y.totalPlayedTime)
            {
                return -1;
            }
            // Example: A with floor 10 and time 500, B with floor 10 and time 300, and C with
            // floor 12 and time 900 sort as C, B, A.
            if (x.floorMax > y.floorMax)
            {
                return -1;
            }
            return 1;
        });

        // The labels are written after sorting, so the rank read from the list matches the order
        // of the rows.
        refreshRankLabel(1);
    }

	/// <summary>
	/// Does the same as refreshListRank1 for the occupy dictionary, ranked by floor count with no
	/// time tie-break.
	/// </summary>
	public void refreshListRank2()
	{
        if (null == list_rank2)
        {
            return;
        }

        list_rank2.Clear();

		// Copies every occupy entry into the list before the local user is handled.
		foreach(KeyValuePair<int, stOccupyRank> oOccupyRank in ManageScript.MyInformation.m_dicRankOccupyTower)
		{
            list_rank2.Add(oOccupyRank.Value);
		}

        if (false == ManageScript.MyInformation.m_dicRankOccupyTower.ContainsKey(ManageScript.MyInformation.myInfo._m_User.m_nUserId))
        {
            stOccupyRank myInfoTower = new stOccupyRank();
            myInfoTower.userId = ManageScript.MyInformation.myInfo._m_User.m_nUserId;
            myInfoTower.userName = ManageScript.MyInformation.myInfo._m_User.m_strUserName;
            // Occupied floors are counted from the local list of owned floors.
            myInfoTower.nFloorCount = ManageScript.MyInformation.m_listMyFloor.Count;
            myInfoTower.profileURL = string.Empty;
            // With no floor occupied, the icon uses the character in the current slot 1.
            if (1 > myInfoTower.nFloorCount)
            {
                myInfoTower.char1 = ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1);
                stInstanceUserCharacter userCharacter = new stInstanceUserCharacter();
                if (ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1, out userCharacter))
                {
                    myInfoTower.char1Exp = userCharacter.exp;
                }
            }

            // The new entry for the local user joins the list before the sort.
            list_rank2.Add(myInfoTower);
        }
        else
        {
            stOccupyRank myRankTower;
            if (ManageScript.MyInformation.m_dicRankOccupyTower.TryGetValue(ManageScript.MyInformation.myInfo._m_User.m_nUserId, out myRankTower))
            {
                // The user's entry is removed and re-added after patching, so the list holds one
                // entry for them.
                list_rank2.Remove(myRankTower);
                if (1 > myRankTower.nFloorCount)
                {
                    myRankTower.char1 = ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1);
                    stInstanceUserCharacter userCharacter = new stInstanceUserCharacter();
                    if (ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1, out userCharacter))
                    {
                        myRankTower.char1Exp = userCharacter.exp;
                    }
                }

                list_rank2.Add(myRankTower);
            }
        }

        // Sort order is most floors occupied first, with the lower userId winning ties. The
        // comparer never returns 0.
        list_rank2.Sort(delegate( stOccupyRank x, stOccupyRank y )
        {
            // Example: X with 3 floors and id 7, Y with 3 floors and id 4, and Z with 5 floors
            // sort as Z, Y, X.
            if (x.nFloorCount == y.nFloorCount)
            {
                if (x.userId < y.userId)
                {
                    return -1;
                }
            }
            if (x.nFloorCount > y.nFloorCount)
            {
                return -1;
            }
            return 1;
        } );

        // Updates tab 2's rank and percent labels from the newly sorted list.
        refreshRankLabel(2);
    }

    /// <summary>
    /// Rebuilds the floor list after another page arrives. It repeats refreshListRank1, then tells
    /// the scroll view the new item count so the added rows can be shown.
    /// </summary>
    public void AddHigherList()
    {
        // The dictionary is keyed by user id, so each user gets exactly one row however many pages
        // have been merged into it.
        list_rank1.Clear();

        foreach (KeyValuePair<int, stInstanceRankTowerUser> oRankTowerUser in ManageScript.MyInformation.m_dicRankTowerUser)
        {
            list_rank1.Add(oRankTowerUser.Value);
        }

        // Adds the local user the same way as refreshListRank1 when the server data has no entry
        // for them.
        if (false == ManageScript.MyInformation.m_dicRankTowerUser.ContainsKey(ManageScript.MyInformation.myInfo._m_User.m_nUserId))
        {
            stInstanceRankTowerUser myInfoTower = new stInstanceRankTowerUser();
            myInfoTower.userId = ManageScript.MyInformation.myInfo._m_User.m_nUserId;
            myInfoTower.userName = ManageScript.MyInformation.myInfo._m_User.m_strUserName;
            myInfoTower.floorMax = ManageScript.MyInformation.lastFloor;
            myInfoTower.floorMaxScore = ManageScript.MyInformation.lastFloorScore;
            myInfoTower.floorMaxplayedTime = ManageScript.MyInformation.lastFloorPlayedTime;
            myInfoTower.totalPlayedTime = ManageScript.MyInformation.towerPlayedTotalTime;
            myInfoTower.profileURL = string.Empty;
            if (1 > myInfoTower.floorMax)
            {
                myInfoTower.char1 = ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1);
                stInstanceUserCharacter userCharacter = new stInstanceUserCharacter();
                if (ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1, out userCharacter))
                {
                    myInfoTower.char1Exp = userCharacter.exp;
                }
            }

            list_rank1.Add(myInfoTower);
        }
        else
        {
            stInstanceRankTowerUser rankTower;
            if (ManageScript.MyInformation.m_dicRankTowerUser.TryGetValue(ManageScript.MyInformation.myInfo._m_User.m_nUserId, out rankTower))
            {
                // Removes the local user's existing row before patching it, then adds it back
                // once.
                list_rank1.Remove(rankTower);
                if (1 > rankTower.floorMax)
                {
                    rankTower.char1 = ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1);
                    stInstanceUserCharacter userCharacter = new stInstanceUserCharacter();
                    if (ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1, out userCharacter))
                    {
                        rankTower.char1Exp = userCharacter.exp;
                    }
                }
                list_rank1.Add(rankTower);
            }
        }

        // Same ordering as refreshListRank1: floor descending, then time ascending, then userId
        // ascending.
        list_rank1.Sort(delegate(stInstanceRankTowerUser x, stInstanceRankTowerUser y)
        {
            if (x.floorMax == y.floorMax && x.totalPlayedTime == y.totalPlayedTime)
            {
                if (x.userId < y.userId)
                {
                    return -1;
                }
            }
            if (x.floorMax == y.floorMax && x.totalPlayedTime < y.totalPlayedTime)
            {
                return -1;
            }
            if (x.floorMax > y.floorMax)
            {
                return -1;
            }
            return 1;
        });

        // Updates the labels before the view is resized, so they already reflect the new order.
        refreshRankLabel(1);

        // The scroll view only knows the count passed here. If this call is skipped, rows beyond
        // the old count never appear.
        scrollviewRank1.updateList(list_rank1.Count);
    }

    /// <summary>
    /// Rebuilds the occupy list after another page arrives and resizes the second scroll view to
    /// match.
    /// </summary>
    public void AddOccupyList()
    {
        // Clears the occupy list before it is read again from the dictionary.
        list_rank2.Clear();

        foreach (KeyValuePair<int, stOccupyRank> oOccupyRank in ManageScript.MyInformation.m_dicRankOccupyTower)
        {
            list_rank2.Add(oOccupyRank.Value);
        }

        // Adds the local user the same way as refreshListRank2.
        if (false == ManageScript.MyInformation.m_dicRankOccupyTower.ContainsKey(ManageScript.MyInformation.myInfo._m_User.m_nUserId))
        {
            stOccupyRank myInfoTower = new stOccupyRank();
            myInfoTower.userId = ManageScript.MyInformation.myInfo._m_User.m_nUserId;
            myInfoTower.userName = ManageScript.MyInformation.myInfo._m_User.m_strUserName;
            myInfoTower.nFloorCount = ManageScript.MyInformation.m_listMyFloor.Count;
            myInfoTower.profileURL = string.Empty;
            if (1 > myInfoTower.nFloorCount)
            {
                myInfoTower.char1 = ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1);
                stInstanceUserCharacter userCharacter = new stInstanceUserCharacter();
                if (ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1, out userCharacter))
                {
                    myInfoTower.char1Exp = userCharacter.exp;
                }
            }

            list_rank2.Add(myInfoTower);
        }
        else
        {
            stOccupyRank myRankTower;
            if (ManageScript.MyInformation.m_dicRankOccupyTower.TryGetValue(ManageScript.MyInformation.myInfo._m_User.m_nUserId, out myRankTower))
            {
                // Removes the local user's row so that it is added back only once after patching.
                list_rank2.Remove(myRankTower);
                if (1 > myRankTower.nFloorCount)
                {
                    myRankTower.char1 = ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1);
                    stInstanceUserCharacter userCharacter = new stInstanceUserCharacter();
                    if (ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1, out userCharacter))
                    {
                        myRankTower.char1Exp = userCharacter.exp;
                    }
                }

                list_rank2.Add(myRankTower);
            }
        }

        // Same ordering as refreshListRank2: floor count descending, then userId ascending.
        list_rank2.Sort(delegate(stOccupyRank x, stOccupyRank y)
        {
            if (x.nFloorCount == y.nFloorCount)
            {
                if (x.userId < y.userId)
                {
                    return -1;
                }
            }
            if (x.nFloorCount > y.nFloorCount)
            {
                return -1;
            }
            return 1;
        });

        // Rewrites tab 2's rank and percent from the sorted list.
        refreshRankLabel(2);

        // Passes the new occupy row count to the second scroll view.
        scrollviewRank2.updateList(list_rank2.Count);
    }
    ///////////////////////////////

    #region # UI Item Set #
    void MakeRankItem( GameObject parentObj )
    {
        Transform tempTransform = null;
        UISprite sprite = null;
        UILabel nguiLabel = null;

        // Builds the tab 1 row template under the parent, the main frame in the build path. It
        // holds the slot background, name label, hidden icon back with the character icon and rank
        // badge, rank back strip, two time labels and the floor label. SetRankData finds these
        // children by the names set here.
        userListForm = (Transform)Instantiate(prefabNGUIObject, new Vector3(0, 0, -20.0f), Quaternion.identity);
        // Both templates use this same name. They are told apart only by the field that holds
        // them.
        userListForm.name = string.Format("userNumber ");
        userListForm.parent = parentObj.transform;
        userListForm.localPosition = new Vector3(0, 0, -20.0f);

        sprite = userListForm.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        sprite.spriteName = "pop_main_2_slot_01";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 2;
        sprite.pivot = UIWidget.Pivot.TopLeft;

        // Sets the template's position and scale with the ManageScript helpers.
        ManageScript.setLocalPositionXY(userListForm, -100.0f, 100.0f);
        ManageScript.setLocalScaleXY(userListForm, 0.7428125f, 0.1010416f);     

        // 아이디 수치
        userNameForm = (Transform)Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
        // The name label is looked up by this name in SetRankData.
        userNameForm.name = string.Format("User NameLabel");
        userNameForm.parent = userListForm;

        nguiLabel = userNameForm.GetComponent<UILabel>();
        nguiLabel.pivot = UIWidget.Pivot.Left;
        nguiLabel.alignment = NGUIText.Alignment.Left;
        nguiLabel.depth = 14;
        // Placeholder text, the 6003 format filled with "334". SetRankData overwrites it for each
        // row.
        ManageScript.setLabelfromTable( 6003, nguiLabel, string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[ 6003 ].getString(), "334" ) );

        ManageScript.setLocalPositionXY(userNameForm, userListForm, 0.307f, -0.351f);
        ManageScript.setLocalScaleXY(userNameForm, userListForm, 0.439f, 0.474f);
        // 아이디 수치 끝

        // 이미지 수치
		tempTransform = (Transform)Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
        tempTransform.name = string.Format("User Image Back");
        tempTransform.parent = userListForm.transform;

        sprite = tempTransform.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        sprite.spriteName = "player_icon_04";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 7;
        sprite.pivot = UIWidget.Pivot.Center;

        ManageScript.setLocalPositionXY(tempTransform, userListForm, 0.186f, -0.5f);
        // The Y scale is corrected by the ratio of the target resolution, as for the close button,
        // so the icon area keeps its shape.
        ManageScript.setLocalScaleXY(tempTransform, 0.1247925f, 0.1247925f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);
        // Only the back sprite is hidden. Its children, the character icon and rank badge, still
        // draw.
        sprite.enabled = false;

		// The character icon is a child of the hidden back sprite, at z -30 in front of it.
		userImageForm = (Transform)Instantiate(prefabNGUIObject, new Vector3(0, 0, -30.0f), Quaternion.identity);
		userImageForm.name = string.Format("User Image");
		userImageForm.parent = tempTransform;
		userImageForm.localPosition = new Vector3(0, 0, -30.0f);

		sprite = userImageForm.gameObject.GetComponent<UISprite>();
		sprite.atlas =
			((GameObject)AssetBundleManager.Instance.GetAssetBundle("characterList_renewal/",
			"prefab_character-i")).GetComponent<UIAtlas>();
		// The default icon is "i1" until a row is filled.
		sprite.spriteName = string.Format("i{0}", 1);
		sprite.depth = 7;
		sprite.pivot = UIWidget.Pivot.Center;
        sprite.alpha = 1;

        ManageScript.setLocalPositionXY(userImageForm, tempTransform, 0.0f, 0);
        // The icon has a fixed size of 128 by 128 pixels with unit scale.
        sprite.SetDimensions(128, 128);
		userImageForm.localScale = new Vector3(1, 1, 1);

		tempTransform = (Transform)Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
		// The rank badge is a child of the icon, so it moves with the icon.
		tempTransform.name = string.Format("User RankImage");
		tempTransform.parent = userImageForm;

		sprite = tempTransform.gameObject.GetComponent<UISprite>();
		sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		sprite.type = UISprite.Type.Simple;
        sprite.depth = 8;
        sprite.pivot = UIWidget.Pivot.Center;

        UIAnchor uiAnchorController = null;
        uiAnchorController = tempTransform.gameObject.GetComponent<UIAnchor>();
        // Any UIAnchor on the cloned prefab is removed, so it cannot move the badge away from the
        // fixed spot set below.
        if (null != uiAnchorController) Destroy(uiAnchorController);
        
		// Puts the 35-pixel badge on the top-left corner of the 128-pixel character icon.
		tempTransform.localPosition = new Vector3(-30.0f, 30.0f);
        sprite.SetDimensions(35, 35);

        tempTransform.localScale = new Vector3(1, 1, 1);
        Transform rankImageForm = tempTransform;
        // 이미지 수치 끝

        // 랭킹 이미지의 숫자를 표시할 곳
        tempTransform = (Transform)Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
		tempTransform.name = string.Format("User Rank Back");
		tempTransform.parent = userListForm.transform;

		sprite = tempTransform.gameObject.GetComponent<UISprite>();
		sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		sprite.spriteName = "outline_03";
		sprite.type = UISprite.Type.Simple;
		sprite.depth = 7;
		sprite.pivot = UIWidget.Pivot.TopLeft;


		// A strip inside the row that the tab 2 filler checks before it writes the floor count.
		ManageScript.setLocalPositionXY(tempTransform, userListForm, 0.286f, -0.577f);
		ManageScript.setLocalScaleXY(tempTransform, userListForm, 0.635f, 0.258f);

		// 랭킹 이미지 숫자
        tempTransform = (Transform)Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
        tempTransform.name = string.Format("User RankNumber");
        // The rank number sits inside the badge. SetRankData reaches it through User Image and
        // then User RankImage.
        tempTransform.parent = rankImageForm;

        nguiLabel = tempTransform.GetComponent<UILabel>();
        nguiLabel.pivot = UIWidget.Pivot.Center;
        nguiLabel.depth = 12;
        ManageScript.setLabelfromTable(6332,
            nguiLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6332].getString(), 1));

        // The number fills 73% of the badge's size.
        ManageScript.setLocalPositionXY(tempTransform, rankImageForm, 0, 0);
        ManageScript.setLocalScaleXY(tempTransform, rankImageForm, 0.73f, 0.73f);
		// 랭킹 이미지 숫자 END

        // 도달 시간 수치
        tempTransform = (Transform)Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
        // Title label for the time column. TryGetValue leaves it empty when key 6317 is missing,
        // where the indexer used elsewhere would throw.
        tempTransform.name = string.Format("User TimeLabel");
        tempTransform.parent = userListForm;

        nguiLabel = tempTransform.GetComponent<UILabel>();
        nguiLabel.fontSize = 30;
        nguiLabel.depth = 13;
        nguiLabel.pivot = UIWidget.Pivot.Right;
        nguiLabel.alignment = NGUIText.Alignment.Right;
        nguiLabel.color = Color.white;
        nguiLabel.text = "text";
        designData.stDesignLanguage desginLanguageTimer;
        if (ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6317, out desginLanguageTimer))
        {
            ManageScript.setLabelfromTable(6317, nguiLabel, string.Format(desginLanguageTimer.getString()));
        }
        else
        {
            nguiLabel.text = string.Empty;
        }

		ManageScript.setLocalPositionXY(tempTransform, userListForm, 0.631f, -0.7105f);
		ManageScript.setLocalScaleXY(tempTransform, userListForm, 0.322f, 0.361f);

        tempTransform = (Transform)Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
        // Value label for the time. SetRankData replaces its text for each row.
        tempTransform.name = string.Format("User Time");
        tempTransform.parent = userListForm;

        nguiLabel = tempTransform.GetComponent<UILabel>();
        nguiLabel.fontSize = 30;
        nguiLabel.depth = 13;
        nguiLabel.pivot = UIWidget.Pivot.Right;
        nguiLabel.alignment = NGUIText.Alignment.Right;
        nguiLabel.color = Color.white;
        nguiLabel.text = "text";
        // Starts from key 6318 with an empty text.
        ManageScript.setLabelfromTable(6318, nguiLabel, string.Empty);

        ManageScript.setLocalPositionXY(tempTransform, userListForm, 0.902f, -0.7105f);
        ManageScript.setLocalScaleXY(tempTransform, userListForm, 0.29f, 0.361f);
        // 도달 시간 수치 끝

        // 도달 층수 수치
        tempTransform = (Transform)Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
        // The floor value label, on the right side of the row.
        tempTransform.name = string.Format("User RankData");
        tempTransform.parent = userListForm;

        nguiLabel = tempTransform.GetComponent<UILabel>();
        nguiLabel.fontSize = 30;
        nguiLabel.depth = 13;
        nguiLabel.pivot = UIWidget.Pivot.Right;
        nguiLabel.alignment = NGUIText.Alignment.Right;
        nguiLabel.color = Color.white;
        nguiLabel.text = "text";
        // Reads the field, which is 0 on the builder, so the 6321 branch is the one taken when the
        // builder runs this method. SetRankData writes each row's text with the 6316 format
        // anyway.
        if (byTabNumber == 1)
        {
            designData.stDesignLanguage desginLanguageFloor;
            if (ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6316, out desginLanguageFloor))
            {
                ManageScript.setLabelfromTable(6316, nguiLabel, string.Format(desginLanguageFloor.getString(), 0));
            }
            else
            {
                nguiLabel.text = string.Empty;
            }
        }
        else
        {
            designData.stDesignLanguage desginLanguageFloor;
            if (ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6321, out desginLanguageFloor))
            {
                ManageScript.setLabelfromTable(6321, nguiLabel, string.Format(desginLanguageFloor.getString(), 0));
            }
            else
            {
                nguiLabel.text = string.Empty;
            }
        }

        // Placed at the row's right edge, above the time labels.
        ManageScript.setLocalPositionXY(tempTransform, userListForm, 0.902f, -0.412f);
        ManageScript.setLocalScaleXY(tempTransform, userListForm, 0.226f, 0.33f);
        // 도달 층수 수치 끝
    }

    /// <summary>
    /// Row template for the occupy list. It has no time labels, and its floor count label sits
    /// lower.
    /// </summary>
    void MakeRankItem2(GameObject parentObj)
    {
        Transform tempTransform = null;
        UISprite sprite = null;
        UILabel nguiLabel = null;

        // Builds the tab 2 template with the same name, sprite, position and scale as the tab 1
        // template.
        userListForm2 = (Transform)Instantiate(prefabNGUIObject, new Vector3(0, 0, -20.0f), Quaternion.identity);
        userListForm2.name = string.Format("userNumber ");
        userListForm2.parent = parentObj.transform;
        userListForm2.localPosition = new Vector3(0, 0, -20.0f);

        sprite = userListForm2.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        sprite.spriteName = "pop_main_2_slot_01";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 2;
        sprite.pivot = UIWidget.Pivot.TopLeft;

        ManageScript.setLocalPositionXY(userListForm2, -100.0f, 100.0f);
        ManageScript.setLocalScaleXY(userListForm2, 0.7428125f, 0.1010416f);

        // 아이디 수치
        userNameForm = (Transform)Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
        // The name label that SetRankData2 finds by this name.
        userNameForm.name = string.Format("User NameLabel");
        userNameForm.parent = userListForm2;

        nguiLabel = userNameForm.GetComponent<UILabel>();
        nguiLabel.pivot = UIWidget.Pivot.Left;
        nguiLabel.depth = 14;
        // Placeholder name in the 6004 format, overwritten for each row.
        ManageScript.setLabelfromTable(6004,
            nguiLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6004].getString(), "334"));

        ManageScript.setLocalPositionXY(userNameForm, userListForm2, 0.307f, -0.351f);
        ManageScript.setLocalScaleXY(userNameForm, userListForm2, 0.439f, 0.474f);
        // 아이디 수치 끝

        // 이미지 수치
		tempTransform = (Transform)Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
        tempTransform.name = string.Format("User Image Back");
        tempTransform.parent = userListForm2.transform;

        sprite = tempTransform.gameObject.GetComponent<UISprite>();
		sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		sprite.spriteName = "player_icon_04";
		sprite.type = UISprite.Type.Simple;
		sprite.depth = 7;
		sprite.pivot = UIWidget.Pivot.Center;

        ManageScript.setLocalPositionXY(tempTransform, userListForm2, 0.186f, -0.5f);
        ManageScript.setLocalScaleXY(tempTransform, 0.1247925f, 0.1247925f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);
        // The back sprite is hidden here as in the tab 1 template, and its icon and badge children
        // still draw.
        sprite.enabled = false;

		userImageForm = (Transform)Instantiate(prefabNGUIObject, new Vector3(0, 0, -30.0f), Quaternion.identity);
		userImageForm.name = string.Format("User Image");
		userImageForm.parent = tempTransform;
		userImageForm.localPosition = new Vector3(0, 0, -30.0f);

		sprite = userImageForm.gameObject.GetComponent<UISprite>();
		sprite.atlas =
			((GameObject)AssetBundleManager.Instance.GetAssetBundle("characterList_renewal/",
			"prefab_character-i")).GetComponent<UIAtlas>();
		sprite.spriteName = string.Format("i{0}", 1);
		sprite.depth = 7;
		sprite.pivot = UIWidget.Pivot.Center;
		sprite.alpha = 1;

		ManageScript.setLocalPositionXY(userImageForm, tempTransform, 0.0f, 0);
        sprite.SetDimensions(128, 128);
		userImageForm.localScale = new Vector3(1, 1, 1);

		tempTransform = (Transform)Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
		tempTransform.name = string.Format("User RankImage");
		tempTransform.parent = userImageForm;

		sprite = tempTransform.gameObject.GetComponent<UISprite>();
		sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		sprite.type = UISprite.Type.Simple;
		sprite.depth = 8;
		sprite.pivot = UIWidget.Pivot.Center;

        UIAnchor uiAnchorController = null;
        uiAnchorController = tempTransform.gameObject.GetComponent<UIAnchor>();
        // Removes any UIAnchor on the cloned badge, so the badge keeps the fixed spot set below.
        if (null != uiAnchorController) Destroy(uiAnchorController);

        tempTransform.localPosition = new Vector3(-30.0f, 30.0f);
        sprite.SetDimensions(35, 35);

		tempTransform.localScale = new Vector3(1, 1, 1);
        Transform rankImageForm = tempTransform;
        // 이미지 수치 끝

        // 랭킹 이미지의 숫자를 표시할 곳
        tempTransform = (Transform)Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
        // SetRankData2 needs this strip to exist before it writes the floor count.
        tempTransform.name = string.Format("User Rank Back");
        tempTransform.parent = userListForm2.transform;

        sprite = tempTransform.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        sprite.spriteName = "outline_03";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 7;
        sprite.pivot = UIWidget.Pivot.TopLeft;

        ManageScript.setLocalPositionXY(tempTransform, userListForm2, 0.286f, -0.577f);
        ManageScript.setLocalScaleXY(tempTransform, userListForm2, 0.635f, 0.258f);

        // 랭킹 이미지 숫자
        tempTransform = (Transform)Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
        tempTransform.name = string.Format("User RankNumber");
        tempTransform.parent = rankImageForm;

        nguiLabel = tempTransform.GetComponent<UILabel>();
        nguiLabel.pivot = UIWidget.Pivot.Center;
        nguiLabel.depth = 12;
        ManageScript.setLabelfromTable(6332,
            nguiLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6332].getString(), 1));

        ManageScript.setLocalPositionXY(tempTransform, rankImageForm, 0, 0);
        ManageScript.setLocalScaleXY(tempTransform, rankImageForm, 0.73f, 0.73f);
        // 랭킹 이미지 숫자 END


        tempTransform = (Transform)Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
        // The floor count label takes the lower row position that the tab 1 template gives its
        // time labels.
        tempTransform.name = string.Format("User RankData");
        tempTransform.parent = userListForm2;

        nguiLabel = tempTransform.GetComponent<UILabel>();
        nguiLabel.fontSize = 30;
        nguiLabel.depth = 13;
        nguiLabel.pivot = UIWidget.Pivot.Right;
        nguiLabel.alignment = NGUIText.Alignment.Right;
        nguiLabel.color = Color.white;
        nguiLabel.text = "text";
        designData.stDesignLanguage desginLanguageFloor;
        // A missing key 6321 leaves the label empty instead of throwing.
        if (ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6321, out desginLanguageFloor))
        {
            ManageScript.setLabelfromTable(6321, nguiLabel, string.Format(desginLanguageFloor.getString(), 0));
        }
        else
        {
            nguiLabel.text = string.Empty;
        }

        ManageScript.setLocalPositionXY(tempTransform, userListForm2, 0.902f, -0.7105f);
        ManageScript.setLocalScaleXY(tempTransform, userListForm2, 0.29f, 0.361f);
    }
    #endregion
}
