/*
 * Handles leaving or restarting a level and the rewarded-video flow for the player. The three
 * main-menu exits reset time scale, save guard health and bullet counts, disable NavMesh enemies
 * and add played time per zone before the deferred async load in LoadScene. Restart and
 * RestartFromVideo instead reload the current scene index. Money is charged or granted through
 * PlayerPrefs and echoed in the money and minusMoney texts. The three video launchers set
 * isRestarting or isEmergency before showing an Appodeal rewarded video, and
 * onRewardedVideoFinished turns those into isRestart, isFreeMoney or isFreeEmergency flags, while
 * NextWeapon cycles the active weapon and refreshes its HUD, animator value and aim.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public partial class PlayerController : MonoBehaviour, IRewardedVideoAdListener {
	/// <summary>
	/// Scenes 3 to 7 map to zones 1 to 5, and a zone is timed only while its LastN key is 0. The
	/// end time is stored as a string and parsed back together with TimeStartN, so TimeStartN must
	/// already hold a parsable date or Parse throws. Whole seconds, truncated by the cast, are
	/// added to AllTimeN. Once Money reaches 5000 times the zone number, LastN becomes 1 and later
	/// calls skip that zone. Example: in scene 4 with 90 s elapsed, AllTime2 goes from 300 to 390,
	/// and Money 12000 ≥ 10000 sets Last2.
	/// </summary>
	public void TimeOnLevel() {

		//ZONA 1
		if (scene == 3 && PlayerPrefs.GetInt ("Last1") == 0) {
			PlayerPrefs.SetString ("TimeEnd1", System.DateTime.Now.ToString ());
			System.TimeSpan elapsed = System.DateTime.Parse (PlayerPrefs.GetString ("TimeEnd1")) - System.DateTime.Parse (PlayerPrefs.GetString ("TimeStart1"));
			int elapsedSeconds = (int)elapsed.TotalSeconds;
			PlayerPrefs.SetInt ("AllTime1", PlayerPrefs.GetInt ("AllTime1") + elapsedSeconds);
			if (PlayerPrefs.GetInt ("Money") >= 5000) {
				PlayerPrefs.SetInt ("Last1", 1);
			}
			PlayerPrefs.Save ();

		} 
		//ZONA 2
		else if (scene == 4 && PlayerPrefs.GetInt ("Last2") == 0) {
			PlayerPrefs.SetString ("TimeEnd2", System.DateTime.Now.ToString ());
			System.TimeSpan elapsed = System.DateTime.Parse (PlayerPrefs.GetString ("TimeEnd2")) - System.DateTime.Parse (PlayerPrefs.GetString ("TimeStart2"));
			int elapsedSeconds = (int)elapsed.TotalSeconds;
			PlayerPrefs.SetInt ("AllTime2", PlayerPrefs.GetInt ("AllTime2") + elapsedSeconds);
			if (PlayerPrefs.GetInt ("Money") >= 10000) {
				PlayerPrefs.SetInt ("Last2", 1);
			}
			PlayerPrefs.Save ();

		} 
		//ZONA 3
		else if (scene == 5 && PlayerPrefs.GetInt ("Last3") == 0) {
			PlayerPrefs.SetString ("TimeEnd3", System.DateTime.Now.ToString ());
			System.TimeSpan elapsed = System.DateTime.Parse (PlayerPrefs.GetString ("TimeEnd3")) - System.DateTime.Parse (PlayerPrefs.GetString ("TimeStart3"));
			int elapsedSeconds = (int)elapsed.TotalSeconds;
			PlayerPrefs.SetInt ("AllTime3", PlayerPrefs.GetInt ("AllTime3") + elapsedSeconds);
			if (PlayerPrefs.GetInt ("Money") >= 15000) {
				PlayerPrefs.SetInt ("Last3", 1);
			}
			PlayerPrefs.Save ();

		} 
		//ZONA 4
		else if (scene == 6 && PlayerPrefs.GetInt ("Last4") == 0) {
			PlayerPrefs.SetString ("TimeEnd4", System.DateTime.Now.ToString ());
			System.TimeSpan elapsed = System.DateTime.Parse (PlayerPrefs.GetString ("TimeEnd4")) - System.DateTime.Parse (PlayerPrefs.GetString ("TimeStart4"));
			int elapsedSeconds = (int)elapsed.TotalSeconds;
			PlayerPrefs.SetInt ("AllTime4", PlayerPrefs.GetInt ("AllTime4") + elapsedSeconds);
			if (PlayerPrefs.GetInt ("Money") >= 20000) {
				PlayerPrefs.SetInt ("Last4", 1);
			}
			PlayerPrefs.Save ();

		} 
		//ZONA 5
		else if (scene == 7 && PlayerPrefs.GetInt ("Last5") == 0) {
			PlayerPrefs.SetString ("TimeEnd5", System.DateTime.Now.ToString ());
			System.TimeSpan elapsed = System.DateTime.Parse (PlayerPrefs.GetString ("TimeEnd5")) - System.DateTime.Parse (PlayerPrefs.GetString ("TimeStart5"));
			int elapsedSeconds = (int)elapsed.TotalSeconds;
			PlayerPrefs.SetInt ("AllTime5", PlayerPrefs.GetInt ("AllTime5") + elapsedSeconds);
			if (PlayerPrefs.GetInt ("Money") >= 25000) {
				PlayerPrefs.SetInt ("Last5", 1);
			}
			PlayerPrefs.Save ();
		}


	}

	/// <summary>
	/// Loads by build index with activation held back, so the yield keeps the coroutine waiting
	/// until AsOp.allowSceneActivation is set to true. AsOp is a field, so the pending load stays
	/// reachable from the rest of the class. Callers start it by name, which passes the single
	/// index argument.
	/// </summary>
	IEnumerator LoadScene(int number){
		AsOp = Application.LoadLevelAsync (number);
		AsOp.allowSceneActivation = false;
		yield return AsOp;
	}

	public void ExitToMainMenu(){

		Time.timeScale = 1;
		backgroundLoadLevel.SetActive(true);
		SceneManager.UnloadSceneAsync (scene);
		// The item counter text must parse as an integer. Any items, or FirstGame already set to
		// "no", sends the player to scene 2 and sets FirstGame to "no"; otherwise scene 1 is
		// loaded.
		if (int.Parse (itemsCount.transform.GetChild (0).GetComponent<Text> ().text) > 0 || PlayerPrefs.GetString ("FirstGame") == "no") {
			PlayerPrefs.SetString ("FirstGame", "no");
			StartCoroutine ("LoadScene", 2);
		} else {
			StartCoroutine ("LoadScene", 1);
		}
		// These run right after the load is started, and the new scene's activation is deferred,
		// so the objects of the level being left are still read and saved here.
		RestoreSecurityHealth ();
		DeselectAllBots ();
		TimeOnLevel ();
		InstMusic (buttonClick);
		SaveBulletCount();
		// Clears the DateN keys from StartCount up to CountItems minus one; if StartCount is not
		// below CountItems, nothing is cleared.
		for (int i = PlayerPrefs.GetInt ("StartCount"); i < PlayerPrefs.GetInt ("CountItems"); i++) {
			PlayerPrefs.SetString("Date" + i.ToString(), string.Empty);
		}
		PlayerPrefs.SetString ("BooBay", string.Empty);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Same exit as ExitToMainMenu, but it first charges money_minus_temp and shows it in red as
	/// "-N" before the scene switch.
	/// </summary>
	public void ExitToMainMenuDie(){

		Time.timeScale = 1;
		PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") - money_minus_temp);
		PlayerPrefs.Save ();
		money.transform.GetChild (0).GetComponent<Text> ().text = PlayerPrefs.GetInt ("Money").ToString ();
		minusMoney.GetComponentInChildren<Text> ().color = Color.red;
		minusMoney.GetComponentInChildren<Text> ().text = "-" + money_minus_temp.ToString ();
		backgroundLoadLevel.SetActive(true);
		SceneManager.UnloadSceneAsync (scene);
		if (int.Parse (itemsCount.transform.GetChild (0).GetComponent<Text> ().text) > 0 || PlayerPrefs.GetString ("FirstGame") == "no") {
			PlayerPrefs.SetString ("FirstGame", "no");
			StartCoroutine ("LoadScene", 2);
		} else {
			StartCoroutine ("LoadScene", 1);
		}
		RestoreSecurityHealth ();
		DeselectAllBots ();
		TimeOnLevel ();
		InstMusic (buttonClick);
		SaveBulletCount();
		for (int i = PlayerPrefs.GetInt ("StartCount"); i < PlayerPrefs.GetInt ("CountItems"); i++) {
			PlayerPrefs.SetString("Date" + i.ToString(), string.Empty);
		}
		PlayerPrefs.SetString ("BooBay", string.Empty);
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// Expects each Enemy-tagged object to have a parent. The parent is deactivated only when it
	/// carries a NavMeshAgent, so tagged objects whose parent has no agent stay active. The found
	/// objects are also kept in the bots field.
	/// </summary>
	public void DeselectAllBots(){
		bots = GameObject.FindGameObjectsWithTag ("Enemy");
		foreach (GameObject bot in bots) {
			if (bot.transform.parent.GetComponent<NavMeshAgent> ()) {
				bot.transform.parent.gameObject.SetActive (false);

			}
		}
	}

	/// <summary>
	/// Always loads scene 2, with no item check. Which flag is set depends on FirstGame: "no" sets
	/// BooBay, and any other value sets FirstGameBooBay; unlike the other exits, BooBay is not
	/// cleared here.
	/// </summary>
	public void ExitToMainMenuBooBay(){

		Time.timeScale = 1;
		backgroundLoadLevel.SetActive(true);
		SceneManager.UnloadSceneAsync (scene);
		StartCoroutine ("LoadScene", 2);
		RestoreSecurityHealth ();
		DeselectAllBots ();
		TimeOnLevel ();
		InstMusic (buttonClick);
		SaveBulletCount();
		for (int i = PlayerPrefs.GetInt ("StartCount"); i < PlayerPrefs.GetInt ("CountItems"); i++) {
			PlayerPrefs.SetString("Date" + i.ToString(), string.Empty);
		}
		if (PlayerPrefs.GetString ("FirstGame") == "no") {
			PlayerPrefs.SetString ("BooBay", "yes");
		} else {
			PlayerPrefs.SetString ("FirstGameBooBay", "yes");
		}
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Saves each existing guard's current life, truncated to int (37.8 becomes 37), under its own
	/// BackgroundBuyRecruit key; a null guard leaves its key unchanged.
	/// </summary>
	public void RestoreSecurityHealth(){
		if (security1 != null) {
			PlayerPrefs.SetInt ("BackgroundBuyRecruit_1hp", (int)security1.GetComponent<BasePersonController> ().life);
		}
		if (security2 != null) {
			PlayerPrefs.SetInt ("BackgroundBuyRecruit_2hp", (int)security2.GetComponent<BasePersonController> ().life);
		}
		if (security3 != null) {
			PlayerPrefs.SetInt ("BackgroundBuyRecruit_3hp", (int)security3.GetComponent<BasePersonController> ().life);
		}
		if (security4 != null) {
			PlayerPrefs.SetInt ("BackgroundBuyRecruit_4hp", (int)security4.GetComponent<BasePersonController> ().life);
		}
		if (security5 != null) {
			PlayerPrefs.SetInt ("BackgroundBuyRecruit_5hp", (int)security5.GetComponent<BasePersonController> ().life);
		}
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Reloads the current scene index and charges money_minus_temp. The charge is saved after the
	/// load is started; the load does not activate on its own, so the write and the text updates
	/// still happen in this scene.
	/// </summary>
	public void Restart()
	{
		RestoreSecurityHealth ();
		backgroundLoadLevel.SetActive(true);
		SaveBulletCount();
		PlayerPrefs.Save ();
		Time.timeScale = 1;
		InstMusic(minusMoney_sound);
		StartCoroutine ("LoadScene", scene);
		PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") - money_minus_temp);
		PlayerPrefs.Save ();
		money.transform.GetChild (0).GetComponent<Text> ().text = PlayerPrefs.GetInt ("Money").ToString ();
		minusMoney.GetComponentInChildren<Text> ().color = Color.red;
		minusMoney.GetComponentInChildren<Text> ().text = "-" + money_minus_temp.ToString ();
	}

	public void AnalyticsAdds() {

		// The stored Ads value must be an integer string. The current count is sent with the event
		// and then incremented, so "4" is reported and "5" stored.
		string Ads = PlayerPrefs.GetString ("Ads");
		Analytics.CustomEvent("Ads", new Dictionary<string, object> {
			{ "ads", Ads },
		});
		PlayerPrefs.SetString ("Ads", (int.Parse (PlayerPrefs.GetString ("Ads")) + 1).ToString ());
		PlayerPrefs.Save ();
	}


	/// <summary>
	/// Nothing happens if no rewarded video is loaded. This restart path leaves time running, while
	/// MoneyVideo and EmergencyVideo freeze it with timeScale 0 until the video finishes.
	/// </summary>
	public void RestartVideo(){
		if (Appodeal.isLoaded (Appodeal.REWARDED_VIDEO)) {
			isRestarting = true;
			Appodeal.show (Appodeal.REWARDED_VIDEO);
			AnalyticsAdds ();
		}
	}

	public void MoneyVideo(){
		if (Appodeal.isLoaded (Appodeal.REWARDED_VIDEO)) {
			// Clears the restart flag so onRewardedVideoFinished picks the free-money branch.
			isRestarting = false;
			Time.timeScale = 0;
			Appodeal.show (Appodeal.REWARDED_VIDEO);
			AnalyticsAdds ();
		}
	}

	public void EmergencyVideo(){
		if (Appodeal.isLoaded (Appodeal.REWARDED_VIDEO)) {
			// isEmergency is checked first in onRewardedVideoFinished, so it wins even if
			// isRestarting is still set.
			isEmergency = true;
			Time.timeScale = 0;
			Appodeal.show (Appodeal.REWARDED_VIDEO);
			AnalyticsAdds ();
		}
	}

	/// <summary>
	/// Rewarded counterpart of Restart: it adds money_plus_temp instead of charging and shows it in
	/// green with a plus sign.
	/// </summary>
	public void RestartFromVideo()
	{
		RestoreSecurityHealth ();
		backgroundLoadLevel.SetActive(true);
		SaveBulletCount();
		PlayerPrefs.Save ();
		StartCoroutine ("LoadScene", scene);
		Time.timeScale = 1;
		InstMusic(minusMoney_sound);
		PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") + money_plus_temp);
		PlayerPrefs.Save ();
		money.transform.GetChild (0).GetComponent<Text> ().text = PlayerPrefs.GetInt ("Money").ToString ();
		minusMoney.GetComponentInChildren<Text> ().color = Color.green;
		minusMoney.GetComponentInChildren<Text> ().text = "+" + money_plus_temp.ToString ();
	}

	/// <summary>
	/// The reward size comes from the AdsMoney key, which is 0 when the key is absent. The method
	/// also resumes time and hides backgroundShowAds.
	/// </summary>
	public void MoneyFromVideo(){
		int money_from_ads = PlayerPrefs.GetInt ("AdsMoney");
		Time.timeScale = 1;
		backgroundShowAds.SetActive (false);
		InstMusic(minusMoney_sound);
		PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") + money_from_ads);
		PlayerPrefs.Save ();
		money.transform.GetChild (0).GetComponent<Text> ().text = PlayerPrefs.GetInt ("Money").ToString ();
		minusMoney.GetComponentInChildren<Text> ().color = Color.green;
		minusMoney.GetComponentInChildren<Text> ().text = "+" + money_from_ads.ToString ();
	}

	public void onRewardedVideoLoaded() {}
	public void onRewardedVideoFailedToLoad() {}
	public void onRewardedVideoShown() {}
	public void onRewardedVideoClosed() {}
	/// <summary>
	/// amount and name are ignored. This callback only sets flags and the time scale and calls none
	/// of the reward methods itself. isRestarting is cleared after use, but isEmergency stays set.
	/// </summary>
	public void onRewardedVideoFinished(int amount, string name) {
		if (!isEmergency) {
			if (isRestarting) {
				isRestart = true;
				isRestarting = false;
			} else {
				isFreeMoney = true;
				Time.timeScale = 1;
			}
		} else if (isEmergency) {
			isFreeEmergency = true;
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// Switches to the previous slot. The first active weapon at index i is turned off together
	/// with its matching child transform i, and weapons[i-1] becomes active. Index 0 wraps, so with
	/// 3 weapons, active 2 gives 1 and active 0 gives 2. weapons and the transform children must
	/// share the same order. If no weapon is active, countWeapon keeps its earlier value.
	/// </summary>
	public void NextWeapon(){
		SaveBulletCount ();
		StopCoroutine ("EndShooting");
		isWeaponShoot = false;
		for (int i = 0; i < weapons.Count; i++) {
			if (weapons [i].activeSelf) {
				animator.SetBool (transform.GetChild (i).GetComponent<Shooting> ().animNameProc, false);
				isWeaponShoot = false;
				weapons [i].SetActive (false);
				transform.GetChild (i).gameObject.SetActive (false);
				transform.GetChild (i).gameObject.GetComponent<Shooting> ().isReload = false;
				countWeapon = i;
				break;
			}
		}
		if (countWeapon == 0) {
			countWeapon = weapons.Count;
		}
		weapons [countWeapon - 1].SetActive (true);
		// Child 1 of a weapon is used as the laser start point; child 2 is an extra mesh handled
		// only for the weapon named M16.
		laserStart = weapons [countWeapon - 1].transform.GetChild (1).gameObject;
		flashpoint = transform.GetChild (countWeapon - 1).gameObject;
		aimRect.position = cam.WorldToScreenPoint (mainAim.transform.position);
		// In cart mode the weapon's meshes and laser line are hidden and handGunCopy is shown
		// instead; laser is reassigned only outside cart mode.
		if (isCart) {
			handGunCopy.SetActive (true);
			weapons [countWeapon - 1].GetComponent<MeshRenderer> ().enabled = false;
			if (weapons [countWeapon - 1].name == "M16") {
				weapons [countWeapon - 1].transform.GetChild (2).GetComponent<MeshRenderer> ().enabled = false;
			}
			if (weapons [countWeapon - 1].transform.GetChild (1).GetComponent<MeshRenderer> ()) {
				weapons [countWeapon - 1].transform.GetChild (1).GetComponent<MeshRenderer> ().enabled = false;
			}
			weapons [countWeapon - 1].GetComponent<LineRenderer> ().enabled = false;
		} else {
			handGunCopy.SetActive (false);
			weapons [countWeapon - 1].GetComponent<MeshRenderer> ().enabled = true;
			if (weapons [countWeapon - 1].name == "M16") {
				weapons [countWeapon - 1].transform.GetChild (2).GetComponent<MeshRenderer> ().enabled = true;
			}
			weapons [countWeapon - 1].GetComponent<LineRenderer> ().enabled = true;
			laser = weapons [countWeapon - 1].GetComponent<LineRenderer> ();
		}


		transform.GetChild (countWeapon - 1).gameObject.SetActive (true);
		weaponSprite.GetComponent<Image> ().sprite = transform.GetChild (countWeapon - 1).GetComponent<Shooting>().weaponSprite;
		ammo.GetComponent<Image> ().sprite = transform.GetChild (countWeapon - 1).GetComponent<Shooting>().ammo;

		//PREVIOUS AND NEXT WEAPON
		if (weapons.Count == 2) {
			if (countWeapon == 1) {
				prevWeaponSprite.transform.GetChild (0).GetComponent<Image> ().sprite = transform.GetChild (weapons.Count - 1).GetComponent<Shooting> ().weaponSprite;
				nextWeaponSprite.transform.GetChild (0).GetComponent<Image> ().sprite = transform.GetChild (weapons.Count - 1).GetComponent<Shooting> ().weaponSpriteNext;
			} else {
				prevWeaponSprite.transform.GetChild (0).GetComponent<Image> ().sprite = transform.GetChild (countWeapon - 2).GetComponent<Shooting> ().weaponSprite;
				nextWeaponSprite.transform.GetChild (0).GetComponent<Image> ().sprite = transform.GetChild (countWeapon - 2).GetComponent<Shooting> ().weaponSpriteNext;
			}
		} 
		// With three weapons the previous slot shows index i-1 and the next slot i+1, both
		// wrapping. For example, child 0 active shows child 2 and child 1.
		if (weapons.Count == 3) {
			if (transform.GetChild (0).gameObject.activeSelf) {
				prevWeaponSprite.transform.GetChild (0).GetComponent<Image> ().sprite = transform.GetChild (2).GetComponent<Shooting> ().weaponSprite;
				nextWeaponSprite.transform.GetChild (0).GetComponent<Image> ().sprite = transform.GetChild (1).GetComponent<Shooting> ().weaponSpriteNext;
			}
			if (transform.GetChild (1).gameObject.activeSelf) {
				prevWeaponSprite.transform.GetChild (0).GetComponent<Image> ().sprite = transform.GetChild (0).GetComponent<Shooting> ().weaponSprite;
				nextWeaponSprite.transform.GetChild (0).GetComponent<Image> ().sprite = transform.GetChild (2).GetComponent<Shooting> ().weaponSpriteNext;
			}
			if (transform.GetChild (2).gameObject.activeSelf) {
				prevWeaponSprite.transform.GetChild (0).GetComponent<Image> ().sprite = transform.GetChild (1).GetComponent<Shooting> ().weaponSprite;
				nextWeaponSprite.transform.GetChild (0).GetComponent<Image> ().sprite = transform.GetChild (0).GetComponent<Shooting> ().weaponSpriteNext;
			}
		}

		for (int i = 0; i < weapons.Count; i++) {
			if (weapons [i].activeSelf) {
				animator.SetInteger ("Weapon_number", transform.GetChild (i).GetComponent<Shooting> ().weapon_number);

				//CHECK BULLETS
				if (PlayerPrefs.GetString ("firstWeapon") == "Double" & PlayerPrefs.GetString ("secondWeapon") == "weapons_Ico_3_1_shotgun" || PlayerPrefs.GetString ("secondWeapon") == "Double" & PlayerPrefs.GetString ("firstWeapon") == "weapons_Ico_3_1_shotgun") {
					if (transform.GetChild (1).GetComponent<Shooting> ().allAmmo + transform.GetChild (1).GetComponent<Shooting> ().curAmmo > transform.GetChild (2).GetComponent<Shooting> ().allAmmo + transform.GetChild (2).GetComponent<Shooting> ().curAmmo) {
						transform.GetChild (2).GetComponent<Shooting> ().allAmmo += transform.GetChild (1).GetComponent<Shooting> ().allAmmo + transform.GetChild (1).GetComponent<Shooting> ().curAmmo - transform.GetChild (2).GetComponent<Shooting> ().allAmmo - transform.GetChild (2).GetComponent<Shooting> ().curAmmo;
					} else if (transform.GetChild (1).GetComponent<Shooting> ().allAmmo + transform.GetChild (1).GetComponent<Shooting> ().curAmmo < transform.GetChild (2).GetComponent<Shooting> ().allAmmo + transform.GetChild (2).GetComponent<Shooting> ().curAmmo) {
						transform.GetChild (1).GetComponent<Shooting> ().allAmmo += transform.GetChild (2).GetComponent<Shooting> ().allAmmo + transform.GetChild (2).GetComponent<Shooting> ().curAmmo - transform.GetChild (1).GetComponent<Shooting> ().allAmmo - transform.GetChild (1).GetComponent<Shooting> ().curAmmo;
					}
				}

				break;
			}
		}

		reloadImageRed.fillAmount = 1;
		SetNormAmmo ();
		SetAim ();
	}

	/// <summary>
	/// Every active weapon gets the same fixed local offset for mainAim, which is saved as
	/// startAimPosition. mistake is reset even if no weapon is active.
	/// </summary>
	public void SetAim(){
		for (int i = 0; i < weapons.Count; i++) {
			if (weapons [i].activeSelf) {
				mainAim.transform.localPosition = new Vector3 (0.0344f, 0.0998f, 0.5f);
				startAimPosition = mainAim.transform.localPosition;
			}
		}
		mistake = 0;
	}
}
