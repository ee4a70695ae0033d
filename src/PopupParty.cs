/*
 * Builds and runs the party selection popup shown before a single, multi or tower start. InitPopup
 * must run first: it sets the mode, fills the AP labels, prunes the slot buttons, then adds one
 * grid item per party that can start and centres the saved party. After that, the active party can
 * change in two ways: Update follows whichever grid item the scroll view has centred, and the slot
 * buttons go through OnSlotChange and SetSlot. Both paths store the party in _activeParty and
 * redraw the slot buttons. When Start is pressed, the server is told about any party change, and
 * the start call for the current mode follows.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using static designData;

public class PopupParty : MonoBehaviour
{
	public enum PartyType : int
	{
		None,
		SingleStart,
		MultiStart,
		TowerStart,
	}

	/// <summary>
	/// The scroll view and grid start out null, so Update does nothing until InitPopup has found
	/// them.
	/// </summary>
	UIScrollView _scroll;
	UIGrid _grid;
	/// <summary>
	/// Set by the caller before InitPopup when starting a tower, because SetUseAP reads it to look
	/// up the floor's stamina.
	/// </summary>
	public int _towerCurrentFloor;
	public int _useAPCount; 
	/// <summary>
	/// Maps each 1-based party number to the centring component on its grid item, so that SetSlot
	/// can scroll to a party by number.
	/// </summary>
	Dictionary<byte, UICenterOnClick> _centerClick = new Dictionary<byte, UICenterOnClick>();
	/// <summary>
	/// Holds the slot buttons that survived InitSlot, highest party number first.
	/// </summary>
	List<Transform> _slotList = new List<Transform>();
	/// <summary>
	/// The 1-based party number currently selected; Start compares it with the saved partyID to
	/// decide whether to send a change.
	/// </summary>
	byte _activeParty = 1;
	PartyType _partyType;

	void Awake()
	{
		PopupManager.Instance.SetPopupMessage(gameObject, PopupMessage);
	}

	void Update()
	{
		if (_scroll != null && _grid != null)
		{
			// Reads the centred item only while the scroll is not being dragged, so a party change
			// is registered when the drag settles and not for each item passed on the way.
			if (_scroll.isDragging == false)
			{
				UICenterOnChild cc = _grid.GetComponent<UICenterOnChild>();
				if (cc == null) return;

				GameObject center = cc.centeredObject;
				if (center != null)
				{
					// Grid items are named by their party number in UpdatePartySlot, so the name
					// converts straight back to the party; a child with a non-numeric name would
					// make Convert.ToByte throw.
					byte party = Convert.ToByte(center.name);
					if (party != _activeParty) {
						_activeParty = party;
						UpdateSlot(); 
					}

				}
			}
		}
	}

	// 파티 화면
	public void InitPopup(PartyType partyType) 
	{
		// The mode must be stored before SetUseAP and SetCharacter run, because both branch on it.
		_partyType = partyType;

		_activeParty = 1;
		_scroll = transform.FindChild("Scroll").GetComponent<UIScrollView>();
		_grid = _scroll.transform.FindChild("Grid").GetComponent<UIGrid>();

		UILabel sole = transform.FindChild("Tip").FindChild("Desc").GetComponent<UILabel>();
		// Picks a random tip text id from the range given to MersenneTwister.Next and shows it in
		// the Tip label.
		int textId = ManageScript.MersenneTwister.Next(9201, 9211);
		ManageScript.setLabelfromTable(textId, sole, ManageScript.MyInformation.design.m_dicDesignLanguage[textId].getString());

		// SetUseAP needs _partyType, and _towerCurrentFloor for towers; InitSlot must run before
		// UpdatePartySlot because SetSlot ends by redrawing _slotList.
		SetUseAP();
		InitSlot();
		UpdatePartySlot();

		UISprite background = transform.parent.FindChild("BackgroundAlpha").GetComponent<UISprite>();
		background.alpha = 1f;
	}


	public void UpdatePartySlot()
	{
		// Cleared first so that Dictionary.Add below does not throw on party numbers kept from an
		// earlier call.
		_centerClick.Clear();

		GameObject partyItem = (AssetBundleManager.Instance.GetAssetBundle("popup/Item/", "Prefab_PartyItem")) as GameObject;
		GameObject item = null;

		// Party numbers are 1-based, so party i reads m_Party[i - 1] in SetCharacter and
		// SetCharacterSkill.
		for (byte i = 1; i <= ManageScript.MyInformation.m_Party.Length; i++)
		{
			if (ManageScript.MyInformation.validateStartAtParty(i) == false) 
				continue;

			item = NGUITools.AddChild(_grid.gameObject, partyItem) as GameObject;
			item.name = i.ToString ();

			_centerClick.Add(i, item.GetComponent<UICenterOnClick>());

			SetCharacter(item, i);
			SetCharacterSkill(item, i);
		}
		_grid.Reposition ();

		// If the saved partyID was skipped above, TryGetValue leaves click null and SetSlot
		// skips the centring.
		SetSlot (ManageScript.MyInformation.partyID, true);
	}

	/// <summary>
	/// Keeps only the slot buttons slot1 to slot5 whose party can start, destroying the rest, and
	/// routes their clicks to OnSlotChange.
	/// </summary>
	void InitSlot()
	{
		GameObject slot = transform.FindChild("slot").gameObject;
		_slotList.Clear();

		// Walks from 5 down to 1, so _slotList holds the highest party first; UpdateSlot depends
		// on this order for the layout.
		for (byte i = 5; i >= 1; i--)
		{
			Transform item = slot.transform.Find("slot" + i);
			if (null == item)
				continue;

			if (ManageScript.MyInformation.validateStartAtParty(i) == false) {
				GameObject.Destroy(item.gameObject);
				continue;
			}

			_slotList.Add(item);
		}

		ManageScript.MyInformation.setEventButton(slot, "OnSlotChange", this);
	}

	/// <summary>
	/// Lays the slot buttons out from right to left and lights the one for _activeParty. With
	/// parties 1 to 3 kept, the list is slot3, slot2, slot1, so cnt gives x = -30, -60 and -90, and
	/// slot1 ends up leftmost.
	/// </summary>
	public void UpdateSlot()
	{
		int cnt = 0;

		foreach (Transform item in _slotList)
		{
			cnt++; 
			item.localPosition = new Vector3(-30 * cnt, item.localPosition.y, item.localPosition.z);
			UIButton btn = item.GetComponent<UIButton>();

			if (btn.name.Equals(string.Format("slot" + this._activeParty))) {
				btn.normalSprite = "party_on";
			}
			else {
				btn.normalSprite = "party_off";
			}
		}
	}
	
	/// <summary>
	/// Sets _activeParty before the centring starts. When the grid later settles on that item,
	/// Update then finds the name equal to _activeParty and does not redraw a second time.
	/// </summary>
	public void SetSlot(byte party, bool isInit)
	{
		_activeParty = party;
		UICenterOnClick click;
		_centerClick.TryGetValue(party, out click);

		if (click != null)
			click.Invoke("OnClick", isInit ? 1.05f : 0.05f);

		UpdateSlot(); 
	}

	/// <summary>
	/// Fills the three member panels of one party item with rank, image, name, level, attribute and
	/// stats. Slots are read as slot1 to slot3 in order, and if a member or its design data is
	/// missing the method returns, leaving that slot and any later ones as they were.
	/// </summary>
	void SetCharacter(GameObject obj, byte partyID)
	{
		stUserParty userParty = ManageScript.MyInformation.m_Party[partyID -1];

		for(int i = 1; i <= 3; i++)
		{
			int level = 0; 
			long idx = 0;

			if(i == 1) idx = userParty.slot1;
			else if(i == 2) idx = userParty.slot2;
			else idx = userParty.slot3;

			stInstanceUserCharacter userCharacter;
			if(false == ManageScript.MyInformation.getUserCharacterFromCharIdx(idx, out userCharacter))
				return;

			designData.stDesignCharacter designChar;
			if(false == ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(userCharacter.characterId, out designChar))
				return;

			designData.stDesignLanguage language;

			// 등급표시
			string name = string.Format("character{0}", i);
			Transform child = obj.transform.FindChild(name + "set");
			Transform finder = child.Find(name + "Resource");
			UISprite sprite = finder.GetComponent<UISprite>();

			// The grade used for the rank sprite is derived from the character's maxLevel, not
			// from its current level.
			int grade = ManageScript.MyInformation.getCharacterGrade(userCharacter.maxLevel);
			sprite.spriteName = ManageScript.MyInformation.getRankSpriteName((byte)grade);

			// 캐릭터 이미지
			finder = child.Find(name + "Image");
			UITexture image = finder.GetComponent<UITexture>();
			image.mainTexture = (AssetBundleManager.Instance.GetAssetBundle("characterList/", "c" + designChar.m_tId) as Texture2D);

			// 캐릭터 이름
			if(false == ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(designChar.m_nNameLanguageId, out language))
				return;

			finder = child.Find(name + "Name");
			UILabel label = finder.GetComponent<UILabel>();
			// The level text is filled as current level (computed from exp) over maxLevel.
			ManageScript.setLabelfromTable(6442, label, language.getString());

			// 캐릭터 레벨
			level = ManageScript.MyInformation.getCharacterLevel(userCharacter.exp);
			finder = child.Find(name + "Level");
			label = finder.GetComponent<UILabel>();
			ManageScript.setLabelfromTable(5934, label, 
			                               string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5934].getString(), level, userCharacter.maxLevel) as string);

			// 팀창 능력치
			Transform panel = child.FindChild(name + "Desc");
			UISprite attrSprite = child.FindChild(name + "Attr").GetComponent<UISprite>();
			UILabel def = panel.Find("def").Find("defLabel").GetComponent<UILabel>();
			UILabel atk = panel.Find("atk").Find("atkLabel").GetComponent<UILabel>();
			UILabel hp = panel.Find("hp").Find("hpLabel").GetComponent<UILabel>();

			attrSprite.spriteName = ManageScript.MyInformation.getAttributeSpriteName(designChar.m_byAttribute);

			// Maps the popup mode to the stage type that the attack and defence calculations take;
			// None and SingleStart both count as normal.
			eStageType stageType = eStageType.normal;
			if(_partyType == PartyType.MultiStart)
				stageType = eStageType.multi;
			else if(_partyType == PartyType.TowerStart)
				stageType = eStageType.tower;

			// In normal stages, the cancel lines over attack and defence are always shown, and the
			// one over HP is hidden only for the first member. Multi and tower stages hide all
			// three lines.
			if(stageType == eStageType.normal)
			{
				if(i == 1){
					(panel.Find("hp").Find("cancleLine").GetComponent<UISprite>()).enabled = false;
				}else{
					(panel.Find("hp").Find("cancleLine").GetComponent<UISprite>()).enabled = true;
				}
				(panel.Find("def").Find("cancleLine").GetComponent<UISprite>()).enabled = true;
				(panel.Find("atk").Find("cancleLine").GetComponent<UISprite>()).enabled = true;
			}else{
				(panel.Find("def").Find("cancleLine").GetComponent<UISprite>()).enabled = false;
				(panel.Find("atk").Find("cancleLine").GetComponent<UISprite>()).enabled = false;
				(panel.Find("hp").Find("cancleLine").GetComponent<UISprite>()).enabled = false;
			}
				
			// HP comes from the design id and exp, while attack and defence are computed from the
			// stage type and the character's instance index.
			hp.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5938].getString(), BattleCalculation.getMaxHp(designChar.m_tId, userCharacter.exp));
			atk.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5939].getString(), BattleCalculation.getAttackStatValue(true, stageType, userCharacter.idx));
			def.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5940].getString(), BattleCalculation.getDefendStatValue(true, stageType, userCharacter.idx));

			// The labels are bound to their table ids with the text already formatted above, so
			// the table string is not applied raw.
			ManageScript.setLabelfromTable(5938, hp, hp.text);
			ManageScript.setLabelfromTable(5939, atk, atk.text);
			ManageScript.setLabelfromTable(5940, def, def.text);
		}
	}

	/// <summary>
	/// Fills the skill part of each member panel: the usability badge, the skill icon, the name and
	/// the party description. Like SetCharacter, it returns at the first missing lookup.
	/// </summary>
	void SetCharacterSkill(GameObject obj, byte partyID)
	{
		stUserParty userParty = ManageScript.MyInformation.m_Party[partyID - 1];

		// 스킬 아이콘
		UISprite spr = null;

		// 스킬 이름
		UILabel label = null;

		designData.stDesignCharacter designChar;
		designData.stDesignLanguage designLangauge;

		int grade = 0;
		int level = 0;

		Dictionary<byte, designData.stDesignSkill> designSkill = new Dictionary<byte, designData.stDesignSkill>();
		byte Level = 0;
		float percent = 0;
		float setValue = 0f;

		for(int i = 1; i <= 3; i++)
		{
			stInstanceUserCharacter userCharacter;
			string name = string.Format("character{0}", i);
			long idx = 0;

			if(i == 1) 
				idx = userParty.slot1;
			else if(i == 2) 
				idx = userParty.slot2;
			else 
				idx = userParty.slot3;
				
			if(false == ManageScript.MyInformation.getUserCharacterFromCharIdx(idx, out userCharacter))
				return;
			
			if(false == ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(userCharacter.characterId, out designChar))
				return;

			// 스킬 세트
			Transform child = obj.transform.Find(name + "Skillset");

			// 스킬 이용 가능 아이콘
			Transform card = obj.transform.Find(name + "SkillPartyEnable");
			UILabel cardLabel = card.Find("label").GetComponent<UILabel>();

			// The badge text uses one table id for single and tower starts and a different one for
			// multi and None.
			if (_partyType == PartyType.SingleStart || _partyType == PartyType.TowerStart)
			{
				ManageScript.setLabelfromTable(5941, cardLabel);
			}
			else
			{
				ManageScript.setLabelfromTable(5942, cardLabel);
			}

			// The badge is shown only when skillValidCheck reports that the skill does not apply
			// in this mode; the first member is passed as leader.
			if (skillValidCheck(idx, i == 1 ? true : false))
			{
				card.gameObject.SetActive(false);
			}
			else
			{
				card.gameObject.SetActive(true);
			}


			// 스킬 아이콘
			Transform icon = child.Find(name + "SkillIcon");
			spr = icon.GetComponent<UISprite>();

			// The skill dictionary is keyed by skill level. The icon always comes from the level 1
			// entry, while the name and description come from the character's skillLevel entry;
			// the indexer throws if a level is absent.
			if(false == ManageScript.MyInformation.design.m_dicDesignSkill.TryGetValue(designChar.m_tDefaultSkill1, out designSkill))
				return;

			spr.spriteName = string.Format(designSkill[1].m_strImage);

			grade = ManageScript.MyInformation.getCharacterGrade(userCharacter.maxLevel);
			level = ManageScript.MyInformation.getCharacterLevel(userCharacter.exp);

			if (grade < 1) grade = 1;
			if (level < 1) level = 1;

			Level = userCharacter.skillLevel;

			if(false == ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(designSkill[Level].m_nNameLanguageId, out designLangauge))
				return;
			
			// 스킬 이름
			Transform skillName = child.Find(name + "SkillName");
			label = skillName.GetComponent<UILabel>();
			ManageScript.setLabelfromTable(6443, label, designLangauge.getString());

			// 스킬 설명
			if(false == ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(designSkill[Level].m_nPartyInfoDescriptionLanguageId, out designLangauge))
				return;

			// A non-zero float field wins over its integer counterpart. For example, m_fValue = 0
			// with m_nValue = 15 gives setValue = 15, and the description is then formatted with
			// percent as {0} and setValue as {1}.
			if(designSkill[Level].m_fConditionPercent > 0)
				percent = designSkill[Level].m_fConditionPercent;
			else
				percent = designSkill[Level].m_tCondition;

			if(designSkill[Level].m_fValue > 0)
				setValue = designSkill[Level].m_fValue;
			else
				setValue = designSkill[Level].m_nValue;

			Transform skillDesc = child.Find(name + "SkillDesc");
			label = skillDesc.GetComponent<UILabel>();
			ManageScript.setLabelfromTable(designLangauge.m_nId, label, string.Format(designLangauge.getString(), percent, setValue) as string);
		}
	}

	/// <summary>
	/// Decides from the skill type and target whether a member's level-specific skill counts as
	/// usable in the current mode; the first parameter is the character instance index. Tower
	/// always passes. Single start rejects types 16 to 21, then accepts target 2, or target 1 for
	/// the leader only. Every other mode accepts types 16 to 22, type 9, or types above 30. For
	/// example, type 18 gives false in single and true in multi. Missing character, design or skill
	/// data gives false.
	/// </summary>
	bool skillValidCheck(long characterId, bool isLeader)
	{
		if (_partyType == PartyType.TowerStart)
		{
			return true;
		}

		stInstanceUserCharacter userCharacter;
		designData.stDesignCharacter designChar;
		Dictionary<byte, designData.stDesignSkill> designSkill = new Dictionary<byte, designData.stDesignSkill>();


		if (false == ManageScript.MyInformation.getUserCharacterFromCharIdx(characterId, out userCharacter))
			return false;

		if (false == ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(userCharacter.characterId, out designChar))
			return false;

		if (false == ManageScript.MyInformation.design.m_dicDesignSkill.TryGetValue(designChar.m_tDefaultSkill1, out designSkill))
			return false;

		byte Level = userCharacter.skillLevel;


		if (_partyType == PartyType.SingleStart)
		{
			if (designSkill[Level].m_bySkillType >= 16 && designSkill[Level].m_bySkillType <= 21)
			{
				return false;
			}

			if (designSkill[Level].m_byTarget == 2)
			{
				return true;
			}

			if (designSkill[Level].m_byTarget == 1 && isLeader)
			{
				return true;
			}

			return false;
		}

		if (designSkill[Level].m_bySkillType >= 16 && designSkill[Level].m_bySkillType <= 22)
		{
			return true;
		}

		if (designSkill[Level].m_bySkillType == 9)
		{
			return true;
		}

		if (designSkill[Level].m_bySkillType > 30)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Works out the AP cost shown on the Start button and shows it, or hides the AP widgets in
	/// multi mode. Single uses the stamina of stage entry 1 of the current main stage. A story
	/// tower charges the floor's stamina only when bit 3 of isTutorial is set. Daily and period
	/// towers take the stamina from the event manager. Multi and unmatched cases stay at 0.
	/// </summary>
	void SetUseAP()
	{
		_useAPCount = 0;
		switch (_partyType)
		{
		case PartyType.SingleStart:
			designData.stDesignMainStage mainStage;
			if (ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue(ManageScript.MyInformation.currentStageinTable, out mainStage))
			{
				_useAPCount = mainStage.m_dicDesignStage[1].m_nStamina; 
			}
			break;
				
		case PartyType.TowerStart:
			if (ManageScript.MyInformation.currentTowerType == MakeTower.towerType.tower_story)
			{
				designData.stDesignTower tower;
				if (ManageScript.MyInformation.design.m_dicDesignTower.TryGetValue(_towerCurrentFloor, out tower))
				{
					if (ManageScript.getIntToBit(ManageScript.MyInformation.isTutorial, 3)) 
					{
						_useAPCount = tower.m_nStamina;
					}
					else
					{
						_useAPCount = 0;
					}
				}
			}
			else
				if (ManageScript.MyInformation.currentTowerType == MakeTower.towerType.tower_daily)
			{
				_useAPCount = (short)ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getEventTower((short)_towerCurrentFloor).m_nStamina;
			}
			else
				if (ManageScript.MyInformation.currentTowerType == MakeTower.towerType.tower_period)
			{
				_useAPCount = (short)ManageScript.MyInformation._eventManager.getPeriodTower().getEventTower((short)_towerCurrentFloor).m_nStamina;
			}
			break;
				
		case PartyType.MultiStart:
			_useAPCount = 0;
			break;
		}

		UILabel label = null;
		GameObject start = transform.FindChild("Start").gameObject;
		start.transform.FindChild("MultiLabel").gameObject.SetActive(_partyType == PartyType.MultiStart ? true : false);
		Transform normalLabel = start.transform.FindChild("NormalLabel");
		normalLabel.gameObject.SetActive(_partyType != PartyType.MultiStart ? true : false);
		// Only non-multi modes get the AP cost, and the HaveAP text is filled from apSingle and
		// apMax.
		if (_partyType != PartyType.MultiStart)
		{
			label = normalLabel.FindChild("APUse").GetComponent<UILabel>();
			ManageScript.setLabelfromTable(6432, label);
			label.text = _useAPCount.ToString();
		}


		// 멀티 모드에서는 AP가 보이지 않는다.
		Transform ap = transform.FindChild("AP");
		ap.gameObject.SetActive(_partyType != PartyType.MultiStart ? true : false);
		if (_partyType != PartyType.MultiStart)
		{
			label = ap.FindChild("HaveAP").GetComponent<UILabel>();
			label.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6311].getString(), ManageScript.MyInformation.apSingle, ManageScript.MyInformation.apMax);
		}

	}
	
	/// <summary>
	/// In multi mode the game starts at once. Otherwise, Start shows "-cost" and plays the
	/// GameStartEffect sequence, which calls ManageScript.GameStart when it finishes, and the held
	/// AP text is rewritten with the current apSingle and apMax values.
	/// </summary>
	public void AddGameStartEffect()
	{
		if(_partyType == PartyType.MultiStart)
		{
			ManageScript.GameStart();
			return;
		}

		GameObject start = transform.FindChild("Start").gameObject;
		UILabel label = start.transform.FindChild("StartEffect").FindChild("Label").GetComponent<UILabel>();
		ManageScript.setLabelfromTable(6432, label);
		label.text = string.Format("-{0}", _useAPCount);

		AnimationSequence animation = start.AddComponent<AnimationSequence>();
		animation.PlaySequence("GameStartEffect", ManageScript.GameStart);

		if(_partyType != PartyType.MultiStart)
		{
			label = transform.FindChild("AP").FindChild("HaveAP").GetComponent<UILabel>();
			label.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6311].getString(), ManageScript.MyInformation.apSingle, ManageScript.MyInformation.apMax);
		}
	}

	/// <summary>
	/// Turns Start and Close on or off together. Disabled labels are greyed with no effect, and
	/// enabled labels get their look back through LanguageApply. In multi mode, `label` is not
	/// reassigned before the second block, so that block acts on the MultiLabel label again.
	/// </summary>
	public void EnableButton(bool isEnable)
	{
		UIButton btn = transform.FindChild("Start").GetComponent<UIButton>();
		btn.isEnabled = isEnable;

		UILabel label = null;
		if(_partyType == PartyType.MultiStart)
			label = btn.transform.FindChild("MultiLabel").FindChild("Label").GetComponent<UILabel>();
		else
			label = btn.transform.FindChild("NormalLabel").FindChild("Label").GetComponent<UILabel>();

		if(isEnable) 
		{
			label.GetComponent<LanguageApply>().Apply();
		}
		else 
		{
			label.color = Color.gray;
			label.effectStyle = UILabel.Effect.None; 
		}

		if(_partyType != PartyType.MultiStart)
		{
			label = btn.transform.FindChild("NormalLabel").FindChild("APUse").GetComponent<UILabel>();
		}
		if(isEnable) 
		{
			label.GetComponent<LanguageApply>().Apply();
		}
		else 
		{
			label.color = Color.gray;
			label.effectStyle = UILabel.Effect.None; 
		}

		btn = transform.FindChild("Close").GetComponent<UIButton>();
		btn.isEnabled = isEnable;
		label = btn.transform.FindChild("Label").GetComponent<UILabel>();
		if(isEnable)
		{             
			label.GetComponent<LanguageApply>().Apply();
		}
		else 
		{
			label.color = Color.gray;
			label.effectStyle = UILabel.Effect.None; 
		}
	}

	#region == Message ==
	public void PopupMessage(GameObject popupObj, UIButton btn)
	{
		if(btn.gameObject.name.Equals("Close")) {
			PopupManager.Instance.CloseFade(gameObject, null);
		}
		else if(btn.gameObject.name.Equals("Start")) {
			EnableButton(false);

			// A party change is sent to the server only when the chosen party differs from the
			// saved partyID; the start call for the mode follows either way.
			if(ManageScript.MyInformation.partyID != this._activeParty) {
				networkMain.Instance.net.SendCharacterActiveParty(this._activeParty);
			}

			if (this._partyType == PartyType.TowerStart) {
				//파티 체킹 후 이제 스테이지를 시작해도 좋습니다.
				ManageScene.m_Instance.m_MakeTower.OnStart();	
			}
			else if(this._partyType == PartyType.MultiStart) {
                ManageScene.m_Instance.m_MakeMulti.OnMultiStart(); // 멀티 시작
            }
			else {
				//파티 체킹 후 이제 스테이지를 시작해도 좋습니다.
				ManageScript.instance.scriptMakePopUpStage.OnStageStart();	//전투 시작
			}
		}
	}

	/// <summary>
	/// Maps the slot button name to its party number. An unknown name keeps the current party, and
	/// SetSlot then re-centres the grid on it and redraws the slots.
	/// </summary>
	void OnSlotChange(UIButton btn)
	{
		if(btn.gameObject.name.Equals("slot1")) {
			this._activeParty = 1;
		}
		else if(btn.gameObject.name.Equals("slot2")) {
			this._activeParty = 2;
		}
		else if(btn.gameObject.name.Equals("slot3")) {
			this._activeParty = 3;
		}
		else if(btn.gameObject.name.Equals("slot4")) {
			this._activeParty = 4;
		}
		else if(btn.gameObject.name.Equals("slot5")) {
			this._activeParty = 5;
		}

		SetSlot(this._activeParty, false);
	}
	#endregion
}
