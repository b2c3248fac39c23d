/*
 * Keeps lane positions as floats; AddLane wraps each value in a Lane and appends it in call order.
 */
using UnityEngine;
using System.Collections.Generic;

public class Lane
{
    public float pos;

	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}
}

public class LaneList : List<Lane>
{
    public void AddLane(float pos)
    {
        var lane = new Lane();
        lane.pos = pos;
        Add(lane);
    }
}
