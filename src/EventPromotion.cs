/*
 * Base for timed events: a run flag plus start and end times, exposed through virtual properties
 * that subclasses can override.
 */
using UnityEngine;

public class EventPromotion {

	protected bool _isRun = true;
	protected System.DateTime startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
	protected System.DateTime endTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);

	/// <summary>
	/// True only while running and when UTC now plus nine hours lies between start and end, both
	/// ends inclusive.
	/// </summary>
	public virtual bool checkEventTime () {

		if (_isRun == false) {
			return false;
		}

		System.DateTime Now = System.DateTime.UtcNow.AddHours(9);

		if (_startTime > Now)
		{
			return false;
		}

		if (_endTime < Now)
		{
			return false;
		}

		return true;
	}

	public virtual bool isRun () {
		return _isRun;
	}

	public virtual System.DateTime _startTime {
		get {
			return startTime;
		}
		set {
			startTime = value;
		}
	}

	public virtual System.DateTime _endTime {
		get {
			return endTime;
		}
		set {
			endTime = value;
		}
	}
}
