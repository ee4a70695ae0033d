/*
 * Plays a reward effect for a star count on a child Animator, with a black, fully transparent
 * sprite stretched behind it to catch touches. Initialize must run first: it finds the Animator,
 * starts the default state and builds that backdrop. SetStart then raises one of five animator
 * bools by star count. Update clears the bools once the animator leaves the default state, and
 * near the clip's end calls EndSFX, which removes the backdrop and this object. Without an
 * Animator, SetStart and Update do nothing.
 */
using UnityEngine;

public class ManageSFXRewardStar : MonoBehaviour
{
	public bool isLoop = false;
	protected Animator ani;
	public string aniStateDefaultName = "del";
	
	public Transform backform = null;
	
	// Use this for initialization
	void Start()
	{
	}

	public void Initialize()
	{
		ani = gameObject.GetComponentInChildren<Animator>();
		if (null != ani)
			ani.Play(aniStateDefaultName);
		else
			MyDebug.Log("ManageSFXRewardStar() - animator is null");
		
		// The backdrop is parented under the scene's shared parent object rather than under this
		// effect, so destroying this object alone would leave it behind; EndSFX removes it
		// explicitly.
		backform = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity );
        backform.name = string.Format("TouchObject");
	    backform.parent = ManageScene.m_Instance.m_ParentObject.transform;
	    backform.localPosition = new Vector3( 0f, 0f, -85 );
        // The collider lets the invisible sprite take touches meant for whatever lies beneath it.
        NGUITools.AddWidgetCollider( backform.gameObject );

		UISprite backSprite = backform.gameObject.GetComponent<UISprite>();
		backSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		backSprite.spriteName = "game_box_4";
		backSprite.depth = -20;
		backSprite.type = UISprite.Type.Simple;
		backSprite.pivot = UIWidget.Pivot.TopLeft;
			
		// A TweenColor left on the prefab could change the color, so it is removed before the
		// color is forced to black.
		TweenColor tc = backform.gameObject.GetComponent<TweenColor>();
		if (null != tc)
			Destroy(tc);
		
		backSprite.color = Color.black;
		// With from and to both 0, the tween holds alpha at 0, so the backdrop blocks input
		// without being seen.
		TweenAlpha ta = backform.gameObject.AddComponent<TweenAlpha>();
		ta.to = ta.from = 0;
		
		UIAnchor ua = backform.gameObject.GetComponent<UIAnchor>();
		ua.runOnlyOnce = false;
		ua.side = UIAnchor.Side.TopLeft;
		ua.relativeOffset = new Vector2( -0.1f, 0.1f );
		
		// runOnlyOnce false re-applies anchor and stretch every frame. At 1.2 times the size,
		// offset by -0.1 and 0.1 from the top-left, the sprite overhangs each screen edge by 0.1.
		UIStretch us = backform.gameObject.GetComponent<UIStretch>();
		us.runOnlyOnce = false;
		us.style = UIStretch.Style.Both;
		us.relativeSize = new Vector2( 1.2f, 1.2f );
		
		ua = gameObject.GetComponent<UIAnchor>();
		ua.relativeOffset = new Vector2( -0.147f, 0.214f );
	}

	/// <summary>
	/// Works only while the animator is still in the default state, so calls made after the effect
	/// has started are ignored.
	/// </summary>
	public void SetStart( int numStar )
	{
		if (null == ani)
			return;
		
		if (ani.GetCurrentAnimatorStateInfo(0).IsName(aniStateDefaultName))
		{
			// Exactly one bool ends up true, for example 3 sets only ani_reward_fx_3. Any value
			// outside 1 to 5, such as 0 or 6, ends the effect at once.
			switch (numStar)
			{
				case 1: ani.SetBool("ani_reward_fx_1", true); ani.SetBool("ani_reward_fx_2", false); ani.SetBool("ani_reward_fx_3", false); ani.SetBool("ani_reward_fx_4", false); ani.SetBool("ani_reward_fx_5", false); break;
				case 2: ani.SetBool("ani_reward_fx_2", true); ani.SetBool("ani_reward_fx_1", false); ani.SetBool("ani_reward_fx_3", false); ani.SetBool("ani_reward_fx_4", false); ani.SetBool("ani_reward_fx_5", false); break;
				case 3: ani.SetBool("ani_reward_fx_3", true); ani.SetBool("ani_reward_fx_1", false); ani.SetBool("ani_reward_fx_2", false); ani.SetBool("ani_reward_fx_4", false); ani.SetBool("ani_reward_fx_5", false); break;
				case 4: ani.SetBool("ani_reward_fx_4", true); ani.SetBool("ani_reward_fx_1", false); ani.SetBool("ani_reward_fx_2", false); ani.SetBool("ani_reward_fx_3", false); ani.SetBool("ani_reward_fx_5", false); break;
				case 5: ani.SetBool("ani_reward_fx_5", true); ani.SetBool("ani_reward_fx_1", false); ani.SetBool("ani_reward_fx_2", false); ani.SetBool("ani_reward_fx_3", false); ani.SetBool("ani_reward_fx_4", false); break;
				default: EndSFX(); break;
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (null == ani)
			return;
		
		AnimatorStateInfo state = ani.GetCurrentAnimatorStateInfo(0);
        if (false == isLoop)
		{
			// Once a star state has been entered, all five bools are cleared so that selection is
			// not requested again.
			if (false == state.IsName(aniStateDefaultName))
			{
				ani.SetBool("ani_reward_fx_1", false);
				ani.SetBool("ani_reward_fx_2", false);
				ani.SetBool("ani_reward_fx_3", false);
				ani.SetBool("ani_reward_fx_4", false);
				ani.SetBool("ani_reward_fx_5", false);
			}
			// normalizedTime reaches 1 at the end of the state's first play, so 0.9 ends the
			// effect during the last tenth of the clip.
			if (false == state.IsName(aniStateDefaultName)
			 && state.normalizedTime >= 0.9f)	// if (current frame >= animation end frame)
			{
                EndSFX();
                return;
			}
		}
	}

	/// <summary>
	/// ani is nulled so Update returns early. DestroyImmediate with true removes the object at once
	/// rather than at the end of the frame.
	/// </summary>
	public void EndSFX()
	{
		if (null != backform)
        	Destroy(backform.gameObject);

		ani = null;
		DestroyImmediate(this.gameObject, true);
    }
}
