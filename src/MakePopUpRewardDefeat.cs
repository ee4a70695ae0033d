/*
 * Builds an NGUI defeat-result popup for single, multi or tower play, and turns its two buttons
 * and its close button into scene changes. PopUp runs makeCommon, makeInfo and makeButton in that
 * order. makeCommon creates the framed window and stores it in mainform, and the other two parent
 * their new widgets under that window, so they depend on it having run first. Created objects live
 * in static fields shared by every instance: each builder creates its widgets only while its
 * marker field is null, and afterwards only re-applies the layout and text that depend on the
 * type. The bonus figures come from setMultiReward, and the button handlers read popUpType to pick
 * the next scene.
 */
using UnityEngine;
using System.Linq;

public class MakePopUpRewardDefeat : MonoBehaviour
{
    /// <summary>
    /// none and popUpSize match neither layout branch in makeInfo, get the same right-button label
    /// as tower in makeButton, and follow the multi branch in OnButton1.
    /// </summary>
    public enum ePopUpType
    {
        none = 0,
        single = 1,
        multi = 2,
        tower = 3,
        popUpSize = 4,
    }

    /// <summary>
    /// PopUp returns at once until initialize sets this, so both prefabs are assigned before any
    /// Instantiate call uses them.
    /// </summary>
    private bool bInitializeFlag = false;
    private Transform prefabNUGILabelObject = null;
    private Transform prefabNGUIObject = null;
    /// <summary>
    /// Static, so the window outlives this component and is shared by every instance; a non-null
    /// value makes makeCommon reuse the window instead of building another.
    /// </summary>
    static private GameObject popupObj = null;
    /// <summary>
    /// Widgets under the window: sub1 "lose bg", sub2 "outline", sub3 a label with no sprite, sub4
    /// and sub5 the bonus lines, sub6 and sub7 their icons, sub8 and sub9 the left and right
    /// buttons. sub1 and sub8 double as the built markers for makeInfo and makeButton.
    /// </summary>
    static private GameObject popupObj_sub1 = null;
    static private GameObject popupObj_sub2 = null;
    static private GameObject popupObj_sub3 = null;
    static private GameObject popupObj_sub4 = null;
    static private GameObject popupObj_sub5 = null;
    static private GameObject popupObj_sub6 = null;
    static private GameObject popupObj_sub7 = null;
    static private GameObject popupObj_sub8 = null;
    static private GameObject popupObj_sub9 = null;
    private ePopUpType popUpType = ePopUpType.none;
    /// <summary>
    /// Set only on makeCommon's build path; makeInfo and makeButton parent every new widget to it.
    /// </summary>
    private Transform mainform = null;
    /// <summary>
    /// Shown on the two bonus lines in multi mode; both stay zero until setMultiReward is called.
    /// </summary>
    private int getGold = 0;
    private int getLP = 0;

    public short stageinTable = 0;

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    /// <summary>
    /// Stores the two prefabs that every builder instantiates. The builders call GetComponent for
    /// UISprite, UILabel, UIAnchor and UIStretch on these clones and use the results without
    /// checks.
    /// </summary>
    public void initialize(Transform ParentObj, Transform PrefabNGUIObj, Transform PrefabNGUILabelObj)
    {
        prefabNGUIObject = PrefabNGUIObj;
        bInitializeFlag = true;
        prefabNUGILabelObject = PrefabNGUILabelObj;
    }

    /// <summary>
    /// eType is recorded before building because makeInfo and makeButton pick their layout and
    /// labels from popUpType. With bShow false nothing is created and nothing is hidden, but
    /// widgets that already exist still get their layout and labels re-applied for eType.
    /// </summary>
    public void PopUp(bool bShow, ePopUpType eType)
    {
        if (false == bInitializeFlag)
            return;
        popUpType = eType;
        makeCommon(bShow);
        makeInfo(bShow);
        makeButton(bShow);
    }

    private void makeCommon(bool bShow)
    {
        MyDebug.Log("makeCommon()");
        // Once the window exists, a show request only reactivates it; this method never
        // deactivates it.
        if (null != popupObj)
        {
            if (bShow)
                popupObj.SetActive(true);
            return;
        }
        if (false == bShow)
            return;

        string texName = string.Empty;
        string atlasName = string.Empty;
        int textKeyValue = 0;
        string wordText = string.Empty;
        Vector2 textPosition = new Vector2(0.0f, 0.0f);
        Vector2 textScale = new Vector2(0.0f, 0.0f);
        string trueMethodToInvoke = string.Empty;
        Vector2 mainPosition = new Vector2(0.0f, 0.0f);
        Vector2 mainScale = new Vector2(0.0f, 0.0f);

        // Slots: 0 object name, 1 sprite name, 2 text-table key, 3 preformatted text (empty means
        // read the key), 4 position, 5 scale, 6–8 used only by AddSubFrames. AddMainFrame reads
        // only slots 0–5. The locals only give each slot its starting type.
        object[] mainFormInfo = new object[] {
		texName,
		atlasName,
		textKeyValue,
		wordText,
		textPosition,
		textScale,
		trueMethodToInvoke,
		mainPosition,
		mainScale,
	};

        mainFormInfo[0] = "RewardDefeatPopUp";
        mainFormInfo[1] = "pop_main_1";
        mainFormInfo[2] = 6066;
        mainFormInfo[3] = string.Empty;
        mainFormInfo[4] = new Vector2(0.116f, -0.124f);
        mainFormInfo[5] = new Vector2(0.764f, 0.617f);
        // AddMainFrame applies scale 0.764 × 0.617 through ManageScript. SetDimensions then sets
        // the sprite's own pixel size to 654 × 790.
        mainform = AddMainFrame(ref mainFormInfo);
        mainform.GetComponent<UISprite>().SetDimensions(654, 790);
        popupObj = mainform.gameObject;

        //close button
        AddQuitButton(mainform);
    }

    /// <summary>
    /// Only stores the values. It must be called before PopUp, because makeInfo formats the bonus
    /// text from getGold and getLP at that point. For example, getLP = -15 is shown as "-" with 15,
    /// and getLP = 0 as "+" with 0.
    /// </summary>
    public void setMultiReward(int _getGold, int _getLP)
    {
        getGold = _getGold;
        getLP = _getLP;
    }

    private void makeInfo(bool bShow)
    {
        // sub1 is the first widget built below, so a non-null value means the build already ran
        // and only the type-dependent layout is redone.
        if (null != popupObj_sub1)
        {
            MyDebug.Log("MakePopUpRewardDefeat.makeInfo 1");
            // Multi raises the sub3 label to offset -0.71 and shows both bonus lines and icons. It
            // reformats the lines from the current getGold and getLP, so a second popup shows
            // fresh values.
            if (ePopUpType.multi == popUpType)
            {
                UIAnchor tempAnchor = null;
                tempAnchor = popupObj_sub3.GetComponentInChildren<UIAnchor>();
                if (null != tempAnchor)
                    tempAnchor.relativeOffset = new Vector2(0.0f, -0.71f);
                popupObj_sub4.SetActive(true);
                popupObj_sub5.SetActive(true);
                popupObj_sub6.SetActive(true);
                popupObj_sub7.SetActive(true);
                UILabel tempLabel = popupObj_sub4.GetComponentInChildren<UILabel>();
                if (null != tempLabel)
                    ManageScript.setLabelfromTable(6226, tempLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6226].getString(), getGold));
                tempLabel = popupObj_sub5.GetComponentInChildren<UILabel>();
                if (null != tempLabel)
                    ManageScript.setLabelfromTable(6227, tempLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6227].getString(), ((0 > getLP) ? "-" : "+"), Mathf.Abs(getLP)));
            }
            else if (ePopUpType.single == popUpType || ePopUpType.tower == popUpType)
            {
                // Single and tower lower the label to -0.77 and hide sub4–sub7. none and popUpSize
                // fall through both branches and change nothing.
                UIAnchor tempAnchor = popupObj_sub3.GetComponentInChildren<UIAnchor>();
                if (null != tempAnchor)
                    tempAnchor.relativeOffset = new Vector2(0.0f, -0.77f);
                popupObj_sub4.SetActive(false);
                popupObj_sub5.SetActive(false);
                popupObj_sub6.SetActive(false);
                popupObj_sub7.SetActive(false);
            }
            return;
        }
        // The popup is not built yet and no show was requested, so nothing is created.
        if (false == bShow)
        {
            MyDebug.Log("MakePopUpRewardDefeat.makeInfo 2");
            return;
        }
        MyDebug.Log("MakePopUpRewardDefeat.makeInfo 3");
        string texName = string.Empty;
        string atlasName = string.Empty;
        int textKeyValue = 0;
        string wordText = string.Empty;
        Vector2 textPosition = new Vector2(0.0f, 0.0f);
        Vector2 textScale = new Vector2(0.0f, 0.0f);
        string trueMethodToInvoke = string.Empty;
        Vector2 mainPosition = new Vector2(0.0f, 0.0f);
        Vector2 mainScale = new Vector2(0.0f, 0.0f);
        UIAtlas altAtlas = null;

        // Uses the same slot layout as makeCommon, plus slot 9, an atlas that AddSubFrames reads
        // only for the "lose_bg" sprite. The one array is reused for every widget below, so any
        // slot a step doesn't overwrite keeps the previous widget's value.
        object[] subFormInfo = new object[] {
		texName,
		atlasName,
		textKeyValue,
		wordText,
		textPosition,
		textScale,
		trueMethodToInvoke,
		mainPosition,
		mainScale,
		altAtlas,
	};
        subFormInfo[0] = "lose bg";
        subFormInfo[1] = "lose_bg";
        subFormInfo[2] = 0;
        subFormInfo[3] = string.Empty;
        subFormInfo[4] = new Vector2(0.195f, -0.242f);
        subFormInfo[5] = new Vector2(0.606f, 0.258f);
        // The "lose_bg" sprite gets its atlas from the game_bg bundle; AddSubFrames gives every
        // other sprite the game_renewal_01 atlas.
        subFormInfo[9] = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
        // The created object arrives through the ref argument, because AddSubFrames returns null.
        // The flags ask for a sprite only, with top-left pivot and no label. Position (0.195,
        // -0.242) becomes (0.667, -0.622) after AddSubFrames adds its offsets.
        AddSubFrames(mainform, ref popupObj_sub1, ref subFormInfo, 0, false, false, false, false, false, false);
        // Sets the sprite's pixel size to 516 × 330 after scaling, then moves it 40 units left in
        // the window's local space.
        popupObj_sub1.GetComponent<UISprite>().SetDimensions(516, 330);
        popupObj_sub1.transform.localPosition = popupObj_sub1.transform.localPosition + new Vector3(-40.0f, 0.0f, 0.0f);

        //line keyValue name
        subFormInfo[0] = "outline";
        subFormInfo[1] = "outline_02";
        subFormInfo[2] = 0;
        subFormInfo[3] = string.Empty;
        subFormInfo[4] = new Vector2(0.205f, -0.542f);
        subFormInfo[5] = new Vector2(0.592f, 0.006f);
        AddSubFrames(mainform, ref popupObj_sub2, ref subFormInfo, 0, false, false, false, false, false, false);

        //name
        subFormInfo[0] = "text";
        // An empty sprite name makes AddSubFrames skip the sprite, parent the label straight to
        // mainform and return the label as popupObj_sub3. Slots 4 and 5 go unread; the position
        // comes from slot 7: 0 - 0.751 + 0.002 = -0.749.
        subFormInfo[1] = string.Empty;
        subFormInfo[2] = 6225;
        subFormInfo[3] = string.Empty;
        subFormInfo[4] = new Vector2(0.205f, -0.600f);
        subFormInfo[5] = new Vector2(0.592f, 0.006f);

        subFormInfo[6] = string.Empty;
        subFormInfo[7] = new Vector2(0.0f, 0.0f - 0.751f + 0.002f);
        subFormInfo[8] = new Vector2(1.0f, 1.0f);
        AddSubFrames(mainform, ref popupObj_sub3, ref subFormInfo, 0, false, true, false, false, false, false);

        subFormInfo[0] = "bonus 1";
        subFormInfo[1] = "outline_05";
        subFormInfo[2] = 6226;
        // The gold text is formatted once here at build time; later refreshes happen only in the
        // multi branches.
        subFormInfo[3] = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6226].getString(), getGold);
        subFormInfo[4] = new Vector2(0.202f, -0.629f);
        subFormInfo[5] = new Vector2(0.598f, 0.025f);

        subFormInfo[6] = string.Empty;
        subFormInfo[7] = new Vector2(0.0f, 0.0f - 0f);
        subFormInfo[8] = new Vector2(1.0f, 1.0f);
        // With a sprite, a label and isCenter false, the label sits at (0.1, 0) relative to the
        // outline_05 sprite, and slot 7 is not read.
        AddSubFrames(mainform, ref popupObj_sub4, ref subFormInfo, 0, false, true, false, false, false, false);
        subFormInfo[0] = "bonus 2";
        subFormInfo[1] = "outline_05";
        subFormInfo[2] = 6227;
        subFormInfo[3] = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6227].getString(), ((0 > getLP) ? "-" : "+"), Mathf.Abs(getLP));
        subFormInfo[4] = new Vector2(0.202f, -0.680f);
        subFormInfo[5] = new Vector2(0.598f, 0.025f);

        subFormInfo[6] = string.Empty;
        subFormInfo[7] = new Vector2(0.0f, 0.0f - 0f);
        subFormInfo[8] = new Vector2(1.0f, 1.0f);
        AddSubFrames(mainform, ref popupObj_sub5, ref subFormInfo, 0, false, true, false, false, false, false);

        subFormInfo[0] = "bonus 1 icon";
        subFormInfo[1] = "gold_icon";
        subFormInfo[2] = 0;
        subFormInfo[3] = string.Empty;
        subFormInfo[4] = new Vector2(0.253f, -0.630f);
        // The icon height is derived from the same 0.103 width by ManageScript.getRelativeSize.
        // isCenter gives a centered pivot, and with isLabel false slots 6–8 stay as the last label
        // left them, unread.
        subFormInfo[5] = new Vector2(0.103f, ManageScript.getRelativeSize(0.103f));
        AddSubFrames(mainform, ref popupObj_sub6, ref subFormInfo, 0, false, false, true, false, false, false);
        subFormInfo[0] = "bonus 2 icon";
        subFormInfo[1] = "ladder_point_icon";
        subFormInfo[2] = 0;
        subFormInfo[3] = string.Empty;
        subFormInfo[4] = new Vector2(0.253f, -0.682f);
        subFormInfo[5] = new Vector2(0.103f, ManageScript.getRelativeSize(0.103f));
        AddSubFrames(mainform, ref popupObj_sub7, ref subFormInfo, 0, false, false, true, false, false, false);

        // The first build ends with the same type-dependent layout as the reuse branch above, so a
        // new popup and a reused one end in the same state.
        if (ePopUpType.multi == popUpType)
        {
            UIAnchor tempAnchor = null;
            tempAnchor = popupObj_sub3.GetComponentInChildren<UIAnchor>();
            if (null != tempAnchor)
                tempAnchor.relativeOffset = new Vector2(0.0f, -0.71f);
            popupObj_sub4.SetActive(true);
            popupObj_sub5.SetActive(true);
            popupObj_sub6.SetActive(true);
            popupObj_sub7.SetActive(true);
            UILabel tempLabel = popupObj_sub4.GetComponentInChildren<UILabel>();
            if (null != tempLabel)
                ManageScript.setLabelfromTable(6226, tempLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6226].getString(), getGold));
            tempLabel = popupObj_sub5.GetComponentInChildren<UILabel>();
            if (null != tempLabel)
                ManageScript.setLabelfromTable(6227, tempLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6227].getString(), ((0 > getLP) ? "-" : "+"), Mathf.Abs(getLP)));
        }
        else if (ePopUpType.single == popUpType || ePopUpType.tower == popUpType)
        {
            UIAnchor tempAnchor = popupObj_sub3.GetComponentInChildren<UIAnchor>();
            if (null != tempAnchor)
                tempAnchor.relativeOffset = new Vector2(0.0f, -0.77f);
            popupObj_sub4.SetActive(false);
            popupObj_sub5.SetActive(false);
            popupObj_sub6.SetActive(false);
            popupObj_sub7.SetActive(false);
        }
    }

    private void makeButton(bool bShow)
    {
        // sub8 is the left button and is built first, so non-null means both buttons exist. The
        // right button's label is the only part that follows the type: 6053 for single and multi,
        // 6228 for all other types.
        if (null != popupObj_sub8)
        {
            if (ePopUpType.single == popUpType || ePopUpType.multi == popUpType)
            {
                UILabel label = popupObj_sub9.GetComponentInChildren<UILabel>();
                if (null != label)
                    ManageScript.setLabelfromTable(6053, label);
            }
            else
            {
                UILabel label = popupObj_sub9.GetComponentInChildren<UILabel>();
                if (null != label)
                    ManageScript.setLabelfromTable(6228, label);
            }
            return;
        }
        // The buttons are not built and no show was requested, so nothing is created.
        if (false == bShow)
            return;
        string texName = string.Empty;
        string atlasName = string.Empty;
        int textKeyValue = 0;
        string wordText = string.Empty;
        Vector2 textPosition = new Vector2(0.0f, 0.0f);
        Vector2 textScale = new Vector2(0.0f, 0.0f);
        string trueMethodToInvoke = string.Empty;
        Vector2 mainPosition = new Vector2(0.0f, 0.0f);
        Vector2 mainScale = new Vector2(0.0f, 0.0f);

        // This array has no slot 9; AddSubFrames reads slot 9 only for "lose_bg", which neither
        // button uses.
        object[] subFormInfo = new object[] {
		texName,
		atlasName,
		textKeyValue,
		wordText,
		textPosition,
		textScale,
		trueMethodToInvoke,
		mainPosition,
		mainScale,
	};

        subFormInfo[0] = "Left Button";
        subFormInfo[1] = "button_01";
        subFormInfo[2] = 6052;
        subFormInfo[3] = string.Empty;
        subFormInfo[4] = new Vector2(0.283f, -0.797f);
        subFormInfo[5] = new Vector2(0.359f, 0.073f);

        // AddSubFrames gives this object an InvokeUI that calls OnButton1 on this component by its
        // name string, so renaming the handler breaks the button. With isCenter it also adds a
        // TweenScale and hands it to the InvokeUI.
        subFormInfo[6] = "OnButton1";
        subFormInfo[7] = new Vector2(0.0f, 0.0f);
        subFormInfo[8] = new Vector2(1.0f, 1.0f);
        AddSubFrames(mainform, ref popupObj_sub8, ref subFormInfo, 0, true, true, true, false, false, false);
        // Sets the pixel size to 258 × 82 after the relative scale is applied.
        popupObj_sub8.GetComponent<UISprite>().SetDimensions(258, 82);

        subFormInfo[0] = "Right Button";
        subFormInfo[1] = "button_02";
        subFormInfo[2] = 6208;
        subFormInfo[3] = string.Empty;
        subFormInfo[4] = new Vector2(0.692f, -0.797f);
        subFormInfo[5] = new Vector2(0.359f, 0.073f);

        subFormInfo[6] = "OnButton2";
        subFormInfo[7] = new Vector2(0.0f, 0.0f);
        subFormInfo[8] = new Vector2(1.0f, 1.0f);
        // This is built like the left button but with the Sliced sprite type (last flag) and
        // OnButton2. Its key 6208 is replaced right below by 6053 or 6228, depending on the type.
        AddSubFrames(mainform, ref popupObj_sub9, ref subFormInfo, 0, true, true, true, false, false, true);
        popupObj_sub9.GetComponent<UISprite>().SetDimensions(258, 82);

        if (ePopUpType.single == popUpType || ePopUpType.multi == popUpType)
        {
            UILabel label = popupObj_sub9.GetComponentInChildren<UILabel>();
            if (null != label)
                ManageScript.setLabelfromTable(6053, label);
        }
        else
        {
            UILabel label = popupObj_sub9.GetComponentInChildren<UILabel>();
            if (null != label)
                ManageScript.setLabelfromTable(6228, label);
        }
    }

    /// <summary>
    /// Builds a sprite when slot 1 is non-empty and a label when isLabel is set. The sprite goes
    /// into MakedGameObject; without a sprite, the label is parented to mainForm and goes there
    /// instead. The sprite depth is 9 + 2·tabNumber and the label depth 10 + 2·tabNumber, so with
    /// tabNumber 0 each label sits one step above its sprite and above the window at 8.
    /// </summary>
    private GameObject AddSubFrames(Transform mainForm, ref GameObject MakedGameObject, ref object[] subFrameInfo, byte tabNumber, bool isInvoke, bool isLabel, bool isCenter, bool isToggle, bool isToggleActive, bool isSliced)
    {
        Transform subform = null;
        Transform subformLabel = null;
        InvokeUI invoker = null;
        UISprite subSprite = null;
        UILabel subLabel = null;
        TweenScale tweenScale = null;
        Vector2 sendPosition = new Vector2(0.0f, 0.0f);
        Vector2 sendScale = new Vector2(0.0f, 0.0f);

        //make subForm with NGUI Sprite script
        if (false == ((string)subFrameInfo[1]).Equals(string.Empty))
        {

            subform = (Transform)Transform.Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
            subform.name = (string)subFrameInfo[0];
            subform.parent = mainForm;
            MakedGameObject = subform.gameObject;

            // z -42 sets sub-widgets in front of the window at -40; their labels go to -43.
            subform.localPosition = new Vector3(0.0f, 0.0f, -42f);

            if (isInvoke)
            {
                invoker = subform.gameObject.AddComponent<InvokeUI>();
                invoker.scriptWithMethodToInvoke = this;
                invoker.methodToInvoke = (string)subFrameInfo[6];
                if (isCenter)
                {
                    tweenScale = subform.gameObject.AddComponent<TweenScale>();
                    invoker.nguiScaleButton = tweenScale;
                }
            }

            subSprite = subform.gameObject.GetComponent<UISprite>();
            // Slot 9 is read only for the "lose_bg" sprite, which is why makeButton's nine-slot
            // array never needs it.
            subSprite.atlas = (((string)subFrameInfo[1]).Equals("lose_bg")) ? (UIAtlas)subFrameInfo[9] : (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
            subSprite.spriteName = (string)subFrameInfo[1];
            if (isSliced)
                subSprite.type = UISprite.Type.Sliced;
            else
                subSprite.type = UISprite.Type.Simple;
            subSprite.depth = 9 + tabNumber * 2;

            if (isCenter)
                subSprite.pivot = UIWidget.Pivot.Center;
            else
                subSprite.pivot = UIWidget.Pivot.TopLeft;
            sendPosition = (Vector2)subFrameInfo[4];
            sendScale = (Vector2)subFrameInfo[5];
            // Shifts the caller's coordinates by +0.472 in x and -0.38 in y. For example, the left
            // button's (0.283, -0.797) is passed on as (0.755, -1.177).
            ManageScript.setLocalPositionXY(subform, sendPosition.x + 0.5f - 0.028f, sendPosition.y - 0.5f + 0.120f);
            ManageScript.setLocalScaleXY(subform, sendScale.x, sendScale.y);
        }

        if (isLabel)
        {
            subformLabel = (Transform)Transform.Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
            subformLabel.name = string.Format((string)subFrameInfo[0] + " Label");
            if (null == subform)
            {
                //not made subformBackGround
                subform = mainForm;
                // The caller's ref then receives the label itself, as happens for popupObj_sub3.
                MakedGameObject = subformLabel.gameObject;
            }
            subformLabel.parent = subform;
            subformLabel.localPosition = new Vector3(0.0f, 0.0f, -43f);

            subLabel = subformLabel.GetComponent<UILabel>();
            subLabel.depth = 10 + tabNumber * 2;
            // An empty slot 3 lets ManageScript fill the label from the key in slot 2; otherwise
            // the preformatted text is passed along with that key.
            if (((string)subFrameInfo[3]).Equals(string.Empty))
                ManageScript.setLabelfromTable((int)subFrameInfo[2], subLabel);
            else
                ManageScript.setLabelfromTable((int)subFrameInfo[2], subLabel, (string)subFrameInfo[3]);
            subLabel.alignment = NGUIText.Alignment.Center;

            //기준 위젯이 위의 subform 에서 맨아래의 mainForm 이 될 경우
            if (subform == mainForm)
                subLabel.pivot = UIWidget.Pivot.TopLeft;

            // Centered entries and label-only entries take their position from slot 7; a label
            // over a non-centered sprite is fixed at (0.1, 0) relative to that sprite. Scale
            // always comes from slot 8, and both are applied relative to the label's parent.
            if (isCenter == false)
            {
                if (subform != mainForm)
                    sendPosition = new Vector2(0.1f, 0.0f);
                else
                    sendPosition = (Vector2)subFrameInfo[7];
            }
            else
                sendPosition = (Vector2)subFrameInfo[7];
            sendScale = (Vector2)subFrameInfo[8];
            ManageScript.setLocalPositionXY(subformLabel, subform, sendPosition.x, sendPosition.y);
            ManageScript.setLocalScaleXY(subformLabel, subform, sendScale.x, sendScale.y);
        }

        // Always null; callers read the created object through MakedGameObject.
        return null;
    }

    /// <summary>
    /// Creates the window under ManageScene.m_Instance.m_ParentObject in three layers: the framed
    /// sprite at depth 8, a darkened backdrop child at depth 7 and a title label at depth 9. It
    /// returns the framed sprite's transform.
    /// </summary>
    private Transform AddMainFrame(ref object[] mainFrameInfo)
    {
        Transform mainform = null;
        Transform mainformBack = null;
        Transform mainformLabel = null;
        UISprite sSprite = null;
        UIAnchor anchor = null;
        UIStretch stretch = null;
        UILabel lLabel = null;
        TweenAlpha alpha = null;
        TweenColor color = null;
        //1. mainform make with Container script
        mainform = (Transform)Transform.Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
        mainform.name = (string)mainFrameInfo[0];
        mainform.parent = ManageScene.m_Instance.m_ParentObject.transform;
        mainform.localPosition = new Vector3(0.0f, 0.0f, -40f);

        sSprite = mainform.gameObject.GetComponent<UISprite>();
        sSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        sSprite.spriteName = (string)mainFrameInfo[1];
        sSprite.type = UISprite.Type.Simple;
        sSprite.depth = 8;
        sSprite.pivot = UIWidget.Pivot.TopLeft;
        Vector2 sendPosition = (Vector2)mainFrameInfo[4];
        Vector2 sendScale = (Vector2)mainFrameInfo[5];
        ManageScript.setLocalPositionXY(mainform, sendPosition.x, sendPosition.y);
        ManageScript.setLocalScaleXY(mainform, sendScale.x, sendScale.y);
        // After placement from slot 4, the window moves 52 units left; AddQuitButton moves the
        // close button 52 units right inside it to match.
        mainform.localPosition = mainform.localPosition + new Vector3(-52f, 0.0f, 0.0f);

        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        //2. back image set
        mainformBack = (Transform)Transform.Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
        mainformBack.name = string.Format("Back");
        mainformBack.parent = mainform;
        mainformBack.localPosition = new Vector3(0.0f, 0.0f, -30f);
        // Gives the backdrop a collider sized to the widget, so NGUI raycasts hit it.
        NGUITools.AddWidgetCollider(mainformBack.gameObject);

        sSprite = mainformBack.gameObject.GetComponent<UISprite>();
        sSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        sSprite.spriteName = "game_box_4";
        sSprite.depth = 7;
        sSprite.type = UISprite.Type.Simple;
        sSprite.pivot = UIWidget.Pivot.TopLeft;

        //수정불가한 레퍼런스 수정을 위해서, 기존 컬러 변환 스크립트를 제거
        color = mainformBack.gameObject.GetComponent<TweenColor>();
        if (null != color)
            Destroy(color);
        // With its TweenColor removed, the sprite stays black, and a TweenAlpha whose from and to
        // are both 0.7 holds it at 70% opacity.
        sSprite.color = Color.black;
        alpha = mainformBack.gameObject.AddComponent<TweenAlpha>();
        alpha.to = alpha.from = 0.7f;

        anchor = mainformBack.gameObject.GetComponent<UIAnchor>();
        // In debug mode the anchor and stretch keep updating; otherwise each applies once.
        if (ManageScript.isDebug)
            anchor.runOnlyOnce = false;
        else
            anchor.runOnlyOnce = true;
        anchor.side = UIAnchor.Side.TopLeft;
        // With the anchor at top-left, offset (-0.1, 0.1), and a 1.2 × 1.2 stretch, the backdrop
        // spans -0.1 to 1.1 of the width and runs from 0.1 above the top to 1.1 below it,
        // overhanging every edge by 0.1.
        anchor.relativeOffset = new Vector2(-0.10f, 0.1f);
        stretch = mainformBack.gameObject.GetComponent<UIStretch>();
        if (ManageScript.isDebug)
            stretch.runOnlyOnce = false;
        else
            stretch.runOnlyOnce = true;
        stretch.style = UIStretch.Style.Both;
        stretch.relativeSize = new Vector2(1.2f, 1.2f);

        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        //3. Title Label
        mainformLabel = (Transform)Transform.Instantiate(prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
        mainformLabel.name = string.Format((string)mainFrameInfo[0] + "Label");
        mainformLabel.parent = mainform;
        mainformLabel.localPosition = new Vector3(0.0f, 0.0f, -41f);

        lLabel = mainformLabel.GetComponent<UILabel>();
        lLabel.depth = 9;
        if (((string)mainFrameInfo[3]).Equals(string.Empty))
            ManageScript.setLabelfromTable((int)mainFrameInfo[2], lLabel);
        else
            ManageScript.setLabelfromTable((int)mainFrameInfo[2], lLabel, (string)mainFrameInfo[3]);

        // The title is placed relative to the window, but its scale is set without that reference
        // transform.
        ManageScript.setLocalPositionXY(mainformLabel, mainform, 0.6044f, -0.075f);
        ManageScript.setLocalScaleXY(mainformLabel, 0.3f, 0.2f);

        return mainform;
    }

    /// <summary>
    /// Builds the close button on the window at z -45, in front of every other widget, with
    /// InvokeUI calling OnQuit by name. The +52 x shift mirrors the window's -52 shift in
    /// AddMainFrame.
    /// </summary>
    void AddQuitButton(Transform mainform)
    {
        Transform quitButton = null;
        UISprite quitSprite = null;
        InvokeUI quitInvoker = null;
        quitButton = (Transform)Transform.Instantiate(prefabNGUIObject, Vector3.zero, Quaternion.identity);
        quitButton.name = string.Format("quit button");
        quitButton.parent = mainform;
        quitButton.localPosition = new Vector3(0.0f, 0.0f, -45f);
        quitInvoker = quitButton.gameObject.AddComponent<InvokeUI>();
        quitInvoker.scriptWithMethodToInvoke = this;
        quitInvoker.methodToInvoke = "OnQuit";

        quitSprite = quitButton.gameObject.GetComponent<UISprite>();
        quitSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        quitSprite.spriteName = "CLOSE_BUTTON_01";
        quitSprite.type = UISprite.Type.Simple;
        quitSprite.depth = 9;
        quitSprite.pivot = UIWidget.Pivot.Center;

        ManageScript.setLocalPositionXY(quitButton, 1.319f, -0.5f);
        ManageScript.setLocalScaleXY(quitButton, 0.094f, ManageScript.getRelativeSize(0.094f));
        quitButton.localPosition = quitButton.localPosition + new Vector3(52.0f, 0.0f, 0.0f);
    }

    /// <summary>
    /// Closing is handled exactly like the right button, by leaving through a scene change.
    /// </summary>
    void OnQuit()
    {
        OnButton2();
    }

    /// <summary>
    /// Left button, reached by InvokeUI through its name. Single sets isCurrentSingleStage before
    /// loading worldMap, and tower sets isCurrentTowerFloor before loading tower. Every other type,
    /// multi included, calls DeleteSingleData and sets isReMultiMatch before loading worldMap.
    /// </summary>
    void OnButton1()
    {
        MyDebug.Log("MakePopUpRewardDefeat.OnButton1()");
        //재시도
        if (ePopUpType.single == popUpType)
        {
            ManageScript.MyInformation.isCurrentSingleStage = true;
            ManageScript.ChangeScene("worldMap");
        }
        else if (ePopUpType.tower == popUpType)
        {
            ManageScript.MyInformation.isCurrentTowerFloor = true;
            ManageScript.ChangeScene("tower");
        }
        else
        {
            ManageScript.MyInformation.DeleteSingleData();
            ManageScript.MyInformation.isReMultiMatch = true;
            ManageScript.ChangeScene("worldMap");
        }
    }

    /// <summary>
    /// Right button and close button: loads the tower scene for tower and worldMap for every other
    /// type, and sets none of the flags that OnButton1 sets.
    /// </summary>
    void OnButton2()
    {
        MyDebug.Log("MakePopUpRewardDefeat.OnButton2()");
        //포기
        if (ePopUpType.single == popUpType)
        {
            ManageScript.ChangeScene("worldMap");
        }
        else if (ePopUpType.tower == popUpType)
        {
            ManageScript.ChangeScene("tower");
        }
        else
        {
            ManageScript.ChangeScene("worldMap");
        }
    }
}
