/*
 * Opens a pair of rail gates when the player, if not riding a cart, or an Enemy-tagged object is
 * inside the trigger, and closes them when any collider leaves. The open flag keeps each animation
 * from replaying while the gates are already in that state.
 */
using UnityEngine;

public class OpenEntrance : MonoBehaviour {
	Animation rightZakr;
	Animation leftZakr;
	bool open;

	void Start () {
		// Both gates must exist under these child paths, or every Play call below throws.
		rightZakr = transform.Find ("Zakr_right/RailGate").GetComponent<Animation>();
		leftZakr = transform.Find ("Zakr_left/RailGate").GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other){
		if (other.name == "Player") {
			if (!other.GetComponent<PlayerController> ().isCart) {
				if (!open) {
					rightZakr.Play ("OpenEntranceRight");
					leftZakr.Play ("OpenEntranceLeft");
					open = true;
				}
			}
		} else if(other.tag == "Enemy"){
			if (!open) {
				rightZakr.Play ("OpenEntranceRight");
				leftZakr.Play ("OpenEntranceLeft");
				open = true;
			}
		}
	}

	/// <summary>
	/// Any collider leaving closes the gates, even if another qualifying object is still inside.
	/// </summary>
	void OnTriggerExit(Collider other){
		if (open){
			rightZakr.Play ("CloseEntranceRight");
			leftZakr.Play ("CloseEntranceLeft");
			open = false;
		}
	}

	/// <summary>
	/// Repeats the entry checks each physics step, so gates shut by another collider's exit reopen
	/// while a qualifying object remains.
	/// </summary>
	void OnTriggerStay (Collider other){
		if (other.name == "Player") {
			if (!other.GetComponent<PlayerController> ().isCart) {
				if (!open) {
					rightZakr.Play ("OpenEntranceRight");
					leftZakr.Play ("OpenEntranceLeft");
					open = true;
				}
			}
		} else if(other.tag == "Enemy"){
			if (!open) {
				rightZakr.Play ("OpenEntranceRight");
				leftZakr.Play ("OpenEntranceLeft");
				open = true;
			}
		}
	}
}
