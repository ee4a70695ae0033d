/*
 * Cross-fades two objects back and forth with NGUI TweenAlpha. init shows both objects and pins
 * the leading one at full alpha and the other at zero. Update acts only for type_inventory. It
 * waits until _elapseMilliseconds have passed, then starts a fade: the leading object fades out
 * while the other fades in over _duration. When the fade-out ends, endAlpha swaps which object
 * leads, restarts the timer and re-arms Update, or removes the component if _isOnce is set.
 */
using UnityEngine;

class ObjectAutoChange : MonoBehaviour {

	public enum eChangeType
	{
		type_inventory			= 0x00,
		type_size
	}
	
	private GameObject		_obj1;
	private GameObject		_obj2;
	
	private bool			_init;
	private bool			_is1st	= true;
	private bool			_isOnce;
	private long			_elapseMilliseconds;
	private float			_duration;
	
	private eChangeType		_type = eChangeType.type_size;
	
	/// <summary>
	/// The timer is set when the component is created and not in init, so the first wait counts
	/// from creation.
	/// </summary>
	private System.DateTime  currentTime = System.DateTime.Now;

	void Update()
	{
		if(false == _init)
		{
			return ;
		}
		
		if(_type == eChangeType.type_inventory)
		{
			if(null == _obj1 || null == _obj2)
			{
				return ;
			}

			// _elapseMilliseconds経たない場合は処理しない.
			if((System.DateTime.Now - currentTime).TotalMilliseconds < _elapseMilliseconds)
			{
				return ;
			}
			// Clearing _init stops Update from starting another fade while this one runs. endAlpha
			// sets it again.
			_init 		= false;
			currentTime = System.DateTime.Now;
			
			TweenAlpha	alpha1 = null;
			TweenAlpha	alpha2 = null;
			
			// true makes obj1 fade out and obj2 fade in. false reverses this.
			if(_is1st == true)
			{
				alpha1 = _obj1.gameObject.GetComponent< TweenAlpha >();
				alpha2 = _obj2.gameObject.GetComponent< TweenAlpha >();
				if(null != alpha1)
				{
					// The old tweens are replaced so each fade starts from fresh from/to values.
					GameObject.Destroy(alpha1);
				}
				if(null != alpha2)
				{
					GameObject.Destroy(alpha2);
				}
				alpha1 = _obj1.gameObject.AddComponent< TweenAlpha >();
				alpha2 = _obj2.gameObject.AddComponent< TweenAlpha >();
			}
			else
			{
				alpha1 = _obj2.gameObject.GetComponent< TweenAlpha >();
				alpha2 = _obj1.gameObject.GetComponent< TweenAlpha >();
				if(null != alpha1)
				{
					GameObject.Destroy(alpha1);
				}
				if(null != alpha2)
				{
					GameObject.Destroy(alpha2);
				}
				alpha1 = _obj2.gameObject.AddComponent< TweenAlpha >();
				alpha2 = _obj1.gameObject.AddComponent< TweenAlpha >();
			}
			alpha1.from  = 1;
			alpha1.to    = 0;
			alpha1.duration = _duration;
			// Only the fade-out tween has a callback. Both tweens share one duration, so they
			// finish together.
			alpha1.SetOnFinished( new EventDelegate.Callback( endAlpha ) );				

			alpha2.from  = 0;
			alpha2.to    = 1;
			alpha2.duration = _duration;
		}
		else if(_type == eChangeType.type_size)
		{
		}
	}
	
	void endAlpha( )
	{
		if(true == _isOnce)
		{
			// Destroy takes effect later, so the state updates below still run.
			GameObject.Destroy(this);
		}
		currentTime	= System.DateTime.Now;
		_init		= true;
		_is1st		= !_is1st; // フラグの状態を切りかえる
	}
	
	public void init( eChangeType type, bool is1stFirst, long elapseMilliseconds, bool isOnce, float duration, GameObject obj1, GameObject obj2 )
	{
		if(null == obj1 || null == obj2)
		{
			// Without both objects there is nothing to swap, and the component removes itself.
			GameObject.Destroy(this);
			return ;
		}
		obj1.SetActive(true);
		obj2.SetActive(true);
	
		_init					= true;
		_is1st   				= is1stFirst;
		_type					= type;
		_elapseMilliseconds		= elapseMilliseconds;
		
		_isOnce					= isOnce;
		
		_duration				= duration;
		_obj1					= obj1;
		_obj2					= obj2;

		TweenAlpha	alpha1		= null;
		TweenAlpha	alpha2		= null;
		
		if(_is1st == true)
		{
			alpha1 = obj1.gameObject.GetComponent< TweenAlpha >();
			if(null == alpha1)
			{
				alpha1 = obj1.AddComponent< TweenAlpha >();
			}
			alpha2 = obj2.gameObject.GetComponent< TweenAlpha >();
			if(null == alpha2)
			{
				alpha2 = obj2.AddComponent< TweenAlpha >();
			}
		}
		else
		{
			alpha1 = obj2.gameObject.GetComponent< TweenAlpha >();
			if(null == alpha1)
			{
				alpha1 = obj2.AddComponent< TweenAlpha >();
			}
			alpha2 = obj1.gameObject.GetComponent< TweenAlpha >();
			if(null == alpha2)
			{
				alpha2 = obj1.AddComponent< TweenAlpha >();
			}
		}
		alpha1.enabled	= true;
		alpha1.ResetToBeginning();
		alpha1.from		= 1;
		// With from equal to to and zero duration, the tweens pin the alphas immediately: 1 for
		// the leading object and 0 for the other.
		alpha1.to		= 1;
		alpha1.duration	= 0f;
		
		alpha2.enabled	= true;
		alpha2.ResetToBeginning();
		alpha2.from		= 0;
		alpha2.to		= 0;
		alpha2.duration	= 0f;
	}
}
