/*
 * Places skill blocks on puzzle cells after a combo, and refreshes the three item slot counters.
 * activeSkill reads the current character's skill, turns the combo count into a number of blocks,
 * picks that many distinct random cells from MakePuzzle's crashed-cell dictionary, and calls
 * makeSkillBlock for each. makeSkillBlock records the skill type and value in shared fields,
 * builds a clickable, pulsing sprite anchored to the cell and, if the cell's sprite is enabled,
 * spawns a one-shot effect sized to that cell. refreshItemCount writes each slot count into its
 * label and switches the slot icon on whether the count is above zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class MakeGame : MonoBehaviour {

	/// <summary>
	/// Sets byCurrentSkillType and nCurrentSkillValue before any early return, so those fields
	/// change even when no block is built.
	/// </summary>
	public void makeSkillBlock (byte skillType, int skillValue, int indexX, int indexY) {
		
		byCurrentSkillType = skillType;
		nCurrentSkillValue = skillValue;

		// Returns without creating anything if there is no puzzle instance, the cell has no form,
		// or the current character has no design entry.
		if (null == MakePuzzle.instance) {return;}
		
		MakePuzzle.stPuzzle puzzle = MakePuzzle.instance.getPuzzle (indexX, indexY);
		if (null == puzzle.form) {return;}
		
		if (!ManageScript.MyInformation.design.m_dicDesignCharacter.ContainsKey (ManageScript.MyInformation.getCharacterIdFromCharIdx (ManageScript.MyInformation.CurrentPlayCharacter))) {return;}
		designData.stDesignCharacter designCharacter = new designData.stDesignCharacter ();
		if (!ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue (ManageScript.MyInformation.getCharacterIdFromCharIdx (ManageScript.MyInformation.CurrentPlayCharacter), out designCharacter)) {return;}
		
		Transform tfObject = null;
		UISprite uiSprite = null;
		InvokeSkill invokeSkill = null;
		UIAnchor uiAnchor = null;
		UIStretch uiStretch = null;
		ManageSFX manageSFX = null;
		TweenScale tweenScale = null;
		
		// The block goes under objParentSkillBlock at local z 10 on the WorldMap layer, using the
		// atlas from the character asset bundle.
		tfObject = (Transform)Instantiate (PrefabNGUIObject, Vector3.zero, Quaternion.identity);
		tfObject.name = string.Format ("Skill");
		tfObject.parent = objParentSkillBlock.transform;
		NGUITools.SetLayer (tfObject.gameObject, LayerMask.NameToLayer ("WorldMap"));
		tfObject.localPosition = new Vector3 (0.0f, 0.0f, 10.0f);
		uiSprite = tfObject.gameObject.GetComponent<UISprite> ();
		uiSprite.atlas = ((GameObject) AssetBundleManager.Instance.GetAssetBundle("characterList_renewal/","prefab_character-i")).GetComponent<UIAtlas>();
		// The image comes from the character's default skill 1 at level 1, not from the skillType
		// argument.
		designData.stDesignSkill designSkill = ManageScript.MyInformation.design.getSkill (designCharacter.m_tDefaultSkill1, (byte)1);
		uiSprite.spriteName = string.Format ("" + designSkill.m_strImage);
		uiSprite.type = UISprite.Type.Simple;
		uiSprite.depth = 1;
		uiSprite.pivot = UIWidget.Pivot.Center;
		// SetDimensions runs after MakePixelPerfect so the square puzzleSize replaces the sprite's
		// native size.
		uiSprite.MakePixelPerfect ();
		uiSprite.SetDimensions (MakePuzzle.puzzleSize, MakePuzzle.puzzleSize);
		uiSprite.SetAnchor (puzzle.form);

		
		// InvokeSkill is pointed at itself with the method name "OnSkillBlock", and objSkill holds
		// the block object.
		invokeSkill = tfObject.gameObject.AddComponent<InvokeSkill>();
		invokeSkill.scriptWithMethodToInvoke = invokeSkill;
		invokeSkill.methodToInvoke = "OnSkillBlock";
		invokeSkill.objSkill = tfObject.gameObject;
		// Scales between 1 and 0.7 on x and y every 0.2 seconds, back and forth.
		tweenScale = tfObject.gameObject.AddComponent<TweenScale>();
		tweenScale.from = new Vector3 (1.0f, 1.0f, 1.0f);
		tweenScale.to = new Vector3 (0.7f, 0.7f, 1.0f);
		tweenScale.duration = 0.2f;
		tweenScale.style = UITweener.Style.PingPong;

		// uiSprite now holds the cell's own sprite. If that sprite is disabled, the block stays
		// but no effect is spawned.
		uiSprite = puzzle.form.gameObject.GetComponent<UISprite>();
		
		if (!uiSprite.enabled) return;
		// 블랭크는 빠짐.
		// 타임 오버 되었을 때도 빠짐.
		
		tfObject = (Transform)Instantiate (ManageScene.m_Instance.m_PrefabSFX_SkillBlock_Make, Vector3.zero, Quaternion.identity);
		tfObject.name = string.Format ("Skill Make SFX");
		tfObject.parent = ManageScene.m_Instance.m_ParentObject_PuzzleSFX.transform;
		ManageScript.changeLayersRecursively (tfObject, LayerMask.NameToLayer ("PuzzleFX"));
		
		uiAnchor = tfObject.gameObject.AddComponent<UIAnchor>();
		// In debug the anchor and stretch keep updating every frame. Otherwise they place the
		// effect once.
		if (ManageScript.isDebug) uiAnchor.runOnlyOnce = false;
		else uiAnchor.runOnlyOnce = true;
		uiAnchor.side = UIAnchor.Side.Center;
		uiAnchor.container = puzzle.form.gameObject;
		
		uiStretch = tfObject.gameObject.AddComponent<UIStretch>();
		if (ManageScript.isDebug) uiStretch.runOnlyOnce = false;
		else uiStretch.runOnlyOnce = true;
		uiStretch.style = UIStretch.Style.Both;
		// Stretches the effect to 8.5 times the cell on both axes.
		uiStretch.relativeSize = new Vector2 (8.5f, 8.5f);
		uiStretch.container = puzzle.form.gameObject;
		
		manageSFX = tfObject.gameObject.AddComponent<ManageSFX>();
		manageSFX.isLoop = false;
		manageSFX.aniStateDefaultName = "ani_pz_skill_start";
	}
	
	/// <summary>
	/// After placing the blocks it sends a skill validation with the character id and the skill.
	/// </summary>
	public void activeSkill (int comboCount) {
		
		designData.stDesignSkill skill = ManageScript.MyInformation.getCharacterSkill (ManageScript.MyInformation.CurrentPlayCharacter);
		
		// Needs an id and level of at least 1, an active skill type and a condition of at least 1.
		// The condition check also keeps the division below from dividing by zero.
		if (1 > skill.m_tId || 1 > skill.m_byLevel) {return;}
		if (!designData.isActiveSkill (skill.m_bySkillType)) {return;}
		if (1 > skill.m_tCondition) {return;}
		
		if (null == MakePuzzle.instance) {return;}
		if (1 > MakePuzzle.instance.m_dicCrashPuzzle.Count) {return;}
		
		// One block per full condition. With comboCount 7 and condition 3, count is 2, and it is
		// capped at the number of crashed cells.
		int count = comboCount / skill.m_tCondition;
		if (1 > count) {return;}
		if (count > MakePuzzle.instance.m_dicCrashPuzzle.Count) {count = MakePuzzle.instance.m_dicCrashPuzzle.Count;}
		
		Dictionary<int, MakePuzzle.stPuzzle> dicSelect = new Dictionary<int, MakePuzzle.stPuzzle> ();
		MakePuzzle.stPuzzle puzzle = new MakePuzzle.stPuzzle ();
		
		for (int i = 0; i < count; ) {
			// Draws keys from 1 to Count. i advances only on a key that is new and present in the
			// dictionary, so repeated or absent keys are drawn again.
			int key = ManageScript.MersenneTwister.Next (0, MakePuzzle.instance.m_dicCrashPuzzle.Count) + 1;
			if (dicSelect.ContainsKey (key)) {continue;}
			if (!MakePuzzle.instance.m_dicCrashPuzzle.ContainsKey (key)) {continue;}
			if (!MakePuzzle.instance.m_dicCrashPuzzle.TryGetValue (key, out puzzle)) {continue;}
			
			makeSkillBlock (skill.m_bySkillType, skill.m_nValue, puzzle.invokePuzzle.indexX, puzzle.invokePuzzle.indexY);
			dicSelect.Add (key, puzzle);
			++i;
		}
		
		//스킬 발동 체크
		networkMain.Instance.net.SendSkillValidation (ManageScript.MyInformation.getCharacterIdFromCharIdx (ManageScript.MyInformation.CurrentPlayCharacter), skill);
		
	}
	
	/// <summary>
	/// A null count form is only logged, and the method still goes on to use all three.
	/// </summary>
	public void refreshItemCount(){
		if( null == item_slot1_count_form ||
		    null == item_slot2_count_form ||
		    null == item_slot3_count_form ){
			MyDebug.Log("item_slot_count_form is null");
		}
		
		UILabel				uiLabel;
		UISprite			uiSprite;
		Int16				nItemCount = 0;
		
		nItemCount = ManageScript.MyInformation.itemSlot1;
		uiLabel = item_slot1_count_form.gameObject.GetComponent<UILabel>();
		if( null != uiLabel ){
			// Language entry 6334 serves as the format string, with the count as its argument.
			uiLabel.text = string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[6334].getString(), nItemCount.ToString() );
			
			uiSprite = item_slot1_form.gameObject.GetComponent<UISprite>();
			if( null != uiSprite ){
				// Only a count above zero selects "3st_icon". Zero or below selects "2st_icon".
				if( nItemCount > 0 ){ uiSprite.spriteName = "3st_icon"; }
				else { uiSprite.spriteName = "2st_icon"; }
			}
		}
		
		// Slots 2 and 3 repeat the slot 1 steps with their own count, label and icon.
		nItemCount = ManageScript.MyInformation.itemSlot2;
		uiLabel = item_slot2_count_form.gameObject.GetComponent<UILabel>();
		if( null != uiLabel ){
			uiLabel.text = string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[6334].getString(), nItemCount.ToString() );
			
			uiSprite = item_slot2_form.gameObject.GetComponent<UISprite>();
			if( null != uiSprite ){
				if( nItemCount > 0 ){ uiSprite.spriteName = "3st_icon"; }
				else { uiSprite.spriteName = "2st_icon"; }
			}
		}
		
		nItemCount = ManageScript.MyInformation.itemSlot3;
		uiLabel = item_slot3_count_form.gameObject.GetComponent<UILabel>();
		if( null != uiLabel ){
			uiLabel.text = string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[6334].getString(), nItemCount.ToString() );
			
			uiSprite = item_slot3_form.gameObject.GetComponent<UISprite>();
			if( null != uiSprite ){
				if( nItemCount > 0 ){ uiSprite.spriteName = "3st_icon"; }
				else { uiSprite.spriteName = "2st_icon"; }
			}
		}
	}
}
