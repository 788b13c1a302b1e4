// Stand-in for NGUI's UIGrid: lays its active children out in cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Cells per row; 0 keeps every child on one row.</summary>
	public int maxPerLine;

	/// <summary>
	/// Places the active children from the grid's position, left to right, starting a new row below every maxPerLine cells.
	/// </summary>
	public void Reposition() {
		int i = 0;
		foreach (Transform child in transform) {
			if (!child.gameObject.activeSelf)
				continue;
			int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
			child.position = transform.position + new Vector3(x * cellWidth, -y * cellHeight);
			i++;
		}
	}
}
