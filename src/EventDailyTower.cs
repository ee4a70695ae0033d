/*
 * Daily tower event that stores a day number and an init time alongside the base tower fields, all
 * set by one init call.
 */
using UnityEngine;

public class EventDailyTower : EventTower {

	private System.DateTime _initTime {get;set;}
	private byte _currentDay {get;set;}

	/// <summary>
	/// Times arrive as milliseconds after the Unix epoch, so 86400000 gives exactly one day after
	/// it. Init then looks up the tower's design info and rebuilds its floor table.
	/// </summary>
	public void init (byte day, short towerId, long startTime, long endTime, long initTime, short lastFloor, long playedTime) {
		_currentDay = day;
		_towerId = towerId;
		
		_startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		_startTime = _startTime.AddMilliseconds(startTime);
		
		_endTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		_endTime = _endTime.AddMilliseconds(endTime);

		_initTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		_initTime = _initTime.AddMilliseconds(initTime);

		_userData._lastFloor = lastFloor;
		_userData._playedTime = playedTime;

		ManageScript.MyInformation.design.m_dicDesignEventTowerInfo.TryGetValue(_towerId, out _desigEventTowerInfo);

        setDesignEventTowerList(_towerId);
	}

	public byte getDay () {
		return _currentDay;
	}
}
