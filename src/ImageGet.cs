/*
 * Waits each frame until the profile holds an image that has not been applied yet. It then shows
 * the image on the texture with a 0.8-second fade-in, removes any sprite, marks the profile as set
 * and removes itself.
 */
using UnityEngine;

public class ImageGet : MonoBehaviour {
    public UITexture tex;
    public cProfile profileObj;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (null != tex && null != profileObj && (false == profileObj.isImageSet ) && null != profileObj.profileImage)
        {
            tex.mainTexture = profileObj.profileImage;
            UISprite sp = tex.gameObject.GetComponent<UISprite>();
            if (null != sp)
                GameObject.Destroy(sp);


            TweenAlpha tween1 = tex.gameObject.GetComponent<TweenAlpha>();
            if (null != tween1)
                GameObject.Destroy(tween1);
            tween1 = tex.gameObject.AddComponent<TweenAlpha>();
            tween1.from = 0.0f;
            tween1.to = 1.0f;
            tween1.duration = 0.8f;

            profileObj.isImageSet = true;
            // Removing this component ends the per-frame polling after one successful apply.
            profileObj = null;
            Destroy(this);
        }
	}
}
