/*
 * Holds one instance of each event type, plus period towers keyed by int.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventManager {
	public EventBoost _eventBoost = new EventBoost();
	public EventPvp _eventPvpInfo = new EventPvp();
	public EventDailyTower _eventDailyTowerInfo = new EventDailyTower();

	public Dictionary<int, EventPeriodTower> _dicEventPeriodTowerInfo = new Dictionary<int, EventPeriodTower>();

	/// <summary>
	/// Returns null when empty, otherwise the value reached last when enumerating the dictionary;
	/// with one entry, that entry.
	/// </summary>
	public EventPeriodTower getPeriodTower () {
		if (_dicEventPeriodTowerInfo.Count < 1) {
			return null;
		}

		EventPeriodTower periodTower = null;

		foreach (KeyValuePair<int, EventPeriodTower> pairs in _dicEventPeriodTowerInfo) {
			periodTower = pairs.Value;
		}

		return periodTower;
	}
}
