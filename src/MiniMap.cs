using UnityEngine;

/// <summary>
/// The minimap. Its transform gives the map's position and rotation.
/// </summary>
public class MiniMap : MonoBehaviour {
}
