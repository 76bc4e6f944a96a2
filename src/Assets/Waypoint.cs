/*
 * Each waypoint registers itself with GameState at start and keeps a list of adjacent waypoint
 * objects set in the editor.
 */
using UnityEngine;
using System.Collections.Generic;
public class Waypoint : MonoBehaviour
{
	public string waypointName = "waypoint";
	public List<GameObject> adjacentWaypoints;
	private GameState gs;

	private void Start()
	{
		gs = GameState.Instance;
		gs.registerWaypoint(this);
	}
	
	private void Update()
	{
		
	}
	
	//icon drawn in editor
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "Waypoint.png", false);
	}
}
