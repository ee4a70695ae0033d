/*
 * PvP event that adds an event point count and two reward lists to the timed base.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventPvp : EventPromotion {

	public int PvpEventPoint = 0;

	public List<short> rewardPoint = new List<short>();
	public List<short> rewardType = new List<short>();

}
