/*
 * Sets up the level's starting state from PlayerPrefs when the scene loads. It first clears
 * per-run boss flags and partial task counters, then spawns up to five saved guards with their
 * health, weapon and skin, and advances scene-specific task counters that call MissionComplete
 * when a counter reaches its cap. Next it records a start time, rebuilds the shop's sale rows from
 * indexed keys, strips physics from tagged props, caches many UI objects by name and hides most of
 * them, and maps saved weapon names to slot numbers before calling SetWeapons. Last it scales hero
 * health, may spawn enemies at random LevelController points, and moves the player to the spawn
 * point. GameObject.Find only returns active objects, so each object is looked up before it is
 * deactivated, and SetWeapons must run before weapons is indexed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using System;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public partial class PlayerController : MonoBehaviour, IRewardedVideoAdListener
{
    void Start()
    {
        // Registers this component as the receiver of Appodeal rewarded-video events, which arrive
        // through the IRewardedVideoAdListener methods this class implements.
        Appodeal.setRewardedVideoCallbacks(this);
        // Any boss flag left at 1 is set back to 0 at each level start; a flag holding any other
        // value is left as it is.
        if (PlayerPrefs.GetInt("Boss1") == 1)
        {
            PlayerPrefs.SetInt("Boss1", 0);
        }
        if (PlayerPrefs.GetInt("Boss2") == 1)
        {
            PlayerPrefs.SetInt("Boss2", 0);
        }
        if (PlayerPrefs.GetInt("Boss3") == 1)
        {
            PlayerPrefs.SetInt("Boss3", 0);
        }
        if (PlayerPrefs.GetInt("Boss4") == 1)
        {
            PlayerPrefs.SetInt("Boss4", 0);
        }
        if (PlayerPrefs.GetInt("Boss5") == 1)
        {
            PlayerPrefs.SetInt("Boss5", 0);
        }
        // Each progress counter is zeroed while its matching marker key (same name plus _1) is 0
        // or missing. Progress therefore survives a restart only after the marker has been set,
        // which the scene 6 guard branches below do for Tasks4_4.
        if (PlayerPrefs.GetInt("Tasks3_3_1") == 0)
        {
            PlayerPrefs.SetInt("Tasks3_3", 0);
        }
        if (PlayerPrefs.GetInt("Tasks4_4_1") == 0)
        {
            PlayerPrefs.SetInt("Tasks4_4", 0);
        }
        if (PlayerPrefs.GetInt("Tasks4_7_1") == 0)
        {
            PlayerPrefs.SetInt("Tasks4_7", 0);
        }
        if (PlayerPrefs.GetInt("Tasks5_8_1") == 0)
        {
            PlayerPrefs.SetInt("Tasks5_8", 0);
        }
        if (PlayerPrefs.GetInt("Tasks5_9_1") == 0)
        {
            PlayerPrefs.SetInt("Tasks5_9", 0);
        }
        if (PlayerPrefs.GetInt("Tasks5_1_1") == 0)
        {
            PlayerPrefs.SetInt("Tasks5_1", 0);
        }
        // These counters are zeroed unless they already hold their target of 1, 2, 3 and 3, so a
        // partly reached count does not carry over: a Tasks2_6 of 1 becomes 0, while 2 stays.
        // Tasks4_4 passes two resets, one on its marker and this one on its value.
        if (PlayerPrefs.GetInt("Tasks1_5") != 1)
        {
            PlayerPrefs.SetInt("Tasks1_5", 0);
        }
        if (PlayerPrefs.GetInt("Tasks2_6") != 2)
        {
            PlayerPrefs.SetInt("Tasks2_6", 0);
        }
        if (PlayerPrefs.GetInt("Tasks3_4") != 3)
        {
            PlayerPrefs.SetInt("Tasks3_4", 0);
        }
        if (PlayerPrefs.GetInt("Tasks4_4") != 3)
        {
            PlayerPrefs.SetInt("Tasks4_4", 0);
        }
        // Writes the resets to disk before the guard code below reads and increments the same
        // counters.
        PlayerPrefs.Save();
        // The unlock keys are offset from the scene number: scene 5 reads unlock3 for the boss
        // tasks panel and wildunlock2 for the wild tasks panel.
        if (PlayerPrefs.GetInt("unlock" + (scene - 2).ToString()) == 1)
        {
            tasks_boss.SetActive(true);
        }
        if (PlayerPrefs.GetInt("wildunlock" + (scene - 3).ToString()) == 1)
        {
            tasks_wild.SetActive(true);
        }
        // Stops the device screen from dimming or sleeping while the level runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Cached for the FPS display toggle at the end of Start.
        canvas = GameObject.Find("Canvas").gameObject;
        // Guard slot 1 spawns only when its purchase key is "yes", its record key is non-empty and
        // its saved hp is not 1. The single & evaluates all three reads, and the result matches
        // &&. A missing hp key reads as 0, which passes the != 1 test.
        if (PlayerPrefs.GetString("Security_1") == "yes" & PlayerPrefs.GetString("BackgroundBuyRecruit_1") != string.Empty &
            PlayerPrefs.GetInt("BackgroundBuyRecruit_1hp") != 1)
        {
            // The guard appears at the ForSecurity_1 marker, facing the same way as the player.
            security1 = Instantiate(security_1, GameObject.Find("ForSecurity_1").transform.position,
                transform.rotation);
            // The saved current and maximum life are restored, and mrPresident links the guard
            // back to this player object.
            security1.GetComponent<BasePersonController>().isNewPerson = false;
            security1.GetComponent<BasePersonController>().life = PlayerPrefs.GetInt("BackgroundBuyRecruit_1hp");
            security1.GetComponent<BasePersonController>().allLife = PlayerPrefs.GetInt("BackgroundBuyRecruit_1Allhp");
            security1.GetComponent<BasePersonController>().mrPresident = this.gameObject;
            // Activates the first weapon whose name equals the saved 1security name, together with
            // the guard's child at the same index g, so the weapons list and the child order must
            // line up. When no name matches, no weapon is turned on.
            for (int g = 0; g < security1.GetComponent<BasePersonController>().weapons.Count; g++)
            {
                if (security1.GetComponent<BasePersonController>().weapons[g].name ==
                    PlayerPrefs.GetString("1security"))
                {
                    security1.GetComponent<BasePersonController>().weapons[g].gameObject.SetActive(true);
                    security1.transform.GetChild(g).gameObject.SetActive(true);
                    break;
                }
            }
            // Finds the skin whose texture name equals the saved 1securityMat. Part 0 takes the
            // material at the same index in skins_1_1, and every other part takes skins_1[i], so
            // both lists must be index-aligned. With no match the prefab materials stay in place.
            for (int i = 0; i < skins_1.Count; i++)
            {
                if (PlayerPrefs.GetString("1securityMat") == skins_1[i].mainTexture.name)
                {
                    security1.GetComponent<BasePersonController>().personParts[0]
                        .GetComponent<SkinnedMeshRenderer>().material = skins_1_1[i];
                    for (int r = 1; r < security1.GetComponent<BasePersonController>().personParts.Count; r++)
                    {
                        security1.GetComponent<BasePersonController>().personParts[r]
                        .GetComponent<SkinnedMeshRenderer>().material = skins_1[i];
                    }
                    break;
                }
            }
            // Attaches a health bar to the new guard.
            SetHealthBar(security1.gameObject);
            // Every spawned guard counts toward the current scene's guard task: Tasks1_5 with cap
            // 1 in scene 3, Tasks2_6 with cap 2 in scene 4, and Tasks3_4 with cap 3 in scene 5.
            // The < cap test stops any count past the cap, and MissionComplete fires only on the
            // increment that reaches it.
            if (scene == 3)
            {
                if (PlayerPrefs.GetInt("Tasks1_5") < 1)
                {
                    // The counter is saved right after each increment, before the cap check reads
                    // it back.
                    PlayerPrefs.SetInt("Tasks1_5", PlayerPrefs.GetInt("Tasks1_5") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks1_5") == 1)
                    {
                        MissionComplete(500, 8);
                    }
                }
            }
            else if (scene == 4)
            {
                // Example: two guards in scene 4 with Tasks2_6 at 0. The first guard raises it to
                // 1, and the second raises it to 2 and calls MissionComplete(1000, 5).
                if (PlayerPrefs.GetInt("Tasks2_6") < 2)
                {
                    PlayerPrefs.SetInt("Tasks2_6", PlayerPrefs.GetInt("Tasks2_6") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks2_6") == 2)
                    {
                        MissionComplete(1000, 5);
                    }
                }
            }
            else if (scene == 5)
            {
                if (PlayerPrefs.GetInt("Tasks3_4") < 3)
                {
                    PlayerPrefs.SetInt("Tasks3_4", PlayerPrefs.GetInt("Tasks3_4") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks3_4") == 3)
                    {
                        MissionComplete(1500, 6);
                    }
                }
            }

            // Spawned guards are collected in securitys; only guards that passed the spawn test
            // are added.
            securitys.Add(security1);
        }
        // Slot 2 uses the same spawn test and setup as slot 1, reading its own numbered keys and
        // its ForSecurity_2 marker.
        if (PlayerPrefs.GetString("Security_2") == "yes" & PlayerPrefs.GetString("BackgroundBuyRecruit_2") != string.Empty &
            PlayerPrefs.GetInt("BackgroundBuyRecruit_2hp") != 1)
        {
            security2 = Instantiate(security_2, GameObject.Find("ForSecurity_2").transform.position,
                transform.rotation);
            security2.GetComponent<BasePersonController>().isNewPerson = false;
            security2.GetComponent<BasePersonController>().life = PlayerPrefs.GetInt("BackgroundBuyRecruit_2hp");
            security2.GetComponent<BasePersonController>().allLife = PlayerPrefs.GetInt("BackgroundBuyRecruit_2Allhp");
            security2.GetComponent<BasePersonController>().mrPresident = this.gameObject;
            for (int g = 0; g < security2.GetComponent<BasePersonController>().weapons.Count; g++)
            {
                if (security2.GetComponent<BasePersonController>().weapons[g].name ==
                    PlayerPrefs.GetString("2security"))
                {
                    security2.GetComponent<BasePersonController>().weapons[g].gameObject.SetActive(true);
                    security2.transform.GetChild(g).gameObject.SetActive(true);
                    break;
                }
            }
            // Unlike slot 1, this skin loop starts at part 0, so every part gets skins_2[i] and
            // there is no paired material list.
            for (int i = 0; i < skins_2.Count; i++)
            {
                if (PlayerPrefs.GetString("2securityMat") == skins_2[i].mainTexture.name)
                {
                    for (int r = 0; r < security2.GetComponent<BasePersonController>().personParts.Count; r++)
                    {
                        security2.GetComponent<BasePersonController>().personParts[r]
                        .GetComponent<SkinnedMeshRenderer>().material = skins_2[i];
                    }
                    break;
                }
            }
            // Health bar and scene task counting follow the same rules as slot 1, and a second
            // guard can push a counter further toward its cap.
            SetHealthBar(security2.gameObject);
            if (scene == 3)
            {
                if (PlayerPrefs.GetInt("Tasks1_5") < 1)
                {
                    PlayerPrefs.SetInt("Tasks1_5", PlayerPrefs.GetInt("Tasks1_5") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks1_5") == 1)
                    {
                        MissionComplete(500, 8);
                    }
                }
            }
            else if (scene == 4)
            {
                if (PlayerPrefs.GetInt("Tasks2_6") < 2)
                {
                    PlayerPrefs.SetInt("Tasks2_6", PlayerPrefs.GetInt("Tasks2_6") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks2_6") == 2)
                    {
                        MissionComplete(1000, 5);
                    }
                }
            }
            else if (scene == 5)
            {
                if (PlayerPrefs.GetInt("Tasks3_4") < 3)
                {
                    PlayerPrefs.SetInt("Tasks3_4", PlayerPrefs.GetInt("Tasks3_4") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks3_4") == 3)
                    {
                        MissionComplete(1500, 6);
                    }
                }
            }
            securitys.Add(security2);
        }
        // Slot 3 repeats the pattern with its own keys and skins_3, and it also counts toward a
        // scene 6 task.
        if (PlayerPrefs.GetString("Security_3") == "yes" & PlayerPrefs.GetString("BackgroundBuyRecruit_3") != string.Empty &
            PlayerPrefs.GetInt("BackgroundBuyRecruit_3hp") != 1)
        {
            security3 = Instantiate(security_3, GameObject.Find("ForSecurity_3").transform.position,
                transform.rotation);
            security3.GetComponent<BasePersonController>().isNewPerson = false;
            security3.GetComponent<BasePersonController>().life = PlayerPrefs.GetInt("BackgroundBuyRecruit_3hp");
            security3.GetComponent<BasePersonController>().allLife = PlayerPrefs.GetInt("BackgroundBuyRecruit_3Allhp");
            security3.GetComponent<BasePersonController>().mrPresident = this.gameObject;
            for (int g = 0; g < security3.GetComponent<BasePersonController>().weapons.Count; g++)
            {
                if (security3.GetComponent<BasePersonController>().weapons[g].name ==
                    PlayerPrefs.GetString("3security"))
                {
                    security3.GetComponent<BasePersonController>().weapons[g].gameObject.SetActive(true);
                    security3.transform.GetChild(g).gameObject.SetActive(true);
                    break;
                }
            }
            for (int i = 0; i < skins_3.Count; i++)
            {
                if (PlayerPrefs.GetString("3securityMat") == skins_3[i].mainTexture.name)
                {
                    for (int r = 0; r < security3.GetComponent<BasePersonController>().personParts.Count; r++)
                    {
                        security3.GetComponent<BasePersonController>().personParts[r]
                        .GetComponent<SkinnedMeshRenderer>().material = skins_3[i];
                    }
                    break;
                }
            }
            SetHealthBar(security3.gameObject);
            if (scene == 3)
            {
                if (PlayerPrefs.GetInt("Tasks1_5") < 1)
                {
                    PlayerPrefs.SetInt("Tasks1_5", PlayerPrefs.GetInt("Tasks1_5") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks1_5") == 1)
                    {
                        MissionComplete(500, 8);
                    }
                }
            }
            else if (scene == 4)
            {
                if (PlayerPrefs.GetInt("Tasks2_6") < 2)
                {
                    PlayerPrefs.SetInt("Tasks2_6", PlayerPrefs.GetInt("Tasks2_6") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks2_6") == 2)
                    {

                        MissionComplete(1000, 5);
                    }
                }
            }
            else if (scene == 5)
            {
                if (PlayerPrefs.GetInt("Tasks3_4") < 3)
                {
                    PlayerPrefs.SetInt("Tasks3_4", PlayerPrefs.GetInt("Tasks3_4") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks3_4") == 3)
                    {
                        MissionComplete(1500, 6);
                    }
                }
            }
            else if (scene == 6)
            {
                // In scene 6 a guard counts toward Tasks4_4 only when its saved weapon name is
                // "Thompson". Reaching 3 also sets the Tasks4_4_1 marker, so the marker reset at
                // the top of Start no longer zeroes Tasks4_4 on later runs.
                if (PlayerPrefs.GetInt("Tasks4_4") < 3 &
                    PlayerPrefs.GetString("3security") == "Thompson")
                {
                    PlayerPrefs.SetInt("Tasks4_4", PlayerPrefs.GetInt("Tasks4_4") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks4_4") == 3)
                    {
                        PlayerPrefs.SetInt("Tasks4_4_1", 1);
                        PlayerPrefs.Save();
                        // Called only once the Tasks4_4_1 marker has been saved.
                        MissionComplete(2000, 5);
                    }
                }
            }
            // Slot 3 joins securitys after its task counting.
            securitys.Add(security3);
        }
        // Slot 4 follows the slot 3 pattern, including the scene 6 check against its own 4security
        // weapon name.
        if (PlayerPrefs.GetString("Security_4") == "yes" & PlayerPrefs.GetString("BackgroundBuyRecruit_4") != string.Empty &
            PlayerPrefs.GetInt("BackgroundBuyRecruit_4hp") != 1)
        {
            security4 = Instantiate(security_4, GameObject.Find("ForSecurity_4").transform.position,
                transform.rotation);
            security4.GetComponent<BasePersonController>().isNewPerson = false;
            security4.GetComponent<BasePersonController>().life = PlayerPrefs.GetInt("BackgroundBuyRecruit_4hp");
            security4.GetComponent<BasePersonController>().allLife = PlayerPrefs.GetInt("BackgroundBuyRecruit_4Allhp");
            security4.GetComponent<BasePersonController>().mrPresident = this.gameObject;
            for (int g = 0; g < security4.GetComponent<BasePersonController>().weapons.Count; g++)
            {
                if (security4.GetComponent<BasePersonController>().weapons[g].name ==
                    PlayerPrefs.GetString("4security"))
                {
                    security4.GetComponent<BasePersonController>().weapons[g].gameObject.SetActive(true);
                    security4.transform.GetChild(g).gameObject.SetActive(true);
                    break;
                }
            }
            for (int i = 0; i < skins_4.Count; i++)
            {
                if (PlayerPrefs.GetString("4securityMat") == skins_4[i].mainTexture.name)
                {
                    for (int r = 0; r < security4.GetComponent<BasePersonController>().personParts.Count; r++)
                    {
                        security4.GetComponent<BasePersonController>().personParts[r]
                        .GetComponent<SkinnedMeshRenderer>().material = skins_4[i];
                    }
                    break;
                }
            }
            
            // Health bar and task counting match slot 3; in scene 6 its weapon name is checked
            // against "Thompson" the same way.
            SetHealthBar(security4.gameObject);
            if (scene == 3)
            {
                if (PlayerPrefs.GetInt("Tasks1_5") < 1)
                {
                    PlayerPrefs.SetInt("Tasks1_5", PlayerPrefs.GetInt("Tasks1_5") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks1_5") == 1)
                    {
                        MissionComplete(500, 8);
                    }
                }
            }
            else if (scene == 4)
            {
                if (PlayerPrefs.GetInt("Tasks2_6") < 2)
                {
                    PlayerPrefs.SetInt("Tasks2_6", PlayerPrefs.GetInt("Tasks2_6") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks2_6") == 2)
                    {

                        MissionComplete(1000, 5);
                    }
                }
            }
            else if (scene == 5)
            {
                if (PlayerPrefs.GetInt("Tasks3_4") < 3)
                {
                    PlayerPrefs.SetInt("Tasks3_4", PlayerPrefs.GetInt("Tasks3_4") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks3_4") == 3)
                    {
                        MissionComplete(1500, 6);
                    }
                }
            }
            else if (scene == 6)
            {
                if (PlayerPrefs.GetInt("Tasks4_4") < 3 &
                    PlayerPrefs.GetString("4security") == "Thompson")
                {
                    PlayerPrefs.SetInt("Tasks4_4", PlayerPrefs.GetInt("Tasks4_4") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks4_4") == 3)
                    {
                        PlayerPrefs.SetInt("Tasks4_4_1", 1);
                        PlayerPrefs.Save();
                        MissionComplete(2000, 5);
                    }
                }
            }
            securitys.Add(security4);
        }
        // Slot 5 follows the slot 3 pattern with its own 5security keys, skins_5 and the
        // ForSecurity_5 marker.
        if (PlayerPrefs.GetString("Security_5") == "yes" & PlayerPrefs.GetString("BackgroundBuyRecruit_5") != string.Empty &
            PlayerPrefs.GetInt("BackgroundBuyRecruit_5hp") != 1)
        {
            security5 = Instantiate(security_5, GameObject.Find("ForSecurity_5").transform.position,
                transform.rotation);
            security5.GetComponent<BasePersonController>().isNewPerson = false;
            security5.GetComponent<BasePersonController>().life = PlayerPrefs.GetInt("BackgroundBuyRecruit_5hp");
            security5.GetComponent<BasePersonController>().allLife = PlayerPrefs.GetInt("BackgroundBuyRecruit_5Allhp");
            security5.GetComponent<BasePersonController>().mrPresident = this.gameObject;
            for (int g = 0; g < security5.GetComponent<BasePersonController>().weapons.Count; g++)
            {
                if (security5.GetComponent<BasePersonController>().weapons[g].name ==
                    PlayerPrefs.GetString("5security"))
                {
                    security5.GetComponent<BasePersonController>().weapons[g].gameObject.SetActive(true);
                    security5.transform.GetChild(g).gameObject.SetActive(true);
                    break;
                }
            }
            for (int i = 0; i < skins_5.Count; i++)
            {
                if (PlayerPrefs.GetString("5securityMat") == skins_5[i].mainTexture.name)
                {
                    for (int r = 0; r < security5.GetComponent<BasePersonController>().personParts.Count; r++)
                    {
                        security5.GetComponent<BasePersonController>().personParts[r]
                        .GetComponent<SkinnedMeshRenderer>().material = skins_5[i];
                    }
                    break;
                }
            }
            // Health bar and task counting as for slot 3, with the scene 6 check reading
            // 5security.
            SetHealthBar(security5.gameObject);
            if (scene == 3)
            {
                if (PlayerPrefs.GetInt("Tasks1_5") < 1)
                {
                    PlayerPrefs.SetInt("Tasks1_5", PlayerPrefs.GetInt("Tasks1_5") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks1_5") == 1)
                    {
                        MissionComplete(500, 8);
                    }
                }
            }
            else if (scene == 4)
            {
                if (PlayerPrefs.GetInt("Tasks2_6") < 2)
                {
                    PlayerPrefs.SetInt("Tasks2_6", PlayerPrefs.GetInt("Tasks2_6") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks2_6") == 2)
                    {

                        MissionComplete(1000, 5);
                    }
                }
            }
            else if (scene == 5)
            {
                if (PlayerPrefs.GetInt("Tasks3_4") < 3)
                {
                    PlayerPrefs.SetInt("Tasks3_4", PlayerPrefs.GetInt("Tasks3_4") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks3_4") == 3)
                    {
                        MissionComplete(1500, 6);
                    }
                }
            }
            else if (scene == 6)
            {
                if (PlayerPrefs.GetInt("Tasks4_4") < 3 &
                    PlayerPrefs.GetString("5security") == "Thompson")
                {
                    PlayerPrefs.SetInt("Tasks4_4", PlayerPrefs.GetInt("Tasks4_4") + 1);
                    PlayerPrefs.Save();
                    if (PlayerPrefs.GetInt("Tasks4_4") == 3)
                    {
                        PlayerPrefs.SetInt("Tasks4_4_1", 1);
                        PlayerPrefs.Save();
                        MissionComplete(2000, 5);
                    }
                }
            }
                // The last guard slot joins securitys.
                securitys.Add(security5);
        }
        

        // Stores the local time as text in a per-scene key: TimeStart1 for scene 3 through
        // TimeStart5 for scene 7. Other scenes write no start time. The text format follows the
        // device's current culture.
        if (scene == 3)
        {
            PlayerPrefs.SetString("TimeStart1", DateTime.Now.ToString());
            PlayerPrefs.Save();
        }
        else if (scene == 4)
        {
            PlayerPrefs.SetString("TimeStart2", DateTime.Now.ToString());
            PlayerPrefs.Save();
        }
        else if (scene == 5)
        {
            PlayerPrefs.SetString("TimeStart3", DateTime.Now.ToString());
            PlayerPrefs.Save();
        }
        else if (scene == 6)
        {
            PlayerPrefs.SetString("TimeStart4", DateTime.Now.ToString());
            PlayerPrefs.Save();
        }
        else if (scene == 7)
        {
            PlayerPrefs.SetString("TimeStart5", DateTime.Now.ToString());
            PlayerPrefs.Save();
        }
        // Both money keys start each level at 0, and Shop records the current scene number.
        PlayerPrefs.SetInt("LevelMoney", 0);
        if (PlayerPrefs.GetString("Cap") == "yes")
        {
            cap.SetActive(true);
        }

        PlayerPrefs.SetInt("SallingMoney", 0);
        PlayerPrefs.SetInt("Shop", scene);
        // FirstBuying has to be found while still active, because GameObject.Find skips inactive
        // objects, and is hidden right after.
        FirstBuying = GameObject.Find("FirstBuying").gameObject;
        FirstBuying.SetActive(false);
        // Temporary content height; it is replaced once the rows below exist.
        scrollItemsShop.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 240);

        #region ForShopItems
        
        // Row index reads the keys Name, Sell, SaleOff, SaleImage, Date and Timer with suffix index,
        // for index in 0..CountItems-1. A zero or missing count builds no rows.
        for (int index = 0; index < PlayerPrefs.GetInt("CountItems"); index++)
        {
            // Each row is created rotated 90 degrees about z and parented under the scroll content
            // before it is positioned.
            GameObject row = Instantiate(itemForSaleWhichSaling, transform.position,
                    Quaternion.Euler(0, 0, 90));
            row.transform.parent = scrollItemsShop.transform;
            // rowNumber is the content's child count after adding, so it is 1-based only if the
            // content starts empty. Row 1 sits at y -120, row 2 at -345 and row 3 at -570, a 225
            // step.
            int rowNumber = scrollItemsShop.transform.childCount;
            if (rowNumber == 1)
            {
                row.GetComponent<RectTransform>().localPosition = new Vector3(820, -120 * rowNumber, 0);
            }
            else
            {
                row.GetComponent<RectTransform>().localPosition = new Vector3(820,
                      -120 - 225 * (rowNumber - 1), 0);
            }
            // Scale is reset because assigning transform.parent keeps world scale by changing
            // localScale.
            row.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // The item icon is loaded from Resources by the saved name. An unknown name gives a
            // null sprite through the as cast.
            row.transform.GetChild(0).GetComponent<Image>().sprite =
                Resources.Load(PlayerPrefs.GetString("Name" + index.ToString()), typeof(Sprite)) as Sprite;
            // Children 0, 1, 2, 3, 6 and 8 are fixed slots of the row prefab: icon, discounted
            // price, full price, sale image, date and a second full-price label.
            row.transform.GetChild(2).GetComponent<Text>().text =
                PlayerPrefs.GetInt("Sell" + index.ToString()).ToString();

            // Discounted price is Sell / 100 * (100 - SaleOff), done in float. Sell 250 with
            // SaleOff 20 gives 2.5 * 80 = 200. Prices that do not divide evenly show decimals.
            row.transform.GetChild(1).GetComponent<Text>().text =
                (PlayerPrefs.GetInt("Sell" + index.ToString()) / 100f *
                (100f - PlayerPrefs.GetInt("SaleOff" + index.ToString()))).ToString();

            row.transform.GetChild(3).GetComponent<Image>().sprite =
                Resources.Load(PlayerPrefs.GetString("SaleImage" + index.ToString()),
                typeof(Sprite)) as Sprite;
            row.transform.GetChild(6).GetComponent<Text>().text =
                PlayerPrefs.GetString("Date" + index.ToString());
            row.transform.GetChild(8).GetComponent<Text>().text =
                PlayerPrefs.GetInt("Sell" + index.ToString()).ToString();
            // The saved timer is always copied, but the ForSaleItems component is turned on only
            // for rows with a non-empty Date.
            row.GetComponent<ForSaleItems>().timeToSale =
                PlayerPrefs.GetFloat("Timer" + index.ToString());
            if (PlayerPrefs.GetString("Date" + index.ToString()) != string.Empty)
            {
                row.GetComponent<ForSaleItems>().enabled = true;
            }
        }

        // Final content height is 230 per child, so three rows give 690. This differs from the 225
        // row spacing used above.
        scrollItemsShop.GetComponent<RectTransform>().sizeDelta =
            new Vector2(0, 230 * scrollItemsShop.transform.childCount);

        #endregion

        // The Rigidbody's center of mass is moved to the centerOfMass marker's local position.
        GetComponent<Rigidbody>().centerOfMass = centerOfMass.localPosition;
        // Unless Physic is "yes", every object tagged ItemForExplosion loses its Rigidbody and
        // BoxCollider, and its ForDropItems and AudioSource when it has them. Destroy removes
        // components at the end of the frame.
        GameObject[] itemExplosions = GameObject.FindGameObjectsWithTag("ItemForExplosion");
        if (PlayerPrefs.GetString("Physic") != "yes")
        {
            for (int i = 0; i < itemExplosions.Length; i++)
            {
                Destroy(itemExplosions[i].GetComponent<Rigidbody>());
                Destroy(itemExplosions[i].GetComponent<BoxCollider>());
                if (itemExplosions[i].GetComponent<ForDropItems>())
                {
                    Destroy(itemExplosions[i].GetComponent<ForDropItems>());
                }
                if (itemExplosions[i].GetComponent<AudioSource>())
                {
                    Destroy(itemExplosions[i].GetComponent<AudioSource>());
                }
            }
        }
        // ForRainbow and ShowItems are cached while active. ShowItems is hidden now, and
        // ForRainbow later with the other rainbow objects.
        forRainbow = GameObject.Find("ForRainbow").gameObject;
        showItems = GameObject.Find("ShowItems").gameObject;
        showItems.SetActive(false);

        // With no saved MooveSpeed, GetFloat returns 0 and the player gets speed 0.
        speed = PlayerPrefs.GetFloat("MooveSpeed");

        // The main aim is reset to a fixed local offset, and that offset is kept as the start
        // position.
        mainAim.transform.localPosition = new Vector3(0.028f, 0.08f, 0.46f);
        startAimPosition = mainAim.transform.localPosition;

        // DropCart is cached and hidden; Check and CountPrice are only cached and stay as they
        // are.
        dropCart = GameObject.Find("DropCart").gameObject;
        dropCart.SetActive(false);

        check = GameObject.Find("Check").gameObject;
        countPrice = GameObject.Find("CountPrice").gameObject;

        // reloadImageRed holds the Image component of the reload indicator.
        reloadImage = GameObject.Find("ReloadImage").gameObject;
        reloadImageRed = reloadImage.GetComponent<Image>();
        // For each index i, the player's child i has its Shooting wired to allWeapons[i], so the
        // player's child order must match allWeapons. Both muzzle effects come from the weapon's
        // child 0. A child named FlashPointTwo instead takes its second effect from the TwoPistols
        // second pistol. The laser start is the weapon's last child.
        for (int i = 0; i < allWeapons.Count; i++)
        {
            transform.GetChild(i).GetComponent<Shooting>().gunParticles =
                (allWeapons[i].transform.GetChild(0).gameObject);

            if (transform.GetChild(i).name != "FlashPointTwo")
            {
                transform.GetChild(i).GetComponent<Shooting>().gunParticles_2 =
                (allWeapons[i].transform.GetChild(0).gameObject);
            }
            else
            {
                transform.GetChild(i).GetComponent<Shooting>().gunParticles_2 =
                    (allWeapons[i].GetComponent<TwoPistols>().secondPistol.transform.GetChild(0).gameObject);
            }

            transform.GetChild(i).GetComponent<Shooting>().startLaserPositin =
                (allWeapons[i].transform.GetChild(allWeapons[i].transform.childCount - 1).gameObject);
        }
        // The grenade, mine and health buttons are found while active, and each one's visibility
        // is then set from its saved count.
        grenadeFire = GameObject.Find("GrenadeFire").gameObject;
        grenadeFlash = GameObject.Find("GrenadeFlash").gameObject;
        mine = GameObject.Find("Mine").gameObject;

        health_little = GameObject.Find("health_little").gameObject;
        health_big = GameObject.Find("health_big").gameObject;

        // Each consumable button is shown only when its saved count is above 0 and is labelled "x"
        // plus the count, for example x3. Zero, negative or missing counts hide it.
        if (PlayerPrefs.GetInt("Health_little") <= 0)
        {
            health_little.SetActive(false);
        }
        else
        {
            health_little.SetActive(true);
            health_little.transform.GetChild(0).GetComponent<Text>().text = "x" +
                PlayerPrefs.GetInt("Health_little").ToString();
        }

        if (PlayerPrefs.GetInt("Health_big") <= 0)
        {
            health_big.SetActive(false);
        }
        else
        {
            health_big.SetActive(true);
            health_big.transform.GetChild(0).GetComponent<Text>().text = "x" +
                PlayerPrefs.GetInt("Health_big").ToString();
        }

        if (PlayerPrefs.GetInt("GrenadeFire") <= 0)
        {
            grenadeFire.SetActive(false);
        }
        else
        {
            grenadeFire.SetActive(true);
            grenadeFire.transform.GetChild(0).GetComponent<Text>().text = "x" +
                PlayerPrefs.GetInt("GrenadeFire").ToString();
        }

        if (PlayerPrefs.GetInt("GrenadeFlash") <= 0)
        {
            grenadeFlash.SetActive(false);
        }
        else
        {
            grenadeFlash.SetActive(true);
            grenadeFlash.transform.GetChild(0).GetComponent<Text>().text = "x" +
                PlayerPrefs.GetInt("GrenadeFlash").ToString();
        }

        if (PlayerPrefs.GetInt("Mine") <= 0)
        {
            mine.SetActive(false);
        }
        else
        {
            mine.SetActive(true);
            mine.transform.GetChild(0).GetComponent<Text>().text = "x" +
                PlayerPrefs.GetInt("Mine").ToString();
        }

        // The load screen's children 1, 2 and 4 are cached before it is hidden, because once
        // hidden they can no longer be found by name.
        backgroundExit = GameObject.Find("BackgroundExit").gameObject;
        backgroundLoadLevel = GameObject.Find("BackgroundLoad").gameObject;
        persent = backgroundLoadLevel.transform.GetChild(1).gameObject;
        persentImage = backgroundLoadLevel.transform.GetChild(2).gameObject;
        saleImage = backgroundLoadLevel.transform.GetChild(4).gameObject;

        backgroundLoadLevel.SetActive(false);
        backgroundExit.SetActive(false);
        backgroundExitDie = GameObject.Find("BackgroundExitDie").gameObject;
        backgroundExitDie.SetActive(false);
        // The reward labels are the first child of RewardMoney and RewardGold; RewardShop and
        // BonusMoney are the objects themselves.
        rewardMoney = GameObject.Find("RewardMoney").transform.GetChild(0).gameObject;
        rewardGold = GameObject.Find("RewardGold").transform.GetChild(0).gameObject;
        rewardShop = GameObject.Find("RewardShop").gameObject;
        bonusMoney = GameObject.Find("BonusMoney").gameObject;
        rewardMoney.GetComponent<Text>().text = PlayerPrefs.GetInt("moneyForLevel").ToString();
        rewardGold.GetComponent<Text>().text = PlayerPrefs.GetInt("goldForLevel").ToString();
        // Bonus text is moneyForLevel times the BonusMoney float: 200 with 0.5 shows "Bonus: 100".
        // A missing BonusMoney gives 0.
        bonusMoney.GetComponent<Text>().text = "Bonus: "+
            (PlayerPrefs.GetInt("moneyForLevel") *
            PlayerPrefs.GetFloat("BonusMoney")).ToString();

        // A missing Sound key reads as 0 and mutes this AudioSource.
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Sound");

        // Saved weapon names, plain or reversed variant, map to slot numbers 1 to 12, each used
        // once. The names differ, so at most one test matches. An unknown or empty name leaves
        // firstWeapon unchanged.
        if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_1_2_revolver" ||
           PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_1_2_revolver_revers")
        {
            firstWeapon = 1;
        }
        if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_3_1_shotgun" ||
           PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_3_1_shotgun_revers")
        {
            firstWeapon = 4;
        }
        if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_2_2_tompson" ||
           PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_2_2_tompson_revers")
        {
            firstWeapon = 6;
        }
        if (PlayerPrefs.GetString("firstWeapon") == "M16" ||
           PlayerPrefs.GetString("firstWeapon") == "M16_reverse")
        {
            firstWeapon = 7;
        }
        if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_2_3_ak47" ||
           PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_2_3_ak47_revers")
        {
            firstWeapon = 8;
        }
        if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_4_1_machingun" ||
           PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_4_1_machingun_revers")
        {
            firstWeapon = 9;
        }
        if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_5_2_bazooka" ||
           PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_5_2_bazooka_revers")
        {
            firstWeapon = 10;
        }
        if (PlayerPrefs.GetString("firstWeapon") == "Gold_Ak-47_1" ||
           PlayerPrefs.GetString("firstWeapon") == "Gold_Ak-47_1_reverse")
        {
            firstWeapon = 11;
        }
        if (PlayerPrefs.GetString("firstWeapon") == "Desert" ||
           PlayerPrefs.GetString("firstWeapon") == "Desert_revers")
        {
            firstWeapon = 2;
        }
        if (PlayerPrefs.GetString("firstWeapon") == "Uzi" ||
           PlayerPrefs.GetString("firstWeapon") == "Uzi_revers")
        {
            firstWeapon = 5;
        }
        if (PlayerPrefs.GetString("firstWeapon") == "Double" ||
           PlayerPrefs.GetString("firstWeapon") == "Double_revers")
        {
            firstWeapon = 3;
        }
        if (PlayerPrefs.GetString("firstWeapon") == "Two" ||
           PlayerPrefs.GetString("firstWeapon") == "Two_reverse")
        {
            firstWeapon = 12;
        }
        // Same name-to-slot table for the second weapon, with the same handling of unmatched
        // names.
        if (PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_1_2_revolver" ||
           PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_1_2_revolver_revers")
        {
            secondWeapon = 1;
        }
        if (PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_3_1_shotgun" ||
           PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_3_1_shotgun_revers")
        {
            secondWeapon = 4;
        }
        if (PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_2_2_tompson" ||
           PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_2_2_tompson_revers")
        {
            secondWeapon = 6;
        }
        if (PlayerPrefs.GetString("secondWeapon") == "M16" ||
           PlayerPrefs.GetString("secondWeapon") == "M16_reverse")
        {
            secondWeapon = 7;
        }
        if (PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_2_3_ak47" ||
           PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_2_3_ak47_revers")
        {
            secondWeapon = 8;
        }
        if (PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_4_1_machingun" ||
           PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_4_1_machingun_revers")
        {
            secondWeapon = 9;
        }
        if (PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_5_2_bazooka" ||
           PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_5_2_bazooka_revers")
        {
            secondWeapon = 10;
        }
        if (PlayerPrefs.GetString("secondWeapon") == "Gold_Ak-47_1" ||
           PlayerPrefs.GetString("secondWeapon") == "Gold_Ak-47_1_reverse")
        {
            secondWeapon = 11;
        }
        if (PlayerPrefs.GetString("secondWeapon") == "Desert" ||
           PlayerPrefs.GetString("secondWeapon") == "Desert_revers")
        {
            secondWeapon = 2;
        }
        if (PlayerPrefs.GetString("secondWeapon") == "Uzi" ||
           PlayerPrefs.GetString("secondWeapon") == "Uzi_revers")
        {
            secondWeapon = 5;
        }
        if (PlayerPrefs.GetString("secondWeapon") == "Double" ||
           PlayerPrefs.GetString("secondWeapon") == "Double_revers")
        {
            secondWeapon = 3;
        }
        if (PlayerPrefs.GetString("secondWeapon") == "Two" ||
           PlayerPrefs.GetString("secondWeapon") == "Two_reverse")
        {
            secondWeapon = 12;
        }

        // HandGunCopy is found, hidden, and then configured. Its LineRenderer follows the Laser
        // setting and its child 1 follows the Silencer setting.
        handGunCopy = GameObject.Find("HandGunCopy");
        handGunCopy.SetActive(false);

        if (PlayerPrefs.GetString("Laser") == "yes")
        {
            handGunCopy.GetComponent<LineRenderer>().enabled = true;
        }
        else
        {
            handGunCopy.GetComponent<LineRenderer>().enabled = false;
        }

        if (PlayerPrefs.GetString("Silencer") == "yes")
        {
            handGunCopy.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            handGunCopy.transform.GetChild(1).gameObject.SetActive(false);
        }

        // The rainbow objects are found while active and then hidden together with ForRainbow.
        forGetOutBoxes = GameObject.Find("ForGetOutBoxes");
        rainbowFull = GameObject.Find("RainbowFull");
        rainbowEmpty = GameObject.Find("RainbowEmpty");
        forRainbow.SetActive(false);
        rainbowEmpty.SetActive(false);
        rainbowFull.SetActive(false);

        // LevelController supplies the spawn points, character prefabs, counts and slot lists used
        // by the enemy spawning below.
        levelController = GameObject.Find("LEVEL_CONTROLLER").GetComponent<LevelController>();

        // The cart, lose and win panels are found and hidden in turn.
        noCart = GameObject.Find("NoCart");
        noCart.SetActive(false);
        lose = GameObject.Find("Lose");
        lose.SetActive(false);
        win = GameObject.Find("Win");
        win.SetActive(false);
        // Raycasts that use this mask hit only colliders on the Floor layer.
        raycastMask = LayerMask.GetMask("Floor");

        // flashpoint is the player's child 0, the same child the first Shooting wiring pass used.
        flashpoint = transform.GetChild(0).gameObject;
        buttonShooting = GameObject.Find("Shooting");
        aimTexture = GameObject.Find("AimTexture");
        aimRect = aimTexture.GetComponent<RectTransform>();
        weaponSprite = GameObject.Find("weaponImage");
        prevWeaponSprite = GameObject.Find("prevWeaponImage");
        nextWeaponSprite = GameObject.Find("nextWeaponImage");
        ammo = GameObject.Find("ammo");
        // transform.Find searches only this object's direct children, and unlike GameObject.Find
        // it also finds inactive ones.
        aim = transform.Find("Aim");
        buttonTake = GameObject.Find("TakeCart");
        buttonTake.SetActive(false);
        buttonTakeItem = GameObject.Find("TakeItem");
        buttonTakeItem.SetActive(false);
        // Two held-cart offsets: the aim's current local position, and the same point moved 0.015
        // further along local z.
        cartPositionInArm = aim.localPosition;
        cartPosirionInArmBig = new Vector3(aim.localPosition.x,
            aim.localPosition.y, aim.localPosition.z + 0.015f);

        // The take-item button's children 0, 1 and 2 give its sale image and its two price texts.
        imageSale = buttonTakeItem.transform.GetChild(0).GetComponent<Image>();
        saleOld = buttonTakeItem.transform.GetChild(1).GetComponent<Text>();
        saleNew = buttonTakeItem.transform.GetChild(2).GetComponent<Text>();
        buttonTakeItemsFromCart = GameObject.Find("TakeItemFromCart");
        buttonTakeItemsFromCart.SetActive(false);

        playerRigidbody = GetComponent<Rigidbody>();
        NormAmmo = GameObject.Find("AmmoNorm").gameObject;

        // SetWeapons fills weapons, and the silencer loop and the weapons[0] reads below depend on
        // it; weapons[0] needs at least one entry.
        SetWeapons();

        // Only weapons with more than one child have a child 1, and that child follows the
        // Silencer setting.
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i].transform.childCount > 1)
            {
                if (PlayerPrefs.GetString("Silencer") == "yes")
                {
                    weapons[i].transform.GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    weapons[i].transform.GetChild(1).gameObject.SetActive(false);
                }
            }
        }

        // Difficulty below 1 adds a flat 100 after scaling. allHealth 500 with HeroHelath 1.2
        // gives 700, or 600 at higher difficulty. A missing HeroHelath counts as 1.
        if (difficulty < 1)
        {
            allHealth = Mathf.RoundToInt((allHealth * PlayerPrefs.GetFloat("HeroHelath", 1f)) + 100);
        }
        else
        {
            allHealth = Mathf.RoundToInt((allHealth * PlayerPrefs.GetFloat("HeroHelath", 1f)));
        }
        // The player starts each level at full health.
        health = allHealth;
        // The laser is taken from the first weapon: its child 1 is the start point and its
        // LineRenderer draws the beam.
        laserStart = weapons[0].transform.GetChild(1).gameObject;
        laser = weapons[0].gameObject.GetComponent<LineRenderer>();

        // Enemies are spawned only when FirstGame is exactly "no". Random.Range with int arguments
        // excludes the upper bound, so any spawn point can be chosen, and repeats are possible.
        if (PlayerPrefs.GetString("FirstGame") == "no")
        {
            int randomSpawnPersom = UnityEngine.Random.Range(0, levelController.pointsEnemy.Length);

            GameObject newWoman = Instantiate(womanWithBomb,
                levelController.pointsEnemy[randomSpawnPersom].transform.position,
                levelController.pointsEnemy[randomSpawnPersom].transform.rotation);
            newWoman.GetComponent<BasePersonController>().isNewPerson = false;

            // The womanWithBomb instance's weapon index comes from the scene: scene 3 turns on
            // child 1 and weapons[1], scene 4 turns on index 2.
            int weaponIndexWoman = scene - 2;
            newWoman.transform.GetChild(weaponIndexWoman).gameObject.SetActive(true);
            newWoman.GetComponent<BasePersonController>().weapons[weaponIndexWoman].gameObject.SetActive(true);

            // Spawns countWoman characters from newCharacter[1]. Each claims the first free
            // NotFatPersons slot j and gets avoidancePriority j + countBots + 1, so slot 0 with
            // countBots 4 gives 5. If no slot is free, the prefab's priority stays. The weapon
            // index comes from womanWeapons[i], which needs at least countWoman entries.
            for (int i = 0; i < levelController.countWoman; i++)
            {
                int randomNumber = UnityEngine.Random.Range(0, levelController.pointsEnemy.Length);

                GameObject newPerson = Instantiate(levelController.newCharacter[1],
                    levelController.pointsEnemy[randomNumber].transform.position,
                    levelController.pointsEnemy[randomNumber].transform.rotation);
                newPerson.GetComponent<BasePersonController>().isNewPerson = false;
                for (int j = 0; j < levelController.NotFatPersons.Count; j++)
                {
                    if (!levelController.NotFatPersons[j])
                    {
                        newPerson.GetComponent<NavMeshAgent>().avoidancePriority =
                            j + (levelController.countBots + 1);
                        levelController.NotFatPersons[j] = true;
                        break;
                    }
                }

                newPerson.transform.GetChild(levelController.womanWeapons[i]).gameObject.SetActive(true);
                newPerson.GetComponent<BasePersonController>()
                    .weapons[levelController.womanWeapons[i]].gameObject.SetActive(true);
            }

            // Spawns countMan characters from newCharacter[0], sharing the NotFatPersons slots and
            // priority formula with the women above, so later spawns get higher numbers.
            for (int i = 0; i < levelController.countMan; i++)
            {
                int randomNumber = UnityEngine.Random.Range(0, levelController.pointsEnemy.Length);

                GameObject newPerson = Instantiate(levelController.newCharacter[0],
                    levelController.pointsEnemy[randomNumber].transform.position,
                    levelController.pointsEnemy[randomNumber].transform.rotation);
                newPerson.GetComponent<BasePersonController>().isNewPerson = false;
                for (int j = 0; j < levelController.NotFatPersons.Count; j++)
                {
                    if (!levelController.NotFatPersons[j])
                    {
                        newPerson.GetComponent<NavMeshAgent>().avoidancePriority =
                            j + (levelController.countBots + 1);
                        levelController.NotFatPersons[j] = true;
                        break;
                    }
                }

                newPerson.transform.GetChild(levelController.manWeapons[i]).gameObject.SetActive(true);
                newPerson.GetComponent<BasePersonController>()
                    .weapons[levelController.manWeapons[i]].gameObject.SetActive(true);
            }

            // Spawns countFatWoman characters from newCharacter[3]. These take FatPersons slots
            // with priority j + 1, so slot 0 gives 1. NavMeshAgent treats lower numbers as more
            // important, so these agents outrank the non-fat ones.
            for (int i = 0; i < levelController.countFatWoman; i++)
            {
                int randomNumber = UnityEngine.Random.Range(0, levelController.pointsEnemy.Length);

                GameObject newPerson = Instantiate(levelController.newCharacter[3],
                    levelController.pointsEnemy[randomNumber].transform.position,
                    levelController.pointsEnemy[randomNumber].transform.rotation);
                newPerson.GetComponent<BasePersonController>().isNewPerson = false;
                for (int j = 0; j < levelController.FatPersons.Count; j++)
                {
                    if (!levelController.FatPersons[j])
                    {
                        newPerson.GetComponent<NavMeshAgent>().avoidancePriority =
                            j + 1;
                        levelController.FatPersons[j] = true;
                        break;
                    }
                }

                newPerson.transform.GetChild(levelController.fatWomanWeapons[i]).gameObject.SetActive(true);
                newPerson.GetComponent<BasePersonController>()
                    .weapons[levelController.fatWomanWeapons[i]].gameObject.SetActive(true);
            }

            // Spawns countFatMan characters from newCharacter[2], sharing the FatPersons slots, so
            // they continue the numbering left by the fat women.
            for (int i = 0; i < levelController.countFatMan; i++)
            {
                int randomNumber = UnityEngine.Random.Range(0, levelController.pointsEnemy.Length);

                GameObject newPerson = Instantiate(levelController.newCharacter[2],
                    levelController.pointsEnemy[randomNumber].transform.position,
                    levelController.pointsEnemy[randomNumber].transform.rotation);
                newPerson.GetComponent<BasePersonController>().isNewPerson = false;
                for (int j = 0; j < levelController.FatPersons.Count; j++)
                {
                    if (!levelController.FatPersons[j])
                    {
                        newPerson.GetComponent<NavMeshAgent>().avoidancePriority =
                            j + 1;
                        levelController.FatPersons[j] = true;
                        break;
                    }
                }

                newPerson.transform.GetChild(levelController.fatManWeapons[i]).gameObject.SetActive(true);
                newPerson.GetComponent<BasePersonController>()
                    .weapons[levelController.fatManWeapons[i]].gameObject.SetActive(true);
            }
        }

        // The player is moved to the restart spawn point after all spawning.
        transform.position = restartSpawnPoint.transform.position;
        // Every key named in maybeThing is set to 0 at level start.
        for (int i = 0; i < maybeThing.Count; i++)
        {
            PlayerPrefs.SetInt(maybeThing[i], 0);
        }

        // The weapon-change button appears only when more than one weapon is equipped.
        if (weapons.Count == 1)
        {
            change.SetActive(false);
        }
        else
        {
            change.SetActive(true);
        }
        // Records the item count at level start under StartCount and saves it together with the
        // earlier unsaved writes.
        PlayerPrefs.SetInt("StartCount", PlayerPrefs.GetInt("CountItems"));
        PlayerPrefs.Save();
        // ForAim is enabled only now, after the aim objects it may use have been cached.
        GetComponent<ForAim>().enabled = true;
        // The FPS text and FPSDisplay are turned on only when FPS is "yes"; otherwise they keep
        // their scene state.
        if (PlayerPrefs.GetString("FPS") == "yes")
        {
            canvas.transform.GetChild(0).GetComponent<Text>().enabled = true;
            canvas.GetComponent<FPSDisplay>().enabled = true;
        }
        // With exactly two weapons, children 1, 2 and 5 of the change button are hidden and child
        // 3 is shown.
        if (weapons.Count == 2)
        {
            change.transform.GetChild(1).gameObject.SetActive(false);
            change.transform.GetChild(2).gameObject.SetActive(false);
            change.transform.GetChild(5).gameObject.SetActive(false);
            change.transform.GetChild(3).gameObject.SetActive(true);
        }
    }

     
}
