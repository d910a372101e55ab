/*
 * Hides the listed UI objects and every object tagged TagToExclude, waits for the end of the
 * frame, and asks Unity to write a timestamped PNG. One frame later it reactivates the same
 * objects. The tagged objects are kept in obj because inactive objects can no longer be found by
 * tag.
 */
using UnityEngine;
using System;
using System.Collections;

public class Screenshot : MonoBehaviour {

    public GameObject[] UiToExclude;
    public string TagToExclude;
    GameObject[] obj;

	public void ShootPicture () {
        StartCoroutine(TakePicture());
	}

    IEnumerator TakePicture () {
        int maxScreenshot = PlayerPrefs.GetInt("Max Screenshot",0);
        
        // hide all UI
        obj = GameObject.FindGameObjectsWithTag(TagToExclude);
        for(int i = 0; i < UiToExclude.Length; i++)
        {
            UiToExclude[i].SetActive(false);
        }
        for(int i = 0; i < obj.Length; i++)
        {
            obj[i].SetActive(false);
        }
        yield return new WaitForEndOfFrame();
        // setting file name
        string timestamp = DateTime.Now.ToString ("yyyy-MM-dd_HH-mm-ss");
        string fileName = "Screenshot_" + timestamp + ".png";
        // take picture
            Application.CaptureScreenshot (fileName);
            Debug.Log ("Screenshot saved as " + fileName);
                // restore ui
                StartCoroutine(DoneWithPicture());
    }
    IEnumerator DoneWithPicture()
    {
        // Waiting for one more frame end lets the capture happen before the hidden objects return.
        yield return new WaitForEndOfFrame();
        for(int i = 0; i < obj.Length; i++)
        {
            obj[i].SetActive(true);
        }
        for(int i = 0; i < UiToExclude.Length; i++)
        {
            UiToExclude[i].SetActive(true);
        }
    } 
}
