// Stand-in for NGUI: UITweener and the Tween* components (plus the non-stock TweenSlider and TweenJump); values move each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime;
    float mFactor;
    int mDirection = 1;

    void Update()
    {
        // Runs on scaled game time. NGUI tweens default to ignoreTimeScale and advance on real
        // time, so they keep moving while Time.timeScale is zero.
        float time = Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += (duration > 0f ? 1f / duration : 1000f) * mDirection * Time.deltaTime;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= (float)Math.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - (float)Math.Floor(mFactor));
                mDirection = -1;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= (float)Math.Floor(mFactor);
                mDirection = 1;
            }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Math.Clamp(mFactor, 0f, 1f);
            Sample(mFactor, true);
            enabled = false;
            List<EventDelegate> finished = onFinished;
            onFinished = new List<EventDelegate>();
            EventDelegate.Execute(finished);
            foreach (EventDelegate ed in finished)
                if (ed != null && !ed.oneShot) EventDelegate.Add(onFinished, ed);
        }
        else Sample(mFactor, false);
    }

    void Sample(float factor, bool isFinished)
    {
        float val = Math.Clamp(factor, 0f, 1f);
        if (method == Method.EaseOut) val = (float)Math.Sin(0.5 * Math.PI * val);
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

    public void PlayForward()
    {
        mDirection = 1;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0 ? 1f : 0f;
        Sample(mFactor, false);
    }

    internal static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        // NGUI's Begin also replaces animationCurve with its default curve; this stub keeps
        // whatever curve the component already had.
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }

    internal void Finish()
    {
        Sample(1f, true);
        enabled = false;
    }

    internal static float Lerp(float a, float b, float f) { return a + (b - a) * f; }
    internal static Vector3 Lerp(Vector3 a, Vector3 b, float f) { return new Vector3(Lerp(a.x, b.x, f), Lerp(a.y, b.y, f), Lerp(a.z, b.z, f)); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect == null) rect = GetComponentInChildren<UIRect>();
        if (rect != null) rect.alpha = Lerp(from, to, factor);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w == null) w = GetComponentInChildren<UIWidget>();
        if (w != null)
            w.color = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor), Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = Lerp(from, to, factor); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        if (duration <= 0f) comp.Finish();
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = Lerp(from, to, factor); }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished) { transform.localEulerAngles = Lerp(from, to, factor); }
}

// Not stock NGUI: drives the UISlider (UIProgressBar) on the same object.
public class TweenSlider : UITweener
{
    public float from;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIProgressBar bar = GetComponent<UIProgressBar>();
        if (bar != null) bar.value = Lerp(from, to, factor);
    }
}

// Not stock NGUI: moves localPosition from -> to in `count` parabolic hops of the given height.
public class TweenJump : UITweener
{
    public delegate void EndDelegate(GameObject obj, int userData1, int userData2);

    Vector3 from;
    Vector3 to;
    float height;
    int count = 1;
    int mUserData1;
    int mUserData2;
    EndDelegate mEnd;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        Vector3 pos = Lerp(from, to, factor);
        float hop = factor * Math.Max(1, count);
        float p = hop - (float)Math.Floor(hop);
        if (isFinished) p = 0f;
        pos.y += 4f * height * p * (1f - p);
        transform.localPosition = pos;
        if (isFinished && mEnd != null) mEnd(gameObject, mUserData1, mUserData2);
    }

    public void SetEndDelegate(EndDelegate del) { mEnd = del; }

    public static TweenJump Begin(GameObject go, float duration, Vector3 from, Vector3 to, float height, int count, int userData1, int userData2)
    {
        TweenJump comp = Begin<TweenJump>(go, duration);
        comp.from = from;
        comp.to = to;
        comp.height = height;
        comp.count = count;
        comp.mUserData1 = userData1;
        comp.mUserData2 = userData2;
        comp.transform.localPosition = from;
        if (duration <= 0f) comp.Finish();
        return comp;
    }
}
