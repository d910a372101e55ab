/*
 * Loads the scene named in levelName, first fading the music out when asked.
 */
using UnityEngine;

public class LoadLevel : MonoBehaviour {

	// The scene to load.
	public string levelName;

	public void loadLevel (bool fadeMusic) {
		if (fadeMusic)
			MusicPlayer.fadeOut ();
		UnityEngine.SceneManagement.SceneManager.LoadScene (levelName);
	}
}
