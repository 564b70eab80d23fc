using UnityEngine;

/// <summary>
/// The level list's widgets, one entry a level button of the page; UIMenuBase fills them.
/// </summary>
public class LevelSelectControl : MonoBehaviour
{
	public GameObject SelectCursor;
	public UILabel[] Nums;
	public GameObject[] Locks;
	public GameObject[] Levels;
}
