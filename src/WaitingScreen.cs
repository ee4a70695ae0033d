/*
 * Shows a blocking loading overlay while named data loads, and sends the player back to the
 * openning scene if the wait runs too long. LoadData starts or ends a wait. It creates a
 * touch-catching backdrop at once. Update later darkens the backdrop and adds an animated
 * character sprite, and after a longer timer it shows a message box whose button calls
 * OnWaitingFailed. Both timers count in hundredths of a second and live on the singleton, so each
 * LoadData call first tears down the objects and timers of the previous wait.
 */
using UnityEngine;

public class WaitingScreen : MonoBehaviour {
    
    private static WaitingScreen m_Instance = null;

    private GameObject m_LoadingSFX = null;
    private GameObject LoadingSFX
    {
        get { return m_LoadingSFX; }
        set { m_LoadingSFX = value; }
    }

    /// <summary>
    /// Name of the data being waited for. Empty means no overlay is active, and LoadData takes a
    /// non-empty old value as the sign that there is something to tear down.
    /// </summary>
    private string m_DataName = string.Empty;

    /// <summary>
    /// Created on first use on a new GameObject. Awake runs during AddComponent, marks it
    /// DontDestroyOnLoad and stores it, so the one instance carries across scene changes.
    /// </summary>
    public static WaitingScreen Instance
    {
        get
        {
            if (null == m_Instance)
            {
                GameObject obj = new GameObject("WaitingScreen");
                m_Instance = obj.AddComponent<WaitingScreen>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Countdown to the timeout message, in hundredths of a second. Any value at or below zero
    /// means off, and -1 is the reset value.
    /// </summary>
    private float m_StartTime = -1.0f;
    private float StartTime
    {
        get { return m_StartTime; }
        set { m_StartTime = value; }
    }

    /// <summary>
    /// Countdown, in the same units, before the backdrop darkens and the character appears; zero
    /// means off.
    /// </summary>
    private float m_DelayTime = 0.0f;
    private float DelayTime
    {
        get { return m_DelayTime; }
        set { m_DelayTime = value; }
    }

    private string DataName
    {
        get { return m_DataName; }
        set { m_DataName = value; }
    }

    private string m_SceneName = string.Empty;
    private string SceneName
    {
        get { return m_SceneName; }
        set { m_SceneName = value; }
    }


    private float m_LoadingProgress = 0.0f;
    private float LoadingProgress
    {
        get { return m_LoadingProgress; }
        set { m_LoadingProgress = value; }
    }

    private float m_LoadingTime = 0.0f;
    private float LoadingTime
    {
        get { return m_LoadingTime; }
        set { m_LoadingTime = value; }
    }

    private Animator m_Ani = null;
    private Animator Ani
    {
        get { return m_Ani; }
        set { m_Ani = value; }
    }

    /// <summary>
    /// Character sprite and full-screen backdrop. They are null whenever not shown, and the create
    /// and destroy methods and Update all test that.
    /// </summary>
    public Transform charform = null;
    public Transform backform = null;

    // Use this for initialization
    void Awake() 
	{        
        // Keeps this component, and with it any running timers, alive when scenes change.
        DontDestroyOnLoad(this);

        m_Instance = this;
	}

    void Start()
    {
    }

    // 캐릭터
    private void MakeCharRunObject()
    {
        // Requires ManageScene.m_Instance with its sprite prefab and parent object, and the etc/
        // asset bundle. Panel depth 49 puts the character above the backdrop's 48.
        charform = Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as Transform;
        charform.name = string.Format("CharObject");

        charform.parent = ManageScene.m_Instance.m_ParentObject.transform;
        charform.localScale = new Vector3(1f, 1f, 1f);

        UIPanel panel = charform.gameObject.AddComponent<UIPanel>();
        panel.depth = 49;

        // The collider is removed so the character takes no touches; the backdrop below collects
        // them instead.
        BoxCollider kCollider = charform.gameObject.GetComponent<BoxCollider>();
        if (null != kCollider)
        {
            Destroy(kCollider);
        }

        UISprite sprite = charform.gameObject.GetComponent<UISprite>();

        // 로딩 오브젝트
        GameObject obj = AssetBundleManager.Instance.GetAssetBundle("etc/", "Prefab_Etc_01") as GameObject;
        UIAtlas atlas = obj.GetComponent<UIAtlas>();
        sprite.atlas = atlas;
        // First frame of the five-frame cycle that Update advances.
        sprite.spriteName = "loading_cha_1";
        sprite.depth = 10;
        sprite.type = UISprite.Type.Simple;
        sprite.pivot = UIWidget.Pivot.Center;

        UIAnchor anchor = charform.gameObject.GetComponent<UIAnchor>();
        anchor.runOnlyOnce = false;
        anchor.side = UIAnchor.Side.TopLeft;
        // Anchored to the top-left with offsets x +0.5 and y -0.5, which with the centre pivot
        // puts the sprite in the middle. The stretch sizes it to relative width 0.234 and height
        // 0.156.
        anchor.relativeOffset = new Vector2(0.5f, -0.5f);

        UIStretch stretch = charform.gameObject.GetComponent<UIStretch>();
        stretch.runOnlyOnce = false;
        stretch.style = UIStretch.Style.Both;
        stretch.relativeSize = new Vector2(0.234f, 0.156f);

        DontDestroyOnLoad(charform.gameObject);
    }

    private void DestroyCharRunObject()
    {
        // Destroy takes effect at the end of the frame, but the field is cleared at once, so
        // Update and LoadData treat the object as gone immediately.
        if (null != charform)
            Destroy(charform.gameObject);

        charform = null;
    }

    // 터치 오브젝트
    private void MakeTouchObject()
    {
        // Returns without creating anything if the scene manager, its prefab or parent, or the
        // asset bundle manager is missing. backform then stays null, and Update skips the alpha
        // change.
        if (null == ManageScene.m_Instance)
            return;

        if (null == ManageScene.m_Instance.m_PrefabNGUISprite)
            return;

        if (null == ManageScene.m_Instance.m_ParentObject)
            return;

        if (null == AssetBundleManager.Instance)
            return;

        backform = Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as Transform;
        backform.name = string.Format("TouchObject");
        
        backform.parent = ManageScene.m_Instance.m_ParentObject.transform;
        // z of -85 in the parent's space. Panel depth 48 keeps the backdrop directly under the
        // character's panel at 49.
        backform.localPosition = new Vector3(0.0f, 0.0f, -85.0f);
        backform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        UIPanel panel = backform.gameObject.AddComponent<UIPanel>();
        panel.depth = 48;
        // The collider makes the full-screen sprite take touches, so input to the UI behind it is
        // blocked while waiting.
        NGUITools.AddWidgetCollider(backform.gameObject);

        UISprite sprite = backform.gameObject.GetComponent<UISprite>();
        GameObject obj = AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject;
        UIAtlas atlas = obj.GetComponent<UIAtlas>();
        sprite.atlas = atlas;
        sprite.spriteName = "game_box_4";
        sprite.depth = 9;
        sprite.type = UISprite.Type.Simple;
        sprite.pivot = UIWidget.Pivot.TopLeft;
        
        TweenColor color = backform.gameObject.GetComponent<TweenColor>();
        // Removes any color tween on the prefab so it cannot overwrite the black, transparent
        // color set below.
        if (null != color)
            Destroy(color);

        sprite.color = Color.black;
        // Starts invisible. Update raises alpha to 0.7 when the delay ends, so a load that
        // finishes within about a second never visibly dims the screen.
        sprite.alpha = 0.0f;

        UIAnchor anchor = backform.gameObject.GetComponent<UIAnchor>();
        anchor.runOnlyOnce = false;
        anchor.side = UIAnchor.Side.TopLeft;
        anchor.relativeOffset = new Vector2(-0.1f, 0.1f);

        UIStretch stretch = backform.gameObject.GetComponent<UIStretch>();
        stretch.runOnlyOnce = false;
        stretch.style = UIStretch.Style.Both;
        // An offset of (-0.1, 0.1) from the top-left and a size of 1.2 on both axes make the
        // backdrop span -0.1 to 1.1 of the area, overhanging every edge by a tenth.
        stretch.relativeSize = new Vector2(1.2f, 1.2f);
    }

    private void DestroyTouchObject()
    {
        if (null != backform)
            Destroy(backform.gameObject);

        backform = null;
    }


    void Update()
    {
        if (null != charform)
        {
            UISprite sprite = charform.gameObject.GetComponent<UISprite>();
            if (null != sprite)
            {
                // Advances one frame per rendered frame (1→2→…→5→1), so the animation speed
                // follows the frame rate. A name outside these five leaves the sprite unchanged.
                if (sprite.spriteName.Equals("loading_cha_1"))
                {
                    sprite.spriteName = "loading_cha_2";
                }
                else if (sprite.spriteName.Equals("loading_cha_2"))
                {
                    sprite.spriteName = "loading_cha_3";
                }
                else if (sprite.spriteName.Equals("loading_cha_3"))
                {
                    sprite.spriteName = "loading_cha_4";
                }
                else if (sprite.spriteName.Equals("loading_cha_4"))
                {
                    sprite.spriteName = "loading_cha_5";
                }
                else if (sprite.spriteName.Equals("loading_cha_5"))
                {
                    sprite.spriteName = "loading_cha_1";
                }
            }
        }

        if (0.0f < m_DelayTime)
        {
            // Scaled by 100, so the 100 set by LoadData runs out after about one second of game
            // time.
            m_DelayTime -= Time.deltaTime * 100.0f;
            if (0.0f >= m_DelayTime)
            {
                m_DelayTime = 0.0f;

                if (null != Instance.backform)
                {
                    UISprite sprite = Instance.backform.GetComponent<UISprite>();
                    if (null != sprite)
                    {
                        sprite.alpha = 0.7f;
                    }
                }
                if (null == Instance.charform)
                {
                    Instance.MakeCharRunObject();
                }
            }
        }

        if (0.0f < m_StartTime)
        {
            // The 1700 set by LoadData runs out after about 17 seconds.
            m_StartTime -= Time.deltaTime * 100;
            if (0.0f >= m_StartTime)
            {
                // -1 switches the timeout off, so the message box is requested at most once per
                // LoadData call.
                m_StartTime = -1.0f;

                // Skips showing message 9450 if a box with that id is already open, so boxes do
                // not stack.
                if (false == MsgBox.Instance.isExistMsg(9450))
                {
                 MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9450, OnWaitingFailed);
                }

            }
        }
    }

    /// <summary>
    /// Button callback for the timeout message. It closes the box and changes scene, but does not
    /// itself call LoadData to remove the overlay.
    /// </summary>
    public void OnWaitingFailed(GameObject obj, UIButton btn)
    {
        MsgBox.Instance.Close(obj);
        ManageScript.ChangeScene("openning");
    }

    // name값이 빈 문자열이 되면 로딩창이 없어진다.
    public static void LoadData(string name)
    {
        // If a wait is active, both objects are removed and both timers stopped. This runs even
        // when name equals the current one, so a repeated call restarts the wait. For example,
        // LoadData("a") followed by LoadData("") removes the overlay.
        if (false == Instance.m_DataName.Equals(string.Empty))
        {
            if (null != Instance.backform)
            {
                Instance.DestroyTouchObject();
            }
            if (null != Instance.charform)
            {
                Instance.DestroyCharRunObject();
            }

            Instance.m_DelayTime = 0.0f;
            Instance.StartTime   = -1f;
        }

        // name must not be null, since Equals is called on it. A non-empty name shows the backdrop
        // at once and arms the one-second delay and the 17-second timeout.
        if (false == name.Equals(string.Empty))
        {
            if (null == Instance.backform)
            {
                Instance.MakeTouchObject();
            }
        
            Instance.m_DelayTime = (100.0f);

            Instance.StartTime = 1700;
        }
        Instance.m_DataName = name;
    }
}
