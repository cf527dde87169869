/*
 * Builds a playable level from a text resource and then removes its own object. loadLevel runs
 * init, which reads the tiles resource into an index-to-name table and creates a root object
 * tagged level. It then parses the grid lines, and drawLevel instantiates a prefab for each cell
 * and adds border platforms, a death trigger, a background and a background camera under that root
 * before calling GameManager's startLevel. The root is returned to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadLevel : MonoBehaviour
{
	public GameObject[] _allTiles;
	public Camera _backgroundCamera;
	public GameObject[] _background;
	public GameObject _deathTrigger;

	private GameObject _newLevel;
	private Hashtable _nameTilesByIndex;
	private Transform _transform;
	private string _levelName;

	private void init (string nameLevel)
	{
		_levelName = nameLevel;
		loadAllAviableTiles ();
		_newLevel = new GameObject("Level_" + nameLevel);
		_newLevel.tag = "level";

		_transform = _newLevel.transform;
		_transform.position = Vector3.zero;
	}

	/// <summary>
	/// Empty cells, named Tile, produce nothing. Other names containing Tile lose their last four
	/// characters, so RockTile looks up a prefab named Rock.
	/// </summary>
	private GameObject getTileGameObjectByName (string name)
	{
		if (name == "Tile")
		{
			return null;
		}

		//parche para coger las stone, moss... sin el 1,2,3 y sin tener arboles sin textura
		if (name.Contains ("Tile"))
		{
			name = name.Substring (0, name.Length - 4);
		}

		foreach (GameObject element in _allTiles)
		{
			if (element != null && element.name == name)
			{
				return element;
			}
		}
		return null;
	}

	private void loadAllAviableTiles ()
	{
		_nameTilesByIndex = new Hashtable();

		string[] lines;
		TextAsset data = Resources.Load ("Levels/tiles") as TextAsset;
		string dataText = data.text;
		// The loops here read one line ahead and never process the last line of the split, so the
		// text gets a final newline to make that line an empty one.
		lines = (dataText + "\n").Split ("\n"[0]);

		int it = 0;
		string currentLine = lines[it++];

		while (it < lines.Length)
		{
			if (currentLine == string.Empty || currentLine == " ")
			{
				currentLine = lines[it++];
				continue;
			}

			if (currentLine.Substring (0, 2) != "//")
			{
				string[] currentTile = currentLine.Split ('\t');
				_nameTilesByIndex.Add (Convert.ToInt32 (currentTile[0]), currentTile[1]);
			}

			currentLine = lines[it++];
		}
	}

	/// <summary>
	/// Builds the level name from the world and the seventh character of newLevel: newLevel abcdef4
	/// with world 2 loads level2-4. Only that one character is used, so newLevel must be at least
	/// seven characters long.
	/// </summary>
	public GameObject loadLevel (string newLevel, string world)
	{
		return loadLevel ("level" + world + "-" + newLevel.Substring (6, 1));
	}
	/// <summary>
	/// Parses tab-separated integer lines up to the first // line, skipping blank ones, and returns
	/// the level root.
	/// </summary>
	public GameObject loadLevel (string newLevel)
	{
		init(newLevel);
		
		string[] lines;
		TextAsset data = Resources.Load ("Levels/" + newLevel) as TextAsset;
		string dataText = data.text;
		lines = (dataText + "\n").Split ("\n"[0]);

		int it = 0;
		List<List<int>> tmpGrid;
		string currentLine = lines[it++];

		tmpGrid = new List<List<int>>();

		while (it < lines.Length && !currentLine.StartsWith ("//") )
		{
			if (currentLine == string.Empty || currentLine == " ")
			{
				currentLine = lines[it++];
				continue;
			}
			
			List<int> currentRow = new List<int>();
			string[] tilesByRow = currentLine.Split ('\t');
			foreach (string tile in tilesByRow)
			{
				currentRow.Add (Convert.ToInt32 (tile));
			}

			tmpGrid.Add (currentRow);
			currentLine = lines[it++];
		}

		drawLevel (tmpGrid);
		
		return _transform.gameObject;
	}

	/// <summary>
	/// Walks the file lines from last to first, so the last line becomes y 0 and each earlier line
	/// sits one unit higher; the position within a line gives x. Every cell is placed at z 2.
	/// </summary>
	private void drawLevel (List<List<int>> tmpGrid)
	{
		int col = 0;
		int row = 0;
		GameObject toCopy = null;
		GameObject newElem = null;

		int z = 2;

		for (int i = tmpGrid.Count - 1; i >= 0; i--)
		{
			for (int j = 0; j < tmpGrid[i].Count; j++)
			{
				toCopy = getTileGameObjectByName (_nameTilesByIndex[tmpGrid[i][j]].ToString ());

				if (toCopy)
				{
					newElem = (GameObject)Instantiate (toCopy, new Vector3 (col, row, z), Quaternion.identity);
					// Tiles taller than one unit are raised by a quarter of their height: a y
					// scale of 2 moves the tile up 0.5.
					if (newElem.transform.localScale.y > 1)
					{
						newElem.transform.Translate (Vector3.up * 0.25f * newElem.transform.localScale.y);
					}

					//para evitar z-buffering de los enemigos
					if (newElem.layer == LayerMask.NameToLayer ("Enemy"))
					{
						newElem.transform.Translate(Vector3.back * 0.1f);
					}
					newElem.transform.parent = _transform;
					newElem.name = toCopy.name;
				}
				// A column of PlataformaAerea1 blocks flanks the level one unit left of x 0 and
				// one unit right of the last column, with the width taken from the first line; on
				// the top row each side gets two more blocks above.
				if (col == 0)
				{
					newElem = (GameObject)Instantiate (getTileGameObjectByName ("PlataformaAerea1"), new Vector3 (col - 1, row, z), Quaternion.identity);
					newElem.transform.parent = _transform;
					if (row == tmpGrid.Count -1)
					{
						newElem = (GameObject)Instantiate (getTileGameObjectByName ("PlataformaAerea1"), new Vector3 (col - 1, row + 1, z), Quaternion.identity);
						newElem.transform.parent = _transform;
				
						newElem = (GameObject)Instantiate (getTileGameObjectByName ("PlataformaAerea1"), new Vector3 (col - 1, row + 2, z), Quaternion.identity);
						newElem.transform.parent = _transform;
					}
				}
				if (col == tmpGrid[0].Count - 1)
				{
					newElem = (GameObject)Instantiate (getTileGameObjectByName ("PlataformaAerea1"), new Vector3 (col + 1, row, z), Quaternion.identity);
					newElem.transform.parent = _transform;
					if (row == tmpGrid.Count -1)
					{
						newElem = (GameObject)Instantiate (getTileGameObjectByName ("PlataformaAerea1"), new Vector3 (col + 1, row + 1, z), Quaternion.identity);
						newElem.transform.parent = _transform;
				
						newElem = (GameObject)Instantiate (getTileGameObjectByName ("PlataformaAerea1"), new Vector3 (col + 1, row + 2, z), Quaternion.identity);
						newElem.transform.parent = _transform;
					}
				}

				col++;
			}

			row++;
			col = 0;
		}

		//y por ultimo generamos un trigger que mata el player
		_deathTrigger = (GameObject)Instantiate (_deathTrigger, new Vector3 (tmpGrid[0].Count / 2, - 5, 2), Quaternion.identity);
		_deathTrigger.transform.localScale = new Vector3 (tmpGrid[0].Count - 1 + 20, 7, 10);
		_deathTrigger.transform.parent = _transform;

		// row now equals the number of lines, so this point is the top centre of the level. The
		// background prefab is chosen by the sixth character of the level name read as a digit,
		// minus one: level2-4 uses _background[1], placed at this point with z 0.
		Vector3 levelPosition = new Vector3 (tmpGrid[0].Count / 2, row, -1);

		//cambiar las cámaras y mover el fondo
		GameObject background = (GameObject)Instantiate (_background[Convert.ToInt32 (_levelName.Substring (5, 1)) - 1], levelPosition + new Vector3 (0, 0, - levelPosition.z), Quaternion.identity);
		background.transform.parent = _transform;

		GameObject backgroundCamera = Instantiate (_backgroundCamera.gameObject, new Vector3 (tmpGrid[0].Count / 2, row, -1), Quaternion.identity) as GameObject;
		// The background camera follows the main camera, which is in turn moved under the level
		// root.
		backgroundCamera.transform.parent = Camera.main.transform;
		Camera.main.transform.parent = _transform;
		GameManager.getPTR ().startLevel (_levelName);

		// Removes the loader object; the level root built above stays.
		Destroy (this.gameObject);
	}
}
