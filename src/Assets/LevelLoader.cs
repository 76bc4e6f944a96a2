/*
 * At scene start, hands the level number and the player, enemy and boss objects to a new WorldGen.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
	public int level;
	public GameObject player;
	public GameObject patrollingEnemy;
	public GameObject boss;

	private void Start()
	{
		WorldGen gen = new WorldGen();
		gen.initialize(level, player, patrollingEnemy, boss);
	}

	private void Update()
	{

	}
}
