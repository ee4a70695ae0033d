using System;
using UnityEngine;

// The timed attack of a tower monster, following the monster's AI design row.
public class AiInstance : MonoBehaviour {
	public enum eObjectState {
		ai_state_tower,
	}

	public void initializeAI(eObjectState state, short aiId, short monsterId, short totalCrashCount, byte sizeX, byte sizeY, object extra = null) {
		throw new NotImplementedException("[own] AiInstance.initializeAI");
	}
}
