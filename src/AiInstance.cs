using System;
using UnityEngine;

// The timed attack of a tower monster, following the monster's AI design row.
public class AiInstance : MonoBehaviour {
	public enum eObjectState {
		ai_state_tower,
	}

	eObjectState m_state;
	short m_tMonsterId;
	designData.stDesignAi m_design;
	bool m_bHasDesign = false;
	float m_fElapsed = 0f;	// ms since the last attack, counted only while the stage clock runs

	// The monster keeps its AI row; an id with no row gives a monster that never attacks.
	public void initializeAI(eObjectState state, short aiId, short monsterId, short totalCrashCount, byte sizeX, byte sizeY, object extra = null) {
		m_state = state;
		m_tMonsterId = monsterId;
		m_bHasDesign = ManageScript.MyInformation.design.m_dicDesignAi.TryGetValue(aiId, out m_design) && 0 < m_design.m_nInterval;
		m_fElapsed = 0f;
	}

	void Update() {
		if (!m_bHasDesign || eObjectState.ai_state_tower != m_state || eStageType.tower != ManageScript.MyInformation.typeStage)
			return;
		// The stage clock (isTimerStart) stops for pause, shop, retry and tutorial steps; the monster waits with it.
		if (!isPlaying() || !MakeGame.instance.isTimerStart || null != MakeGame.instance.formTutorialParent)
			return;
		m_fElapsed += Time.deltaTime * 1000f;
		if (m_fElapsed < m_design.m_nInterval)
			return;
		m_fElapsed = 0f;
		attackPlayer(ManageSFXBattle.SFXtype.sfx_monster_action,
			BattleCalculation.getDamageAi(m_tMonsterId, ManageScript.MyInformation.CurrentPlayCharacter, m_design));
	}

	// A round is on: the board takes input, no popup is up and both sides stand.
	public static bool isPlaying() {
		ManageInformation info = ManageScript.MyInformation;
		return null != MakeGame.instance && null != MakeGame.instance.sfxBattle && MakeGame.instance.isStart
			&& null != MakePuzzle.instance && !MakePuzzle.instance.isCrashEnd && !AutoFade.Fading
			&& (null == ManageScript.instance || null == ManageScript.instance.TopPopUpObject)
			&& 0 < info.curHp && 0 < info.curOtherHp;
	}

	// One blow on the player's character, applied by MakeGame.updateMyHP when the attacker's effect lands
	// (as InvokePuzzle.failCrash does). True when it is lethal.
	public static bool attackPlayer(ManageSFXBattle.SFXtype attacker, int damage) {
		ManageSFXBattle sfx = MakeGame.instance.sfxBattle;
		object[] param = { -damage };
		if (0 >= ManageScript.MyInformation.curHp - damage) {
			sfx.hide(ManageSFXBattle.SFXtype.sfx_own_action);
			sfx.finish(attacker, MakeGame.instance.updateMyHP, param);
			sfx.backGroundOut(ManageSFXBattle.SFXtype.sfx_background_out);
			return true;
		}
		sfx.attackMove(attacker, MakeGame.instance.updateMyHP, param);
		return false;
	}
}
