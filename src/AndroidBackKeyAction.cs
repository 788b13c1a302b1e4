using UnityEngine;

/// <summary>
/// Raises OnBackKeyPressed when the back key (Escape) goes down.
/// </summary>
public class AndroidBackKeyAction : MonoBehaviour
{
	public delegate void OnBackKeyPressedHandler(object args);
	public event OnBackKeyPressedHandler OnBackKeyPressed;

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) && OnBackKeyPressed != null) {
			OnBackKeyPressed(null);
		}
	}
}
