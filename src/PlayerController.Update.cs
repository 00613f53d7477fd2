/*
 * Runs the player's per-frame game logic and two shop-list helpers, with most progress kept in
 * PlayerPrefs and read again on every frame. Update first consumes flags raised elsewhere, then
 * handles scene activation, target cleanup, boss unlocks, music, ammo warnings, touch-to-close,
 * weapon hints, regeneration, cart UI, burning, the laser sight, loading progress, death,
 * auto-heal and auto-aim. Short coroutines throttle repeated warnings by clearing a flag and
 * restoring it after a delay. SetUnsetAutoAim pauses auto-aim by briefly rewriting its preference.
 * AddItems builds one sale row from PlayerPrefs keys ending in the given number, and SetItems
 * opens or closes the items shop panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

//MARK: - Class
public partial class PlayerController : MonoBehaviour, IRewardedVideoAdListener {
//MARK: - Functions
	//MARK: Update
	private void Update(){
		// While the canvas's third child is shown, its alpha drops by deltaTime/15 each frame, so
		// fading from full to zero takes about 15 seconds.
		if(canvas.transform.GetChild(2).gameObject.activeSelf){
			canvas.transform.GetChild(2).GetComponent<Image>().color = new Color(canvas.transform.GetChild(2).GetComponent<Image>().color.r, canvas.transform.GetChild(2).GetComponent<Image>().color.g, canvas.transform.GetChild(2).GetComponent<Image>().color.b, canvas.transform.GetChild(2).GetComponent<Image>().color.a - Time.deltaTime / 15f);
		}

		// Each flag is cleared before its handler runs, so a handler runs once per raise and not
		// on every frame.
		if(isRestart){
			isRestart = false;
			RestartFromVideo();
		}
		if(isFreeMoney){
			isFreeMoney = false;
			MoneyFromVideo();
		}
		// isEmergency is also cleared before FreeEmergency runs.
		if(isFreeEmergency){
			isEmergency = false;
			isFreeEmergency = false;
			FreeEmergency();
		}

		// Unity's async load reports at most 0.9 while allowSceneActivation is false. The fading
		// flag makes sure activation is requested only once.
		if(AsOp != null && AsOp.progress >= 0.9f && !fading){
			fading = true;
			AsOp.allowSceneActivation = true;
		}
		
		// An untagged target is dropped when it is dead or its name starts with "Sec".
		if(target){
			if(target.tag == "Untagged"){
				if(target.GetComponent<BasePersonController>().life <= 0 || target.name.Substring(0, 3) == "Sec"){
					target = null;
				}
			}
		}

		// securityTarget is dropped under the same rule as target.
		if(securityTarget){
			if(securityTarget.tag == "Untagged"){
				if(securityTarget.GetComponent<BasePersonController>().life <= 0 || securityTarget.name.Substring(0, 3) == "Sec"){
					securityTarget = null;
				}
			}
		}

		// Scenes 3 to 7 each map to a boss flag, a money threshold and a StartBossNew argument: 3
		// → 4000/300, 4 → 9000/700, 5 → 14000/800, 6 → 19000/900, 7 → 24000/1000. The single &
		// still gives the boolean result; it just evaluates both sides. The check repeats on every
		// frame, so StartCoroutine is called on each frame that the boss flag is 0 and the money
		// test passes.
		if(scene == 3 & PlayerPrefs.GetInt("Boss1") == 0){
			if(PlayerPrefs.GetInt("Money") >= 4000 || PlayerPrefs.GetInt("Shop1") == 1){
				if(PlayerPrefs.GetInt("prepareBoss1") == 0){
					tasks_boss.SetActive(true);
					task_button.GetComponent<changeSprite>().enabled = true;

					InstMusic(newWeapon_music);
				}

				levelController.StartCoroutine("StartBossNew", 300f);
			}
		}
		else if(scene == 4 & PlayerPrefs.GetInt("Boss2") == 0){
			if(PlayerPrefs.GetInt("Money") >= 9000 || PlayerPrefs.GetInt("Shop2") == 1){
				if(PlayerPrefs.GetInt("prepareBoss2") == 0){
					tasks_boss.SetActive(true);
					task_button.GetComponent<changeSprite>().enabled = true;

					InstMusic(newWeapon_music);
				}

				levelController.StartCoroutine("StartBossNew", 700f);
			}
		}
		else if(scene == 5 & PlayerPrefs.GetInt("Boss3") == 0){
			if(PlayerPrefs.GetInt("Money") >= 14000 || PlayerPrefs.GetInt("Shop3") == 1){
				if(PlayerPrefs.GetInt("prepareBoss3") == 0){
					tasks_boss.SetActive(true);
					task_button.GetComponent<changeSprite>().enabled = true;

					InstMusic(newWeapon_music);
				}

				levelController.StartCoroutine("StartBossNew", 800f);
			}
		}
		else if(scene == 6 & PlayerPrefs.GetInt("Boss4") == 0){
			if(PlayerPrefs.GetInt("Money") >= 19000 || PlayerPrefs.GetInt("Shop4") == 1){
				if(PlayerPrefs.GetInt("prepareBoss4") == 0){
					tasks_boss.SetActive(true);
					task_button.GetComponent<changeSprite>().enabled = true;

					InstMusic(newWeapon_music);
				}

				levelController.StartCoroutine("StartBossNew", 900f);
			}
		}
		else if(scene == 7 & PlayerPrefs.GetInt("Boss5") == 0){
			// Scene 7 has no shop-flag alternative, so only money unlocks it.
			if(PlayerPrefs.GetInt("Money") >= 24000){
				if(PlayerPrefs.GetInt("prepareBoss5") == 0){
					tasks_boss.SetActive(true);
					task_button.GetComponent<changeSprite>().enabled = true;

					InstMusic(newWeapon_music);
				}

				levelController.StartCoroutine("StartBossNew", 1000f);
			}
		}
		
		// The int is cast before dividing so the result is fractional. For example, 2000 money
		// with moneyForShop 4000 fills half the bar.
		moneyProgress.fillAmount = (float)PlayerPrefs.GetInt("Money") / moneyForShop;

		//Choice main theme
		if(!GetComponent<AudioSource>().isPlaying){
			// A new random theme is chosen only when the current clip has stopped. The int
			// overload of Random.Range excludes the max, so every index is valid.
			GetComponent<AudioSource>().clip = mainTheme[UnityEngine.Random.Range(0, mainTheme.Count)];
			GetComponent<AudioSource>().Play();
		}

		// weapons[i] is paired with the player's child at the same index. The first active weapon
		// with an empty clip and no reserve triggers the warnings.
		if(joystick_right.isAction){
			for(int i = 0; i < weapons.Count; i++){
				if(weapons[i].activeSelf == true && transform.GetChild(i).GetComponent<Shooting>().curAmmo <= 0 && transform.GetChild(i).GetComponent<Shooting>().allAmmo <= 0){
					// The flags stop the coroutines from stacking, so NeedAmmo can fire at most
					// every 2 s and AmmoNull every 0.5 s.
					if(isNeedAmmo){
						StartCoroutine("NeedAmmo");
					}

					if(isNeedAmmo2){
						StartCoroutine("AmmoNull");
					}

					break;
				}
			}
		}

		if(isCloseFinger){
			int counFingers = Input.touchCount;
			for(int i = 0; i < counFingers; i++){
				Touch myTouch = Input.GetTouch(i);

				// && binds tighter than ||, so a new touch closes windows in two cases: the left
				// stick is held with two fingers down, or neither stick is held with one finger
				// down. The Began test applies to both cases. Touches over a selected UI element
				// are ignored.
				if((joystick_left.isAction == true && !joystick_right.isAction && counFingers == 2 || !joystick_left.isAction && !joystick_right.isAction && counFingers == 1) && myTouch.phase == TouchPhase.Began){
    				if(!EventSystem.current.currentSelectedGameObject){
						CloseWindows();
					}
				}
				else if(joystick_right.isAction && (itemsShop.activeSelf || showItems.activeSelf == true)){
					CloseWindows();
				}
			}
		}

		// Each hint fires once per save, because its about* flag is written before anything is
		// shown. Money here comes from parsing the on-screen label, not from PlayerPrefs.
		if(PlayerPrefs.GetString("AllWeapons") != "yes"){
			if(PlayerPrefs.GetInt("CountShops") == 1 || PlayerPrefs.GetInt("CountShops") == 0){
				if(PlayerPrefs.GetInt("aboutRifle") == 0 && int.Parse(money.transform.GetChild(0).GetComponent<Text>().text) >= 1300 && PlayerPrefs.GetString("Revolver") == "yes" && PlayerPrefs.GetString("Riffle") != "yes" && PlayerPrefs.GetInt("AllCount") > 2){
					PlayerPrefs.SetInt("aboutRifle", 1);
					PlayerPrefs.SetString("shopLight", "yes");
					PlayerPrefs.Save();

					// All seven weapon slides are hidden, then one is shown: 2 for the rifle, 3
					// Thompson, 4 Autogun, 5 Gattling and 6 Launcher.
					for(int i = 0; i < 7; i++){
						backgroundShowNewWeapon.transform.GetChild(0).GetChild(0).GetChild(i).gameObject.SetActive(false);
					}
					backgroundShowNewWeapon.transform.GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(true);
					SetiTween(backgroundShowNewWeapon.gameObject);
				}

				// The aboutShop flags are set at 5000, 10000, 15000 and 20000 for shop counts up
				// to 4. A shop count of 5 sets none.
				if(PlayerPrefs.GetInt("aboutShop2") == 0 && int.Parse(money.transform.GetChild(0).GetComponent<Text>().text) >= 5000){
					PlayerPrefs.SetInt("aboutShop2", 1);
					PlayerPrefs.Save();
				}
			}
			else if(PlayerPrefs.GetInt("CountShops") == 2){
				if(PlayerPrefs.GetInt("aboutThompson") == 0 && int.Parse(money.transform.GetChild(0).GetComponent<Text>().text) >= 2000 && PlayerPrefs.GetString("Thompson") != "yes"){
					PlayerPrefs.SetInt("aboutThompson", 1);
					PlayerPrefs.SetString("shopLight", "yes");
					PlayerPrefs.Save();

					for(int i = 0; i < 7; i++){
						backgroundShowNewWeapon.transform.GetChild(0).GetChild(0).GetChild(i).gameObject.SetActive(false);
					}
					backgroundShowNewWeapon.transform.GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(true);
					SetiTween(backgroundShowNewWeapon.gameObject);

					InstMusic(newWeapon_music);
				}

				if(PlayerPrefs.GetInt("aboutShop3") == 0 && int.Parse(money.transform.GetChild(0).GetComponent<Text>().text) >= 10000){
					PlayerPrefs.SetInt("aboutShop3", 1);
					PlayerPrefs.Save();
				}
			}
			else if(PlayerPrefs.GetInt("CountShops") == 3){
				if(PlayerPrefs.GetInt("aboutAutogun") == 0 && int.Parse(money.transform.GetChild(0).GetComponent<Text>().text) >= 4000 && PlayerPrefs.GetString("Autogun") != "yes"){
					PlayerPrefs.SetInt("aboutAutogun", 1);
					PlayerPrefs.SetString("shopLight", "yes");
					PlayerPrefs.Save();

					for(int i = 0; i < 7; i++){
						backgroundShowNewWeapon.transform.GetChild(0).GetChild(0).GetChild(i).gameObject.SetActive(false);
					}
					backgroundShowNewWeapon.transform.GetChild(0).GetChild(0).GetChild(4).gameObject.SetActive(true);
					SetiTween(backgroundShowNewWeapon.gameObject);

					InstMusic(newWeapon_music);
				}

				if(PlayerPrefs.GetInt("aboutShop4") == 0 && int.Parse(money.transform.GetChild(0).GetComponent<Text>().text) >= 15000){
					PlayerPrefs.SetInt("aboutShop4", 1);
					PlayerPrefs.Save();
				}
			}
			else if(PlayerPrefs.GetInt("CountShops") == 4){
				if(PlayerPrefs.GetInt("aboutGattling") == 0 && int.Parse(money.transform.GetChild(0).GetComponent<Text>().text) >= 6000 && PlayerPrefs.GetString("Machinegun") != "yes"){
					PlayerPrefs.SetInt("aboutGattling", 1);
					PlayerPrefs.SetString("shopLight", "yes");
					PlayerPrefs.Save();

					for(int i = 0; i < 7; i++){
						backgroundShowNewWeapon.transform.GetChild(0).GetChild(0).GetChild(i).gameObject.SetActive(false);
					}
					backgroundShowNewWeapon.transform.GetChild(0).GetChild(0).GetChild(5).gameObject.SetActive(true);
					SetiTween(backgroundShowNewWeapon.gameObject);

					InstMusic(newWeapon_music);
				}

				if(PlayerPrefs.GetInt("aboutShop5") == 0 && int.Parse(money.transform.GetChild(0).GetComponent<Text>().text) >= 20000){
					PlayerPrefs.SetInt("aboutShop5", 1);
					PlayerPrefs.Save();
				}
			}
			else if(PlayerPrefs.GetInt("CountShops") == 5){
				if(PlayerPrefs.GetInt("aboutLauncher") == 0 && int.Parse(money.transform.GetChild(0).GetComponent<Text>().text) >= 8000 && PlayerPrefs.GetString("Launcher") != "yes"){
					PlayerPrefs.SetInt("aboutLauncher", 1);
					PlayerPrefs.SetString("shopLight", "yes");
					PlayerPrefs.Save();

					for(int i = 0; i < 7; i++){
						backgroundShowNewWeapon.transform.GetChild(0).GetChild(0).GetChild(i).gameObject.SetActive(false);
					}
					backgroundShowNewWeapon.transform.GetChild(0).GetChild(0).GetChild(6).gameObject.SetActive(true);
					SetiTween(backgroundShowNewWeapon.gameObject);

					InstMusic(newWeapon_music);
				}
			}
		}

		// The coroutine is started by name on every frame that health is below max, regen is on
		// and the player is not burning.
		if(health < allHealth && regen == true && isFire == false){
			StartCoroutine("regenerationHealth");
		}

		// While the cart is held, walking loops a random trolley clip and stopping walking halts
		// it.
		if(isCart){
			if(animator.GetBool("isWalk") == true && cart.GetComponent<AudioSource>().isPlaying == false){
				cart.GetComponent<AudioSource>().clip = cart.GetComponent<ForCartMass>().trolleyMove[UnityEngine.Random.Range(0, cart.GetComponent<ForCartMass>().trolleyMove.Count)];
				cart.GetComponent<AudioSource>().loop = true;
				cart.GetComponent<AudioSource>().Play();
			}
			else{
				if(animator.GetBool("isWalk") == false && cart.GetComponent<AudioSource>().isPlaying == true){
					cart.GetComponent<AudioSource>().Stop();
				}
			}
			
			if(dropCart.activeSelf == false){
				dropCart.SetActive(true);
			}

			if(forRainbow.activeSelf == false){
				forRainbow.SetActive(true);
				
				// The rainbow gauge's empty layer is set only when the gauge is first shown. It is
				// set to 67% fill for a start mass of 6 and full otherwise.
				if(cart.GetComponent<ForCartMass>().startMass == 6){
					rainbowEmpty.GetComponent<Image>().fillAmount = 67f / 100f;
				}
				else{
					rainbowEmpty.GetComponent<Image>().fillAmount = 1f;
				}

				rainbowEmpty.SetActive(true);
				rainbowFull.SetActive(true);
			}

			// The aim's single child (the cart) is pinned to cartPosition and cartRotation. Each
			// value is compared first so it is written only when it has drifted.
			if(aim.transform.childCount == 1){
				if(aim.transform.GetChild(0).transform.localPosition != cartPosition){
					aim.transform.GetChild(0).transform.localPosition = cartPosition;
				}
				if(aim.transform.GetChild(0).transform.localEulerAngles != cartRotation){
					aim.transform.GetChild(0).transform.localEulerAngles = cartRotation;
				}
			}
		}
		else{
			// Without the cart, every cart-related control and the item list are hidden.
			if(dropCart.activeSelf){
				dropCart.SetActive(false);
			}

			if(showItems.activeSelf){
				showItems.SetActive(false);
			}

			if(forRainbow.activeSelf){
				forRainbow.SetActive(false);
				rainbowEmpty.SetActive(false);
				rainbowFull.SetActive(false);
			}

			if(buttonTakeItem.activeSelf){
				buttonTakeItem.SetActive(false);
			}

			if(buttonTakeItemsFromCart.activeSelf){
				buttonTakeItemsFromCart.SetActive(false);
			}
		}

		if(isFire){
			// || has lower precedence than &&, so darkening continues while the red channel is
			// above 0.4, or, once health is zero, down to 0.2. Each frame subtracts speedFire from
			// every channel at 30 health or less, and 0.1 × speedFire above that.
			if(personParts[0].GetComponent<SkinnedMeshRenderer>().material.color.r > 0.4f || health <= 0f && personParts[0].GetComponent<SkinnedMeshRenderer>().material.color.r > 0.2f){
				for(int i = 0; i < personParts.Count; i++){
					if(health <= 30){
						personParts[i].GetComponent<SkinnedMeshRenderer>().material.color = new Color(personParts[i].GetComponent<SkinnedMeshRenderer>().material.color.r - 1f * speedFire, personParts[i].GetComponent<SkinnedMeshRenderer>().material.color.g - 1f * speedFire, personParts[i].GetComponent<SkinnedMeshRenderer>().material.color.b - 1f * speedFire, 1f);
					}
					else{
						personParts[i].GetComponent<SkinnedMeshRenderer>().material.color = new Color(personParts[i].GetComponent<SkinnedMeshRenderer>().material.color.r - 0.1f * speedFire, personParts[i].GetComponent<SkinnedMeshRenderer>().material.color.g - 0.1f * speedFire, personParts[i].GetComponent<SkinnedMeshRenderer>().material.color.b - 0.1f * speedFire, 1f);
					}
				}
			}

			// Burn damage is per frame, not per second, so at 60 fps it removes 6 health a second.
			health -= 0.1f;
			heroHealth.GetComponent<Image>().fillAmount = health / allHealth;
		}

		if(PlayerPrefs.GetString("Laser") == "yes"){
			if(isLaser == false){
				// The laser dot is created once; isLaser keeps later frames from making more.
				pointLaser = Instantiate(laserPoint, transform.position, transform.rotation);
				isLaser = true;
			}

			// If no weapon is active, activeWeapon stays 0. The beam starts at the weapon's
			// startLaserPositin, or at handGunCopy's first child when that is shown. The
			// FlashPointLauncher without the hand copy uses (0, 0, 1).
			int activeWeapon = 0;
			for(int i = 0; i < weapons.Count; i++){
				if(weapons[i].activeSelf){
					activeWeapon = i;

					if(this.transform.GetChild(activeWeapon).name != "FlashPointLauncher" || handGunCopy.activeSelf){
						if(handGunCopy.activeSelf == false){
							laser.SetPosition(0, this.transform.GetChild(i).GetComponent<Shooting>().startLaserPositin.transform.position);
						}
						else{
							laser.SetPosition(0, handGunCopy.transform.GetChild(0).transform.position);
						}
					}
					else{
						laser.SetPosition(0, new Vector3(0f, 0f, 1f));
					}

					break;
				}
			}

			if(handGunCopy.activeSelf == false){
				shootRay.origin = laserStart.transform.position;

				// Gattling, Rifle, Revolver and Double aim along their local up axis; any other
				// parent aims along forward.
				if(laserStart.transform.parent.name == "Gattling"){
					shootRay.direction = laserStart.transform.up;
				}
				else if(laserStart.transform.parent.name == "Rifle"){
					shootRay.direction = laserStart.transform.up;
				}
				else if(laserStart.transform.parent.name == "Revolver"){
					shootRay.direction = laserStart.transform.up;
				}
				else if(laserStart.transform.parent.name == "Double"){
					shootRay.direction = laserStart.transform.up;
				}
				else{
					shootRay.direction = laserStart.transform.forward;
				}
			}
			else{
				shootRay.origin = handGunCopy.transform.GetChild(0).transform.position;
				shootRay.direction = handGunCopy.transform.GetChild(0).transform.up;
			}

			// Rays reach 500 units. On a miss the beam ends 500 units along the ray and the dot
			// stays where it last hit. In the launcher, hand-copy or cart cases the dot is moved
			// to the world origin.
			if(this.transform.GetChild(activeWeapon).name != "FlashPointLauncher" && handGunCopy.activeSelf == false && isCart == false){
				if(Physics.Raycast(shootRay, out shootHit, 500f)){
					laser.SetPosition(1, shootHit.point);

					pointLaser.transform.position = shootHit.point;
					pointLaser.transform.rotation = shootHit.transform.rotation;
				}
				else{
					laser.SetPosition(1, shootRay.origin + shootRay.direction * 500f);
				}
			}
			else{
				pointLaser.transform.position = Vector3.zero;
			}
		}

		//Progress load
		if(AsOp != null){
			// Progress gains 5 per second, so about 20 seconds to 100. Only values above 100 show
			// as 99: 100.4 rounds to 100 and shows 100, while 100.6 rounds to 101 and shows 99.
			loadingProgress += Time.deltaTime * 5;
			roundLoad = Mathf.RoundToInt(loadingProgress);
			if(roundLoad > 100){
				roundLoad = 99;
			}
			
			float loadFraction = loadingProgress / 100f;
			persent.GetComponent<Text>().text = roundLoad.ToString() + "%";
			persentImage.GetComponent<Image>().fillAmount = loadFraction;
			saleImage.GetComponent<Image>().fillAmount = loadFraction;
		}

		if(startShoot){
			timeShooting += Time.deltaTime;
		}

		// The noCart warning stays visible while an item is held without the cart.
		if(item && !isCart){
			noCart.SetActive(true);
		}
		else if(noCart.activeSelf){
			noCart.SetActive(false);
		}

		// isDie makes the death sequence start once; the player object is destroyed 10 seconds
		// later.
		if(health <= 0f && isDie == false){
			//Die
			StartCoroutine("EndLevel");

			isDie = true;

			Destroy(transform.gameObject, 10f);
		}

		// Below 20% health a big potion is used first, then a little one. For example, 19 out of
		// 100 triggers it, but 0 does not.
		if(health / allHealth < 0.2f && health > 0f){
			if(PlayerPrefs.GetInt("Health_big") > 0){
				UseHealthBig();
			}
			else if(PlayerPrefs.GetInt("Health_little") > 0){
				UseHealthLittle();
			}
		}

		if(PlayerPrefs.GetString("AutoAim") == "yes"){
			// The aim marker snaps to the target's eighth child, or to the target itself for a
			// GasBallon.
			if(autoAim == true && levelController.enemyOnScreen.Count > 0 && target){
				if(target.transform.CompareTag("GasBallon") == false){
					mainAim.transform.position = target.transform.GetChild(7).transform.position;
				}
				else{
					mainAim.transform.position = target.transform.position;
				}

				endPositionRightJoystick = joystick_right.JoystickInput;
				endPositionLeftJoystick = joystick_left.JoystickInput;


				Vector3 toWeaponTarget = new Vector3();
				if(isWeaponShoot){
					for(int i = 0; i < weapons.Count; i++){
						if(weapons[i].activeSelf){
							// The offset uses the horizontal direction from the player to the
							// active weapon. A quarter of its angle from forward is taken off the
							// yaw, so a weapon 20° off forward turns the body 5° less.
							toWeaponTarget = transform.GetChild(i).transform.position - transform.position;
							toWeaponTarget = new Vector3(toWeaponTarget.x, 0f, toWeaponTarget.z);

							float angleWeaponTarget = Vector3.Angle(toWeaponTarget, transform.forward);

							Vector3 toTarget = target.transform.position - transform.position;
							Quaternion newDirection = Quaternion.LookRotation(toTarget);

							newDirection.eulerAngles = new Vector3(newDirection.eulerAngles.x, newDirection.eulerAngles.y - angleWeaponTarget / 4f, newDirection.eulerAngles.z);
							playerRigidbody.rotation = newDirection;

							break;
						}
					}
				}

				// Angle in degrees between where the right stick started and where it is now. A
				// turn of 45 or more cancels auto-aim. A released stick reads as a zero vector,
				// which normalizes to zero and gives exactly 90, so exactly 90 is skipped and
				// letting go does not cancel.
				float stickTurnAngle = Mathf.Acos(Mathf.Clamp(Vector2.Dot(startPositionRightJoystick.normalized, endPositionRightJoystick.normalized), -1f, 1f)) * Mathf.Rad2Deg;
				if(stickTurnAngle >= 45f && stickTurnAngle != 90f){
					target = null;
					autoAim = false;
					SetAim();
					mainAim.transform.localPosition = startAimPosition;

					// SetUnsetAutoAim sets AutoAim to "no" for 0.2 s. This skips this whole block
					// meanwhile, so the cancel cannot repeat at once.
					StartCoroutine("SetUnsetAutoAim");
				}

			}

			// A dead target is read from life on persons and from Health.health on GasBallons.
			// Turning newAutoAim off and on in the same frame re-runs OnDisable and OnEnable on
			// its components.
			if(target){
				if(target.transform.CompareTag("GasBallon") == false){
					if(target.GetComponent<BasePersonController>().life <= 0){
						autoAim = false;
						SetAim();
						mainAim.transform.localPosition = startAimPosition;
						newAutoAim.SetActive(false);
						newAutoAim.SetActive(true);
					}
				}
				else{
					if(target.GetComponent<Health>().health <= 0){
						autoAim = false;
						SetAim();
						mainAim.transform.localPosition = startAimPosition;
						newAutoAim.SetActive(false);
						newAutoAim.SetActive(true);
					}
				}
			}

		}
	}

	/// <summary>
	/// Writes "no" for 0.2 seconds, then "yes" again regardless of the earlier value. Neither write
	/// is followed by PlayerPrefs.Save here.
	/// </summary>
	private IEnumerator SetUnsetAutoAim(){
		PlayerPrefs.SetString("AutoAim", "no");

		yield return new WaitForSeconds(0.2f);

		PlayerPrefs.SetString("AutoAim", "yes");
	}

	//MARK: AMMO
	private IEnumerator NeedAmmo(){
		// Clearing the flag keeps Update from restarting this coroutine for 2 seconds. The voice
		// clip plays only when genderMan is set.
		isNeedAmmo = false;

		if(genderMan){
			InstMusic(needAmmo[UnityEngine.Random.Range(0, needAmmo.Count)]);
		}

		yield return new WaitForSeconds(2f);

		isNeedAmmo = true;
	}

	private IEnumerator AmmoNull(){
		// Like NeedAmmo, but throttled to 0.5 seconds with a single clip.
		isNeedAmmo2 = false;

		if(genderMan){
			InstMusic(needAmmo2);
		}
		yield return new WaitForSeconds(0.5f);

		isNeedAmmo2 = true;
	}

	//MARK: MENU
    public void GetMenu(){
		// Windows are closed and the click played before choosing between the death exit and the
		// normal exit by health.
		CloseWindows();
		InstMusic(buttonClick);

		if(health <= 0){
			isExitGameDie();
		}
		else{
        	isExitGame();
		}
    }
	//MARK: ADD ITEMS

	public void AddItems(string number){
		//Insert prefab

		GameObject row = Instantiate(itemForSale, transform.position, Quaternion.Euler(0, 0, 90));
		// The parent is set first so the child count below includes the new row.
		row.transform.parent = scroll.transform;
		
		int count = scroll.transform.childCount;

		// For one row both formulas give y = -120, since -120 - 225 × 0 is also -120.
		if(count == 1){
			row.GetComponent<RectTransform>().localPosition = new Vector3(320, -120 * count);
		}
		else{
			// The first row sits at y -120 and each later one 225 lower, so the third is at -570.
			row.GetComponent<RectTransform>().localPosition = new Vector3(320, -120 - (225 * (count - 1)));
		}

		// Assigning transform.parent keeps world scale, so the local scale is reset to 1.
		row.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);


		// Child 0 is the icon and 2 the list price; child 8 repeats the list price. Child 1 is the
		// sale price, Sell × (100 − SaleOff) / 100, so 1000 with SaleOff 20 gives 800. Child 3 is
		// the badge and 6 the date text.
		row.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(PlayerPrefs.GetString("Name" + number));
		row.transform.GetChild(2).GetComponent<Text>().text = PlayerPrefs.GetInt("Sell" + number).ToString();
		row.transform.GetChild(1).GetComponent<Text>().text = (PlayerPrefs.GetInt("Sell" + number) / 100f * (100f - PlayerPrefs.GetInt("SaleOff" + number))).ToString();
		row.transform.GetChild(3).GetComponent<Image>().sprite = Resources.Load<Sprite>(PlayerPrefs.GetString("SaleImage" + number));
		row.transform.GetChild(6).GetComponent<Text>().text = PlayerPrefs.GetString("Date" + number);
		row.transform.GetChild(8).GetComponent<Text>().text = PlayerPrefs.GetInt("Sell" + number).ToString();
		// The saving is list minus sale price, for example 1000 and 800 give 200, or 125 and 62.5
		// give 62.5. This parses both labels back; the sale price may be fractional.
		row.transform.GetChild(5).GetComponent<Text>().text = (int.Parse(row.transform.GetChild(2).GetComponent<Text>().text) - float.Parse(row.transform.GetChild(1).GetComponent<Text>().text)).ToString();

		// The content height grows by 230 per row, which is slightly more than the 225 step.
		scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 230 * scroll.transform.childCount);
	}

	public void SetItems(){
		// While FirstGame is not "no", opening the shop hides the count overlay, stops its sprite
		// animation and shows the shop's first child.
		if(PlayerPrefs.GetString("FirstGame") != "no"){
			itemsCountBlack.SetActive(false);
			itemsCount.GetComponent<changeSprite>().enabled = false;
			itemsShop.transform.GetChild(0).gameObject.SetActive(true);
		}

        // Opening closes other windows first and collapses the item list if it is shown. Both
        // paths stop the SetCountItems coroutine, which works by name only for coroutines started
        // by name on this behaviour, and then swap the count icon's sprite.
        if(!itemsShop.activeSelf){
			CloseWindows();
            itemsShop.SetActive(true);

			if(showItems.activeSelf){
				ShowUnshowItems();
			}

			StopCoroutine("SetCountItems");
			itemsCount.GetComponent<Image>().sprite = itemsCountLight_sprite;

			shopingList.transform.GetChild(3).gameObject.SetActive(true);
		}
        else{
            itemsShop.SetActive(false);

			StopCoroutine("SetCountItems");
			itemsCount.GetComponent<Image>().sprite = itemsCount_sprite;
		}
	}
}
