/*
 * Steers an object along a named list of GameState waypoints and exposes the heading through
 * getDirection. On the path it heads for the current waypoint and advances, looping or bouncing
 * back and forth. If its position is unchanged for 30 consecutive frames it leaves the path, seeks
 * the nearest visible waypoint, gets a route from GameState to the current waypoint and follows
 * that queue before resuming.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaypointPather : MonoBehaviour
{

	private const int frozenTime = 30;
	public float waypointDetectRadius = 0.1f;
	public List<string> waypoints;
	public bool cycle;

	private int currentWaypoint;
	private bool reverse;
	private bool onWaypoint;
	private int frozenCounter;
	public bool offPath;

	private Vector3 prevPos = new Vector3();
	private Vector3 direction;
	private GameObject closestVisibleWaypoint;
	private Queue<GameObject> pathToCurrent;
	private GameState gs;
	
	private void Start()
	{
		gs = GameState.Instance;
	}
	
	private void Update()
	{
		//detecting if frozen at wall, and setting offPath
		if(prevPos.x == transform.position.x && prevPos.y == transform.position.y)
		{
			frozenCounter++;
			if(frozenCounter >= frozenTime)
			{
				Debug.Log("Frozen, setting offpath...");
				offPath = true;
				onWaypoint = false;
				closestVisibleWaypoint = null;
				pathToCurrent = null;
				frozenCounter = 0;
			}
		}
		else
			frozenCounter = 0;
		
		prevPos = transform.position;

		if(!offPath)
		{
			// The heading is recomputed every frame; each name in waypoints must be registered
			// with GameState or the lookup throws.
			direction = gs.getWaypoint(waypoints[currentWaypoint]).transform.position - transform.position;
			
			if(waypoints.Count > 1 && direction.magnitude <= waypointDetectRadius)
			{
				if(cycle)
				{
					currentWaypoint++;
					
					if(currentWaypoint >= waypoints.Count)
					{
						currentWaypoint = 0;
					}
				}
				else
				{
					if(!reverse)
					{
						currentWaypoint++;
						
						if(currentWaypoint >= waypoints.Count)
						{
							// Back and forth: with four waypoints the indices run 0,1,2,3,2,1,0,1,
							// so stepping past 3 lands on 2.
							currentWaypoint = waypoints.Count - 2;
							reverse = true;
						}
					}
					else
					{
						currentWaypoint--;
						
						if(currentWaypoint < 0)
						{
							currentWaypoint = 1;
							reverse = false;
						}
					}
				}
			}
			
			onWaypoint = false;
			closestVisibleWaypoint = null;
		}
		else
		{
			// Off-path phases run in order: find a visible waypoint, reach it, build the route,
			// then walk the route.
			if(!onWaypoint && closestVisibleWaypoint == null)
			{
				closestVisibleWaypoint = gs.getClosestVisibleWaypoint(gameObject);
				//none in sight: keep going and look again next frame
				if(closestVisibleWaypoint != null)
					direction = closestVisibleWaypoint.transform.position - transform.position;
			}
			else if(!onWaypoint)
			{
				direction = closestVisibleWaypoint.transform.position - transform.position;
				if(direction.magnitude <= waypointDetectRadius)
				{
					onWaypoint = true;
				}
			}
			else if(pathToCurrent == null)
			{
				List<GameObject> pathToWaypoint = gs.getPathToWaypoint(gameObject, gs.getWaypoint(waypoints[currentWaypoint]));
				pathToCurrent = new Queue<GameObject>();
				
				foreach(GameObject waypoint in pathToWaypoint)
				{
					pathToCurrent.Enqueue(waypoint);
				}
				
				// GameState returns the route reversed, so its head is the end seen from this
				// object and the target waypoint is last.
				direction = pathToCurrent.Peek().transform.position - transform.position;
			}
			else
			{
				direction = pathToCurrent.Peek().transform.position - transform.position;
				
				if(direction.magnitude <= waypointDetectRadius)
				{
					pathToCurrent.Dequeue();
					
					if(pathToCurrent.Count == 0)
					{
						// Emptying the queue clears all detour state, so the next frame resumes
						// the patrol toward currentWaypoint.
						onWaypoint = false;
						closestVisibleWaypoint = null;
						pathToCurrent = null;
						offPath = false;
					}
				}
			}
		}
	}

	public Vector3 getDirection()
	{
		return direction.normalized;
	}
}
