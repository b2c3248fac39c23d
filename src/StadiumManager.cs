/*
 * Init registers three lane x-positions symmetric about zero, sets the lane bounds, and finds the
 * floor and banner objects by name. Update then rotates both objects by -0.03 degrees about x
 * every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class StadiumManager : MonoBehaviour
{

    public LaneList listLane = new LaneList();
    public float laneSpace;

    public int minLane;
    public int maxLane;

    GameObject floor;
    GameObject banner;

    List<GameObject> listRunGO = new List<GameObject>();

    public void Init()
    {
        listLane.AddLane(-3.592294f);
        listLane.AddLane(0);
        listLane.AddLane(3.592294f);

        minLane = 0;
        // maxLane is the lane count, 3, which is one past the last index, 2.
        maxLane = listLane.Count;

        floor = GameObject.Find("EVR_Stadium_Floor");
        banner = GameObject.Find("EVR_Stadium_Baner");

        listRunGO.Add(banner);
        listRunGO.Add(floor);
    }

    // Use this for initialization
    public void Start ()
    {
        
    }
	
	// Update is called once per frame
	public void Update ()
    {
        foreach( var child in listRunGO)
        {
            child.transform.Rotate(-0.03f, 0, 0);
        }
    }
}
