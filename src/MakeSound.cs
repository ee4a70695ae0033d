/*
 * Loads 40 audio clips from asset bundles into a table indexed by eSoundName and plays them
 * one-shot or looped. Make must run first: until it finishes, PlaySound returns null, and the
 * looped and stop/pause/resume calls rely on the AudioSource it adds. The static instance is set
 * on enable and again at the end of Make, and cleared on destroy. Untargeted one-shots go through
 * NGUITools. Targeted playback replaces the target's AudioSource with a new one. Untargeted loops
 * use Make's own source, which is the only one StopSound, PauseSound and ResumeSound control.
 */
using UnityEngine;


public class MakeSound : MonoBehaviour
{
    bool							initialize	= false;
	private AudioSource				soundPlayer;
	//staticだとだめ.
	public AudioClip[]				listAudioClip;

    public MakeSound()
    {
    }

	//個別に違う.
    public static MakeSound instance = null;
    private void OnDestroy()
    {
        instance = null;
    }

    private void OnDisable()
    {
    }

    private void OnEnable()
    {
        instance = this;
    }
	
	public void Make()
	{
	    // Each call to Make adds another AudioSource component. Only the latest one is kept in
	    // soundPlayer.
	    soundPlayer = gameObject.AddComponent<AudioSource>();
		
		listAudioClip = new AudioClip[40];
		eSoundName setSound;
		for(int i=0; i < 40; i++)
		{
			setSound	= (eSoundName)i;
			//Resouces.Loadは_にスラッシュを入れるとディレクトリとして認識してパス検索を行う挙動を示します。なので置換しています。
			string	strName	= setSound.ToString();
			// Example: an enum name "se___click" becomes "se/click". The last slash is at index 2,
			// so the clip "click" is loaded from the bundle "sound/se/".
			strName	= strName.Replace("___","/");
			
			// Everything up to and including the last slash is the bundle subpath, the rest is the
			// asset name. With no slash, slashIndex is -1 and the path is empty.
			int	slashIndex	= strName.LastIndexOf("/");
			string	strPass = strName.Substring(0,slashIndex+1);
			strName = strName.Substring(slashIndex+1);
			
			listAudioClip[i] = AssetBundleManager.Instance.GetAssetBundle(
				"sound/"+strPass,
				strName
			) as AudioClip;
			// The slot stays null after the error, so later PlaySound calls for this name return
			// null.
			if(null == listAudioClip[i])
			{
				Debug.LogError(string.Format("{0} is not exist in Resources.", strName));
			}
		}
		
		// initialize is set only after every slot has been tried, so PlaySound ignores calls made
		// during loading.
		instance		= this;
		initialize		= true;
	}
	// ------------------------------------------------------------

	public AudioClip GetSound(eSoundName _name)
	{
		// The enum's integer value is used directly as the index and must be below the table
		// length of 40.
		return listAudioClip[(int)_name];
	}
	
	public AudioSource PlaySound( eSoundName _name )
	{
		return this.PlaySound( null, _name, null, 1f, 1f );
	}
	public AudioSource PlaySound( eSoundName _name, float volume )
	{
		return this.PlaySound( null, _name, null, volume, 1f );
	}
	public AudioSource PlaySound( eSoundName _name, float volume, float pitch )
	{
		return this.PlaySound( null, _name, null, volume, pitch );
	}
	public AudioSource PlaySound( GameObject targetObject, eSoundName _name )
	{
		return this.PlaySound( targetObject, _name, null, 1f, 1f );
	}
	public AudioSource PlaySound( GameObject targetObject, eSoundName _name, float volume )
	{
		return this.PlaySound( targetObject, _name, null, volume, 1f );
	}
	public AudioSource PlaySound( GameObject targetObject, eSoundName _name, float volume, float pitch )
	{
		return this.PlaySound( targetObject, _name, null, volume, pitch );
	}
	
	// AudioClipを使う場合
	public AudioSource PlaySound( AudioClip clip )
	{
		// cntMax is the marker that tells the full overload to use the clip argument instead of a
		// table lookup.
		return this.PlaySound( null, eSoundName.cntMax, clip, 1f, 1f );
	}
	public AudioSource PlaySound( AudioClip clip, float volume )
	{
		return this.PlaySound( null, eSoundName.cntMax, clip, volume, 1f );
	}
	public AudioSource PlaySound( AudioClip clip, float volume, float pitch )
	{
		return this.PlaySound( null, eSoundName.cntMax, clip, volume, pitch );
	}
	public AudioSource PlaySound( GameObject targetObject, AudioClip clip )
	{
		return this.PlaySound( targetObject, eSoundName.cntMax, clip, 1f, 1f );
	}
	public AudioSource PlaySound( GameObject targetObject, AudioClip clip, float volume )
	{
		return this.PlaySound( targetObject, eSoundName.cntMax, clip, volume, 1f );
	}
	public AudioSource PlaySound( GameObject targetObject, AudioClip clip, float volume, float pitch )
	{
		return this.PlaySound( targetObject, eSoundName.cntMax, clip, volume, pitch );
	}

	// 上記をまとめた再生制御
	public AudioSource PlaySound( GameObject targetObject, eSoundName _name, AudioClip clip, float volume, float pitch )
	{
		if(!initialize)
		{
			return null;
		}
		// A real name overrides any clip passed in. Only cntMax lets the caller's clip through.
		if( _name != eSoundName.cntMax )
		{
			clip = this.GetSound( _name );
		}

		if( null == clip ) { return null; }
		
		if( null == targetObject )
		{
			// This path returns null (see the end of the method), so the caller gets a source only
			// when a target object is given.
			NGUITools.PlaySound( clip, volume, pitch );
		}
		else
		{
			AudioSource audio = targetObject.GetComponent< AudioSource >();
			// Replacing the target's source means pitch and other settings from an earlier call
			// never carry over. Whatever the old source was playing ends with it.
			if( null != audio ) { Destroy( audio ); }
			audio = targetObject.AddComponent< AudioSource >();
			audio.pitch = pitch;
			audio.PlayOneShot( clip, volume );
			
			return audio;
		}
		return null;
	}
	
	public void StopSound()
	{
		// Before Make has run there is no source, and these three calls do nothing.
		if(null == soundPlayer)
		{
			return ;
		}
		soundPlayer.Stop();
	}
	
	public void PauseSound()
	{
		if(null == soundPlayer)
		{
			return ;
		}
		soundPlayer.Pause();
	}
	
	public void ResumeSound()
	{
		if(null == soundPlayer)
		{
			return ;
		}
		soundPlayer.Play();
	}

	public void PlayLoopSound( string _name )
	{
		// Enum.Parse throws if the string is not an eSoundName member name, and it matches
		// case-sensitively.
		this.PlayLoopSound( null, (eSoundName)System.Enum.Parse( typeof( eSoundName ), _name ) );
	}
	public void PlayLoopSound( eSoundName _name )
	{
		this.PlayLoopSound( null, _name );
	}
	public void PlayLoopSound( GameObject targetObject, string _name )
	{
		this.PlayLoopSound( targetObject, (eSoundName)System.Enum.Parse( typeof( eSoundName ), _name ) );
	}
	public void PlayLoopSound( GameObject targetObject, eSoundName _name )
	{
		if( null == targetObject )
		{
			AudioClip clip = this.GetSound( _name );
			// The loop uses Make's shared source, so it replaces whatever clip that source held.
			// StopSound and PauseSound act on it.
			soundPlayer.loop	= true;
			soundPlayer.clip	= clip;
			soundPlayer.Play();
		}
		else
		{
			AudioClip clip = this.GetSound( _name );
			
			AudioSource audio = targetObject.GetComponent< AudioSource >();
			// As in PlaySound, any existing AudioSource on the target is destroyed and a new
			// looping one is added.
			if( null != audio ) { Destroy( audio ); }
			audio = targetObject.AddComponent< AudioSource >();
			audio.loop	= true;
			audio.clip	= clip;
			audio.Play();
		}
	}

}
