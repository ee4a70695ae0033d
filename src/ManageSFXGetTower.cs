/*
 * Plays a tower-capture animation and reveals its UI parts in stages as layer 0's normalized time
 * passes set thresholds. init must run first: it stores the transforms and labels, finds the child
 * Animator and plays the given state. Update does nothing until then. The crown and frame appear
 * at 55%, and the photo and capture sound come at 65%. The owner name and score show at 85%, and
 * the touch-next prompt fades in at 99%.
 */
using UnityEngine;

public class ManageSFXGetTower: MonoBehaviour
{
	public bool isLoop				= false;
	public string aniStateDefaultName = string.Empty;
	public string myName = string.Empty;
	public int myScore = 0;

	public UISprite photoSprite							= null;	
	public UILabel ownerLabel							= null;
	public UILabel scoreLabel							= null;
	
	protected Animator ani;	
	private Transform formOwnerName						= null;
	private Transform formOwnerScoreLabel				= null;
	private Transform formCrown							= null;
	private Transform formPhotoFrame					= null;
	
	private Transform formTouchNextImage				= null;

	/// <summary>
	/// Limits the photo update and capture sound to the first frame past 65%; after that it stays
	/// false for the life of this object.
	/// </summary>
	private bool isSound	= true;
	
	public void init(string aniDefaultName, Transform _formOwnerName, Transform _formOwnerScoreLabel,
					Transform _formCrown, Transform _formPhotoFrame, Transform _formTouchNextImage,
					UISprite _photoSprite, UILabel _ownerLabel, string _myName, UILabel _scoreLabel, int _myScore)
	{
		formOwnerName		= _formOwnerName;
		formOwnerScoreLabel	= _formOwnerScoreLabel;
		formCrown			= _formCrown;
		formPhotoFrame		= _formPhotoFrame;
		formTouchNextImage	= _formTouchNextImage;
		aniStateDefaultName = aniDefaultName; 
		
		photoSprite			= _photoSprite;
		ownerLabel			= _ownerLabel;
		myName				= _myName;
		scoreLabel			= _scoreLabel;
		myScore				= _myScore;		

		ani = gameObject.GetComponentInChildren<Animator>();
        if (null != ani)
        {
            ani.Play(aniDefaultName);
        }
        else
        {
        }
	}	
	
	// Update is called once per frame
	void Update ()
	{
		if (null == ani) {
			return;
		}
		AnimatorStateInfo stateInfo = ani.GetCurrentAnimatorStateInfo(0);

		if( 0.55f <= stateInfo.normalizedTime ) {
			formCrown.gameObject.SetActive (true);
			formPhotoFrame.gameObject.SetActive (true);
		}
		if( 0.65f <= stateInfo.normalizedTime && true == isSound ) {
			if (null != photoSprite)
			{
				// The photo becomes the icon of the character in the current first slot, named "i"
				// followed by that character's id.
				photoSprite.spriteName = string.Format("i{0}", ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1));
				photoSprite.enabled = true;
			}

			ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___tower_occupation_01);
			isSound = false;
		}
		// This block runs on every frame past 85%, so the labels are formatted again each frame
		// from the language table templates.
		if( 0.85f <= stateInfo.normalizedTime ) {
			formOwnerName.gameObject.SetActive (true);
			formOwnerScoreLabel.gameObject.SetActive (true);
			if (null != ownerLabel) {
				ownerLabel.text = string.Format(
							ManageScript.MyInformation.design.m_dicDesignLanguage[ 6435 ].getString(),
							myName
						);
			}
			if (null != scoreLabel) {
				scoreLabel.text = string.Format(
							ManageScript.MyInformation.design.m_dicDesignLanguage[ 6436 ].getString(),
							myScore
						);
			}
		}	
		// A static flag on MakePopUpRewardRenewal guards this step, not a field of this object, so
		// only one instance adds the fade; this class never clears the flag.
		if( 0.99f <= stateInfo.normalizedTime && false == MakePopUpRewardRenewal.isTowerTouchFlag ) {
			MakePopUpRewardRenewal.isTowerTouchFlag = true;
			formTouchNextImage.gameObject.SetActive (true);
			// The added tween fades the prompt from alpha 0 to 1 over half a second.
			TweenAlpha ween = formTouchNextImage.gameObject.AddComponent<TweenAlpha>();
			ween.from = 0;
			ween.to = 1;
			ween.duration = 0.5f;
		}
	}
	
	public void EndSFX()
	{
		ani = null;
		DestroyImmediate(gameObject,true);
	}
}
