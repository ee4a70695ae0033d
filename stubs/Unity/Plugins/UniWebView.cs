// Stand-in for the UniWebView plug-in: a web view that records the URL it loads and shows nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

// The handlers take UniWebViewMessage, UniWebViewEdgeInsets and UniWebViewOrientation, which the game
// assembly declares and this one cannot see, so each event is a handler list that accepts any delegate
// (`view.OnLoadComplete += Handler;`) and calls it with the plug-in's arguments.
public class UniWebViewEvent
{
    private readonly List<Delegate> handlers = new List<Delegate>();

    public static UniWebViewEvent operator +(UniWebViewEvent e, Delegate handler)
    {
        if (handler != null) e.handlers.Add(handler);
        return e;
    }

    internal object Raise(params object[] args)
    {
        object result = null;
        foreach (var h in handlers.ToArray()) result = h.DynamicInvoke(args);
        return result;
    }
}

public class UniWebView : MonoBehaviour
{
    // The URL last passed to Load (for the host).
    public static string LastUrl;

    public UniWebViewEvent OnLoadComplete { get; set; } = new UniWebViewEvent();
    public UniWebViewEvent OnReceivedMessage { get; set; } = new UniWebViewEvent();
    public UniWebViewEvent OnWebViewShouldClose { get; set; } = new UniWebViewEvent();
    public UniWebViewEvent OnEvalJavaScriptFinished { get; set; } = new UniWebViewEvent();
    public UniWebViewEvent InsetsForScreenOreitation { get; set; } = new UniWebViewEvent();

    public bool loadOnStart;
    public bool zoomEnable;
    public bool shown { get; private set; }

    private bool loadPending;

    // The page "loads" at once; OnLoadComplete(this, true, null) follows on the next frame.
    public void Load(string url)
    {
        LastUrl = url;
        loadPending = true;
    }

    public void Show() { shown = true; }

    void Update()
    {
        if (!loadPending) return;
        loadPending = false;
        OnLoadComplete.Raise(this, true, null);
    }
}
