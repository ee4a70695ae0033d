/*
 * Keeps one scene-wide FixedRoot component that owns the "Root" child object. Other code can
 * parent new objects under that root, and the component builds the shared top info bar and global
 * menu and forwards calls to them. Reach Instance and call InitRoot before AddChild or GetRoot, or
 * they have no usable root. The Show, Hide and Update methods do nothing for a part that was not
 * built.
 */
using UnityEngine;

public class FixedRoot : MonoBehaviour 
{
	private static GameObject _container;
	private static FixedRoot _instance = null;
	private GameObject _mainRoot;
	private GlobalTopInfo _globalTopInfo;
	public GlobalMenu _globalMenu;

	public static FixedRoot Instance
	{
		get 
		{
			// The first access finds a GameObject named FixedRoot and adds this component to it,
			// so that object must exist in the scene; later accesses reuse the cached component.
			if(_instance == null)
			{	
				_container = GameObject.Find("FixedRoot");
				_instance = _container.AddComponent<FixedRoot>();
			}
			
			return _instance;
		}
	}

	public static GameObject AddChild(GameObject prefab)
	{
		return NGUITools.AddChild(Instance._mainRoot, prefab);
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return NGUITools.AddChild(parent, prefab);
	}

	public static GameObject AddChild()
	{
		return NGUITools.AddChild(Instance._mainRoot);
	}

	public static GameObject GetRoot()
	{
		return Instance._mainRoot;
	}
	
	public void InitRoot(bool buildGlobalMenu = true, bool buildGlobalTopInfo = true)
	{	
		// A child named Root must exist here; _mainRoot stays null until this line runs, and
		// AddChild and GetRoot rely on it.
		_mainRoot = transform.FindChild("Root").gameObject;

		// Each part is added at most once, so calling InitRoot again only refreshes the top info.
		// A menu already assigned through the public field is kept, not replaced.
		if (buildGlobalTopInfo && (_globalTopInfo == null))
		{	
			_globalTopInfo = _mainRoot.AddComponent<GlobalTopInfo>();
			_globalTopInfo.InitTopInfo();
		}

		if (buildGlobalMenu && (_globalMenu == null))
		{	
			_globalMenu = _mainRoot.AddComponent<GlobalMenu>();
			_globalMenu.InitGlobalMenu();
		}

		UpdateTopInfo();
	}

	public void UpdateTopInfo()
	{	
		if(_globalTopInfo != null)
			_globalTopInfo.UpdateInfo();
	}

	public void UpdateStorageNewIcon ()
	{
		if (_globalMenu != null)
			_globalMenu.UpdateStorageNewIcon();
	}

	public void UpdateFriendRequestNewIcon ()
	{
		if (_globalMenu != null)
			_globalMenu.UpdateFriendRequestNewIcon();
	}

	public void ShowAll()
	{
		if(_globalMenu != null)
			_globalMenu.ShowAll();
		
		if(_globalTopInfo != null)
			_globalTopInfo.ShowAll();
	}

	public void HideAll()
	{
		if(_globalMenu != null)
			_globalMenu.HideAll();
		
		if(_globalTopInfo != null)
			_globalTopInfo.HideAll();
	}

	public void ShowTopInfo(bool isShow)
	{
		if(_globalTopInfo != null)
			_globalTopInfo.ShowTopInfo(isShow);
	}

	public void HideTopInfoImmediate()
	{
		if(_globalTopInfo != null)
			_globalTopInfo.HideTopInfoImmediate();
	}

	public GlobalTopInfo GetGlobalTopInfo()
	{
		return _globalTopInfo;
	}

	public GlobalMenu GetGlobalMenu()
	{
		return _globalMenu;
	}

}
