/*
 * Shows its object with a pop-in scale: it starts hidden at scale zero, and on each enable it
 * tweens to full size after a 0.2 s delay over 0.2 s.
 */
using UnityEngine;

public class UIScaleAnimation : MonoBehaviour
{
    private float duration = 0.2f;
    private float startDelay = 0.2f;

    private Vector3 scaleTo = new Vector3(1.0f, 1.0f, 1.0f);
    /// <summary>
    /// Rises to 1.2 at 70 percent of the tween, then settles at 1, giving a slight overshoot.
    /// </summary>
    private AnimationCurve animationCurve = new AnimationCurve(
                new Keyframe(0, 0, 0, 1),
                new Keyframe(0.7f, 1.2f, 1, 1),
                new Keyframe(1, 1, 1, 0));


    void Awake()
    {
        setDisable();
    }

    void OnEnable()
    {
        open();
    }

    void OnDisable()
    {
        gameObject.transform.localScale = new Vector3(0, 0, 0);
    }

    void open()
    {
        init();
    }

    void init()
    {
        TweenScale tween = TweenScale.Begin(gameObject, duration, scaleTo);
        tween.duration = duration;
        tween.delay = startDelay;
        tween.animationCurve = animationCurve;
    }

    public void close()
    {
        setDisable();
    }

    void setDisable()
    {
        gameObject.transform.localScale = new Vector3(0, 0, 0);
        gameObject.SetActive(false);
    }
}
