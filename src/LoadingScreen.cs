/*
 * Plays a scene-change transition driven by an Animator and loads the next scene asynchronously
 * behind it. LoadLevel only stores the scene name. Update polls the animator state each frame and
 * moves it through del, loading_fx_ing, loading_fx_end and loading_fx_end_2 by setting bool
 * parameters. In loading_fx_end the InnerLoad coroutine starts the load with activation held back,
 * and OnGUI activates the scene once progress reaches 0.9 and triggers the closing animation. The
 * component and its effect object persist across scene loads.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoadingScreen : MonoBehaviour {

    private GameObject m_LoadingSFX;
    private float m_LoadingProgress;
    private float m_LoadingTime;
    private Animator m_Ani;

    private GameObject LoadingSFX
    {
        get{ return m_LoadingSFX; }
        set{ m_LoadingSFX = value; }
    }

    /// <summary>
    /// Creates a GameObject carrying this component on first use, and its Awake builds the effect
    /// object, so ManageScene.m_Instance must already exist.
    /// </summary>
    public static LoadingScreen Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
            }
            return m_Instance;
        }
    }
    private static LoadingScreen m_Instance = null;

    private string m_SceneName = string.Empty;
    private string SceneName
    {
        get { return m_SceneName; }
        set { m_SceneName = value; }
    }
    private float LoadingProgress
    {
        get { return m_LoadingProgress; }
        set { m_LoadingProgress = value; }
    }

    private float LoadingTime
    {
        get { return m_LoadingTime; }
        set { m_LoadingTime = value; }
    }

    private Animator Ani
    {
        get { return m_Ani; }
        set { m_Ani = value; }
    }
    void Awake()
    {
        DontDestroyOnLoad(this);
        m_Instance = this;
        // The prefab's child Animator drives every transition step in Update.
        Transform obj = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabSFX_Loading, Vector3.zero, Quaternion.identity);
        obj.name = "Loading SFX";
        m_LoadingSFX = obj.gameObject;
        DontDestroyOnLoad(m_LoadingSFX);

        m_Ani = m_LoadingSFX.GetComponentInChildren<Animator>();
    }

	
	// Use this for initialization
	void Start () {
	}

    Transform backform;
    /// <summary>
    /// Builds a sprite with a collider in front of the UI that is black but held at alpha 0 by a
    /// tween, so it is invisible yet catches touches. The anchor offset and 1.2 relative stretch
    /// make it reach past every screen edge. The prefab must already carry UISprite, UIAnchor and
    /// UIStretch.
    /// </summary>
    void MakeTouchObject()
    {
        backform = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity);
        backform.name = string.Format("TouchObject");
        backform.parent = ManageScene.m_Instance.m_ParentObject.transform;
        backform.localPosition = new Vector3(0, 0, -85f);
        NGUITools.AddWidgetCollider(backform.gameObject);
        UISprite sp = backform.gameObject.GetComponent<UISprite>();
        sp.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        sp.spriteName = "game_box_4";
        sp.depth = -20;
        sp.type = UISprite.Type.Simple;
        sp.pivot = UIWidget.Pivot.TopLeft;
        TweenColor tween1 = backform.gameObject.GetComponent<TweenColor>();
        if (null != tween1)
            GameObject.Destroy(tween1);
        sp.color = Color.black;

        TweenAlpha tween = backform.gameObject.AddComponent<TweenAlpha>();
        tween.to = tween.from = 0.0f;

        UIAnchor anc = backform.gameObject.GetComponent<UIAnchor>();
        anc.runOnlyOnce = false;
        anc.side = UIAnchor.Side.TopLeft;
        anc.relativeOffset = new Vector2(-0.1f, 0.1f);

        UIStretch st = backform.gameObject.GetComponent<UIStretch>();
        st.runOnlyOnce = false;
        st.style = UIStretch.Style.Both;
        st.relativeSize = new Vector2(1.2f, 1.2f);
    }

    void DestroyTouchObject()
    {
        backform = null;
    }

	// Update is called once per frame
	void Update () {
        // Without an Animator nothing advances, so no load ever starts.
        if (null == Instance.m_Ani)
            return;

        AnimatorStateInfo state = Instance.m_Ani.GetCurrentAnimatorStateInfo(0);

        if (state.IsName("del"))
        {
            if (Instance.m_Ani.GetBool("del"))
            {
                Instance.m_Ani.SetBool("del", false);
            }

            // A pending scene name starts the transition from the idle del state.
            if (!(Instance.SceneName.Equals(string.Empty)))
            {
                Instance.m_Ani.SetBool("loading_start", true);
            }
        }
        else if (state.IsName("loading_fx_ing"))
        {
            // The first frame in this state, still flagged loading_start, resets the timer and
            // adds the touch blocker.
            if (Instance.m_Ani.GetBool("loading_start"))
            {
                Instance.m_Ani.SetBool("loading_start", false);

                Instance.m_LoadingTime = 0f;
                Instance.MakeTouchObject();
            }
            else
            {
                // Grows by fixedDeltaTime times 100 per rendered frame, not by elapsed time. At a
                // 0.02 fixed step that is 2 per frame, so reaching 30 takes 15 frames.
                Instance.m_LoadingTime += (Time.fixedDeltaTime * 100);
            }

            if (Instance.m_LoadingTime >= 30f)
            {
                Instance.m_Ani.SetBool("loading_end", true);
            }
        }
        else if (state.IsName("loading_fx_end"))
        {
            if (Instance.m_Ani.GetBool("loading_end"))
            {
                Instance.m_Ani.SetBool("loading_end", false);
            }

            if (state.normalizedTime >= 0.9f)
            {
                if(!(Instance.SceneName.Equals(string.Empty)))
                {
                    // The name is cleared right after, so the del state does not start another
                    // transition and this branch does not start a second coroutine.
                    Instance.StartCoroutine("InnerLoad", Instance.SceneName);
                    Instance.SceneName = string.Empty;
                }
            }
        }
        else if (state.IsName("loading_fx_end_2"))
        {
            if (Instance.m_Ani.GetBool("loading_end_2"))
            {
                Instance.m_Ani.SetBool("loading_end_2", false);
            }

            if (state.normalizedTime >= 0.9f)
            {
                Instance.m_Ani.SetBool("del", true);
                Instance.DestroyTouchObject();
            }
        }
	}

    AsyncOperation async;
    /// <summary>
    /// Starts the load with activation held back; Unity keeps progress at 0.9 until activation is
    /// allowed, which OnGUI watches for.
    /// </summary>
    System.Collections.IEnumerator InnerLoad(string name) 
    {
        async = Application.LoadLevelAsync(name);//i씬 이름으로 로드
        async.allowSceneActivation = false;
        yield return async;//로딩을 끝날때까지 대기
    }

    void OnGUI()
    {
        // Setting async to null afterwards makes this run once per load.
        if (null != async && 0.9f <= async.progress)
        {
            async.allowSceneActivation = true; //로딩 완료 되었으면(로딩 진행도가 0.9까지 도달했으면) 이제 씬 보여줌
            if (null != m_Ani)
                Instance.m_Ani.SetBool("loading_end_2", true);
            async = null;
        }
    }

    /// <summary>
    /// Only records the name for the Update state machine to pick up; a second call made before the
    /// name is consumed replaces it.
    /// </summary>
    public static void LoadLevel(string name)
    {
        MyDebug.Log("-=-=-=-=- LoadingScreen.LoadLevel() -=-=-=-=-");
        Instance.m_SceneName = name;
    }
}
