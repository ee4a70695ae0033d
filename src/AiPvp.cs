using System.Collections.Generic;
using UnityEngine;

// The simulated opponent of an eStageType.multi_ai match (best of three). The game scene reloads for
// every round and calls setPvpAI each time, so the object lives across loads and keeps the round count
// until finalizeAI (end of match, leaving to a lobby, quit).
public class AiPvp : MonoBehaviour {
	public static AiPvp m_instance = null;

	public int m_AIwinCount = 0;
	public int m_AIloseCount = 0;

	public static AiPvp GetInstance() {
		if (null == m_instance) {
			GameObject obj = new GameObject("AiPvp");
			m_instance = obj.AddComponent<AiPvp>();
			DontDestroyOnLoad(obj);
		}
		return m_instance;
	}

	designData.stDesignAi m_design;
	bool m_bHasDesign = false;
	bool m_bHold = false;		// 대전 봉인: after three losses in a row the AI does not play, so the player takes the match
	bool m_bRoundOver = false;	// its finishing blow is out; nothing more until the next round
	short m_tTotalCrash = 1;	// cells to crash on its board (the same count as the player's board)
	short m_tCrash = 0;
	float m_fElapsed = 0f;		// ms since its last move

	// Called for each round once the round's board is made: the AI row of the grade (the row whose id is
	// the highest not above the grade, else the first), a fresh board of the same size, the clock at zero.
	public void setPvpAI(byte pvpGrade, bool hold, short totalCrashCount, byte sizeX, byte sizeY) {
		Dictionary<short, designData.stDesignAi> rows = ManageScript.MyInformation.design.m_dicDesignAi;
		short id = short.MaxValue;
		foreach (short key in rows.Keys)
			if (key < id) id = key;
		foreach (short key in rows.Keys)
			if (key <= pvpGrade && key > id) id = key;
		m_bHasDesign = rows.TryGetValue(id, out m_design);
		m_bHold = hold;
		m_tTotalCrash = (short)Mathf.Max(1, 0 < totalCrashCount ? totalCrashCount : sizeX * sizeY);
		m_tCrash = 0;
		m_fElapsed = 0f;
		m_bRoundOver = false;
	}

	// Every m_nInterval ms of a running round the AI crashes its share of cells (the player's puzzle rule:
	// a whole board is worth 1000 damage) and hits the player with getDamageAi; its progress ring moves as
	// RecvPvpGame moves it. Completing its board first is a finishing blow: the player's HP reaches 0 and
	// MakeGame.updateMyHP gives the round to the AI (resetAIwin).
	void Update() {
		if (!m_bHasDesign || m_bHold || m_bRoundOver || eStageType.multi_ai != ManageScript.MyInformation.typeStage)
			return;
		if (!AiInstance.isPlaying() || ManageScript.MyInformation.isGameEnd)
			return;
		m_fElapsed += Time.deltaTime * 1000f;
		if (m_fElapsed < Mathf.Max(1, m_design.m_nInterval))
			return;
		m_fElapsed = 0f;

		ManageInformation info = ManageScript.MyInformation;
		int damage = BattleCalculation.getDamageAi(info.curOtherId, info.CurrentPlayCharacter, m_design);
		m_tCrash += (short)Mathf.Clamp(Mathf.CeilToInt(m_tTotalCrash * damage / 1000f), 1, m_tTotalCrash - m_tCrash);
		MakeGame.instance.updateOtherProgress((float)m_tCrash / m_tTotalCrash);
		if (m_tCrash >= m_tTotalCrash)
			damage = Mathf.Max(damage, info.curHp);
		m_bRoundOver = AiInstance.attackPlayer(ManageSFXBattle.SFXtype.sfx_other_action, damage);
	}

	// The AI won a round: true when that decides the match (two round wins).
	public bool AIwin() {
		++m_AIwinCount;
		return 2 <= m_AIwinCount;
	}

	// The AI lost a round: true when that decides the match (two round losses).
	public bool AIlose() {
		++m_AIloseCount;
		return 2 <= m_AIloseCount;
	}

	public void finalizeAI() {
		if (this == m_instance)
			m_instance = null;
		Destroy(gameObject);
	}
}
