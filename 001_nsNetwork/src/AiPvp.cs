using System;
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

	public void setPvpAI(byte pvpGrade, bool hold, short totalCrashCount, byte sizeX, byte sizeY) {
		throw new NotImplementedException("[own] AiPvp.setPvpAI");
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
