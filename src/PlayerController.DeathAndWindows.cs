/*
 * Handles the player's weapon cycling, death sequence, popup windows, burning state and health
 * regeneration. Switching weapons hides the active entry of `weapons` together with the matching
 * child of the player transform, activates the next index with wraparound, and refreshes the HUD
 * sprites, laser and animator. On death, `EndLevel` disables combat, spawns effects and starts
 * `DieCharacter`, which pays out saved money, fills the lose panel and then pauses the game with
 * `Time.timeScale`. Popups slide in from a random screen edge while their backing `Image` fades
 * in, and slide out while it fades before being deactivated. Several coroutines are started and
 * stopped by name, so those string names must match the method names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;
using UnityEngine.UI;

public partial class PlayerController : MonoBehaviour, IRewardedVideoAdListener
{
	/// <summary>
	/// Moves to the weapon after the active one, wrapping from the last back to index 0. Entry i of
	/// `weapons` is paired with child i of the player transform, which carries that weapon's
	/// `Shooting` component.
	/// </summary>
	public void PrevWeapon()
	{
		// Ammo is saved before the active weapon is deactivated, so the weapon being left keeps
		// its counts.
		this.SaveBulletCount();
		StopCoroutine("EndShooting");
		this.isWeaponShoot = false;
		// Finds the active weapon, turns off its animator bool and its reload, and hides both its
		// model and its holder child. `countWeapon` keeps its previous value if no weapon is
		// active.
		for (int i = 0; i < this.weapons.Count; i++)
		{
			if (this.weapons[i].activeSelf)
			{
				this.animator.SetBool(base.transform.GetChild(i).GetComponent<Shooting>().animNameProc, false);
				this.isWeaponShoot = false;
				this.weapons[i].SetActive(false);
				base.transform.GetChild(i).gameObject.SetActive(false);
				base.transform.GetChild(i).gameObject.GetComponent<Shooting>().isReload = false;
				this.countWeapon = i;
				break;
			}
		}
		// Setting -1 makes every `countWeapon + 1` below wrap to 0. For example, with 3 weapons
		// and index 2 active, this sets -1 and weapon 0 is shown.
		if (this.countWeapon == this.weapons.Count - 1)
		{
			this.countWeapon = -1;
		}
		this.weapons[this.countWeapon + 1].SetActive(true);
		// Child 1 of the weapon model is the laser origin, and the holder child is used as the
		// flash point.
		this.laserStart = this.weapons[this.countWeapon + 1].transform.GetChild(1).gameObject;
		this.flashpoint = base.transform.GetChild(this.countWeapon + 1).gameObject;
		// Places the on-screen aim marker at the screen projection of `mainAim`.
		this.aimRect.position = this.cam.WorldToScreenPoint(this.mainAim.transform.position);
		// With `isCart` set, `handGunCopy` is shown and the selected weapon's meshes and laser
		// line are hidden. Otherwise they are shown again and `laser` is rebound to this weapon's
		// line.
		if (this.isCart)
		{
			this.handGunCopy.SetActive(true);
			this.weapons[this.countWeapon + 1].GetComponent<MeshRenderer>().enabled = false;
			// The M16 model has an extra mesh at child 2 that must be toggled along with the main
			// renderer.
			if (this.weapons[this.countWeapon + 1].name == "M16")
			{
				this.weapons[this.countWeapon + 1].transform.GetChild(2).GetComponent<MeshRenderer>().enabled = false;
			}
			if (this.weapons[this.countWeapon + 1].transform.GetChild(1).GetComponent<MeshRenderer>())
			{
				this.weapons[this.countWeapon + 1].transform.GetChild(1).GetComponent<MeshRenderer>().enabled = false;
			}
			this.weapons[this.countWeapon + 1].GetComponent<LineRenderer>().enabled = false;
		}
		else
		{
			this.handGunCopy.SetActive(false);
			this.weapons[this.countWeapon + 1].GetComponent<MeshRenderer>().enabled = true;
			if (this.weapons[this.countWeapon + 1].name == "M16")
			{
				this.weapons[this.countWeapon + 1].transform.GetChild(2).GetComponent<MeshRenderer>().enabled = true;
			}
			this.weapons[this.countWeapon + 1].GetComponent<LineRenderer>().enabled = true;
			this.laser = this.weapons[this.countWeapon + 1].GetComponent<LineRenderer>();
		}
		base.transform.GetChild(this.countWeapon + 1).gameObject.SetActive(true);
		this.weaponSprite.GetComponent<Image>().sprite = base.transform.GetChild(this.countWeapon + 1).GetComponent<Shooting>().weaponSprite;
		this.ammo.GetComponent<Image>().sprite = base.transform.GetChild(this.countWeapon + 1).GetComponent<Shooting>().ammo;
		// With two weapons, both the prev and next slots show the other weapon. When `countWeapon`
		// is -1 the new active index is 0, so the other weapon is at `Count - 1`. Otherwise it is
		// the weapon just hidden, at `countWeapon`.
		if (this.weapons.Count == 2)
		{
			if (this.countWeapon == -1)
			{
				this.prevWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = base.transform.GetChild(this.weapons.Count - 1).GetComponent<Shooting>().weaponSprite;
				this.nextWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = base.transform.GetChild(this.weapons.Count - 1).GetComponent<Shooting>().weaponSpriteNext;
			}
			else
			{
				this.prevWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = base.transform.GetChild(this.countWeapon).GetComponent<Shooting>().weaponSprite;
				this.nextWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = base.transform.GetChild(this.countWeapon).GetComponent<Shooting>().weaponSpriteNext;
			}
		}
		// With three weapons, next shows the following holder and prev shows the preceding one,
		// with wraparound. For example, when holder 1 is active, next shows holder 2 and prev
		// shows holder 0.
		if (this.weapons.Count == 3)
		{
			if (base.transform.GetChild(0).gameObject.activeSelf)
			{
				this.nextWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = base.transform.GetChild(1).GetComponent<Shooting>().weaponSpriteNext;
				this.prevWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = base.transform.GetChild(2).GetComponent<Shooting>().weaponSprite;
			}
			if (base.transform.GetChild(1).gameObject.activeSelf)
			{
				this.nextWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = base.transform.GetChild(2).GetComponent<Shooting>().weaponSpriteNext;
				this.prevWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = base.transform.GetChild(0).GetComponent<Shooting>().weaponSprite;
			}
			if (base.transform.GetChild(2).gameObject.activeSelf)
			{
				this.nextWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = base.transform.GetChild(0).GetComponent<Shooting>().weaponSpriteNext;
				this.prevWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = base.transform.GetChild(1).GetComponent<Shooting>().weaponSprite;
			}
		}
		// Sends the active weapon's `weapon_number` to the animator; the loop stops at the first
		// active weapon.
		for (int j = 0; j < this.weapons.Count; j++)
		{
			if (this.weapons[j].activeSelf)
			{
				this.animator.SetInteger("Weapon_number", base.transform.GetChild(j).GetComponent<Shooting>().weapon_number);
				// `&&` binds tighter than `||`, so this matches either order of the saved pair
				// "Double" and the shotgun icon name. For that pair, the total ammo (`allAmmo` +
				// `curAmmo`) of holders 1 and 2 is equalized by raising the smaller one's
				// `allAmmo`.
				if (PlayerPrefs.GetString("firstWeapon") == "Double" && PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_3_1_shotgun" || PlayerPrefs.GetString("secondWeapon") == "Double" && PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_3_1_shotgun")
				{
					if (base.transform.GetChild(1).GetComponent<Shooting>().allAmmo + base.transform.GetChild(1).GetComponent<Shooting>().curAmmo > base.transform.GetChild(2).GetComponent<Shooting>().allAmmo + base.transform.GetChild(2).GetComponent<Shooting>().curAmmo)
					{
						// Example: if holder 1 has 10+5=15 and holder 2 has 4+2=6, holder 2's
						// `allAmmo` grows by 9 to 13, so both total 15. Equal totals change
						// nothing.
						base.transform.GetChild(2).GetComponent<Shooting>().allAmmo += base.transform.GetChild(1).GetComponent<Shooting>().allAmmo + base.transform.GetChild(1).GetComponent<Shooting>().curAmmo - base.transform.GetChild(2).GetComponent<Shooting>().allAmmo - base.transform.GetChild(2).GetComponent<Shooting>().curAmmo;
					}
					else if (base.transform.GetChild(1).GetComponent<Shooting>().allAmmo + base.transform.GetChild(1).GetComponent<Shooting>().curAmmo < base.transform.GetChild(2).GetComponent<Shooting>().allAmmo + base.transform.GetChild(2).GetComponent<Shooting>().curAmmo)
					{
						base.transform.GetChild(1).GetComponent<Shooting>().allAmmo += base.transform.GetChild(2).GetComponent<Shooting>().allAmmo + base.transform.GetChild(2).GetComponent<Shooting>().curAmmo - base.transform.GetChild(1).GetComponent<Shooting>().allAmmo - base.transform.GetChild(1).GetComponent<Shooting>().curAmmo;
					}
				}
				break;
			}
		}
		// Resets the reload indicator to full before the ammo text and aim are refreshed for the
		// new weapon.
		this.reloadImageRed.fillAmount = 1f;
		this.SetNormAmmo();
		this.SetAim();
	}

	/// <summary>
	/// Shows the lose panel one second after death, banks the run's money, and sets the cost of the
	/// continue option and the reward bonus from the new balance. It then pauses the game.
	/// </summary>
	private IEnumerator DieCharacter()
	{
		// This wait runs in scaled time, so it must come before `Time.timeScale` is set to 0 at
		// the end.
		yield return new WaitForSeconds(1f);
		this.lose.SetActive(true);
		// Adds the saved "SallingMoney" to "Money" and saves it, so the shown balance already
		// includes this run.
		PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + PlayerPrefs.GetInt("SallingMoney"));
		PlayerPrefs.Save();

		this.money.transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Money").ToString();
		int money_temp = PlayerPrefs.GetInt("Money");
		// Balance brackets map to a cost and a reward bonus. For example, 200 gives cost 0 and
		// bonus 500, 1000 gives 200 and 300, and 12000 gives 2000 and 500. Each upper bound is
		// inclusive.
		if (money_temp <= 200)
		{
			this.money_minus_temp = 0;
			this.money_plus_temp = 500;
		}
		else if (money_temp > 200 & money_temp <= 700)
		{
			this.money_minus_temp = 100;
			this.money_plus_temp = 400;
		}
		else if (money_temp > 700 & money_temp <= 1500)
		{
			this.money_minus_temp = 200;
			this.money_plus_temp = 300;
		}
		else if (money_temp > 1500 & money_temp <= 5000)
		{
			this.money_minus_temp = 400;
			this.money_plus_temp = 300;
		}
		else if (money_temp > 5000 & money_temp <= 10000)
		{
			this.money_minus_temp = 1000;
			this.money_plus_temp = 300;
		}
		else if (money_temp > 10000)
		{
			this.money_minus_temp = 2000;
			this.money_plus_temp = 500;
		}
		// Child 4 of the lose panel is the rewarded-video button, and its label shows the bonus as
		// "+N$".
		this.lose.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Text>().text = "+" + this.money_plus_temp.ToString() + "$";
		// A nonzero cost is shown as "-N$", in red on the exit-on-death confirm button. With zero
		// cost both buttons show white localized text instead of an amount.
		if (this.money_minus_temp != 0)
		{

			this.backgroundExitDie.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().color = Color.red;
			this.backgroundExitDie.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "-" + this.money_minus_temp.ToString() + "$";


			this.lose.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = "-" + this.money_minus_temp.ToString() + "$";
		}
		else
		{
			this.backgroundExitDie.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().color = Color.white;
			this.lose.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().color = Color.white;
			// Compares the name of the `SystemLanguage` enum value, so only the exact "Russian"
			// value gets the Russian labels.
			if (Application.systemLanguage.ToString() == "Russian")
			{
				this.lose.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = "Продолжить";
				this.backgroundExitDie.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "Да";
			}
			else if (Application.systemLanguage.ToString() != "Russian")
			{
				this.backgroundExitDie.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "Yes";
				this.lose.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = "Restart";
			}
		}
		// When no rewarded video is loaded, the reward button is disabled and its text and image are
		// set to half alpha.
		if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
		{
			this.lose.transform.GetChild(0).GetChild(4).GetComponent<Button>().interactable = true;
			Color textColor = this.lose.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Text>().color;
			this.lose.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Text>().color = new Color(textColor.r, textColor.g, textColor.b, 1f);
			Color imageColor = this.lose.transform.GetChild(0).GetChild(4).GetChild(1).GetComponent<Image>().color;
			this.lose.transform.GetChild(0).GetChild(4).GetChild(1).GetComponent<Image>().color = new Color(imageColor.r, imageColor.g, imageColor.b, 1f);
		}
		else
		{
			this.lose.transform.GetChild(0).GetChild(4).GetComponent<Button>().interactable = false;
			Color textColor = this.lose.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Text>().color;
			this.lose.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Text>().color = new Color(textColor.r, textColor.g, textColor.b, 0.5f);
			Color imageColor = this.lose.transform.GetChild(0).GetChild(4).GetChild(1).GetComponent<Image>().color;
			this.lose.transform.GetChild(0).GetChild(4).GetChild(1).GetComponent<Image>().color = new Color(imageColor.r, imageColor.g, imageColor.b, 0.5f);
		}
		// Pauses everything driven by scaled time once the panel has been set up.
		Time.timeScale = 0f;
	}

	/// <summary>
	/// Runs the death sequence: it plays a random death sound for the character's gender, triggers
	/// the death animation, disables weapons and colliders, leaves a blood decal and hands over to
	/// `DieCharacter`.
	/// </summary>
	private IEnumerator EndLevel()
	{
		if (this.genderMan)
		{
			this.InstMusic(this.die[UnityEngine.Random.Range(0, this.die.Count)]);
		}
		else
		{
			this.InstMusic(this.dieWoman[UnityEngine.Random.Range(0, this.dieWoman.Count)]);
		}
		// A zero-second wait still yields, so the rest runs on a later frame after the sound has
		// been started.
		yield return new WaitForSeconds(0f);
		this.animator.SetTrigger("Die1");
		// Smoke is spawned only if the player is burning and the first body part's shared material
		// has a red channel of 0.4 or less. The smoke is destroyed after 30 seconds.
		if (this.isFire & this.personParts[0].GetComponent<SkinnedMeshRenderer>().sharedMaterial.color.r <= 0.4f)
		{
			UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(this.smoke, base.transform.position, base.transform.rotation), 30f);
		}
		// Only the first `weapons.Count` children are weapon holders, so shooting is disabled on
		// exactly those.
		for (int i = 0; i < this.weapons.Count; i++)
		{
			base.transform.GetChild(i).GetComponent<Shooting>().enabled = false;
		}
		// Every child with a `MeshCollider` has it disabled, so the corpse no longer takes hits.
		for (int j = 0; j < base.transform.childCount; j++)
		{
			if (base.transform.GetChild(j).GetComponent<MeshCollider>())
			{
				base.transform.GetChild(j).GetComponent<MeshCollider>().enabled = false;
			}
		}
		// The "Blood" preference picks red or green decals. Any other value spawns none.
		if (PlayerPrefs.GetString("Blood") == "red")
		{
			int bloodIndex = UnityEngine.Random.Range(0, this.floorBlood.Count);
			// The decal is placed just above the floor at y 0.01, lying flat with a random yaw,
			// and `DeleteBlood` returns it to the pool later.
			GameObject bloodDecal = GameObjectPool.Spawn(this.floorBlood[bloodIndex], new Vector3(base.transform.position.x, 0.01f, base.transform.position.z), Quaternion.Euler(90f, UnityEngine.Random.Range(0f, 360f), 0f));
			StartCoroutine("DeleteBlood", bloodDecal);
		}
		else if (PlayerPrefs.GetString("Blood") == "green")
		{
			int bloodIndex = UnityEngine.Random.Range(0, this.floorBloodGreen.Count);
			GameObject bloodDecal = GameObjectPool.Spawn(this.floorBloodGreen[bloodIndex], new Vector3(base.transform.position.x, 0.01f, base.transform.position.z), Quaternion.Euler(90f, UnityEngine.Random.Range(0f, 360f), 0f));
			StartCoroutine("DeleteBlood", bloodDecal);
		}

		StartCoroutine("DieCharacter");
		// Subtracts the number shown in the items counter from the saved "CountItems". `int.Parse`
		// throws on non-numeric text, which would end this coroutine before the weapons are
		// hidden.
		PlayerPrefs.SetInt("CountItems", PlayerPrefs.GetInt("CountItems") - int.Parse(this.itemsCount.transform.GetChild(0).GetComponent<Text>().text));
		PlayerPrefs.Save();
		// Hides all weapon holders after the death sequence has started.
		for (int k = 0; k < this.weapons.Count; k++)
		{
			base.transform.GetChild(k).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Returns a pooled blood decal after 120 seconds of scaled time.
	/// </summary>
	private IEnumerator DeleteBlood(GameObject obj)
	{
		yield return new WaitForSeconds(120f);
		GameObjectPool.Unspawn(obj);
	}

	/// <summary>
	/// Defers `EndShoot` by one frame through `EndShootAfterUp`, which yields once before calling
	/// it.
	/// </summary>
	public void EndShootingAfterUp()
	{
		StartCoroutine("EndShootAfterUp");
	}

	private IEnumerator EndShootAfterUp()
	{
		yield return null;
		this.EndShoot();
	}

	/// <summary>
	/// Closes a popup with the random slide-out and fade handled by `CloseiTween`.
	/// </summary>
	public void CloseWindow(GameObject window)
	{
		this.CloseiTween(window.gameObject);
	}

	/// <summary>
	/// Opens a popup. Its content is child 0 if that child is active, otherwise child 1. The
	/// content is placed just off one screen edge and tweened back to the screen center over 0.5
	/// seconds.
	/// </summary>
	private void SetiTween(GameObject iTweenObject)
	{
		int visibleChild;
		if (iTweenObject.transform.GetChild(0).gameObject.activeSelf)
		{
			visibleChild = 0;
		}
		else
		{
			visibleChild = 1;
		}
		// The integer `Random.Range` excludes its upper bound, so `edge` is 0 to 3: top, bottom,
		// right or left. Both `localPosition` and `anchoredPosition` are set to the off-screen
		// start.
		int edge = UnityEngine.Random.Range(0, 4);
		if (edge == 0)
		{
			iTweenObject.transform.GetChild(visibleChild).GetComponent<RectTransform>().localPosition = new Vector3(0f, Screen.currentResolution.height, 0f);
			iTweenObject.transform.GetChild(visibleChild).GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, Screen.currentResolution.height);
			iTween.MoveTo(iTweenObject.transform.GetChild(visibleChild).gameObject, iTween.Hash("y", Screen.height / 2f, "time", 0.5f));
		}
		else if (edge == 1)
		{
			iTweenObject.transform.GetChild(visibleChild).GetComponent<RectTransform>().localPosition = new Vector3(0f, -Screen.currentResolution.height, 0f);
			iTweenObject.transform.GetChild(visibleChild).GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, -Screen.currentResolution.height);
			iTween.MoveTo(iTweenObject.transform.GetChild(visibleChild).gameObject, iTween.Hash("y", Screen.height / 2f, "time", 0.5f));
		}
		else if (edge == 2)
		{
			iTweenObject.transform.GetChild(visibleChild).GetComponent<RectTransform>().localPosition = new Vector3(Screen.currentResolution.width, 0f, 0f);
			iTweenObject.transform.GetChild(visibleChild).GetComponent<RectTransform>().anchoredPosition = new Vector3(Screen.currentResolution.width, 0f);
			iTween.MoveTo(iTweenObject.transform.GetChild(visibleChild).gameObject, iTween.Hash("x", Screen.width / 2f, "time", 0.5f));
		}
		else if (edge == 3)
		{
			iTweenObject.transform.GetChild(visibleChild).GetComponent<RectTransform>().localPosition = new Vector3(-Screen.currentResolution.width, 0f, 0f);
			iTweenObject.transform.GetChild(visibleChild).GetComponent<RectTransform>().anchoredPosition = new Vector3(-Screen.currentResolution.width, 0f);
			iTween.MoveTo(iTweenObject.transform.GetChild(visibleChild).gameObject, iTween.Hash("x", Screen.width / 2f, "time", 0.5f));
		}
		else if (edge == 4)
		{
			iTweenObject.transform.GetChild(visibleChild).GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 0f);
			iTweenObject.transform.GetChild(visibleChild).GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
			iTween.ScaleTo(iTweenObject.transform.GetChild(visibleChild).gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f));
		}
		// The popup is activated after the start position is set, then its backing image fades in
		// through `SetAlphaMore`.
		iTweenObject.SetActive(true);
		StartCoroutine("SetAlphaMore", iTweenObject);
	}

	/// <summary>
	/// Slides the visible content child toward a random screen edge over 0.5 seconds, then starts
	/// `SetNoActive` to fade the backing and deactivate the popup.
	/// </summary>
	private void CloseiTween(GameObject iTweenObject)
	{
		int visibleChild;
		if (iTweenObject.transform.GetChild(0).gameObject.activeSelf)
		{
			visibleChild = 0;
		}
		else
		{
			visibleChild = 1;
		}
		int edge = UnityEngine.Random.Range(0, 4);
		if (edge == 0)
		{
			iTween.MoveTo(iTweenObject.transform.GetChild(visibleChild).gameObject, iTween.Hash("x", -Screen.width / 2f, "time", 0.5f));
		}
		else if (edge == 1)
		{
			iTween.MoveTo(iTweenObject.transform.GetChild(visibleChild).gameObject, iTween.Hash("x", Screen.width * 1.5f, "time", 0.5f));
		}
		else if (edge == 2)
		{
			iTween.MoveTo(iTweenObject.transform.GetChild(visibleChild).gameObject, iTween.Hash("y", Screen.height * 1.5f, "time", 0.5f));
		}
		else if (edge == 3)
		{
			iTween.MoveTo(iTweenObject.transform.GetChild(visibleChild).gameObject, iTween.Hash("y", -Screen.height / 2f, "time", 0.5f));
		}
		else if (edge == 4)
		{
			iTween.ScaleTo(iTweenObject.transform.GetChild(visibleChild).gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f));
		}
		StartCoroutine("SetNoActive", iTweenObject);
	}

	/// <summary>
	/// Stops any fade-in still running, so the two fades do not fight over the alpha. It then
	/// lowers the backing image's alpha by 1.5 per second until it reaches zero and deactivates the
	/// popup. From 0.7 this takes about 0.47 seconds, close to the 0.5-second slide.
	/// </summary>
	private IEnumerator SetNoActive(GameObject iTweenObject)
	{
		StopCoroutine("SetAlphaMore");
		int visibleChild;
		if (iTweenObject.transform.GetChild(0).gameObject.activeSelf)
		{
			visibleChild = 0;
		}
		else
		{
			visibleChild = 1;
		}
		// Restores the content's scale to 1 at the start of the fade.
		iTweenObject.transform.GetChild(visibleChild).localScale = new Vector3(1f, 1f, 1f);
		while (iTweenObject.GetComponent<Image>().color.a > 0f)
		{
			iTweenObject.GetComponent<Image>().color = new Color(iTweenObject.GetComponent<Image>().color.r, iTweenObject.GetComponent<Image>().color.g, iTweenObject.GetComponent<Image>().color.b, iTweenObject.GetComponent<Image>().color.a - Time.deltaTime * 1.5f);
			yield return null;
		}
		iTweenObject.SetActive(false);
	}

	/// <summary>
	/// Raises the backing image's alpha by 2 per second until it reaches at least 0.7, which takes
	/// about 0.35 seconds from zero. The last step can overshoot 0.7 slightly.
	/// </summary>
	private IEnumerator SetAlphaMore(GameObject iTweenObject)
	{
		while (iTweenObject.GetComponent<Image>().color.a < 0.7f)
		{
			iTweenObject.GetComponent<Image>().color = new Color(iTweenObject.GetComponent<Image>().color.r, iTweenObject.GetComponent<Image>().color.g, iTweenObject.GetComponent<Image>().color.b, iTweenObject.GetComponent<Image>().color.a + Time.deltaTime * 2f);
			yield return null;
		}
	}

	/// <summary>
	/// Ends burning immediately. It stops the timed `DeactiveFire` and destroys the player's last
	/// child, which is where `DeactiveFire` parents the flame effect.
	/// </summary>
	private IEnumerator DeactiveFireInMoment()
	{
		StopCoroutine("DeactiveFire");
		UnityEngine.Object.Destroy(base.transform.GetChild(base.transform.childCount - 1).gameObject);
		this.isFire = false;
		yield return null;
	}

	/// <summary>
	/// Sets the player on fire: a random flame effect from the pool is parented to the player so it
	/// follows them, scaled by 1.5 and raised 0.05. `isFire` stays true for 15 seconds of scaled
	/// time.
	/// </summary>
	private IEnumerator DeactiveFire()
	{
		this.isFire = true;
		GameObject fire = GameObjectPool.Spawn(this.fireOnPerson[UnityEngine.Random.Range(0, this.fireOnPerson.Count)], base.transform.position, Quaternion.Euler(-90f, 0f, 0f));
		fire.transform.parent = base.transform;
		fire.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		fire.transform.localPosition = new Vector3(0f, 0.05f, 0f);
		fire.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
		yield return new WaitForSeconds(15f);
		this.isFire = false;
	}

	/// <summary>
	/// Opens the in-game exit popup only if it is not already shown. It hides the level's arrows,
	/// moves the popup under the canvas and deactivates both joysticks before sliding the popup in.
	/// </summary>
	public void isExitGame()
	{
		if (!this.backgroundExit.activeSelf)
		{
			foreach (GameObject current in this.levelController.arrows)
			{
				current.SetActive(false);
			}
			this.backgroundExit.transform.SetParent(this.canvas.transform);
			base.transform.GetComponent<Sample>()._JoystickRight.GetComponent<Joystick>().isAction = false;
			base.transform.GetComponent<Sample>()._JoystickLeft.GetComponent<Joystick>().isAction = false;
			this.SetiTween(this.backgroundExit.gameObject);
			this.menuButton.GetComponent<Image>().sprite = this.homeLight;
		}
	}

	/// <summary>
	/// Shows the exit popup used on death at once, without the slide-in, and disables both
	/// joysticks. It runs only if the popup is not already active.
	/// </summary>
	public void isExitGameDie()
	{
		if (!this.backgroundExitDie.activeSelf)
		{
			base.transform.GetComponent<Sample>()._JoystickRight.GetComponent<Joystick>().isAction = false;
			base.transform.GetComponent<Sample>()._JoystickLeft.GetComponent<Joystick>().isAction = false;
			this.backgroundExitDie.SetActive(true);
			this.menuButton.GetComponent<Image>().sprite = this.homeLight;
		}
	}

	/// <summary>
	/// Performs one regeneration tick. `regen` is false while the one-second wait runs and true
	/// again afterwards, so callers can check it to avoid stacking ticks. Each tick adds 1/200 of
	/// `allHealth`, for example 0.5 when `allHealth` is 100, then updates the health bar fill to
	/// `health / allHealth`.
	/// </summary>
	private IEnumerator regenerationHealth()
	{
		this.regen = false;
		yield return new WaitForSeconds(1f);
		this.health += this.allHealth / 200f;
		this.heroHealth.GetComponent<Image>().fillAmount = this.health / this.allHealth;
		this.regen = true;
	}

}
