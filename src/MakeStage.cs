/*
 * Builds a vertically scrolling world map of NGUI sprites and keeps it in step with the player's
 * stage progress. Make creates the background panels, sea layers and cloud through MakeWorldMap,
 * then fills the current map and its neighbours through WorldMapInvokeDelegate. That delegate runs
 * MakeSector and MakeWorldMapObject once per map index and switches ambient particles on.
 * MakeSector fills dicStage and dicGate, and the later refresh and entry calls (updateGateStage,
 * getStage, NextStage, CurrentStage) find icons through them. Scrolling shifts formWorldMap and
 * both sea-wave tweens by the same delta; v2WorldMapDist holds the total offset, and Update runs
 * the inertial part once Make has finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class MakeStage : MonoBehaviour 
{
	//포탈 오브젝트들을 담을 부모 오브젝트
	public Transform ParentObject = null;
	//스테이지 정보에 나타낼 프리팹
	public Transform PrefabObject = null;
	public Transform PrefabNGUIObject = null;
	public Transform PrefabNGUILabel = null;
	public WorldMapCharacter _myChar = null;
	/// <summary>
	/// Stage icon transforms keyed by design main-stage id. MakeSector adds every stage type it
	/// draws, gates included. Each id is added once because m_dicCreateWorldMap lets MakeSector run
	/// only once per map.
	/// </summary>
	public Dictionary<int, Transform> dicStage = new Dictionary<int, Transform>();
	/// <summary>
	/// Gate icon transforms keyed by the gate's sector, so gates can be found by sector rather than
	/// by stage id.
	/// </summary>
	public Dictionary<short, Transform> dicGate = new Dictionary<short, Transform>();
	public Transform formSeaWave1 = null;
	public Transform formSeaWave2 = null;
	/// <summary>
	/// Upper bound, in map count, for how far the map can scroll. It stays -1 until the first
	/// MakeSector sets it to cntWorldMap. It is then lowered to the index of the first map in which
	/// a hiding cloud was created.
	/// </summary>
	int maxWorldMapId = -1;
	// 월드맵 추가 관련
	public int cntWorldMap = 0;
	public UIAnchor anchorWorldMap = null;
	public Transform formWorldMap = null;
	/// <summary>
	/// Total vertical scroll applied to formWorldMap and to the sea-wave tweens. Its y is kept at
	/// or below zero, and each move applies only the change in this value.
	/// </summary>
	public Vector2 v2WorldMapDist = Vector2.zero;
	/// <summary>
	/// Full-screen trigger collider created disabled in MakeWorldMap and enabled by resetWorldMap.
	/// </summary>
	public BoxCollider colWorldMapHider = null;
	/// <summary>
	/// Shared cloud placed above the last map. MakeSector moves it above the final gate.
	/// </summary>
	private Transform _cloud = null;
	/// <summary>
	/// Number of main stages whose first sub-stage has type 2. MakeSector compares its running gate
	/// count to this value to spot the last gate.
	/// </summary>
	private short _checkGateCount = 0;
	public bool isPrevPopUpOpen = false;

	/// <summary>
	/// Latches the first time MakeSector creates a hiding cloud, so maxWorldMapId is lowered only
	/// once.
	/// </summary>
	private bool m_isMakeCloud = false;
	/// <summary>
	/// True from the start of AddGateOpenEffect until EndGateOpenEffect runs.
	/// </summary>
	public static bool isGateOpenEffect = false; 
	public GameObject _gateOpenEffect = null;
	
	/// <summary>
	/// Set in OnEnable and again at the end of Make; cleared in OnDestroy.
	/// </summary>
	public static MakeStage instance = null;
	private float fMyScreenPos = 0.0f;
	private Transform myPosition = null;
	public Transform parentWorldMapObject = null;
	public UIAnchor parentWorldMapAnchorObject = null;
	/// <summary>
	/// Map index to its background panel transform. Stage icons and decorations for that map are
	/// parented to it.
	/// </summary>
	private Dictionary<int, Transform> m_dicWorldMap = new Dictionary<int, Transform>();
	/// <summary>
	/// False until that map's stages and decorations have been built, so WorldMapInvokeDelegate
	/// builds each map at most once.
	/// </summary>
	private Dictionary<int, bool> m_dicCreateWorldMap = new Dictionary<int, bool>(); // map 생성 여부 체크 bool
	/// <summary>
	/// Ambient particle objects keyed by map index. They are kept after creation so emission can be
	/// switched instead of re-instantiating.
	/// </summary>
	private Dictionary<int, GameObject> dicWorldMapAmbient = new Dictionary<int, GameObject>();
	
	/// <summary>
	/// Stage icon width as a fraction of screen width; with a width of 720 an icon is 105 pixels
	/// wide.
	/// </summary>
	private float sectorSize = 0.147f;

	//스크롤 설정
	public float fSmoothMoveFactorDistance = 15.0f;
	/// <summary>
	/// Fraction of the pending inertial distance consumed per second in UpdateSmoothMoveWorldMap.
	/// </summary>
	public float fSmoothMoveFactorAccelerate = 5.0f;
	/// <summary>
	/// Cap on a single release impulse, in pixels, applied with the sign of the drag.
	/// </summary>
	public float fSmoothMoveFactorMax = 500.0f;
	/// <summary>
	/// Inertial scroll distance still to be applied. Releases add to it and each frame drains part
	/// of it.
	/// </summary>
	private float fSmoothMoveDistY = 0.0f;
	private bool isSmoothMoveWorldMap = false;
	
	public Transform formCheatKey = null;
	private bool isInitialize = false;
	
	void OnDestroy() 
	{
		// Clears the single-stage entry flags so a later Make does not auto-enter a stage from
		// stale state.
		if(null != ManageScript.MyInformation)
		{
			ManageScript.MyInformation.isNextSingleStage = false;
			ManageScript.MyInformation.isCurrentSingleStage = false;
		}
		instance = null;
	}

	void OnDisable() 
	{
	}

	void OnEnable() 
	{
		instance = this;
	}

	void Start()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Does nothing while a scene is loading. Inertia only runs once Make has set isInitialize.
		if(ManageScript.isLoadScene) return;
		if(isInitialize == true)
		{
			UpdateSmoothMoveWorldMap();
		}
	}

	public void Initialize()
	{
	}

	private void MakeWorldMap()
	{
		Transform t = null;
		UISprite uiSprite = null;
		UIAnchor anchor = null;
		Rigidbody rigidbody = null;
		TweenPosition tween = null;

		// Scroll Hider
		GameObject hiderObject = new GameObject("Background Hider");
		hiderObject.transform.parent = ParentObject;
		hiderObject.transform.localPosition = new Vector3(0, 0, 55);
		NGUITools.AddWidgetCollider(hiderObject);
		BoxCollider hider = hiderObject.GetComponent<BoxCollider>();
		hider.size = new Vector3(MyScreen.width, MyScreen.height, 15);
		hider.isTrigger = true;
		hider.enabled = false;
		colWorldMapHider = hider;
		InvokeWorldMap hiderInvoke = hiderObject.AddComponent<InvokeWorldMap>();
		hiderInvoke.Initialize(WorldMapInvokeDelegate, WorldMapExitDelegate);
		
		// Root for everything that scrolls with the map. formWorldMap points here, and its anchor
		// is disabled so it does not pull the root back into place while scrolling.
		GameObject backgroundObject = new GameObject("Background");
		backgroundObject.transform.parent = ParentObject;
		anchor = backgroundObject.AddComponent<UIAnchor>();
		anchor.runOnlyOnce = false;
		anchor.enabled = false;
		anchorWorldMap = anchor;
		formWorldMap = backgroundObject.transform;
		cntWorldMap = ManageScript.MyInformation.design.m_dicDesignWorldMap.Count;
		
		// Each design map key k gets a panel two screens tall centred at (k-1)*2H + H/2. With H =
		// 960, key 1 sits at 480 and key 2 at 2400, so panels tile upward from the bottom.
		// Remove-then-Add replaces old entries if this runs again.
		foreach(KeyValuePair<int, designData.stDesignWorldMap> kvp in ManageScript.MyInformation.design.m_dicDesignWorldMap)
		{
			t = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
			t.name = string.Format("WorldMap_{0}", kvp.Key);
			t.tag = "WorldMap";
			t.parent = backgroundObject.transform;
			t.localPosition = new Vector3(0, (kvp.Key - 1) * MyScreen.height * 2 + MyScreen.height / 2, 50);

			if(m_dicWorldMap.ContainsKey(kvp.Key) == true)
			{
				m_dicWorldMap.Remove(kvp.Key);
			}
			m_dicWorldMap.Add(kvp.Key, t);
			
			if(m_dicCreateWorldMap.ContainsKey(kvp.Key) == true)
			{
				m_dicCreateWorldMap.Remove(kvp.Key);
			}
			m_dicCreateWorldMap.Add(kvp.Key, false);
			
			uiSprite = (t as Transform).gameObject.GetComponent<UISprite>();
			uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("imageStage/", kvp.Value.m_mapAtlas ) as GameObject).GetComponent<UIAtlas>();
			uiSprite.spriteName = kvp.Value.m_mapImage;
			uiSprite.type = UISprite.Type.Simple;
			uiSprite.depth = -20;
			uiSprite.enabled = false;
			uiSprite.SetDimensions(MyScreen.width, MyScreen.height * 2);

			// Gives the panel a gravity-free rigidbody and a box collider matching the sprite's
			// two-screen size.
			rigidbody = t.gameObject.AddComponent<Rigidbody>();
			rigidbody.useGravity = false;
			NGUITools.AddWidgetCollider(t.gameObject);
			hider = t.gameObject.GetComponent<BoxCollider>();
			hider.size = new Vector3(MyScreen.width, MyScreen.height * 2, 10);
			t.localScale = new Vector3(1.0f ,1.0f,1.0f);
		}
		
		// worldMapSea
		{
			// Extra panel with a fixed sea sprite at index cntWorldMap, directly above the last
			// design map.
			int worldMapSize = ManageScript.MyInformation.design.m_dicDesignWorldMap.Count;
			t = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
			t.name = string.Format("WorldMap_Last");
			t.tag = "WorldMap";
			t.parent = backgroundObject.transform;
			t.localPosition = new Vector3(0, worldMapSize * MyScreen.height * 2 + MyScreen.height / 2, 50);

			uiSprite = (t as Transform).gameObject.GetComponent<UISprite>();
			uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("imageStage/", "Prefab_Stage_BG_01_640" ) as GameObject).GetComponent<UIAtlas>();
			uiSprite.spriteName = "main_bg_1";
			uiSprite.type = UISprite.Type.Simple;
			uiSprite.depth = -20;
			uiSprite.enabled = false;
			uiSprite.SetDimensions(MyScreen.width, MyScreen.height * 2);

			rigidbody = t.gameObject.AddComponent<Rigidbody>();
			rigidbody.useGravity = false;
			NGUITools.AddWidgetCollider(t.gameObject);
			hider = t.gameObject.GetComponent<BoxCollider>();
			hider.size = new Vector3(MyScreen.width, MyScreen.height * 2, 10);
			t.localScale = new Vector3(1.0f ,1.0f,1.0f);
		}
		// worldMapSea ~
		
		_checkGateCount = 0;
		foreach(KeyValuePair<short, designData.stDesignMainStage> kvp in ManageScript.MyInformation.design.m_dicDesignMainStage)
		{
			// Reads sub-stage key 1 of every main stage; a main stage without that key makes the
			// indexer throw.
			if(kvp.Value.m_dicDesignStage[(short)1].m_byStageType == (byte)2) _checkGateCount++;
		}
		
		GameObject cloudObject = AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_Stage_Cloud" ) as GameObject;
		GameObject createCloud = NGUITools.AddChild(backgroundObject, cloudObject);
		createCloud.name = "Cloud";
		int worldMapSize2 = ManageScript.MyInformation.design.m_dicDesignWorldMap.Count;
		// The cloud starts at the same height as the extra sea panel, above the last map.
		// MakeSector may move it later.
		createCloud.transform.localPosition = new Vector3(0, worldMapSize2 * MyScreen.height * 2 + MyScreen.height / 2, 50);
		_cloud = createCloud.transform;

		UISprite[] sprites = _cloud.GetComponentsInChildren<UISprite>(true);
		// Raises every cloud sprite to depth 20, inactive children included, except sprites named
		// Balloon.
		for(int i = 0; i < sprites.Length; ++i)
		{
			if( sprites[i].gameObject.name == "Balloon" ) continue;

			sprites[i].depth = 20;
		}
		
		// Sea wave 1 is parented to ParentObject, not to the scrolling root. The scroll code
		// therefore shifts its tween from and to values by hand. Its height covers every map plus
		// the extra panel plus 60; with 3 maps and H = 960 that is 960*2*4 + 60 = 7740.
		t = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
		t.name = string.Format("Background Sea Wave 1");
		t.parent = ParentObject;
		uiSprite = t.gameObject.GetComponent<UISprite>();
		uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("imageStage/", "Prefab_Stage_BG_01_640" ) as GameObject).GetComponent<UIAtlas>();
		uiSprite.spriteName = "sea_wave_1";
		uiSprite.type = UISprite.Type.Tiled;
		uiSprite.depth = -25;
		uiSprite.alpha = 0.1f;
		uiSprite.pivot = UIWidget.Pivot.Bottom;
		uiSprite.SetDimensions(MyScreen.width, MyScreen.height * 2 * (cntWorldMap + 1) + 60);
		t.localPosition = new Vector3(0, -1 * (MyScreen.height / 2) - 30, 51);
		formSeaWave1 = t;
		// Ping-pongs 30 pixels upward from its base over 1.3 seconds.
		tween = t.gameObject.AddComponent< TweenPosition >();
		tween.style = UITweener.Style.PingPong;
		tween.duration = 1.3f;
		tween.from = t.localPosition;
		tween.to = t.localPosition + new Vector3(0, 30, 0);
		hider = t.GetComponent<BoxCollider>();
		// Drops any collider the sprite prefab brought, so this layer takes no touches.
		if( null != hider ) Destroy(hider);
		
		t = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
		t.name = string.Format("Background Sea Wave 2");
		t.parent = ParentObject;
		uiSprite = t.gameObject.GetComponent<UISprite>();
		uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("imageStage/", "Prefab_Stage_BG_01_640" ) as GameObject).GetComponent<UIAtlas>();
		uiSprite.spriteName = "sea_wave_2";
		uiSprite.type = UISprite.Type.Tiled;
		uiSprite.depth = -26;
		uiSprite.alpha = 0.05f;
		uiSprite.pivot = UIWidget.Pivot.Bottom;
		uiSprite.SetDimensions(MyScreen.width, MyScreen.height * 2 * (cntWorldMap + 1) + 60);
		t.localPosition = new Vector3(0, -1 * (MyScreen.height / 2) - 30, 51);
		formSeaWave2 = t;
		// Same motion as wave 1 but over 1.53 seconds, so the two waves drift out of phase.
		tween = t.gameObject.AddComponent< TweenPosition >();
		tween.style = UITweener.Style.PingPong;
		tween.duration = 1.53f;
		tween.from = t.localPosition;
		tween.to = t.localPosition + new Vector3(0, 30, 0);
		hider = t.GetComponent<BoxCollider>();
		if( null != hider ) Destroy(hider);
		
		// Static sea under the scrolling root, bottom-pivoted half a screen below the origin and
		// cntWorldMap + 2 screens tall.
		t = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
		t.name = string.Format("Background Sea");
		t.parent = backgroundObject.transform;
		uiSprite = t.gameObject.GetComponent<UISprite>();
		uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("imageStage/", "Prefab_Stage_BG_01_640" ) as GameObject).GetComponent<UIAtlas>();
		uiSprite.spriteName = "sea";
		uiSprite.type = UISprite.Type.Tiled;
		uiSprite.depth = -27;
		uiSprite.pivot = UIWidget.Pivot.Bottom;
		uiSprite.SetDimensions(MyScreen.width, MyScreen.height * (cntWorldMap + 2));
		t.localPosition = new Vector3(0, -1 * (MyScreen.height / 2), 51);
		// Scales by the ratio of screen size to the atlas sprite's pixel size.
		t.localScale = new Vector3(MyScreen.width / (float)uiSprite.atlas.GetSprite(uiSprite.spriteName).width, MyScreen.height / (float)uiSprite.atlas.GetSprite(uiSprite.spriteName).height, 1.0f);
		hider = t.GetComponent<BoxCollider>();
		if( null != hider ) Destroy(hider);
	}

	/// <summary>
	/// Unknown map indices are ignored. The first call for a known index builds that map's stage
	/// icons and decorations, then marks it built so they are never created twice.
	/// </summary>
	private void WorldMapInvokeDelegate(int worldMapIdx)
	{
		if ( m_dicCreateWorldMap.ContainsKey(worldMapIdx) == false) return;
		if ( m_dicCreateWorldMap[worldMapIdx] == false )
		{
			MakeSector(worldMapIdx);
			MakeWorldMapObject(worldMapIdx);
			
			m_dicCreateWorldMap[worldMapIdx] = true;
		}

		GameObject goAmbient = null;
		Transform tfAmbient = null;
		if( ManageScript.MyInformation.design.m_dicDesignWorldMap.ContainsKey(worldMapIdx) == true )
		{
			designData.stDesignWorldMap worldMapData = new designData.stDesignWorldMap();
			if( ManageScript.MyInformation.design.m_dicDesignWorldMap.TryGetValue(worldMapIdx, out worldMapData) )
			{
				ParticleSystem particle;
				switch(worldMapData.m_mapAmbientType)
				{
				// Type 1 needs a prefab name. An ambient already made for this map gets emission
				// switched back on. Otherwise the prefab is created under the SFX parent, rotated
				// 90 degrees about X, raised half a screen and stored for reuse. Any other type
				// does nothing.
				case 1: // ambient
					if( string.IsNullOrEmpty(worldMapData.m_mapAmbientPrefab) == false )
					{
						if(dicWorldMapAmbient.ContainsKey(worldMapIdx) == true)
						{
							if(dicWorldMapAmbient.TryGetValue(worldMapIdx, out goAmbient) == true)
							{
								particle = goAmbient.GetComponent<ParticleSystem>();
								if(null == particle) MyDebug.Log("MakeWorldMapObject() - Abnormal Ambient Prefab 1");
								particle.enableEmission = true;
							}
						}
						else
						{
							goAmbient = NGUITools.AddChild(ManageScene.m_Instance.m_ParentObject_SFX, AssetBundleManager.Instance.GetAssetBundle("imageStage/", worldMapData.m_mapAmbientPrefab) as GameObject);
							tfAmbient = goAmbient.transform;
							tfAmbient.name = string.Format("WorldMap {0} Ambient", worldMapIdx);
							tfAmbient.Rotate(Vector3.right, 90.0f);
							tfAmbient.localPosition = new Vector3(0, MyScreen.height / 2.0f, 0);
							// Scales the effect with screen width: a width of 720 against a target
							// width of 640 gives 1.125.
							float scaleFactor = MyScreen.width / ManageScript.targetResolution_Width;
							tfAmbient.localScale = new Vector3(scaleFactor, scaleFactor, 1);

							particle = goAmbient.GetComponent<ParticleSystem>();
							if(null == particle) MyDebug.Log("MakeWorldMapObject() - Abnormal Ambient Prefab 1");
							dicWorldMapAmbient.Add(worldMapIdx, goAmbient);
						}
					}
					break;
				default: // none
					break;
				}
			}
		}
	}

	/// <summary>
	/// Stops emission of this map's ambient but keeps the object, so re-entering the map only
	/// re-enables it.
	/// </summary>
	private void WorldMapExitDelegate(int sector)
	{
		GameObject goAmbient = null;
		if(dicWorldMapAmbient.ContainsKey(sector) == true)
		{
			if(dicWorldMapAmbient.TryGetValue(sector, out goAmbient) == true)
			{
				ParticleSystem particle;
				particle = goAmbient.GetComponent<ParticleSystem>();
				if(null == particle) MyDebug.Log("MakeWorldMapObject() - Abnormal Ambient Prefab 1");
				particle.enableEmission = false;
			}
		}
	}

	private void MakeWorldMapObject(int sector)
	{
		Transform t = null;
		UISprite uiSprite = null;
		BoxCollider hider;
		
		// Counts every decoration record, including those of other sectors, so WorldMapObj_ names
		// stay unique across maps.
		int i = 0;
		//맵(전경, 중경, 후경) 이미지 생성
		foreach( designData.stDesignWorldMapObject data in ManageScript.MyInformation.design.m_dicDesignWorldMapObject )
		{
			i++;
			if (data.m_sector != sector ) continue;
			
			t = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
			t.name = "WorldMapObj_" + i;
			uiSprite = t.gameObject.GetComponent<UISprite>();
			uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("imageStage/", data.m_atlas) as GameObject).GetComponent<UIAtlas>();
			uiSprite.spriteName = data.m_name;
			uiSprite.type = UISprite.Type.Simple;
			// Depth -21 draws behind the map panel at -20; -19 draws in front of it.
			if( data.m_isWorldmapBack == true)
			{
				uiSprite.depth = -21;
			}
			else
			{
				uiSprite.depth = -19;
			}
			uiSprite.pivot = UIWidget.Pivot.Bottom;
			uiSprite.enabled = false;
			ManageScript.setLocalScaleXY(t, data.m_fSizeW, data.m_fSizeH);
			// Converts normalised design coordinates to pixels: x*W - W/2 and y*H + H/2. With W =
			// 720, H = 1280 and a position of (0.5, 1.0), the result is (0, 1920).
			t.localPosition = new Vector3(data.m_v2Pos.x * MyScreen.width - MyScreen.width / 2f, data.m_v2Pos.y * MyScreen.height + MyScreen.height / 2f, -6);
			Vector3 v3Pos = t.localPosition;
			t.parent = m_dicWorldMap[sector];
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			t.gameObject.layer = m_dicWorldMap[sector].gameObject.layer;
			// Design positions are in the scrolling root's space. Subtracting the panel's local
			// position keeps the object at the same spot once it is a child of the panel.
			t.localPosition = v3Pos - m_dicWorldMap[sector].localPosition;

			hider = t.gameObject.GetComponent<BoxCollider>();
			if( null != hider ) Destroy(hider);
			
			//애니메이션 생성
			if( data.m_aniList.Count > 0 )
			{
				// Each listed animation id found in the tween table configures one tween
				// component. GetComponent reuses an existing one, so a later entry of the same
				// type overwrites an earlier one.
				foreach( int indexAni in data.m_aniList )
				{
					if( ManageScript.MyInformation.design.m_dicDesignTweenAnimation.ContainsKey( indexAni ) )
					{
						designData.stDesignTweenAnimation em;
						ManageScript.MyInformation.design.m_dicDesignTweenAnimation.TryGetValue( indexAni, out em);
						switch( em.m_type )
						{
							case designData.stDesignTweenAnimation.ANI_TYPE.TYPE_POSITION:
							{
								TweenPosition tween = t.gameObject.GetComponent< TweenPosition >();
								if( tween == null ) tween = t.gameObject.AddComponent< TweenPosition >();
								
								// Position tweens use the same coordinate conversion and panel
								// offset as the object itself.
								tween.from = new Vector3(em.m_from.x * MyScreen.width - MyScreen.width / 2f, em.m_from.y * MyScreen.height + MyScreen.height / 2f, 0) - m_dicWorldMap[sector].localPosition;
								tween.to = new Vector3(em.m_to.x * MyScreen.width - MyScreen.width / 2f, em.m_to.y * MyScreen.height + MyScreen.height / 2f, 0) - m_dicWorldMap[sector].localPosition;
								tween.style = em.m_style;
								tween.duration = em.m_duration;
								tween.delay = 0;
								tween.animationCurve = ManageScript.MyInformation.design.getAnimationCurve(em.m_animationCurve);
							}
							break;
							case designData.stDesignTweenAnimation.ANI_TYPE.TYPE_SCALE:
							{
								TweenScale tween = t.gameObject.GetComponent< TweenScale >();
								if( tween == null ) tween = t.gameObject.AddComponent< TweenScale >();
								
								tween.from = em.m_from;
								tween.to = em.m_to;
								tween.style = em.m_style;
								tween.duration = em.m_duration;
								tween.delay = 0;
								tween.animationCurve = ManageScript.MyInformation.design.getAnimationCurve(em.m_animationCurve);
							}
							break;
							case designData.stDesignTweenAnimation.ANI_TYPE.TYPE_ROTATION:
							{
								TweenRotation tween = t.gameObject.GetComponent< TweenRotation >();
								if( tween == null ) tween = t.gameObject.AddComponent< TweenRotation >();
								
								tween.from = em.m_from;
								tween.to = em.m_to;
								tween.style = em.m_style;
								tween.duration = em.m_duration;
								tween.delay = 0;
								tween.animationCurve = ManageScript.MyInformation.design.getAnimationCurve(em.m_animationCurve);
							}
							break;
							case designData.stDesignTweenAnimation.ANI_TYPE.TYPE_ALPHA:
							{
								TweenAlpha tween = t.gameObject.GetComponent< TweenAlpha >();
								if( tween == null ) tween = t.gameObject.AddComponent< TweenAlpha >();
								
								// Alpha tweens take only the x component of the design from and to
								// vectors.
								tween.from = em.m_from.x;
								tween.to = em.m_to.x;
								tween.style = em.m_style;
								tween.duration = em.m_duration;
								tween.delay = 0;
								tween.animationCurve = ManageScript.MyInformation.design.getAnimationCurve(em.m_animationCurve);
							}
							break;
						}
					}
				}					
			}
		}
	}
	
	/// <summary>
	/// Builds the icon, number label, star row and gate cloud for every main stage that
	/// getMinStageByWorldMapidx and getMaxStageByWorldMapidx place in this map, then moves each
	/// icon onto the map panel.
	/// </summary>
	private void MakeSector(int worldMapId)
	{
		Transform t = null;
		Transform t_backgroundStage = null;
		InvokeStage invoke = null;
		UISprite uiSprite = null;
		UISprite uiSprite2 = null;
		UILabel uiLabel = null;
		BoxCollider hider;

		Vector2 v2Pos = Vector2.zero;
		
		// Temporary holder for icons while they are built. Each icon is reparented to the panel
		// before g is destroyed.
		GameObject g = new GameObject("Stage");
		g.transform.localPosition = Vector3.zero;
		g.transform.localRotation = Quaternion.identity;
		g.transform.localScale = Vector3.one;
		g.layer = LayerMask.NameToLayer("Default");
		
		designData.stDesignMainStage stMainStage = null;
		// Uses the sector of the last cleared stage, or stage 1 when nothing is cleared. If that
		// stage is a gate, the current sector moves one further. For example, a gate in sector 3
		// gives a current sector of 4. Gates in sectors past this are drawn grey.
		ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue((short)(ManageScript.MyInformation.lastStage == 0 ? 1: ManageScript.MyInformation.lastStage), out stMainStage);
		short curSector = stMainStage.m_dicDesignStage[(short)1].m_tSector;

		if(stMainStage.m_dicDesignStage[(short)1].m_byStageType == (byte)2) curSector += 1;
		
		bool isGate = false;
		bool isStage = false;
		short cntGate = 0;
		short cntHiddenstage = 0;
		short cntStage = 0;
		short setStar = 0;
		short getStar = 0;
		
		Transform worldmap = m_dicWorldMap[worldMapId];
		GameObject cloudObject = AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_Stage_Cloud" ) as GameObject;
		bool isCreateCloud = false;
		
		//스테이지 타입에따른 변수를 세팅해주고 포탈을 생성한다.
		for(short i = 1; i <= ManageScript.MyInformation.design.m_dicDesignMainStage.Count; ++i)
		{
			stMainStage = null;
			if(ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue(i, out stMainStage) == false) continue;
			
			switch(stMainStage.m_dicDesignStage[(short)1].m_byStageType)
			{
			case (byte)0: // normal
				cntStage += 1;
				break;
			case (byte)1: // hidden
				cntHiddenstage += 1;
				break;
			case (byte)2: // key
				cntGate += 1;
				break;
			case (byte)3: // tutorial
				cntStage += 1;
				break;
			}
			
			// exception;
			if(i < ManageScript.MyInformation.getMinStageByWorldMapidx((short)worldMapId) || i > ManageScript.MyInformation.getMaxStageByWorldMapidx((short)worldMapId)) continue;
			
			// Star count from the clear record; it stays 0 for stages never cleared.
			short tempStar = 0;
			if(ManageScript.MyInformation.m_dicStageClear.ContainsKey(i) == true)
			{
				ManageScript.MyInformation.m_dicStageClear.TryGetValue(i, out tempStar);
			}
			
			bool isHiddenStageOpen = false;
			string strMethodToInvoke = string.Empty, strSpriteName = string.Empty, strObjectName = string.Empty;
			
			switch(stMainStage.m_dicDesignStage[(short)1].m_byStageType)
			{
			case (byte)0: // normal
				strObjectName = string.Format("Stage {0}", cntStage);
				strMethodToInvoke = "OnStage";
				isGate = false;
				isStage = true;
				if(null != ManageScript.MyInformation)
				{
					int offset = 0;
					if(isHiddenStage((short)(ManageScript.MyInformation.lastStage + 1)) == true) offset += 1;
					// The next playable stage is lastStage + 1, moved one further when that id is
					// hidden. With lastStage 9 and stage 10 hidden, stage 11 gets the current
					// icon, ids above 9 are locked and 9 or below are cleared.
					if(i == ManageScript.MyInformation.lastStage + 1 + offset) strSpriteName = "stage_icon_01";
					else if(i > ManageScript.MyInformation.lastStage) strSpriteName = "stage_icon_03";
					else strSpriteName = "stage_icon_02";
				}
				break;
			case (byte)1: // hidden
				// A hidden stage is open only if its id appears in m_lstHidden.
				foreach(int j in ManageScript.MyInformation.m_lstHidden)
				{
					if(j == i) // find
					{
						isHiddenStageOpen = true;
						break;
					}
				}
				strObjectName = string.Format("Hidden {0}", cntHiddenstage);
				if(isHiddenStageOpen == true) strSpriteName = "stage_icon_02";
				else strSpriteName = "stage_icon_03";
				strMethodToInvoke = "OnHidden";
				isGate = false;
				isStage = true;
				break;
			case (byte)2: // key
				strObjectName = string.Format("Gate {0}", cntGate);
				strSpriteName = "gate_icon";
				strMethodToInvoke = "OnGate";
				isGate = true;
				isStage = true;
				break;
			case (byte)3: // tutorial
				strObjectName = string.Format("Stage {0}", cntStage);
				strMethodToInvoke = "OnTutorial";
				isGate = false;
				isStage = true;
				if(null != ManageScript.MyInformation)
				{
					int offset = 0;
					if(isHiddenStage((short)(ManageScript.MyInformation.lastStage + 1)) == true) offset += 1;
					if(i == ManageScript.MyInformation.lastStage + 1 + offset) strSpriteName = "stage_now_icon";
					else if(i > ManageScript.MyInformation.lastStage) strSpriteName = "stage_close_icon";
					else strSpriteName = "stage_open_icon";
				}
				break;
			// Unknown types are skipped entirely, and the counters above do not count them.
			default:
				continue;
			}
			
			t_backgroundStage = null;
			// background
			t = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
			t.name = strObjectName;
			t.localPosition = new Vector3(stMainStage.m_dicDesignStage[(short)1].m_v2Pos.x * MyScreen.width - MyScreen.width / 2f, stMainStage.m_dicDesignStage[(short)1].m_v2Pos.y * MyScreen.height + MyScreen.height / 2f, -5);
			t_backgroundStage = t;
			uiSprite = t.gameObject.GetComponent<UISprite>();
			uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject).GetComponent<UIAtlas>();
			uiSprite.spriteName = strSpriteName;
			uiSprite.type = UISprite.Type.Simple;
			uiSprite.depth = 0;
			uiSprite.pivot = UIWidget.Pivot.Center;
			// Gates lose the TweenColor that came with the prefab. They are then tinted grey when
			// their sector lies past the current one and white otherwise.
			if( isGate == true ) { Destroy(t.gameObject.GetComponent< TweenColor >()); }
			if(isGate == true)
			{
				if(stMainStage.m_dicDesignStage[(short)1].m_tSector > curSector)
				{
					uiSprite.color = Color.gray;
				}
			}
			if(isGate == true)
			{
				if(stMainStage.m_dicDesignStage[(short)1].m_tSector <= curSector)
				{
					uiSprite.color = Color.white;
				}
			}
			uiSprite.enabled = false;
			uiSprite.SetDimensions( (int)(sectorSize * MyScreen.width), (int)ManageScript.getRelativeSize(sectorSize * MyScreen.height));
			t.parent = g.transform;
			
			// The InvokeStage calls a method on itself by name. stage holds the running display
			// number and stageinTable holds the design id. The star values come from the stage's
			// sector.
			invoke = t.gameObject.AddComponent< InvokeStage >();
			invoke.scriptWithMethodToInvoke = invoke;
			invoke.methodToInvoke = strMethodToInvoke;
			invoke.stage = cntStage;
			invoke.stageinTable = stMainStage.m_tId;
			invoke.minStar = stMainStage.m_dicDesignStage[(short)1].m_tStar;
			setStar = ManageScript.MyInformation.getSectorMaxStar(stMainStage.m_dicDesignStage[(short)1].m_tSector);
			getStar = ManageScript.MyInformation.getSectorStar(stMainStage.m_dicDesignStage[(short)1].m_tSector);
			invoke.maxStar = setStar;
			invoke.getStar = getStar;
			invoke.isHiddenStageOpen = isHiddenStageOpen;
			
			// Every drawn type sets isStage, so dicStage ends up with all of them; gates are also
			// indexed by sector.
			if(isStage == true) dicStage.Add((int)i, t);
			if(isGate == true) dicGate.Add(stMainStage.m_dicDesignStage[(short)1].m_tSector, t);

			// number
			if(isGate == true) 
			{
				t = Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity) as Transform;
			}
			else if(i == ManageScript.MyInformation.lastStage + 1 + (isHiddenStage((short)(ManageScript.MyInformation.lastStage + 1)) == true? 1 : 0))
			{
				t = Instantiate(ManageScene.m_Instance.m_PrefabFont_StageNow, Vector3.zero, Quaternion.identity) as Transform;
			}
			else if(i > ManageScript.MyInformation.lastStage)	
			{
				t = Instantiate(ManageScene.m_Instance.m_PrefabFont_StageNonClear, Vector3.zero, Quaternion.identity) as Transform;
			}
			else
			{
				t = Instantiate(ManageScene.m_Instance.m_PrefabFont_StageClear, Vector3.zero, Quaternion.identity) as Transform;
			}
			t.name = strObjectName + " Number";
			v2Pos = new Vector2(t_backgroundStage.localPosition.x, t_backgroundStage.localPosition.y);
			uiSprite2 = t_backgroundStage.GetComponent<UISprite>();
			// Gate labels sit right of and below the icon, at 0.7 of its width and 0.2 of its
			// height; other labels sit 1.9% of screen height above centre.
			if(isGate == true)
			{
				v2Pos += new Vector2(0.700f * uiSprite2.width, -0.200f * uiSprite2.height);
			}
			else
			{
				v2Pos += new Vector2(0.000f * uiSprite2.width, 0.019f * MyScreen.height);
			}
			t.localPosition = new Vector3(v2Pos.x, v2Pos.y, 11);
			t.parent = t_backgroundStage;
			Transform parentForNumber = t;
			uiLabel = t.gameObject.GetComponent<UILabel>();
			switch(stMainStage.m_dicDesignStage[(short)1].m_byStageType)
			{
			case (byte)0: // normal
			case (byte)1: // hidden
			case (byte)3: // tutorial
				// Shows cntStage. Hidden stages do not advance it, so they display the number of
				// the last normal or tutorial stage.
				ManageScript.setLabelfromTable(6312, uiLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6312].getString(), cntStage));
				break;
			case (byte)2: // key
				// Only the gate of the current sector shows progress, as a percentage of collected
				// sector stars over its requirement. For example, 30 of 40 stars gives 75. A zero
				// requirement skips the ratio and leaves the text empty.
				if(stMainStage.m_dicDesignStage[(short)1].m_tSector == curSector)
				{
					if(0 < stMainStage.m_dicDesignStage[(short)1].m_tStar)
					{
						ManageScript.setLabelfromTable(6313, uiLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6313].getString(), (((float)getStar / (float)stMainStage.m_dicDesignStage[(short)1].m_tStar) * 100)));
					}
					else
					{
						ManageScript.setLabelfromTable(6313, uiLabel, string.Format(""));
					}
				}
				else
				{
					ManageScript.setLabelfromTable(6313, uiLabel, string.Format(""));
				}
				break;
			}
			uiLabel.depth = 11;
			uiLabel.pivot = UIWidget.Pivot.Center;
			uiLabel.enabled = false;
			uiLabel.SetDimensions((int)(0.136f * MyScreen.width), (int)(0.057f * MyScreen.height));
			NGUITools.AddWidgetCollider(t.gameObject);
			hider = t.gameObject.GetComponent<BoxCollider>();
			if( null != hider ) Destroy(hider);
			if(isGate == true)
			{
				// With no main stage after this gate's id, the label is emptied. Otherwise it
				// turns red when every sector star is collected and orange once the requirement is
				// met.
				if( ManageScript.MyInformation.design.m_dicDesignMainStage.ContainsKey((short)(invoke.stageinTable + 1)) == false )
				{
					MyDebug.Log("OnGate failed - is last gate");
					uiLabel.text = string.Empty;
				}
				else
				{
					if(invoke.getStar == invoke.maxStar)
					{
						uiLabel.color = Color.red;
					}
					else if(invoke.getStar >= invoke.minStar)
					{
						uiLabel.color = new Color(1.0f, 165f / 255f, 0f);
					}
				}
				
				// A plate is added behind the label only when the label shows text.
				if(uiLabel.text.Equals(string.Empty) == false)
				{
					t = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
					t.name = parentForNumber.name + " BG";
					t.localPosition = new Vector3(v2Pos.x, v2Pos.y, 0.1f);
					t.parent = parentForNumber;
					uiSprite2 = t.GetComponent<UISprite>();
					uiSprite2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject).GetComponent<UIAtlas>();
					uiSprite2.spriteName = "c_c_grade_2";
					uiSprite2.type = UISprite.Type.Sliced;
					uiSprite2.depth = 0;
					uiSprite2.enabled = false;
					uiSprite2.SetDimensions((int)(0.126f * MyScreen.width), (int)(0.026f * MyScreen.height));
					hider = t.gameObject.GetComponent<BoxCollider>();
					if( null != hider ) Destroy(hider);
				}
			}
			
			// Cleared stages get a star strip below the icon. Counts outside 1 to 5 leave the
			// sprite name unset.
			if ( 0 < tempStar )
			{
				t = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
				t.name = strObjectName + " Star";
				v2Pos = new Vector2(t_backgroundStage.localPosition.x, t_backgroundStage.localPosition.y);
				uiSprite2 = t_backgroundStage.GetComponent<UISprite>();
				v2Pos += new Vector2(0.000f * uiSprite2.width, -0.300f * uiSprite2.height);
				t.localPosition = new Vector3(v2Pos.x, v2Pos.y, 0.1f);
				t.parent = t_backgroundStage;
				uiSprite2 = t.gameObject.GetComponent<UISprite>();
				uiSprite2.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject).GetComponent<UIAtlas>();
				switch(tempStar)
				{
				case 1:
					uiSprite2.spriteName = "stage_star_1";
					break;
				case 2:
					uiSprite2.spriteName = "stage_star_2";
					break;
				case 3:
					uiSprite2.spriteName = "stage_star_3";
					break;
				case 4:
					uiSprite2.spriteName = "stage_star_4";
					break;
				case 5:
					uiSprite2.spriteName = "stage_star_5";
					break;
				}
				uiSprite2.type = UISprite.Type.Simple;
				uiSprite2.depth = 11;
				uiSprite2.pivot = UIWidget.Pivot.Center;
				uiSprite2.enabled = false;
				uiSprite2.SetDimensions((int)(0.106f * MyScreen.width), (int)(0.027f * MyScreen.height));
				hider = t.gameObject.GetComponent<BoxCollider>();
				if( null != hider ) Destroy(hider);
			}
			
			if(isGate == true) // maked hiding cloud in gate
			{
				setStar = 0;	getStar = 0;
				
				// The final gate moves the shared cloud 320 pixels above itself. Other gates in
				// the current sector or later get their own Cloud{n} with its balloon hidden.
				// Earlier gates remove any such cloud already made.
				if(cntGate == _checkGateCount)
				{
					float x = 0;
					Vector3 postion =  new Vector3(x, stMainStage.m_dicDesignStage[(short)1].m_v2Pos.y * MyScreen.height + MyScreen.height / 2f, -5);
					postion.y += 320;
					_cloud.transform.localPosition = postion;
				}
				else
				{
					if(stMainStage.m_dicDesignStage[(short)1].m_tSector > (curSector - 1))
					{
						GameObject createIndicater = NGUITools.AddChild( worldmap.parent.gameObject, cloudObject );
						createIndicater.name = "Cloud" + cntGate;
						(createIndicater.transform.FindChild("Balloon").gameObject as GameObject).SetActive(false);
						
						UISprite[] sprites = createIndicater.GetComponentsInChildren<UISprite>(true);
						for(int k = 0; k < sprites.Length; ++k)
						{
							if( sprites[k].gameObject.name == "Balloon" ) continue;

							sprites[k].depth = 20;
						}
						
						float x = 0;
						Vector3 postion =  new Vector3(x, stMainStage.m_dicDesignStage[(short)1].m_v2Pos.y * MyScreen.height + MyScreen.height / 2f, -5);
						postion.y += 320;
						createIndicater.transform.localPosition = postion;
						// Recorded so the first map that creates a hiding cloud becomes the scroll
						// limit.
						isCreateCloud = true;
					}
					else
					{
						Transform tfHideCloud = worldmap.parent.FindChild("Cloud"+cntGate);
						if(tfHideCloud != null) Destroy(tfHideCloud.gameObject);
					}
				}
			}
			
			// Same re-expression as decorations: the design position is kept relative to the
			// scrolling root after the icon becomes a child of the panel.
			Vector3 temp = t_backgroundStage.localPosition;
			t_backgroundStage.parent = worldmap;
			t_backgroundStage.localRotation = Quaternion.identity;
			t_backgroundStage.localScale = Vector3.one;
			t_backgroundStage.gameObject.layer = worldmap.gameObject.layer;
			t_backgroundStage.localPosition = temp - worldmap.localPosition;
			Destroy(g);
		}

		// maxWorldMapId takes the full map count on the first build. It is then lowered once, to
		// the first map in which a hiding cloud appeared.
		if(-1 == maxWorldMapId) maxWorldMapId = cntWorldMap;
		if(false == m_isMakeCloud && isCreateCloud)
		{
			m_isMakeCloud = isCreateCloud;
			maxWorldMapId = worldMapId;
		}
	}	
	
	public void updateMyResource()
	{
		FixedRoot.Instance.UpdateTopInfo();
	}

	public void EndGateOpenEffect()
	{
		// Reads back the sector that AddGateOpenEffect wrote into the effect's name. It then opens
		// the stage after that gate by pointing prevStageinTabe past the gate's design id and
		// calling CurrentStage.
		short closeSector = System.Convert.ToInt16(_gateOpenEffect.name);
		Transform parent = null;
		if(ManageScene.m_Instance.m_MakeStage.dicGate.TryGetValue(closeSector, out parent) == true)
		{
			InvokeStage invoke = parent.GetComponent<InvokeStage>();
			ManageScript.MyInformation.prevStageinTabe = (short)(invoke.stageinTable + 1);
			CurrentStage();
		}

		Destroy(_gateOpenEffect);
		_gateOpenEffect = null;

		// Clearing the flag last keeps it true while the follow-up stage entry runs.
		isGateOpenEffect = false;
	}

	/// <summary>
	/// Sets the flag first, closes any open gate info popup, then steps back one sector to reach
	/// the gate being opened. A missing gate returns before any effect is created.
	/// </summary>
	public void AddGateOpenEffect(short currentSector) // 사전에 체크
	{
		isGateOpenEffect = true;

		GameObject gameObject = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.GateInfo);
		if( null != gameObject ) PopupManager.Instance.Close(gameObject);

		currentSector--;
		Transform parent = null;
		if(ManageScene.m_Instance.m_MakeStage.dicGate.TryGetValue(currentSector, out parent) == false) return;

		GameObject gateOpenPrefab = AssetBundleManager.Instance.GetAssetBundle("fx/prefab/complete/", "prefab_Gate_Open") as GameObject;
		_gateOpenEffect = NGUITools.AddChild(parent.gameObject, gateOpenPrefab);
		// The sector number stored in the name is what EndGateOpenEffect parses later.
		_gateOpenEffect.name = currentSector.ToString();
		
		UIPanel panel = _gateOpenEffect.AddComponent<UIPanel>();
		panel.depth = 30;
		
		GameObject effect = _gateOpenEffect.transform.FindChild("Gate_Effect").gameObject;
		AnimationSequence anim = effect.AddComponent<AnimationSequence>();
		anim._isParentDestroy = true;
		// Plays the gate animation and calls EndGateOpenEffect when the sequence completes.
		anim.PlaySequence("ani_Gate_Open", EndGateOpenEffect);

		// Removes the hiding cloud whose name carries this sector number.
		GameObject cloudObject = GameObject.Find("Cloud" + currentSector);
		if(null != cloudObject) Destroy(cloudObject);
	}

	public void updateGateStage(short currentSector)
	{
		// refresh gate
		if(0 < currentSector)
		{
			Transform t = null;
			if(dicGate.ContainsKey((short)(currentSector)) == true && dicGate.TryGetValue((short)(currentSector), out t) == true)
			{
				UILabel uiLabel = t.gameObject.GetComponentInChildren<UILabel>();
				if(null != uiLabel)
				{
					uiLabel.text = string.Empty;
				}
				Transform child = t.FindChild(t.name + " Number BG");
				if(null != child) Destroy(child.gameObject);
			}
		
			if(dicGate.ContainsKey((short)(currentSector + 1)) == true && dicGate.TryGetValue((short)(currentSector + 1), out t) == true)
			{
				UISprite uiSprite = t.gameObject.GetComponent<UISprite>();
				if(null != uiSprite)
				{
					uiSprite.color = Color.white;
				}
				InvokeStage invoke = t.gameObject.GetComponent<InvokeStage>();
				
				UILabel uiLabel = t.gameObject.GetComponentInChildren<UILabel>();
				if(null != uiLabel && null != invoke)
				{
					// Formats collected stars over the gate requirement with two decimals; for
					// example, 15 of 20 gives "75.00%". The same red and orange colouring as in
					// MakeSector follows.
					uiLabel.text = string.Format("{0:F2}%", ((float)invoke.getStar / (float)invoke.minStar) * 100);
					if(invoke.getStar == invoke.maxStar)
					{
						uiLabel.color = Color.red;
					}
					else if(invoke.getStar >= invoke.minStar)
					{
						uiLabel.color = new Color(1.0f, 165f / 255f, 0f);
					}

					Transform parentForNumber = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
					parentForNumber.name = t.name + " BG";
					parentForNumber.localPosition = uiLabel.transform.localPosition;
					parentForNumber.parent = t;
					uiSprite = parentForNumber.GetComponent<UISprite>();
					uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject).GetComponent<UIAtlas>();
					uiSprite.spriteName = "c_c_grade_2";
					uiSprite.type = UISprite.Type.Sliced;
					uiSprite.depth = 0;
					uiSprite.SetDimensions((int)(0.126f * MyScreen.width), (int)(0.026f * MyScreen.height));
				}
			}
		}
		
		// Marks the icon before lastStage as cleared and the icon after it as current. It also
		// swaps that icon's number label to the current-stage font.
		if(null != ManageScript.MyInformation)
		{
			UISprite sprite = null;
			Transform t = null;
			if(dicStage.TryGetValue((ManageScript.MyInformation.lastStage - 1), out t) == true)
			{
				sprite = t.gameObject.GetComponent<UISprite>();
				if(null != sprite)
				{
					sprite.spriteName = "stage_icon_02";
				}
			}
			
			sprite = null;
			t = null;
			if(dicStage.TryGetValue((ManageScript.MyInformation.lastStage + 1), out t) == true)
			{
				sprite = t.gameObject.GetComponent<UISprite>();
				if(null != sprite)
				{
					sprite.spriteName = "stage_icon_01";
				}
				UILabel[] uiLabel = t.gameObject.GetComponentsInChildren<UILabel>();
				for(int i = 0; i < uiLabel.Length; ++i)
				{
					if(uiLabel[i].transform.name.Equals(t.name + " Number") == true)
					{
						uiLabel[i].bitmapFont = (ManageScene.m_Instance.m_PrefabFont_StageNow.GetComponent< UILabel >() as UILabel).bitmapFont;
						break;
					}
				}
			}
		}
		
		// Refreshing the marker and the top info after icons change keeps both in step with the
		// new progress.
		updateMyPosition();
		updateMyResource();
	}

	public void updateHiddenStage(short stageIndex)
	{
		// Only hidden-type stages that already have an icon are changed; anything else returns
		// without effect.
		if(!isHiddenStage(stageIndex)) return;
		
		Transform stage = null;
		if(!dicStage.TryGetValue(stageIndex, out stage)) return;
	
		UISprite uiSprite = stage.gameObject.GetComponent<UISprite>();
		if(null == uiSprite) return;
		uiSprite.spriteName = "stage_open_icon";

		InvokeStage invoke = stage.gameObject.GetComponent<InvokeStage>();
		if(null == invoke) return;
		invoke.isHiddenStageOpen = true;

		updateMyResource();
	}

	/// <summary>
	/// Ids of zero or below are looked up as stage 1. True only when the first sub-stage type is 1.
	/// </summary>
	public bool isHiddenStage(short stageIndex)
	{
		designData.stDesignMainStage stageInfo = new designData.stDesignMainStage();
		if(ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue( (stageIndex > 0) ? stageIndex : (short)1, out stageInfo) )
		{
			if(stageInfo.m_dicDesignStage[(short)1].m_byStageType == 1)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Maps a design id to the icon the character should stand on. A gate id returns the stage
	/// before it, a hidden id returns the stage after it, and other ids return themselves. For
	/// example, a gate at id 10 returns icon 9. When no icon matches, stage 1's icon is used.
	/// </summary>
	public Transform getStage(short stageIndex)
	{
		Transform ret = null;
		designData.stDesignMainStage stageInfo = new designData.stDesignMainStage();
		if(ManageScript.MyInformation.design.m_dicDesignMainStage.ContainsKey((stageIndex > 0) ? stageIndex : (short)1) == true)
		{
			if(ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue( (stageIndex > 0 )? stageIndex : (short)1, out stageInfo) )
			{
				if(stageInfo.m_dicDesignStage[(short)1].m_byStageType == (byte)2)
				{
					dicStage.TryGetValue(stageIndex - 1, out ret);
				}
				else if(stageInfo.m_dicDesignStage[(short)1].m_byStageType == (byte)1)
				{
					dicStage.TryGetValue(stageIndex + 1, out ret);
				}
				else
				{
					dicStage.TryGetValue((stageIndex > 0) ? stageIndex : (short)1, out ret);
				}
			}
		}
		if(null == ret)
		{
			dicStage.TryGetValue(1, out ret);
		}
		return ret;
	}
	
	public float getMyScreenPos()
	{
		return fMyScreenPos;
	}

	public void updateMyPosition()
	{	
		// Returns at once when no marker transform is set.
		if(null == myPosition) return;
		Transform parentStage = getStage((short)_myChar.GetCurStage());
		UISprite uiSprite = parentStage.gameObject.GetComponent<UISprite>();
		
		float posY = 0;
		// Only positive heights are used; the offset is negated into screen scroll space.
		if(0 < parentStage.parent.localPosition.y + parentStage.localPosition.y)
		{
			posY = parentStage.parent.localPosition.y + parentStage.localPosition.y;
		}
		
		fMyScreenPos = -posY;
		Vector2 v2Pos = new Vector2(parentStage.position.x, parentStage.position.y);
		v2Pos += new Vector2(0.000f * uiSprite.width, 0.760f * uiSprite.height);
		myPosition.parent = parentStage;
		myPosition.localPosition = new Vector3(v2Pos.x, v2Pos.y, 0);
		// resetWorldMap then recomputes fMyScreenPos from the character position.
		resetWorldMap();
	}

	/// <summary>
	/// Removes the previous offset from the root and wave tweens, then applies a new one derived
	/// from the character's y. Negative y maps to 0 and other values are negated.
	/// </summary>
	public void resetWorldMap()
	{
		//애니메이션 제어 중 해당 패널의 애니메이션 설정을 되돌리기
		if(null != formWorldMap && null != formSeaWave1 && null != formSeaWave2)
		{
			TweenPosition m_TweenPostionSeaWave1 = formSeaWave1.gameObject.GetComponent< TweenPosition >();
			TweenPosition m_TweenPostionSeaWave2 = formSeaWave2.gameObject.GetComponent< TweenPosition >();
			
			if(null != m_TweenPostionSeaWave1 && null != m_TweenPostionSeaWave2)
			{
				formWorldMap.localPosition -= new Vector3(0, v2WorldMapDist.y, 0);
				m_TweenPostionSeaWave1.from -= new Vector3(0, v2WorldMapDist.y, 0);
				m_TweenPostionSeaWave1.to -= new Vector3(0, v2WorldMapDist.y, 0);
				m_TweenPostionSeaWave2.from -= new Vector3(0, v2WorldMapDist.y, 0);
				m_TweenPostionSeaWave2.to -= new Vector3(0, v2WorldMapDist.y, 0);
				
				fMyScreenPos = _myChar.GetPosition().y;
				if(fMyScreenPos < 0)
				{
					fMyScreenPos = 0;
				}
				else
				{
					fMyScreenPos *= -1;
				}

				// Lower bound is -(2H*(cntWorldMap-1)) - H. With H = 960 and 3 maps, a character
				// at y 6000 is clamped from -6000 to -4800.
				if(((-1.0f * MyScreen.height * 2.0f) * (cntWorldMap - 1)) - (MyScreen.height) > fMyScreenPos)
				{
					fMyScreenPos = -1.0f * MyScreen.height * 2.0f * (cntWorldMap - 1) - MyScreen.height;
				}

				v2WorldMapDist = new Vector2(0, fMyScreenPos);
				formWorldMap.localPosition += new Vector3(0, v2WorldMapDist.y, 0);
				m_TweenPostionSeaWave1.from += new Vector3(0, v2WorldMapDist.y, 0);
				m_TweenPostionSeaWave1.to += new Vector3(0, v2WorldMapDist.y, 0);
				m_TweenPostionSeaWave2.from += new Vector3(0, v2WorldMapDist.y, 0);
				m_TweenPostionSeaWave2.to += new Vector3(0, v2WorldMapDist.y, 0);
			}
		}
		if(null != colWorldMapHider && colWorldMapHider.enabled == false)
		{
			colWorldMapHider.enabled = true;
		}
	}	
	
	public void smoothMoveWorldMap(Vector2 dist, bool isDown)
	{
		this.smoothMoveWorldMap(dist.x, dist.y, isDown);
	}
	
	/// <summary>
	/// While pressed, the drag moves the map directly. On release, the drag amount becomes an
	/// inertial impulse that UpdateSmoothMoveWorldMap plays out.
	/// </summary>
	public void smoothMoveWorldMap(float x, float y, bool isDown)
	{
		if(isDown == true)
		{
			//y축 방향 이동처리 구현
			Vector2 v2Dist = Vector2.zero;
			if(null != formWorldMap && null != formSeaWave1 && null != formSeaWave2)
			{
				v2Dist = v2WorldMapDist;
				v2WorldMapDist.y += y;
				// Clamped between 0 and -(2H*maxWorldMapId) - H. With H = 960 and maxWorldMapId 2,
				// that is -4800.
				v2WorldMapDist.y = Mathf.Min(0.0f, v2WorldMapDist.y);
				v2WorldMapDist.y = Mathf.Max(((-1.0f * MyScreen.height * 2.0f) * maxWorldMapId) - (MyScreen.height), v2WorldMapDist.y);

				// Applies only the change that survived clamping, so the root and waves stay
				// aligned at the ends.
				v2Dist = v2WorldMapDist- v2Dist;
				
				TweenPosition m_TweenPostionSeaWave1 = formSeaWave1.gameObject.GetComponent< TweenPosition >();
				TweenPosition m_TweenPostionSeaWave2 = formSeaWave2.gameObject.GetComponent< TweenPosition >();
				
								
				formWorldMap.localPosition += new Vector3(0, v2Dist.y, 0);
				m_TweenPostionSeaWave1.from += new Vector3(0, v2Dist.y, 0);
				m_TweenPostionSeaWave1.to += new Vector3(0, v2Dist.y, 0);
				m_TweenPostionSeaWave2.from += new Vector3(0, v2Dist.y, 0);
				m_TweenPostionSeaWave2.to += new Vector3(0, v2Dist.y, 0);
			}
			
		}
		else
		{
			// A zero drag adds nothing, which also keeps y / |y| from dividing by zero.
			if( y == 0 ) return;
			
			// Impulse is y times 15, capped at 500 in the drag's direction. A drag of 20 adds 300;
			// a drag of 50 would give 750, so it adds 500.
			fSmoothMoveDistY += fSmoothMoveFactorMax < Mathf.Abs(y * fSmoothMoveFactorDistance) ? y / Mathf.Abs(y) * fSmoothMoveFactorMax : y * fSmoothMoveFactorDistance;
			isSmoothMoveWorldMap = true;
		}
	}
	
	private void UpdateSmoothMoveWorldMap()
	{
		if( false == isSmoothMoveWorldMap ) return;
		if( 0 >= Mathf.Abs(fSmoothMoveDistY) ) return;
		// Moves a slice proportional to the remaining distance and frame time. With 300 left, dt
		// 0.016 and factor 5, that slice is 24. When less than 3 would remain, it takes the rest.
		float distY = fSmoothMoveDistY * Time.smoothDeltaTime * fSmoothMoveFactorAccelerate;
		if( 3 > Mathf.Abs(fSmoothMoveDistY - distY) ) distY = fSmoothMoveDistY;
		
		Vector2 v2Dist = Vector2.zero;
		if(null != formWorldMap && null != formSeaWave1 && null != formSeaWave2)
		{
			v2Dist = v2WorldMapDist;
			v2WorldMapDist.y += distY;

			v2WorldMapDist.y = Mathf.Min(0.0f, v2WorldMapDist.y);
			v2WorldMapDist.y = Mathf.Max(((-1.0f * MyScreen.height * 2.0f) * maxWorldMapId) - (MyScreen.height), v2WorldMapDist.y);

			// Only the clamped change is applied. The pending distance is still reduced by the
			// full slice, so inertia drains against an edge.
			v2Dist = v2WorldMapDist- v2Dist;
			
			TweenPosition m_TweenPostionSeaWave1 = formSeaWave1.gameObject.GetComponent< TweenPosition >();
			TweenPosition m_TweenPostionSeaWave2 = formSeaWave2.gameObject.GetComponent< TweenPosition >();
			
			formWorldMap.localPosition += new Vector3(0, v2Dist.y, 0);
			m_TweenPostionSeaWave1.from += new Vector3(0, v2Dist.y, 0);
			m_TweenPostionSeaWave1.to += new Vector3(0, v2Dist.y, 0);
			m_TweenPostionSeaWave2.from += new Vector3(0, v2Dist.y, 0);
			m_TweenPostionSeaWave2.to += new Vector3(0, v2Dist.y, 0);
		}
		
		fSmoothMoveDistY -= distY;
		// Leftovers under 0.5 are dropped and inertia stops.
		if( 0.5f > Mathf.Abs(fSmoothMoveDistY) )
		{
			fSmoothMoveDistY = 0;
			isSmoothMoveWorldMap = false;
		}
	}

	/// <summary>
	/// Reached by name from the cheat popup's OK. It takes the typed text, destroys the popup and
	/// releases it, then sends the text over the network. Without the popup it only logs.
	/// </summary>
	public void OnCheatKeyInput()
	{
		string inputString = null;
		if(null != ManageScript.instance && null != ManageScript.instance.TopPopUpObject && null != ManageScript.instance.TopPopUpObject.GetComponent< TopPopUpSimple >())
		{
			inputString = ManageScript.instance.TopPopUpObject.GetComponent< TopPopUpSimple >().popup_input_string;
			Destroy(ManageScript.instance.TopPopUpObject);
			ManageScript.instance.isDontDestroyTopPopUp = false;
			ManageScript.instance.TopPopUpObject = null;
		}
		else 
		{
			MyDebug.Log("OnCheatKeyInput() - Abnormal Condition.");
			return;
		}
		networkMain.Instance.net.SendMyCheatKey(inputString);
	}

	public void OnCheatKey()
	{
		// Works only while the map is at its unscrolled position, and only for account level 2 or
		// higher.
		if(v2WorldMapDist.y != 0) return;
		
		MyDebug.Log("OnCheatKey() - true");
		
		if((int)ManageScript.MyInformation.accountLevel < 2)
		{
			return;
		}
		
		if(ManageScene.m_Instance != null && ManageScene.m_Instance.m_ManageScript != null)
		{
			AllocMem allocMem = ManageScene.m_Instance.m_ManageScript.GetComponent< AllocMem >();
			// Toggles the AllocMem display on each valid tap.
			if(null != allocMem) allocMem.show = !allocMem.show;
		}
		
		// Opens the text input popup only when no top popup exists. Its OK calls OnCheatKeyInput
		// by name.
		if(null == ManageScript.instance.TopPopUpObject)
		{
			ManageScript.instance.isDontDestroyTopPopUp = true;
			ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
			TopPopUpSimple topPopup = ManageScript.instance.TopPopUpObject.AddComponent< TopPopUpSimple >();
			topPopup.setMainString("CheatKey");
			topPopup.setDescriptionString("CKCK Bang");
			topPopup.popupType = MakeTopPopUp.ePopUpType.popup_ok_input_cheatkey;
			topPopup.scriptToInvoke = this;
			topPopup.OKmethodToInvoke = "OnCheatKeyInput";
			topPopup.showTopPopUp();					
		}
		
		if(ManageScript.isSedrion)
		{
			ManageScript.MyInformation.DeleteSingleData();
		}
	}
	
	/// <summary>
	/// Creates a small, fully transparent tap area near the top left at z 45. InvokeUI calls
	/// OnCheatKey by name when it is tapped.
	/// </summary>
	public void MakeCheatKey()
	{
		Transform t = null;
		UISprite uiSprite = null;
		InvokeUI invoke = null;
		
		t = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
		t.name = "CheatKey";
		t.parent = ParentObject;
		t.localPosition = Vector3.zero;
		t.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		formCheatKey = t;

		uiSprite = t.gameObject.GetComponent<UISprite>();
		uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01" ) as GameObject).GetComponent<UIAtlas>();
		uiSprite.spriteName = "block_sample_3";
		uiSprite.alpha = 0;
		uiSprite.SetDimensions( (int)(0.030f * MyScreen.width), (int)(0.018f * MyScreen.height));
		uiSprite.type = UISprite.Type.Simple;
		uiSprite.depth = 10;
		uiSprite.pivot = UIWidget.Pivot.TopLeft;
		t.localPosition = new Vector3(0.137f * MyScreen.width - MyScreen.width / 2f, -0.184f * MyScreen.height + MyScreen.height / 2f, 45);
		uiSprite.enabled = false;
		uiSprite.enabled = true;
		
		invoke = t.gameObject.AddComponent< InvokeUI >();
		invoke.scriptWithMethodToInvoke = this;
		invoke.methodToInvoke = "OnCheatKey";
	}
	
	/// <summary>
	/// Build order matters. MakeWorldMap must create the panels, the creation table and _cloud
	/// before any WorldMapInvokeDelegate call uses them. The character is added only after the
	/// icons exist.
	/// </summary>
	public void Make()
	{
		GameObject g = new GameObject("WorldMap");
		g.transform.parent = ParentObject;
		UIAnchor anchor = g.AddComponent<UIAnchor>();
		anchor.runOnlyOnce = false;
		anchor.enabled = false;
		parentWorldMapObject = g.transform;
		parentWorldMapAnchorObject = anchor;
		
		MakeWorldMap();
		MakeCheatKey();
		
		designData.stDesignMainStage stMainStage = null;
		ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue( (short)(ManageScript.MyInformation.lastMyCharStage == 0 ? 1 : ManageScript.MyInformation.lastMyCharStage + 1), out stMainStage );
		// The map holding the stage after the character's last stage is built. Its neighbours are
		// built too, with emission switched off at once so only the current map's ambient plays.
		int worldMapIdx = ManageInformation.instance.getWorldMapIdx(System.Convert.ToInt16(ManageScript.MyInformation.lastMyCharStage + 1));
		
		WorldMapInvokeDelegate(worldMapIdx);
		if(worldMapIdx > 1)
		{
			WorldMapInvokeDelegate(worldMapIdx - 1);
			WorldMapExitDelegate(worldMapIdx - 1);
		}
		if(ManageScript.getDesignLastWorldMapID() > worldMapIdx)
		{
			WorldMapInvokeDelegate(worldMapIdx + 1);
			WorldMapExitDelegate(worldMapIdx + 1);
		}

		_myChar = formWorldMap.gameObject.AddComponent< WorldMapCharacter >();
		_myChar.InitCharacter();
		
		// Rebuilds the star total per puzzle group from the clear records. For example, a group
		// with stages cleared at 3 and 2 stars totals 5. Remove-then-Add overwrites the running
		// sum.
		ManageScript.MyInformation.m_dicStageGroupStar.Clear();
		
		for(short i = 1; i <= ManageScript.MyInformation.design.m_dicDesignMainStage.Count; ++i)
		{
			stMainStage = null;
			if(ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue(i, out stMainStage) == false) continue;
			
			short tempStar = 0;
			if(ManageScript.MyInformation.m_dicStageClear.ContainsKey(i) == true)
			{
				ManageScript.MyInformation.m_dicStageClear.TryGetValue(i, out tempStar);
			}
				
			if(stMainStage.m_dicDesignStage[(short)1].m_tPuzzleGroup > 0)
			{
				if(ManageScript.MyInformation.m_dicStageGroupStar.ContainsKey(stMainStage.m_dicDesignStage[(short)1].m_tPuzzleGroup) == true)
				{
					short tempSum = 0;
					ManageScript.MyInformation.m_dicStageGroupStar.TryGetValue(stMainStage.m_dicDesignStage[(short)1].m_tPuzzleGroup, out tempSum);
					ManageScript.MyInformation.m_dicStageGroupStar.Remove(stMainStage.m_dicDesignStage[(short)1].m_tPuzzleGroup);
					ManageScript.MyInformation.m_dicStageGroupStar.Add(stMainStage.m_dicDesignStage[(short)1].m_tPuzzleGroup, (short)(tempStar + tempSum));
				}
				else
				{
					ManageScript.MyInformation.m_dicStageGroupStar.Add(stMainStage.m_dicDesignStage[(short)1].m_tPuzzleGroup, tempStar);
				}
			}
		}
		
		resetWorldMap();
		
		Destroy(g);
		isInitialize = true;
		
		// 게임팝과 진입정책 체크 추가
		if(ManageScript.MyInformation.isPuzzleClear)
		{
			MyDebug.Log("MakeStage.Make - PuzzleClear");
			CurrentStageDirect();
		}
		else if(ManageScript.MyInformation.isNextSingleStage)
		{
			MyDebug.Log("MakeStage.Make - NextSingleStage");
			ManageScript.MyInformation.isNextSingleStage = false;
			NextStage();
		}
		else if(ManageScript.MyInformation.isCurrentSingleStage)
		{
			MyDebug.Log("MakeStage.Make - CurrentSingleStage");
			ManageScript.MyInformation.isCurrentSingleStage = false;
			CurrentStage();
		}
		else if(ManageScript.MyInformation.isReMultiMatch)
		{
			MyDebug.Log("MakeStage.Make - ReMultiMatch");
			ManageScript.MyInformation.isReMultiMatch = false;
		}
		else if(ManageScript.MyInformation.isCurrentTowerFloor)
		{
			MyDebug.Log("MakeStage.Make - CurrentSingleStage");
			ManageScript.MyInformation.isCurrentTowerFloor = false;
			CurrentStage();
		}
		else
		{
			MyDebug.Log("MakeStage.Make - None");
		}
		
		instance = this;
	}

	/// <summary>
	/// Reached by name from a popup. It starts the game only from the worldMap or home scenes.
	/// </summary>
	public void OnSingleContinue()
	{
		ManageScript.MyInformation.typeStage = eStageType.normal;
		if(Application.loadedLevelName == "worldMap" || Application.loadedLevelName == "home") ManageScript.GameStart();
	}
	
	/// <summary>
	/// Asks for confirmation before discarding. OK discards the saved single-play data. Cancel
	/// opens a second popup whose OK resumes and whose Cancel returns here.
	/// </summary>
	public void OnSingleNotContinue()
	{
		ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
		TopPopUpSimple topPopup = ManageScript.instance.TopPopUpObject.AddComponent< TopPopUpSimple >();
		topPopup.setMainString(6280);
		topPopup.setDescriptionString(9458);
		topPopup.setOkString(6139);
		topPopup.setCancelString(6140);
		topPopup.popupType = MakeTopPopUp.ePopUpType.popup_ok_cancel;
		topPopup.scriptToInvoke = this;
		topPopup.OKmethodToInvoke = "OnSingleNotContinueYes";
		topPopup.CancelmethodToInvoke = "OnSingleNotContinueNo";
		topPopup.showTopPopUp();
	}
	
	public void OnSingleNotContinueYes()
	{
		ManageScript.MyInformation.DeleteSingleData();
	}
	
	public void OnSingleNotContinueNo()
	{
		ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
		TopPopUpSimple topPopup = ManageScript.instance.TopPopUpObject.AddComponent< TopPopUpSimple >();
		topPopup.setMainString(9456);
		topPopup.setDescriptionString(9457);
		topPopup.setOkString(6139);
		topPopup.setCancelString(6140);
		topPopup.popupType = MakeTopPopUp.ePopUpType.popup_ok_cancel;
		topPopup.scriptToInvoke = this;
		topPopup.OKmethodToInvoke = "OnSingleContinue";
		topPopup.CancelmethodToInvoke = "OnSingleNotContinue";
		topPopup.showTopPopUp();
	}
	
	/// <summary>
	/// Opens the stage after prevStageinTabe. A gate there is found by sector, and a hidden stage
	/// there is skipped to the one after it. The icon's own input handler runs as if tapped.
	/// </summary>
	public void NextStage()
	{
		Transform t = null;
		designData.stDesignMainStage stageInfo = new designData.stDesignMainStage();
		if(ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue( (short)(ManageScript.MyInformation.prevStageinTabe + 1), out stageInfo) )
		{
			if(stageInfo.m_dicDesignStage[(short)1].m_byStageType == (byte)2)
			{
				dicGate.TryGetValue(stageInfo.m_dicDesignStage[(short)1].m_tSector, out t);
			}
			else if(stageInfo.m_dicDesignStage[(short)1].m_byStageType == (byte)1)
			{
				dicStage.TryGetValue((ManageScript.MyInformation.prevStageinTabe + 2), out t);
			}
			else
			{
				dicStage.TryGetValue((ManageScript.MyInformation.prevStageinTabe + 1), out t);
			}
		}
		
		if(null != t)
		{
			InvokeStage invoke = t.gameObject.GetComponent<InvokeStage>();
			if( invoke != null )
			{
				invoke.OnInput();
			}
		}
	}
	
	/// <summary>
	/// Opens the icon for prevStageinTabe itself, as if it were tapped. Nothing happens when that
	/// id has no icon.
	/// </summary>
	private void CurrentStage()
	{
		MyDebug.Log("CurrentStage() - " + ManageScript.MyInformation.prevStageinTabe);

		Transform t = null;
		designData.stDesignMainStage stageInfo = new designData.stDesignMainStage();
		if(ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue( ManageScript.MyInformation.prevStageinTabe, out stageInfo) )
		{
			dicStage.TryGetValue(ManageScript.MyInformation.prevStageinTabe, out t);
		}
		
		if(null != t)
		{
			InvokeStage invoke = t.gameObject.GetComponent<InvokeStage>();
			if( invoke != null )
			{
				invoke.OnInput();
			}
		}
	}

	/// <summary>
	/// Same lookup as CurrentStage but calls OnStageDirect instead of the tap handler.
	/// </summary>
	private void CurrentStageDirect()
	{
		MyDebug.Log("CurrentStageDirect() - " + ManageScript.MyInformation.prevStageinTabe);

		Transform t = null;
		designData.stDesignMainStage stageInfo = new designData.stDesignMainStage();
		if(ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue( ManageScript.MyInformation.prevStageinTabe, out stageInfo) )
		{
			dicStage.TryGetValue(ManageScript.MyInformation.prevStageinTabe, out t);
		}
		
		if(null != t)
		{
			InvokeStage invoke = t.gameObject.GetComponent<InvokeStage>();
			if( invoke != null )
			{
				invoke.OnStageDirect();
			}
		}
	}
	
	public void OnFriend()
	{
	}
	
	/// <summary>
	/// Opens the shop popup on its AP tab.
	/// </summary>
	private void OnOKBuyTicket()
	{
		GameObject popupObject = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
		
		PopupShop popupComponent = popupObject.AddComponent<PopupShop>();
		popupComponent.InitPopup(PopupShop.eShopType.shop_ap);
	}
	
	private void OnOKRequireKey()
	{
	}
	
	private void OnOKHiddenOpen()
	{
	}
	
	private void OnOKGateOpen()
	{
	}
	
	private void OnOk()
	{
		MyDebug.Log("OnOK");
	}
	
	/// <summary>
	/// Only item ids 101 to 104 are handled. The item is copied into sellScroll so the OK callback
	/// OnSellScroll, reached by name, sells the same item. Item 101 uses text 6855 and the others
	/// 6854. The item name and gold amount are formatted into that text.
	/// </summary>
	private void OnSellScrollPrev()
	{
		if(ManageScript.MyInformation.sellScrollPrev.itemId < 101 || ManageScript.MyInformation.sellScrollPrev.itemId > 104) return;
		
		ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
		TopPopUpSimple topPopup = ManageScript.instance.TopPopUpObject.AddComponent< TopPopUpSimple >();
		topPopup.setMainString(6280);
		topPopup.setOkString(6139);
		topPopup.setCancelString(6140);
		topPopup.popupType = MakeTopPopUp.ePopUpType.popup_ok_cancel;
		topPopup.scriptToInvoke = ManageScene.m_Instance.m_MakeStage;
		topPopup.OKmethodToInvoke = "OnSellScroll";
		
		ManageScript.MyInformation.sellScroll = ManageScript.MyInformation.sellScrollPrev;

		string sTemp = string.Empty;
		int sellGold = 0;
		if(ManageScript.MyInformation.sellScrollPrev.itemId == 101)
		{
			sTemp = ManageScript.MyInformation.design.m_dicDesignLanguage[6855].getString();
			sellGold = 2800;
			topPopup.setDescriptionString(6855);
		}
		else
		{
			sTemp = ManageScript.MyInformation.design.m_dicDesignLanguage[6854].getString();
			if(ManageScript.MyInformation.sellScrollPrev.itemId == 102) sellGold = 7;
			else if(ManageScript.MyInformation.sellScrollPrev.itemId == 103) sellGold = 25;
			else if(ManageScript.MyInformation.sellScrollPrev.itemId == 104) sellGold = 40;
			topPopup.setDescriptionString(6854);
		}
		topPopup.setDescriptionString(string.Format(sTemp, ManageScript.getItemString(ManageScript.MyInformation.sellScrollPrev.itemId), sellGold));
		topPopup.showTopPopUp();
	}
	
	private void OnSellScroll()
	{
		// Repeats the id range check before sending the stored item's index to the server.
		if(ManageScript.MyInformation.sellScroll.itemId < 101 || ManageScript.MyInformation.sellScroll.itemId > 104) return;
		
		networkMain.Instance.net.SendSellScroll(ManageScript.MyInformation.sellScroll.idx);
	}
}
