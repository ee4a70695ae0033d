/*
 * Handles the battle screen's buttons and popup callbacks for the partial MakeGame behaviour:
 * switching between crash and paint input, pausing, buying items, retrying or giving up tower and
 * single stages, and ending a tower stage. Most button handlers first undo a pending bomb
 * selection. They clear the bomb state in the scene's input manager, add one back to itemSlot1,
 * cancel the bomb-select effect and redraw the item counter. Popups built on
 * ManageScript.instance.TopPopUpObject call back into the scene's MakeGame by method-name strings,
 * so those strings have to stay equal to the method names here. End results are not sent at once:
 * an object array is attached to a ManageSFXOnce reward effect whose callback is the network send
 * method.
 */
using UnityEngine;
using System;
using static designData;

// 전투부분
// 전투 시행 관리 부분.
public partial class MakeGame : MonoBehaviour {

	//# 십자선 
	public void OnCrash()
	{
		// Switches taps to crash mode. A pending bomb selection is undone first: the bomb state is
		// cleared, one item is added back to itemSlot1, the bomb-select effect is cancelled and
		// the item count is redrawn.
		if(ManageScene.m_Instance.m_ManageInputPuzzle.GetBombState()){
			ManageScene.m_Instance.m_ManageInputPuzzle.SetBombState(false);
			ManageScript.MyInformation.itemSlot1++;

			if(null!= sfxItemBombSelect )
				sfxItemBombSelect.SetCancel();

			if(null != ManageScene.m_Instance)
				ManageScene.m_Instance.m_MakeGame.refreshItemCount();
		}
		ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01);
		inputType = eGameInputType.Crash;
		// The crash button is tinted white and the paint button colorDisable. Setting a
		// TweenColor's from and to to the same colour and enabling it makes it hold that one
		// colour.
		nguiColorCrash.from = nguiColorCrash.to = Color.white;
		nguiColorPaint.from = nguiColorPaint.to = MakePuzzle.colorDisable;
		nguiColorCrash.enabled = true;
		nguiColorPaint.enabled = true;
		// Row hints take colorNumBackCrashX and column hints colorNumBackCrashY. A hint whose
		// tween currently starts at colorCrossHair2 is skipped, so the cross-hair highlight stays
		// in place. Hints without a TweenColor are ignored.
		foreach ( Transform x in MakePuzzle.instance.arrFormHintX )
		{
			TweenColor tween = x.GetComponent<TweenColor>();
			if(null == tween)
				continue;
			if(tween.from == MakePuzzle.colorCrossHair2)
				continue;
			tween.from = tween.to = MakePuzzle.colorNumBackCrashX;
			tween.enabled = true;
		}
		foreach ( Transform y in MakePuzzle.instance.arrFormHintY )
		{
			TweenColor tween = y.GetComponent<TweenColor>();
			if(null == tween)
				continue;
			if(tween.from == MakePuzzle.colorCrossHair2)
				continue;
			tween.from = tween.to = MakePuzzle.colorNumBackCrashY;
			tween.enabled = true;
		}
	}
	//# 색칠하기
	public void OnPaint()
	{
		// Mirrors OnCrash with the roles swapped: a pending bomb is refunded, paint becomes the
		// input type and the paint button is tinted white.
		if(ManageScene.m_Instance.m_ManageInputPuzzle.GetBombState()){
			ManageScene.m_Instance.m_ManageInputPuzzle.SetBombState(false);
			ManageScript.MyInformation.itemSlot1++;
			if(null!= sfxItemBombSelect )
				sfxItemBombSelect.SetCancel();

			if(null != ManageScene.m_Instance)
				ManageScene.m_Instance.m_MakeGame.refreshItemCount();
		}
		ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01);
		inputType = eGameInputType.Paint;
		nguiColorPaint.from = nguiColorPaint.to = Color.white;
		nguiColorCrash.from = nguiColorCrash.to = MakePuzzle.colorDisable;
		nguiColorPaint.enabled = true;
		nguiColorCrash.enabled = true;
		// In paint mode the row and column hints share the single colour colorNumBackPaint. Hints
		// highlighted with colorCrossHair2 are again left untouched.
		foreach ( Transform x in MakePuzzle.instance.arrFormHintX )
		{
			TweenColor tween = x.GetComponent<TweenColor>();
			if(null == tween)
				continue;
			if(tween.from == MakePuzzle.colorCrossHair2)
				continue;
			tween.from = tween.to = MakePuzzle.colorNumBackPaint;
			tween.enabled = true;
		}
		foreach ( Transform y in MakePuzzle.instance.arrFormHintY )
		{
			TweenColor tween = y.GetComponent<TweenColor>();
			if(null == tween)
				continue;
			if(tween.from == MakePuzzle.colorCrossHair2)
				continue;
			tween.from = tween.to = MakePuzzle.colorNumBackPaint;
			tween.enabled = true;
		}
	}

	//# 취소
	public void OnCancel()
	{
		// Refunds a pending bomb, then asks MakePuzzle to cancel the crash in progress, but only
		// if a puzzle instance exists.
		if(ManageScene.m_Instance.m_ManageInputPuzzle.GetBombState()){
			ManageScene.m_Instance.m_ManageInputPuzzle.SetBombState(false);
			ManageScript.MyInformation.itemSlot1++;
			if(null!= sfxItemBombSelect )
				sfxItemBombSelect.SetCancel();

			if(null != ManageScene.m_Instance)
				ManageScene.m_Instance.m_MakeGame.refreshItemCount();
		}
		ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01);
		if( null != MakePuzzle.instance )
			MakePuzzle.instance.puzzleCrashCancel();
	}
	//# 스테이지
	public void OnStage()
	{
	}
	//# 일시정지 
	public void OnPause()
	{
		//# 멀티는 일시정지 하지 못하게 해야 한다.
		if( ManageScript.MyInformation.typeStage == eStageType.multi ||
			ManageScript.MyInformation.typeStage == eStageType.multi_ai )			return;

		// Reached only in stages other than multi and multi_ai, since those returned above. Hides
		// the trail curve and refunds any pending bomb before the stop popup opens.
		ManageScene.m_Instance.m_MakeGame.showTrailCurve(false);
		//아이템 선택해제
		if(ManageScene.m_Instance.m_ManageInputPuzzle.GetBombState()){
			ManageScene.m_Instance.m_ManageInputPuzzle.SetBombState(false);
			ManageScript.MyInformation.itemSlot1++;
			if(null!= sfxItemBombSelect )
				sfxItemBombSelect.SetCancel();

			if(null != ManageScene.m_Instance)
				ManageScene.m_Instance.m_MakeGame.refreshItemCount();
		}

		if( ManageScript.MyInformation.typeStage == eStageType.multi ||
			ManageScript.MyInformation.typeStage == eStageType.multi_ai )
		{
		}else{
			// Clearing isTimerStart stops the stage timer while paused.
			isTimerStart = false;//# 멈춤
		}

		//# 일시정지 팝업창 띄우기
		GameObject go = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Stop);
		if( null != go){
			// The PopupStop behaviour is added to the object that the popup manager returns and is
			// then initialised. When Show returns null, no popup logic is attached.
			PopupStop popup = go.AddComponent<PopupStop>();
			popup.InitPopup();
		}
	}
	/// <summary>
	/// Buy handler for selectedItem. The sell type decides which balance is compared with m_nCost:
	/// cash for sell_type_cash, money for sell_type_gold. Any other sell type ends the method
	/// without buying. Example: an item costing 50 with 30 cash sets bNeedCash.
	/// </summary>
	void OnOKBuyItemTry(){
	   	MyDebug.Log("OnOkBuyItemTry()");
		//# 재화가 있는지 체크.
		bool bNeedCash = false;
		bool bNeedGold = false;
		switch ((ManageScript.eSellType)selectedItem.m_bySellType)
		{
		case ManageScript.eSellType.sell_type_cash:
			if(ManageScript.MyInformation.cash < selectedItem.m_nCost)
				bNeedCash = true;
			break;

		case ManageScript.eSellType.sell_type_gold:
			if(ManageScript.MyInformation.money < selectedItem.m_nCost)
				bNeedGold = true;
			break;	
		default: return;
		}

		//# 재화(Medal)가 부족한 경우.
		if( bNeedCash || bNeedGold ){

			// When currency is short, an OK popup is built only if no top popup is open. Its OK
			// button calls OnChargeOK on the scene's MakeGame by name, and it receives the item
			// through itemShop.
			if(ManageScript.instance.TopPopUpObject == null)
			{
				ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
				TopPopUpBuyItem story = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpBuyItem>();
				story.popupType = MakeTopPopUp.ePopUpType.popup_ok;
				story.scriptToInvoke = ManageScene.m_Instance.m_MakeGame;
				story.OKmethodToInvoke = "OnChargeOK";
				story.step = TopPopUpBuyItem.stepType.step2_require_cash_gold;
				story.itemShop = selectedItem;
				story.showTopPopUp();
				return;
			}
		}

		//# 구매진행.
		if( 0 < selectedItem.m_nIdx )
			networkMain.Instance.net.SendBuyItem( selectedItem.m_nIdx );
	}
	/// <summary>
	/// OK callback that OnOKSingleRetry names for its popup; it opens the medal shop.
	/// </summary>
	void OnMedalChargeOK(){
		OnMedalShop();
	}
	/// <summary>
	/// OK callback of the buy-item popup. It does nothing unless the item type has a design entry
	/// and the index is at least 1. Only cash items open the medal shop; gold and all other types
	/// return. Outside multi stages the game is then paused through OnPause, which also opens the
	/// stop popup.
	/// </summary>
	void OnChargeOK(){
		stDesignItem item;
		if(false == ManageScript.MyInformation.design.m_dicDesignItem.TryGetValue(selectedItem.m_tItemType, out item) )
			return;
		if( selectedItem.m_nIdx < 1 )
			return;

		ManageScript.eSellType sellType = (ManageScript.eSellType)selectedItem.m_bySellType;
		switch(sellType){
		case ManageScript.eSellType.sell_type_cash:
			OnMedalShop();
			break;
		default:
			return;
		}

		if( ManageScript.MyInformation.typeStage == eStageType.multi ||
			ManageScript.MyInformation.typeStage == eStageType.multi_ai )
		{
		}else{
			OnPause();
		}
	}
	//# 시야시행
	public void OnVision()
	{
		// Refunds a pending bomb, then shows tooltip 12 rather than running an effect itself.
		if(ManageScene.m_Instance.m_ManageInputPuzzle.GetBombState()){
			ManageScene.m_Instance.m_ManageInputPuzzle.SetBombState(false);
			ManageScript.MyInformation.itemSlot1++;
			if(null!= sfxItemBombSelect )
				sfxItemBombSelect.SetCancel();

			if(null != ManageScene.m_Instance)
				ManageScene.m_Instance.m_MakeGame.refreshItemCount(); 
		}
		ManageScene.m_Instance.m_MakeGame.appearToopTip(12);
	}
	//# 포션시행
	public void OnPotion()
	{
		//# 멀티전에서는 사용할 수 없다.
		if( ManageScript.MyInformation.typeStage == eStageType.multi ||
			ManageScript.MyInformation.typeStage == eStageType.multi_ai )			return;

		// Blocked in multi stages. Otherwise it refunds a pending bomb and shows tooltip 11.
		if(ManageScene.m_Instance.m_ManageInputPuzzle.GetBombState()){
			ManageScene.m_Instance.m_ManageInputPuzzle.SetBombState(false);
			ManageScript.MyInformation.itemSlot1++;
			if(null!= sfxItemBombSelect )
				sfxItemBombSelect.SetCancel();

			if(null != ManageScene.m_Instance)
				ManageScene.m_Instance.m_MakeGame.refreshItemCount();
		}
		ManageScene.m_Instance.m_MakeGame.appearToopTip(11);
	}
	/// <summary>
	/// These accessors read and write the field on the scene's MakeGame
	/// (ManageScene.m_Instance.m_MakeGame), which need not be this instance.
	/// </summary>
	public ManageSFXFever getSFXFever(){
		return ManageScene.m_Instance.m_MakeGame.sfxFever;
	}
	public void setSFXFever(ManageSFXFever _sfxFever){
		ManageScene.m_Instance.m_MakeGame.sfxFever = _sfxFever;
	}
	public ManageSFXFever createSFXFever(){
		// Creates the fever effect lazily and only once; later calls return the existing one.
		if(null != ManageScene.m_Instance.m_MakeGame.sfxFever)
			return ManageScene.m_Instance.m_MakeGame.sfxFever;

		UIAnchor anchor = null;
		UIStretch stretch = null;

		Transform form = null;
		//# 틀 붙이기
		form = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabSFX_Fever, Vector3.zero, Quaternion.identity);
		form.name = string.Format("SFX Fever");
		form.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
		ManageScript.changeLayersRecursively(form,LayerMask.NameToLayer("TransparentFX") );

		// The NGUI UIStretch sizes the effect to 0.67 by 0.48 of its container. UIAnchor centres
		// it, shifted by 0.08 and -0.13 relative units. With runOnlyOnce false, both keep
		// recalculating instead of laying out only once.
		stretch = form.gameObject.AddComponent<UIStretch>();
		stretch.style = UIStretch.Style.Both;
		stretch.relativeSize = new Vector2(0.67f, 0.48f);
		stretch.runOnlyOnce = false;

		anchor = form.gameObject.AddComponent<UIAnchor>();
		anchor.side = UIAnchor.Side.Center;
		anchor.relativeOffset = new Vector2(0.08f, -0.13f);
		anchor.runOnlyOnce = false;

		ManageScene.m_Instance.m_MakeGame.sfxFever = form.gameObject.AddComponent<ManageSFXFever>();
		// isLoop is set before Init, so the effect is set up as non-looping.
		ManageScene.m_Instance.m_MakeGame.sfxFever.isLoop = false;
		ManageScene.m_Instance.m_MakeGame.sfxFever.Init();
		return ManageScene.m_Instance.m_MakeGame.sfxFever;
	}
	//# 폭탄 설치시행
	public void OnBomb()
	{
		// Works as a toggle. If a bomb is already selected, pressing again deselects it, refunds
		// it and returns. Otherwise tooltip 13 is shown.
		if(ManageScene.m_Instance.m_ManageInputPuzzle.GetBombState())
		{
			ManageScene.m_Instance.m_ManageInputPuzzle.SetBombState(false);
			ManageScript.MyInformation.itemSlot1++;

			if(null!= sfxItemBombSelect )
				sfxItemBombSelect.SetCancel();

			if(null != ManageScene.m_Instance)
				ManageScene.m_Instance.m_MakeGame.refreshItemCount();
			return;
		}

		ManageScene.m_Instance.m_MakeGame.appearToopTip(13);
	}
	void OnOKBuyTicket()
	{
		//# 구매창
		GameObject go = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
		// The PopupShop behaviour is added to the object Show returns and opened on the shop_ap
		// page.
		PopupShop popup = go.AddComponent<PopupShop>();
		popup.InitPopup(PopupShop.eShopType.shop_ap);
	}
	/// <summary>
	/// Cancel callback of the buy-ticket popup: deletes the saved single data, clears isTowerRetry
	/// and calls towerRetry.
	/// </summary>
	void OnCancelBuyTicket()	{
		ManageScript.MyInformation.DeleteSingleData();
		isTowerRetry = false;
		towerRetry() ;
	}
	//# 다시하기
	void OnOKTowerRetry()
	{
		// OK on the tower retry prompt. A retry needs apSingle of at least retryTowerAp. With too
		// little, isTowerRetry is set and a ticket popup is shown if no top popup is open. Its OK
		// and Cancel buttons call OnOKBuyTicket and OnCancelBuyTicket by name.
		if(null != ManageScene.m_Instance.m_MakeGame)
			ManageScene.m_Instance.m_MakeGame.hideResource(); 	
		isTowerRetry = false;

		if(ManageScript.MyInformation.apSingle < ManageScript.MyInformation.retryTowerAp)
		{
			isTowerRetry = true;

			if(ManageScript.instance.TopPopUpObject == null)
			{
				ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
				TopPopUpBuyTicket story = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpBuyTicket>();
				story.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
				story.scriptToInvoke = ManageScene.m_Instance.m_MakeGame;
				story.OKmethodToInvoke = "OnOKBuyTicket";
				story.CancelmethodToInvoke = "OnCancelBuyTicket";
				story.showTopPopUp();
			}
		}
		else
		{
			//# 다시 하는 것으로 서버에 지표를 심자.
			ManageScene.m_Instance.m_MakeGame.showArrow(true);
			// With enough AP the arrow, trail and revival sound return and the game is marked not
			// ended. The retry count goes up, and score, kills, monster HP, play time and monster
			// id are copied into the retry fields that are sent next.
			ManageScene.m_Instance.m_MakeGame.showTrailCurve(true);
			ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___revival_01);
			ManageScript.MyInformation.isGameEnd = false;
			ManageScript.MyInformation.isRetryCount ++;
			ManageScript.MyInformation.retryScore = ManageScript.MyInformation.score;
			ManageScript.MyInformation.retryKillMonster = ManageScene.m_Instance.m_MakeGame.killMonster;
			ManageScript.MyInformation.retryMonsterHp = ManageScript.MyInformation.curOtherHp;
			ManageScript.MyInformation.retryPlayTime = ManageScene.m_Instance.m_MakeGame.currentTime;
			ManageScript.MyInformation.retryMonsterId = (Int16)ManageScene.m_Instance.m_MakeGame.selectMonster;

			// Play time is sent multiplied by 10 and truncated to long, so currentTime 12.37
			// becomes 123. The three bool arguments are passed as constant false.
			networkMain.Instance.net.SendTowerRetry(ManageScript.MyInformation.currentTowerType, ManageScript.MyInformation.currentTowerId, 
			                                        ManageScript.MyInformation.currentFloor, 
			                                        ManageScript.MyInformation.isRetryCount, false, false, false,
			                                        (int)ManageScript.MyInformation.retryScore,  
			                                        ManageScript.MyInformation.retryKillMonster, 
			                                        ManageScript.MyInformation.retryMonsterId, 
			                                        ManageScript.MyInformation.retryMonsterHp, 
			                                        (long)(ManageScript.MyInformation.retryPlayTime*10));
		}
	}
	void OnCancleTowerRetry()
	{
		// Give-up on the tower retry prompt. It hides the retry UI, disables the boss gauge, stops
		// the timer, marks the stage not cleared, pauses the music and plays the fail sound.
		if(null != ManageScene.m_Instance.m_MakeGame)
			ManageScene.m_Instance.m_MakeGame.hideResource(); 	
		ManageScene.m_Instance.m_MakeGame.showArrow(false);
		ManageScene.m_Instance.m_MakeGame.showTrailCurve(false);

		//# 시작되는 사운드를 종료시킨다.
		if(null != ManageScene.m_Instance.m_MakeGame.sfxBossGauge )
			ManageScene.m_Instance.m_MakeGame.sfxBossGauge.disableBossGauge();

		isTimerStart = false;
		ManageScript.MyInformation.SetIsStageClear(false);
		ManageScript.instance.PauseBackgroundSound();
		ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___stage_fail_01);

		// Each result array holds one entry per character slot, in slot order 1, 2, 3. Character
		// ids come from the slot indices, and exp and levels from the user character records.
		Int16[]	charId = new Int16[3];
		int[]	exp = new int[3];
		Int16[] maxLevel = new Int16[3];
		Int16[] skillLevel = new Int16[3];

		charId[0] = ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1);
		charId[1] = ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2);
		charId[2] = ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3);

		stInstanceUserCharacter usera;
		stInstanceUserCharacter userb;
		stInstanceUserCharacter userc;
		// If any slot lookup fails, the method returns here. The fail sound has already played,
		// but no tower end result is registered.
		if( false == ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1, out usera) ||
			false == ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2, out userb) ||
			false == ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3, out userc) )
			return ;

		exp[0] = usera.exp;
		exp[1] = userb.exp;
		exp[2] = userc.exp;
		maxLevel[0] = (Int16)usera.maxLevel;
		maxLevel[1] = (Int16)userb.maxLevel;
		maxLevel[2] = (Int16)userc.maxLevel;
		skillLevel[0] = (Int16)usera.skillLevel;
		skillLevel[1] = (Int16)userb.skillLevel;
		skillLevel[2] = (Int16)userc.skillLevel;

		// The bonus is stored and shown through updateScore before it is added. Only score is cast
		// to int, and then the bonus is added.
		int  tBonus = ManageScript.MyInformation.calcBonusScore();
		ManageScript.MyInformation.scoreBonus = tBonus;
		updateScore();
		

		//# 결과는 패배(non stageClear)
		object[] parameters = { (byte)0, 
								(int)ManageScript.MyInformation.score+tBonus,
								ManageScript.MyInformation.maxCombo,
								ManageScript.MyInformation.sumDouble,
								ManageScript.MyInformation.curHp,
								ManageScript.MyInformation.maxHp,
								killMonster,
								ManageScript.MyInformation.fixedPuzzleIndex,
								ManageScript.MyInformation.currentFloor,
								charId,
								exp,
								maxLevel,
								skillLevel,
								(long)(ManageScene.m_Instance.m_MakeGame.currentTime*10)
		};
		// Result byte 0 marks defeat. The lose reward effect gets SendTowerEnd as its callback and
		// the fourteen-item array as MethodParameter. Play time is again multiplied by 10.
		ManageSFXOnce tSFXOnce = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_reward_lose);
		tSFXOnce.sfxTowerRewardResultFunc += networkMain.Instance.net.SendTowerEnd;
		tSFXOnce.MethodParameter = parameters;
	}

	void OnHintTowerRetry()
	{
		// Sets isTowerRetry and opens the design environment value HINT_URL in a web view popup
		// without animation.
		isTowerRetry = true;

		GameObject go = PopupManager.Instance.Show(PopupManager.POPUPTYPE.WebView, Define.POPUPANIMATION.Popup_None);
		PopupWebView popup = go.AddComponent<PopupWebView>();
		popup.InitPopup(ManageScript.MyInformation.design.getEnvironment("HINT_URL") );
	}
	public void singleRetry()
	{
		// Resumes a single stage after a retry. It clears isCrashEnd, restores the arrow and
		// trail, stops the blood effect, restarts the timer and refills HP to maxHp before
		// updating the HP display.
		if(null != MakePuzzle.instance )
			MakePuzzle.instance.isCrashEnd = false;

		if(null != ManageScene.m_Instance.m_MakeGame)
			ManageScene.m_Instance.m_MakeGame.hideResource(); 	
		ManageScene.m_Instance.m_MakeGame.showArrow(true);
		ManageScene.m_Instance.m_MakeGame.showTrailCurve(true);

		sfxBattle.stopBloodIng();

		isTimerStart = true;
		ManageScript.MyInformation.curHp = ManageScript.MyInformation.maxHp;
		updateMyHP(ManageScript.MyInformation.curHp);

		// Only normal stages save single data here, through SaveSingleDataUsePrev. Background
		// music restarts for every stage type.
		if(ManageScript.MyInformation.typeStage == eStageType.normal)
			ManageScript.MyInformation.SaveSingleDataUsePrev();
		
		ManageScript.instance.PlayBackgroundMusic();
	}
	
	void OnOKSingleRetry()
	{
		// The retry price is read from the game config key RETRY_SINGLE_MEDAL_PRICE. If the key is
		// missing, the saved single data is deleted and no request is sent.
		TouchObject.SetActive(false);

		stDesignGameConfig  aData;
		if ( false == ManageScript.MyInformation.design.m_dicDesignGameConfig.TryGetValue("RETRY_SINGLE_MEDAL_PRICE", out aData) )		
		{	// 실패
			ManageScript.MyInformation.DeleteSingleData();
		}
		else
		{	// 성공
			// Convert.ToInt32 throws on a non-numeric config value. Example: a price of "30" with
			// 20 cash opens a popup, its quit button hidden, whose OK calls OnMedalChargeOK. With
			// 30 or more cash the retry request is sent.
			if ( ManageScript.MyInformation.cash < Convert.ToInt32(aData.m_strConfigValue) )
			{
				if(ManageScript.instance.TopPopUpObject == null)
				{
					isRetryPopUp = true;
					ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
					TopPopUpSingleRetry story = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSingleRetry>();
					story.popupType = MakeTopPopUp.ePopUpType.popup_ok;
					story.scriptToInvoke = ManageScene.m_Instance.m_MakeGame;
					story.OKmethodToInvoke = "OnMedalChargeOK";
					story.setQuitButton(false);
					story.step = TopPopUpSingleRetry.stepType.step2_require_cash;
					story.showTopPopUp();
				}
			}
			else
			{
				networkMain.Instance.net.SendSingleRetry();
			}

		}
	}

	void OnCancleSingleRetry()
	{
		// Gives up the single stage: deletes the saved single data and hides TouchObject and the
		// retry UI.
		ManageScript.MyInformation.DeleteSingleData();
		TouchObject.SetActive(false);
		if(null != ManageScene.m_Instance.m_MakeGame)
			ManageScene.m_Instance.m_MakeGame.hideResource();

		// isLoseEffect guards the loss result, so repeated cancels register it only once. The same
		// block also stops the timer.
		if(false == isLoseEffect){

			int tBonus = ManageScript.MyInformation.calcBonusScore();
			ManageScript.MyInformation.scoreBonus = tBonus;
			updateScore();

			object[] parameters = { (byte)0, 
					(int)(ManageScript.MyInformation.score+tBonus),
				ManageScript.MyInformation.maxCombo,
				ManageScript.MyInformation.sumDouble,
				ManageScript.MyInformation.curHp,
				ManageScript.MyInformation.maxHp,
				killMonster,
				(int)(currentTime/100.0f) };
			// The single-stage result has eight items: result 0, score plus bonus as int, max
			// combo, sumDouble, HP, max HP, kills, and currentTime divided by 100 and truncated,
			// so 12345 becomes 123. The lose reward effect is given SendSingleEnd as its callback.
			ManageSFXOnce tSFXOnce = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_reward_lose);
			tSFXOnce.sfxRewardResultFunc += networkMain.Instance.net.SendSingleEnd;
			tSFXOnce.MethodParameter = parameters;
			isLoseEffect = true;
			isTimerStart = false;
		}
	}

	void OnHintSingleRetry()
	{
		// Sets isRetryPopUp and opens the HINT_URL page in a web view without popup animation.
		isRetryPopUp = true;

		GameObject go = PopupManager.Instance.Show(PopupManager.POPUPTYPE.WebView, Define.POPUPANIMATION.Popup_None);
		PopupWebView popup = go.AddComponent<PopupWebView>();
		popup.InitPopup(ManageScript.MyInformation.design.getEnvironment("HINT_URL") );
	}

	public void initBattleSFX()
	{
		//# 전투 SFX
		if(null == sfxBattle){
			// The battle effect component is created once; later calls keep the existing one. The
			// blood effect is set without a form. The others are bound to the monster, opponent,
			// own character, background and tower door forms.
			sfxBattle = gameObject.AddComponent<ManageSFXBattle>();
			sfxBattle.setSFX(ManageSFXBattle.SFXtype.sfx_blood);	

			sfxBattle.setSFX(ManageScene.m_Instance.m_MakeGame.formCurrentMonster,		ManageSFXBattle.SFXtype.sfx_monster_action);
			sfxBattle.setSFX(ManageScene.m_Instance.m_MakeGame.formOtherCharacter,		ManageSFXBattle.SFXtype.sfx_other_action);
			sfxBattle.setSFX(ManageScene.m_Instance.m_MakeGame.formMyCharacter,			ManageSFXBattle.SFXtype.sfx_own_action);
			sfxBattle.setSFX(ManageScene.m_Instance.m_MakeGame.formBG,					ManageSFXBattle.SFXtype.sfx_background_out);
			sfxBattle.setSFX(ManageScene.m_Instance.m_MakeGame.tower_door_form,			ManageSFXBattle.SFXtype.sfx_door_action);
		}

	}
	void TowerEnd()
	{
		// Acts only in tower stages. Stage clear is set to true first and reset to false in the
		// defeat branch.
		if(	ManageScript.MyInformation.typeStage == eStageType.tower)
		{
			ManageScript.MyInformation.SetIsStageClear(true);

			Int16[]	charId = new Int16[3];
			int[]	exp = new int[3];
			Int16[] maxLevel = new Int16[3];	
			Int16[] skillLevel = new Int16[3];

			charId[0] = ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1);
			charId[1] = ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2);
			charId[2] = ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3);

			stInstanceUserCharacter usera;
			stInstanceUserCharacter userb;
			stInstanceUserCharacter userc;
			// If a slot character cannot be found, the method returns with the stage still marked
			// cleared and no end result registered.
			if( false == ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1, out usera) ||
				false == ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2, out userb) ||
				false == ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3, out userc) )
				return ;

			exp[0] = usera.exp;
			exp[1] = userb.exp;
			exp[2] = userc.exp;
			maxLevel[0] = (Int16)usera.maxLevel;
			maxLevel[1] = (Int16)userb.maxLevel;
			maxLevel[2] = (Int16)userc.maxLevel;
			skillLevel[0] = (Int16)usera.skillLevel;
			skillLevel[1] = (Int16)userb.skillLevel;
			skillLevel[2] = (Int16)userc.skillLevel;

			// Victory means kills equal nTowerMonsterTotalCount. With 5 monsters and 5 kills the
			// result byte is 1 and the win effect is used; with 4 kills it is 0 and the lose
			// effect. Both branches build the same fourteen-item array and read killMonster
			// through the static instance.
			if(ManageScene.m_Instance.m_MakeGame.nTowerMonsterTotalCount - ManageScene.m_Instance.m_MakeGame.killMonster == 0)
			{
				//# 승리 
				int  tBonus = ManageScript.MyInformation.calcBonusScore();
				ManageScript.MyInformation.scoreBonus = tBonus;
				updateScore();

				object[] parameters = { (byte)1, 
										(int)ManageScript.MyInformation.score+tBonus,
										ManageScript.MyInformation.maxCombo,
										ManageScript.MyInformation.sumDouble,
										ManageScript.MyInformation.curHp,
										ManageScript.MyInformation.maxHp,
										instance.killMonster,
										ManageScript.MyInformation.fixedPuzzleIndex,
										ManageScript.MyInformation.currentFloor,
										charId,
										exp,
										maxLevel,
										skillLevel,
										(long)(ManageScene.m_Instance.m_MakeGame.currentTime*10)
				};
				ManageSFXOnce tSFXOnce = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_reward_win);
				tSFXOnce.sfxTowerRewardResultFunc += networkMain.Instance.net.SendTowerEnd;
				tSFXOnce.MethodParameter = parameters;
			}
			else
			{
				ManageScript.MyInformation.SetIsStageClear(false);
				//# 패배
				int tBonus = ManageScript.MyInformation.calcBonusScore();
				ManageScript.MyInformation.scoreBonus = tBonus;
				updateScore();

				object[] parameters = { (byte)0, 
										(int)ManageScript.MyInformation.score+tBonus,
										ManageScript.MyInformation.maxCombo,
										ManageScript.MyInformation.sumDouble,
										ManageScript.MyInformation.curHp,
										ManageScript.MyInformation.maxHp,
										instance.killMonster,
										ManageScript.MyInformation.fixedPuzzleIndex,
										ManageScript.MyInformation.currentFloor,
										charId,
										exp,
										maxLevel,
										skillLevel,
										(long)(ManageScene.m_Instance.m_MakeGame.currentTime*10)
							};
				ManageSFXOnce tSFXOnce = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_reward_lose);
				tSFXOnce.sfxTowerRewardResultFunc += networkMain.Instance.net.SendTowerEnd;
				tSFXOnce.MethodParameter = parameters;
			}
		}
	}

	//# 캐쉬구매 팝업창
	void OnMedalShop()
	{
		// Opens the shop popup on its medal page.
		GameObject go = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
		PopupShop popup = go.AddComponent<PopupShop>();
		popup.InitPopup( PopupShop.eShopType.shop_medal );

		MyDebug.Log("OnMedalShop()");
	}


	//# 리소스(Medal) 갱신
	public void updateMyResource()
	{
		// Refreshes FixedRoot's top information bar.
		FixedRoot.Instance.UpdateTopInfo();
	}

	public void CheckTutorial()
	{
		// Starts the Quest tutorial group only in normal stages outside the tutorial scene, after
		// closing the Lock popup. TutorialState is passed to StartTutorial.
		if(ManageScript.MyInformation.typeStage == eStageType.normal && ManageScript.MyInformation.typeScene != eSceneType.tutorial)
		{
			PopupManager.Instance.ClosePopup(PopupManager.POPUPTYPE.Lock, true);
			Tutorial.StartTutorial(designData.stDesignTutorial.TutorialGroup.Quest, TutorialState);
		}
	}
}
