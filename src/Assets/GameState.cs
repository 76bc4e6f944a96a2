using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene-independent singleton holding named waypoints, named true/false objectives and the
/// registered player. It is built lazily by Instance and survives level loads.
/// </summary>
public class GameState : MonoBehaviour
{
	//Singleton pattern
	private static GameObject go;
	private static GameState instance;
	
	//objectives are things like keys or unlocking a door (boss doors, locked chests, lifts, etc...)
	private IDictionary<string, bool> objectives;
	private IDictionary<string, GameObject> waypoints;
	public int playerFloor;
	public bool isPaused;
	private GameObject player;
	public float playerSound;

	private Material spriteMaterialnl, spriteMaterial;

	public GameObject coin;

	public GameObject Player
	{
		get
		{
			return player;
		}
	}

	public Material SpriteMaterialNL
	{
		get
		{
			return spriteMaterialnl;
		}
	}

	public Material SpriteMaterial
	{
		get
		{
			return spriteMaterial;
		}
	}

	public static GameState Instance
	{
		get
		{
			// The dictionaries and materials are set up only here, so a GameState component added
			// any other way has null maps. After OnApplicationQuit clears both statics, the next
			// access builds a fresh object.
			if(instance == null && go == null)
			{
				go = new GameObject("GameState");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<GameState>();
				instance.objectives = new SortedList<string, bool>();
				instance.waypoints = new SortedList<string, GameObject>();
				instance.spriteMaterialnl = (Material)Resources.Load("SpriteMaterialNoLighting");
				instance.spriteMaterial = (Material)Resources.Load("SpriteMaterial");
			}

			return instance;
		}
	}

	/// <summary>
	/// Only the statics are reset here. The waypoint and objective maps are not cleared.
	/// </summary>
	void OnApplicationQuit()
	{
		//Destroy the singleton game state object
		go = null;
		instance = null;
		spriteMaterialnl = null;
	}

	public void registerPlayer(GameObject player)
	{
		this.player = player;
	}

	//Clear waypoints and bool objectives, reset the player, and unpause game
	public void clearEverything()
	{
		clearWaypoints();
		clearBoolObjectives();
		player = null;
		isPaused = false;
	}

/* =========================================================
	WAYPOINTS
============================================================ */


	//Gets a waypoint by name from the hashmap waypoints
	public GameObject getWaypoint(String name)
	{
		// An unknown name throws KeyNotFoundException.
		return waypoints[name];
	}

	//Return all the waypoints in the scene
	public ICollection<GameObject> getAllWaypoints()
	{
		return waypoints.Values;
	}

	//Register a waypoint prefab with the Game State
	public void registerWaypoint(Waypoint waypoint)
	{
		// Two waypoints with the same name throw here, so the map has to be cleared before a scene
		// registers them again.
		waypoints.Add(waypoint.waypointName, waypoint.gameObject);
	}

	//Clear the entire hashmap of waypoints
	public void clearWaypoints()
	{
		waypoints.Clear();
	}

	//brute force search the closest waypoint in the name dictionary for an entity GameObject
	public GameObject getClosestWaypoint(GameObject go)
	{
		return getClosestWaypoint(go.transform);
	}
	
	//brute force search the closest waypoint in the name dictionary for an entity transform
	public GameObject getClosestWaypoint(Transform tr)
	{
		return getClosestWaypoint(tr.position);
	}

	/// <summary>
	/// Returns null when no waypoints are registered. On a tie, the earlier name in sorted order
	/// wins.
	/// </summary>
	public GameObject getClosestWaypoint(Vector3 position)
	{
		GameObject closestWaypoint = null;
		float closestDistance = float.PositiveInfinity;
		float distance;
		
		foreach(GameObject waypoint in getAllWaypoints())
		{
			distance = (waypoint.transform.position - position).magnitude;
			
			if(distance < closestDistance)
			{
				closestDistance = distance;
				closestWaypoint = waypoint;
			}
		}
		
		return closestWaypoint;
	}

	//Given an entity object, returns the closest waypoint to it, based on the order of the sorted list given
	//and also whether or not the there are no obstructions (walls) between the waypoint and the entity
	public GameObject getClosestVisibleWaypoint(GameObject entity)
	{
		// Waypoints are tried nearest first, with one linecast each, until one is visible. Returns
		// null if none is.
		IList<GameObject> waypointList = getWaypointsByDistance(entity.transform.position).Values;

		foreach(GameObject waypoint in waypointList)
		{
			if(isWaypointVisible(entity, waypoint))
			{
				return waypoint;
			}
		}

		return null;
	}

	//Given an entity and a waypoint, returns whether or not a straight line can be drawn from one to another
	public bool isWaypointVisible(GameObject entity, GameObject waypoint)
	{
		// The linecast is 2D and ignores z. Any collider whose own GameObject is neither the
		// entity nor the waypoint blocks the line, other entities included.
		RaycastHit2D[] hits = Physics2D.LinecastAll(new Vector2(entity.transform.position.x, entity.transform.position.y), new Vector2(waypoint.transform.position.x, waypoint.transform.position.y));
		
		bool isBlocked = false;

		foreach (RaycastHit2D hit in hits)
		{
			if(hit.collider.gameObject != entity && hit.collider.gameObject != waypoint)
			{
				isBlocked = true;
				break;
			}
		}

		return !isBlocked;
	}

	//given an entity object and a waypoint that said entity wants to get to, returns a list of waypoints, from the closest
	// waypoint to the entity to the first visible waypoint closest to the targetWaypoint
	public List<GameObject> getPathToWaypoint(GameObject entity, GameObject targetWaypoint)
	{
		List<GameObject> pathToWaypoint = new List<GameObject>();
		pathToWaypoint.Add(targetWaypoint);

		//moving "backwards" until we reach a waypoint that isnt visible
		while(!isWaypointVisible(entity, pathToWaypoint[pathToWaypoint.Count-1]))
		{
			//make a list of the adjacent waypoints
			List<GameObject> adjacentWaypoints = new List<GameObject>(pathToWaypoint[pathToWaypoint.Count-1].GetComponent<Waypoint>().adjacentWaypoints);
			List<GameObject> removeableAdjacent = new List<GameObject>();

			//checking if each adjacent waypoint is already in the path
			// if there is already an adjacent waypoint in path, remove it from the list of possible adjacent waypoints
			foreach(GameObject adjacent in adjacentWaypoints)
			{
				// Skipping waypoints already on the path stops it bouncing between two neighbours.
				// The path grows by one each pass, so the loop ends.
				if(pathToWaypoint.Contains(adjacent))
				{
					removeableAdjacent.Add(adjacent);
				}
			}
			//remove the adjacents already in path from the adjacent waypoint list
			foreach(GameObject toRemove in removeableAdjacent)
			{
				adjacentWaypoints.Remove(toRemove);
			}

			//add to the path the adjacent waypoint closes to the entity, and stop at a dead end
			GameObject closestAdjacent = getClosestWaypointInList(entity, adjacentWaypoints);
			if(closestAdjacent == null)
			{
				break;
			}
			pathToWaypoint.Add(closestAdjacent);
		}

		pathToWaypoint.Reverse();

		return pathToWaypoint;
	}

	/// <summary>
	/// Returns null for an empty list.
	/// </summary>
	public GameObject getClosestWaypointInList(GameObject entity, List<GameObject> waypoints)
	{
		float closestDistance = float.PositiveInfinity;
		GameObject closestWaypoint = null;
		float distance;

		
		foreach(GameObject waypoint in waypoints)
		{
			distance = (waypoint.transform.position - entity.transform.position).magnitude;

			if(distance < closestDistance)
			{
				closestDistance = distance;
				closestWaypoint = waypoint;
			}
		}

		return closestWaypoint;
	}

	//Internally used method
	//Returns a sorted list from least distance to greatest distance from an object and a waypoint
	private SortedList<float, GameObject> getWaypointsByDistance(Vector3 position)
	{
		//the comparer never calls two distances equal, so waypoints at the same distance are all kept
		SortedList<float,GameObject> sortedWaypoints = new SortedList<float, GameObject>(Comparer<float>.Create((a, b) => a > b ? 1 : -1));
		float distance;
		
		foreach(GameObject waypoint in getAllWaypoints())
		{
			distance = (waypoint.transform.position - position).magnitude;
			sortedWaypoints.Add(distance, waypoint);
		}

		return sortedWaypoints;
	}
	
/* =========================================================
	BOOL OBJECTIVES
============================================================ */

	public void createBoolObjective(string name)
	{
		// Creating a name that already exists throws.
		objectives.Add(name, false);
	}

	//Clear the entire hashmap of objectives
	public void clearBoolObjectives()
	{
		objectives.Clear();
	}

	//Remove an objective
	public void removeBoolObjectives(string name)
	{
		objectives.Remove(name);
	}

	public bool getBoolObjective(string name)
	{
		// An unknown name throws, whereas setBoolObjective adds a missing name instead.
		return objectives[name];
	}

	//true or false, set the state of an objective
	public void setBoolObjective(string name, bool setting)
	{
		objectives[name] = setting;
	}
}
