/*
 * Tower event base that keeps the tower id, its design info, a per-floor table of design entries
 * taken from the global table, and the user's progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventTower : EventPromotion {

	public class TowerUserInfo {
		public short _lastFloor = 0;
		public long _playedTime = 0;
		public int _currentFloor = 0;
		public int _currentFloorScore = 0;
		public long _currentFloorPlayTime = 0;
		public int _lastFloorScore = 0;
		public long _lastFloorPlayedTime = 0;
	};

	protected short _towerId = 0;
	protected designData.stDesignEventTowerInfo _desigEventTowerInfo;
	protected Dictionary<short, designData.stDesignEventTower> _dicDesignEventTower = new Dictionary<short, designData.stDesignEventTower>();

	public TowerUserInfo _userData = new TowerUserInfo();

	/// <summary>
	/// Rebuilds the floor table from global design entries whose m_tType equals the tower id, keyed
	/// by m_tFloor; two entries on one floor make Add throw.
	/// </summary>
	protected void setDesignEventTowerList (short towerId) {
		_dicDesignEventTower.Clear();

		foreach (KeyValuePair<short, designData.stDesignEventTower> pairs in ManageScript.MyInformation.design.m_dicDesignEventTower) {
			if (pairs.Value.m_tType == towerId) {
				_dicDesignEventTower.Add(pairs.Value.m_tFloor, pairs.Value);
			}
		}
	}

	public short getTowerId () {
		return _towerId;
	}

	public designData.stDesignEventTowerInfo getDesignEventTowerInfo () {
		return _desigEventTowerInfo;
	}

	/// <summary>
	/// A floor missing from the table gives the type's default value, because TryGetValue
	/// overwrites the out argument.
	/// </summary>
	public designData.stDesignEventTower getEventTower (short floor) {
		designData.stDesignEventTower eventTower = new designData.stDesignEventTower();

		_dicDesignEventTower.TryGetValue(floor, out eventTower);


		return eventTower;
	}

	/// <summary>
	/// Looks up the boss monster of the floor's entry; an unknown monster id gives the type's
	/// default.
	/// </summary>
	public designData.stDesignMonster getTowerMonster (short floor) {
		designData.stDesignMonster tower = new designData.stDesignMonster();

		designData.stDesignEventTower eventTower = getEventTower(floor);

		ManageScript.MyInformation.design.m_dicDesignMonster.TryGetValue(eventTower.m_tBossMonsterId, out tower);

		return tower;
	}

	/// <summary>
	/// Counts the floors loaded, which is not the same as the highest floor number.
	/// </summary>
	public int getTowerMaxFloor () {
		return _dicDesignEventTower.Count;
	}
}
