/*
 * Builds the world map scene under the fixed root from an asset bundle prefab and toggles an up or
 * down marker at the player's position. InitWorldMap must run before ShowMyPos or HideMyPos, which
 * use the marker objects it finds.
 */
using UnityEngine;

public class MakeWorldMap : MonoBehaviour
{
	GameObject _sceneObj;
	GameObject _myPos;
	GameObject _up;
	GameObject _down;
	
	void Awake()
	{
		FixedRoot.Instance.InitRoot(true, true);
	}
	
	public void InitWorldMap()
	{
		GameObject back = AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_WorldMapScene") as GameObject;
		
		_sceneObj = FixedRoot.AddChild(back);
		_sceneObj.name = "WorldMapScene";
		
		_myPos = _sceneObj.transform.FindChild("MyPos").gameObject;
		
		_up = _myPos.transform.FindChild("Up").gameObject;
		_down = _myPos.transform.FindChild("Down").gameObject;
		
		ManageScript.MyInformation.setEventButton(_sceneObj, "OnBtnClick", this);
	}
	
	public void ShowMyPos(bool isUp)
	{
		// Changes activation only where needed, leaving exactly one of Up and Down shown.
		if(isUp != _up.activeSelf)
			_up.SetActive(isUp);
		if(isUp == _down.activeSelf)
			_down.SetActive(!isUp);
	}
	
	public void HideMyPos()
	{
		if(_up.activeSelf)
			_up.SetActive(false);
		if(_down.activeSelf)
			_down.SetActive(false);
	}
	
	void OnBtnClick(UIButton btn)
	{
		// A click on either marker makes MakeStage reset the world map.
		if(btn.gameObject.name.Equals("Up") || btn.gameObject.name.Equals("Down"))
					MakeStage.instance.resetWorldMap();
	}
}
