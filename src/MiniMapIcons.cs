using UnityEngine;

/// <summary>
/// Places fixed icons on the minimap. One sits in the scene, holding the icon prefabs.
/// </summary>
public class MiniMapIcons : MonoBehaviour {

	public enum IconType
	{
		Garage,
		RepairShop
	}

	public GameObject Garage;
	public GameObject RepairShop;

	static MiniMapIcons instance;

	// Awake runs before any Start, so requests made in Start find the instance.
	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Puts a copy of the type's icon at position. The copy keeps the prefab's rotation.
	/// </summary>
	public static void Request (IconType type, Vector3 position) {
		GameObject prefab = type == IconType.Garage ? instance.Garage : instance.RepairShop;
		Instantiate(prefab).transform.position = position;
	}
}
