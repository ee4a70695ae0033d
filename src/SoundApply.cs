/*
 * Keeps the attached AudioSource in step with the music and effect switches on
 * ManageScript.instance, rechecking every frame. Looping sources follow the background-music
 * switch and non-looping ones follow the sound-effect switch. When a switch turns off, the current
 * volume is saved and set to zero; when it turns back on, the saved volume is restored before
 * playback resumes.
 */
using UnityEngine;

public class SoundApply : MonoBehaviour {

	private AudioSource _audio;
	private bool	isPause		= false;
	private float	volume 		= 0.0f;


	private bool	isFirst = false;
	private bool	isBackgroundMusic		= false;
	private bool	isSoundEffect			= false;

	void Start() 
	{
		isFirst = true;
		isBackgroundMusic 	= ManageScript.instance.isBackgroundMusic;
		isSoundEffect		= ManageScript.instance.isSoundEffect;
		_audio = GetComponent<AudioSource>();
		Apply();
		
	}

	void Update() {
		Apply();
	}

	public void Apply()
	{
		if (null == _audio  )
			return;

		if ( null == ManageScript.instance )
			return;

		bool	isChangeBack = false;
		bool	isChangeSND  = false;

		// isChangeBack and isChangeSND are true when the stored switch still matches ManageScript,
		// so the branches below run only on the first call or after a switch flips.
		if( isFirst == false ){
			if(  isBackgroundMusic == ManageScript.instance.isBackgroundMusic )
				isChangeBack = true;

			if(  isSoundEffect == ManageScript.instance.isSoundEffect )
				isChangeSND = true;
		}


		if ( _audio.loop )
		{
			if( isFirst == true || isChangeBack == false )
			{
				isBackgroundMusic = ManageScript.instance.isBackgroundMusic;
				if( ManageScript.instance.isBackgroundMusic )
				{
					if( _audio.isPlaying == false )
					{
						if(isPause)
						{
							_audio.volume = volume;
							volume = 0.0f;
							isPause = false;
						}
						if( _audio.enabled )
							_audio.Play();
					}
				}
				else
				{
					if(_audio.isPlaying)
					{
						volume =  _audio.volume;
						_audio.volume = 0.0f;
						isPause = true;
						if( _audio.enabled )
							_audio.Pause();
					}
					else
					{
						// The volume is saved and zeroed even when nothing is playing, so the
						// restore branch has a value to put back.
						volume =  _audio.volume;
						_audio.volume = 0.0f;
						isPause = true;
					}
				}
			}
		}
		else if( _audio.loop == false )
		{
			if( isFirst == true || isChangeSND == false )
			{
				isSoundEffect	  = ManageScript.instance.isSoundEffect;
				if( ManageScript.instance.isSoundEffect )
				{
					if( _audio.isPlaying == false )
					{

						if(isPause)
						{
							_audio.volume = volume;
							volume = 0.0f;
							isPause = false;
						}
						
						if( _audio.enabled )
							_audio.UnPause();
					
					}
				}
				else
				{
					if(_audio.isPlaying)
					{
						volume =  _audio.volume;
						_audio.volume = 0.0f;
						isPause = true;

						if( _audio.enabled )
							_audio.Stop();
					}
					else
					{
						volume =  _audio.volume;
						_audio.volume = 0.0f;
						isPause = true;
					}
				}
			}
		}
		// Cleared last, so only the call from Start applies the switches regardless of change.
		isFirst = false;

	}
}
