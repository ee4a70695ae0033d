/*
 * Downloads, caches and serves Unity asset bundles and the objects loaded from them, through one
 * lazily created singleton that survives scene loads. A patch pass starts at CheckPatchInfo. In
 * local-resource mode it finishes at once; otherwise it fetches an XML list of bundle names and
 * versions, rebuilds the static bundle table, queues bundles missing from Unity's cache and sums
 * their sizes. UpdatePatch then downloads the queue one bundle at a time. Stage changes go through
 * UpdatePatchState to the registered delegate: GET_PATCH_CHECK once checking is done, END once the
 * queue is done. Objects are served by GetAssetBundle(bundle, asset), which caches them by the
 * joined name and falls back to Resources.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Xml;
using UnityEngine;

public class AssetBundleManager : MonoBehaviour {

    /// <summary>
    /// Table entry for one bundle: the name and version from the patch list, plus the loaded
    /// bundle, which stays null until loaded and is set back to null on unload.
    /// </summary>
    public class AssetBundleRef {
        public AssetBundle _assetBundle;
        public string _assetName;
        public int _version;

        public AssetBundleRef(string assetName, int version) {
            _assetName = assetName;
            _version = version;
        }
    };

    public enum PATCH_STATE {
        NONE = 0,
        GET_PATCH_CHECK,
        UPDATE_PATCH,
        END
    };

    /// <summary>
    /// Cache limit in bytes, applied when the singleton is created; 1048576000 is 1000 × 1048576,
    /// so 1000 MiB.
    /// </summary>
    private const long maximumAvailableDiskSpace = 1048576000;
    public static AssetBundleManager _instance = null;
    private static GameObject _container = null;
    public delegate void PatchDelegate(PATCH_STATE state);
    private PatchDelegate m_delegate = null;
    /// <summary>
    /// Last state passed to UpdatePatchState, readable by callers that poll the patch.
    /// </summary>
    public PATCH_STATE m_state = PATCH_STATE.NONE;
    /// <summary>
    /// m_curPatchCount counts finished download attempts, failed ones included; m_maxPatchCount is
    /// the queue length set by CheckPatchData.
    /// </summary>
    public int m_curPatchCount = 0;
    public int m_maxPatchCount = 0;
    /// <summary>
    /// Sum of the HTTP Content-Length values of queued bundles, filled by GetDownLoadListSize; a
    /// bundle whose HEAD request fails adds nothing.
    /// </summary>
    public long _downloadSize = 0;
    /// <summary>
    /// Request currently running, read by GetCurrentPatchProgress and set to null when no download
    /// is active.
    /// </summary>
    private WWW m_currentWWW = null;
    private string m_patchBaseURL = string.Empty;
    private string m_patchInfoFile = string.Empty;
    /// <summary>
    /// Lowercase table keys of bundles not yet cached, filled by CheckPatchData and walked by
    /// DownLoadAssetBundleList.
    /// </summary>
    public ArrayList m_downloadList = new ArrayList();

    public static AssetBundleManager Instance {
        get {
            // The first access creates a GameObject holding this component, sets Unity's cache
            // limit and keeps the object across scene loads, so later calls get the same instance.
            if (_instance == null) {
                _container = new GameObject("AssetBundleManager");
                _instance = _container.AddComponent<AssetBundleManager>();
                Caching.maximumAvailableDiskSpace = AssetBundleManager.maximumAvailableDiskSpace;
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }

    /// <summary>
    /// When true, objects come only from Resources and the patch check ends at once; set from the
    /// LOCAL_RESOURCE_USE setting in CheckPatchInfo.
    /// </summary>
    public static bool m_localResourcesLoad = false;
    /// <summary>
    /// Static tables: bundles keyed by lowercase name, and loaded objects keyed by the bundle name
    /// joined directly to the asset name.
    /// </summary>
    public static Dictionary<string, AssetBundleRef> m_dictAssetBundleRefs = new Dictionary<string, AssetBundleRef>();
    public static Dictionary<string, Object> m_dictAssetObjectRefs = new Dictionary<string, Object>();

    public void UnLoadAllResource() {
        m_dictAssetObjectRefs.Clear();
    }

    /// <summary>
    /// Percentage of the current download, or 100 when none is running; a progress of 0.456 gives
    /// 45 because the cast truncates.
    /// </summary>
    public int GetCurrentPatchProgress() {
        if (m_currentWWW == null) {
            return 100;
        }
        return (int)(m_currentWWW.progress * 100);
    }

    /// <summary>
    /// Joins the patch base URL, the PATH_ANDROID setting and the bundle name plus ".unity3d": base
    /// B, path P and name "ui" give B + P + "ui.unity3d". The base URL stays empty until
    /// CheckPatchInfo runs.
    /// </summary>
    public string MakeUrl(string assetBundleName) {

        string url = m_patchBaseURL;

        url += ManageScript.MyInformation.design.getEnvironment("PATH_ANDROID");

        url = url + assetBundleName + ".unity3d";

        return url;
    }

    public Object GetAssetObject(string assetName) {

        Object returnData;
        if (m_dictAssetObjectRefs.ContainsKey(assetName) && m_dictAssetObjectRefs.TryGetValue(assetName, out returnData)) {
            return returnData;
        }

        return null;
    }

    public AssetBundle GetAssetBundle(string assetBundleName) {

        AssetBundleRef returnData;

        // Only names in the patch table can be loaded, and unknown names give null. An entry whose
        // bundle was unloaded is loaded again from the cache or the network at its listed version.
        if (m_dictAssetBundleRefs.ContainsKey(assetBundleName) && m_dictAssetBundleRefs.TryGetValue(assetBundleName, out returnData)) {
            if (returnData._assetBundle == null) {
                string url = MakeUrl(assetBundleName);
                WWW www = WWW.LoadFromCacheOrDownload(url, returnData._version);
                returnData._assetBundle = www.assetBundle;
            }
            return returnData._assetBundle;
        }

        return null;
    }

    /// <summary>
    /// Tries, in order, the object cache, Resources in local mode, the named bundle, and Resources
    /// again when the bundle is unknown. Each non-null result is cached under the joined name.
    /// </summary>
    public Object GetAssetBundle(string assetBundleName, string assetName) {

        Object returnData = GetAssetObject(assetBundleName + assetName);

        if (returnData != null) {
            return returnData;
        }

        if (m_localResourcesLoad == true) {
            returnData = Resources.Load(assetBundleName + assetName);

            if (returnData != null) {
                m_dictAssetObjectRefs.Add(assetBundleName + assetName, returnData);
            }

            return returnData;
        }

        // The bundle name is the text before the first slash, lowercased to match the table keys.
        // For example, "Char/Hero/" with asset "sword" loads "sword" from bundle "char" and caches
        // it as "Char/Hero/sword".
        int firstPos = 0;
        string newAssetBundleName = assetBundleName;

        if (assetBundleName.Length > 0) {
            firstPos = assetBundleName.IndexOf("/");
            if (firstPos >= 0) {
                newAssetBundleName = assetBundleName.Substring(0, firstPos);
            }
        }

        AssetBundle assetBundle = GetAssetBundle(newAssetBundleName.ToLower());

        // A bundle absent from the patch table falls back to a Resources path built from the same
        // joined name.
        if (assetBundle == null) {
            returnData = Resources.Load(assetBundleName + assetName);

            if (returnData != null) {
                m_dictAssetObjectRefs.Add(assetBundleName + assetName, returnData);
            }
        } else {
            returnData = assetBundle.LoadAsset(assetName);

            if (returnData != null) {
                m_dictAssetObjectRefs.Add(assetBundleName + assetName, returnData);
            }
        }

        return returnData;
    }

    /// <summary>
    /// Downloads one bundle into Unity's cache at the given version and records it in the table,
    /// reusing an existing entry or adding a new one. On error it shows a network-failure message
    /// box instead.
    /// </summary>
    public IEnumerator DownloadAssetBundle(string assetBundleName, int version) {

        string url = MakeUrl(assetBundleName);

        using (m_currentWWW = WWW.LoadFromCacheOrDownload(url, version)) {
            yield return m_currentWWW;

            if (m_currentWWW.error != null) {
                m_currentWWW = null;
                MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9423, new MsgBox.MsgBoxMessage(ManageScript.instance.networkFailedChangeScene));
                yield return null;
            } else {
                AssetBundleRef abRef;

                if (m_dictAssetBundleRefs.ContainsKey(assetBundleName)) {
                    abRef = m_dictAssetBundleRefs[assetBundleName];
                } else {
                    abRef = new AssetBundleRef(assetBundleName, version);
                    m_dictAssetBundleRefs.Add(assetBundleName, abRef);
                }

                abRef._assetBundle = m_currentWWW.assetBundle;
            }

            // Counted whether or not the download succeeded, so the counter still reaches
            // m_maxPatchCount after failures.
            ++m_curPatchCount;

            MyDebug.Log("Download Complete - " + assetBundleName + " (" + url + ") Count : " + m_curPatchCount + " / " + m_maxPatchCount);

            if (m_currentWWW != null) m_currentWWW.Dispose();
        }

    }

    /// <summary>
    /// Unloads the bundle but keeps its table entry, so GetAssetBundle can load it again later;
    /// allObjects is passed through to AssetBundle.Unload.
    /// </summary>
    public void UnLoad(string assetBundleName, bool allObjects) {

        AssetBundleRef abRef;

        if (m_dictAssetBundleRefs.ContainsKey(assetBundleName) && m_dictAssetBundleRefs.TryGetValue(assetBundleName, out abRef)) {
            if (abRef._assetBundle != null) {
                abRef._assetBundle.Unload(allObjects);
            }
            abRef._assetBundle = null;
        }

    }

    /// <summary>
    /// Registering a delegate resets the state to NONE and reports that to the new delegate at
    /// once.
    /// </summary>
    public void SetDelegate(PatchDelegate _delegate) {
        m_delegate = _delegate;
        UpdatePatchState(PATCH_STATE.NONE);
    }

    public void UpdatePatchState(PATCH_STATE state) {
        m_state = state;

        if (m_delegate != null) {
            m_delegate(state);
        }

    }

    /// <summary>
    /// Unloads every bundle together with its loaded objects, then empties the object cache, whose
    /// entries came from those bundles or from Resources.
    /// </summary>
    public void UnLoadAllAssetBundle() {

        if (m_dictAssetBundleRefs.Count > 0) {

            foreach (KeyValuePair<string, AssetBundleRef> v in m_dictAssetBundleRefs) {

                if (v.Value._assetBundle != null) {
                    v.Value._assetBundle.Unload(true);
                    v.Value._assetBundle = null;
                }

            }

        }
        m_dictAssetObjectRefs.Clear();
    }

    /// <summary>
    /// Starts a patch pass: it unloads everything and rereads the local flag, base URL and patch
    /// list file name from environment settings. It then either ends the pass at once or starts
    /// GetPatchInfo.
    /// </summary>
    public void CheckPatchInfo() {

        MyDebug.Log("CheckPatchInfo() - 1");

        UnLoadAllAssetBundle();

        // Only the exact value "1" turns local mode on.
        m_localResourcesLoad = ManageScript.MyInformation.design.getEnvironment("LOCAL_RESOURCE_USE") == "1" ? true : false;

        m_patchBaseURL = ManageScript.MyInformation.design.getEnvironment("PATCH_BASE_URL");
        m_patchInfoFile = ManageScript.MyInformation.design.getEnvironment("PATCH_INFO");

        if (m_localResourcesLoad == true) {
            MyDebug.Log("CheckPatchInfo() - 2");
            m_currentWWW = null;
            UpdatePatchState(AssetBundleManager.PATCH_STATE.END);
        } else {
            MyDebug.Log("CheckPatchInfo() - 3");
            StartCoroutine(GetPatchInfo(m_patchBaseURL + m_patchInfoFile));
        }

        MyDebug.Log("CheckPatchInfo() - 4");

    }

    /// <summary>
    /// Loads bundles already cached at their listed version now and queues the rest in
    /// m_downloadList, then resets the progress counters. An empty table returns early and leaves
    /// the old list and counters as they were.
    /// </summary>
    private void CheckPatchData() {

        if (m_dictAssetBundleRefs.Count == 0) {
            return;
        }

        string url = string.Empty;

        m_downloadList.Clear();

        foreach (KeyValuePair<string, AssetBundleRef> v in m_dictAssetBundleRefs) {

            url = MakeUrl(v.Key);

            if (Caching.IsVersionCached(url, v.Value._version) == false) {
                m_downloadList.Add(v.Key);
            } else {

                WWW www = WWW.LoadFromCacheOrDownload(url, v.Value._version);
                v.Value._assetBundle = www.assetBundle;

            }
        }

        m_curPatchCount = 0;
        m_maxPatchCount = m_downloadList.Count;
    }

    /// <summary>
    /// True when CheckPatchData queued at least one bundle.
    /// </summary>
    public bool CheckExistPatch() {

        if (m_downloadList.Count > 0) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Sets the state to UPDATE_PATCH and downloads the queue in a coroutine that finishes by
    /// reporting END.
    /// </summary>
    public void UpdatePatch() {
        UpdatePatchState(AssetBundleManager.PATCH_STATE.UPDATE_PATCH);
        StartCoroutine(DownLoadAssetBundleList());
    }

    /// <summary>
    /// Waits for the cache, downloads the patch list and rebuilds the table from the child elements
    /// of /Root, reading assetBundleName and version from each (version 0 when missing). On a
    /// request error it shows a message box and reports no state.
    /// </summary>
    private IEnumerator GetPatchInfo(string url) {

        MyDebug.Log("GetPatchInfo() - 1");

        while (!Caching.ready) {
            yield return null;
        }

        ManageScript.MyInformation.strValue = "GetPatchInfo - " + url;

        WWW www = new WWW(url);

        yield return www;

        // The table is cleared before the error check, so a failed request also drops every
        // previous entry.
        m_dictAssetBundleRefs.Clear();

        if (www.error != null) {
            ManageScript.MyInformation.strValue = "GetPatchInfo - " + url + "  Error - " + www.error;

            MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9423, new MsgBox.MsgBoxMessage(ManageScript.instance.networkFailedChangeScene));
            yield return null;
        } else {

            MyDebug.Log("GetPatchInfo() - 2");

            ManageScript.MyInformation.strValue = "Success GetPatchInfo - " + url;

            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities.
            doc.XmlResolver = null;
            doc.LoadXml(www.text);
            XmlNode rootNode = doc.SelectSingleNode("/Root");

            XmlNodeList langNodeList = rootNode.ChildNodes;

            foreach (XmlNode node in langNodeList) {
                string assetBundleName = SolsaVan.TkXml.GetAttrVal_S(node, "assetBundleName", string.Empty);
                int version = SolsaVan.TkXml.GetAttrVal_I(node, "version", 0);

                AssetBundleRef abRef = new AssetBundleRef(assetBundleName, version);

                // Keys are lowercased while the entry keeps the name as written; two names equal
                // after lowercasing make Add throw.
                m_dictAssetBundleRefs.Add(assetBundleName.ToLower(), abRef);
            }

            CheckPatchData();

            // When bundles are queued, GET_PATCH_CHECK is reported only after their sizes have
            // been summed.
            if (m_downloadList.Count > 0) {
                StartCoroutine(GetDownLoadListSize());
            } else {
                UpdatePatchState(AssetBundleManager.PATCH_STATE.GET_PATCH_CHECK);
            }

            MyDebug.Log("GetPatchInfo() - 3");
        }

        MyDebug.Log("GetPatchInfo() - 4");
    }

    /// <summary>
    /// Downloads the queued bundles one after another, each waiting for the previous one, with a
    /// frame's pause between them. It then reports END and clears the current request.
    /// </summary>
    private IEnumerator DownLoadAssetBundleList() {

        MyDebug.Log("DownLoadAssetBundleList() 1");

        while (!Caching.ready) {
            yield return new WaitForEndOfFrame();
        }

        foreach (string data in m_downloadList) {

            AssetBundleRef assetBundle;

            if (m_dictAssetBundleRefs.TryGetValue(data, out assetBundle)) {
                yield return StartCoroutine(DownloadAssetBundle(data, assetBundle._version));
            }

            yield return new WaitForEndOfFrame();
        }

        MyDebug.Log("DownLoadAssetBundleList() 2");

        UpdatePatchState(AssetBundleManager.PATCH_STATE.END);

        m_currentWWW = null;

        MyDebug.Log("DownLoadAssetBundleList() 3");

        yield return null;
    }

    /// <summary>
    /// Sends a blocking HEAD request for each queued bundle and adds its Content-Length to the
    /// total, yielding a frame after each. It then reports GET_PATCH_CHECK.
    /// </summary>
    private IEnumerator GetDownLoadListSize() {

        _downloadSize = 0;

        string url = string.Empty;

        foreach (string data in m_downloadList) {

            AssetBundleRef assetBundle = null;

            if (m_dictAssetBundleRefs.TryGetValue(data, out assetBundle)) {

                // The URL uses the entry's name as written in the patch list, not the lowercase
                // key.
                url = MakeUrl(assetBundle._assetName);

                // A failed request is skipped, so that bundle adds nothing to the total.
                try {
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                    req.Method = "HEAD";
                    HttpWebResponse resp = (HttpWebResponse)req.GetResponse();

                    _downloadSize += resp.ContentLength;
                } catch (WebException) {
                }
            }

            yield return new WaitForEndOfFrame();

        }

        UpdatePatchState(AssetBundleManager.PATCH_STATE.GET_PATCH_CHECK);

        yield return null;
    }
}
