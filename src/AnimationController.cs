/*
 * Steps a UV window across a sprite-sheet texture every frame to play a grid animation, and tells
 * registered observers when playback wraps from the last row back to row 0. Elapsed time in time
 * is turned into a cell index, the index is split into column and row, and the material's main
 * texture offset and scale are set to that cell. A change of the material's main texture restarts
 * the time counter.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationController : MonoBehaviour
{
	List<IObserver> observers=new List<IObserver>();

	public int colCount = 4;
	public int rowCount = 4;
	
	public int rowNumber = 0; //Zero Indexed
	public int colNumber = 0; //Zero Indexed
	public int totalCells = 4;
	public int fps = 10;
	public bool autoFps=true;
	private float lastIndex = 0;

	[HideInInspector]
	public float time;

	void Start ()
	{
		if (autoFps) {
						// Integer division happens before rounding, so rowCount 4 gives 40/6 = 6
						// frames per second.
						fps = Mathf.CeilToInt (rowCount * 10 / 6);
				}
		_textureName = renderer.material.mainTexture.name;
	}

	string _textureName;
	// Update is called once per frame
	void Update ()
	{
		// A new texture on the material restarts playback; with fps 10, time 1 gives index 10
		// before the modulo.
		if (renderer.material.mainTexture.name != _textureName) {
			_textureName = renderer.material.mainTexture.name;
			time = 1f;
		}
		
		SetSpriteAnimation (colCount, rowCount, rowNumber, colNumber, totalCells, fps);
	 
		
	}

	
 
	private void SetSpriteAnimation (int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps)
	{
		
		int index = (int)(time * fps);
	
		// The modulo keeps the index in 0..totalCells-1, so playback loops. A totalCells of 0
		// would throw here.
		index = index % totalCells;
		
		// Size of every cell
		float sizeX = 1.0f / colCount;
		float sizeY = 1.0f / rowCount;
		Vector2 size = new Vector2 (sizeX, sizeY);
		
		bool penultima=false;
		// lastIndex holds the previous frame's row, so this is true when the last frame was on the
		// final row.
		if(lastIndex>=rowCount-1){
			penultima=true;
		}
		// split into horizontal and vertical index
		var uIndex = index % colCount;
		var vIndex = index / colCount;
		// Observers fire when the row drops from the last row to row 0. With 4 columns and 16
		// cells, index 15 (row 3) followed by index 0 (row 0) fires once.
		if(penultima && vIndex==0){
			foreach(IObserver obs in observers){
				obs.animationFinished();
			}
		}
		lastIndex=vIndex;
		// build offset
		// v coordinate is the bottom of the image in opengl so we need to invert.
		float offsetX = (uIndex +colNumber) * size.x;
		// V runs upward, so row 0 maps to the top band. With rowCount 4 and row 1, offsetY = 0.75
		// - 0.25 = 0.5.
		float offsetY = (1.0f - size.y) - (vIndex+rowNumber) * size.y;

		Vector2 offset = new Vector2 (offsetX, offsetY);
		
		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale ("_MainTex", size);
		time += Time.deltaTime;
		
		

	}
	public void addObserver( IObserver listener  )
	{
		observers.Add( listener );
	}
	public void removeObserver( IObserver listener  )
	{
		observers.Remove( listener );
	}

	public interface IObserver{
		void animationFinished();
	}
}
