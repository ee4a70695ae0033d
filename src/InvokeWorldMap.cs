/*
 * Reacts to world-map pieces entering and leaving this trigger. On entry it shows their NGUI
 * widgets and reports the map number to the first callback. On exit it hides them and reports to
 * the exit callback. Both callbacks are invoked without a null check, so Initialize must set them
 * before any trigger fires.
 */
using UnityEngine;

public delegate void InvokeWorldMapDelegate(int index);

public class InvokeWorldMap : MonoBehaviour {
	
	public InvokeWorldMapDelegate _delegate;
	public InvokeWorldMapDelegate _delegateExit;
	
	// Use this for initialization
	private void Start () {
		
	}
	
	public void Initialize(InvokeWorldMapDelegate worldMapDelegate, InvokeWorldMapDelegate worldMapExitDelegate) {
		
		_delegate = worldMapDelegate;
		_delegateExit = worldMapExitDelegate;
		
	}
	
	private void OnTriggerEnter(Collider col) {
		if(col.gameObject.tag.Equals("WorldMap")) {
			
			UITexture[] texs = col.gameObject.GetComponentsInChildren<UITexture>();
			foreach(var tex in texs) {
				// Only widgets that were disabled are touched. The GameObject is switched off and
				// on again, and the box collider is resized to the widget's width and height
				// around its centre.
				if(tex.enabled == false) {
					tex.enabled = true;
					tex.gameObject.SetActive(false);
					tex.gameObject.SetActive(true);
					
					BoxCollider boxCollider = tex.GetComponent<BoxCollider>();
					if(null != boxCollider) {
						boxCollider.center = new Vector3(0.0f, 0.0f, 0.0f);
						boxCollider.size = new Vector3(tex.width, tex.height, 0.0f);
					}
				}
			}
			
			UISprite[] sprs = col.gameObject.GetComponentsInChildren<UISprite>();
			foreach(var spr in sprs) {
				if(spr.enabled == false) {
					spr.enabled = true;
					spr.gameObject.SetActive(false);
					spr.gameObject.SetActive(true);
					
					BoxCollider boxCollider = spr.GetComponent<BoxCollider>();
					if(null != boxCollider) {
						boxCollider.center = new Vector3(0.0f, 0.0f, 0.0f);
						boxCollider.size = new Vector3(spr.width, spr.height, 0.0f);
					}
				}
			}
			
			UILabel[] labels = col.gameObject.GetComponentsInChildren<UILabel>();
			foreach(var label in labels) {
				if(label.enabled == false) {
					label.enabled = true;
					label.gameObject.SetActive(false);
					label.gameObject.SetActive(true);
				}
			}
			
			// The map number is the text after the last underscore, so "Map_3" gives 3. A name
			// without an underscore is parsed whole, and a "Last" suffix sends no callback. Any
			// other non-numeric suffix makes Convert.ToInt32 throw.
			int index = col.gameObject.name.LastIndexOf("_")+1;
			if(col.gameObject.name.Substring(index) != "Last") {
				int map = System.Convert.ToInt32(col.gameObject.name.Substring(index));
				_delegate(map);
			}
			
		}
	}
	
	private void OnTriggerExit(Collider col) {
		if(col.gameObject.tag.Equals("WorldMap")) {
			
			UITexture[] texs = col.gameObject.GetComponentsInChildren<UITexture>();
			foreach(var tex in texs) {
				// Leaving only disables the widgets, and colliders and active state stay as they
				// are.
				if(tex.enabled == true) {
					tex.enabled = false;
				}
			}
			
			UISprite[] sprs = col.gameObject.GetComponentsInChildren<UISprite>();
			foreach(var spr in sprs) {
				if(spr.enabled == true) {
					spr.enabled = false;
				}
			}
			
			UILabel[] labels = col.gameObject.GetComponentsInChildren<UILabel>();
			foreach(var label in labels) {
				if(label.enabled == true) {
					label.enabled = false;
				}
			}
			
			int index = col.gameObject.name.LastIndexOf("_")+1;
			if(col.gameObject.name.Substring(index) != "Last") {
				int map = System.Convert.ToInt32(col.gameObject.name.Substring(index));
				_delegateExit(map);
			}
			
		}
	}
	
}
