/*
 * Fades objects tagged "Puzzle" in or out as they pass this trigger. Entering tweens the object's
 * sprite alpha up to 1 over 0.25 seconds, and leaving drops it to 0 at once.
 */
using UnityEngine;

public class InvokePuzzleBackgroundCenter : MonoBehaviour {
	
	public void Initialize() {
	
	}
	
	void OnTriggerEnter(Collider col) {
		if(col.gameObject.tag == "Puzzle") {
			UISprite sprite = col.gameObject.GetComponent<UISprite>();
			TweenAlpha tweenAlpha = col.gameObject.GetComponent<TweenAlpha>();
			// The TweenAlpha is added on first contact and then reused. Each start rewinds it and
			// begins from the sprite's current alpha, so an interrupted fade continues without a
			// jump.
			if(tweenAlpha == null) {
				tweenAlpha = col.gameObject.AddComponent<TweenAlpha>();
			}
			
			tweenAlpha.from = sprite.alpha;
			tweenAlpha.to = 1.0f;
			tweenAlpha.duration = 0.25f;
			
			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
		}
	}
	
	void OnTriggerExit(Collider col) {
		if(col.gameObject.tag == "Puzzle") {
			UISprite sprite = col.gameObject.GetComponent<UISprite>();
			TweenAlpha tweenAlpha = col.gameObject.GetComponent<TweenAlpha>();
			if(tweenAlpha == null) {
				tweenAlpha = col.gameObject.AddComponent<TweenAlpha>();
			}
			
			tweenAlpha.from = sprite.alpha;
			tweenAlpha.to = 0.0f;
			tweenAlpha.duration = 0.0f;
			
			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
		}
	}
}
