using UnityEngine;

/// <summary>
/// Controller support for the menus.
/// </summary>
public class ButtonSelector : MonoBehaviour {

	/// <summary>
	/// True while a controller is plugged in. An unplugged controller stays in the list with an
	/// empty name.
	/// </summary>
	public static bool ControllerEnabled {
		get {
			string[] names = Input.GetJoystickNames();
			for (int i = 0; i < names.Length; i++)
			{
				if (!string.IsNullOrEmpty(names[i]))
					return true;
			}
			return false;
		}
	}
}
