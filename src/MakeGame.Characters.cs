/*
 * Builds the two combatants of a battle for MakeGame and then keeps the player's HP in step with
 * the battle. MakeCharacter instantiates the player's character root and an opponent root. The
 * opponent is another player's character in multi and multi_ai, and a monster otherwise. It picks
 * which slot character plays, sets names, HP and sprite layout for both sides, and ends by calling
 * CheckCharacterSkillEffect to switch on skill visuals. setMaxHp derives the player's maximum HP
 * from a base stat compounded by HP-up skills of the three slots. updateMyHP applies each HP
 * change, drives hit and bleeding effects and the HP bars, and on reaching zero hands off to
 * defeat handling for the current stage type. All of this shares state through
 * ManageScript.MyInformation, such as typeStage, the character slots, curHp, maxHp, curOtherHp and
 * curOtherId.
 */
using UnityEngine;
using System;





public partial class MakeGame : MonoBehaviour
{
	/// <summary>
	/// Runs top to bottom in a fixed order: the playing character must be chosen before its HP and
	/// name are read, and CheckCharacterSkillEffect runs last because it reads CurrentPlayCharacter
	/// and, in tower stages, the curOtherId written below. Each root is stored in a form field
	/// (formMyCharacter, then formCurrentMonster or formOtherCharacter) so other code can reach it
	/// later.
	/// </summary>
	public void MakeCharacter ()
	{
		// These three locals are reused for both sides; after each anchor lookup, menu is
		// repointed from the instantiated root to the anchor's own transform.
		Transform menu = null;
		UIAnchor anchor = null;
		UIStretch stretch = null;
		
		// 캐릭터 부분
		
		// my
		menu = Instantiate( ManageScene.m_Instance.m_PrefabSFX_OwnCharacter, new Vector3(0f, 0f, 25f), Quaternion.identity) as Transform;
		menu.name = string.Format("MyCharacterRoot");
		menu.parent = ManageScene.m_Instance.m_ParentObject_Hide1.transform;
		menu.gameObject.AddComponent<UIWidget>();
		
		// Stored before menu is repointed to the anchor, so this keeps the instantiated root
		// itself.
		formMyCharacter = menu;
		// Placeholder only; it is overwritten from the looked-up user character a few lines below.
		int nCharacterId = 1;
		// The first UISprite found under the root becomes the player's portrait and is styled
		// further down.
		UISprite tempCharacterImage = menu.gameObject.GetComponentInChildren<UISprite>();
		
		// In PvP the round counter picks the slot: round 0 uses slot 1, round 1 uses slot 2,
		// anything else uses slot 3, and a slot holding 0 or less is skipped. Example:
		// pvpPlayCount 0 with slot 1 empty falls through to the slot 3 test; if slot 3 is also
		// empty, CurrentPlayCharacter keeps whatever value it already had.
		if(ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai)
		{
			if(0 == ManageScript.MyInformation.pvpPlayCount && 0 < ManageScript.MyInformation.CurrentCharacterSlot1)
			{
				ManageScript.MyInformation.CurrentPlayCharacter = ManageScript.MyInformation.CurrentCharacterSlot1;
			}
			else if(1 == ManageScript.MyInformation.pvpPlayCount && 0 < ManageScript.MyInformation.CurrentCharacterSlot2)
			{
				ManageScript.MyInformation.CurrentPlayCharacter = ManageScript.MyInformation.CurrentCharacterSlot2;
			}
			else if(0 < ManageScript.MyInformation.CurrentCharacterSlot3)
			{
				ManageScript.MyInformation.CurrentPlayCharacter = ManageScript.MyInformation.CurrentCharacterSlot3;
			}
		}
		else
		{
			// Outside PvP the first slot always plays.
			ManageScript.MyInformation.CurrentPlayCharacter = ManageScript.MyInformation.CurrentCharacterSlot1;
		}

		stInstanceUserCharacter	tempUserChar;
		ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentPlayCharacter, out tempUserChar);
		// If the character id is missing from m_dicDesignCharacter, TryGetValue leaves this as a
		// default struct, and that default is what gets passed on to setMaxHp.
		designData.stDesignCharacter tempDesignChar = new designData.stDesignCharacter();
		ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentPlayCharacter), out tempDesignChar);
		ManageScript.MyInformation.setMaxHp(tempUserChar, tempDesignChar);

		// The player starts every battle at full HP, using whatever maxHp holds after the setMaxHp
		// call above.
		ManageScript.MyInformation.curHp = ManageScript.MyInformation.maxHp;

		nCharacterId = tempUserChar.characterId;
		
		
		// PvP shows the account's user name, while other modes show the character's localized
		// name. In that case the name language id must exist in m_dicDesignLanguage, because the
		// dictionary indexer throws when the key is absent.
		string stName = "";
		if(ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai )
		{
			stName = ManageScript.MyInformation.myInfo._m_User.m_strUserName;
		}
		else
		{
			designData.stDesignLanguage tl = new designData.stDesignLanguage();
			tl = ManageScript.MyInformation.design.m_dicDesignLanguage[tempDesignChar.m_nNameLanguageId];
			
			stName = tl.getString();
		}
		
		
		updateMyName(stName,30);
		
		// Falls back to the atlas of character 1 when no bundle exists for this id, but the sprite
		// name below still uses the real id. Example: id 7 with no bundle loads the prefab_c1
		// atlas and asks it for sprite "c7".
		if(null == AssetBundleManager.Instance.GetAssetBundle("characterList/" ,"prefab_c"+nCharacterId))
		{
			tempCharacterImage.atlas = (AssetBundleManager.Instance.GetAssetBundle("characterList/" ,"prefab_c1") as GameObject).GetComponent<UIAtlas>();
		}
		else
		{
			tempCharacterImage.atlas = (AssetBundleManager.Instance.GetAssetBundle("characterList/" ,"prefab_c" + nCharacterId) as GameObject).GetComponent<UIAtlas>();
		}
		tempCharacterImage.spriteName = string.Format("c"+nCharacterId);
		// A vertical filled sprite at 0.6 draws only 60% of the image height, and invert reverses
		// the end from which that fill starts.
		tempCharacterImage.type = UISprite.Type.Filled;
		tempCharacterImage.fillDirection = UISprite.FillDirection.Vertical;
		tempCharacterImage.invert = true;
		tempCharacterImage.fillAmount = 0.6f;

		tempCharacterImage.depth = -11;
		tempCharacterImage.pivot = UIWidget.Pivot.Center;
		
		
		anchor = menu.gameObject.GetComponentInChildren<UIAnchor>();
		menu = anchor.transform;
		anchor.side = UIAnchor.Side.TopLeft;
		// Both offsets come from the gap between the relative size 0.46 and its width-adjusted
		// height. Example: if the helper returns 0.40 on a 1000 px tall screen, pixelOffset.y is
		// 30 px (half the gap) and borderPadding.y below is 60 px (the whole gap).
		anchor.pixelOffset = new Vector2(0f, (0.46f - ManageScript.getRelativeHeightSizeFromTargetWidth(0.46f))/2 * MyScreen.height);
		
		stretch = menu.gameObject.GetComponent<UIStretch>();
		stretch.style = UIStretch.Style.Both;
		stretch.borderPadding = new Vector2(0.0F, (0.46f - ManageScript.getRelativeHeightSizeFromTargetWidth(0.46f))*MyScreen.height);
		

		// Fixed size and local position are applied after the anchor and stretch setup, using the
		// sprite reached through tempCharacterImage rather than menu.
		tempCharacterImage.SetDimensions(498,497);
		tempCharacterImage.transform.localPosition = new Vector3(-248,392,tempCharacterImage.transform.localPosition.z);

		// Resets the id so the opponent's side starts from the same default as the player's did.
		nCharacterId = 1;
		if(ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai)
		{
			menu = Instantiate(ManageScene.m_Instance.m_PrefabSFX_OtherCharacter, new Vector3(0f, 0f, 25f), Quaternion.identity) as Transform;
		}
		else
		{
			menu = Instantiate(ManageScene.m_Instance.m_PrefabSFX_Monster, new Vector3(0f, 0f, 25f), Quaternion.identity) as Transform;
		}
		menu.name = string.Format("OtherCharacterRoot");
		menu.parent = ManageScene.m_Instance.m_ParentObject_Hide1.transform;
		menu.gameObject.AddComponent<UIWidget>();
		
		
		// Unlike the player's anchor, this one is set to keep re-anchoring instead of running a
		// single time.
		anchor = menu.gameObject.GetComponentInChildren<UIAnchor>();
		menu = anchor.transform;
		anchor.runOnlyOnce = false;
		
		stretch = menu.gameObject.GetComponent<UIStretch>();
		
		
		stretch.style = UIStretch.Style.Both;
		
		// In debug builds the stretch keeps recalculating every update; otherwise it sizes itself
		// once.
		if(ManageScript.isDebug)
		{
			stretch.runOnlyOnce = false;	
		}
		else
		{
			stretch.runOnlyOnce = true;
		}
		
		UISprite tempSprite;
		
		
		// The tutorial check comes before the stage-type checks, so a tutorial scene always gets a
		// random monster, even if typeStage says multi.
		if(ManageScript.MyInformation.SceneEquals("tutorial"))
		{
			
			tempSprite = menu.gameObject.GetComponent<UISprite>();
			tempSprite.type = UISprite.Type.Simple;
			
			tempSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("monster_renewal_01/" ,"prefab_monster_m_01") as GameObject).GetComponent<UIAtlas>();
			
			tempSprite.pivot = UIWidget.Pivot.TopLeft;
			
			tempSprite.depth = -11;

			// Used as the monster's HP whenever the selected id has no entry in
			// m_dicDesignMonster.
			int monsterHp = 1000;
			MyDebug.Log("MakeCharacter " + ManageScript.MyInformation.design.m_dicDesignMonster.Count);
			selectMonster = getRandomMonster();
			MyDebug.Log("MakeCharacter " + selectMonster);
			if(ManageScript.MyInformation.design.m_dicDesignMonster.ContainsKey((short)selectMonster))
			{
				designData.stDesignMonster designMonster = new designData.stDesignMonster();
				if(ManageScript.MyInformation.design.m_dicDesignMonster.TryGetValue((short)selectMonster,out designMonster ))
				{
					monsterHp = designMonster.m_tHp;
					
					designData.stDesignLanguage tl = new designData.stDesignLanguage();
					tl = ManageScript.MyInformation.design.m_dicDesignLanguage[designMonster.m_nNameLanguageId];
					
					updateOtherName(tl.getString(), 30);
				}
			}
			
			tempSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("monster_renewal_01/" ,"prefab_monster_m_01") as GameObject).GetComponent<UIAtlas>();
			tempSprite.spriteName = designData.getMonsterImage((short)selectMonster);
			tempSprite.pivot = UIWidget.Pivot.Center;
			
			// The tutorial monster always starts at full HP, with current and maximum set to the
			// same value.
			ManageScript.MyInformation.curOtherHp = ManageScript.MyInformation.maxOtherHp = monsterHp;
			stretch.relativeSize = new Vector2(0.463f, 0.231f);
			stretch.borderPadding = new Vector2(0.0F, (0.231f - ManageScript.getRelativeHeightSizeFromTargetWidth(0.231f))*MyScreen.height);
			
			// Converts screen fractions into centre-origin local coordinates. Example: on
			// 1280x720, x = 0.769*1280 - 640 = 344.32 and y = -0.114*720 + 360 = 277.92.
			menu.localPosition = new Vector3( MyScreen.width * 0.769f - MyScreen.width / 2f, MyScreen.height * -0.114f + MyScreen.height / 2f, menu.localPosition.z);
			
			// menu is the anchor's transform here, so the field receives the anchor's parent.
			formCurrentMonster = menu.parent;

		}
		else if (ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai)
		{
			// The opponent's character id comes from the PvP match data; unlike the player's
			// portrait above, there is no fallback atlas here.
			nCharacterId = ManageScript.MyInformation.tPvpOtherCharacter;
			
			tempSprite = menu.gameObject.GetComponent<UISprite>();
			tempSprite.type = UISprite.Type.Simple;
			tempSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("characterList/" ,"prefab_c" + nCharacterId) as GameObject).GetComponent<UIAtlas>();
			tempSprite.spriteName = string.Format("c"+nCharacterId);
			tempSprite.type = UISprite.Type.Filled;
			tempSprite.fillDirection = UISprite.FillDirection.Vertical;
			tempSprite.invert = true;
			tempSprite.fillAmount = 0.6f;
			
			tempSprite.depth = -11;
			// The displayed name is the opponent's user name, but it is only set when that
			// character id exists in the design table.
			if(ManageScript.MyInformation.design.m_dicDesignCharacter.ContainsKey(ManageScript.MyInformation.tPvpOtherCharacter))
			{
				designData.stDesignCharacter designCharacter = new designData.stDesignCharacter();
				if(ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(ManageScript.MyInformation.tPvpOtherCharacter, out designCharacter ))
				{
					updateOtherName(ManageScript.MyInformation.strPvpOtherName,30);
				}
			}
			tempSprite.pivot = UIWidget.Pivot.Center;
			
			
			// Uses the same 0.46-based anchor offset and border padding as the player's portrait,
			// so both PvP characters are laid out alike.
			anchor.side = UIAnchor.Side.TopLeft;
			anchor.pixelOffset = new Vector2(0f, (0.46f - ManageScript.getRelativeHeightSizeFromTargetWidth(0.46f))/2 * MyScreen.height);
			
			
			stretch.borderPadding = new Vector2(0.0F, (0.46f - ManageScript.getRelativeHeightSizeFromTargetWidth(0.46f))*MyScreen.height);
			
			
			formOtherCharacter = menu.parent;
		}
		else
		{
			// ai
			
			tempSprite = menu.gameObject.GetComponent<UISprite>();
			
			tempSprite.type = UISprite.Type.Simple;
			
			tempSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("monster_renewal_01/" ,"prefab_monster_m_01") as GameObject).GetComponent<UIAtlas>();
			
			
			tempSprite.depth = -11;
			
			int monsterHp = 1000;
			// 선택한 기사단의 정보를 받는다.
			if(ManageScript.MyInformation.isExistsSingleData() && selectMonster > 0)
			{
			}
			else
			{
				// A remembered monster is kept only when saved single-stage data exists and the id
				// is positive; otherwise the selection is cleared to 0.
				selectMonster = 0;
			}
			
			
			if(ManageScript.MyInformation.typeStage == eStageType.tower)
			{
				// Tower floors take monsters from floorMonsterQueue in order, until the queue is
				// empty or the kill count reaches nTowerMonsterTotalCount.
				if(floorMonsterQueue.Count > 0 && nTowerMonsterTotalCount - ManageScene.m_Instance.m_MakeGame.killMonster != 0)
				{
					selectMonster = floorMonsterQueue.Dequeue();
					updateMonsterGauge();
				}
				else
				{
					// When no monster remains, the floor is flagged clear, the tower door sprite
					// is changed, and the selection becomes 0, which then goes through the same
					// design lookup below.
					isFloorMonsterClear = true;
					UISprite tempSprite2 = tower_door_form.gameObject.GetComponent<UISprite>();
					tempSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("monster_renewal_01/" ,"prefab_monster_m_01") as GameObject).GetComponent<UIAtlas>();
					tempSprite2.spriteName = string.Format("m{0}",62);
					
					selectMonster = 0;
				}

				// If the selected id is not in the design table, monsterHp stays at 1000, the name
				// is not updated, and no AiInstance is attached.
				if(ManageScript.MyInformation.design.m_dicDesignMonster.ContainsKey((short)selectMonster))
				{
					designData.stDesignMonster designMonster = new designData.stDesignMonster();
					if(ManageScript.MyInformation.design.m_dicDesignMonster.TryGetValue((short)selectMonster,out designMonster ))
					{
						// 캐릭터 정의 부분, HP와 Lv 정도 있다.
						monsterHp = designMonster.m_tHp;
						
						updateOtherName(ManageScript.MyInformation.design.m_dicDesignLanguage[designMonster.m_nNameLanguageId].getString(), 30);
						
						// The AI component goes on the anchor object. It is set up with the tower
						// state, the monster's AI id and id, the crash count, and the current
						// puzzle dimensions.
						AiInstance ai = menu.gameObject.AddComponent<AiInstance>();
						ai.initializeAI(AiInstance.eObjectState.ai_state_tower,
						                designMonster.m_tAiId,
						                designMonster.m_tId,
						                ManageScript.MyInformation.tTotalCrashCount,
						                ManageScript.MyInformation.byPuzzleSizeX,
						                ManageScript.MyInformation.byPuzzleSizeY,
						                null);
					}
				}

				// Records the opponent id, or 0 after a cleared floor. CheckCharacterSkillEffect
				// passes this value to the attribute calculation.
				ManageScript.MyInformation.curOtherId = (short)selectMonster;
				
			}
			else
			{
				MyDebug.Log("MakeCharacter " + ManageScript.MyInformation.design.m_dicDesignMonster.Count);
				
				if(ManageScript.MyInformation.isExistsSingleData() && selectMonster > 0)
				{
				}
				else
				{
					// Normal stages keep a saved positive selection and otherwise roll a random
					// monster.
					selectMonster = getRandomMonster();
				}
				
				if(ManageScript.MyInformation.design.m_dicDesignMonster.ContainsKey((short)selectMonster))
				{
					designData.stDesignMonster designMonster = new designData.stDesignMonster();
					if(ManageScript.MyInformation.design.m_dicDesignMonster.TryGetValue((short)selectMonster,out designMonster ))
					{
						// 캐릭터 정의 부분, HP와 Lv 정도 있다.
						monsterHp = designMonster.m_tHp;
						
						updateOtherName(ManageScript.MyInformation.design.m_dicDesignLanguage[designMonster.m_nNameLanguageId].getString(), 30);
					}
				}
			}
			
			tempSprite.pivot = UIWidget.Pivot.Center;
			
			tempSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("monster_renewal_01/" ,"prefab_monster_m_01") as GameObject).GetComponent<UIAtlas>();
			tempSprite.spriteName = designData.getMonsterImage((short)selectMonster);
			
			// On a retry the remembered monster HP is restored. Otherwise a positive curOtherHp is
			// carried over and only the maximum is refreshed. Example: with monsterHp 800, a
			// carried curOtherHp of 350 stays at 350/800, while a curOtherHp of 0 becomes 800/800.
			if(ManageScript.MyInformation.isRetryCount > 0)
			{
				ManageScript.MyInformation.maxOtherHp = monsterHp;
				ManageScript.MyInformation.curOtherHp = ManageScript.MyInformation.retryMonsterHp;
			}
			else
			{
				if(0 < ManageScript.MyInformation.curOtherHp)
				{
					ManageScript.MyInformation.maxOtherHp = monsterHp;
				}
				else
				{
					ManageScript.MyInformation.curOtherHp = ManageScript.MyInformation.maxOtherHp = monsterHp;
				}
			}
			
			
			anchor.side = UIAnchor.Side.TopLeft;
			
			// Only the border padding is set for the AI monster; its anchor pixelOffset is left as
			// the prefab had it.
			stretch.borderPadding = new Vector2(0.0F, (0.231f - ManageScript.getRelativeHeightSizeFromTargetWidth(0.231f))*MyScreen.height);
			
			formCurrentMonster = menu.parent;
		}

		// Runs after both sides exist, because the skill effects depend on the playing character
		// and opponent chosen above.
		CheckCharacterSkillEffect();
	}
	

	
	
	// 여기가 스킬 이펙트 보여주는 부분
	private void CheckCharacterSkillEffect()
	{
		// getSkill writes into these by ref on every call, so after several calls they hold only
		// the last call's outputs; this method does not read them.
		short skillAction = 0;
		int skillValue = 0;
		float fTemp = 0f;
		// The player's skills 18, 19 and 21 are checked in tower, multi_ai and multi. Each check
		// passes the playing character plus the id and skill level of all three slots, and a true
		// result switches on the matching effect.
		if(eStageType.tower == ManageScript.MyInformation.typeStage || eStageType.multi_ai == ManageScript.MyInformation.typeStage || eStageType.multi == ManageScript.MyInformation.typeStage )
		{
			if(ManageScript.MyInformation.design.getSkill( 18,
			                                              ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentPlayCharacter),
			                                              ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1),
			                                              ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1),
			                                              ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2),
			                                              ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2),
			                                              ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3),
			                                              ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3),
			                                              ref skillAction,
			                                              ref skillValue))
			{
				SkillPoisonEffect(true);
			}
			if(ManageScript.MyInformation.design.getSkill( 19,
			                                              ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentPlayCharacter),
			                                              ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1),
			                                              ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1),
			                                              ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2),
			                                              ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2),
			                                              ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3),
			                                              ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3),
			                                              ref skillAction,
			                                              ref skillValue))
			{
				SkillDotHealEffect(false);
			}
			// The attribute value is taken with the player as the first side (true, player,
			// opponent); skill 21's effect is only considered when this value exceeds 1.
			fTemp = BattleCalculation.getAttributeStatValue( true,
			                                                ManageScript.MyInformation.typeStage,
			                                                ManageScript.MyInformation.CurrentPlayCharacter,
			                                                ManageScript.MyInformation.curOtherId);
			
			if(1f < fTemp)
			{
				if(ManageScript.MyInformation.design.getSkill( 21,
				                                              ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentPlayCharacter),
				                                              ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1),
				                                              ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1),
				                                              ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2),
				                                              ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2),
				                                              ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3),
				                                              ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3),
				                                              ref skillAction,
				                                              ref skillValue))
				{
					SkillCounterEffect(false);
				}
			}
		}
		
		
		// Only real PvP checks the opponent's skills, using the opponent's character and slot data
		// from the match. The boolean passed to each effect is the reverse of the player's case.
		if(eStageType.multi == ManageScript.MyInformation.typeStage )
		{
			if(ManageScript.MyInformation.design.getSkill(   18,
			                                              ManageScript.MyInformation.tPvpOtherCharacter,
			                                              ManageScript.MyInformation.tOtherCharId1,
			                                              (byte)ManageScript.MyInformation.tOtherSkillLevel1,
			                                              ManageScript.MyInformation.tOtherCharId2,
			                                              (byte)ManageScript.MyInformation.tOtherSkillLevel2,
			                                              ManageScript.MyInformation.tOtherCharId3,
			                                              (byte)ManageScript.MyInformation.tOtherSkillLevel3,
			                                              ref skillAction,
			                                              ref skillValue))
			{
				SkillPoisonEffect(false);
			}
			if(ManageScript.MyInformation.design.getSkill(   19,
			                                              ManageScript.MyInformation.tPvpOtherCharacter,
			                                              ManageScript.MyInformation.tOtherCharId1,
			                                              (byte)ManageScript.MyInformation.tOtherSkillLevel1,
			                                              ManageScript.MyInformation.tOtherCharId2,
			                                              (byte)ManageScript.MyInformation.tOtherSkillLevel2,
			                                              ManageScript.MyInformation.tOtherCharId3,
			                                              (byte)ManageScript.MyInformation.tOtherSkillLevel3,
			                                              ref skillAction,
			                                              ref skillValue))
			{
				SkillDotHealEffect(true);
			}
			// Mirrors the player's call with the sides swapped: false, with the opponent id first
			// and the player's character second.
			fTemp = BattleCalculation.getAttributeStatValue( false,
			                                                ManageScript.MyInformation.typeStage,
			                                                ManageScript.MyInformation.curOtherId,
			                                                ManageScript.MyInformation.CurrentPlayCharacter);
			
			if(1f < fTemp)
			{
				if(ManageScript.MyInformation.design.getSkill(   21,
				                                              ManageScript.MyInformation.tPvpOtherCharacter,
				                                              ManageScript.MyInformation.tOtherCharId1,
				                                              (byte)ManageScript.MyInformation.tOtherSkillLevel1,
				                                              ManageScript.MyInformation.tOtherCharId2,
				                                              (byte)ManageScript.MyInformation.tOtherSkillLevel2,
				                                              ManageScript.MyInformation.tOtherCharId3,
				                                              (byte)ManageScript.MyInformation.tOtherSkillLevel3,
				                                              ref skillAction,
				                                              ref skillValue))
				{
					SkillCounterEffect(true);
				}
			}
		}
		
	} 





	/// <summary>
	/// Starts from BattleCalculation.getMaxHp for the character's id and exp. It then walks slots
	/// 1, 2 and 3 in order, and each HP-up skill with a positive value that belongs to the playing
	/// character or targets the whole expedition multiplies the running total. The result is stored
	/// in maxHp; curHp is not touched here.
	/// </summary>
	public void setMaxHp(
		stInstanceUserCharacter		userCharacter,
		designData.stDesignCharacter	designCharacter
	)
	{
		int maxhp = 0;
		
		maxhp = BattleCalculation.getMaxHp(userCharacter.characterId, userCharacter.exp);
		
		
		designData.stDesignSkill tSkillData = ManageScript.MyInformation.getCharacterSkill(ManageScript.MyInformation.CurrentCharacterSlot1);
		
		if(tSkillData.m_bySkillType == (byte)eAttributeStatType.attributeStat_Up_HP
		   && 0f < tSkillData.m_fValue )
		{
			if(ManageScript.MyInformation.CurrentPlayCharacter == ManageScript.MyInformation.CurrentCharacterSlot1 ||
			   tSkillData.m_byTarget == (byte)eSkillTarget.expedition)
			{
				// Bonuses compound and truncate at every step. Example: a base of 1001 with a 10%
				// slot-1 bonus becomes (int)1101.1 = 1101, and a further 5% expedition bonus from
				// slot 3 gives (int)1156.05 = 1156.
				maxhp = (int)(( maxhp * (100f + tSkillData.m_fValue) )/100);
			}
		}
		
		
		tSkillData = ManageScript.MyInformation.getCharacterSkill(ManageScript.MyInformation.CurrentCharacterSlot2);
		
		if(tSkillData.m_bySkillType == (byte)eAttributeStatType.attributeStat_Up_HP
		   && 0f < tSkillData.m_fValue)
		{
			if(ManageScript.MyInformation.CurrentPlayCharacter == ManageScript.MyInformation.CurrentCharacterSlot2 ||
			   tSkillData.m_byTarget == (byte)eSkillTarget.expedition)
			{
				maxhp = (int)(( maxhp * (100f + tSkillData.m_fValue) )/100);
			}
		}
		
		tSkillData = ManageScript.MyInformation.getCharacterSkill(ManageScript.MyInformation.CurrentCharacterSlot3);
		
		if(tSkillData.m_bySkillType == (byte)eAttributeStatType.attributeStat_Up_HP
		   && 0f < tSkillData.m_fValue)
		{
			if(ManageScript.MyInformation.CurrentPlayCharacter == ManageScript.MyInformation.CurrentCharacterSlot3 ||
			   tSkillData.m_byTarget == (byte)eSkillTarget.expedition)
			{
				maxhp = (int)(( maxhp * (100f + tSkillData.m_fValue) )/100);
			}
		}

		// The result is never below 1, which also keeps the curHp/maxHp divisions in updateMyHP
		// away from zero.
		if(maxhp < 1)
		{
			maxhp = 1;
		}

		MyDebug.Log(maxhp);
		
		ManageScript.MyInformation.maxHp = maxhp;
	}

	
	/// <summary>
	/// hp is a signed change: negative values are damage and positive values are healing. Zero, or
	/// a missing HP sprite, returns before any state changes, so nothing is saved or redrawn.
	/// </summary>
	public void updateMyHP( int hp)
	{
		if(null == nguiSpriteMyHP)
		{
			return;
		}

		if(hp == 0)
		{
			return;
		}

		// Hit effects play only for damage the player survives; a lethal hit skips the blood and
		// hit-move effects, though the hit sound further down still plays.
		if(hp < 0 && ManageScript.MyInformation.curHp + hp > 0 )
		{
			sfxBattle.blood();
			
			if(ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai)
			{
				sfxBattle.setSFX(ManageSFXBattle.SFXtype.sfx_own_hit);
			}
			else if (-hp / (float)ManageScript.MyInformation.maxOtherHp > 0.33f) 
			{
				sfxBattle.setSFX(ManageSFXBattle.SFXtype.sfx_own_hit);
			}
			else 
			{
				sfxBattle.setSFX(ManageSFXBattle.SFXtype.sfx_own_multi_hit);
			}

			sfxBattle.hitMove(ManageSFXBattle.SFXtype.sfx_own_action);
		}

		ManageScript.MyInformation.curHp += hp;
		
		// Clamps HP to the range 0 to maxHp, so overkill stops at 0 and overhealing stops at the
		// maximum.
		ManageScript.MyInformation.curHp = Mathf.Max ( 0, ManageScript.MyInformation.curHp ) ;
		ManageScript.MyInformation.curHp = Mathf.Min ( ManageScript.MyInformation.maxHp ,ManageScript.MyInformation.curHp) ;

		if(null != myHpLabel)
		{
			myHpLabel.text = string.Format( "" + ManageScript.MyInformation.curHp);
		}
		
		// The continuous bleeding effect runs at or below 30% HP and is stopped on any update
		// above that, so healing past 30% turns it off.
		if((float)ManageScript.MyInformation.curHp/(float)ManageScript.MyInformation.maxHp <= 0.3f)
		{
			MyDebug.Log("" + (float)ManageScript.MyInformation.curHp/(float)ManageScript.MyInformation.maxHp);
			sfxBattle.bloodIng();
		}
		else
		{
			MyDebug.Log("" + (float)ManageScript.MyInformation.curHp/(float)ManageScript.MyInformation.maxHp);
			sfxBattle.stopBloodIng();
		}
		
		
		if(0 > hp)
		{
			//	 방어 소리
			ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___character_hit_01);
		}

		float _fTemp = 1f * ManageScript.MyInformation.curHp / ManageScript.MyInformation.maxHp ;

		nguiSpriteMyHP.fillAmount = _fTemp;

		// Passes the gap between the back bar's current fill and the new front fill. Example: a
		// back fill of 0.8 and a new fill of 0.5 passes 0.3.
		setMyHpFillAmount(nguiSpriteMyHpBack.fillAmount - _fTemp);
		
		// Normal stages persist single-stage data after every HP change.
		if(ManageScript.MyInformation.typeStage == eStageType.normal)
		{
			ManageScript.MyInformation.SaveSingleData();
		}

		// At zero HP, the tutorial and real PvP return here without any defeat handling.
		if(0 >= ManageScript.MyInformation.curHp )
		{
			if(ManageScript.MyInformation.SceneEquals("tutorial") )
			{
				return;
			}

			else if ( ManageScript.MyInformation.typeStage == eStageType.multi)
			{
				return;
			}
			else if( ManageScript.MyInformation.typeStage == eStageType.multi_ai )
			{
				// The isStartResetAIwin and isStartResetAIlose flags make sure repeated zero-HP
				// updates start the reset coroutine only once per loss.
				if(isStartResetAIwin || isStartResetAIlose)
				{
					return;
				}

				isStartResetAIwin = true;

				ManageScript.MyInformation.byPuzzleSizeX = (byte)NGUITools.RandomRange(10,12);
				ManageScript.MyInformation.byPuzzleSizeY = (byte)NGUITools.RandomRange(10,12);
				// 내가 졌으니 결과는 0
				ManageScript.MyInformation.pvpPlayCount++;
				ManageScript.MyInformation.pvpResult[ManageScript.MyInformation.pvpPlayCount-1] = 0;

				StartCoroutine("resetAIwin");
				return;
			}


			// objIgnore is destroyed and cleared on this defeat path, and also in the surviving
			// branch at the end, so any HP update except the early returns removes it.
			if(null != ManageSFXBattle.objIgnore)
			{
				UnityEngine.Object.Destroy(ManageSFXBattle.objIgnore);
				ManageSFXBattle.objIgnore = null;
			}

			// Test mode skips the fail flow: it resets the stage and returns to worldMap, going
			// through ManageScript.ChangeScene when its instance exists and loading the level
			// directly otherwise.
			if(ManageScript.MyInformation.isSingleTestMode)
			{
				ManageScript.MyInformation.resetStage(false);
				
				if(true == Application.loadedLevelName.Equals("game") )
				{
					if(null != ManageScript.instance )
					{
						ManageScript.ChangeScene("worldMap");
					}
					else
					{
						Application.LoadLevel("worldMap");
					}
				}
			}
			else
			{
				// The stage timer stops on every remaining defeat path, before any popup or scene
				// change.
				isTimerStart = false;
				
				if(ManageScript.MyInformation.typeStage != eStageType.tower )
				{
					ManageScript.MyInformation.SetIsStageClear(false);
					ManageScript.instance.PauseBackgroundSound();
					ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___stage_fail_01 );
				}

				if(ManageScript.MyInformation.typeStage == eStageType.tower )
				{
					// A tower run continues with another character while one remains; only when
					// none remain is the stage failed and the door closed.
					if(checkRemainCharacter())
					{
						changeTowerCharacter();
					}
					else
					{
						ManageScript.MyInformation.SetIsStageClear(false);
						ManageScript.instance.PauseBackgroundSound();
						ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___stage_fail_01 );
						
						sfxOpenDoor.OnDoorRightOff();
						
						//puzzle tutorial 마지막 시점
						if(isFloorMonsterClear && !ManageScript.getIntToBit(ManageScript.MyInformation.isTutorial, 6))
						{
							OnNextTower4Tutorial();
							
						}
						// puzzle tutorial 마지막이X 중간에 다음층 버튼 클릭 했을 경우 아래 분기로 처리
						else if(!isFloorMonsterClear && !ManageScript.getIntToBit(ManageScript.MyInformation.isTutorial, 7))
						{
							OnNextTower5Tutorial();
						}
						else
						{
							OnCancleTowerRetry();
						}
					}
				}
				else
				{
					// Normal stages mark the puzzle's crash phase as ended before deciding between
					// the retry popup and discarding saved data.
					if(null != MakePuzzle.instance )
					{
						MakePuzzle.instance.isCrashEnd = true;
					}
					
					// The retry popup appears only when no other top popup is open and the puzzle
					// is not already clear; otherwise the saved single-stage data is deleted.
					if(null == ManageScript.instance.TopPopUpObject && !MakePuzzle.instance.isClear())
					{
						// 일반 게임일때
						if(null != ManageScene.m_Instance.m_MakeGame)
						{
							ManageScene.m_Instance.m_MakeGame.appearResource();
						}
						
						ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
						TopPopUpSingleRetry TPC = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSingleRetry>();
						TPC.popupType = MakeTopPopUp.ePopUpType.popup_ok_cancle_view_item;
						TPC.scriptToInvoke = ManageScene.m_Instance.m_MakeGame;
						TPC.itemSpriteName = "Resurrection_icon";
						// The popup's callbacks are passed as method-name strings on MakeGame, so
						// they must stay in step with those method names.
						TPC.OKmethodToInvoke = "OnOKSingleRetry";
						TPC.OK2methodToInvoke = "OnCancleSingleRetry";
						TPC.OK3methodToInvoke = "OnHintSingleRetry";
						TPC.step = TopPopUpSingleRetry.stepType.step1_try;
						TPC.showTopPopUp();
						isTimerStart = false;
						ManageScene.m_Instance.m_MakeGame.showArrow(false);
						ManageScene.m_Instance.m_MakeGame.showTrailCurve(false);
					}
					else
					{
						ManageScript.MyInformation.DeleteSingleData();
					}
				}

			}		
		}else
		{
			if(null != ManageSFXBattle.objIgnore)
			{
				UnityEngine.Object.Destroy(ManageSFXBattle.objIgnore);
				ManageSFXBattle.objIgnore = null;
			}
		}
		
	}
}
