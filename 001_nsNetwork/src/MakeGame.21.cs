using System;
using UnityEngine;

// The three tower-floor steps MakeGame calls and no piece holds (MakeGame.8.cs:323-325, MakeGame.cs:485).
public partial class MakeGame : MonoBehaviour {

	// Fills floorMonsterQueue / nTowerMonsterTotalCount for a tower floor, skipping the monsters already
	// killed (a retry passes retryKillMonster). Other stages have no floor monsters.
	void setFloorMonster(int killedMonster) {
		if (eStageType.tower != ManageScript.MyInformation.typeStage)
			return;
		// No table or answer of the first commit names a floor's monsters: the [tower] issue decides it.
		throw new NotImplementedException("[tower] floor monster list");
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
