/*
 * Plays level scenes through LevelScene and the test host, then checks the saved keys, money and
 * UI that a session leaves behind. Each test seeds PlayerPrefs, then loads a build index with
 * Level, optionally editing the scene in a configure callback. It then calls the hero's Player
 * methods and advances game time with Host.Run. The helpers spawn blasts and pistol kills credited
 * to the hero, kill the hero, read labels by scene path and find a person's health bars on
 * canvas1. They also wait out scene reloads, after which the same LevelScene object refers to the
 * rebuilt scene and its new Player. The keys a scene writes follow the tests: scene 4 uses the
 * zone-2 keys (Tasks2_…, Boss2, AllTime2), and scene 6 uses Tasks4_… and Boss4.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Level progress, ads and leaving: bodyguards, time, missions, boss, wild raid, announcements, videos, emergency supply, death, exits.</summary>
public class ProgressTests : GameTest
{
    /// <summary>
    /// Configure runs on the scene during the load. The two steps afterwards let the scene's
    /// start-up work finish before the test looks at it.
    /// </summary>
    static LevelScene Level(int buildIndex, Action<LevelScene> configure = null)
    {
        var level = LevelScene.Load(buildIndex, configure);
        Host.Step(2);
        return level;
    }

    /// <summary>
    /// Reads the Text on the object LevelScene returns for a path such as MoneyMinus/0.
    /// </summary>
    static string Label(LevelScene level, string name) => level[name].GetComponent<Text>().text;

    /// <summary>
    /// Returns the text of the spawned mission toast, or null when none exists, because Find
    /// returns null and ?. stops there.
    /// </summary>
    static string Toast() => GameObject.Find("MissionComplete(Clone)")?.GetComponent<Text>().text;

    /// <summary>
    /// A person's bars among canvas1's children. Children without a HealthBarBoss yield null and
    /// are dropped by Unity's bool test, which also drops destroyed components. Tests expect two
    /// bars per tracked person.
    /// </summary>
    static HealthBarBoss[] Bars(LevelScene level, GameObject person) =>
        Enumerable.Range(0, level.Player.canvas1.transform.childCount)
            .Select(i => level.Player.canvas1.transform.GetChild(i).GetComponent<HealthBarBoss>()).Where(b => b && b.boss == person).ToArray();

    /// <summary>A blast credited to the hero, as a mine or grenade of his sets off.</summary>
    static void Blast(LevelScene level, Vector3 at)
    {
        // Setting whoShoot to the hero credits the kills to him. The two steps let the explosion
        // apply its damage.
        GameObjectPool.Spawn(level.Explosion, at, Quaternion.identity).GetComponent<Explosion>().whoShoot = level.Player.gameObject;
        Host.Step(2);
    }

    /// <summary>
    /// Writes the saved state of recruit n: hired flag, name, current health, maximum health fixed
    /// at 100, weapon and skin material.
    /// </summary>
    static void Hire(int n, int hp, string weapon, string skin = "")
    {
        PlayerPrefs.SetString("Security_" + n, "yes");
        PlayerPrefs.SetString("BackgroundBuyRecruit_" + n, "Recruit" + n);
        PlayerPrefs.SetInt("BackgroundBuyRecruit_" + n + "hp", hp);
        PlayerPrefs.SetInt("BackgroundBuyRecruit_" + n + "Allhp", 100);
        PlayerPrefs.SetString(n + "security", weapon);
        PlayerPrefs.SetString(n + "securityMat", skin);
    }

    [Fact]
    public void J11_BodyguardsComeBackWithHealthWeaponSkinAndTheirTask()
    {
        // Two recruits on scene 4 spawn with their saved 80 and 100 health and are tied to the
        // hero. Guard 1 stands at ForSecurity_1 with weapon 3 and wears skin1 on its head and body
        // parts.
        Hire(1, 80, "Weapon3", "skin1");
        Hire(2, 100, "Weapon5");
        PlayerPrefs.SetInt("Money", 1000);
        var level = Level(4);
        var guards = level.Player.securitys.Select(g => g.GetComponent<BasePersonController>()).ToList();
        Assert.Equal(2, guards.Count);
        Assert.Equal(new[] { 80f, 100f }, guards.Select(g => g.life));
        Assert.All(guards, g => Assert.Equal(level.Player.gameObject, g.mrPresident));
        Assert.Equal(level["ForSecurity_1"].transform.position, guards[0].transform.position);
        Assert.True(guards[0].weapons[3].activeSelf && guards[0].transform.GetChild(3).gameObject.activeSelf);
        Assert.True(guards[1].weapons[5].activeSelf);
        Assert.Equal("skin1_head", guards[0].personParts[0].GetComponent<Renderer>().material.name);
        Assert.Equal("skin1", guards[0].personParts[1].GetComponent<Renderer>().material.name);
        Assert.Equal(2, Bars(level, guards[0].gameObject).Length);
        // 80 of the maximum 100 gives a fill of 0.8.
        Assert.Equal(0.8f, Bars(level, guards[0].gameObject)[0].GetComponent<Image>().fillAmount, 3);
        // Tasks2_6 counts the two guards. One second later that mission pays 1000 → 2000 with the
        // Mission 5 toast.
        Assert.Equal(2, PlayerPrefs.GetInt("Tasks2_6"));

        Host.Run(1.1f);
        Assert.Equal(2000, PlayerPrefs.GetInt("Money"));
        Assert.Equal("+1000", Label(level, "MoneyMinus/0"));
        Assert.Equal("Mission 5 complete", Toast());

        // Exiting saves each guard's current life back to its hp key, while guard 2, left
        // untouched, keeps 100.
        guards[0].life = 35;
        level.Player.ExitToMainMenu();
        Assert.Equal(35, PlayerPrefs.GetInt("BackgroundBuyRecruit_1hp"));
        Assert.Equal(100, PlayerPrefs.GetInt("BackgroundBuyRecruit_2hp"));
    }

    [Fact]
    public void J11_ABodyguardFollowsTheHeroAsHeWalks()
    {
        Hire(1, 100, "Weapon3");
        var level = Level(3);
        var guard = level.Player.securitys[0];
        // Moves the hero away; within 5 s the guard must close to under 1 unit.
        level.Player.transform.position = new Vector3(-10, 0, 10);
        Host.Run(5f);
        Assert.True(Vector3.Distance(guard.transform.position, level.Player.transform.position) < 1f);
    }

    [Fact]
    public void J11_SpentGuardsStayHomeAndOnlyThompsonGuardsCountInZone4()
    {
        // Guard 1 with 1 health stays out of the level, so only guards 3 to 5 spawn, in hire
        // order.
        Hire(1, 1, "Weapon0");
        Hire(3, 50, "Thompson");
        Hire(4, 50, "Uzi");
        Hire(5, 50, "Uzi");
        PlayerPrefs.SetInt("Tasks4_4", 2);
        var level = Level(6);
        Assert.Equal(new[] { "Security3(Clone)", "Security4(Clone)", "Security5(Clone)" }, level.Player.securitys.Select(g => g.name));
        // Partial progress from an earlier visit is wiped; guard 3 carries a Thompson, 4 and 5 do not.
        Assert.Equal(1, PlayerPrefs.GetInt("Tasks4_4"));
        Assert.Equal(0, PlayerPrefs.GetInt("Tasks4_4_1"));
        // The guard that stayed out keeps its saved 1 hp after RestoreSecurityHealth.
        level.Player.RestoreSecurityHealth();
        Assert.Equal(1, PlayerPrefs.GetInt("BackgroundBuyRecruit_1hp"));
    }

    [Fact]
    public void J13_TimeOnLevelAddsTheZoneTimeUntilTheMoneyGoal()
    {
        // TimeStart2 is stamped at load. Backdating it by 330 s and exiting adds that time: 100 +
        // 330 = 430, or 431 if the clock ticks over.
        PlayerPrefs.SetInt("AllTime2", 100);
        PlayerPrefs.SetInt("Money", 4000);
        var level = Level(4);
        Assert.True(DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("TimeStart2")) < TimeSpan.FromSeconds(2));
        PlayerPrefs.SetString("TimeStart2", DateTime.Now.AddSeconds(-330).ToString());
        level.Player.ExitToMainMenuBooBay();
        Assert.InRange(PlayerPrefs.GetInt("AllTime2"), 430, 431);
        // Below the money goal Last2 stays 0. At 10000 it becomes 1, and after that, exits add no
        // more time.
        Assert.Equal(0, PlayerPrefs.GetInt("Last2"));

        PlayerPrefs.SetInt("Money", 10000);
        level.Player.ExitToMainMenuBooBay();
        Assert.Equal(1, PlayerPrefs.GetInt("Last2"));
        int total = PlayerPrefs.GetInt("AllTime2");
        PlayerPrefs.SetString("TimeStart2", DateTime.Now.AddSeconds(-60).ToString());
        level.Player.ExitToMainMenuBooBay();
        Assert.Equal(total, PlayerPrefs.GetInt("AllTime2"));
    }

    [Fact]
    public void J33_KillMissionPaysOnceAfterASecondAndTheBoardShowsIt()
    {
        // Scene 3 kill mission: the count is at 19 with the target set to 20, and two 40-life
        // shoppers die in one hero blast. The count ends at 20, and money stays 1000 until a
        // second has passed.
        PlayerPrefs.SetInt("Money", 1000);
        PlayerPrefs.SetInt("Tasks1_4", 19);
        BasePersonController[] shoppers = null;
        var level = Level(3, scene =>
        {
            scene["Task4/Target"].GetComponent<Text>().text = "20";
            shoppers = new[] { 0, 1 }.Select(i => UnityEngine.Object.Instantiate(scene.Level.newCharacter[0], new Vector3(10 + i, 0, 10), Quaternion.identity)
                .GetComponent<BasePersonController>()).ToArray();
        });
        foreach (var shopper in shoppers) shopper.life = 40;
        Blast(level, new Vector3(10, 0, 10));
        Assert.All(shoppers, s => Assert.True(s.onFloar));
        Assert.Equal(20, PlayerPrefs.GetInt("Tasks1_4"));
        Assert.Equal(1000, PlayerPrefs.GetInt("Money"));
        Host.Run(1.1f);
        // 1000 + 500 = 1500 in the saved money, the status label and a green +500 change label,
        // with the Mission 7 toast and the Tasks blinker on.
        Assert.Equal(1500, PlayerPrefs.GetInt("Money"));
        Assert.Equal("1500", Label(level, "MoneyStatus/0"));
        Assert.Equal("+500", Label(level, "MoneyMinus/0"));
        Assert.Equal(Color.green, level["MoneyMinus/0"].GetComponent<Text>().color);
        Assert.Equal("Mission 7 complete", Toast());
        Assert.True(level["Tasks"].GetComponent<changeSprite>().enabled);
        // Two more seconds pay nothing more.
        Host.Run(2);
        Assert.Equal(1500, PlayerPrefs.GetInt("Money"));

        // Opening the board stops the Tasks blinker. It shows task 4 at 20/20 marked Done and task
        // 1 at 0/5 not done, and a second call closes it.
        level.Player.OpenCloseTasks();
        Assert.True(level["AllTasks"].activeSelf);
        Assert.False(level["Tasks"].GetComponent<changeSprite>().enabled);
        Assert.Equal("20/20", Label(level, "Task4/Progress"));
        Assert.True(level["Task4/Done"].activeSelf);
        Assert.False(level["Task4/Open"].activeSelf);
        Assert.Equal("0/5", Label(level, "Task1/Progress"));
        Assert.False(level["Task1/Done"].activeSelf);
        level.Player.OpenCloseTasks();
        Assert.False(level["AllTasks"].activeSelf);
    }

    [Fact]
    public void J33_Zone5BoardShowsDamageInThousandsAndChainsDoneKillTasks()
    {
        // Scene 7 shows the 12000 saved damage as 12/100. With tasks 2 and 3 at 5, the board hides
        // them and shows tasks 11 and 8.
        PlayerPrefs.SetInt("Tasks5_4", 12000);
        PlayerPrefs.SetInt("Tasks5_2", 5);
        PlayerPrefs.SetInt("Tasks5_3", 5);
        var level = Level(7);
        level.Player.OpenCloseTasks();
        Assert.Equal("12/100", Label(level, "Task4/Progress"));
        Assert.False(level["Task2"].activeSelf);
        Assert.False(level["Task3"].activeSelf);
        Assert.True(level["Task11"].activeSelf);
        Assert.True(level["Task8"].activeSelf);
    }

    [Fact]
    public void J34_BossComesAtTheMoneyGoalAndItsKillIsSaved()
    {
        // Loading with 9500 money sets Boss2 to 1, shows the boss task and starts the Tasks
        // blinker. The wild list is cleared before the load. By 9.5 s the boss has arrived with
        // 700 of 700 life, weapon 3 and two bars, and the unlock2 and prepareBoss2 keys are set.
        PlayerPrefs.SetInt("Money", 9500);
        var level = Level(4, scene => scene.Level.wildPersons.Clear());
        Assert.Equal(1, PlayerPrefs.GetInt("Boss2"));
        Assert.True(level["tasks_boss"].activeSelf);
        Assert.True(level["Tasks"].GetComponent<changeSprite>().enabled);
        Host.Run(9.5f);
        var boss = GameObject.Find("BossMan(Clone)").GetComponent<BasePersonController>();
        Assert.Equal(700, boss.life);
        Assert.Equal(700, boss.allLife);
        Assert.Equal(2, boss.numberBoss);
        Assert.True(boss.transform.GetChild(3).gameObject.activeSelf && boss.weapons[3].activeSelf);
        Assert.Equal(2, Bars(level, boss.gameObject).Length);
        Assert.Equal(1, PlayerPrefs.GetInt("unlock2"));
        Assert.Equal(1, PlayerPrefs.GetInt("prepareBoss2"));

        // A hero blast kills it, setting Boss2 to 2 and Tasks2_8 to 1. A second later money is
        // 9500 + 1000 = 10500, with the Mission 8 toast.
        boss.life = 40;
        Blast(level, boss.transform.position);
        Assert.True(boss.onFloar);
        Assert.Equal(2, PlayerPrefs.GetInt("Boss2"));
        Assert.Equal(1, PlayerPrefs.GetInt("Tasks2_8"));
        Host.Run(1.1f);
        Assert.Equal(10500, PlayerPrefs.GetInt("Money"));
        Assert.Equal("Mission 8 complete", Toast());
    }

    /// <summary>The hero's pistol fires one shot at the person, who stands in front of him with that shot's life left.</summary>
    static void ShootDead(LevelScene level, BasePersonController person)
    {
        person.transform.position = new Vector3(0, 0.5f, 6);
        person.life = 10;
        // A 0.2 s trigger hold fires the pistol, and the person must be down afterwards.
        level.Player.StartShoot();
        Host.Run(0.2f);
        level.Player.EndShoot();
        Assert.True(person.onFloar);
    }

    /// <summary>
    /// Instantiates a person prefab at its own position and returns its controller.
    /// </summary>
    static BasePersonController Spawn(GameObject prefab) => UnityEngine.Object.Instantiate(prefab).GetComponent<BasePersonController>();

    [Fact]
    public void J34_BossShotDeadByTheHerosGunIsSavedAndPaidOnce()
    {
        // With Boss4 due, a pistol kill saves Boss4 2, Tasks4_8 1 and Kills 1, and pays 1000 →
        // 2500 a second later. Killing a second boss afterwards pays nothing.
        PlayerPrefs.SetFloat("WeaponStore", 1f);
        PlayerPrefs.SetInt("Money", 1000);
        PlayerPrefs.SetInt("Boss4", 1);
        var level = Level(6);
        ShootDead(level, Spawn(level.Level.boss));
        Assert.Equal((2, 1, 1), (PlayerPrefs.GetInt("Boss4"), PlayerPrefs.GetInt("Tasks4_8"), PlayerPrefs.GetInt("Kills")));
        Host.Run(1.1f);
        Assert.Equal(2500, PlayerPrefs.GetInt("Money"));
        Assert.Equal("Mission 8 complete", Toast());
        ShootDead(level, Spawn(level.Level.boss));
        Host.Run(1.1f);
        Assert.Equal(2500, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void J33_AShopperTheHeroShootsDeadCountsButNotAsABarrelKillAndOthersKillsCountNothing()
    {
        // A shopper the hero shoots dead adds to Kills and Tasks2_3 but leaves Tasks2_5 at its
        // seeded 2.
        PlayerPrefs.SetFloat("WeaponStore", 1f);
        PlayerPrefs.SetInt("Tasks2_5", 2);
        var level = Level(4);
        ShootDead(level, Spawn(level.Level.newCharacter[0]));
        Assert.Equal((1, 1, 2), (PlayerPrefs.GetInt("Kills"), PlayerPrefs.GetInt("Tasks2_3"), PlayerPrefs.GetInt("Tasks2_5")));

        // A shopper with child 2 active, aimed at another shopper, kills it within 0.5 s, and
        // neither counter moves.
        var victim = Spawn(level.Level.newCharacter[0]);
        victim.transform.position = new Vector3(10, 0.5f, 0);
        victim.life = 10;
        var shooter = Spawn(level.Level.newCharacter[0]);
        shooter.transform.position = new Vector3(10, 0.5f, 5);
        shooter.transform.GetChild(2).gameObject.SetActive(true);
        shooter.setTarget(victim.gameObject);
        Host.Run(0.5f);
        Assert.True(victim.onFloar);
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Kills"), PlayerPrefs.GetInt("Tasks2_3")));
    }

    [Fact]
    public void J34_BossComesWithTheNextShopAgainUntilKilled()
    {
        // Left zone 3 last time without killing its boss: it comes again, without the announcement.
        PlayerPrefs.SetInt("Shop3", 1);
        PlayerPrefs.SetInt("Boss3", 1);
        PlayerPrefs.SetInt("prepareBoss3", 1);
        PlayerPrefs.SetInt("unlock3", 1);
        var level = Level(5);
        // The boss task shows but the Tasks blinker stays off, and the returning boss has 800
        // life.
        Assert.True(level["tasks_boss"].activeSelf);
        Assert.False(level["Tasks"].GetComponent<changeSprite>().enabled);
        Host.Run(9.5f);
        Assert.Equal(800, GameObject.Find("BossMan(Clone)").GetComponent<BasePersonController>().life);

        // A killed boss stays dead.
        PlayerPrefs.SetInt("Boss1", 2);
        PlayerPrefs.SetInt("Money", 5000);
        // Scene 3 with Boss1 already at 2 and 5000 money spawns no boss within 9.5 s and leaves
        // Boss1 at 2.
        Level(3);
        Host.Run(9.5f);
        Assert.Null(GameObject.Find("BossMan(Clone)"));
        Assert.Equal(2, PlayerPrefs.GetInt("Boss1"));
    }

    [Fact]
    public void J35_WildRaidSwitchesTheTurretOffUntilAllRaidersAreDead()
    {
        // Scene 6 at 10000 money with an extra WildWoman prefab: by 9.5 s two raiders with 400
        // life and two bars each have arrived. The turret's controller, animator, sound, detector
        // and part 1 are switched off and part 3 shows, and wildunlock3 and wildprepareBoss3 are
        // saved.
        PlayerPrefs.SetInt("Money", 10000);
        var level = Level(6, scene => scene.Level.wildPersons.Add(LevelScene.PersonPrefab("WildWoman", true)));
        var turret = level["MainTurret"];
        Assert.True(level["tasks_wild"].activeSelf);
        Host.Run(9.5f);
        var raiders = level.Level.wildPersonsOnLevel.Select(w => w.GetComponent<BasePersonController>()).ToList();
        Assert.Equal(2, raiders.Count);
        Assert.All(raiders, r => Assert.Equal(400, r.life));
        Assert.All(raiders, r => Assert.Equal(2, Bars(level, r.gameObject).Length));
        Assert.False(turret.GetComponent<ForTurret>().enabled);
        Assert.False(turret.GetComponent<Animator>().enabled);
        Assert.False(turret.GetComponent<AudioSource>().enabled);
        Assert.False(level["TurretPart1"].activeSelf);
        Assert.True(level["TurretPart3"].activeSelf);
        Assert.False(level["TurretDetector"].GetComponent<ForDetectTarget>().enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("wildunlock3"));
        Assert.Equal(1, PlayerPrefs.GetInt("wildprepareBoss3"));

        // The second raider is moved away so each blast kills one raider. The turret stays off
        // while one raider is left. Once the list is empty, Tasks4_3 reaches 2 and each turret
        // piece is restored.
        raiders[1].transform.position = new Vector3(20, 0, 20);
        raiders.ForEach(r => r.life = 40);
        Blast(level, raiders[0].transform.position);
        Assert.Single(level.Level.wildPersonsOnLevel);
        Assert.False(turret.GetComponent<ForTurret>().enabled);
        Blast(level, raiders[1].transform.position);
        Assert.Empty(level.Level.wildPersonsOnLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("Tasks4_3"));
        Assert.True(turret.GetComponent<ForTurret>().enabled);
        Assert.True(turret.GetComponent<Animator>().enabled);
        Assert.True(turret.GetComponent<AudioSource>().enabled);
        Assert.True(level["TurretPart1"].activeSelf);
        Assert.False(level["TurretPart3"].activeSelf);
        Assert.True(level["TurretDetector"].GetComponent<ForDetectTarget>().enabled);
    }

    [Fact]
    public void J36_NewWeaponPopupShowsOnceAndTheBarFillsTowardTheNextShop()
    {
        // With two shops and 2100 money, the popup shows picture 3 and saves aboutThompson and
        // shopLight. The bar sits at 0.21, which matches 2100 of 10000.
        PlayerPrefs.SetInt("CountShops", 2);
        PlayerPrefs.SetInt("Money", 2100);
        PlayerPrefs.SetInt("AdsMoney", 7900);
        var level = Level(3);
        var popup = level["backgroundShowNewWeapon"];
        Assert.True(popup.activeSelf);
        Assert.Equal(new[] { false, false, false, true, false, false, false },
            Enumerable.Range(0, 7).Select(i => level["Picture" + i].activeSelf));
        Assert.Equal(1, PlayerPrefs.GetInt("aboutThompson"));
        Assert.Equal("yes", PlayerPrefs.GetString("shopLight"));
        Assert.Equal(0.21f, level["MoneyProgress"].GetComponent<Image>().fillAmount, 3);
        // Closing the popup hides it within a second and leaves aboutShop3 unset.
        level.Player.CloseWindow(popup);
        Host.Run(1);
        Assert.False(popup.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("aboutShop3"));

        // The money video adds AdsMoney: 2100 + 7900 = 10000. The bar fills to 1 and aboutShop3 is
        // saved without the popup reopening.
        level.Player.MoneyVideo();
        Host.Step(2);
        Assert.False(popup.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("aboutShop3"));
        Assert.Equal(1f, level["MoneyProgress"].GetComponent<Image>().fillAmount, 3);
    }

    [Fact]
    public void J36_NoAnnouncementOnceEveryWeaponIsOwned()
    {
        // With AllWeapons set to yes, neither the popup nor either announcement key appears, even
        // at 12000.
        PlayerPrefs.SetString("AllWeapons", "yes");
        PlayerPrefs.SetInt("CountShops", 2);
        PlayerPrefs.SetInt("Money", 12000);
        var level = Level(3);
        Assert.False(level["backgroundShowNewWeapon"].activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("aboutThompson"));
        Assert.Equal(0, PlayerPrefs.GetInt("aboutShop3"));
    }

    [Fact]
    public void J38_EmergencySupplyStepsPricesAndGrantsTheBundle()
    {
        // One weapon, 2 small healths and 1 grenade: Part1 shows offers of x3 health and x2
        // grenades for 100, and with 500 both buttons can be pressed.
        PlayerPrefs.SetInt("Health_little", 2);
        PlayerPrefs.SetInt("GrenadeFire", 1);
        PlayerPrefs.SetInt("Money", 500);
        var level = Level(4);
        var popup = level["BackgroundShowEmergency"];
        level.Player.ShowingEmergency();
        Assert.True(popup.activeSelf);
        Assert.True(level["EmergencyPart1"].activeSelf);
        Assert.False(level["EmergencyPart0"].activeSelf);
        Assert.Equal("x3", Label(level, "Health_0/Count"));
        Assert.Equal("x2", Label(level, "Grenade_0/Count"));
        Assert.True(level["EmergencyPart1Button"].GetComponent<Button>().interactable);
        Assert.Equal("100", Label(level, "EmergencyPrice"));
        Assert.True(level["EmergencyPart2Button"].GetComponent<Button>().interactable);

        // Steppers: more health switches to Health_1 and 150, more grenades to 200, and fewer
        // grenades back to Grenade_0 and 150.
        level.Player.EmergencyMoreHealth();
        Assert.True(level["Health_1"].activeSelf && !level["Health_0"].activeSelf);
        Assert.Equal("150", Label(level, "EmergencyPrice"));
        level.Player.EmergencyMoreGrenade();
        Assert.Equal("200", Label(level, "EmergencyPrice"));
        level.Player.EmergencyLessGrenade();
        Assert.True(level["Grenade_0"].activeSelf);
        Assert.Equal("150", Label(level, "EmergencyPrice"));

        // Buying grants Health_big 1 and grenades 1 + 2 = 3, leaves Health_little at 2 and charges
        // 500 − 150 = 350, shown as −150. The popup closes within a second.
        level.Player.BuyEmergency();
        Assert.Equal(1, PlayerPrefs.GetInt("Health_big"));
        Assert.Equal("x1", Label(level, "health_big/0"));
        Assert.Equal(3, PlayerPrefs.GetInt("GrenadeFire"));
        Assert.Equal("x3", Label(level, "GrenadeFire/0"));
        Assert.Equal(2, PlayerPrefs.GetInt("Health_little"));
        Assert.Equal(350, PlayerPrefs.GetInt("Money"));
        Assert.Equal("-150", Label(level, "MoneyMinus/0"));
        Host.Run(1);
        Assert.False(popup.activeSelf);

        // The video grants the bundle without charging: Health_little 2 + 3 = 5 and grenades 3 + 2
        // = 5. Money stays 350, Ads becomes 1 and timeScale is 1.
        level.Player.ShowingEmergency();
        level.Player.EmergencyVideo();
        Host.Step();
        Assert.Equal(5, PlayerPrefs.GetInt("Health_little"));
        Assert.Equal("x5", Label(level, "health_little/0"));
        Assert.Equal(5, PlayerPrefs.GetInt("GrenadeFire"));
        Assert.Equal(350, PlayerPrefs.GetInt("Money"));
        Assert.Equal("1", PlayerPrefs.GetString("Ads"));
        Assert.Equal(1f, Time.timeScale);
        Host.Run(1);
        Assert.False(popup.activeSelf);

        // 40 does not cover the price of 50: the paid button is dimmed and cannot be pressed.
        PlayerPrefs.SetInt("Money", 40);
        level.Player.ShowingEmergency();
        Assert.False(level["EmergencyPart2Button"].GetComponent<Button>().interactable);
        Assert.Equal(0.5f, level["EmergencyPart2ButtonImage"].GetComponent<Image>().color.a);
        Host.Run(1);
        level.Player.CloseEmergency();
        Host.Run(1);
        Assert.False(popup.activeSelf);
    }

    [Fact]
    public void J38_WithTwoWeaponsTheBundleIsPricedAsBoughtCappedOffersAreFreeAndAmmoIsAdded()
    {
        // With a second weapon and 15 small healths, Part0 shows: a health offer of x0 with its
        // cap shown, 60 ammo and a price of 150.
        PlayerPrefs.SetString("firstWeapon", "Desert");
        PlayerPrefs.SetInt("Health_little", 15);
        PlayerPrefs.SetInt("Money", 500);
        var level = Level(4);
        level.Player.ShowingEmergency();
        Assert.True(level["EmergencyPart0"].activeSelf);
        Assert.Equal("x0", Label(level, "Health_2_0/Count"));
        Assert.True(level["Health_2_0/Cap"].activeSelf);
        Assert.Equal("x60", Label(level, "Weapon_2_0/Offer"));
        Assert.Equal("150", Label(level, "EmergencyPrice"));
        // The steppers move the one-weapon panel's offers; this panel's bundle and price stay.
        level.Player.EmergencyMoreHealth();
        // The price is unchanged after the stepper.
        Assert.Equal("150", Label(level, "EmergencyPrice"));

        // Ammo is held by the Shooting on the hero's child 1. Buying adds 60 to it and grenades 0
        // + 2 = 2, leaves health untouched and charges 500 − 150 = 350.
        int ammo = level.Player.transform.GetChild(1).GetComponent<Shooting>().allAmmo;
        level.Player.BuyEmergency();
        Assert.Equal(15, PlayerPrefs.GetInt("Health_little"));
        Assert.Equal(0, PlayerPrefs.GetInt("Health_big"));
        Assert.Equal(2, PlayerPrefs.GetInt("GrenadeFire"));
        Assert.Equal(ammo + 60, level.Player.transform.GetChild(1).GetComponent<Shooting>().allAmmo);
        Assert.Equal(350, PlayerPrefs.GetInt("Money"));
    }

    /// <summary>A hit takes the hero's health below 0 (regeneration still adds 0.5 after death); the lose screen shows a second later.</summary>
    static void Die(LevelScene level)
    {
        level.Player.health = -20;
        Host.Run(1.2f);
    }

    /// <summary>Runs the frames a scene load takes; a rebuilt level scene refills the same LevelScene.</summary>
    static void Loaded(int buildIndex)
    {
        // Eight steps cover the load, and the assert catches a load that went to a different
        // scene.
        Host.Step(8);
        Assert.Equal(buildIndex, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void J37_RewardedVideoPaysAdsMoneyAndRestartsWithTheBonus()
    {
        // AdsMoney 200 on top of 400: the video pays 600 and shows a green +200. It closes the ads
        // dialog, sets Ads to 1 and logs exactly one Ads analytics event whose ads value is "0".
        PlayerPrefs.SetInt("AdsMoney", 200);
        PlayerPrefs.SetInt("Money", 400);
        var level = Level(3);
        level["BackgroundShowAds"].SetActive(true);
        level.Player.MoneyVideo();
        Host.Step();
        Assert.Equal(600, PlayerPrefs.GetInt("Money"));
        Assert.Equal("+200", Label(level, "MoneyMinus/0"));
        Assert.Equal(Color.green, level["MoneyMinus/0"].GetComponent<Text>().color);
        Assert.False(level["BackgroundShowAds"].activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("1", PlayerPrefs.GetString("Ads"));
        Assert.Equal("Ads", Host.AnalyticsEvents.Single().Key);
        Assert.Equal("0", Host.AnalyticsEvents.Single().Value["ads"]);

        // After death the bonus reads +400$. RestartVideo sets Ads to 2 and reloads scene 3 with a
        // new Player, with 600 + 400 = 1000 saved and shown.
        Die(level);
        Assert.Equal("+400$", Label(level, "BonusLabel"));
        Assert.True(level["LoseItem4"].GetComponent<Button>().interactable);
        var old = level.Player;
        level.Player.RestartVideo();
        Assert.Equal("2", PlayerPrefs.GetString("Ads"));
        Loaded(3);
        Assert.NotSame(old, level.Player);
        Assert.Equal(1000, PlayerPrefs.GetInt("Money"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("1000", Label(level, "MoneyStatus/0"));
    }

    [Fact]
    public void J37_WithNoAdReadyNothingIsShownAndTheAdButtonsAreDisabled()
    {
        // With the ad API's rewardedVideoReady flag false, both video calls change nothing. Money,
        // timeScale and Ads stay as they were and no analytics event is logged.
        AppodealAds.Unity.Api.Appodeal.rewardedVideoReady = false;
        PlayerPrefs.SetInt("AdsMoney", 200);
        PlayerPrefs.SetInt("Money", 400);
        var level = Level(4);
        level.Player.MoneyVideo();
        level.Player.EmergencyVideo();
        Host.Step();
        Assert.Equal(400, PlayerPrefs.GetInt("Money"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("0", PlayerPrefs.GetString("Ads"));
        Assert.Empty(Host.AnalyticsEvents);

        // Both video buttons are dimmed to 0.5 alpha and cannot be pressed. After death, so is the
        // restart-video option, and RestartVideo keeps the same Player and money.
        level.Player.ShowingEmergency();
        foreach (string button in new[] { "EmergencyPart0Button", "EmergencyPart1Button" })
        {
            Assert.False(level[button].GetComponent<Button>().interactable);
            Assert.Equal(0.5f, level[button + "Image"].GetComponent<Image>().color.a);
        }

        Die(level);
        Assert.False(level["LoseItem4"].GetComponent<Button>().interactable);
        Assert.Equal(0.5f, level["BonusLabel"].GetComponent<Text>().color.a);
        Assert.Equal(0.5f, level["BonusImage"].GetComponent<Image>().color.a);
        var player = level.Player;
        level.Player.RestartVideo();
        Host.Step(8);
        Assert.Same(player, level.Player);
        Assert.Equal(400, PlayerPrefs.GetInt("Money"));
        Assert.Equal("0", PlayerPrefs.GetString("Ads"));
    }

    [Fact]
    public void J39_DeathRefundsAndShowsThePenalty()
    {
        // SallingMoney 300 is written after the load. At 0 health the hero dies, his child 0 and
        // its Shooting switch off, CountItems drops from 5 by the 2 on the scene label to 3, and
        // blood appears.
        PlayerPrefs.SetInt("Money", 400);
        PlayerPrefs.SetInt("CountItems", 5);
        PlayerPrefs.SetString("Blood", "red");
        var level = Level(3, scene => scene["ItemsCount/0"].GetComponent<Text>().text = "2");
        PlayerPrefs.SetInt("SallingMoney", 300);
        level.Player.health = 0;
        Host.Step(2);
        Assert.True(level.Player.isDie);
        Assert.False(level.Player.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(level.Player.transform.GetChild(0).GetComponent<Shooting>().enabled);
        Assert.Equal(3, PlayerPrefs.GetInt("CountItems"));
        Assert.True(GameObject.Find("Blood(Clone)").activeSelf);
        Assert.False(level["Lose"].activeSelf);
        // One second later the lose screen shows 400 + 300 = 700, a −100$ penalty in red and a
        // +400$ bonus, and timeScale is 0.
        Host.Run(1);
        Assert.True(level["Lose"].activeSelf);
        Assert.Equal(700, PlayerPrefs.GetInt("Money"));
        Assert.Equal("700", Label(level, "MoneyStatus/0"));
        Assert.Equal("-100$", Label(level, "PenaltyLabel"));
        Assert.Equal("+400$", Label(level, "BonusLabel"));
        Assert.Equal("-100$", Label(level, "ExitDieLabel"));
        Assert.Equal(Color.red, level["ExitDieLabel"].GetComponent<Text>().color);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void J39_PenaltyTiersFromNothingToTheTop()
    {
        // At 150 money the penalty reads Restart and the exit reads Yes, and restarting leaves the
        // money at 150. At 12000 the penalty is −2000$.
        PlayerPrefs.SetInt("Money", 150);
        var level = Level(3);
        Die(level);
        Assert.Equal("Restart", Label(level, "PenaltyLabel"));
        Assert.Equal("Yes", Label(level, "ExitDieLabel"));
        Assert.Equal("+500$", Label(level, "BonusLabel"));
        level.Player.Restart();
        Assert.Equal(150, PlayerPrefs.GetInt("Money"));

        PlayerPrefs.SetInt("Money", 12000);
        Loaded(3);
        Die(level);
        Assert.Equal("-2000$", Label(level, "PenaltyLabel"));
        Assert.Equal("+500$", Label(level, "BonusLabel"));
    }

    [Fact]
    public void J40_MenuDialogOpensClosesAndExitSavesAndLoadsTheMap()
    {
        // Scene 2 is registered with an empty builder as the exit's target.
        Host.RegisterScene(2, () => { });
        PlayerPrefs.SetInt("CountItems", 3);
        PlayerPrefs.SetString("BooBay", "yes");
        Hire(1, 80, "Weapon0");
        GameObject shopper = null;
        var level = Level(4, scene =>
        {
            scene["ItemsCount/0"].GetComponent<Text>().text = "2";
            shopper = UnityEngine.Object.Instantiate(scene.Level.newCharacter[0], new Vector3(10, 0, 10), Quaternion.identity);
        });
        var dialog = level["BackgroundExit"];
        var stick = level["JoystickLeft"].GetComponent<Joystick>();
        stick.isAction = true;
        // GetMenu opens the exit dialog, stops the left joystick and lights the Menu icon. A
        // second GetMenu leaves the window where it settled, and NoExitGame closes it and restores
        // the home icon.
        level.Player.GetMenu();
        Assert.True(dialog.activeSelf);
        Assert.False(stick.isAction);
        Assert.Equal("homeLight", level["Menu"].GetComponent<Image>().sprite.texture.name);
        Host.Run(1);
        var window = level["BackgroundExit/0"].transform.position;
        level.Player.GetMenu();
        Assert.Equal(window, level["BackgroundExit/0"].transform.position);
        level.Player.NoExitGame();
        Host.Run(1);
        Assert.False(dialog.activeSelf);
        Assert.Equal("home", level["Menu"].GetComponent<Image>().sprite.texture.name);

        // Exiting with 5 items shows the loading screen, hides the shopper, saves FirstGame no and
        // guard 1 at 60, and clears BooBay. Of the Date keys it keeps Date2 and clears Date3 and
        // Date4, then loads scene 2.
        PlayerPrefs.SetInt("CountItems", 5);
        foreach (int i in new[] { 2, 3, 4 }) PlayerPrefs.SetString("Date" + i, "01.01.2026");
        level.Player.securitys[0].GetComponent<BasePersonController>().life = 60;
        level.Player.ExitToMainMenu();
        Assert.True(level["BackgroundLoad"].activeSelf);
        Assert.False(shopper.activeSelf);
        Assert.Equal("no", PlayerPrefs.GetString("FirstGame"));
        Assert.Equal("", PlayerPrefs.GetString("BooBay"));
        Assert.Equal(60, PlayerPrefs.GetInt("BackgroundBuyRecruit_1hp"));
        Assert.Equal(new[] { "01.01.2026", "", "" }, new[] { 2, 3, 4 }.Select(i => PlayerPrefs.GetString("Date" + i)));
        Loaded(2);
    }

    [Fact]
    public void J40_FirstGameExitGoesBackToTheFirstGameAndBooBayToTheMap()
    {
        // On a fresh install, the normal exit loads scene 1 and FirstGame stays empty. The BooBay
        // exit loads scene 2 and sets FirstGameBooBay, but sets BooBay to yes only once FirstGame
        // is no.
        var level = Level(3);
        level.Player.ExitToMainMenu();
        Loaded(1);
        Assert.Equal("", PlayerPrefs.GetString("FirstGame"));

        level = Level(3);
        level.Player.ExitToMainMenuBooBay();
        Loaded(2);
        Assert.Equal("yes", PlayerPrefs.GetString("FirstGameBooBay"));
        Assert.Equal("", PlayerPrefs.GetString("BooBay"));

        PlayerPrefs.SetString("FirstGame", "no");
        level = Level(3);
        level.Player.ExitToMainMenuBooBay();
        Loaded(2);
        Assert.Equal("yes", PlayerPrefs.GetString("BooBay"));
    }

    [Fact]
    public void J40_AfterDeathRestartAndExitChargeThePenalty()
    {
        // After death at 700, GetMenu opens the death exit dialog instead of the normal one.
        // Restart charges 100, going 700 → 600 with a red −100, and reloads scene 5. Dying again
        // and exiting charges another 100, down to 500, and unpauses before scene 2 loads.
        PlayerPrefs.SetString("FirstGame", "no");
        PlayerPrefs.SetInt("Money", 700);
        var level = Level(5);
        Die(level);
        level.Player.GetMenu();
        Assert.True(level["BackgroundExitDie"].activeSelf);
        Assert.False(level["BackgroundExit"].activeSelf);
        level.Player.NoExitGameDie();
        Assert.False(level["BackgroundExitDie"].activeSelf);
        var old = level.Player;
        level.Player.Restart();
        Assert.Equal(600, PlayerPrefs.GetInt("Money"));
        Assert.Equal("-100", Label(level, "MoneyMinus/0"));
        Assert.Equal(Color.red, level["MoneyMinus/0"].GetComponent<Text>().color);
        Loaded(5);
        Assert.NotSame(old, level.Player);

        Die(level);
        level.Player.ExitToMainMenuDie();
        Assert.Equal(500, PlayerPrefs.GetInt("Money"));
        Assert.Equal("500", Label(level, "MoneyStatus/0"));
        Assert.Equal(1f, Time.timeScale);
        Loaded(2);
    }
}
