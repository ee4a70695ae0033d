/*
 * Runs item, skill and round-end actions for the match screen and builds the item-buy popup. Both
 * vision routines scan the puzzle grid for cells whose resultState is Crash while their current
 * state is neither Crash nor Paint. The developer routine crashes and reveals every such cell. The
 * work routine picks one at random, then reports the item use and decrements itemSlot3.
 * AddMainFrame builds the popup hierarchy once into BuyPopUp, caching itemSprite and
 * itemDescriptionLabel. Each later call only refreshes those two for selectedItemType, and
 * itemBuyPopUp adds buttons to the returned root.
 */
using UnityEngine;
using LitJson;


using System;
using System.Linq;
using System.IO.Compression;
using UnityEngine.CrashLog;


public partial class MakeGame : MonoBehaviour
{
	/// <summary>
	/// Reveals all eligible cells in one pass, with no item use sent and no slot count changed. It
	/// does nothing unless design item 12 exists; 12 is the same id that AddMainFrame maps to the
	/// "vision_icon" sprite.
	/// </summary>
	void OnVisionDeveloper()
	{
		designData.stDesignItem tempDesignItem;
		if( !ManageScript.MyInformation.design.m_dicDesignItem.TryGetValue((short)12,out tempDesignItem) )
		{
			return;
		}


		// The loops below use inclusive bounds, so the grid is indexed from 0 to sizeX and from 0
		// to sizeY.
		MakePuzzle.stPuzzle[,] mapArray	= ManageScene.m_Instance.m_MakePuzzle.getPuzzleArray();
		int sizeX								= ManageScene.m_Instance.m_MakePuzzle.GetPuzzleSizeX();
		int sizeY								= ManageScene.m_Instance.m_MakePuzzle.GetPuzzleSizeY();
		

		bool isSetTrue				= true;
		for (int m = 0; m <= sizeX ; m++)
		{
			for (int n = 0; n <= sizeY; n++)
			{
				// A cell counts when its resultState is Crash and its state is neither Crash nor
				// Paint. For example, a cell with resultState Crash and state Paint is skipped.
				if( mapArray[m,n].invokePuzzle.resultState  == ePuzzleState.Crash
					&& (mapArray[m,n].invokePuzzle.state != ePuzzleState.Crash && mapArray[m,n].invokePuzzle.state != ePuzzleState.Paint))
				{
					isSetTrue					= false;
				}
			}
		}
		
		// With no eligible cell, the method logs and returns before the hint sound, so the sound
		// plays only when something will be revealed.
		if(isSetTrue == true)
		{
			MyDebug.Log("Vision block is empty");
			return;
		}
		
		ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___use_hint_01);
		
		int row			= 0;
		int col			= 0;
		for (int m = 0; m <= sizeX ; m++)
		{
			for (int n = 0; n <= sizeY; n++)
			{
				row			= m;
				col			= n;

				if(mapArray[row,col].invokePuzzle.resultState  == ePuzzleState.Crash
					&& (mapArray[row,col].invokePuzzle.state != ePuzzleState.Crash && mapArray[row,col].invokePuzzle.state != ePuzzleState.Paint))
				{
					// While AddCrash and OnVision run, the script's inputType reads Crash. The
					// saved value is put back afterwards, so the player's input mode is unchanged
					// after the reveal.
					eGameInputType key										= mapArray[row,col].invokePuzzle.scriptMakeGame.inputType;
					mapArray[row,col].invokePuzzle.scriptMakeGame.inputType	= eGameInputType.Crash;
					// isRuleModify only swaps the order of OnVision and AddCrash. Both branches
					// call both, passing the same cell as both AddCrash arguments.
					if(ManageScript.isRuleModify)
					{
						mapArray[row,col].invokePuzzle.OnVision();
						ManageScene.m_Instance.m_MakePuzzle.AddCrash(mapArray[row,col].invokePuzzle,mapArray[row,col].invokePuzzle, true);
					}
					else
					{
						ManageScene.m_Instance.m_MakePuzzle.AddCrash(mapArray[row,col].invokePuzzle,mapArray[row,col].invokePuzzle, true);
						mapArray[row,col].invokePuzzle.OnVision();
					}
					
					mapArray[row,col].invokePuzzle.scriptMakeGame.inputType	= key;
					// OnPuzzle runs once per revealed cell, inside the loop.
					MakePuzzle.instance.OnPuzzle();
				}				
			}
		}
	}
	
	/// <summary>
	/// Reveals one random eligible cell, then spends one item from itemSlot3. It uses the same
	/// design-item guard and empty-grid check as OnVisionDeveloper.
	/// </summary>
	void OnVisionWork()
	{
		designData.stDesignItem tempDesignItem;
		if( !ManageScript.MyInformation.design.m_dicDesignItem.TryGetValue((short)12,out tempDesignItem) )
		{
			return;
		}

		
		
		MakePuzzle.stPuzzle[,] mapArray	= ManageScene.m_Instance.m_MakePuzzle.getPuzzleArray();
		int sizeX								= ManageScene.m_Instance.m_MakePuzzle.GetPuzzleSizeX();
		int sizeY								= ManageScene.m_Instance.m_MakePuzzle.GetPuzzleSizeY();
		

		bool isSetTrue				= true;
		for (int m = 0; m <= sizeX ; m++)
		{
			for (int n = 0; n <= sizeY; n++)
			{
				if( mapArray[m,n].invokePuzzle.resultState  == ePuzzleState.Crash
					&& (mapArray[m,n].invokePuzzle.state != ePuzzleState.Crash && mapArray[m,n].invokePuzzle.state != ePuzzleState.Paint))
				{
					isSetTrue					= false;
				}
			}
		}
		
		if(isSetTrue == true)
		{
			MyDebug.Log("Vision block is empty");
			return;
		}
		
		ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___use_hint_01);
		
		int row			= 0;
		int col			= 0;
		// Rejection sampling: Next(0, size + 1) yields 0..size, matching the inclusive scan, and
		// the scan above proved at least one eligible cell exists. For example, with sizeX = sizeY
		// = 3 there are 16 cells; if 4 are eligible, the loop takes about 4 draws on average.
		while(isSetTrue == false)
		{
			row			= ManageScript.MersenneTwister.Next( 0, sizeX  + 1);
			col			= ManageScript.MersenneTwister.Next( 0, sizeY + 1);


			if(mapArray[row,col].invokePuzzle.resultState  == ePuzzleState.Crash
				&& (mapArray[row,col].invokePuzzle.state != ePuzzleState.Crash && mapArray[row,col].invokePuzzle.state != ePuzzleState.Paint))
			{
				// The flag is reused as the loop exit once a drawn cell passes the same test as
				// the scan.
				isSetTrue	= true;
			}
		}
		
		// The input type is swapped to Crash and restored around the reveal, as in
		// OnVisionDeveloper.
		eGameInputType key											= mapArray[row,col].invokePuzzle.scriptMakeGame.inputType;
		mapArray[row,col].invokePuzzle.scriptMakeGame.inputType		= eGameInputType.Crash;
		if(ManageScript.isRuleModify)
		{			
			mapArray[row,col].invokePuzzle.OnVision();
			ManageScene.m_Instance.m_MakePuzzle.AddCrash(mapArray[row,col].invokePuzzle,mapArray[row,col].invokePuzzle, true);
		}
		else
		{
			ManageScene.m_Instance.m_MakePuzzle.AddCrash(mapArray[row,col].invokePuzzle,mapArray[row,col].invokePuzzle, true);
			mapArray[row,col].invokePuzzle.OnVision();		
		}
		
		mapArray[row,col].invokePuzzle.scriptMakeGame.inputType		= key;
		
		// SendUseItem runs before the decrement, so both checks read the same count and the server
		// is sent that count. When itemSlot3 is 0, the reveal still happens, but nothing is sent
		// or decremented.
		if(ManageScript.MyInformation.itemSlot3 > 0) networkMain.Instance.net.SendUseItem(12, 1, ManageScript.MyInformation.itemSlot3);
		if(ManageScript.MyInformation.itemSlot3 > 0) ManageScript.MyInformation.itemSlot3--;
		// 아이템 줄이고 리플래쉬
		if(ManageScene.m_Instance != null)
			ManageScene.m_Instance.m_MakeGame.refreshItemCount();		

		// OnPuzzle runs after the item count is refreshed.
		MakePuzzle.instance.OnPuzzle();
	}

	// pvp
	public void RoundWinLose(bool isWin)
	{
		// The static reference is cleared after destroying the object, so later null checks on
		// objIgnore see it gone.
		if(ManageSFXBattle.objIgnore != null)
		{
			Destroy(ManageSFXBattle.objIgnore);
			ManageSFXBattle.objIgnore = null;
		}

		// Setting isCrashEnd marks the puzzle's crash phase as over before the round-result effect
		// starts.
		if(MakePuzzle.instance != null) MakePuzzle.instance.isCrashEnd = true;
		
		ManageSFXOnce sfx = null;
		
		// Only the effect type differs between a win and a loss; the scene change below is shared.
		if(isWin) sfx = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_round_win);
		else sfx = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_round_lose);

		string sceneName = "game";
		object [] pa = {sceneName};
		// ChangeScene is subscribed rather than called. The switch happens only when the effect
		// invokes sfxPvpRoundWinLose, and MethodParameter carries the scene name "game".
		sfx.sfxPvpRoundWinLose += ManageScript.ChangeScene;
		sfx.MethodParameter = pa;
	}

	// skill effect
	public void SkillShieldEffect(bool isEnemy)
	{
		// The enemy and own shield use different prefabs loaded from the same bundle path.
		GameObject go = null;
		if(isEnemy) go = AssetBundleManager.Instance.GetAssetBundle("fx/prefab/complete/", "prefab_skill_shield_enemy") as GameObject;
		else go = AssetBundleManager.Instance.GetAssetBundle("fx/prefab/complete/", "prefab_skill_shield") as GameObject;

		// The instance is created at the origin, and the reference is then moved to its
		// "Shield_Effect" child. AnimationSequence is attached to that child, not the root.
		GameObject skilleffect = Instantiate(go, Vector3.zero, Quaternion.identity) as GameObject;
		skilleffect = skilleffect.transform.FindChild("Shield_Effect").gameObject;

		// 스킬 이펙트 개인 애니메이션
		AnimationSequence animationSq = skilleffect.AddComponent<AnimationSequence>();
		animationSq._isParentDestroy = true;		// 애니메이션 종료시 자식의 부모까지 파괴
		animationSq.PlaySequence("ani_skill_shield");		// 스킬 이펙트 애니메이션 플레이
	}

	/// <summary>
	/// Finds the target character by scene object name, adds the poison prefab as its child, and
	/// hands the character's UISprite and 1 to a RanderQChangerDrawCall on the effect. Find returns
	/// null when no object has that name.
	/// </summary>
	public void SkillPoisonEffect(bool isEnemy)
	{
		GameObject target = isEnemy ? GameObject.Find("Other Character") :  GameObject.Find("My Character");
		GameObject effect = AssetBundleManager.Instance.GetAssetBundle("fx/prefab/complete/", "prefab_skill_poison") as GameObject;

		UISprite uiSprite = target.GetComponent<UISprite>();
		GameObject renderEffect = NGUITools.AddChild(target,effect);
		RanderQChangerDrawCall renderQ = renderEffect.AddComponent<RanderQChangerDrawCall>();
		renderQ.SetRanderQChanger(uiSprite,1);
	}

	/// <summary>
	/// Follows the same steps as SkillPoisonEffect, using the dot-heal prefab.
	/// </summary>
	public void SkillDotHealEffect(bool isEnemy)
	{
		GameObject target = isEnemy ? GameObject.Find("Other Character") :  GameObject.Find("My Character");
		GameObject effect = AssetBundleManager.Instance.GetAssetBundle("fx/prefab/complete/", "prefab_skill_dotHeal") as GameObject;
		
		UISprite uiSprite = target.GetComponent<UISprite>();
		GameObject renderEffect = NGUITools.AddChild(target,effect);
		RanderQChangerDrawCall renderQ = renderEffect.AddComponent<RanderQChangerDrawCall>();
		renderQ.SetRanderQChanger(uiSprite,1);
	}

	/// <summary>
	/// Follows the same steps as SkillPoisonEffect, then also plays "ani_skill_critical" on the
	/// added effect. Unlike the shield, _isParentDestroy is left unset here.
	/// </summary>
	public void SkillCriticalEffect(bool isEnemy)
	{
		GameObject target = isEnemy ? GameObject.Find("Other Character") :  GameObject.Find("My Character");
		GameObject effect = AssetBundleManager.Instance.GetAssetBundle("fx/prefab/complete/", "prefab_skill_critical") as GameObject;
		
		UISprite uiSprite = target.GetComponent<UISprite>();
		GameObject renderEffect = NGUITools.AddChild(target,effect);
		RanderQChangerDrawCall renderQ = renderEffect.AddComponent<RanderQChangerDrawCall>();
		renderQ.SetRanderQChanger(uiSprite,1);
		
		AnimationSequence animation = renderEffect.AddComponent<AnimationSequence>();
		animation.PlaySequence("ani_skill_critical");
	}

	/// <summary>
	/// Follows the same steps as SkillPoisonEffect, using the counter prefab, with no animation.
	/// </summary>
	public void SkillCounterEffect(bool isEnemy)
	{
		GameObject target = isEnemy ? GameObject.Find("Other Character") :  GameObject.Find("My Character");
		GameObject effect = AssetBundleManager.Instance.GetAssetBundle("fx/prefab/complete/", "prefab_skill_counter") as GameObject;
		
		UISprite uiSprite = target.GetComponent<UISprite>();
		GameObject renderEffect = NGUITools.AddChild(target,effect);
		RanderQChangerDrawCall renderQ = renderEffect.AddComponent<RanderQChangerDrawCall>();
		renderQ.SetRanderQChanger(uiSprite,1);
	}

	/// <summary>
	/// Opens the buy popup for selectedItemType. An existing popup is activated before AddMainFrame
	/// rebuilds or refreshes it. A null result, when the item or its description text is missing
	/// from the design data, stops the method before the shop and quit buttons are added.
	/// </summary>
	void itemBuyPopUp()
	{		

		Transform obj = null;

		if(BuyPopUp != null)
		{
			BuyPopUp.gameObject.SetActive(true);
		}

		obj			= AddMainFrame();

		if(obj == null)
		{
			return;
		}



		AddQuickShop(obj);

		AddQuitButton(obj);

		// After the buttons, resources are shown, and the arrow and trail curve are hidden while
		// the popup is up.
		if( ManageScene.m_Instance.m_MakeGame != null)
		{
			ManageScene.m_Instance.m_MakeGame.appearResource();
		}

		ManageScene.m_Instance.m_MakeGame.showArrow(false);

		ManageScene.m_Instance.m_MakeGame.showTrailCurve(false);
	}



	/// <summary>
	/// Builds the popup tree only while BuyPopUp is null; later calls go straight to the refresh
	/// step near the end. It returns the BuyPopUp root, or null when a design lookup fails.
	/// </summary>
	Transform AddMainFrame()
	{
		Transform obj					= null;
		Transform label					= null;
		UISprite popUpMain				= null;
		UIAnchor popUpAnchor			= null;
		UIStretch popUpStretch			= null;
		UIPanel popUpPanel				= null;
		UILabel uiLabel					= null;
		
		TweenColor tweenColor			= null;
		TweenAlpha tweenAlpha			= null;
		
		
		if(BuyPopUp == null)
		{
			// BuyPopUp is set to the root here. Later obj reassignments then build children, and
			// their parent is set to BuyPopUp rather than to obj.
			obj					= (Transform)Instantiate(PrefabNGUIObject,new Vector3(0f,0f,-0.05f),Quaternion.identity);
			obj.name			= "BuyPopUpMain";
			obj.parent			= ParentObject;
			BuyPopUp			= obj;
			
			popUpPanel			= obj.gameObject.AddComponent<UIPanel>();
			popUpPanel.depth	= 6;
			popUpPanel.SetAnchor(obj.gameObject);
			
			// 팝업창 배경
			popUpMain			= obj.gameObject.GetComponent<UISprite>();
			popUpMain.atlas		= ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			popUpMain.spriteName= "pop_main_1";
			popUpMain.type		= UISprite.Type.Simple;
			popUpMain.depth		= 15;
			popUpMain.pivot		= UIWidget.Pivot.TopLeft;
			
			popUpAnchor			= obj.gameObject.GetComponent<UIAnchor>();
			// In debug builds the anchor and stretch keep recomputing; otherwise they run once.
			// The same toggle is repeated for each widget below.
			if(ManageScript.isDebug == true) popUpAnchor.runOnlyOnce		= false;
			else popUpAnchor.runOnlyOnce			= true;
			
			popUpAnchor.side	= UIAnchor.Side.TopLeft;
			// Offsets and sizes are fractions of the anchor reference. The root sits 0.119 from
			// the left and 0.092 down, and spans 0.761 by 0.591.
			popUpAnchor.relativeOffset		= new Vector2(0.119f,-0.092f);
			
			
			
			popUpStretch		= obj.gameObject.GetComponent<UIStretch>();
			if(ManageScript.isDebug == true) popUpStretch.runOnlyOnce		= false;
			else popUpStretch.runOnlyOnce		= true;
			popUpStretch.style	= UIStretch.Style.Both;
			popUpStretch.relativeSize		= new Vector2(0.761f,0.591f);
			
			
			
			
			// 배경 까맣게 덮어서 Tap하면 게임놔두고 Buy창으로 가는거 방지
			Transform blackScreen	= (Transform)Instantiate(PrefabNGUIObject,Vector3.zero,Quaternion.identity);
			blackScreen.name		= string.Format("Back");
			blackScreen.parent		= obj;
			blackScreen.localPosition	= new Vector3(0f,0f,-2f);

			NGUITools.AddWidgetCollider(blackScreen.gameObject);
			
			popUpMain			= blackScreen.gameObject.GetComponent<UISprite>();
			popUpMain.atlas		= ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			popUpMain.spriteName= "game_box_4";
			popUpMain.depth		= 7;
			popUpMain.type		= UISprite.Type.Simple;
			popUpMain.pivot		= UIWidget.Pivot.TopLeft;
			
			
			// The TweenColor is removed and a TweenAlpha with equal from and to values is added.
			// The backdrop therefore stays black at alpha 0.7 instead of animating.
			tweenColor			= blackScreen.gameObject.GetComponent<TweenColor>();
			if(tweenColor != null) Destroy(tweenColor);
			
			popUpMain.color		= Color.black;
			tweenAlpha			= blackScreen.gameObject.AddComponent<TweenAlpha>();
			tweenAlpha.to		= tweenAlpha.from = 0.7f;

			
			popUpAnchor			= blackScreen.gameObject.GetComponent<UIAnchor>();
			if(ManageScript.isDebug == true) popUpAnchor.runOnlyOnce		= false;
			else popUpAnchor.runOnlyOnce		= true;
			
			popUpAnchor.side	= UIAnchor.Side.TopLeft;
			// An offset of -0.1 and 0.1 with a stretch of 1.2 extends the backdrop 0.1 beyond each
			// edge of its reference, so the collider covers the whole area behind the popup.
			popUpAnchor.relativeOffset		= new Vector2(-0.1f,0.1f);

			
			popUpStretch		= blackScreen.gameObject.GetComponent<UIStretch>();
			if(ManageScript.isDebug == true) popUpStretch.runOnlyOnce		= false;
			else popUpStretch.runOnlyOnce		= true;
			popUpStretch.style	= UIStretch.Style.Both;
			popUpStretch.relativeSize		= new Vector2(1.2f,1.2f);

			
			// 팝업 제목 텍스트 표기
			label				= (Transform)Instantiate(PrefabNGUILabel,Vector3.zero,Quaternion.identity);
			label.name			= string.Format("PopUpMainLabel");
			label.parent		= obj;
			
			uiLabel				= label.GetComponent<UILabel>();
			uiLabel.depth		= 16;
			uiLabel.fontSize	= 30;
			// The title text comes from the label table entry 6367, not a literal string.
			ManageScript.setLabelfromTable(6367,uiLabel);
			uiLabel.pivot		= UIWidget.Pivot.Top;

			popUpAnchor			= label.gameObject.GetComponent<UIAnchor>();
			if(ManageScript.isDebug == true) popUpAnchor.runOnlyOnce		= false;
			else popUpAnchor.runOnlyOnce		= true;
			
			popUpAnchor.side	= UIAnchor.Side.TopLeft;
			popUpAnchor.relativeOffset		= new Vector2(0.5f,-0.12f);
			
			popUpStretch		= label.gameObject.GetComponent<UIStretch>();
			if(ManageScript.isDebug == true) popUpStretch.runOnlyOnce		= false;
			else popUpStretch.runOnlyOnce		= true;
			popUpStretch.style	= UIStretch.Style.Both;
			popUpStretch.relativeSize		= new Vector2(1f,0.2f);
			

			
			// The item background is a sibling of the main frame under BuyPopUp, drawn at sprite
			// depth 16.
			obj					= (Transform)Instantiate(PrefabNGUIObject,new Vector3(0f,0f,-0.05f),Quaternion.identity);
			obj.name			= "itemBackGround";
			obj.parent			= BuyPopUp;
			
			popUpMain			= obj.gameObject.GetComponent<UISprite>();
			popUpMain.atlas		= ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			popUpMain.spriteName= "pop_bg_01";
			popUpMain.type		= UISprite.Type.Simple;
			popUpMain.depth		= 16;
			popUpMain.pivot		= UIWidget.Pivot.TopLeft;
			
			popUpAnchor			= obj.gameObject.GetComponent<UIAnchor>();
			if(ManageScript.isDebug == true) popUpAnchor.runOnlyOnce		= false;
			else popUpAnchor.runOnlyOnce		= true;
			
			popUpAnchor.side	= UIAnchor.Side.TopLeft;
			popUpAnchor.relativeOffset		= new Vector2(0.195f,-0.226f);
			
			popUpStretch		= obj.gameObject.GetComponent<UIStretch>();
			if(ManageScript.isDebug == true) popUpStretch.runOnlyOnce		= false;
			else popUpStretch.runOnlyOnce		= true;
			popUpStretch.style	= UIStretch.Style.Both;
			popUpStretch.relativeSize		= new Vector2(0.611f,0.254f);

			
			obj					= (Transform)Instantiate(PrefabNGUIObject,new Vector3(0f,0f,-0.05f),Quaternion.identity);
			obj.name			= "item Image";
			obj.parent			= BuyPopUp;
			
			// itemSprite is cached so later calls can change only its spriteName. Its stretch is
			// removed and its size fixed at 273 by 273, so it does not scale with the screen.
			itemSprite			= (UISprite)obj.gameObject.GetComponent<UISprite>();
			itemSprite.atlas	= ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			itemSprite.type		= UISprite.Type.Simple;
			itemSprite.depth	= 17;
			itemSprite.pivot	= UIWidget.Pivot.Center;
			
			popUpAnchor			= obj.gameObject.GetComponent<UIAnchor>();
			if(ManageScript.isDebug == true) popUpAnchor.runOnlyOnce		= false;
			else popUpAnchor.runOnlyOnce		= true;
			
			popUpAnchor.side	= UIAnchor.Side.TopLeft;
			popUpAnchor.relativeOffset		= new Vector2(0.5f,-0.355f);
			itemSprite.SetDimensions(273,273);
			
			// anchir, strech처리
			popUpStretch		= obj.gameObject.GetComponent<UIStretch>();
			if(popUpStretch != null) Destroy(popUpStretch);
			
			
			
			
			label				= (Transform)Instantiate(PrefabNGUILabel,Vector3.zero,Quaternion.identity);
			label.name			= string.Format("itemDescription");
			// The description label is parented to the item image object, which obj refers to at
			// this point.
			label.parent		= obj;
			
			uiLabel				= label.GetComponent<UILabel>();
			uiLabel.depth		= 16;
			uiLabel.pivot		= UIWidget.Pivot.Center;
			// The description label is cached for the refresh step, just like itemSprite.
			itemDescriptionLabel= uiLabel;
			
			popUpAnchor			= label.gameObject.GetComponent<UIAnchor>();
			if(ManageScript.isDebug == true) popUpAnchor.runOnlyOnce		= false;
			else popUpAnchor.runOnlyOnce		= true;
			
			popUpAnchor.side	= UIAnchor.Side.TopLeft;
			popUpAnchor.relativeOffset		= new Vector2(0.5f,-0.58f);
			
			popUpStretch		= label.gameObject.GetComponent<UIStretch>();
			if(ManageScript.isDebug == true) popUpStretch.runOnlyOnce		= false;
			else popUpStretch.runOnlyOnce		= true;
			popUpStretch.style	= UIStretch.Style.Both;
			popUpStretch.relativeSize		= new Vector2(1f,0.3f);
		}
		if(itemSprite != null)
		{
			string spriteName	= string.Empty;
			// Five item ids each map to an icon name; any other id keeps the initial value.
			if(selectedItemType == 13)
			{
				spriteName		= "bomb_1";
			}
			else if(selectedItemType == 11)
			{
				spriteName		= "potion_1_icon";
			}
			else if(selectedItemType == 12)
			{
				spriteName		= "vision_icon";
			}
			else if(selectedItemType == 21)
			{
				spriteName		= "line_break_icon";
			}
			else if(selectedItemType == 22)
			{
				spriteName		= "boost_icon";
			}
			
			
			itemSprite.spriteName	= spriteName;
		}
		if(itemDescriptionLabel != null)
		{
			designData.stDesignItem tempDesignItem;
			// The description needs two lookups: the item entry gives m_nDescriptionLanguageId2,
			// and a language entry with that id must also exist. Either miss returns null, but the
			// icon set above has already changed.
			if( !ManageScript.MyInformation.design.m_dicDesignItem.TryGetValue((short)selectedItemType,out tempDesignItem) )
			{
				return null;
			}
			
			designData.stDesignLanguage tempDesignLanguage;
			if( !ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(tempDesignItem.m_nDescriptionLanguageId2,out tempDesignLanguage) )
			{
				return null;
			}
			
			// The language entry is fetched only to check that it exists; setLabelfromTable
			// receives the id itself.
			ManageScript.setLabelfromTable(tempDesignItem.m_nDescriptionLanguageId2,itemDescriptionLabel);
		}
		// The root is returned on both the build and refresh paths, so itemBuyPopUp can attach its
		// buttons to it.
		return BuyPopUp;
	}
}
