using UnityEngine;

// Plays one named clip on the object's legacy Animation (if it has one), waits a short fixed time
// (clips play nothing here), then calls back and cleans up. Without a callback the object was a one-shot
// effect (damage label, fade, closing popup) and is destroyed; with one, the caller goes on using the
// object and only this component goes. _isParentDestroy destroys the parent (and so the object) instead.
public class AnimationSequence : MonoBehaviour {
	public delegate void AnimationSequenceDelegate(GameObject obj);

	const float PLAY_TIME = 0.5f;

	public bool _isParentDestroy = false;

	EventDelegate.Callback _onEnd;
	AnimationSequenceDelegate _onEndObj;
	bool _isPlaying = false;
	float _time = 0f;

	public void PlaySequence(string clip) {
		Play(clip, null, null);
	}

	public void PlaySequence(string clip, EventDelegate.Callback onEnd) {
		Play(clip, onEnd, null);
	}

	public void PlaySequenceObjCallBack(string clip, AnimationSequenceDelegate onEnd) {
		Play(clip, null, onEnd);
	}

	void Play(string clip, EventDelegate.Callback onEnd, AnimationSequenceDelegate onEndObj) {
		_onEnd = onEnd;
		_onEndObj = onEndObj;
		_time = 0f;
		_isPlaying = true;
		Animation anim = GetComponent<Animation>();
		if (null != anim)
			anim.Play(clip);
	}

	void Update() {
		if (!_isPlaying)
			return;
		_time += Time.deltaTime;
		if (_time < PLAY_TIME)
			return;
		_isPlaying = false;

		bool isOneShot = null == _onEnd && null == _onEndObj;
		if (null != _onEnd)
			_onEnd();
		if (null != _onEndObj)
			_onEndObj(gameObject);

		if (_isParentDestroy && null != transform.parent)
			Destroy(transform.parent.gameObject);
		else if (isOneShot)
			Destroy(gameObject);
		else
			Destroy(this);
	}
}
