/*
 * Waits five seconds, fades a panel's image to opaque, then loads the next scene in the background
 * and activates it once loading is done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NullScene : MonoBehaviour {
	public GameObject panel;
	bool isStart;
	AsyncOperation async = null;
	bool fading;


	void Start () {
		StartCoroutine ("SelectLevel");
	}

	IEnumerator SelectLevel(){
		yield return new WaitForSeconds (5f);
		isStart = true;
	}

	IEnumerator LoadScene(int number){
		async = Application.LoadLevelAsync (number);
		async.allowSceneActivation = false;
		yield return async;
	}

	void Update () {
		if (isStart) {
			
			// Alpha rises by deltaTime / 2 per frame, so starting from 0 it reaches 1 in about two
			// seconds.
			panel.GetComponent<Image> ().color = new Color (
				panel.GetComponent<Image> ().color.r,
				panel.GetComponent<Image> ().color.g,
				panel.GetComponent<Image> ().color.b,
				panel.GetComponent<Image> ().color.a + (Time.deltaTime / 2)
				);
		}

		if (panel.GetComponent<Image> ().color.a >= 1 && isStart) {
			// Cleared so the load starts only once; a saved FirstGame value of "no" picks build
			// index 2, and any other value picks index 1.
			isStart = false;
			if (PlayerPrefs.GetString ("FirstGame") == "no")
				StartCoroutine ("LoadScene", 2);
			else
				StartCoroutine ("LoadScene", 1);
		}

		if (async != null) {
			// While activation is held off, Unity stops progress at 0.9, so this marks loading as
			// done; fading keeps activation from being set twice.
			if ((async.progress >= 0.9f) && (!fading)) {
				fading = true;
				async.allowSceneActivation = true;
			}
		}
	}
}
