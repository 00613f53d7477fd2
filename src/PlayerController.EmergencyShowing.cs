/*
 * Fills in and opens an emergency-purchase panel for the player, taking item sprites and prices
 * from the player's weapon children and stock figures from PlayerPrefs. ShowingEmergency runs in
 * one pass: it first copies weapon data into the emergencyWeapon_2 entries, then writes "xN"
 * quantity labels chosen by the current scene, then opens the panel and enables or greys out its
 * buttons depending on whether a rewarded video is loaded. It then resets every entry list so that
 * only its first element is visible, shows the sold-out markers, saves PlayerPrefs and calls
 * ChangePrice. Each label is found by a fixed child index, so the panel's hierarchy layout is part
 * of the contract with this code.
 */
using UnityEngine;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public partial class PlayerController : MonoBehaviour, IRewardedVideoAdListener
{
    /// <summary>
    /// Rebuilds the panel's contents from current state on every call, so it can be called each
    /// time the panel opens. It needs weapons, scene, the six emergency entry lists and
    /// backgroundShowEmergency to be set up already. Health and grenade quantities are computed
    /// from PlayerPrefs. Weapon quantities are computed from the text this method has just written
    /// into each weapon entry, so the weapon block at the top must run before the scene block below
    /// it.
    /// </summary>
    public void ShowingEmergency()
    {
        // Three weapons means both weapon entries get filled: entry 0 from the player's child 1
        // and entry 1 from child 2. Child 0 of the player is never read here. With one weapon,
        // neither branch runs and the weapon entries keep whatever they showed before.
        if (weapons.Count == 3)
        {
            // Layout of a weapon entry as used here: child 0 is the weapon image, child 1 the ammo
            // image, child 2 an element hidden in the two-weapon case, child 3 the SellingAmmo
            // price text, child 4 the countBuyingAmmo text, and the last child the "xN" quantity
            // label.
            emergencyWeapon_2[0].transform.GetChild(0).GetComponent<Image>().sprite = transform.GetChild(1).GetComponent<Shooting>().weaponSprite;
            emergencyWeapon_2[1].transform.GetChild(0).GetComponent<Image>().sprite = transform.GetChild(2).GetComponent<Shooting>().weaponSprite;
            emergencyWeapon_2[0].transform.GetChild(1).GetComponent<Image>().sprite = transform.GetChild(1).GetComponent<Shooting>().ammo;
            emergencyWeapon_2[1].transform.GetChild(1).GetComponent<Image>().sprite = transform.GetChild(2).GetComponent<Shooting>().ammo;
            // Writes the Shooting component's SellingAmmo value as text. The player child must
            // carry a Shooting component, or GetComponent returns null and this line throws.
            emergencyWeapon_2[0].transform.GetChild(3).GetComponent<Text>().text = transform.GetChild(1).GetComponent<Shooting>().SellingAmmo.ToString();
            emergencyWeapon_2[1].transform.GetChild(3).GetComponent<Text>().text = transform.GetChild(2).GetComponent<Shooting>().SellingAmmo.ToString();
            // This countBuyingAmmo text is more than a display value: the scene block below reads
            // it back with int.Parse to derive the quantity label. Any change to how it is
            // formatted must stay parseable as an integer.
            emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text = transform.GetChild(1).GetComponent<Shooting>().countBuyingAmmo.ToString();
            emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text = transform.GetChild(2).GetComponent<Shooting>().countBuyingAmmo.ToString();
        }
        else if (weapons.Count == 2)
        {
            // With two weapons only entry 0 is filled, from the player's child 1, and its child 2
            // is hidden. Entry 1 is not written here, yet the scene block below still parses entry
            // 1's child 4 text. That text must therefore already hold an integer from earlier
            // setup or an earlier call.
            emergencyWeapon_2[0].transform.GetChild(2).gameObject.SetActive(false);
            emergencyWeapon_2[0].transform.GetChild(0).GetComponent<Image>().sprite = transform.GetChild(1).GetComponent<Shooting>().weaponSprite;
            emergencyWeapon_2[0].transform.GetChild(1).GetComponent<Image>().sprite = transform.GetChild(1).GetComponent<Shooting>().ammo;
            emergencyWeapon_2[0].transform.GetChild(3).GetComponent<Text>().text = transform.GetChild(1).GetComponent<Shooting>().SellingAmmo.ToString();
            emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text = transform.GetChild(1).GetComponent<Shooting>().countBuyingAmmo.ToString();
        }
        // Only scenes 3 to 7 write quantity labels. For any other scene value the labels keep
        // their previous text, and control goes straight on to opening the panel. Each scene uses
        // its own ceilings for how many of each item the label offers.
        if (scene == 3)
        {
            // A missing "CountShops" key reads as 0, so neither branch runs. A value of 1 hides
            // child 2 of the first health entry and the first grenade entry in both list pairs. A
            // value of 2 hides child 2 of the second grenade entry only.
            if(PlayerPrefs.GetInt("CountShops") == 1)
            {
                emergencyHealth_2[0].transform.GetChild(2).gameObject.SetActive(false);
                emergencyHealth[0].transform.GetChild(2).gameObject.SetActive(false);
                emergencyGrenade_2[0].transform.GetChild(2).gameObject.SetActive(false);
                emergencyGrenade[0].transform.GetChild(2).gameObject.SetActive(false);
            }
            else if(PlayerPrefs.GetInt("CountShops") == 2)
            {
                emergencyGrenade_2[1].transform.GetChild(2).gameObject.SetActive(false);
                emergencyGrenade[1].transform.GetChild(2).gameObject.SetActive(false);
            }
            // Each item label follows the same clamp pattern: show the smaller of a per-scene
            // ceiling and (limit minus stored count), but never below 0. Here the ceiling is 1
            // against 15 minus "Health_little". For example, stored 3 gives 12 > 1, so the label
            // is "x1". Stored 14 gives 1, which fails "> 1" but passes "> 0", so it is "x1".
            // Stored 15 or more gives "x0".
            if (15 - PlayerPrefs.GetInt("Health_little") > 1)
            {
                // The last child of each health entry holds the quantity label. The same text goes
                // to both the emergencyHealth_2 and emergencyHealth copies of the entry so the two
                // sets stay in step.
                emergencyHealth_2[0].transform.GetChild(emergencyHealth_2[0].transform.childCount - 1).GetComponent<Text>().text = "x1";
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 1).GetComponent<Text>().text = "x1";
            }
            else if (15 - PlayerPrefs.GetInt("Health_little") > 0)
            {
                // In this branch the difference is exactly 1, because "> 1" has already failed.
                // The string concatenation therefore produces "x1", the same as the branch above.
                emergencyHealth_2[0].transform.GetChild(emergencyHealth_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (15 - PlayerPrefs.GetInt("Health_little")).ToString();
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (15 - PlayerPrefs.GetInt("Health_little")).ToString();
            }
            else
            {
                // Reached when the stored count is at or above 15, which also covers any larger
                // stored value. A negative difference is never printed.
                emergencyHealth_2[0].transform.GetChild(emergencyHealth_2[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // Big health uses 10 as the base and a ceiling of 1 in scene 3. Stored 0, the
            // PlayerPrefs default for a missing key, gives 10 > 1 and so "x1". Stored 10 gives
            // "x0".
            if (10 - PlayerPrefs.GetInt("Health_big") > 1)
            {
                emergencyHealth_2[1].transform.GetChild(emergencyHealth_2[1].transform.childCount - 1).GetComponent<Text>().text = "x1";
                emergencyHealth[1].transform.GetChild(emergencyHealth[1].transform.childCount - 1).GetComponent<Text>().text = "x1";
            }
            else if (10 - PlayerPrefs.GetInt("Health_big") > 0)
            {
                emergencyHealth_2[1].transform.GetChild(emergencyHealth_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (10 - PlayerPrefs.GetInt("Health_big")).ToString();
                emergencyHealth[1].transform.GetChild(emergencyHealth[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (10 - PlayerPrefs.GetInt("Health_big")).ToString();
            }
            else
            {
                emergencyHealth_2[1].transform.GetChild(emergencyHealth_2[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyHealth[1].transform.GetChild(emergencyHealth[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // The weapon quantity is derived from the countBuyingAmmo text written above, not from
            // PlayerPrefs. In scene 3 a value of 1 shows "x5" (5 × 1), a value of 200 shows "x200"
            // unchanged, and any other value n shows "x" followed by 2n, so 30 becomes "x60".
            // int.Parse needs the text to be a plain integer.
            if (int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text) == 1)
            {
                emergencyWeapon_2[0].transform.GetChild(emergencyWeapon_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 * int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            else if (int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text) == 200)
            {
                // Multiplies by 1 in effect. The parse and ToString round-trip gives "x200".
                emergencyWeapon_2[0].transform.GetChild(emergencyWeapon_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text).ToString();
            }
            else
            {
                // The general case doubles the count. For example, 15 becomes "x30" and 0 becomes
                // "x0".
                emergencyWeapon_2[0].transform.GetChild(emergencyWeapon_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (2 * int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            // The second weapon entry goes through the same rule, reading its own child 4 text. It
            // is evaluated even when fewer than three weapons were copied in above.
            if (int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text) == 1)
            {
                emergencyWeapon_2[1].transform.GetChild(emergencyWeapon_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 * int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            else if (int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text) == 200)
            {
                emergencyWeapon_2[1].transform.GetChild(emergencyWeapon_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text).ToString();
            }
            else
            {
                emergencyWeapon_2[1].transform.GetChild(emergencyWeapon_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (2 * int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            // Fire grenades allow up to 2 in scene 3, taken from 5 minus "GrenadeFire". Stored 1
            // gives 4 > 2, so the label is "x2". Stored 4 gives 1, so it is "x1". Stored 5 gives
            // "x0".
            if (5 - PlayerPrefs.GetInt("GrenadeFire") > 2)
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text = "x2";
                emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text = "x2";
            }
            else if (5 - PlayerPrefs.GetInt("GrenadeFire") > 0)
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFire")).ToString();
                emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFire")).ToString();
            }
            else
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // Mines use entry index 2 of the grenade lists, and flash grenades below use index 1,
            // while fire grenades use index 0. The ceiling for mines here is 1.
            if (5 - PlayerPrefs.GetInt("Mine") > 1)
            {
                emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text = "x1";
                emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text = "x1";
            }
            else if (5 - PlayerPrefs.GetInt("Mine") > 0)
            {
                emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("Mine")).ToString();
                emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("Mine")).ToString();
            }
            else
            {
                emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // The flash grenade ceiling in scene 3 is 1, computed from 5 minus "GrenadeFlash", and
            // written into the second grenade entry.
            if (5 - PlayerPrefs.GetInt("GrenadeFlash") > 1)
            {
                emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text = "x1";
                emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text = "x1";
            }
            else if (5 - PlayerPrefs.GetInt("GrenadeFlash") > 0)
            {
                emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFlash")).ToString();
                emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFlash")).ToString();
            }
            else
            {
                emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
        }
        else if (scene == 4)
        {
            // Unlike scene 3, scene 4 hides child 2 of the second grenade entry in both lists
            // regardless of "CountShops".
            emergencyGrenade_2[1].transform.GetChild(2).gameObject.SetActive(false);
            emergencyGrenade[1].transform.GetChild(2).gameObject.SetActive(false);
            // Small health allows up to 3 in scene 4. Stored 10 gives 5 > 3, so the label is "x3".
            // Stored 13 gives 2, so it is "x2". Stored 15 gives "x0".
            if (15 - PlayerPrefs.GetInt("Health_little") > 3)
            {
                emergencyHealth_2[0].transform.GetChild(emergencyHealth_2[0].transform.childCount - 1).GetComponent<Text>().text = "x3";
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 1).GetComponent<Text>().text = "x3";
            }
            else if (15 - PlayerPrefs.GetInt("Health_little") > 0)
            {
                emergencyHealth_2[0].transform.GetChild(emergencyHealth_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (15 - PlayerPrefs.GetInt("Health_little")).ToString();
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (15 - PlayerPrefs.GetInt("Health_little")).ToString();
            }
            else
            {
                emergencyHealth_2[0].transform.GetChild(emergencyHealth_2[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // Big health keeps a ceiling of 1 in scene 4, the same as in scene 3.
            if (10 - PlayerPrefs.GetInt("Health_big") > 1)
            {
                emergencyHealth_2[1].transform.GetChild(emergencyHealth_2[1].transform.childCount - 1).GetComponent<Text>().text = "x1";
                emergencyHealth[1].transform.GetChild(emergencyHealth[1].transform.childCount - 1).GetComponent<Text>().text = "x1";
            }
            else if (10 - PlayerPrefs.GetInt("Health_big") > 0)
            {
                emergencyHealth_2[1].transform.GetChild(emergencyHealth_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (10 - PlayerPrefs.GetInt("Health_big")).ToString();
                emergencyHealth[1].transform.GetChild(emergencyHealth[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (10 - PlayerPrefs.GetInt("Health_big")).ToString();
            }
            else
            {
                emergencyHealth_2[1].transform.GetChild(emergencyHealth_2[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyHealth[1].transform.GetChild(emergencyHealth[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // Scene 4 uses the same weapon rule as scene 3: 1 becomes ×5, 200 stays as it is, and
            // any other value is doubled.
            if (int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text) == 1)
            {
                emergencyWeapon_2[0].transform.GetChild(emergencyWeapon_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 * int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            else if (int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text) == 200)
            {
                emergencyWeapon_2[0].transform.GetChild(emergencyWeapon_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text).ToString();
            }
            else
            {
                emergencyWeapon_2[0].transform.GetChild(emergencyWeapon_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (2 * int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            if (int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text) == 1)
            {
                emergencyWeapon_2[1].transform.GetChild(emergencyWeapon_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 * int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            else if (int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text) == 200)
            {
                emergencyWeapon_2[1].transform.GetChild(emergencyWeapon_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text).ToString();
            }
            else
            {
                emergencyWeapon_2[1].transform.GetChild(emergencyWeapon_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (2 * int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            // From here to the end of the scene 4 branch, the grenade ceilings (fire 2, mine 1,
            // flash 1) match scene 3.
            if (5 - PlayerPrefs.GetInt("GrenadeFire") > 2)
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text = "x2";
                emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text = "x2";
            }
            else if (5 - PlayerPrefs.GetInt("GrenadeFire") > 0)
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFire")).ToString();
                emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFire")).ToString();
            }
            else
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            if (5 - PlayerPrefs.GetInt("Mine") > 1)
            {
                emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text = "x1";
                emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text = "x1";
            }
            else if (5 - PlayerPrefs.GetInt("Mine") > 0)
            {
                emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("Mine")).ToString();
                emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("Mine")).ToString();
            }
            else
            {
                emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            if (5 - PlayerPrefs.GetInt("GrenadeFlash") > 1)
            {
                emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text = "x1";
                emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text = "x1";
            }
            else if (5 - PlayerPrefs.GetInt("GrenadeFlash") > 0)
            {
                emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFlash")).ToString();
                emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFlash")).ToString();
            }
            else
            {
                emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
        }
        else if (scene == 5)
        {
            // Scene 5 leaves the "x" child 2 markers alone and raises several ceilings. Small
            // health is capped at 3, as in scene 4.
            if (15 - PlayerPrefs.GetInt("Health_little") > 3)
            {
                emergencyHealth_2[0].transform.GetChild(emergencyHealth_2[0].transform.childCount - 1).GetComponent<Text>().text = "x3";
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 1).GetComponent<Text>().text = "x3";
            }
            else if (15 - PlayerPrefs.GetInt("Health_little") > 0)
            {
                emergencyHealth_2[0].transform.GetChild(emergencyHealth_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (15 - PlayerPrefs.GetInt("Health_little")).ToString();
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (15 - PlayerPrefs.GetInt("Health_little")).ToString();
            }
            else
            {
                emergencyHealth_2[0].transform.GetChild(emergencyHealth_2[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // Big health is capped at 2 here. Stored 7 gives 3 > 2, so the label is "x2". Stored 9
            // gives 1, so it is "x1".
            if (10 - PlayerPrefs.GetInt("Health_big") > 2)
            {
                emergencyHealth_2[1].transform.GetChild(emergencyHealth_2[1].transform.childCount - 1).GetComponent<Text>().text = "x2";
                emergencyHealth[1].transform.GetChild(emergencyHealth[1].transform.childCount - 1).GetComponent<Text>().text = "x2";
            }
            else if (10 - PlayerPrefs.GetInt("Health_big") > 0)
            {
                emergencyHealth_2[1].transform.GetChild(emergencyHealth_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (10 - PlayerPrefs.GetInt("Health_big")).ToString();
                emergencyHealth[1].transform.GetChild(emergencyHealth[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (10 - PlayerPrefs.GetInt("Health_big")).ToString();
            }
            else
            {
                emergencyHealth_2[1].transform.GetChild(emergencyHealth_2[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyHealth[1].transform.GetChild(emergencyHealth[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // Scene 5 still uses the scene 3 weapon multipliers (×5 for 1, 200 unchanged, ×2
            // otherwise).
            if (int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text) == 1)
            {
                emergencyWeapon_2[0].transform.GetChild(emergencyWeapon_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 * int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            else if (int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text) == 200)
            {
                emergencyWeapon_2[0].transform.GetChild(emergencyWeapon_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text).ToString();
            }
            else
            {
                emergencyWeapon_2[0].transform.GetChild(emergencyWeapon_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (2 * int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            if (int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text) == 1)
            {
                emergencyWeapon_2[1].transform.GetChild(emergencyWeapon_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 * int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            else if (int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text) == 200)
            {
                emergencyWeapon_2[1].transform.GetChild(emergencyWeapon_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text).ToString();
            }
            else
            {
                emergencyWeapon_2[1].transform.GetChild(emergencyWeapon_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (2 * int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            // The fire grenade cap rises to 3. Stored 1 gives 4 > 3, so the label is "x3". Stored
            // 3 gives 2, so it is "x2".
            if (5 - PlayerPrefs.GetInt("GrenadeFire") > 3)
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text = "x3";
                emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text = "x3";
            }
            else if (5 - PlayerPrefs.GetInt("GrenadeFire") > 0)
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFire")).ToString();
                emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFire")).ToString();
            }
            else
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // The mine cap rises to 2 in scene 5. Stored 2 gives 3 > 2, so the label is "x2".
            if (5 - PlayerPrefs.GetInt("Mine") > 2)
            {
                emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text = "x2";
                emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text = "x2";
            }
            else if (5 - PlayerPrefs.GetInt("Mine") > 0)
            {
                emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("Mine")).ToString();
                emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("Mine")).ToString();
            }
            else
            {
                emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // The flash grenade cap is 2 in scene 5, on the second grenade entry.
            if (5 - PlayerPrefs.GetInt("GrenadeFlash") > 2)
            {
                emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text = "x2";
                emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text = "x2";
            }
            else if (5 - PlayerPrefs.GetInt("GrenadeFlash") > 0)
            {
                emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFlash")).ToString();
                emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFlash")).ToString();
            }
            else
            {
                emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
        }
        else if (scene == 6)
        {
            // Scene 6 keeps scene 5's health caps (3 small, 2 big) but changes the weapon
            // multipliers and the mine cap.
            if (15 - PlayerPrefs.GetInt("Health_little") > 3)
            {
                emergencyHealth_2[0].transform.GetChild(emergencyHealth_2[0].transform.childCount - 1).GetComponent<Text>().text = "x3";
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 1).GetComponent<Text>().text = "x3";
            }
            else if (15 - PlayerPrefs.GetInt("Health_little") > 0)
            {
                emergencyHealth_2[0].transform.GetChild(emergencyHealth_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (15 - PlayerPrefs.GetInt("Health_little")).ToString();
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (15 - PlayerPrefs.GetInt("Health_little")).ToString();
            }
            else
            {
                emergencyHealth_2[0].transform.GetChild(emergencyHealth_2[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            if (10 - PlayerPrefs.GetInt("Health_big") > 2)
            {
                emergencyHealth_2[1].transform.GetChild(emergencyHealth_2[1].transform.childCount - 1).GetComponent<Text>().text = "x2";
                emergencyHealth[1].transform.GetChild(emergencyHealth[1].transform.childCount - 1).GetComponent<Text>().text = "x2";
            }
            else if (10 - PlayerPrefs.GetInt("Health_big") > 0)
            {
                emergencyHealth_2[1].transform.GetChild(emergencyHealth_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (10 - PlayerPrefs.GetInt("Health_big")).ToString();
                emergencyHealth[1].transform.GetChild(emergencyHealth[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (10 - PlayerPrefs.GetInt("Health_big")).ToString();
            }
            else
            {
                emergencyHealth_2[1].transform.GetChild(emergencyHealth_2[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyHealth[1].transform.GetChild(emergencyHealth[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // In scene 6 a count of 1 shows "x7". The 200 case doubles to "x400", and any other n
            // becomes 3n, so 20 becomes "x60".
            if (int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text) == 1)
            {
                emergencyWeapon_2[0].transform.GetChild(emergencyWeapon_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (7 * int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            else if (int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text) == 200)
            {
                emergencyWeapon_2[0].transform.GetChild(emergencyWeapon_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (2 * int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            else
            {
                // This is the general ×3 case for the first weapon entry. The second entry below
                // repeats the same three-way rule.
                emergencyWeapon_2[0].transform.GetChild(emergencyWeapon_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (3 * int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            if (int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text) == 1)
            {
                emergencyWeapon_2[1].transform.GetChild(emergencyWeapon_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (7 * int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            else if (int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text) == 200)
            {
                emergencyWeapon_2[1].transform.GetChild(emergencyWeapon_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (2 * int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            else
            {
                emergencyWeapon_2[1].transform.GetChild(emergencyWeapon_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (3 * int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            // The fire grenade cap stays at 3, as in scene 5.
            if (5 - PlayerPrefs.GetInt("GrenadeFire") > 3)
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text = "x3";
                emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text = "x3";
            }
            else if (5 - PlayerPrefs.GetInt("GrenadeFire") > 0)
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFire")).ToString();
                emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFire")).ToString();
            }
            else
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // The mine cap rises to 3 in scene 6. Stored 0 gives 5 > 3, so the label is "x3".
            // Stored 3 gives "x2".
            if (5 - PlayerPrefs.GetInt("Mine") > 3)
            {
                emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text = "x3";
                emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text = "x3";
            }
            else if (5 - PlayerPrefs.GetInt("Mine") > 0)
            {
                emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("Mine")).ToString();
                emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("Mine")).ToString();
            }
            else
            {
                emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // The flash grenade cap stays at 2 in scene 6.
            if (5 - PlayerPrefs.GetInt("GrenadeFlash") > 2)
            {
                emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text = "x2";
                emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text = "x2";
            }
            else if (5 - PlayerPrefs.GetInt("GrenadeFlash") > 0)
            {
                emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFlash")).ToString();
                emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFlash")).ToString();
            }
            else
            {
                emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
        }
        else if (scene == 7)
        {
            // Scene 7 has the highest ceilings: small health up to 4. Stored 0 gives 15 > 4, so
            // the label is "x4". Stored 12 gives "x3".
            if (15 - PlayerPrefs.GetInt("Health_little") > 4)
            {
                emergencyHealth_2[0].transform.GetChild(emergencyHealth_2[0].transform.childCount - 1).GetComponent<Text>().text = "x4";
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 1).GetComponent<Text>().text = "x4";
            }
            else if (15 - PlayerPrefs.GetInt("Health_little") > 0)
            {
                emergencyHealth_2[0].transform.GetChild(emergencyHealth_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (15 - PlayerPrefs.GetInt("Health_little")).ToString();
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (15 - PlayerPrefs.GetInt("Health_little")).ToString();
            }
            else
            {
                emergencyHealth_2[0].transform.GetChild(emergencyHealth_2[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // Big health is capped at 3 in scene 7. Stored 8 gives 2, which is under the cap, so
            // the label is "x2".
            if (10 - PlayerPrefs.GetInt("Health_big") > 3)
            {
                emergencyHealth_2[1].transform.GetChild(emergencyHealth_2[1].transform.childCount - 1).GetComponent<Text>().text = "x3";
                emergencyHealth[1].transform.GetChild(emergencyHealth[1].transform.childCount - 1).GetComponent<Text>().text = "x3";
            }
            else if (10 - PlayerPrefs.GetInt("Health_big") > 0)
            {
                emergencyHealth_2[1].transform.GetChild(emergencyHealth_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (10 - PlayerPrefs.GetInt("Health_big")).ToString();
                emergencyHealth[1].transform.GetChild(emergencyHealth[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (10 - PlayerPrefs.GetInt("Health_big")).ToString();
            }
            else
            {
                emergencyHealth_2[1].transform.GetChild(emergencyHealth_2[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyHealth[1].transform.GetChild(emergencyHealth[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // Scene 7 multipliers: 1 becomes "x10", 200 becomes "x800" (×4), and any other n
            // becomes 5n, so 30 becomes "x150".
            if (int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text) == 1)
            {
                emergencyWeapon_2[0].transform.GetChild(emergencyWeapon_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (10 * int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            else if (int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text) == 200)
            {
                emergencyWeapon_2[0].transform.GetChild(emergencyWeapon_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (4 * int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            else
            {
                emergencyWeapon_2[0].transform.GetChild(emergencyWeapon_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 * int.Parse(emergencyWeapon_2[0].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            if (int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text) == 1)
            {
                emergencyWeapon_2[1].transform.GetChild(emergencyWeapon_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (10 * int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            else if (int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text) == 200)
            {
                emergencyWeapon_2[1].transform.GetChild(emergencyWeapon_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (4 * int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            else
            {
                emergencyWeapon_2[1].transform.GetChild(emergencyWeapon_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 * int.Parse(emergencyWeapon_2[1].transform.GetChild(4).GetComponent<Text>().text)).ToString();
            }
            // The grenades have no per-scene cap in scene 7. The label shows the full remainder of
            // 5 minus the stored count, so stored 0 shows "x5", and it falls to "x0" at 5 or
            // above.
            if (5 - PlayerPrefs.GetInt("GrenadeFire") > 0)
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFire")).ToString();
                emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFire")).ToString();
            }
            else
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyGrenade_2[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyGrenade[0].transform.GetChild(emergencyGrenade[0].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // Mines in scene 7 likewise show the whole remainder, 5 minus "Mine", floored at "x0".
            if (5 - PlayerPrefs.GetInt("Mine") > 0)
            {
                emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("Mine")).ToString();
                emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("Mine")).ToString();
            }
            else
            {
                emergencyGrenade_2[2].transform.GetChild(emergencyGrenade_2[2].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyGrenade[2].transform.GetChild(emergencyGrenade[2].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
            // Flash grenades in scene 7 show 5 minus "GrenadeFlash" uncapped, floored at "x0".
            if (5 - PlayerPrefs.GetInt("GrenadeFlash") > 0)
            {
                emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFlash")).ToString();
                emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text = "x" + (5 - PlayerPrefs.GetInt("GrenadeFlash")).ToString();
            }
            else
            {
                emergencyGrenade_2[1].transform.GetChild(emergencyGrenade_2[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
                emergencyGrenade[1].transform.GetChild(emergencyGrenade[1].transform.childCount - 1).GetComponent<Text>().text = "x0";
            }
        }
        // The panel is opened through SetiTween only after every label has been written, so it
        // appears with final values.
        SetiTween(backgroundShowEmergency.gameObject);
        // Appodeal.isLoaded reports whether a rewarded video is ready to play right now. The
        // buttons are enabled or disabled to match that state each time the panel is shown.
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            // The loop walks the children of backgroundShowEmergency's child 0's child 0 except
            // the last one, because the bound is childCount - 1. Each visited child is expected to
            // have a child 1 with a Button and an Image under that Button's child 0.
            for (int i = 0; i < backgroundShowEmergency.transform.GetChild(0).GetChild(0).transform.childCount - 1; i++)
            {
                Color valueColor = backgroundShowEmergency.transform.GetChild(0).GetChild(0).GetChild(i).GetChild(1).GetChild(0).GetComponent<Image>().color;
                backgroundShowEmergency.transform.GetChild(0).GetChild(0).GetChild(i).GetChild(1).GetComponent<Button>().interactable = true;
                // Only the alpha changes. The RGB values are read from the current colour and
                // written back, so the tint is kept while the image becomes fully opaque.
                backgroundShowEmergency.transform.GetChild(0).GetChild(0).GetChild(i).GetChild(1).GetChild(0).GetComponent<Image>().color = new Color(valueColor.r, valueColor.g, valueColor.b, 1);
            }
        }
        else
        {
            // With no video loaded, the same children are made non-interactive and dimmed to half
            // alpha instead, so repeated calls switch cleanly between the two states.
            for (int i = 0; i < backgroundShowEmergency.transform.GetChild(0).GetChild(0).transform.childCount - 1; i++)
            {
                Color valueColor = backgroundShowEmergency.transform.GetChild(0).GetChild(0).GetChild(i).GetChild(1).GetChild(0).GetComponent<Image>().color;
                backgroundShowEmergency.transform.GetChild(0).GetChild(0).GetChild(i).GetChild(1).GetComponent<Button>().interactable = false;
                backgroundShowEmergency.transform.GetChild(0).GetChild(0).GetChild(i).GetChild(1).GetChild(0).GetComponent<Image>().color = new Color(valueColor.r, valueColor.g, valueColor.b, 0.5f);
            }
        }

        // The two first children of that container are alternatives, and exactly one is active.
        // With a single weapon, child 1 is shown instead of child 0.
        if (weapons.Count == 1)
        {
            backgroundShowEmergency.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
            backgroundShowEmergency.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            backgroundShowEmergency.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
            backgroundShowEmergency.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);
        }
        // Each entry list is reset so that only its element 0 is active and every later element is
        // hidden. The panel therefore opens on the first entry even if another one was showing
        // last time. An empty list is simply skipped.
        for (int i = 0; i < emergencyHealth.Count; i++)
        {
            if (i != 0)
            {
                emergencyHealth[i].SetActive(false);
            }
            else
            {
                emergencyHealth[i].SetActive(true);
            }
        }
        // emergencyWeapon is only toggled here. Its texts and sprites are not written by this
        // method.
        for (int i = 0; i < emergencyWeapon.Count; i++)
        {
            if (i != 0)
            {
                emergencyWeapon[i].SetActive(false);
            }
            else
            {
                emergencyWeapon[i].SetActive(true);
            }
        }
        for (int i = 0; i < emergencyGrenade.Count; i++)
        {
            if (i != 0)
            {
                emergencyGrenade[i].SetActive(false);
            }
            else
            {
                emergencyGrenade[i].SetActive(true);
            }
        }
        // The same reset is applied to the _2 lists, which hold the copies whose labels were
        // filled above.
        for (int i = 0; i < emergencyHealth_2.Count; i++)
        {
            if (i != 0)
            {
                emergencyHealth_2[i].SetActive(false);
            }
            else
            {
                emergencyHealth_2[i].SetActive(true);
            }
        }
        for (int i = 0; i < emergencyWeapon_2.Count; i++)
        {
            if (i != 0)
            {
                emergencyWeapon_2[i].SetActive(false);
            }
            else
            {
                emergencyWeapon_2[i].SetActive(true);
            }
        }
        for (int i = 0; i < emergencyGrenade_2.Count; i++)
        {
            if (i != 0)
            {
                emergencyGrenade_2[i].SetActive(false);
            }
            else
            {
                emergencyGrenade_2[i].SetActive(true);
            }
        }
        // Both branches apply the same rule. The second-to-last child of the first health entry is
        // shown only once "Health_little" has reached 15, which is exactly when its quantity label
        // reads "x0".
        if (weapons.Count > 1)
        {
            if (PlayerPrefs.GetInt("Health_little") < 15)
            {
                // The child index is derived from emergencyHealth[0]'s child count even for the _2
                // copy. Both entries need the same number of children for this to hit the matching
                // element.
                emergencyHealth_2[0].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.SetActive(false);
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.SetActive(false);
            }
            else
            {
                emergencyHealth_2[0].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.SetActive(true);
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.SetActive(true);
            }
            // The fire grenade entries are also indexed by emergencyHealth[0]'s child count, so
            // those entries must share the health entries' child count. The marker is shown once
            // "GrenadeFire" reaches 5, which makes the label "x0".
            if (PlayerPrefs.GetInt("GrenadeFire") < 5)
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.SetActive(false);
                emergencyGrenade[0].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.SetActive(false);
            }
            else
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.SetActive(true);
                emergencyGrenade[0].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.SetActive(true);
            }
        }
        else
        {
            // This is the same rule as the branch above, for one weapon or none. With no markers
            // shown, stored counts below 15 and 5 keep them hidden.
            if (PlayerPrefs.GetInt("Health_little") < 15)
            {
                emergencyHealth_2[0].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.SetActive(false);
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.SetActive(false);
            }
            else
            {
                emergencyHealth_2[0].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.SetActive(true);
                emergencyHealth[0].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.SetActive(true);
            }
            if (PlayerPrefs.GetInt("GrenadeFire") < 5)
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.SetActive(false);
                emergencyGrenade[0].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.SetActive(false);
            }
            else
            {
                emergencyGrenade_2[0].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.SetActive(true);
                emergencyGrenade[0].transform.GetChild(emergencyHealth[0].transform.childCount - 2).gameObject.SetActive(true);
            }
        }
        // Flushes PlayerPrefs to storage after the panel is built. Nothing in this method calls a
        // PlayerPrefs setter, so it only writes changes that were already pending.
        PlayerPrefs.Save();
        // ChangePrice is called last, after every label and visibility change above is in place.
        ChangePrice();
    }
}
