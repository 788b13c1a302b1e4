// Stand-in for the Android billing plug-in: a store where nothing was bought and nothing is on sale. It answers at once
// by calling the named method on the named object, as the plug-in's messages would.
using System.Reflection;
using UnityEngine;

public static class script_lib_IAP
{
	/// <summary>Nothing was bought, so there is nothing to consume: the no-item method is called.</summary>
	public static void ConsumeAllItems(string objectName, string itemsMethod, string noItemMethod, string[] skus) {
		Debug.Log("[IAP] consume " + string.Join(",", skus) + ": nothing bought");
		Answer(objectName, noItemMethod, "");
	}

	/// <summary>The store lists none of the items: the ok method gets a count of 0.</summary>
	public static void QueryItems(string objectName, string okMethod, string failMethod, string[] skus) {
		Debug.Log("[IAP] query " + string.Join(",", skus) + ": no items");
		Answer(objectName, okMethod, "0");
	}

	static void Answer(string objectName, string method, string args) {
		GameObject go = GameObject.Find(objectName);
		if (go == null)
			return;
		foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>())
			if (b.gameObject == go)
				b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, new object[] { args });
	}
}
