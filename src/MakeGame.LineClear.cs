/*
 * Runs two overlays: a tap-through Tower5 tutorial and the line-clear item, which sweeps a
 * highlight across the puzzle's hint lines and then blasts the line it stops on.
 * OnMakeTower5Tutorial builds the tutorial widgets and leaves most hidden, and
 * OnNextTower5Tutorial moves tutorialStep on each tap, showing them on step 1 and handing off to
 * OnClearTower5Tutorial on step 2. UpdateLineClearItem drives the item from one clock,
 * currentTime_LineClearItem, counted in hundredths of a second. OnLineClearItemChoice records when
 * the line was picked, which slows the sweep and starts the countdown to the clear.
 */
using UnityEngine;

public partial class MakeGame : MonoBehaviour
{
    /// <summary>
    /// Builds the whole tutorial tree under ParentObject and stores its key nodes in fields
    /// (formTutorialParent, formComment, labelComment, formShadow, formTouch, formTouchScreen),
    /// which OnNextTower5Tutorial later shows and fills in.
    /// </summary>
    public void OnMakeTower5Tutorial()
    {
        GameObject go = null;
        Transform tr = null;
        Transform rootTr = null;
        BoxCollider box = null;

        InvokeUI invokeUI = null;
        UISprite sprite = null;
        UIAnchor anchor = null;
        UIStretch stretch = null;
        UILabel label = null;
        TweenColor tweenColor = null;
        TweenAlpha tweenAlpha = null;

        // Root of the tutorial, so every widget built below sits under one transform.
        go = new GameObject();
        tr = go.transform;
        tr.name = string.Format("Tutorial");
        tr.parent = this.ParentObject;
        tr.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        this.formTutorialParent = tr;


        // Groups the speech box, its label and the character picture so they can be shown or
        // hidden together through formComment.
        go = new GameObject();
        tr = go.transform;
        tr.name = string.Format("Comment Parent");
        tr.parent = this.formTutorialParent;
        tr.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        rootTr = tr;
        this.formComment = tr;

        tr = (Transform)Object.Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0f, 0f, -20f), Quaternion.identity);
        tr.name = string.Format("Comment");
        tr.parent = rootTr;
        sprite = tr.gameObject.GetComponent<UISprite>();
        sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        sprite.spriteName = "OUTLINE_BOX_03";
        sprite.depth = 20;
        sprite.type = UISprite.Type.Sliced;
        sprite.pivot = UIWidget.Pivot.TopLeft;
        ManageScript.setLocalPositionXY(tr, 0.323f, -0.686f);
        ManageScript.setLocalScaleXY(tr, 0.519f, 0.196f);

        tr = (Transform)Object.Instantiate(ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity);
        tr.name = string.Format("Comment Label");
        tr.parent = rootTr;
        label = tr.gameObject.GetComponent<UILabel>();
        label.pivot = UIWidget.Pivot.Center;
        label.depth = 21;
        label.alignment = NGUIText.Alignment.Center;
        // Sets the first text from the string table; step 1 of OnNextTower5Tutorial replaces it
        // with entry 9021.
        ManageScript.setLabelfromTable(9018, label);
        this.labelComment = label;
        ManageScript.setLocalPositionXY(tr, 0.578f, -0.7815f);
        ManageScript.setLocalScaleXY(tr, 0.456f, 0.123f);


        // Built from an empty object with an added UITexture, unlike the sprite-prefab widgets, so
        // the character image can come straight from a Texture2D in an asset bundle.
        go = new GameObject();
        tr = go.transform;
        tr.localPosition = Vector3.zero;
        tr.name = "Comment Character";
        tr.parent = rootTr;
        UITexture texture = tr.gameObject.AddComponent<UITexture>();
        texture.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/", "c9") as Texture2D;
        texture.uvRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
        texture.shader = Shader.Find("Unlit/Transparent Colored");
        texture.depth = 21;
        texture.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(tr, 0.149f, -0.925f);
        ManageScript.setLocalScaleXY(tr, 0.988f, 0.658f);


        // Translucent black layer at 70% alpha that dims the game behind the tutorial; it is the
        // only tutorial widget not hidden at the end of this method.
        tr = (Transform)Object.Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity);
        tr.name = string.Format("Shadow Up");
        tr.parent = this.formTutorialParent;
        tr.localPosition = new Vector3(0f, 0f, -25f);
        this.formShadow = tr;

        rootTr = tr;
        // The prefab's TweenColor is removed so it cannot override the fixed dark colour set
        // below.
        tweenColor = tr.gameObject.GetComponent<TweenColor>();
        if (null != tweenColor)
            Destroy(tweenColor);
        sprite = tr.gameObject.GetComponent<UISprite>();
        sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        sprite.spriteName = "game_box_1";
        sprite.depth = 19;
        sprite.type = UISprite.Type.Simple;
        sprite.pivot = UIWidget.Pivot.TopLeft;
        sprite.color = Color.black;
        sprite.color = new Color(0f, 0f, 0f, 0.7f);
        // Anchoring at -0.1 and stretching to 1.2 times the size makes the layer overrun the
        // screen by a margin on every side, and runOnlyOnce false keeps it fitted if the screen
        // size changes.
        anchor = tr.gameObject.GetComponent<UIAnchor>();
        anchor.runOnlyOnce = false;
        anchor.side = UIAnchor.Side.TopLeft;
        anchor.relativeOffset = new Vector2(-0.1f, 0.1f);
        stretch = tr.gameObject.GetComponent<UIStretch>();
        stretch.runOnlyOnce = false;
        stretch.style = UIStretch.Style.Both;
        stretch.relativeSize = new Vector2(1.2f, 1.2f);


        // Invisible full-screen catcher (alpha 0) that turns any tap into a call to
        // OnNextTower5Tutorial.
        tr = (Transform)Object.Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0f, 0f, -100f), Quaternion.identity);
        tr.name = string.Format("Touch Plane");
        tr.parent = this.formTutorialParent;
        tr.localPosition = new Vector3(0f, 0f, -100f);
        this.formTouch = tr;

        sprite = tr.gameObject.GetComponent<UISprite>();
        sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        sprite.spriteName = "game_box_1";
        sprite.depth = 19;
        sprite.type = UISprite.Type.Simple;
        sprite.pivot = UIWidget.Pivot.TopLeft;
        sprite.alpha = 0f;
        tweenColor = tr.gameObject.GetComponent<TweenColor>();
        if (null != tweenColor)
            Destroy(tweenColor);
        anchor = tr.gameObject.GetComponent<UIAnchor>();
        anchor.runOnlyOnce = false;
        anchor.side = UIAnchor.Side.TopLeft;
        anchor.relativeOffset = new Vector2(-0.1f, 0.1f);
        stretch = tr.gameObject.GetComponent<UIStretch>();
        stretch.runOnlyOnce = false;
        stretch.style = UIStretch.Style.Both;
        stretch.relativeSize = new Vector2(1.2f, 1.2f);

        // InvokeUI calls the method by name on this object, so renaming OnNextTower5Tutorial needs
        // this string changed too.
        invokeUI = tr.gameObject.AddComponent<InvokeUI>();
        invokeUI.scriptWithMethodToInvoke = this;
        invokeUI.methodToInvoke = "OnNextTower5Tutorial";

        // Adds the collider that lets NGUI deliver the tap to this widget.
        NGUITools.AddWidgetCollider(tr.gameObject);


        // Blinking tap-to-continue prompt shown over the dim layer.
        tr = (Transform)Object.Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0f, 0f, -30f), Quaternion.identity);
        tr.name = string.Format("Tutorial Touch Screen");
        tr.parent = this.formTutorialParent;
        this.formTouchScreen = tr;

        sprite = tr.gameObject.GetComponent<UISprite>();
        sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_02/", "Prefab_UI_02_Image") as GameObject).GetComponent<UIAtlas>();
        sprite.depth = 31;
        sprite.spriteName = "touch_screen_icon";
        sprite.type = UISprite.Type.Simple;
        sprite.pivot = UIWidget.Pivot.Center;
        anchor = tr.gameObject.GetComponent<UIAnchor>();
        anchor.runOnlyOnce = false;
        anchor.side = UIAnchor.Side.TopLeft;
        anchor.relativeOffset = new Vector2(0.498f, -0.404f);

        stretch = tr.gameObject.GetComponent<UIStretch>();
        stretch.style = UIStretch.Style.Both;
        stretch.relativeSize = new Vector2(0.62f, 0.059f);
        // The prompt's collider is removed so the tap is not taken by the prompt and reaches the
        // Touch Plane instead.
        box = tr.gameObject.GetComponent<BoxCollider>();
        if (null != box)
            Destroy(box);

        // Fades from 0 to 1 and back forever after a one-second wait; step 1 rewinds it so the
        // blink starts fresh each time the prompt appears.
        tweenAlpha = tr.gameObject.AddComponent<TweenAlpha>();
        tweenAlpha.from = 0.0f;
        tweenAlpha.to = 1.0f;
        tweenAlpha.delay = 1.0f;
        tweenAlpha.duration = 1.0f;
        tweenAlpha.style = UITweener.Style.PingPong;
        tweenAlpha.enabled = true;

        // The comment, touch catcher and prompt start hidden; only step 1 of OnNextTower5Tutorial
        // turns them on.
        this.formComment.gameObject.SetActive(false);
        this.formTouch.gameObject.SetActive(false);
        this.formTouchScreen.gameObject.SetActive(false);
    }

    /// <summary>
    /// Advances the tutorial by one step per call; the first call builds the UI, and later calls
    /// come from taps on the Touch Plane.
    /// </summary>
    public void OnNextTower5Tutorial()
    {
        // Once the hold timer is running, taps are ignored until fTouchHoldTimer reaches 100, so
        // the player cannot skip the text at once.
        if (fTouchHoldTimerStart && 100.0f > fTouchHoldTimer)
            return;

        TweenAlpha alpha = null;

        // Only steps 1 and 2 do anything; further calls just raise the counter.
        this.tutorialStep += 1;

        switch (this.tutorialStep)
        {
            case 1:
                // Building here means each entry into step 1 creates a new tutorial tree, so this
                // step must be reached once.
                OnMakeTower5Tutorial();
                ManageScript.MyInformation.isFeverHoldTime = true;
                this.isTimerStart = false;
                // Starts the hold timer that the guard at the top checks, which delays the tap
                // that leads to step 2.
                fTouchHoldTimerStart = true;
                this.formComment.gameObject.SetActive(true);
                this.formTouchScreen.gameObject.SetActive(true);
                alpha = this.formTouchScreen.gameObject.GetComponent<TweenAlpha>();
                alpha.ResetToBeginning();
                alpha.enabled = true;
                this.formTouch.gameObject.SetActive(true);
                ManageScript.instance.PlaySoundEffect(eSoundName.interface___pop_up_01);
                ManageScript.setLabelfromTable(9021, this.labelComment);
                break;
            case 2:
                OnClearTower5Tutorial();
                break;
        }
    }

    /// <summary>
    /// Each call advances the line-clear item: a random start, a fast sweep over all hint lines, a
    /// slowing sweep after the choice, then the clear of the highlighted line.
    /// </summary>
    public void UpdateLineClearItem()
    {
        if (null == MakePuzzle.instance)
            return;

        // Keeps the choice plane at z -50 or closer to the camera if anything pushed it back past
        // -40.
        if (null != formChoicePlane)
        {
            if (-40.0f < formChoicePlane.localPosition.z)
            {
                MyDebug.Log("UpdateLineClearItem - -40.0f < formChoicePlane.localPosition.z");
                formChoicePlane.localPosition = new Vector3(formChoicePlane.localPosition.x, formChoicePlane.localPosition.y, -50.0f);
            }
        }

        if (isUseLineClearItem)
        {
            // Lines are numbered as one range: 0 to nCountX-1 are the X hints and nCountX onward
            // are the Y hints; with 10 and 10, index 13 is Y hint 3.
            int nCountX = MakePuzzle.instance.arrFormHintX.Count;
            int nCountY = MakePuzzle.instance.arrFormHintY.Count;

            // A clock of exactly zero marks the first call of this use, so the random starting
            // line is picked only then.
            if (0f == currentTime_LineClearItem)
            {
                nCurrentLine_LineClearItem = NGUITools.RandomRange(0, nCountX + nCountY - 1);
                MyDebug.Log("UpdateLineClearItem - nCurrentLine_LineClearItem, " + nCurrentLine_LineClearItem);
            }
            // Scaling by 100 counts the clock in hundredths of a second, so 1000 is ten seconds
            // and 300 is three.
            currentTime_LineClearItem += Time.deltaTime * 100f;


            // If no choice has been made after ten seconds, one is forced.
            if (!isChoiceLine && 1000f < currentTime_LineClearItem)
                OnLineClearItemChoice();

            // Step interval of the sweep: 5 units while free, and after the choice 30 plus a tenth
            // of the time since it, so 100 units later steps are 40 apart and 200 units later 50.
            float fCheckTime = 5.0f;
            if (isChoiceLine)
                fCheckTime = 30.0f + (currentTime_LineClearItem - fChoiceTime_LineClearItem) / 10.0f;


            // Three seconds after the choice, the line the sweep rests on is cleared; the
            // non-negative test keeps this from firing before a choice time is recorded.
            if (0f <= fChoiceTime_LineClearItem && 300f < (currentTime_LineClearItem - fChoiceTime_LineClearItem))
            {
                // The sweep raises the index after each highlight, so stepping back by one gives
                // the line now lit.
                nCurrentLine_LineClearItem--;

                if (nCountX + nCountY <= nCurrentLine_LineClearItem)
                    nCurrentLine_LineClearItem = 0;

                // An X line walks the Y axis over one column, getPuzzle(line, 0..nCountY-1).
                if (nCountX > nCurrentLine_LineClearItem)
                {
                    for (int k = 0; k < nCountY; k++)
                    {
                        MakePuzzle.stPuzzle puzzle = MakePuzzle.instance.getPuzzle(nCurrentLine_LineClearItem, k);

                        // A solid cell meant to be crashed is crashed first, with inputType set to
                        // Crash only for the AddCrash call and then put back.
                        if (ePuzzleState.Crash == puzzle.invokePuzzle.resultState && ePuzzleState.Solid == puzzle.invokePuzzle.state)
                        {
                            eGameInputType bakInputType = instance.inputType;

                            instance.inputType = eGameInputType.Crash;
                            MakePuzzle.instance.AddCrash(puzzle.invokePuzzle, puzzle.invokePuzzle, false);
                            instance.inputType = bakInputType;
                        }

                        // Every cell in the line is bombed, whatever its state.
                        puzzle.invokePuzzle.OnBomb();
                    }
                }
                else
                {
                    // A Y line walks the X axis over one row, getPuzzle(0..nCountX-1, line -
                    // nCountX).
                    for (int k = 0; k < nCountX; k++)
                    {
                        MakePuzzle.stPuzzle puzzle = MakePuzzle.instance.getPuzzle(k, nCurrentLine_LineClearItem - nCountX);

                        if (ePuzzleState.Crash == puzzle.invokePuzzle.resultState && ePuzzleState.Solid == puzzle.invokePuzzle.state)
                        {
                            eGameInputType bakInputType = instance.inputType;

                            instance.inputType = eGameInputType.Crash;
                            MakePuzzle.instance.AddCrash(puzzle.invokePuzzle, puzzle.invokePuzzle, false);
                            instance.inputType = bakInputType;
                        }

                        puzzle.invokePuzzle.OnBomb();
                    }
                }
                // Returns the lit hint to its normal background colour, chosen by the current
                // input mode.
                if (null != formPrevLine_LineClearItem)
                {
                    TweenColor tweenColor = null;
                    tweenColor = formPrevLine_LineClearItem.gameObject.GetComponent<TweenColor>();
                    if (null != tweenColor)
                    {
                        if (eGameInputType.Crash == inputType)
                            tweenColor.from = tweenColor.to = MakePuzzle.colorNumBackCrashX;
                        else
                            tweenColor.from = tweenColor.to = MakePuzzle.colorNumBackPaint;
                        tweenColor.enabled = true;
                    }
                }
                // Ends the item, lets the game timer run again and removes the choice plane;
                // returning skips the sweep step for this call.
                isTimerStart = true;
                isUseLineClearItem = false;
                if (null != formChoicePlane)
                    Destroy(formChoicePlane.gameObject);
                return;
            }

            // Moves the highlight when no step has happened yet or when fCheckTime units have
            // passed since the last one.
            if (0f == fPrevCheckTime_LineClearItem || fCheckTime <= (currentTime_LineClearItem - fPrevCheckTime_LineClearItem))
            {
                Transform tr = null;
                // Out-of-range indices fall back to the first X hint, and the check below resets
                // the index to 0, so the sweep wraps from the last Y line to X hint 0.
                if (nCountX > nCurrentLine_LineClearItem)
                    tr = MakePuzzle.instance.arrFormHintX[nCurrentLine_LineClearItem];
                else if (nCountX + nCountY > nCurrentLine_LineClearItem)
                    tr = MakePuzzle.instance.arrFormHintY[nCurrentLine_LineClearItem - nCountX];
                else
                    tr = MakePuzzle.instance.arrFormHintX[0];

                if (nCountX + nCountY <= nCurrentLine_LineClearItem)
                    nCurrentLine_LineClearItem = 0;

                TweenColor tweenColor = null;
                tweenColor = tr.gameObject.GetComponent<TweenColor>();
                if (null != tweenColor)
                {
                    // Paints the newly reached line in the crosshair colour and plays a tick for
                    // each step.
                    tweenColor.from = tweenColor.to = MakePuzzle.colorCrossHair2;
                    tweenColor.enabled = true;

                    ManageScript.instance.PlaySoundEffect(eSoundName.interface___scroll_01);
                }

                // The line lit in the step before goes back to its background colour.
                if (null != formPrevLine_LineClearItem)
                {
                    tweenColor = formPrevLine_LineClearItem.gameObject.GetComponent<TweenColor>();
                    if (null != tweenColor)
                    {
                        if (eGameInputType.Crash == inputType)
                            tweenColor.from = tweenColor.to = MakePuzzle.colorNumBackCrashY;
                        else
                            tweenColor.from = tweenColor.to = MakePuzzle.colorNumBackPaint;
                        tweenColor.enabled = true;
                    }
                }
                // The index points past the lit line after this step; the clear branch undoes this
                // by stepping back one.
                nCurrentLine_LineClearItem++;
                formPrevLine_LineClearItem = tr;
                fPrevCheckTime_LineClearItem = currentTime_LineClearItem;
            }
        }
    }

    /// <summary>
    /// Locks the sweep onto its current position; only the first call after
    /// isFirstOnLineClearItemChoice is set does anything, though every call logs.
    /// </summary>
    public void OnLineClearItemChoice()
    {
        MyDebug.Log("OnLineClearItemChoice()");

        if (!isFirstOnLineClearItemChoice)
            return;
        isFirstOnLineClearItemChoice = false;

        isChoiceLine = true;
        // The choice time starts both the slowing step interval and the three-second countdown in
        // UpdateLineClearItem.
        fChoiceTime_LineClearItem = currentTime_LineClearItem;
    }
}
