/*
 * Period tower event identified by an index. Init turns millisecond epoch times into DateTime
 * values, sets the user's progress, looks up the tower's design info and rebuilds its floors.
 */
using UnityEngine;

public class EventPeriodTower : EventTower {
	public int _idx = 0;

	public void init (int idx, short towerId, long startTime, long endTime, short lastFloor, long playedTime) {
		_idx = idx;
		_towerId = towerId;
		
		_startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		_startTime = _startTime.AddMilliseconds(startTime);
		
		_endTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		_endTime = _endTime.AddMilliseconds(endTime);

		_userData._lastFloor = lastFloor;
		_userData._playedTime = playedTime;

		ManageScript.MyInformation.design.m_dicDesignEventTowerInfo.TryGetValue(_towerId, out _desigEventTowerInfo);

		setDesignEventTowerList(_towerId);
	}
}
