using UnityEngine;

/// <summary>
/// Lets a button destroy another object, such as the window it sits on.
/// </summary>
public class DestroyObjectDelegate : MonoBehaviour
{
	public GameObject Target;

	public void OnDestroyTarget() {
		Destroy(Target);
	}
}
