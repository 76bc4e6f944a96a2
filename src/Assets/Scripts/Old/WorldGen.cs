/*
 * Builds a level from text grid files loaded through Resources under one map prefix, turning
 * non-space characters into scene objects. A key file cuts the tilesheet image into per-character
 * tiles, which three layer grids place. A waypoint file links labelled points, and the entity
 * file's patrol routes use those labels. Warp targets depend on the row count left by the last
 * grid read before them. Every grid maps column x and row y to world (x, -y) times cellsize/100,
 * so rows grow downward. Missing files are skipped, but labels one file takes from another must
 * exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldGen {
	public void initialize(int level, GameObject player, GameObject patrollingEnemy, GameObject boss) {
		GameState gs = GameState.Instance;
		
		// what file to load
		string assetName = string.Empty;
		Sprite tilesheetSprite = null;
		// This default cell edge in pixels is used only when no key file replaces it from its
		// first line.
		int cellsize = 10;
		
		SortedDictionary<char, Texture2D> tilesheet = new SortedDictionary<char, Texture2D>();
		
		// load map assets
		if(level == 0)
			assetName = "Maps/mapDebug";
		else
			assetName = "Maps/map" + level;
		
		tilesheetSprite = (Sprite) Resources.Load(assetName + "_tilesheet", typeof(Sprite));
		TextAsset key = (TextAsset) Resources.Load(assetName + "_key");
		
		string line = string.Empty;
		int x = 0, y = 0;
		int j;
		
		// load tilesheet
		if(key != null) {
			// Splitting on '\n' alone leaves a trailing '\r' on CRLF lines, which is why every
			// grid loop below treats '\r' like a space.
			string[] lines = key.text.Split("\n"[0]);
			line = lines[0];
			// The first line holds the cell size. Each later line lays out characters in the same
			// positions as their tiles on the sheet, one character per cell.
			cellsize = int.Parse(line);
			
			x = y = 0;
			
			for(j=1; j < lines.Length; j++) {
				line = lines[j];
				
				// loop over each character
				for(int i=0; i < line.Length; i++) {
					if(line[i] == " "[0] || line[i] == "\n"[0] || line[i] == "\r"[0]) {
						x++;
					} else {
						// slice out image and save it to a dictionary
						Color[] tileBytes = tilesheetSprite.texture.GetPixels(x*cellsize, (int)tilesheetSprite.rect.height-(y+1)*cellsize, cellsize, cellsize);
						Texture2D tileSingle = new Texture2D(cellsize, cellsize);
						tileSingle.SetPixels(tileBytes);
						tileSingle.Apply();
						// A character used twice in the key makes Add throw.
						tilesheet.Add(line[i], tileSingle);
						x++;
					}
				}
				
				y++;
				x = 0;
			}
		}
		
		// create map from tilesheet
		TextAsset layer0 = (TextAsset) Resources.Load(assetName + "_level_layer0");
		if(layer0 != null) {
			string[] lines = layer0.text.Split("\n"[0]);
			x = y = 0;
			
			for(j=0; j < lines.Length; j++) {
				line = lines[j];
				
				// loop over each character
				for(int i=0; i < line.Length; i++) {
					if(line[i] == " "[0] || line[i] == "\n"[0] || line[i] == "\r"[0]) {
						x++;
					} else {
						// Characters with no tile still advance x, so they act as gaps.
						if(tilesheet.ContainsKey(line[i])) {
							GameObject sprite = new GameObject();
							SpriteRenderer spriteRend = sprite.AddComponent<SpriteRenderer>();
							spriteRend.sprite = Sprite.Create(tilesheet[line[i]], new Rect(0,0,tilesheet[line[i]].width,tilesheet[line[i]].height), new Vector2());
							// Sprite.Create's default of 100 pixels per unit makes a tile
							// cellsize/100 units wide, matching this spacing. With cellsize 10,
							// column 3 row 2 lands at (0.3, -0.2), with the pivot at the tile's
							// bottom-left corner.
							sprite.transform.position = new Vector3((float)x*cellsize/100.0f, -(float)y*cellsize/100.0f);
							spriteRend.material = gs.SpriteMaterial;
							spriteRend.sortingLayerName = "layer0";
							sprite.name = "layer0_" + x + "_" + y;
						}
						x++;
					}
				}
				
				y++;
				x = 0;
			}
		}
		
		// create map from tilesheet
		TextAsset layer1 = (TextAsset) Resources.Load(assetName + "_level_layer1");
		if(layer1 != null) {
			string[] lines = layer1.text.Split("\n"[0]);
			x = y = 0;
			
			for(j=0; j < lines.Length; j++) {
				line = lines[j];
				
				// loop over each character
				for(int i=0; i < line.Length; i++) {
					if(line[i] == " "[0] || line[i] == "\n"[0] || line[i] == "\r"[0]) {
						x++;
					} else {
						if(tilesheet.ContainsKey(line[i])) {
							GameObject sprite = new GameObject();
							SpriteRenderer spriteRend = sprite.AddComponent<SpriteRenderer>();
							spriteRend.sprite = Sprite.Create(tilesheet[line[i]], new Rect(0,0,tilesheet[line[i]].width,tilesheet[line[i]].height), new Vector2());
							sprite.transform.position = new Vector3((float)x*cellsize/100.0f, -(float)y*cellsize/100.0f);
							spriteRend.material = gs.SpriteMaterial;
							spriteRend.sortingLayerName = "layer1";
							sprite.name = "layer1_" + x + "_" + y;
						}
						x++;
					}
				}
				
				y++;
				x = 0;
			}
		}
		
		// create map from tilesheet
		TextAsset layer2 = (TextAsset) Resources.Load(assetName + "_level_layer2");
		if(layer2 != null) {
			string[] lines = layer2.text.Split("\n"[0]);
			x = y = 0;
			
			for(j=0; j < lines.Length; j++) {
				line = lines[j];
				
				// loop over each character
				for(int i=0; i < line.Length; i++) {
					if(line[i] == " "[0] || line[i] == "\n"[0] || line[i] == "\r"[0]) {
						x++;
					} else {
						if(tilesheet.ContainsKey(line[i])) {
							GameObject sprite = new GameObject();
							SpriteRenderer spriteRend = sprite.AddComponent<SpriteRenderer>();
							spriteRend.sprite = Sprite.Create(tilesheet[line[i]], new Rect(0,0,tilesheet[line[i]].width,tilesheet[line[i]].height), new Vector2());
							sprite.transform.position = new Vector3((float)x*cellsize/100.0f, -(float)y*cellsize/100.0f);
							spriteRend.material = gs.SpriteMaterial;
							spriteRend.sortingLayerName = "layer2";
							sprite.name = "layer2_" + x + "_" + y;
						}
						x++;
					}
				}
				
				y++;
				x = 0;
			}
		}

		//-------------------------
		// create layout for waypoints
		//-------------------------
		TextAsset waypointFile = (TextAsset) Resources.Load(assetName + "_waypoint");
		SortedDictionary<char, GameObject> waypoints = new SortedDictionary<char, GameObject>();

		if(waypointFile != null) {
			string[] lines = waypointFile.text.Split("\n"[0]);
			List<List<char>> edges = new List<List<char>>();
			List<char> edgeLabels = new List<char>();

			//-------------------
			// name of connections
			int i=0;
			for(j=0; j < lines.Length; j++) {
				line = lines[j];

				// Header lines list a label followed by its neighbours' labels. A line starting
				// with '#' ends the header, and j is advanced past it here because break skips the
				// loop's own increment.
				if(line.Length > 0 && line[0] == '#') {
					j++;
					break;
				}

				if(line.Length == 0 || line[0] == "\n"[0] || line[0] == "\r"[0]) {
					continue;
				} else {
					edges.Add(new List<char>());
					string[] parts = line.Split(' ');
					edgeLabels.Add(parts[0][0]);

					for(int k=1; k < parts.Length; k++) {
						if(parts[k] == "\n" || parts[k] == "\r" || parts[k] == string.Empty)
							continue;

						// Only the first character of each space-separated token counts as a
						// neighbour label.
						edges[i].Add(parts[k][0]);
					}

					// i counts kept header lines, so edges[i] and edgeLabels[i] stay paired.
					i++;
				}
			}

			//-------------------
			// position of waypoints
			x = y = 0;
			for(; j < lines.Length; j++) {
				line = lines[j];
				
				// loop over each character
				for(int i2=0; i2 < line.Length; i2++) {
					if(line[i2] == " "[0] || line[i2] == "\n"[0] || line[i2] == "\r"[0]) {
						x++;
					} else {
						GameObject waypoint = new GameObject();
						// Half a cell is added on both axes so the point sits at the cell centre,
						// since tiles extend right and up from their corner.
						waypoint.transform.position = new Vector3((float)x*cellsize/100.0f + cellsize/2f/100.0f, -(float)y*cellsize/100.0f + cellsize/2f/100.0f);
						// Every non-space grid character becomes a point, but only labels named in
						// the header get a Waypoint component. A repeated grid character makes Add
						// throw.
						waypoints.Add(line[i2], waypoint);
						x++;
					}
				}

				x = 0;
				y++;
			}

			// add names from the list
			for(i=0; i < edgeLabels.Count; i++) {
				char label = edgeLabels[i];

				// get game object
				GameObject gameObj = waypoints[label];

				Waypoint waypointLink = gameObj.AddComponent<Waypoint>();
				gameObj.name = "waypoint_" + label;
				waypointLink.waypointName = label.ToString();

				waypointLink.adjacentWaypoints = new List<GameObject>();

				foreach(char adjacentLabel in edges[i]) {
					// A header or neighbour label that never appears in the grid throws
					// KeyNotFoundException here.
					waypointLink.adjacentWaypoints.Add(waypoints[adjacentLabel]);
				}
			}
		}

		//----
		// create obstacles
		TextAsset obstacles = (TextAsset) Resources.Load(assetName + "_obstacles");
		if(obstacles != null) {
			string[] lines = obstacles.text.Split("\n"[0]);
			x = y = 0;
			
			for(j=0; j < lines.Length; j++) {
				line = lines[j];
				
				// loop over each character
				for(int i=0; i < line.Length; i++) {
					if(line[i] == " "[0] || line[i] == "\n"[0] || line[i] == "\r"[0]) {
						x++;
					} else {
						if(line[i] != " "[0]) {
							GameObject col = new GameObject("obstacle_" + x + "_" + y);
							col.transform.position = new Vector3((float)x*cellsize/100.0f + cellsize/2f/100.0f, -(float)y*cellsize/100.0f + cellsize/2f/100.0f);
							BoxCollider2D colBox = col.AddComponent<BoxCollider2D>();
							// This is a solid, non-trigger box exactly one cell in size, centred
							// the same way as the waypoints.
							colBox.size = new Vector2(cellsize/100.0f,cellsize/100.0f);
							colBox.isTrigger = false;
						}
						
						x++;
					}
				}
				
				x = 0;
				y++;
			}
		}

		// create entities
		TextAsset entities = (TextAsset) Resources.Load(assetName + "_entities");
		if(entities != null) {
			string[] lines = entities.text.Split("\n"[0]);
			SortedDictionary<char, List<char>> movementPath = new SortedDictionary<char, List<char>>();

			//-------------------
			// name follow patterns for NPC characters
			j = 0;
			for(; j < lines.Length; j++) {
				line = lines[j];

				// Header lines give an entity character followed by the waypoint labels of its
				// route. The '#' line ends the header, and j then points past it.
				if(line.Length > 0 && line[0] == "#"[0]) {
					j++;
					break;
				}

				if(line.Length == 0 || line[0] == "\n"[0] || line[0] == "\r"[0])
					continue;

				movementPath.Add(line[0], new List<char>());
				for(int i=1; i < line.Length; i++) {
					if(line[i] == " "[0] || line[i] == "\n"[0] || line[i] == "\r"[0])
						continue;

					movementPath[line[0]].Add(line[i]);
				}
			}

			// determine if cycle is needed
			HashSet<char> cycleNeeded = new HashSet<char>();

			// for description line, get cycle prefixes
			for(int i=1; i < line.Length; i++) {
				if(line[i] == "\n"[0] || line[i] == "\r"[0] || line[i] == " "[0])
					continue;

				// line still holds the '#' line here, or the last line if there was none. Each
				// character after its first marks an entity whose route is set to cycle.
				cycleNeeded.Add(line[i]);
			}

			x = y = 0;
			
			for(; j < lines.Length; j++) {
				line = lines[j];
				
				// loop over each character
				for(int i=0; i < line.Length; i++) {
					if(line[i] == " "[0] || line[i] == "\n"[0] || line[i] == "\r"[0]) {
						x++;
					} else {
						if(line[i] != " "[0]) {
							// '0' spawns the player, and 'B' spawns the boss when one is given.
							// Entities sit at the cell's corner, not its centre as waypoints do.
							if(line[i] == "0"[0]) {
								Object.Instantiate(player, new Vector3((float)x*cellsize/100.0f, -(float)y*cellsize/100.0f), Quaternion.identity);
							} else if(line[i] == "B"[0]) {
								if(boss != null) {
									Object.Instantiate(boss, new Vector3((float)x*cellsize/100.0f, -(float)y*cellsize/100.0f), Quaternion.identity);
								}
							} else if(movementPath.ContainsKey(line[i])) {
								GameObject patrollingCh = (GameObject) Object.Instantiate(patrollingEnemy, new Vector3((float)x*cellsize/100.0f, -(float)y*cellsize/100.0f), Quaternion.identity);
								WaypointPather pather = patrollingCh.GetComponent<WaypointPather>();
								if(pather != null) {
									List<string> waypointNames = new List<string>();
									foreach(char waypointLabel in movementPath[line[i]]) {
										// Each route label must be a grid point that the waypoint
										// header names; otherwise the dictionary lookup or the
										// Waypoint access below fails. The pather receives names,
										// not objects.
										GameObject waypoint = waypoints[waypointLabel];
										Waypoint waypointLink = waypoint.GetComponent<Waypoint>();
										waypointNames.Add(waypointLink.waypointName);
									}
									pather.waypoints = waypointNames;
									pather.cycle = cycleNeeded.Contains(line[i]);
								}
							}
						}
						
						x++;
					}
				}
				
				x = 0;
				y++;
			}
		}

		//----
		// how tall is the full map?
		int scaledHeight = y;

		//-------------------------
		// create warps for the player
		//-------------------------
		TextAsset warpFile = (TextAsset) Resources.Load(assetName + "_warps");

		// scaledHeight is the row count y left by the last grid read above, which is the entity
		// grid after its '#' line when that file exists.
		if(warpFile != null) {
			string[] lines = warpFile.text.Split("\n"[0]);
			SortedDictionary<char, List<int>> warpLinks = new SortedDictionary<char, List<int>>();

			//-------------------
			// destination coordinates of each warp
			j = 0;
			for(; j < lines.Length; j++) {
				line = lines[j];

				if(line.Length == 0 || line[0] == "\n"[0] || line[0] == "\r"[0])
					continue;

				if(line[0] == "#"[0]) {
					j++;
					break;
				}

				// This drops the trailing '\r' so the last coordinate parses.
				if(line.Contains("\r"))
					line = line.Substring(0, line.Length-1);

				// Header lines read "c X Y": the warp character at index 0, a separator at 1, then
				// two space-separated integers.
				string [] parts = line.Substring(2).Split(" "[0]);
				List<int> coords = new List<int>();
				coords.Add(int.Parse(parts[0]));
				coords.Add(int.Parse(parts[1]));

				warpLinks.Add(line[0], coords);
			}

			x = y = 0;
			for(; j < lines.Length; j++) {
				line = lines[j];
				
				// loop over each character
				for(x=0; x < line.Length; x++) {
					// Here the loop index is the column itself, so x needs no separate increment.
					if(line[x] == " "[0] || line[x] == "\n"[0] || line[x] == "\r"[0]) {
						continue;
					} else {
						if(line[x] != " "[0]) {
							GameObject warpObject = new GameObject("warp_" + x + "_" + y);
							warpObject.transform.position = new Vector3((float)x*cellsize/100.0f + cellsize/2f/100.0f, -(float)y*cellsize/100.0f + cellsize/2f/100.0f);
							BoxCollider2D colBox = warpObject.AddComponent<BoxCollider2D>();
							colBox.size = new Vector2(cellsize/100.0f,cellsize/100.0f);
							colBox.isTrigger = true;

							Warp warp = warpObject.AddComponent<Warp>();
							// The destination x is X cells across; the y term measures from
							// scaledHeight and adds two cells. For example, scaledHeight 40, X 5,
							// Y 10 and cellsize 10 give (0.5, (-(40-10)+2)*0.1) = (0.5, -2.8). A
							// grid character missing from the header throws.
							warp.newCoordinates = new Vector2(warpLinks[line[x]][0]*cellsize/100.0f, (-(scaledHeight-warpLinks[line[x]][1])+2)*cellsize/100.0f);
						}
					}
				}
				
				x = 0;
				y++;
			}
		}

		//-------------------------
		// create doors
		//-------------------------
		TextAsset objectiveDoors = (TextAsset) Resources.Load(assetName + "_door");

		if(objectiveDoors != null) {
			Sprite doorSprite = (Sprite) Resources.Load(assetName + "_doorImg", typeof(Sprite));

			string[] lines = objectiveDoors.text.Split("\n"[0]);
			x = y = 0;
			
			for(j=0; j < lines.Length; j++) {
				line = lines[j];
				
				// loop over each character
				for(int i=0; i < line.Length; i++) {
					if(line[i] == " "[0] || line[i] == "\n"[0] || line[i] == "\r"[0]) {
						x++;
					} else {
						if(line[i] != " "[0]) {
							GameObject door = new GameObject("door_" + x + "_" + y);
							// The door is raised one and a half cells, and its collider spans
							// three by three cells. The collider is not a trigger, so it blocks
							// movement. The objective is the grid character itself.
							door.transform.position = new Vector3((float)x*cellsize/100.0f + cellsize/2f/100.0f, -(float)y*cellsize/100.0f + cellsize*1.5f/100.0f);
							SpriteRenderer spriteRend = door.AddComponent<SpriteRenderer>();
							spriteRend.sprite = doorSprite;
							spriteRend.material = gs.SpriteMaterial;
							BoxCollider2D colBox = door.AddComponent<BoxCollider2D>();
							colBox.size = new Vector2(cellsize*3/100.0f,cellsize*3/100.0f);
							ObjectiveDoor objdoor = door.AddComponent<ObjectiveDoor>();
							objdoor.objective = line[i].ToString();
						}
						
						x++;
					}
				}
				
				y++;
				x = 0;
			}
		}

		//-------------------------
		// create door keys
		//-------------------------
		TextAsset objectiveDoorKeys = (TextAsset) Resources.Load(assetName + "_doorkey");

		if(objectiveDoorKeys != null) {
			// Unlike the door image, the key sprite is loaded from the Resources root rather than
			// the map prefix.
			Sprite keySprite = (Sprite) Resources.Load("key", typeof(Sprite));

			string[] lines = objectiveDoorKeys.text.Split("\n"[0]);
			SortedDictionary<char, char> keyList = new SortedDictionary<char, char>();

			//-------------------
			// objective opened by each key
			j = 0;
			for(; j < lines.Length; j++) {
				line = lines[j];

				if(line.Length == 0 || line[0] == "\n"[0] || line[0] == "\r"[0])
					continue;

				if(line[0] == "#"[0]) {
					j++;
					break;
				}

				// Header lines "k o" map key character k to the objective character o at index 2.
				// A line shorter than three characters makes this index throw.
				keyList.Add(line[0], line[2]);
			}

			x = y = 0;
			for(; j < lines.Length; j++) {
				line = lines[j];
				
				// loop over each character
				for(int i=0; i < line.Length; i++) {
					if(line[i] == " "[0] || line[i] == "\n"[0] || line[i] == "\r"[0]) {
						x++;
					} else {
						if(line[i] != " "[0]) {
							GameObject doorKey = new GameObject();
							doorKey.transform.position = new Vector3((float)x*cellsize/100.0f + cellsize/2f/100.0f, -(float)y*cellsize/100.0f + cellsize/2f/100.0f);
							SpriteRenderer spriteRend = doorKey.AddComponent<SpriteRenderer>();
							spriteRend.sprite = keySprite;
							spriteRend.material = gs.SpriteMaterialNL;
							BoxCollider2D colBox = doorKey.AddComponent<BoxCollider2D>();
							colBox.isTrigger = true;
							ObjectiveKey objKey = doorKey.AddComponent<ObjectiveKey>();
							// A grid character with no header line throws KeyNotFoundException. No
							// collider size is set here, unlike the obstacles and warps.
							objKey.objective = keyList[line[i]].ToString();
						}
						
						x++;
					}
				}
				
				y++;
				x = 0;
			}
		}
	}
}
