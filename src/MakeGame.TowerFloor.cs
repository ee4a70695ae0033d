using System;
using UnityEngine;

// The three tower-floor steps MakeGame calls and no piece holds (MakeGame.MatchSetup.cs:323-325, MakeGame.cs:485).
public partial class MakeGame : MonoBehaviour {

	// Fills floorMonsterQueue / nTowerMonsterTotalCount for a tower floor, skipping the monsters already
	// killed (a retry passes retryKillMonster). Other stages have no floor monsters. A normal floor has
	// the monsters of its Tower.xml row (the last is the boss); an event floor has its boss only.
	void setFloorMonster(int killedMonster) {
		ManageInformation info = ManageScript.MyInformation;
		if (eStageType.tower != info.typeStage)
			return;
		designData.stDesignTower floor;
		short[] ids = MakeTower.towerType.tower_daily == info.currentTowerType ? new short[] { info._eventManager._eventDailyTowerInfo.getEventTower((short)info.currentFloor).m_tBossMonsterId }
			: MakeTower.towerType.tower_period == info.currentTowerType ? new short[] { info._eventManager.getPeriodTower().getEventTower((short)info.currentFloor).m_tBossMonsterId }
			: info.design.m_dicDesignTower.TryGetValue(info.currentFloor, out floor) && null != floor.m_tMonsterIds ? floor.m_tMonsterIds : new short[0];
		floorMonsterQueue.Clear();
		for (int i = killedMonster; i < ids.Length; i++)
			floorMonsterQueue.Enqueue(ids[i]);
		nTowerMonsterTotalCount = ids.Length;
	}

	// The tower door (sprite and door animation) in front of the monster; tower only.
	void MakeFloorDoor() {
		if (eStageType.tower != ManageScript.MyInformation.typeStage || null != sfxOpenDoor)
			return;
		Transform tf = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabSFX_Door, Vector3.zero, Quaternion.identity);
		tf.name = "SFX TowerDoor";
		tf.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
		if (null == tf.GetComponent<UISprite>())
			tf.gameObject.AddComponent<UISprite>();
		tower_door_form = tf;
		sfxOpenDoor = tf.gameObject.AddComponent<ManageSFXTowerDoor>();
		sfxOpenDoor.setStart();
	}

	// The floor's puzzle is cleared: end the floor (TowerEnd sends the win or loss by the kills).
	void GoNextFloor() {
		TowerEnd();
	}
}
