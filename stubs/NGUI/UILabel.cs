// Stand-in for NGUI's UILabel: a label component that holds its text; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}
