/*
 * Shows each level file as a clickable text label. On a click, it swaps itself and the main camera
 * for a LoadLevel instance that builds the chosen level.
 */
using System;
using System.IO;
using UnityEngine;

public class LoadLevelManager : MonoBehaviour
{
	public TextMesh _genericNameLevel;
	public LoadLevel _level;

	private GameObject _listLevelAvailables;
	private Camera _cam;

	private void Start ()
	{
		loadAllLevelName ();
			_cam = Camera.main;
	}

	private void loadAllLevelName ()
	{
		float posY = 0;

		// The path is relative to the working directory. tiles.txt is skipped, and each label is
		// named after its file without the folder or .txt, so ./Assets/Resources/Levels/p2.txt
		// becomes p2.
		string[] filesName = Directory.GetFiles ("./Assets/Resources/Levels/", "*.txt");
		_listLevelAvailables = new GameObject ("listLevelAvailables");

		foreach (var fileName in filesName)
		{
			if (fileName == "./Assets/Resources/Levels/tiles.txt")
			{
				continue;
			}
			TextMesh textMesh = (TextMesh)Instantiate (_genericNameLevel, new Vector3 (0, posY, 0), Quaternion.identity);
			int lastSlashIndex = fileName.LastIndexOf ("/") + 1;
			textMesh.name = fileName.Substring (lastSlashIndex, fileName.Length - 4 - lastSlashIndex);

			textMesh.text = textMesh.name;
			posY += 0.5f;
			textMesh.transform.parent = _listLevelAvailables.transform;
		}	
	}

	private void Update ()
	{
		//coger el nivel que se ha seleccionado y generarlo
		if (Input.GetMouseButtonDown (0) && !Input.GetMouseButton (1))
		{
			Ray ray = _cam.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;

			// Any collider hit is taken as a level label, and its name is passed to loadLevel.
			if (Physics.Raycast (ray.origin, ray.direction, out hit))
			{
				Destroy (_listLevelAvailables);
				LoadLevel newLevel = (LoadLevel)Instantiate (_level, Vector3.zero, Quaternion.identity);
				Destroy (Camera.main.gameObject);
				newLevel.loadLevel (hit.collider.name);
				newLevel.gameObject.tag = "level";
				Destroy (this.gameObject);
			}
		}
	}

	private void OnGUI ()
	{
		// A shortcut button that loads level p2 directly.
		if (GUI.Button (new Rect (10, 10, 50, 50), "p2"))
		{
			Destroy (_listLevelAvailables);
			Destroy (Camera.main.gameObject);
			LoadLevel newLevel = (LoadLevel)Instantiate (_level, Vector3.zero, Quaternion.identity);
			newLevel.loadLevel ("p2");
			Destroy (this.gameObject);
		}
	}
}
