// Stand-in for NGUI: UIProgressBar, UISlider and UIScrollBar (a clamped value that fills the foreground sprite).
using System;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public enum FillDirection { LeftToRight, RightToLeft, TopToBottom }

    public Transform thumb;
    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
    public FillDirection fillDirection = FillDirection.LeftToRight;
    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Math.Clamp(value, 0f, 1f);
            if (mValue == v) return;
            mValue = v;
            UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
            // Only a Filled foreground follows here; NGUI also moves the thumb and fires onChange.
            if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = v;
        }
    }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UIProgressBar { }
