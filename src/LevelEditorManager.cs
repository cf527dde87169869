/*
 * Runs an in-game tile level editor. It keeps a grid of tile indices in _grid, indexed
 * [column][row], so that each cell matches the tile object drawn at world position (column, row).
 * The index and name tables come from the Levels/tiles text resource, which also supplies the
 * category labels drawn in the GUI. loadEmpty or loadLevel must run before Update does anything,
 * since both call init and set initialized. Left clicks pick GUI buttons or paint the chosen tile,
 * right clicks erase back to the blank Tile, and saveLevel writes the grid as tab-separated text
 * that loadLevel reads back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LevelEditorManager : MonoBehaviour
{
	public int _initialGridDimensionX;
	public int _initialGridDimensionY;
	public GameObject[] _allTiles;
	public ChangeNameLevel _textBox;
	public TextMesh _genericButtonCategory;
	public GameObject _standardLine;
	/// <summary>
	/// Percentage of screen width, from the left, that belongs to the main camera; left clicks
	/// beyond it are cast through _hudCamera.
	/// </summary>
	public int _widthResolution = 75;

	/// <summary>
	/// Category name mapped to a Hashtable of tile name to tile index, built by init from the tiles
	/// resource.
	/// </summary>
	private Hashtable _indexElementsByCategoryName;
	/// <summary>
	/// Columns of tile indices; _grid[x][y] is the tile at world position (x, y), and every column
	/// is expected to be as tall as _grid[0].
	/// </summary>
	private List<List<int>> _grid;
	/// <summary>
	/// Palette button chosen as the brush; painting instantiates copies of this object itself.
	/// </summary>
	private GameObject _activeElement;
	private int _activeElementIndex;
	private GameObject _tileButtons;
	/// <summary>
	/// Set once a left press has chosen a brush, so holding the button over the palette does not
	/// keep reselecting; cleared on release.
	/// </summary>
	private bool _painting;
	/// <summary>
	/// Set once a left press has run a GUI action, so each press runs the action only once.
	/// </summary>
	private bool _utilityButton;
	private GameObject _groupGrid;
	private Transform _groupGridTransform;
	public Camera _hudCamera;
	private Camera _cam;
	/// <summary>
	/// The single PlayerTile instance on the grid; painting a new one first replaces this one with
	/// a blank tile.
	/// </summary>
	private GameObject _player;
	private bool initialized;

	public void init()
	{
		_player = null;
		_indexElementsByCategoryName = ElementsByName();
	}

	public void loadEmpty()
	{
		init();
		_grid = new List<List<int>>();
		_groupGrid = new GameObject("groupGrid");
		_groupGridTransform = _groupGrid.transform;

		for (int i = 0; i < _initialGridDimensionX; i++)
		{
			List<int> row = new List<int> ();
			for (int j = 0; j < _initialGridDimensionY; j++)
			{
				// Blank cells sit at integer positions (i, j) with z 1.
				GameObject elem = (GameObject)Instantiate (getTileGameObjectByName ("Tile"), new Vector3 (i, j, 1.0f), Quaternion.identity);
				elem.name = "Tile";
				elem.transform.parent = _groupGridTransform;
				elem.layer = LayerMask.NameToLayer ("Tile");
				row.Add (getTileIndex ("Tile"));
			}

			_grid.Add (row);
		}

		initialized = true;
	}

	void Update ()
	{
		if (!initialized)
		{
			return;
		}

		if (Input.GetMouseButton(0) && !Input.GetMouseButton (1))
		{
			// Example: on a 1000-pixel-wide screen a click at x 800 gives 80, which is not below
			// the default 75, so the HUD camera casts the ray.
			_cam = (Input.mousePosition.x * 100) / Screen.width < _widthResolution ? Camera.main : _hudCamera;
			Ray ray = _cam.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;

			if (Physics.Raycast (ray.origin, ray.direction, out hit, 50))
			{
				// Everything below y 0 is GUI; the grid occupies y 0 and up.
				if (hit.transform.position.y < 0)
				{
					// Outside the band from -107 to -93 lie the category labels and utility
					// buttons; inside it lie the palette buttons that drawCategory places from y
					// -94 downward.
					if (hit.transform.position.y > -93 || hit.transform.position.y < -107) //medidas de los GUI exteriores
					{
						if (!_utilityButton)
						{
							_utilityButton = true;
							actionButton (hit);
						}
					}
					else
					{
						if (!_painting)
						{
							// The palette object's name is a tile name, which gives the index
							// stored for painted cells.
							_activeElement = hit.collider.gameObject;
							_activeElementIndex = getTileIndex (_activeElement.name);
							_painting = true;
							Debug.Log ("Pintando:" + _activeElement.name);
						}
					}	
				}
				else
				{
					// Painting over a cell that already shows the brush's tile does nothing.
					if (_activeElement != null && hit.collider.name != _activeElement.name)
					{
						if (_activeElement.name == "PlayerTile" && _player != null)
						{
							//destruyo el player anterior y restauro el tile en el que estaba
							GameObject playerContainer = (GameObject)Instantiate (getTileGameObjectByName ("Tile"), _player.transform.position, Quaternion.identity);
							playerContainer.name = "Tile";
							playerContainer.layer = hit.collider.gameObject.layer;
							playerContainer.transform.parent = _groupGridTransform;
							_grid[(int)_player.transform.position.x][(int)_player.transform.position.y] = getTileIndex ("Tile");
							Destroy (_player);
						}

						// Hits on the StandardLine object paint nothing.
						if (hit.collider.name != "StandardLine")
						{
							GameObject newElem = (GameObject)Instantiate (_activeElement, hit.collider.gameObject.transform.position, Quaternion.identity);
							newElem.name = _activeElement.name;
							newElem.layer = hit.collider.gameObject.layer;
							newElem.transform.parent = hit.collider.gameObject.transform.parent;

							Destroy (hit.collider.gameObject);

							// The cell is found from the hit object's world position, which equals
							// its grid coordinates.
							_grid[(int)hit.transform.position.x][(int)hit.transform.position.y] = _activeElementIndex;

							_painting = true;
							_player = _activeElement.name == "PlayerTile" ? newElem : _player;
						}
					}
				}
			}
		}

		// Releasing either button ends painting; the name box closes only when this press ran no
		// GUI action, so the click on NamePanel that opens it does not close it again.
		if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
		{
			_painting = false;
			//desactiva la opcion de cambiar el nombre
			if (!_utilityButton)
			{
				_textBox.setMode(false);
			}
			_utilityButton = false;
		}

		// Right-drag erases: any hit object other than a blank Tile is replaced by one, and its
		// cell is reset to the Tile index. This ray always uses the main camera.
		if (Input.GetMouseButton(1) && !Input.GetMouseButton (0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition); 

			RaycastHit hit;
			if (Physics.Raycast (ray.origin, ray.direction, out hit, 50) && hit.collider.name != "Tile")
			{
				GameObject obj = hit.collider.gameObject;
				GameObject elem = (GameObject)Instantiate (getTileGameObjectByName ("Tile"), obj.transform.position, Quaternion.identity);
				elem.transform.parent = obj.transform.parent;
				elem.layer = obj.layer;
				Destroy (obj);
				_grid[(int)hit.transform.position.x][(int)hit.transform.position.y] = getTileIndex ("Tile");
				_painting = true;
			}
		}
	}

	private void actionButton (RaycastHit hit)
	{
		// Any name not matched below is taken as a category label, whose object name
		// generateTextCategory set to the category.
		switch (hit.collider.name)
		{
			case "MoreGrid":
			{
				generateGrid (true);
				break;
			}
			case "Save":
			{
				saveLevel ();
				break;
			}
			case "NamePanel":
			{
				_textBox.setMode (true);
				break;
			}
			default:
			{
				drawCategory (hit.collider.name);
				break;
			}
		}
	}

	/// <summary>
	/// Appends 80 blank columns of the current height to the right of the grid, then rebuilds every
	/// tile object through drawGrid.
	/// </summary>
	private void generateGrid (bool up)
	{
		List<int> row = new List<int> ();

		for (int i = 0; i < 80; i++)
		{
			for (int j = 0; j < _grid[0].Count; j++ )
			{
				row.Add (getTileIndex ("Tile"));
			}

			_grid.Add (row);
			row = new List<int> ();
		}

		drawGrid ();
	}

	/// <summary>
	/// Writes the grid so that the file's first line is the top row: lines run from the highest y
	/// down to 0, and each holds one value per column, separated by tabs. The columns
	/// [[a0,a1,a2],[b0,b1,b2]] give the lines a2 b2, a1 b1, a0 b0.
	/// </summary>
	private void saveLevel ()
	{
		string row;

		// Despite its name, this is the column height, which becomes the number of lines written.
		int xSize = _grid[0].Count;
		string name;
		name = _textBox.getNameLevel ();
		// An empty name saves as default.txt; an existing file of that name is overwritten.
		if (name == string.Empty)
		{
			name = "default";
		}
		name = Application.dataPath + "/Resources/Levels/" + name + ".txt";
		StreamWriter writer = new StreamWriter (name, false);
		
		for (int i = xSize - 1; i >= 0; --i)
		{
			row = string.Empty;
			for (int j = 0; j < _grid.Count; j++)
			{
				row += _grid[j][i] + ((j!= _grid.Count - 1) ? "\t" : string.Empty);
			}

			writer.WriteLine (row);
		}
		// A line starting with // ends the grid section when loadLevel reads the file back.
		writer.WriteLine ("//////////////////////////////////////////////////////////////////");
		writer.Close ();
		_textBox.setMode (false);
	}

	//formato elementos:
	/*
		16		Tile					relleno
		//Elementos Terreno
		
		//Elementos decorativos secundarios
	*/
	private Hashtable ElementsByName ()
	{
		// Each // line opens a category named by the rest of the line, and every other non-empty
		// line is an index, a tab and a name. A category gets its label and is added to the outer
		// table when the next header arrives; the last one is added after the loop. Tile lines
		// before the first header have no table to go into, and a repeated name within a category
		// or a repeated category makes Hashtable.Add throw.
		Hashtable indexElementsByCategoryName = null;
		Hashtable elements = null;

		string[] lines;
		TextAsset data = Resources.Load ("Levels/tiles") as TextAsset;
		string dataText = data.text;
		lines = (dataText + "\n").Split ("\n"[0]);

		int it = 0;
		string currentLine;
		string currentCategory = string.Empty;
		string[] currentTile;
		// Label layout state shared with generateTextCategory: current x, current y, vertical
		// step, and the y that each new column restarts at.
		List<float> positionDataGroup = new List<float>();
		positionDataGroup.Add (9.5f);
		positionDataGroup.Add (-90.5f);
		positionDataGroup.Add (0.35f);
		positionDataGroup.Add (-90.5f);
		GameObject textsCategories = new GameObject("textsCategories");

		// Each branch reads the next line before the loop test, so the last line of the split is
		// never processed; the newline added to the text makes that line an empty one.
		currentLine = lines[it++];

		while (it < lines.Length)
		{
			if (currentLine == string.Empty || currentLine == " ")
			{
				currentLine = lines[it++];
				continue;
			}

			if (currentLine.Substring (0, 2) == "//")
			{
				if (indexElementsByCategoryName == null)
				{
					indexElementsByCategoryName = new Hashtable();
					elements = new Hashtable();
				}
				else
				{
					generateTextCategory (textsCategories, currentCategory, elements, positionDataGroup);
					indexElementsByCategoryName.Add (currentCategory, elements);
					elements = new Hashtable();
				}

				currentCategory = currentLine.Substring (2, currentLine.Length - 2);
			}
			else
			{
				currentTile = currentLine.Split ('\t');
				elements.Add (currentTile[1], Convert.ToInt32 (currentTile[0]));
			}

			currentLine = lines[it++];
		}

		generateTextCategory (textsCategories, currentCategory, elements, positionDataGroup);
		indexElementsByCategoryName.Add (currentCategory, elements);

		return indexElementsByCategoryName;
	}

	//crea los textos en la parte derecha del editor
	private void generateTextCategory (GameObject textsCategories, string currentCategory, Hashtable currentHastable, List<float> positionData)
	{
		// Each label moves y down by 0.35 until the next would fall below -92.3; then y returns to
		// -90.5 and x becomes 13.5. Starting from -90.5, six labels fit at x 9.5, down to -92.25,
		// before the seventh starts the second column.
		TextMesh currentText = (TextMesh)Instantiate (_genericButtonCategory, new Vector3 (positionData[0], positionData[1], 1), Quaternion.identity);
		currentText.transform.parent = textsCategories.transform;
		positionData[1] = positionData[1] - positionData[2] < -92.3f ? positionData[3] : positionData[1] - positionData[2];
		positionData[0] = positionData[1] == positionData[3] ? 13.5f : positionData[0];
		currentText.name = currentCategory;
		currentText.gameObject.layer = LayerMask.NameToLayer ("GUI");
		currentText.text = currentCategory;
	}

	/// <summary>
	/// Linear search of _allTiles by prefab name, skipping empty slots; returns null when no prefab
	/// matches.
	/// </summary>
	private GameObject getTileGameObjectByName (string name)
	{
		foreach (GameObject element in _allTiles)
		{
			if (element != null && element.name == name)
			{
				return element;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the index from the first category table that holds the name, or 0 if none does. If a
	/// name appears in more than one category, which index is returned depends on the Hashtable's
	/// enumeration order.
	/// </summary>
	private int getTileIndex (string name)
	{
		foreach (Hashtable table in _indexElementsByCategoryName.Values)
		{
			if (table[name] != null)
			{
				return (int)table[name];
			}
		}

		return 0;
	}

	/// <summary>
	/// Replaces the palette with one button per tile of the category, sorted by name, skipping the
	/// blank Tile and BackTile. Buttons start at (10, -94) and step 1.5 to the right; a step past
	/// 16 wraps to x 10 one row lower, so each row holds five buttons, at x 10, 11.5, 13, 14.5 and
	/// 16.
	/// </summary>
	private void drawCategory (string category)
	{
		//limpiamos todos los tiles anteriores
		float posX = 10;
		float posY = -94;

		if (_tileButtons != null)
		{
			Destroy (_tileButtons);
		}
		_tileButtons = new GameObject("tileButtons");

		List<string> tiles = new List<string>();
		foreach (string element in ((Hashtable)_indexElementsByCategoryName[category]).Keys)
		{
			tiles.Add (element);
		}
		tiles.Sort ();

		foreach (var element in tiles)
		{
			if (element == "Tile" || element == "BackTile")
			{
				continue;
			}

			GameObject obj = (GameObject)Instantiate (getTileGameObjectByName (element), new Vector3 (posX, posY, 1), Quaternion.identity);
			obj.name = element;
			obj.layer = LayerMask.NameToLayer ("GUI");
			obj.transform.parent = _tileButtons.transform;

			posX = posX + 1.5f > 16 ? 10 : posX + 1.5f;
			posY = posX == 10 ? posY - 1.5f : posY;
		}
	}

	/// <summary>
	/// Reads tab-separated integer lines up to the first // line, skipping blank ones, then turns
	/// the file's rows into _grid columns, so the output of saveLevel comes back as it was saved.
	/// </summary>
	public void loadLevel (string levelName)
	{
		init();
		Debug.Log ("cargando: " + levelName);
		List<List<int>> tmpGrid;
		string[] lines;
		string dataText;

		TextAsset data = Resources.Load ("Levels/" + levelName) as TextAsset;
		dataText = data.text;
		lines = (dataText + "\n").Split ("\n"[0]);

		int it = 0;
		tmpGrid = new List<List<int>>();
		string currentLine = lines[it++];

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

		//rotar el grid 90 ccw
		_grid = new List<List<int>> (tmpGrid[0].Count);
		List<int> row = new List<int> (tmpGrid.Count);
		for (int i = 0; i < tmpGrid[0].Count; i++)
		{
			// Column i is read from the last file line up to the first, so the bottom line becomes
			// y 0: the lines a2 b2, a1 b1, a0 b0 give _grid[0] = a0, a1, a2.
			for (int j = tmpGrid.Count - 1; j >= 0; j--)
			{
				row.Add (tmpGrid[j][i]);
			}
			_grid.Add(row);
			row = new List<int> (tmpGrid.Count - 1);
		}
		/*_grid[x][y]
		 [3][16]	[3][12]	[3][8]	[3][4]	[3][0]
		 [2][16]	[2][12]	[2][8]	[2][4]	[2][0]
		 [1][16]	[1][12]	[1][8]	[1][4]	[1][0]
		 [0][16]	[0][12]	[0][8]	[0][4]	[0][0]
		*/
		drawGrid ();
		
		initialized = true;
		// Keeps the loaded name in the text box, so saving writes back to the same file.
		_textBox.setNameLevel (levelName);
	}

	/// <summary>
	/// Discards all tile objects and rebuilds them from _grid at z 1 on the Tile layer, mapping
	/// each index to a name and each name to a prefab; cells whose name has no prefab in _allTiles
	/// get no object. The last PlayerTile drawn becomes _player.
	/// </summary>
	private void drawGrid ()
	{
		Destroy (_groupGrid);
		_groupGrid = new GameObject("groupGrid");
		_groupGridTransform = _groupGrid.transform;

		GameObject toCopy = null;
		GameObject newElem = null;
		Hashtable table = loadNameTilesByIndex ();

		int z = 1;

		for (int i = 0; i < _grid.Count; i++)
		{
			for (int j = 0; j < _grid[0].Count; j++)
			{
				toCopy = getTileGameObjectByName (table[_grid[i][j]].ToString ());

				if (toCopy)
				{
					newElem = (GameObject)Instantiate (toCopy, new Vector3 (i, j, z), Quaternion.identity);
					newElem.name = toCopy.name;
					newElem.transform.parent = _groupGridTransform;
					newElem.layer = LayerMask.NameToLayer ("Tile");
					if (newElem.name == "PlayerTile")
					{
						_player = newElem;
					}
				}
			}
		}
		
	}

	/// <summary>
	/// Maps each tile index to its name from the tiles resource, ignoring category lines; a
	/// repeated index makes Hashtable.Add throw.
	/// </summary>
	private Hashtable loadNameTilesByIndex ()
	{
		Hashtable dic = new Hashtable();

		string[] lines;
		TextAsset data = Resources.Load ("Levels/tiles") as TextAsset;
		string dataText = data.text;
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
				dic.Add (Convert.ToInt32 (currentTile[0]), currentTile[1]);
			}

			currentLine = lines[it++];
		}

		return dic;
	}
}
