/*
 * Pans and zooms the camera from the mouse scroll wheel each frame. Left Alt held scrolls
 * sideways, Left Control or Z held changes orthographic zoom, and otherwise scrolling moves
 * vertically.
 */
using UnityEngine;

public class LevelEditorCameraController : MonoBehaviour {
	private Transform _transform;

	private int _speed = 5;

	// Use this for initialization
	void Start () {
		_transform = this.transform;
	}
	
	// Update is called once per frame
	void Update () {
	
		// Holding Left Shift or A makes each scroll step 5 units instead of 1.
		if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.A)) {
			_speed = 5;
		}else{
			_speed = 1;
		}

		if(Input.GetKey(KeyCode.LeftAlt))
		{
			if(Input.GetAxis("Mouse ScrollWheel") < 0)
			{
				mouse (Vector3.left);
			}
			if(Input.GetAxis("Mouse ScrollWheel") > 0)
			{
				mouse (Vector3.right);
			}
		}
		else if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.Z))
		{
			if(Input.GetAxis("Mouse ScrollWheel") < 0)
			{
				Camera.main.orthographicSize++;
			}
			if(Input.GetAxis("Mouse ScrollWheel") > 0)
			{
				// Zooms in only while the size stays above 1, so size 2 becomes 1 but size 1 stays
				// 1.
				Camera.main.orthographicSize += Camera.main.orthographicSize - 1 > 0 ? -1 : 0; 
			}
		}
		else
		{
			if(Input.GetAxis("Mouse ScrollWheel") < 0)
			{
				mouse (Vector3.down);
			}
			if(Input.GetAxis("Mouse ScrollWheel") > 0)
			{
				mouse (Vector3.up);
			}
		}
	}

	void mouse(Vector3 dir)
	{
		// One scroll step moves the camera 1 or 5 units along dir.
		_transform.position += dir * _speed;
	}
}
