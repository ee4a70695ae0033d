/*
 * Routes NGUI input events on a widget to method names invoked by name on assigned scripts, and
 * animates a hover scale on the button. Over, out and click events share scriptWithMethodToInvoke
 * and return early when this component is disabled. The drag and cross-hair events each have their
 * own script and method name. When ManageScript.isRuleModify is set, each drag handler casts its
 * script to InvokePuzzle and calls the matching typed method directly, so the method name only has
 * to be non-empty.
 */
using UnityEngine;

public class InvokeUI : MonoBehaviour
{
    // Puzzle
    public MonoBehaviour scriptWithMethodToInvoke_DragLine;
    /// <summary>
    /// Each drag event pairs a target script with a method name. A null or empty name turns that
    /// event off, and in rule-modify mode the script must be an InvokePuzzle or the cast throws.
    /// </summary>
    public string methodToInvoke_DragLine;

    public MonoBehaviour scriptWithMethodToInvoke_DragLineDelete;
    public string methodToInvoke_DragLineDelete;

    public MonoBehaviour scriptWithMethodToInvoke_DragRelease;
    public string methodToInvoke_DragRelease;

    public MonoBehaviour scriptWithMethodToInvoke_DragPaintDeleteLine;
    public string methodToInvoke_DragPaintDeleteLine;

    public MonoBehaviour scriptWithMethodToInvoke_DragPaintDeleteRelease;
    public string methodToInvoke_DragPaintDeleteRelease;

    public MonoBehaviour scriptWithMethodToInvoke_DragCrossHair;
    public string methodToInvoke_DragCrossHair;

    public MonoBehaviour scriptWithMethodToInvoke_DragCrossHairDelete;
    public string methodToInvoke_DragCrossHairDelete;

    /// <summary>
    /// Target for the over, out and click method names below.
    /// </summary>
    public MonoBehaviour scriptWithMethodToInvoke;
    public MonoBehaviour toppopup_scriptWithMethodToInvoke;
    public string toppopup_methodToInvoke;
    /// <summary>
    /// A null or empty name makes OnInput close the top pop-up instead of invoking anything.
    /// </summary>
    public string methodToInvoke;
    public string methodToInvoke_Over;
    public string methodToInvoke_Out;
    /// <summary>
    /// Set to the clicked object just before a click method is invoked, so the called method can
    /// read which widget triggered it. It is shared by all instances and is never cleared here.
    /// </summary>
    public static GameObject objLastInput = null;

    /// <summary>
    /// True between an over event and the next out event, so repeated over events do not restart
    /// the grow animation.
    /// </summary>
    public bool isButtonDown;
    /// <summary>
    /// Optional; when it is null there is no scale animation and no over sound.
    /// </summary>
    public TweenScale nguiScaleButton;
    // Use this for initialization
    void Start()
    {
    }
    /// <summary>
    /// On the first over after an out, starts a 0.15-second tween from normal size to 1.14 times in
    /// x and y using the ButtonOver curve, and plays the button sound.
    /// </summary>
    public void OnButtonOver()
    {
        if (false == isButtonDown)
        {
            isButtonDown = true;
            if (null != nguiScaleButton)
            {
                if (isButtonDown)
                {
                    nguiScaleButton.from = Vector3.one;
                    nguiScaleButton.to = new Vector3(1.14f, 1.14f, 1.0f);
                }
                else
                {
                    nguiScaleButton.from = new Vector3(1.14f, 1.14f, 1f);
                    nguiScaleButton.to = Vector3.one;
                }
                nguiScaleButton.style = UITweener.Style.Once;
                nguiScaleButton.duration = 0.15f;
                nguiScaleButton.animationCurve = ManageScript.MyInformation.design.getAnimationCurve("ButtonOver");
                // ResetToBeginning before enabling makes the tween replay from its start even if
                // it has already run.
                nguiScaleButton.ResetToBeginning();
                nguiScaleButton.enabled = true;
                ManageScript.instance.PlaySoundEffect(eSoundName.interface___button_01);
            }
           
        }
    }
    /// <summary>
    /// After a hover, tweens back from 1.14 to normal size with the ButtonOut curve. Without a
    /// prior hover it plays a 0.1-second tween whose start and end are both one, which snaps the
    /// button to normal size.
    /// </summary>
    public void OnButtonOut()
    {
        if (isButtonDown)
        {
            isButtonDown = false;

            if (null != nguiScaleButton)
            {
                if (isButtonDown)
                {
                    nguiScaleButton.from = Vector3.one;
                    nguiScaleButton.to = new Vector3(1.14f, 1.14f, 1.0f);
                }
                else
                {
                    nguiScaleButton.from = new Vector3(1.14f, 1.14f, 1f);
                    nguiScaleButton.to = Vector3.one;
                }
                nguiScaleButton.style = UITweener.Style.Once;
                nguiScaleButton.duration = 0.15f;
                nguiScaleButton.animationCurve = ManageScript.MyInformation.design.getAnimationCurve("ButtonOut");
                nguiScaleButton.ResetToBeginning();
                nguiScaleButton.enabled = true;
            }
        }
        else
        {
            if (null != nguiScaleButton)
            {
                nguiScaleButton.from = nguiScaleButton.to = Vector3.one;
                nguiScaleButton.style = UITweener.Style.Once;
                nguiScaleButton.duration = 0.1f;
                nguiScaleButton.ResetToBeginning();
                nguiScaleButton.enabled = true;
            }
        }
    }
    /// <summary>
    /// Runs the hover animation first, then invokes methodToInvoke_Over on
    /// scriptWithMethodToInvoke. An empty name stops after the animation, and a missing script is
    /// logged as an error.
    /// </summary>
    public void OnInputOver()
    {
        if (false == this.enabled)
            return;

        OnButtonOver();

        if (null == methodToInvoke_Over)
        {
            return;
        }
        if (1 > methodToInvoke_Over.Length)
        {
            return;
        }
        if (scriptWithMethodToInvoke != null)
        {
            // IsInvoking keeps a second call of the same name from being queued while one is still
            // pending on this script.
            if (false == scriptWithMethodToInvoke.IsInvoking(methodToInvoke_Over))
            {
                scriptWithMethodToInvoke.Invoke(methodToInvoke_Over, 0); // 실행 시점. 지금 실행.
            }
        }
        else
        {
            Debug.LogError(string.Format("{0} Invoke Over Script is null.", gameObject.name));
        }
    }
    /// <summary>
    /// Mirror of OnInputOver for leaving the widget, using methodToInvoke_Out and the shrink
    /// animation.
    /// </summary>
    public void OnInputOut()
    {
        if (false == this.enabled)
            return;

        OnButtonOut();

        if (null == methodToInvoke_Out)
        {
            return;
        }
        if (1 > methodToInvoke_Out.Length)
        {
            return;
        }
        if (scriptWithMethodToInvoke != null)
        {
            if (false == scriptWithMethodToInvoke.IsInvoking(methodToInvoke_Out))
            {
                scriptWithMethodToInvoke.Invoke(methodToInvoke_Out, 0); // 실행 시점. 지금 실행.
            }
        }
        else
        {
            Debug.LogError(string.Format("{0} Invoke Out Script is null.", gameObject.name));
        }
    }
    /// <summary>
    /// Handles a click: with a method name it invokes that method on scriptWithMethodToInvoke, and
    /// with none it acts as a close button for the top pop-up.
    /// </summary>
    public void OnInput()
    {
        if (false == this.enabled)
            return;

        if (methodToInvoke == null)
        {
            // A set isDontDestroyTopPopUp spares the pop-up for one empty click; that click clears
            // the flag, so the next one destroys the pop-up.
            if ((GameObject)null != ManageScript.instance.TopPopUpObject && false == ManageScript.instance.isDontDestroyTopPopUp)
            {
                Destroy(ManageScript.instance.TopPopUpObject);
                ManageScript.instance.TopPopUpObject = null;
            }
            else
            {
                ManageScript.instance.isDontDestroyTopPopUp = false;
            }
            return;
        }
        if (string.IsNullOrEmpty(methodToInvoke))
        {
            if ((GameObject)null != ManageScript.instance.TopPopUpObject && false == ManageScript.instance.isDontDestroyTopPopUp)
            {
                Destroy(ManageScript.instance.TopPopUpObject);
                ManageScript.instance.TopPopUpObject = null;
            }
            else
            {
                ManageScript.instance.isDontDestroyTopPopUp = false;
            }

            return;
        }


        // Unlike the other handlers, a missing script here is skipped without an error log.
        if (null != scriptWithMethodToInvoke)
            if (false == scriptWithMethodToInvoke.IsInvoking(methodToInvoke))
            {
                InvokeUI.objLastInput = this.gameObject;
                scriptWithMethodToInvoke.Invoke(methodToInvoke, 0); // 실행 시점. 지금 실행.
            }
    }
    /// <summary>
    /// Unlike the click handlers, the drag handlers do not check whether this component is enabled.
    /// Checks run in order: null name, empty name, missing script, then mode.
    /// </summary>
    public void OnInputDragLine()
    {
        if (methodToInvoke_DragLine == null)
        {
            return;
        }
        if (1 > methodToInvoke_DragLine.Length)
        {
            return;
        }
        if (scriptWithMethodToInvoke_DragLine != null)
        {
            // In rule-modify mode the line is extended only when the grid exists and the cell at
            // the script's indexX, indexY is not standing by to crash. The named method is not
            // used in this mode.
            if (ManageScript.isRuleModify)
            {
                InvokePuzzle script = (InvokePuzzle)scriptWithMethodToInvoke_DragLine;
                if (ManageInputPuzzle.puzzle != null && ManageInputPuzzle.puzzle[script.indexX, script.indexY].isStandByCrash == false)
                {
                    script.OnPuzzleDragLine();
                }
            }
            else
            {
                if (false == scriptWithMethodToInvoke_DragLine.IsInvoking(methodToInvoke_DragLine))
                {
                    scriptWithMethodToInvoke_DragLine.Invoke(methodToInvoke_DragLine, 0); // 실행 시점. 지금 실행.                
                }
            }
        }
        else
        {
            Debug.LogError(string.Format("{0} Invoke Script is null.", gameObject.name));
        }
        
    }

    /// <summary>
    /// Same shape as OnInputDragLine, but without the grid-cell check in rule-modify mode.
    /// </summary>
    public void OnInputDragLineDelete()
    {
        if (methodToInvoke_DragLineDelete == null)
        {
            return;
        }
        if (1 > methodToInvoke_DragLineDelete.Length)
        {
            return;
        }
        // The first else belongs to the isRuleModify test and the second to this null test, so a
        // missing script is logged.
        if (scriptWithMethodToInvoke_DragLineDelete != null)
            if (ManageScript.isRuleModify)
            {
                InvokePuzzle script = (InvokePuzzle)scriptWithMethodToInvoke_DragLineDelete;
                script.OnPuzzleDragLineDelete();
            }
            else
            {
                if (false == scriptWithMethodToInvoke_DragLineDelete.IsInvoking(methodToInvoke_DragLineDelete))
                {
                    scriptWithMethodToInvoke_DragLineDelete.Invoke(methodToInvoke_DragLineDelete, 0); // 실행 시점. 지금 실행.                
                }
            }
        else
        {
            Debug.LogError(string.Format("{0} Invoke Script is null.", gameObject.name));
        }
    }

    /// <summary>
    /// Drag-release counterpart; in rule-modify mode it calls OnPuzzleDragRelease directly.
    /// </summary>
    public void OnInputDragRelease()
    {
        if (methodToInvoke_DragRelease == null)
        {
            return;
        }
        if (1 > methodToInvoke_DragRelease.Length)
        {
            return;
        }
        if (scriptWithMethodToInvoke_DragRelease != null)
            if (ManageScript.isRuleModify)
            {
                InvokePuzzle script = (InvokePuzzle)scriptWithMethodToInvoke_DragRelease;
                script.OnPuzzleDragRelease();
            }
            else
            {
                if (false == scriptWithMethodToInvoke_DragRelease.IsInvoking(methodToInvoke_DragRelease))
                {
                    scriptWithMethodToInvoke_DragRelease.Invoke(methodToInvoke_DragRelease, 0); // 실행 시점. 지금 실행.                
                }
            }
        else
        {
            Debug.LogError(string.Format("{0} Invoke Script is null.", gameObject.name));
        }
    }

    /// <summary>
    /// Paint-delete drag events follow the same pattern, calling OnPuzzleDragPaintDeleteLine in
    /// rule-modify mode.
    /// </summary>
    public void OnInputDragPaintDeleteLine()
    {
        if (methodToInvoke_DragPaintDeleteLine == null)
        {
            return;
        }
        if (1 > methodToInvoke_DragPaintDeleteLine.Length)
        {
            return;
        }
        if (scriptWithMethodToInvoke_DragPaintDeleteLine != null)
            if (ManageScript.isRuleModify)
            {
                InvokePuzzle script = (InvokePuzzle)scriptWithMethodToInvoke_DragPaintDeleteLine;
                script.OnPuzzleDragPaintDeleteLine();
            }
            else
            {
                if (false == scriptWithMethodToInvoke_DragPaintDeleteLine.IsInvoking(methodToInvoke_DragPaintDeleteLine))
                {
                    scriptWithMethodToInvoke_DragPaintDeleteLine.Invoke(methodToInvoke_DragPaintDeleteLine, 0); // 실행 시점. 지금 실행.                
                }
            }
        else
        {
            Debug.LogError(string.Format("{0} Invoke Script is null.", gameObject.name));
        }
    }

    /// <summary>
    /// Release of a paint-delete drag, calling OnPuzzleDragPaintDeleteRelease in rule-modify mode.
    /// </summary>
    public void OnInputDragPaintDeleteRelease()
    {
        if (methodToInvoke_DragPaintDeleteRelease == null)
        {
            return;
        }
        if (1 > methodToInvoke_DragPaintDeleteRelease.Length)
        {
            return;
        }
        if (scriptWithMethodToInvoke_DragPaintDeleteRelease != null)
            if (ManageScript.isRuleModify)
            {
                InvokePuzzle script = (InvokePuzzle)scriptWithMethodToInvoke_DragPaintDeleteRelease;
                script.OnPuzzleDragPaintDeleteRelease();
            }
            else
            {
                if (false == scriptWithMethodToInvoke_DragPaintDeleteRelease.IsInvoking(methodToInvoke_DragPaintDeleteRelease))
                {
                    scriptWithMethodToInvoke_DragPaintDeleteRelease.Invoke(methodToInvoke_DragPaintDeleteRelease, 0); // 실행 시점. 지금 실행.                
                }
            }
        else
        {
            Debug.LogError(string.Format("{0} Invoke Script is null.", gameObject.name));
        }
    }

    /// <summary>
    /// Cross-hair drag, calling OnPuzzleDragCrossHair in rule-modify mode.
    /// </summary>
    public void OnInputDragCrossHair()
    {
        if (methodToInvoke_DragCrossHair == null)
        {
            return;
        }
        if (1 > methodToInvoke_DragCrossHair.Length)
        {
            return;
        }
        if (scriptWithMethodToInvoke_DragCrossHair != null)
            if (ManageScript.isRuleModify)
            {
                InvokePuzzle script = (InvokePuzzle)scriptWithMethodToInvoke_DragCrossHair;
                script.OnPuzzleDragCrossHair();
            }
            else
            {
                if (false == scriptWithMethodToInvoke_DragCrossHair.IsInvoking(methodToInvoke_DragCrossHair))
                {
                    scriptWithMethodToInvoke_DragCrossHair.Invoke(methodToInvoke_DragCrossHair, 0); // 실행 시점. 지금 실행.                
                }
            }
        else
        {
            Debug.LogError(string.Format("{0} Invoke Script is null.", gameObject.name));
        }
    }

    /// <summary>
    /// Cross-hair delete, calling OnPuzzleDragCrossHairDelete in rule-modify mode.
    /// </summary>
    public void OnInputDragCrossHairDelete()
    {
        if (methodToInvoke_DragCrossHairDelete == null)
        {
            return;
        }
        if (1 > methodToInvoke_DragCrossHairDelete.Length)
        {
            return;
        }
        if (scriptWithMethodToInvoke_DragCrossHairDelete != null)
            if (ManageScript.isRuleModify)
            {
                InvokePuzzle script = (InvokePuzzle)scriptWithMethodToInvoke_DragCrossHairDelete;
                script.OnPuzzleDragCrossHairDelete();
            }
            else
            {
                if (false == scriptWithMethodToInvoke_DragCrossHairDelete.IsInvoking(methodToInvoke_DragCrossHairDelete))
                {
                    scriptWithMethodToInvoke_DragCrossHairDelete.Invoke(methodToInvoke_DragCrossHairDelete, 0); // 실행 시점. 지금 실행.                
                }
            }
        else
        {
            Debug.LogError(string.Format("{0} Invoke Script is null.", gameObject.name));
        }
    }

}
