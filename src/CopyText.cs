using UnityEngine;
using UnityEngine.UI;

public class CopyText : MonoBehaviour {

	public Text Target;

	Text text;

	public bool CopyEnabled;
	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		text.text = Target.text;
		// The text is always copied. Visibility follows the target only when CopyEnabled.
		if(CopyEnabled)
		{
			text.enabled = Target.enabled;
		}
	}
}
