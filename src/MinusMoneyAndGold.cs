/*
 * Fades a UI Text out each frame by lowering its alpha by Time.deltaTime / speed; with speed 3,
 * fully opaque text vanishes in about three seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinusMoneyAndGold : MonoBehaviour {

	private float alpha;
	public float speed = 3f;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Fading stops once alpha reaches zero or below.
		if (this.transform.GetComponent<Text> ().color.a > 0) {
			this.transform.GetComponent<Text> ().color = new Color (
				this.transform.GetComponent<Text> ().color.r,
				this.transform.GetComponent<Text> ().color.g,
				this.transform.GetComponent<Text> ().color.b,
				this.transform.GetComponent<Text> ().color.a - (Time.deltaTime / speed)
				);
		}
	}
}
