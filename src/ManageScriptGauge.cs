/*
 * Moves a UI element across the screen to show how full a gauge is. setMainForm supplies the
 * transform, and setting fillAmount, anchorVector2 or stretchVec2 repositions it at once. For that
 * reason, setMainForm must be called with a non-null form before any of them are set.
 */
using UnityEngine;

public class ManageScriptGauge : MonoBehaviour {

    Transform mainForm;

    public enum GaugeType
    {
        none,
        horizontalRight,
        horizontalLeft,
        vertical
    }

    public GaugeType type;

    Vector3 startPos;
    Vector3 endPos;
    Vector2 anchorVec;
    Vector2 stretchVec;

    float screenX;
    float screenY;

    float fill;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {

    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {

    }

    public void setMainForm(Transform form)
    {
        if (null == form)
            return;

        mainForm = form;
    }

    /// <summary>
    /// Setting the fill moves the form immediately; set stretchVec2 first, because the offset
    /// scales by its x.
    /// </summary>
    public float fillAmount { get { return fill; } set { fill = value; updatePosition(); }}
	public Vector2 anchorVector2	{ get { return anchorVec;	} set{ anchorVec = value; setStartEndPosition(); } }

	public Vector2 stretchVec2
	{
		get { return stretchVec; }

		set
		{
			stretchVec = value;
			setStartEndPosition();
		}
	}

    void updatePosition()
    {
        Vector3 pos = mainForm.localPosition;
        if (GaugeType.horizontalRight == type)
        {
            // Example: screen width 1000, fill 0.5 and stretch x 0.8 give 400; with the parent at
            // local x 100, the form ends at 300. Left gauges mirror this with a negative offset,
            // and vertical or none leave x unchanged.
            pos.x = MyScreen.width * (fill * stretchVec.x);
            if (null != mainForm.parent)
            {
                pos.x -= mainForm.parent.localPosition.x;
            }
        }
        else if (GaugeType.horizontalLeft == type)
        {
            pos.x = -(MyScreen.width * (fill * stretchVec.x));
            if (null != mainForm.parent)
            {
                pos.x -= mainForm.parent.localPosition.x;
            }
        }

        mainForm.localPosition = new Vector3(pos.x, pos.y, pos.z);
        MyDebug.Log("" + mainForm.localPosition);
    }

    void setStartEndPosition()
    {
        screenX = MyScreen.width;
        screenY = MyScreen.height;

        Vector3 pos = new Vector3(0, 0, 0);

        // Places the form in world space at the anchor's fraction of the screen size, with z 0.
        // For example, anchor (0.5, 1) on a 1000x600 screen gives (500, 600).
        pos.x = screenX * anchorVec.x;
        pos.y = screenY * anchorVec.y;

        mainForm.position = new Vector3(pos.x, pos.y, pos.z);
    }
}
