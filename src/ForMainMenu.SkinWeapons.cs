/*
 * Shows the weapon saved under the "firstWeapon" preference on every menu hero model and sets the
 * matching animator pose. SetWeaponsOnSkinsHero first clears all weapon children and resets the
 * animator values. It then enables one child at a fixed index, chosen by comparing the saved
 * string. Finally it turns off the last child of the heroes_2 entry picked by the "Person"
 * preference.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AppodealAds.Unity.Common;

public partial class ForMainMenu : MonoBehaviour, IRewardedVideoAdListener
{
    void SetWeaponsOnSkinsHero()
    {
        // Hides every weapon child before one is re-enabled below, so only the chosen weapon stays
        // visible. Without this, a weapon shown by an earlier call would remain active beside the
        // new one.
        for (int i = 0; i < weaponsHero_1.Count; i++)
        {
            for (int y = 0; y < weaponsHero_1[i].transform.childCount; y++)
            {
                weaponsHero_1[i].transform.GetChild(y).gameObject.SetActive(false);
            }
        }

        // The loop runs to the count of heroes_1 but also indexes heroes_2, so heroes_2 must have
        // at least as many entries. The value 0 is kept for every weapon whose branch sets no
        // other number.
        for (int i = 0; i < heroes_1.Count; i++)
        {
            heroes_1[i].GetComponent<Animator>().SetInteger("Weapon_number", 0);
            heroes_2[i].GetComponent<Animator>().SetInteger("Weapon_number", 0);
        }

        // Each branch maps a saved name to a child index, so "Uzi" enables child 5 of every
        // holder. A holder with fewer children than the chosen index throws, and the Gold_Ak-47_1
        // branch needs twelve children.
        if (PlayerPrefs.GetString("firstWeapon") == "Double")
        {
            for (int i = 0; i < weaponsHero_1.Count; i++)
            {
                weaponsHero_1[i].transform.GetChild(3).gameObject.SetActive(true);
            }
        }
        else if (PlayerPrefs.GetString("firstWeapon") == "Uzi")
        {
            for (int i = 0; i < weaponsHero_1.Count; i++)
            {
                weaponsHero_1[i].transform.GetChild(5).gameObject.SetActive(true);
            }
        }
        else if (PlayerPrefs.GetString("firstWeapon") == "Desert")
        {
            for (int i = 0; i < weaponsHero_1.Count; i++)
            {
                weaponsHero_1[i].transform.GetChild(2).gameObject.SetActive(true);
            }
        }
        else if (PlayerPrefs.GetString("firstWeapon") == "Gold_Ak-47_1")
        {
            for (int i = 0; i < weaponsHero_1.Count; i++)
            {
                weaponsHero_1[i].transform.GetChild(11).gameObject.SetActive(true);
            }
        }
        else if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_5_2_bazooka_revers")
        {
            // Only the bazooka, machine gun and shotgun branches also change the animator value.
            // Each uses its own child index as the value: 10, 9 and 4.
            for (int i = 0; i < weaponsHero_1.Count; i++)
            {
                weaponsHero_1[i].transform.GetChild(10).gameObject.SetActive(true);
            }

            for (int i = 0; i < heroes_1.Count; i++)
            {
                heroes_1[i].GetComponent<Animator>().SetInteger("Weapon_number", 10);
                heroes_2[i].GetComponent<Animator>().SetInteger("Weapon_number", 10);
            }
        }
        else if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_4_1_machingun")
        {
            for (int i = 0; i < weaponsHero_1.Count; i++)
            {
                weaponsHero_1[i].transform.GetChild(9).gameObject.SetActive(true);
            }

            for (int i = 0; i < heroes_1.Count; i++)
            {
                heroes_1[i].GetComponent<Animator>().SetInteger("Weapon_number", 9);
                heroes_2[i].GetComponent<Animator>().SetInteger("Weapon_number", 9);
            }
        }
        else if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_2_3_ak47")
        {
            for (int i = 0; i < weaponsHero_1.Count; i++)
            {
                weaponsHero_1[i].transform.GetChild(8).gameObject.SetActive(true);
            }
        }
        else if (PlayerPrefs.GetString("firstWeapon") == "M16")
        {
            for (int i = 0; i < weaponsHero_1.Count; i++)
            {
                weaponsHero_1[i].transform.GetChild(7).gameObject.SetActive(true);
            }
        }
        else if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_2_2_tompson_revers")
        {
            for (int i = 0; i < weaponsHero_1.Count; i++)
            {
                weaponsHero_1[i].transform.GetChild(6).gameObject.SetActive(true);
            }
        }
        else if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_3_1_shotgun")
        {
            for (int i = 0; i < weaponsHero_1.Count; i++)
            {
                weaponsHero_1[i].transform.GetChild(4).gameObject.SetActive(true);
            }
            for (int i = 0; i < heroes_1.Count; i++)
            {
                heroes_1[i].GetComponent<Animator>().SetInteger("Weapon_number", 4);
                heroes_2[i].GetComponent<Animator>().SetInteger("Weapon_number", 4);
            }
        }
        else if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_1_2_revolver")
        {
            for (int i = 0; i < weaponsHero_1.Count; i++)
            {
                weaponsHero_1[i].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        else
        {
            // A name that matches no branch, including a preference that was never saved, falls
            // back to child 0.
            for (int i = 0; i < weaponsHero_1.Count; i++)
            {
                weaponsHero_1[i].transform.GetChild(0).gameObject.SetActive(true);
            }
        }

        // PlayerPrefs.GetInt returns 0 for a missing "Person" key, so the first heroes_2 entry is
        // used then. The value must be a valid index into heroes_2.
        heroes_2[PlayerPrefs.GetInt("Person")].transform.GetChild(heroes_2[PlayerPrefs.GetInt("Person")].transform.childCount - 1).gameObject.SetActive(false);
    }
}
