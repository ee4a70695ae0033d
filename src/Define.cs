public class Define {

    /// <summary>
    /// Max comes before Popup_None and Popup_Fade, so those two sit above Max and loops bounded by
    /// Max skip them.
    /// </summary>
    public enum POPUPANIMATION
    {
        Popup_Open,
        Popup_Close,
        Max,
        Popup_None,
        Popup_Fade,
    }

    /// <summary>
    /// Reference the setting the screen size.
    /// </summary>
	public const float SCREEN_W = 720;
	public const float SCREEN_H = 1280;

    public const int POPUP_DEPTH = 5000;

}
