/*
 * Lists the level files in ./Assets/Resources/Levels/, leaving out tiles.txt, as clickable
 * TextMesh entries, with a "Generate New Level" entry at the top. A left click without the right
 * button casts a ray from the main camera. The name of the collider it hits picks either an empty
 * level or the named file on the LevelEditorManager. Then the list and this component's object are
 * destroyed.
 */
using UnityEngine;
using System.IO;

public class LevelEditorLoadManager : MonoBehaviour {
	
	public TextMesh _genericNameLevel;
	private GameObject _listLevelAvailables;
	public LevelEditorManager _levelEditor;
	
	Camera _cam;
	
	// Use this for initialization
	void Start () {
		loadAllLevelName();
		_cam = Camera.main;
	}
	
	private void loadAllLevelName() {
		
		float pos = 14.0f;
		
		string[] filesName = Directory.GetFiles("./Assets/Resources/Levels/", "*.txt");
		
		_listLevelAvailables = new GameObject("listLevelAvailables");
		
		int startIdx;
		
		TextMesh textMesh = (TextMesh)Instantiate(_genericNameLevel, new Vector3(13,pos, 1), Quaternion.identity);
		textMesh.name = "Generate New Level";
		textMesh.text = textMesh.name;
		textMesh.transform.parent = _listLevelAvailables.transform;
		
		foreach(string fileName in filesName) {
			
			if(fileName == "./Assets/Resources/Levels/tiles.txt") {
				continue;
			}
			
			// Each following entry sits 0.5 below the one before it, starting from y = 14.
			pos = pos - 0.5f;
			
			textMesh = (TextMesh)Instantiate(_genericNameLevel, new Vector3(13, pos, 1), Quaternion.identity);
			startIdx = fileName.LastIndexOf("/") + 1;
			// Removes the folder and the four-character ".txt":
			// "./Assets/Resources/Levels/castle.txt" becomes "castle".
			textMesh.name = fileName.Substring(startIdx, fileName.Length - 4 - startIdx);
			textMesh.text = textMesh.name;
			
			textMesh.transform.parent = _listLevelAvailables.transform;
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0) && !Input.GetMouseButton(1)) {
			Ray ray = _cam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			if(Physics.Raycast(ray.origin, ray.direction, out hitInfo)) {
				Destroy(_listLevelAvailables);
				// The clone's name, not its text, identifies the level.
				string levelName = hitInfo.collider.name;
				if(levelName == "Generate New Level") {
					_levelEditor.loadEmpty();
				} else {
					_levelEditor.loadLevel(levelName);
				}
				
				Destroy(gameObject);
			}
		}
	}
}
