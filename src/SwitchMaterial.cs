/*
 * Starts with the first material, and each switchMaterial call alternates the renderer between the
 * two materials.
 */
using UnityEngine;

public class SwitchMaterial : MonoBehaviour
{
	public Material _material1;
	public Material _material2;

	private bool mat;

	private void Start ()
	{
		renderer.material = _material1;
	}

	public void switchMaterial ()
	{
		renderer.material = mat ? _material1 : _material2;
		mat = !mat;
	}
}
