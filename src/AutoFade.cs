/*
 * Fades the screen to a color, switches to the "loading" scene, can wait for server replies, then
 * loads the target scene asynchronously and fades back in. LoadLevel reaches a lazily created
 * persistent singleton. StartFade resets the per-fade flags and starts Fade, which runs FadeOut
 * and then FadeIn. Both coroutines change only _drawColor through UpdateDrawQuad, and OnGUI paints
 * a full-screen quad with it on every GUI pass. m_Fading is the shared busy flag. It is set at the
 * start and cleared when the fade-in finishes or a 15000-unit wait times out.
 */
using UnityEngine;
using System.Collections;

public class AutoFade : MonoBehaviour
{
    private static AutoFade m_Instance = null;

    private Texture2D _texture;
    private Color _drawColor;

    private int m_LevelIndex;
    public string m_LevelName = string.Empty;
    private bool m_Fading = false;
    private AsyncOperation m_Async;

    /// <summary>
    /// Created on first access as a parentless object named AutoFade and kept across scene loads,
    /// so calling LoadLevel or reading Fading is enough to create it.
    /// </summary>
    public static AutoFade Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject gameObj = NGUITools.AddChild(null);
                gameObj.name = "AutoFade";
                m_Instance = gameObj.AddComponent<AutoFade>();
                DontDestroyOnLoad(m_Instance);
            }
            return m_Instance;
        }
    }

    public static bool Fading
    {
        // Goes through Instance, so reading this creates the singleton if none exists yet.
        get { return Instance.m_Fading; }
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
        // One-pixel texture stretched over the whole screen; its visible tint and transparency
        // come from GUI.color, which OnGUI sets.
        _texture = new Texture2D(1, 1, TextureFormat.RGB24, false, false);
    }

    void OnGUI()
    {
        Color newColor = new Color(_drawColor.r, _drawColor.g, _drawColor.b, _drawColor.a);
        GUI.color = newColor;
        GL.PushMatrix();
        GL.LoadOrtho();
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _texture);
        GL.PopMatrix();
    }

    void UpdateDrawQuad(Color aColor, float aAlpha)
    {
        // The alpha is the fade level: 0 leaves the scene fully visible, 1 covers it completely.
        _drawColor = new Color(aColor.r, aColor.g, aColor.b, aAlpha);
    }

    /// <summary>
    /// Public wait flags that this class only reads, so other code must clear them to release
    /// FadeIn; while one is still set, FadeIn keeps polling.
    /// </summary>
    public bool m_WaitForPacket = false;
    public bool m_WaitForFadeInPakcet = false;
    /// <summary>
    /// One-shot guards so each fade sends its server requests once; StartFade sets them back to
    /// true.
    /// </summary>
    bool m_WaitForPacketFirst = true;
    bool m_WaitForFadeInPacketSecond = true;
    bool isAbnormal = false;
    /// <summary>
    /// Time from ManageScript.gettimeof64bit when the last request was stamped; 0 means nothing was
    /// stamped and turns the timeout off.
    /// </summary>
    long lSendTime;

    IEnumerator FadeOut(float aFadeOutTime, Color aColor)
    {
        float t = 0.0f;
        while (t < 1.0f)
        {
            // aFadeOutTime is a rate, not a duration: with 2.0 the alpha grows by about 2 per
            // second and reaches 1 after about half a second.
            t += Time.deltaTime * aFadeOutTime;
            UpdateDrawQuad(aColor, t);
            yield return new WaitForEndOfFrame();
        }

        // Switches synchronously to the intermediate loading scene while the screen is covered,
        // then clears the overlay so that scene shows.
        Application.LoadLevel("loading");
        UpdateDrawQuad(aColor, 0f);
        yield return null;
    }

    IEnumerator FadeIn(float aFadeInTime, Color aColor)
    {
        lSendTime = 0;
        if (m_WaitForPacket)
        {
            if (m_WaitForPacketFirst)
            {
                m_WaitForPacketFirst = false;
                // The request depends on the current scene type; any other type sends nothing but
                // still stamps lSendTime.
                if (ManageScript.MyInformation.SceneEquals(eSceneType.multiplay))
                {
                    networkMain.Instance.net.SendLobbyPvpEnter();
                }
                else if (ManageScript.MyInformation.SceneEquals(eSceneType.tower))
                {
                    networkMain.Instance.net.SendLobbyTowerEnter();
                }
                else if (ManageScript.MyInformation.SceneEquals(eSceneType.gacha))
                {
                    networkMain.Instance.net.SendGetGachaList();
                }
                lSendTime = ManageScript.gettimeof64bit();
            }

            // Marks the game server as the connection in use while waiting; it is reset to
            // connect_size once the wait ends.
            ManageScript.isAbnormalLoadScene_connectServer = nsNetwork.Connector.ConnectServer.connect_gameServer;
            
            while (true)
            {
                yield return new WaitForEndOfFrame();
                long curTime = ManageScript.gettimeof64bit();
                // Timeout: once 15000 units of gettimeof64bit pass after the stamp, the fade is
                // abandoned. The overlay is cleared, delayScene is set to home and ChangeScene on
                // ManageScript is invoked after 0.2 s.
                if (lSendTime != 0 && 15000f <= curTime - lSendTime)
                {
                    ManageScript.isAbnormalLoadScene = true;
                    ManageScript.isLoadScene = false;
                    UpdateDrawQuad(aColor, 0f);
                    m_Fading = false;

                    ManageScript.instance.delayScene = "home";
                    ManageScript.instance.Invoke("ChangeScene", 0.2f);

                    isAbnormal = true;
                    break;
                }

                if (m_WaitForPacket == false)
                {
                    break;
                }
            }
        }

        ManageScript.isAbnormalLoadScene_connectServer = nsNetwork.Connector.ConnectServer.connect_size;
        
        if (isAbnormal == false)
        {
            lSendTime = 0;
            // Polls every 0.1 s and exits when the flag is cleared elsewhere. A timeout here
            // sets isAbnormal and stops polling.
            while (m_WaitForFadeInPakcet)
            {
                // Runs only for name-based loads; an index load leaves lSendTime at 0, so this
                // loop waits on the flag with no timeout.
                if (m_LevelName != string.Empty && m_WaitForFadeInPacketSecond)
                {
                    m_WaitForFadeInPacketSecond = false;
                    if (ManageScript.MyInformation.SceneEquals(eSceneType.multiplay))
                    {
                        ManageScript.MyInformation.initMultiData();
                        // With the config value "1", data is requested through the main connection
                        // when it is connected. Otherwise it goes through rank_net when that
                        // exists, and the server in use is recorded.
                        if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
                        {
                            if (networkMain.Instance.net.isConnect)
                            {
                                networkMain.Instance.net.loadPvpData();
                            }
                            ManageScript.isAbnormalLoadScene_connectServer = nsNetwork.Connector.ConnectServer.connect_gameServer;
                        }
                        else
                        {
                            if (networkMain.Instance.rank_net != null)
                            {
                                networkMain.Instance.rank_net.loadPvpData();
                            }
                            ManageScript.isAbnormalLoadScene_connectServer = nsNetwork.Connector.ConnectServer.connect_rankServer;
                        }
                    }
                    else if (ManageScript.MyInformation.SceneEquals(eSceneType.tower))
                    {
                        ManageScript.MyInformation.initTowerData();
                        if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
                        {
                            if (networkMain.Instance.net.isConnect)
                            {
                                networkMain.Instance.net.loadTowerData();
                            }
                            ManageScript.isAbnormalLoadScene_connectServer = nsNetwork.Connector.ConnectServer.connect_gameServer;
                        }
                        else
                        {
                            if (networkMain.Instance.rank_net != null)
                            {
                                networkMain.Instance.rank_net.loadTowerData();
                            }
                            ManageScript.isAbnormalLoadScene_connectServer = nsNetwork.Connector.ConnectServer.connect_rankServer;
                        }
                    }

                    lSendTime = ManageScript.gettimeof64bit();
                }
                yield return new WaitForSeconds(0.1f);
                long curTime = ManageScript.gettimeof64bit();
                if (lSendTime != 0 && 15000f <= curTime - lSendTime)
                {
                    ManageScript.isAbnormalLoadScene = true;
                    ManageScript.isLoadScene = false;
                    UpdateDrawQuad(aColor, 0f);
                    m_Fading = false;

                    ManageScript.instance.delayScene = "home";
                    ManageScript.instance.Invoke("ChangeScene", 0.2f);

                    isAbnormal = true;
                    break;
                }
            }
            ManageScript.isAbnormalLoadScene_connectServer = nsNetwork.Connector.ConnectServer.connect_size;

            // Covers the screen fully before assets are unloaded, so the unload and the scene
            // switch are not visible.
            if (isAbnormal == false) UpdateDrawQuad(aColor, 1f);

            if (isAbnormal == false)
            {
                AssetBundleManager.Instance.UnLoadAllResource();
                Resources.UnloadUnusedAssets();

                // A non-empty m_LevelName wins over m_LevelIndex, which is why each LoadLevel
                // overload clears the other.
                if (m_LevelName != string.Empty)
                {
                    m_Async = Application.LoadLevelAsync(m_LevelName);
                }
                else
                {
                    m_Async = Application.LoadLevelAsync(m_LevelIndex);
                }
                yield return m_Async;
                ManageScript.isLoadScene = false;

                float t = 1.0f;
                while (t > 0.0f)
                {
                    yield return new WaitForEndOfFrame();
                    // Mirror of FadeOut: alpha falls from 1 at rate aFadeInTime, so 4.0 clears the
                    // overlay in about a quarter second.
                    t -= Time.deltaTime * aFadeInTime;
                    UpdateDrawQuad(aColor, t);
                }
                m_Fading = false;
            }
        }

        // Reset so the next fade does not start out marked abnormal.
        isAbnormal = false;
    }

    IEnumerator Fade(float aFadeOutTime, float aFadeInTime, Color aColor)
    {
        // Waits for FadeOut to finish, pauses one frame plus 0.2 s, then runs FadeIn to
        // completion.
        yield return StartCoroutine(FadeOut(aFadeOutTime, aColor));
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.2f);
        yield return StartCoroutine(FadeIn(aFadeInTime, aColor));
    }

    void StartFade(float aFadeOutTime, float aFadeInTime, Color aColor)
    {
        m_WaitForPacketFirst = true;
        m_WaitForFadeInPacketSecond = true;
        // Set before the coroutine starts so LoadLevel rejects any overlapping request at once.
        m_Fading = true;
        StartCoroutine(Fade(aFadeOutTime, aFadeInTime, aColor));
    }

    public static void LoadLevel(string aLevelName, float aFadeOutTime, float aFadeInTime, Color aColor)
    {
        // A call made while a fade is running is dropped, not queued.
        if (Fading) return;

        Instance.m_LevelIndex = 0;
        Instance.m_LevelName = aLevelName;
        Instance.StartFade(aFadeOutTime, aFadeInTime, aColor);
    }

    public static void LoadLevel(int aLevelIndex, float aFadeOutTime, float aFadeInTime,  Color aColor)
    {
        if (Fading) return;

        Instance.m_LevelName = string.Empty;
        Instance.m_LevelIndex = aLevelIndex;
        Instance.StartFade(aFadeOutTime, aFadeInTime, aColor);
    }
}
