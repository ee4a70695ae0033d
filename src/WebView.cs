/*
 * Wraps a UniWebView component in a lazily created singleton that opens one page at a time and
 * reports load results and close requests through caller-supplied delegates. Open adds the
 * component, hooks its events and starts loading. OnLoadComplete shows the page or discards it. A
 * "close" message from the page, or the view's own close request, goes to the close delegate, or
 * tears the view down when no delegate is set. _isOpen guards every path: Open returns early while
 * it is true, and it is cleared by CloseWebView, a failed load and the two no-delegate close
 * paths. The file also holds the edge-inset value type and the parser for page messages.
 */
using UnityEngine;
using System.Collections.Generic;


public class WebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate();
    public delegate void CloseDelegate();

    private static GameObject _container;
    public LoadCompleteDelegate _loadCompleteDelegate;
    public CloseDelegate _closeDelegate;

    private UniWebView _webView;
    /// <summary>
    /// Filled by SetRect and turned into insets only when the view asks for them.
    /// </summary>
    private Rect _webViewSize = new Rect(0, 0, 0, 0);
    private bool _isOpen = false;
    /// <summary>
    /// Set from OnLoadComplete's success flag and reset to false by each Open.
    /// </summary>
    private bool _loadComplete = false;

    private static WebView _instance = null;
    public static WebView Instance
    {
        get
        {
            if (_instance == null)
            {
                _container = new GameObject("WebView");
                _instance = _container.AddComponent<WebView>();
            }

            return _instance;
        }
    }

    public static void Open(string url, LoadCompleteDelegate loadCompleteDelegate, CloseDelegate closeDelegate)
    {
        Instance.OpenWebView(url, loadCompleteDelegate, closeDelegate);
    }

    public static void Close()
    {
        Instance.CloseWebView();
    }

    public static void WebViewRect(int left, int top, int right, int bottom)
    {
        Instance.SetRect(left, top, right, bottom);
    }

    public void OpenWebView(string url, LoadCompleteDelegate loadCompleteDelegate, CloseDelegate closeDelegate)
    {
        // Only one page at a time: while _isOpen is true the call is ignored, along with the new
        // delegates.
        if (_isOpen)
            return;

        _loadCompleteDelegate = loadCompleteDelegate;
        _closeDelegate = closeDelegate;

        _webView = gameObject.AddComponent<UniWebView>();
        _webView.loadOnStart = false;

        // Handlers are attached before Load is called, so the load result cannot arrive unhandled.
        _webView.OnReceivedMessage += OnReceivedMessage;
        _webView.OnLoadComplete += OnLoadComplete;
        _webView.OnWebViewShouldClose += OnWebViewShouldClose;
        _webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
        _webView.InsetsForScreenOreitation += InsetsForScreenOreitation;

        _webView.Load(url);
        _isOpen = true;
        _loadComplete = false;
    }

    public void CloseWebView()
    {
        // Does nothing when no view exists. The delegates stay set until the next Open replaces
        // them.
        if (_webView != null)
        {
            Destroy(_webView);
            _webView = null;
            _isOpen = false;
        }
    }

    public void SetRect(int left, int top, int right, int bottom)
    {
        // Rect takes x, y, width and height, so right and bottom become width and height. For
        // example, SetRect(10, 20, 30, 40) gives xMax 40 and yMax 60.
        _webViewSize = new Rect(left, top, right, bottom);
    }

    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        // The load delegate runs in both cases. On failure the view is already destroyed and
        // _isOpen cleared, so the delegate may call Open again.
        _loadComplete = success;

        if (success)
        {
            webView.Show();
            webView.zoomEnable = true;
        }
        else
        {
            Destroy(_webView);
            _webView = null;
            _isOpen = false;
            MyDebug.Log("Something wrong in webview loading: " + errorMessage); 
        }

        if (_loadCompleteDelegate != null)
        {
            _loadCompleteDelegate();
        }
    }

    void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        MyDebug.Log("Received a message from native");
        MyDebug.Log(message.rawMessage);

        if (string.Equals(message.path, "close"))
        {
            if (_closeDelegate != null)
            {
                _closeDelegate();
            }
            else
            {
                Destroy(_webView);
                _webView = null;
                _isOpen = false;
            }
        }
    }

    void OnEvalJavaScriptFinished(UniWebView webView, string result)
    {
        MyDebug.Log("js result: " + result);
    }

    bool OnWebViewShouldClose(UniWebView webView)
    {
        // Returns true only for the view this instance owns. With a close delegate, this method
        // leaves _webView and _isOpen unchanged, so Open keeps returning early until CloseWebView
        // runs.
        if (webView == _webView)
        {
            if (_closeDelegate != null)
            {
                _closeDelegate();
            }
            else
            {
                _webView = null;
                _isOpen = false;
            }

            return true;
        }
        return false;
    }

    UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
    {
        if (orientation == UniWebViewOrientation.Portrait)
        {
            // Both orientations get the same insets from the stored rect: top = y, left = x,
            // bottom = y + height, right = x + width. For example, SetRect(10, 20, 30, 40) gives
            // top 20, left 10, bottom 60 and right 40.
            return new UniWebViewEdgeInsets((int)_webViewSize.yMin, (int)_webViewSize.xMin, (int)_webViewSize.yMax, (int)_webViewSize.xMax);
        }
        else
        {
            return new UniWebViewEdgeInsets((int)_webViewSize.yMin, (int)_webViewSize.xMin, (int)_webViewSize.yMax, (int)_webViewSize.xMax);
        }
    }
}

public class UniWebViewHelper
{
    public static int screenHeight
    {
        get
        {
            return Screen.height;
        }
    }

    public static int screenWidth
    {
        get
        {
            return Screen.width;
        }
    }
}

[System.Serializable]
public class UniWebViewEdgeInsets
{
    public int top;
    public int left;
    public int bottom;
    public int right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }

    /// <summary>
    /// Sums the four fields, so insets that are equal under Equals always hash alike, while
    /// different insets with the same sum collide.
    /// </summary>
    public override int GetHashCode()
    {
        return (top + left + bottom + right).GetHashCode();
    }

    public override bool Equals(object obj)
    {
        // Requires exactly the same runtime type, so a derived instance never equals a base one.
        if (obj == null || this.GetType() != obj.GetType())
        {
            return false;
        }
        UniWebViewEdgeInsets insets = (UniWebViewEdgeInsets)obj;
        return (top == insets.top && left == insets.left && bottom == insets.bottom && right == insets.right);
    }

    /// <summary>
    /// Compares by field values through Equals rather than by reference.
    /// </summary>
    public static bool operator ==(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2)
    {
        return inset1.Equals(inset2);
    }

    public static bool operator !=(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2)
    {
        return !inset1.Equals(inset2);
    }
}

public struct UniWebViewMessage
{
    public string rawMessage { get; private set; }
    public string scheme { get; private set; }
    public string path { get; private set; }
    public Dictionary<string, string> args { get; private set; }

    /// <summary>
    /// this() first sets every property to null, so a message without "://" is only logged and
    /// leaves scheme, path and args null.
    /// </summary>
    public UniWebViewMessage(string rawMessage) : this()
    {
        this.rawMessage = rawMessage;

        string[] separator = { "://" };
        string[] splittedMessage = rawMessage.Split(separator, System.StringSplitOptions.None);
        if (splittedMessage.Length >= 2)
        {
            scheme = splittedMessage[0];
            string actualMessage = string.Empty;
            // Joins every piece after the first "://", so any further "://" separators disappear
            // from the joined text.
            for (int i = 1; i < splittedMessage.Length; i++)
            {
                actualMessage += splittedMessage[i];
            }

            string[] pathSeparator = { "?" };
            // Splits on the first character of "?". Only the text between the first and second '?'
            // is read as arguments.
            string[] pathComponent = actualMessage.Split(pathSeparator[0][0]);

            path = pathComponent[0].TrimEnd('/');

            args = new Dictionary<string, string>();
            if (pathComponent.Length > 1)
            {
                string[] components = pathComponent[1].Split('&');
                foreach (string component in components)
                {
                    string[] pair = component.Split('=');
                    if (pair.Length > 1)
                    {
                        args[pair[0]] = WWW.UnEscapeURL(pair[1]);
                    }
                }
            }
        }
        else
        {
            Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
        }
    }
}
