/*
 * Runs an emergency resupply popup that the player can take either free or paid. The More/Less
 * methods move through ordered offer lists by hiding the shown entry and showing its neighbour.
 * They set that neighbour's marker from a saved PlayerPrefs count and then call ChangePrice, which
 * stores the total as EmergencyMoney. FreeEmergency and BuyEmergency read the amount labels of the
 * shown offers and add them to saved counts or to a weapon's ammo, then refresh the HUD.
 * BuyEmergency also subtracts EmergencyMoney from Money, so ChangePrice must run after the last
 * offer change for the charge to match what is granted.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Runtime.ExceptionServices;
using AppodealAds.Unity.Common;

public partial class PlayerController : MonoBehaviour,IRewardedVideoAdListener
{
	/// <summary>
	/// Grants the shown offers without touching Money. The whole grant depends on the popup's
	/// current UI state: which entries are active and which markers show.
	/// </summary>
	public void FreeEmergency()
	{
		// The first child of the panel picks the mode. While it is active, the _2 lists are
		// granted along with ammo. Otherwise the plain lists are granted and no ammo is added.
		if (backgroundShowEmergency.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.activeSelf)
		{
			// This else-if chain grants at most one grenade type: the first of fire, flash or mine
			// (indexes 0, 1, 2) that is shown and whose child 3 marker is hidden. A shown but
			// marked offer adds nothing and lets the chain test the next index.
			if (emergencyGrenade_2[0].activeSelf && !emergencyGrenade_2[0].transform.GetChild(3).gameObject.activeSelf)
			{
				// The amount is the offer's last child label without its first character, so a
				// label "x5" gives 5 and a saved GrenadeFire of 3 becomes 8. An unset key reads as
				// 0. A remainder that is not an integer makes int.Parse throw, so nothing later in
				// this call runs.
				PlayerPrefs.SetInt("GrenadeFire", PlayerPrefs.GetInt("GrenadeFire") + int.Parse(emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text.Substring(1, emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				// The HUD counter is rebuilt from the saved total rather than from the added
				// amount, and the icon is switched on even if it was hidden before.
				grenadeFire.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("GrenadeFire");
				grenadeFire.SetActive(true);
			}
			else if (emergencyGrenade_2[1].activeSelf && !emergencyGrenade_2[1].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("GrenadeFlash", PlayerPrefs.GetInt("GrenadeFlash") + int.Parse(emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text.Substring(1, emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				grenadeFlash.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("GrenadeFlash");
				grenadeFlash.SetActive(true);
			}
			else if (emergencyGrenade_2[2].activeSelf && !emergencyGrenade_2[2].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("Mine", PlayerPrefs.GetInt("Mine") + int.Parse(emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text.Substring(1, emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				mine.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("Mine");
				mine.SetActive(true);
			}
			// Health is a separate chain, so one grenade offer and one health offer can both be
			// granted in the same call. Health amounts come from child 4 rather than from the last
			// child.
			if (emergencyHealth_2[0].activeSelf && !emergencyHealth_2[0].transform.GetChild(3).gameObject.activeSelf)
			{
				// Same parse rule as the grenades: for example, "x2" adds 2 to Health_little.
				PlayerPrefs.SetInt("Health_little", PlayerPrefs.GetInt("Health_little") + int.Parse(emergencyHealth_2[0].transform.GetChild(4).GetComponent<Text>().text.Substring(1, emergencyHealth_2[0].transform.GetChild(4).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				health_little.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("Health_little");
				health_little.SetActive(true);
			}
			else if (emergencyHealth_2[1].activeSelf && !emergencyHealth_2[1].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("Health_big", PlayerPrefs.GetInt("Health_big") + int.Parse(emergencyHealth_2[1].transform.GetChild(4).GetComponent<Text>().text.Substring(1, emergencyHealth_2[1].transform.GetChild(4).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				health_big.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("Health_big");
				health_big.SetActive(true);
			}
			// Ammo goes to the Shooting on this object's child 1 when the first _2 weapon offer
			// shows, and to child 2 in every other case, including when neither shows. The amount
			// is the child 5 label without its first character, and it is added only to allAmmo,
			// not to PlayerPrefs.
			if (emergencyWeapon_2[0].activeSelf)
			{
				transform.GetChild(1).GetComponent<Shooting>().allAmmo += int.Parse(emergencyWeapon_2[0].transform.GetChild(5).GetComponent<Text>().text.Substring(1, emergencyWeapon_2[0].transform.GetChild(5).GetComponent<Text>().text.Length - 1));
			}
			else
			{
				transform.GetChild(2).GetComponent<Shooting>().allAmmo += int.Parse(emergencyWeapon_2[1].transform.GetChild(5).GetComponent<Text>().text.Substring(1, emergencyWeapon_2[1].transform.GetChild(5).GetComponent<Text>().text.Length - 1));
			}
		}
		else
		{
			// Without the first panel child, the same grenade and health rules apply to the plain
			// lists, and the weapon step is skipped.
			if (emergencyGrenade[0].activeSelf && !emergencyGrenade[0].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("GrenadeFire", PlayerPrefs.GetInt("GrenadeFire") + int.Parse(emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text.Substring(1, emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				grenadeFire.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("GrenadeFire");
				grenadeFire.SetActive(true);
			}
			else if (emergencyGrenade[1].activeSelf && !emergencyGrenade[1].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("GrenadeFlash", PlayerPrefs.GetInt("GrenadeFlash") + int.Parse(emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text.Substring(1, emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				grenadeFlash.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("GrenadeFlash");
				grenadeFlash.SetActive(true);
			}
			else if (emergencyGrenade[2].activeSelf && !emergencyGrenade[2].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("Mine", PlayerPrefs.GetInt("Mine") + int.Parse(emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text.Substring(1, emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				mine.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("Mine");
				mine.SetActive(true);
			}
			if (emergencyHealth[0].activeSelf && !emergencyHealth[0].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("Health_little", PlayerPrefs.GetInt("Health_little") + int.Parse(emergencyHealth[0].transform.GetChild(4).GetComponent<Text>().text.Substring(1, emergencyHealth[0].transform.GetChild(4).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				health_little.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("Health_little");
				health_little.SetActive(true);
			}
			else if (emergencyHealth[1].activeSelf && !emergencyHealth[1].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("Health_big", PlayerPrefs.GetInt("Health_big") + int.Parse(emergencyHealth[1].transform.GetChild(4).GetComponent<Text>().text.Substring(1, emergencyHealth[1].transform.GetChild(4).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				health_big.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("Health_big");
				health_big.SetActive(true);
			}
		}
		// Plays changeWeapon_sound and passes the popup to CloseiTween whichever branch ran, even
		// when no offer qualified.
		InstMusic(changeWeapon_sound);
		CloseiTween(backgroundShowEmergency.gameObject);
	}

	/// <summary>
	/// Grants exactly what FreeEmergency grants, then charges the stored EmergencyMoney. The only
	/// balance check in this code is the interactable flag that ChangePrice sets on the paid
	/// button.
	/// </summary>
	public void BuyEmergency()
	{
		// The grant below repeats FreeEmergency step for step, so a change to either method's
		// offer rules has to be made in both for free and paid claims to stay equal.
		if (backgroundShowEmergency.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.activeSelf)
		{
			if (emergencyGrenade_2[0].activeSelf && !emergencyGrenade_2[0].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("GrenadeFire", PlayerPrefs.GetInt("GrenadeFire") + int.Parse(emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text.Substring(1, emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				grenadeFire.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("GrenadeFire");
				grenadeFire.SetActive(true);
			}
			else if (emergencyGrenade_2[1].activeSelf && !emergencyGrenade_2[1].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("GrenadeFlash", PlayerPrefs.GetInt("GrenadeFlash") + int.Parse(emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text.Substring(1, emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				grenadeFlash.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("GrenadeFlash");
				grenadeFlash.SetActive(true);
			}
			else if (emergencyGrenade_2[2].activeSelf && !emergencyGrenade_2[2].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("Mine", PlayerPrefs.GetInt("Mine") + int.Parse(emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text.Substring(1, emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				mine.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("Mine");
				mine.SetActive(true);
			}
			if (emergencyHealth_2[0].activeSelf && !emergencyHealth_2[0].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("Health_little", PlayerPrefs.GetInt("Health_little") + int.Parse(emergencyHealth_2[0].transform.GetChild(4).GetComponent<Text>().text.Substring(1, emergencyHealth_2[0].transform.GetChild(4).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				health_little.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("Health_little");
				health_little.SetActive(true);
			}
			else if (emergencyHealth_2[1].activeSelf && !emergencyHealth_2[1].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("Health_big", PlayerPrefs.GetInt("Health_big") + int.Parse(emergencyHealth_2[1].transform.GetChild(4).GetComponent<Text>().text.Substring(1, emergencyHealth_2[1].transform.GetChild(4).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				health_big.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("Health_big");
				health_big.SetActive(true);
			}
			if (emergencyWeapon_2[0].activeSelf)
			{
				transform.GetChild(1).GetComponent<Shooting>().allAmmo += int.Parse(emergencyWeapon_2[0].transform.GetChild(5).GetComponent<Text>().text.Substring(1, emergencyWeapon_2[0].transform.GetChild(5).GetComponent<Text>().text.Length - 1));
			}
			else
			{
				transform.GetChild(2).GetComponent<Shooting>().allAmmo += int.Parse(emergencyWeapon_2[1].transform.GetChild(5).GetComponent<Text>().text.Substring(1, emergencyWeapon_2[1].transform.GetChild(5).GetComponent<Text>().text.Length - 1));
			}
		}
		else
		{
			if (emergencyGrenade[0].activeSelf && !emergencyGrenade[0].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("GrenadeFire", PlayerPrefs.GetInt("GrenadeFire") + int.Parse(emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text.Substring(1, emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				grenadeFire.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("GrenadeFire");
				grenadeFire.SetActive(true);
			}
			else if (emergencyGrenade[1].activeSelf && !emergencyGrenade[1].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("GrenadeFlash", PlayerPrefs.GetInt("GrenadeFlash") + int.Parse(emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text.Substring(1, emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				grenadeFlash.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("GrenadeFlash");
				grenadeFlash.SetActive(true);
			}
			else if (emergencyGrenade[2].activeSelf && !emergencyGrenade[2].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("Mine", PlayerPrefs.GetInt("Mine") + int.Parse(emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text.Substring(1, emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				mine.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("Mine");
				mine.SetActive(true);
			}
			if (emergencyHealth[0].activeSelf && !emergencyHealth[0].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("Health_little", PlayerPrefs.GetInt("Health_little") + int.Parse(emergencyHealth[0].transform.GetChild(4).GetComponent<Text>().text.Substring(1, emergencyHealth[0].transform.GetChild(4).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				health_little.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("Health_little");
				health_little.SetActive(true);
			}
			else if (emergencyHealth[1].activeSelf && !emergencyHealth[1].transform.GetChild(3).gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("Health_big", PlayerPrefs.GetInt("Health_big") + int.Parse(emergencyHealth[1].transform.GetChild(4).GetComponent<Text>().text.Substring(1, emergencyHealth[1].transform.GetChild(4).GetComponent<Text>().text.Length - 1)));
				PlayerPrefs.Save();
				health_big.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("Health_big");
				health_big.SetActive(true);
			}
		}
		InstMusic(changeWeapon_sound);
		// EmergencyMoney is whatever ChangePrice last saved, so the charge matches the grant only
		// if ChangePrice ran after the last offer change. Example: Money 500 and EmergencyMoney
		// 120 leave 380.
		PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - PlayerPrefs.GetInt("EmergencyMoney"));
		PlayerPrefs.Save();
		// The balance label is refreshed from the saved value, and minusMoney shows the charge in
		// red, for example "-120".
		money.transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Money").ToString();
		minusMoney.GetComponentInChildren<Text>().color = Color.red;
		minusMoney.GetComponentInChildren<Text>().text = "-" + PlayerPrefs.GetInt("EmergencyMoney");
		CloseiTween(backgroundShowEmergency.gameObject);
	}


	/// <summary>
	/// Steps the health selection forward: it finds the first shown offer i, hides it, shows i + 1
	/// and reprices. The break stops the loop from reaching the offer it just showed and advancing
	/// again.
	/// </summary>
	public void EmergencyMoreHealth()
	{
		for (int i = 0; i < emergencyHealth.Count; i++)
		{
			if (emergencyHealth[i].gameObject.activeSelf)
			{
				emergencyHealth[i].gameObject.SetActive(false);
				emergencyHealth[i + 1].gameObject.SetActive(true);
				// The second-to-last child of offer i + 1 is shown once Health_big reaches 10. A
				// value of 9 hides it and leaves the offer priced, while 10 shows it. ChangePrice
				// and the grant test child 3, which is this same child when the offer has five
				// children.
				if (PlayerPrefs.GetInt("Health_big") < 10)
					emergencyHealth[i + 1].transform.GetChild(emergencyHealth[i + 1].transform.childCount - 2).gameObject.SetActive(false);
				else
					emergencyHealth[i + 1].transform.GetChild(emergencyHealth[i + 1].transform.childCount - 2).gameObject.SetActive(true);
				int currentPrice = emergencyHealth[i].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.activeSelf ? 0 : int.Parse(emergencyHealth[i].transform.GetChild(0).GetComponent<Text>().text);
				int nextPrice = emergencyHealth[i + 1].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.activeSelf ? 0 : int.Parse(emergencyHealth[i + 1].transform.GetChild(0).GetComponent<Text>().text);
				// Repricing after the swap keeps EmergencyMoney and the paid button in step with
				// the newly shown offer.
				ChangePrice();
				break;
			}
		}
	}

	/// <summary>
	/// Mirror of EmergencyMoreHealth: it moves the selection from the first shown offer i back to i
	/// - 1 and reprices.
	/// </summary>
	public void EmergencyLessHealth()
	{
		for (int i = 0; i < emergencyHealth.Count; i++)
		{
			if (emergencyHealth[i].gameObject.activeSelf)
			{
				emergencyHealth[i].gameObject.SetActive(false);
				emergencyHealth[i - 1].gameObject.SetActive(true);
				// The marker of the newly shown offer follows Health_little. A count of 14 hides
				// it, and 15 or more shows it.
				if (PlayerPrefs.GetInt("Health_little") < 15)
					emergencyHealth[i - 1].transform.GetChild(emergencyHealth[i - 1].transform.childCount - 2).gameObject.SetActive(false);
				else
					emergencyHealth[i - 1].transform.GetChild(emergencyHealth[i - 1].transform.childCount - 2).gameObject.SetActive(true);
				int currentPrice = emergencyHealth[i].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.activeSelf ? 0 : int.Parse(emergencyHealth[i].transform.GetChild(0).GetComponent<Text>().text);
				int nextPrice = emergencyHealth[i - 1].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.activeSelf ? 0 : int.Parse(emergencyHealth[i - 1].transform.GetChild(0).GetComponent<Text>().text);
				ChangePrice();
				break;
			}
		}
	}

	/// <summary>
	/// Swaps the shown entry of emergencyWeapon from i to i + 1 and sets no marker. ChangePrice
	/// reads the ammo price from emergencyWeapon_2, not from this list.
	/// </summary>
	public void EmergencyMoreWeapon()
	{
		for (int i = 0; i < emergencyWeapon.Count; i++)
		{
			if (emergencyWeapon[i].gameObject.activeSelf)
			{
				emergencyWeapon[i].gameObject.SetActive(false);
				emergencyWeapon[i + 1].gameObject.SetActive(true);
				// Repricing still runs, so the paid button's state is refreshed after every weapon
				// step.
				ChangePrice();
				break;
			}
		}
	}

	/// <summary>
	/// Backward counterpart of EmergencyMoreWeapon: shows entry i - 1 instead of i, then reprices.
	/// </summary>
	public void EmergencyLessWeapon()
	{
		for (int i = 0; i < emergencyWeapon.Count; i++)
		{
			if (emergencyWeapon[i].gameObject.activeSelf)
			{
				emergencyWeapon[i].gameObject.SetActive(false);
				emergencyWeapon[i - 1].gameObject.SetActive(true);
				ChangePrice();
				break;
			}
		}
	}

	/// <summary>
	/// Grenade order is fire, flash, mine, matching the keys FreeEmergency writes. Each step sets
	/// the child 3 marker of the newly shown offer from that item's saved count.
	/// </summary>
	public void EmergencyMoreGrenade()
	{
		for (int i = 0; i < emergencyGrenade.Count; i++)
		{
			if (emergencyGrenade[i].gameObject.activeSelf)
			{
				emergencyGrenade[i].gameObject.SetActive(false);
				emergencyGrenade[i + 1].gameObject.SetActive(true);
				// Moving forward from fire reaches flash, so GrenadeFlash decides. A count of 4
				// keeps the offer priced, and 5 or more shows its marker.
				if (i == 0)
				{
					if (PlayerPrefs.GetInt("GrenadeFlash") < 5)
						emergencyGrenade[i + 1].transform.GetChild(3).gameObject.SetActive(false);
					else
						emergencyGrenade[i + 1].transform.GetChild(3).gameObject.SetActive(true);
				}
				// Moving forward from flash reaches mine, so the Mine count sets the marker with
				// the same limit of 5.
				if (i == 1)
				{
					if (PlayerPrefs.GetInt("Mine") < 5)
						emergencyGrenade[i + 1].transform.GetChild(3).gameObject.SetActive(false);
					else
						emergencyGrenade[i + 1].transform.GetChild(3).gameObject.SetActive(true);
				}
				int currentPrice = emergencyGrenade[i].transform.GetChild(3).gameObject.activeSelf ? 0 : int.Parse(emergencyGrenade[i].transform.GetChild(0).GetComponent<Text>().text);
				int nextPrice = emergencyGrenade[i + 1].transform.GetChild(3).gameObject.activeSelf ? 0 : int.Parse(emergencyGrenade[i + 1].transform.GetChild(0).GetComponent<Text>().text);
				ChangePrice();
				break;
			}
		}
	}

	/// <summary>
	/// Moving back from mine (2) lands on flash, and moving back from flash (1) lands on fire. Each
	/// marker again shows at a saved count of 5 or more.
	/// </summary>
	public void EmergencyLessGrenade()
	{
		for (int i = 0; i < emergencyGrenade.Count; i++)
		{
			if (emergencyGrenade[i].gameObject.activeSelf)
			{
				emergencyGrenade[i].gameObject.SetActive(false);
				emergencyGrenade[i - 1].gameObject.SetActive(true);
				// Leaving mine shows flash, so GrenadeFlash sets its marker.
				if (i == 2)
				{
					if (PlayerPrefs.GetInt("GrenadeFlash") < 5)
						emergencyGrenade[i - 1].transform.GetChild(3).gameObject.SetActive(false);
					else
						emergencyGrenade[i - 1].transform.GetChild(3).gameObject.SetActive(true);
				}
				// Leaving flash shows fire, so GrenadeFire decides. For example, 4 hides the
				// marker and leaves fire priced at its child 0 number.
				if (i == 1)
				{
					if (PlayerPrefs.GetInt("GrenadeFire") < 5)
						emergencyGrenade[i - 1].transform.GetChild(3).gameObject.SetActive(false);
					else
						emergencyGrenade[i - 1].transform.GetChild(3).gameObject.SetActive(true);
				}
				int currentPrice = emergencyGrenade[i].transform.GetChild(3).gameObject.activeSelf ? 0 : int.Parse(emergencyGrenade[i].transform.GetChild(0).GetComponent<Text>().text);
				int nextPrice = emergencyGrenade[i - 1].transform.GetChild(3).gameObject.activeSelf ? 0 : int.Parse(emergencyGrenade[i - 1].transform.GetChild(0).GetComponent<Text>().text);
				ChangePrice();
				break;
			}
		}
	}

	/// <summary>
	/// Prices the bundle BuyEmergency grants: the _2 offers and the ammo offer shown (its child 3)
	/// while panel child 0 shows, the plain ones otherwise. Each health and grenade offer costs the
	/// number on its child 0, and nothing once its cap marker (child 3) shows. The sum is saved as
	/// EmergencyMoney, which BuyEmergency charges, and shown on the popup's last child, the paid
	/// button, which can be pressed only while Money covers it and is dimmed otherwise.
	/// </summary>
	void ChangePrice()
	{
		int price = 0;
		Transform panel = backgroundShowEmergency.transform.GetChild(0).GetChild(0);
		// Example: a shown health offer labelled 40 and a shown grenade offer labelled 25, both
		// without markers, give 65. If the grenade marker shows, the total is 40.
		foreach (var offers in panel.GetChild(0).gameObject.activeSelf ? new[] { emergencyHealth_2, emergencyGrenade_2 } : new[] { emergencyHealth, emergencyGrenade })
		{
			foreach (GameObject offer in offers)
			{
				if (offer.activeSelf && !offer.transform.GetChild(3).gameObject.activeSelf)
				{
					price += int.Parse(offer.transform.GetChild(0).GetComponent<Text>().text);
				}
			}
		}
		if (panel.GetChild(0).gameObject.activeSelf)
		{
			// The index picks offer 0 when it shows and offer 1 otherwise, so an ammo price is
			// always added in _2 mode. A child 3 label of 30 turns 65 into 95.
			price += int.Parse(emergencyWeapon_2[emergencyWeapon_2[0].activeSelf ? 0 : 1].transform.GetChild(3).GetComponent<Text>().text);
		}
		// Saved before the button is updated, so BuyEmergency charges exactly the number shown.
		PlayerPrefs.SetInt("EmergencyMoney", price);
		PlayerPrefs.Save();
		// The last panel child is the paid group. The first Text found under it takes the price,
		// and its child 1 holds the button and the image that gets dimmed.
		Transform paid = panel.GetChild(panel.childCount - 1);
		paid.GetComponentInChildren<Text>().text = price.ToString();
		Color valueColor = paid.GetChild(1).GetChild(0).GetComponent<Image>().color;
		// Only the alpha changes, so the image keeps its own colour. With Money 80 and a price of
		// 95, the button is disabled and the alpha becomes 0.5. At Money 95 it is enabled at full
		// alpha, because the comparison is >=.
		paid.GetChild(1).GetComponent<Button>().interactable = PlayerPrefs.GetInt("Money") >= price;
		paid.GetChild(1).GetChild(0).GetComponent<Image>().color = new Color(valueColor.r, valueColor.g, valueColor.b, PlayerPrefs.GetInt("Money") >= price ? 1 : 0.5f);
	}
}
