/*
 * Drives the hero's fighting on level scenes through PlayerPrefs and direct calls. Each test seeds
 * prefs, loads scene 3 or 4 through Level, and places enemies, pickups, blasts or rockets with the
 * helpers below. It then runs the host for set spans of game time and checks health, ammo, prefs,
 * pooled objects and UI. Level sets Difficulty and tags the hero's level audio before the scene's
 * first frames, so Playing can find sounds by tag. Pickup, Body and Blast build objects in the
 * shape the scripts look for: a tagged trigger under a root that gets switched off, tagged
 * colliders, and pooled explosions carrying their shooter.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Fighting on a level: guns, loadout, reload, pickups, fire, consumables, blasts, rockets, gates.</summary>
public class FightTests : GameTest
{
    /// <summary>
    /// Loads a level and runs its first frames, with the pooled sounds findable.
    /// </summary>
    static LevelScene Level(int buildIndex, Action<LevelScene> configure = null)
    {
        // Written before LevelScene.Load, so the value is in place for the scene being built;
        // every test here plays at 1.
        PlayerPrefs.SetFloat("Difficulty", 1f);
        var level = LevelScene.Load(buildIndex, scene =>
        {
            // Tagging the hero's level audio lets Playing find it with FindGameObjectsWithTag; it
            // is set inside the load callback, so it is in place before the two steps below.
            scene.Player.audioForLevel.tag = "Sound";
            configure?.Invoke(scene);
        });
        Host.Step(2);
        return level;
    }

    /// <summary>
    /// Takes the player's i-th child, so it assumes the guns' flash points are its first children
    /// in slot order, as the J16 loadout test checks by name.
    /// </summary>
    static Shooting Gun(LevelScene level, int i) => level.Player.transform.GetChild(i).GetComponent<Shooting>();

    static BasePersonController Man(LevelScene level, Vector3 at, float life = 100)
    {
        // Clones the level's first character prefab; life is overwritten after Instantiate, so a
        // test can give a man 15, 20 or 40 to land him in a different blast outcome.
        var man = Object.Instantiate(level.Level.newCharacter[0], at, Quaternion.identity).GetComponent<BasePersonController>();
        man.life = life;
        return man;
    }

    /// <summary>
    /// True when any Sound-tagged object's AudioSource is playing a clip of that name; it relies on
    /// the tag set in Level and on the test naming its clips.
    /// </summary>
    static bool Playing(string clip) =>
        GameObject.FindGameObjectsWithTag("Sound").Any(s => s.GetComponent<AudioSource>().isPlaying && s.GetComponent<AudioSource>().clip.name == clip);

    /// <summary>
    /// Direct children only, in hierarchy order; grandchildren are not included.
    /// </summary>
    static Transform[] Children(GameObject parent) =>
        Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i)).ToArray();

    /// <summary>The floating "+N" labels on the canvas.</summary>
    static string[] Labels(LevelScene level) =>
        Children(level.Canvas).Where(t => t.name == "Plus(Clone)").Select(t => t.GetComponent<Text>().text).ToArray();

    /// <summary>A pickup as the levels have it: a pooled root with the tagged trigger as its child, at hand height.</summary>
    static GameObject Pickup(string tag, Vector3 at, int money = 0)
    {
        var root = new GameObject("Pickup");
        // The trigger holds the tag the hero's scripts match, a 0.4 × 0.2 × 0.4 box and a sprite
        // named after the tag; money stays 0 unless given, and J27 expects a random sum in that
        // case.
        var trigger = new GameObject(tag, typeof(BoxCollider), typeof(SpriteRenderer), typeof(ForAmmoAndHealth));
        trigger.tag = tag;
        trigger.GetComponent<BoxCollider>().isTrigger = true;
        trigger.GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.2f, 0.4f);
        trigger.GetComponent<SpriteRenderer>().sprite = Sprite(tag);
        trigger.GetComponent<ForAmmoAndHealth>().money = money;
        // Parented with worldPositionStays false and raised 0.8, then the root is moved, so the
        // trigger ends 0.8 above the spot. The tests check root.activeSelf, since the pickup is
        // expected to switch off the root rather than the trigger.
        trigger.transform.SetParent(root.transform, false);
        trigger.transform.localPosition = new Vector3(0, 0.8f, 0);
        root.transform.position = at;
        return root;
    }

    /// <summary>Walks the hero onto a spot and lets the physics step run.</summary>
    static void WalkTo(LevelScene level, Vector3 at)
    {
        // A teleport, not a walk: the single Step afterward is what lets trigger contacts at the
        // new spot be handled, so each call costs one frame.
        level.Player.transform.position = at;
        Host.Step();
    }

    // ---- J15 -------------------------------------------------------------------------------

    [Fact]
    public void J15_AutoAimTurnsTheHeroWhoseShotsAndLaserHitTheEnemy()
    {
        PlayerPrefs.SetFloat("WeaponStore", 1);
        PlayerPrefs.SetString("AutoAim", "yes");
        PlayerPrefs.SetString("Laser", "yes");
        PlayerPrefs.SetString("firstWeapon", "M16");
        var level = Level(3, scene =>
        {
            scene.Player.needAmmo[0] = new AudioClip { name = "needAmmo" };
            scene.Player.needAmmo2 = new AudioClip { name = "needAmmo2" };
        });
        // The man stands 4 right and 6 ahead of the hero at the origin; after one step he is the
        // only entry in enemyOnScreen.
        var man = Man(level, new Vector3(4, 0.5f, 6));
        Host.Step();
        Assert.Equal(new[] { man.gameObject }, level.Level.enemyOnScreen);

        level.Player.StartShoot();
        Host.Run(1f);
        // A magazine of 30 less what is left gives the shots from one second of fire, 5 to 7. Each
        // shot takes 10 life, so 6 shots leave the man at 40.
        int shots = 30 - Gun(level, 0).curAmmo;
        Assert.InRange(shots, 5, 7);
        Assert.Equal(100 - 10 * shots, man.life);
        // Facing the man means a yaw of atan(4 / 6) ≈ 33.7 degrees, hence the 32 to 35 window.
        Assert.InRange(level.Player.transform.eulerAngles.y, 32f, 35f);
        // The laser's second point ends near the man, at (4, 6) in x and z.
        Vector3 end = level.Player.laser.GetPosition(1);
        Assert.InRange(end.x, 3.5f, 4.5f);
        Assert.InRange(end.z, 5.5f, 6.5f);
        level.Player.EndShoot();
        Assert.False(level.Player.isWeaponShoot);
        Assert.Null(level.Player.target);

        // The M16 was bought with no bullets left: holding the right stick asks for ammo.
        level.Player.NextWeapon();
        // No firstWeaponBulletsCount was set, so the M16 in the next slot has nothing to fire;
        // activating the right joystick then has to start both clips the test named in the setup.
        level.Player.joystick_right.Activate();
        Host.Step();
        Assert.True(Playing("needAmmo"));
        Assert.True(Playing("needAmmo2"));
    }

    [Fact]
    public void J15_TapFiresOnForAMomentAndTheLauncherFirstLetsGoOfTheCart()
    {
        PlayerPrefs.SetFloat("WeaponStore", 1);
        PlayerPrefs.SetString("secondWeapon", "weapons_Ico_5_2_bazooka");
        PlayerPrefs.SetInt("secondWeaponBulletsCount", 5);
        var level = Level(3);
        // A 0.2 s press is released, yet firing is still on 0.6 s later and off by 0.9 s; 20 to 24
        // rounds left of 30 means 6 to 10 shots over that span.
        level.Player.StartShoot();
        Host.Run(0.2f);
        level.Player.EndShoot();
        Host.Run(0.6f);
        Assert.True(level.Player.isWeaponShoot);
        Host.Run(0.3f);
        Assert.False(level.Player.isWeaponShoot);
        Assert.InRange(Gun(level, 0).curAmmo, 20, 24);

        // Walking onto the cart for one frame and calling CartTake makes the hero carry it before
        // the bazooka is picked.
        var cart = Object.Instantiate(level.CartPrefab("Cart", 9), new Vector3(5, 0, 0), Quaternion.identity);
        WalkTo(level, new Vector3(5, 0, 0));
        level.Player.CartTake();
        level.Player.NextWeapon();
        // With a cart in hand, the held gun is shown as HandGunCopy and the slot's own mesh stays
        // hidden.
        Assert.True(level["HandGunCopy"].activeSelf);
        Assert.False(level.Player.weapons[1].GetComponent<MeshRenderer>().enabled);
        // Half a second of holding fire with the cart in hand must leave the bazooka's 5 rounds
        // and isWeaponShoot untouched.
        level.Player.StartShoot();
        Host.Run(0.5f);
        Assert.False(level.Player.isWeaponShoot);
        Assert.Equal(5, Gun(level, 1).curAmmo);
        // That press let go of the cart instead; the next one fires.
        Assert.Null(cart.transform.parent);
        Assert.False(level.Player.isCart);
        level.Player.StartShoot();
        Host.Step(2);
        Assert.Equal(4, Gun(level, 1).curAmmo);
    }

    // ---- J16 -------------------------------------------------------------------------------

    [Fact]
    public void J16_LoadoutComesWithItsSavedAmmoAndSavesItBack()
    {
        // The weapons list comes out as Pistol, Desert, Uzi, with _revers stripped from the saved
        // slot names.
        PlayerPrefs.SetFloat("WeaponStore", 1.5f);
        PlayerPrefs.SetString("firstWeapon", "Desert_revers");
        PlayerPrefs.SetString("secondWeapon", "Uzi_revers");
        PlayerPrefs.SetInt("firstWeaponBulletsCount", 20);
        PlayerPrefs.SetInt("secondWeaponBulletsCount", 100);
        var level = Level(3);
        var player = level.Player;
        Assert.Equal(new[] { "Pistol", "Desert", "Uzi" }, player.weapons.Select(w => w.name));
        Assert.Equal(new[] { "FlashPoint0", "FlashPoint2", "FlashPoint5" },
            Children(player.gameObject).Where(t => t.GetComponent<Shooting>()).Select(t => t.name));
        // The pistol totals 1000 (45 + 955); Desert's 20 saved rounds all fit its magazine,
        // leaving 0 in reserve; Uzi's 100 split into a 45-round magazine and 55 in reserve.
        Assert.Equal((45, 955), (Gun(level, 0).curAmmo, Gun(level, 0).allAmmo));
        Assert.Equal((20, 0), (Gun(level, 1).curAmmo, Gun(level, 1).allAmmo));
        Assert.Equal((45, 55), (Gun(level, 2).curAmmo, Gun(level, 2).allAmmo));
        // The side buttons show the neighbouring guns: Uzi on the previous button and Desert, with
        // its _next sprite, on the next one.
        Assert.Equal("Uzi", level["prevWeaponImage/0"].GetComponent<Image>().sprite.name);
        Assert.Equal("Desert_next", level["nextWeaponImage/0"].GetComponent<Image>().sprite.name);

        player.NextWeapon();
        player.StartShoot();
        Host.Run(0.6f);
        player.EndShoot();
        // Rounds left = the saved 100 minus the rounds fired from the 45-round magazine; 5 shots,
        // for example, leave 40 loaded and 95 in all. PrevWeapon writes that total under both the
        // gun's ammo key and its slot key, and Desert's untouched 20 under its own keys.
        int left = 100 - (45 - Gun(level, 2).curAmmo);
        player.PrevWeapon();
        Assert.Equal(left, PlayerPrefs.GetInt("ammo_Uzi"));
        Assert.Equal(left, PlayerPrefs.GetInt("secondWeaponBulletsCount"));
        Assert.Equal(20, PlayerPrefs.GetInt("ammo_Desert"));
        Assert.Equal(20, PlayerPrefs.GetInt("firstWeaponBulletsCount"));
    }

    [Fact]
    public void J16_EitherSlotTakesTheReversedIconNames()
    {
        PlayerPrefs.SetFloat("WeaponStore", 1);
        PlayerPrefs.SetString("firstWeapon", "Uzi_revers");
        PlayerPrefs.SetString("secondWeapon", "Desert_revers");
        PlayerPrefs.SetInt("firstWeaponBulletsCount", 100);
        PlayerPrefs.SetInt("secondWeaponBulletsCount", 20);
        var player = Level(3).Player;
        // Swapping which slot holds Uzi and Desert leaves the gun order unchanged, so the order
        // follows the gun, not the slot.
        Assert.Equal(new[] { "Pistol", "Desert", "Uzi" }, player.weapons.Select(w => w.name));
        // The slot counts are zeroed after load. PrevWeapon must write 100 and 20 back to the
        // slots the guns came from, so saving follows each gun's slot even though the list order
        // differs.
        PlayerPrefs.SetInt("firstWeaponBulletsCount", 0);
        PlayerPrefs.SetInt("secondWeaponBulletsCount", 0);
        player.PrevWeapon();
        Assert.Equal((100, 20), (PlayerPrefs.GetInt("firstWeaponBulletsCount"), PlayerPrefs.GetInt("secondWeaponBulletsCount")));

        // The twin pistols in the second slot come with their fixed magazine.
        PlayerPrefs.SetString("firstWeapon", "M16");
        PlayerPrefs.SetString("secondWeapon", "Two_reverse");
        var level = Level(3);
        // The twin pistols arrive with 30 loaded and 970 in reserve, 1000 in all, though the
        // second slot still holds 20 from the write above.
        Assert.Equal(new[] { "Pistol", "M16", "Two" }, level.Player.weapons.Select(w => w.name));
        Assert.Equal((30, 970), (Gun(level, 2).curAmmo, Gun(level, 2).allAmmo));
    }

    // ---- J17 -------------------------------------------------------------------------------

    [Fact]
    public void J17_NextAndPrevWeaponSwapGunIconsAndAnimation()
    {
        PlayerPrefs.SetFloat("WeaponStore", 1);
        PlayerPrefs.SetString("firstWeapon", "weapons_Ico_3_1_shotgun");
        PlayerPrefs.SetString("secondWeapon", "weapons_Ico_2_3_ak47");
        PlayerPrefs.SetInt("firstWeaponBulletsCount", 100);
        PlayerPrefs.SetInt("secondWeaponBulletsCount", 100);
        var level = Level(3);
        var player = level.Player;
        string Icon(string name) => level[name].GetComponent<Image>().sprite.name;

        // From the pistol, NextWeapon lands on index 2, the second slot's gun, and two PrevWeapon
        // calls from there end on index 1. So the two buttons walk the three guns in opposite
        // directions, wrapping around.
        player.NextWeapon();
        Assert.True(player.weapons[2].activeSelf && !player.weapons[0].activeSelf);
        // Switching moves flashpoint to the gun's FlashPoint8, turns it on and takes the laser
        // from the gun's own LineRenderer; the animator's Weapon_number is 8 here and 4 on the
        // rifle.
        Assert.Equal("FlashPoint8", player.flashpoint.name);
        Assert.True(player.flashpoint.activeSelf);
        Assert.Same(player.weapons[2].GetComponent<LineRenderer>(), player.laser);
        Assert.Equal(("AutoGun", "AutoGun_ammo", "Rifle", "Pistol_next"),
            (Icon("weaponImage"), Icon("ammo"), Icon("prevWeaponImage/0"), Icon("nextWeaponImage/0")));
        Assert.Equal(8, player.animator.GetInteger("Weapon_number"));

        player.PrevWeapon();
        player.PrevWeapon();
        Assert.True(player.weapons[1].activeSelf);
        Assert.Equal(("Rifle", "Pistol", "AutoGun_next"), (Icon("weaponImage"), Icon("prevWeaponImage/0"), Icon("nextWeaponImage/0")));
        Assert.Equal(4, player.animator.GetInteger("Weapon_number"));
        // After the switches the reload image reads full.
        Assert.Equal(1f, level["ReloadImage"].GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void J17_DoubleAndShotgunShareTheLargerAmmoTotal()
    {
        PlayerPrefs.SetFloat("WeaponStore", 1);
        PlayerPrefs.SetString("firstWeapon", "Double");
        PlayerPrefs.SetString("secondWeapon", "weapons_Ico_3_1_shotgun");
        PlayerPrefs.SetInt("firstWeaponBulletsCount", 100);
        PlayerPrefs.SetInt("secondWeaponBulletsCount", 60);
        var level = Level(3);
        level.Player.PrevWeapon();
        // The double gun saved 100 and the shotgun 60. After load and a switch, both guns hold 100
        // rounds, the larger of the two, counted as magazine plus reserve.
        Assert.Equal(100, Gun(level, 2).allAmmo + Gun(level, 2).curAmmo);
        Assert.Equal(100, Gun(level, 1).allAmmo + Gun(level, 1).curAmmo);
    }

    // ---- J18 -------------------------------------------------------------------------------

    [Fact]
    public void J18_ReloadEmptiesTheMagazineIntoTheReserveAndTheGunRefills()
    {
        PlayerPrefs.SetFloat("WeaponStore", 1);
        var level = Level(3);
        var gun = Gun(level, 0);
        gun.curAmmo = 12;
        gun.allAmmo = 70;
        // Reload first empties the magazine into the reserve (12 + 70 = 82) and zeroes it. Between
        // 1.4 and 1.6 s later the gun takes a full 30 back out, leaving 52.
        level.Player.ReloadWeapon();
        Assert.Equal((0, 82), (gun.curAmmo, gun.allAmmo));
        Host.Run(1.4f);
        Assert.Equal(0, gun.curAmmo);
        Host.Run(0.2f);
        Assert.Equal((30, 52), (gun.curAmmo, gun.allAmmo));
    }

    [Fact]
    public void J18_NothingWhileReloadingAndSetNormAmmoRestartsTheReload()
    {
        PlayerPrefs.SetFloat("WeaponStore", 1);
        var level = Level(3);
        var gun = Gun(level, 0);
        level["AmmoNorm"].SetActive(false);
        gun.curAmmo = 12;
        // With isReload already set the call does nothing: 12 stay loaded and the reserve keeps
        // its default 970.
        gun.isReload = true;
        level.Player.ReloadWeapon();
        Assert.Equal((12, 970), (gun.curAmmo, gun.allAmmo));

        gun.isReload = false;
        level.Player.ReloadWeapon();
        Host.Run(1f);
        Assert.True(gun.isReload);
        // SetNormAmmo brings AmmoNorm back and starts the reload over. 2 s after the first start
        // the magazine is still empty, though a reload takes under 1.6 s, and it fills 0.6 s
        // later.
        level.Player.SetNormAmmo();
        Assert.True(level["AmmoNorm"].activeSelf);
        Host.Run(1f);
        Assert.Equal(0, gun.curAmmo);
        Host.Run(0.6f);
        Assert.Equal(30, gun.curAmmo);
    }

    // ---- J26, J27 --------------------------------------------------------------------------

    [Fact]
    public void J26_HealthPacksHealAndAmmoCratesFeedTheirWeapon()
    {
        PlayerPrefs.SetFloat("WeaponStore", 1);
        PlayerPrefs.SetString("firstWeapon", "weapons_Ico_2_3_ak47");
        PlayerPrefs.SetInt("firstWeaponBulletsCount", 100);
        var level = Level(4);
        var player = level.Player;
        // At full health the hero walks over the pack, and it stays active.
        var full = Pickup("healthUp", new Vector3(3, 0, 0));
        WalkTo(level, new Vector3(3, 0, 0));
        Assert.True(full.activeSelf);

        // 70 + 50 would pass 100, so health stops at 100 while the label still shows the pack's
        // +50.
        player.health = 70;
        var big = Pickup("healthUp", new Vector3(6, 0, 0));
        WalkTo(level, new Vector3(6, 0, 0));
        Assert.Equal(100, player.health);
        Assert.False(big.activeSelf);
        Assert.Equal(new[] { "+50" }, Labels(level));

        // The small pack adds 25: 60 → 85.
        player.health = 60;
        var mini = Pickup("healthUpMini", new Vector3(9, 0, 0));
        WalkTo(level, new Vector3(9, 0, 0));
        Assert.Equal(85, player.health);
        Assert.False(mini.activeSelf);

        // The ak47's 100 saved rounds load as 30 plus 70 in reserve, so allAmmo above 70 is what
        // the crate gave. It is expected to be even and from 6 to 24, and shown as a +N label.
        var crate = Pickup("ammoAK", new Vector3(12, 0, 0));
        WalkTo(level, new Vector3(12, 0, 0));
        int added = Gun(level, 1).allAmmo - 70;
        Assert.InRange(added, 6, 24);
        Assert.Equal(0, added % 2);
        Assert.False(crate.activeSelf);
        Assert.Contains("+" + added, Labels(level));
    }

    [Fact]
    public void J27_CashAddsMoneyAndEveryThousandBringsABombWoman()
    {
        PlayerPrefs.SetInt("Money", 500);
        var level = Level(3);
        // LevelMoney is set after loading to sit 20 short of 1000. The 60-dollar pickup takes it
        // to 1040, which resets it to 0 rather than 40 and spawns a bomb woman at (0, 0, 20) with
        // her second child active.
        PlayerPrefs.SetInt("LevelMoney", 980);
        var cash = Pickup("ammoBaks", new Vector3(3, 0, 0), 60);
        WalkTo(level, new Vector3(3, 0, 0));
        Assert.Equal(560, PlayerPrefs.GetInt("Money"));
        Assert.Equal(0, PlayerPrefs.GetInt("LevelMoney"));
        Assert.Equal("560", level["MoneyStatus/0"].GetComponent<Text>().text);
        Assert.Equal("+60", level["MoneyMinus/0"].GetComponent<Text>().text);
        Assert.False(cash.activeSelf);
        var bomb = GameObject.Find("BombWoman(Clone)");
        Assert.Equal(new Vector3(0, 0, 20), bomb.transform.position);
        Assert.True(bomb.transform.GetChild(1).gameObject.activeSelf);

        // A pickup with money 0 gives a random sum, expected 33 to 65, added both to Money and to
        // the fresh LevelMoney.
        Pickup("ammoBaks", new Vector3(6, 0, 0));
        WalkTo(level, new Vector3(6, 0, 0));
        Assert.InRange(PlayerPrefs.GetInt("LevelMoney"), 33, 65);
        Assert.Equal(560 + PlayerPrefs.GetInt("LevelMoney"), PlayerPrefs.GetInt("Money"));
    }

    // ---- J28, J29 --------------------------------------------------------------------------

    [Fact]
    public void J28_FireBurnsTheHeroForFifteenSecondsWithoutStacking()
    {
        var level = Level(3);
        var player = level.Player;
        // Two fire pickups touched in turn still leave one Fire(Clone) child on the hero, so
        // burning does not stack.
        Pickup("Fire", new Vector3(3, 0, 0));
        WalkTo(level, new Vector3(3, 0, 0));
        Assert.True(player.isFire);
        WalkTo(level, Vector3.zero);
        Pickup("Fire", new Vector3(-3, 0, 0));
        WalkTo(level, new Vector3(-3, 0, 0));
        WalkTo(level, Vector3.zero);
        Assert.Single(Children(player.gameObject), t => t.name == "Fire(Clone)");
        // Five seconds of burning bring health from 100 to 80–86, and the material of the first
        // hero's mesh has its red channel below 1.
        Host.Run(5f);
        Assert.InRange(player.health, 80f, 86f);
        Assert.True(player.heroes[0].transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().material.color.r < 1f);
        // After 15 s in all the fire is out and health sits at 54–57, about 43 to 46 lost.
        Host.Run(10f);
        Assert.False(player.isFire);
        Assert.InRange(player.health, 54f, 57f);
    }

    [Fact]
    public void J28_AHealPutsTheFireOut()
    {
        // One small medkit, used after a second of burning, brings health back to 100 and puts the
        // fire out; the Fire(Clone) child is gone one step later.
        PlayerPrefs.SetInt("Health_little", 1);
        var level = Level(3);
        Pickup("Fire", new Vector3(3, 0, 0));
        WalkTo(level, new Vector3(3, 0, 0));
        WalkTo(level, Vector3.zero);
        Host.Run(1f);
        level.Player.UseHealthLittle();
        Host.Step();
        Assert.False(level.Player.isFire);
        Assert.DoesNotContain(Children(level.Player.gameObject), t => t.name == "Fire(Clone)");
        Assert.Equal(100f, level.Player.health);
    }

    [Fact]
    public void J29_ConsumablesHealPlaceAMineAndThrowGrenades()
    {
        foreach (string key in new[] { "Health_little", "Health_big", "Mine", "GrenadeFire" })
            PlayerPrefs.SetInt(key, 2);
        PlayerPrefs.SetInt("GrenadeFlash", 1);
        var level = Level(3);
        var player = level.Player;
        string Count(string button) => level[button + "/0"].GetComponent<Text>().text;

        // 30 + 25 = 55 from the small kit, then 55 + 50 = 105, capped to 100 by the big one; each
        // button's label and pref drop from 2 to 1.
        player.health = 30;
        player.UseHealthLittle();
        Assert.Equal(55f, player.health);
        player.UseHealthBig();
        Assert.Equal(100f, player.health);
        Assert.Equal(("x1", "x1"), (Count("health_little"), Count("health_big")));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Health_little"), PlayerPrefs.GetInt("Health_big")));

        WalkTo(level, new Vector3(10, 0, 0));
        // The mine goes down where the hero stands, at (10, 0.1, 0).
        player.UseMine();
        var mine = GameObject.Find("MinePlaced(Clone)");
        Assert.Equal(new Vector3(10, 0.1f, 0), mine.transform.position);
        Assert.Equal("x1", Count("Mine"));
        WalkTo(level, Vector3.zero);
        // A man with life 40 is placed on the mine after the hero has left. Within two frames the
        // mine is gone, the man lies dead and Kills reads 1.
        var stepper = Man(level, new Vector3(10, 0.5f, 0), 40);
        Host.Step(2);
        Assert.False(mine.activeSelf);
        Assert.True(stepper.onFloar);
        Assert.Equal(1, PlayerPrefs.GetInt("Kills"));

        // The target stands 12.5 ahead with his agent at speed 0, so he stays put. The flash
        // grenade was the last one, so its button hides and its count drops to 0; within 2.2 s the
        // target is knocked onto his back.
        var target = Man(level, new Vector3(0, 0.5f, 12.5f));
        target.GetComponent<NavMeshAgent>().speed = 0f;
        player.UseGrenadeFire();
        player.UseGrenadeFlash();
        Assert.Equal("x1", Count("GrenadeFire"));
        Assert.False(level["GrenadeFlash"].activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("GrenadeFlash"));
        Host.Run(2.2f);
        Assert.True(target.isOnBack);
    }

    [Fact]
    public void J29_NothingWhenNoneLeftOrCoolingDown()
    {
        PlayerPrefs.SetInt("Mine", 2);
        PlayerPrefs.SetInt("Health_little", 2);
        var level = Level(3);
        var player = level.Player;
        player.health = 40;
        // No big kit or fire grenade was granted, so both calls change nothing: health stays 40
        // and no thrown grenade appears.
        player.UseHealthBig();
        player.UseGrenadeFire();
        Assert.Equal(40f, player.health);
        Assert.Equal(0, PlayerPrefs.GetInt("Health_big"));
        Assert.Null(GameObject.Find("GrenadeFireThrown(Clone)"));

        // Two calls in the same frame use only one item each: 40 + 25 = 65, with one kit and one
        // mine left. After 2.1 s the next mine can be placed, emptying the count and hiding its
        // button.
        player.UseHealthLittle();
        player.UseHealthLittle();
        player.UseMine();
        player.UseMine();
        Assert.Equal(65f, player.health);
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Health_little"), PlayerPrefs.GetInt("Mine")));
        Host.Run(2.1f);
        player.UseMine();
        Assert.Equal(0, PlayerPrefs.GetInt("Mine"));
        Assert.False(level["Mine"].activeSelf);
    }

    [Fact]
    public void J29_HealthRegeneratesAndAMedkitIsUsedBelowAFifth()
    {
        PlayerPrefs.SetInt("Health_big", 1);
        var level = Level(3);
        var player = level.Player;
        player.health = 50;
        // From 50, 4.05 s of regeneration add 1.5 to 2 points.
        Host.Run(4.05f);
        Assert.InRange(player.health, 51.5f, 52f);

        // 19 is under a fifth of 100, so one frame is enough for the big kit to be used on its
        // own: 19 + 50 = 69, and the kit is used up.
        player.health = 19;
        Host.Step();
        Assert.Equal(69f, player.health);
        Assert.Equal(0, PlayerPrefs.GetInt("Health_big"));
        Assert.False(level["health_big"].activeSelf);
    }

    // ---- J30-J32 ---------------------------------------------------------------------------

    static GameObject Blast(LevelScene level, Vector3 at, GameObject whoShoot)
    {
        // whoShoot is assigned on the object Spawn returns, after it is placed; tests pass null
        // for a blast with no shooter.
        var blast = GameObjectPool.Spawn(level.Explosion, at, Quaternion.identity);
        blast.GetComponent<Explosion>().whoShoot = whoShoot;
        return blast;
    }

    static GameObject Body(string name, string tag, Vector3 at, params Type[] components)
    {
        // A BoxCollider is always appended after any listed components.
        var body = new GameObject(name, components.Append(typeof(BoxCollider)).ToArray());
        body.tag = tag;
        body.transform.position = at;
        return body;
    }

    [Fact]
    public void J30_BlastKillsGibsKnocksDownThrowsChainsAndCounts()
    {
        PlayerPrefs.SetString("Physic", "yes");
        var level = Level(3);
        // Around a blast at (10, 0, 10), killed and gibbed stand 1 away with life 40 and 15, and
        // downed stands 2 away with 100. The mine and cart lie 1.5 away, and the kettle and gas
        // balloon about 2.1 away on the diagonal.
        var killed = Man(level, new Vector3(11, 0.5f, 10), 40);
        var gibbed = Man(level, new Vector3(9, 0.5f, 10), 15);
        var downed = Man(level, new Vector3(10, 0.5f, 12));
        var mine = Object.Instantiate(level.Player.prefMine, new Vector3(10, 0, 8.5f), Quaternion.identity);
        var cart = Object.Instantiate(level.CartPrefab("Cart", 9), new Vector3(12, 0, 8.5f), Quaternion.identity);
        var item = Body("Kettle", "ItemForExplosion", new Vector3(8.5f, 0, 11.5f), typeof(Rigidbody));
        var gas = Body("Gas", "GasBallon", new Vector3(8.5f, 0, 8.5f), typeof(Health));
        gas.GetComponent<Health>().explosion = level.Explosion;

        var blast = Blast(level, new Vector3(10, 0, 10), level.Player.gameObject);
        Host.Step(3);
        // The blast deals 50 here: 40 − 50 = −10 for the killed man and 100 − 50 = 50 for the
        // downed one. He survives lying on his back with his script off and the hero, the shooter,
        // as his target.
        Assert.True(killed.onFloar);
        Assert.Equal(-10f, killed.life);
        Assert.False(gibbed.personPartBody.activeSelf);
        Assert.True(gibbed.onFloar);
        Assert.Equal(50f, downed.life);
        Assert.True(downed.isOnBack && !downed.enabled && !downed.onFloar);
        Assert.Same(level.Player.gameObject, downed.target);
        Assert.NotEqual(Vector3.zero, downed.GetComponent<Rigidbody>().velocity);
        // Two kills, with the gibbed man counted as a headshot, and Tasks1_4 matching the kills.
        Assert.Equal((2, 1, 2), (PlayerPrefs.GetInt("Kills"), PlayerPrefs.GetInt("Headshots"), PlayerPrefs.GetInt("Tasks1_4")));
        // The blast reaches other things too: the mine is set off, the cart becomes a loose
        // physics body, the kettle is thrown, and the gas balloon goes off with the hero recorded
        // as its shooter.
        Assert.False(mine.activeSelf);
        Assert.False(cart.GetComponent<Rigidbody>().isKinematic || cart.GetComponent<BoxCollider>().isTrigger);
        Assert.NotEqual(Vector3.zero, cart.GetComponent<Rigidbody>().velocity);
        Assert.NotEqual(Vector3.zero, item.GetComponent<Rigidbody>().velocity);
        Assert.False(gas.activeSelf);
        Assert.Same(level.Player.gameObject, gas.GetComponent<Health>().whoShoot);

        // After 1.5 s the blast is back in the pool. The next Spawn returns the same object, which
        // deals its 50 again with no shooter.
        Host.Run(1.5f);
        Assert.False(blast.activeSelf);
        var next = Man(level, new Vector3(30, 0.5f, 10));
        Assert.Same(blast, Blast(level, new Vector3(30, 0, 10), null));
        Assert.Equal(50f, next.life);

        // About 5.5 s after the blast, the downed man is back on his feet with his script running.
        Host.Run(4f);
        Assert.True(downed.enabled && !downed.isOnBack && !downed.isExploid);
    }

    [Fact]
    public void J30_DownedDeadAndWetAreLeftAloneAndLifeTwentyIsImmune()
    {
        var level = Level(3);
        // The man with life 20 is left alone, as are a man and the hero in water; damage is
        // lowered to 10 on the prefab before spawning.
        var twenty = Man(level, new Vector3(11, 0.5f, 10), 20);
        var wet = Man(level, new Vector3(9, 0.5f, 10));
        wet.isWater = true;
        level.Player.isWater = true;
        level.Explosion.GetComponent<Explosion>().damage = 10;
        Blast(level, new Vector3(10, 0, 10), level.Player.gameObject);
        // The second blast is 1 from the hero and has no shooter; being in water, he keeps 100
        // health and his Sample stays enabled.
        Blast(level, new Vector3(1, 0, 0), null);
        Host.Step(2);
        Assert.Equal((20f, 100f, 100f), (twenty.life, wet.life, level.Player.health));
        Assert.True(twenty.enabled && wet.enabled && level.Player.GetComponent<Sample>().enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("Kills"));
    }

    [Fact]
    public void J31_PlayersRocketBlowsUpOnTheEnemyWithGrenadeDamage()
    {
        PlayerPrefs.SetFloat("WeaponStore", 1);
        PlayerPrefs.SetFloat("GrenadeDamage", 1.5f);
        PlayerPrefs.SetString("secondWeapon", "weapons_Ico_5_2_bazooka");
        PlayerPrefs.SetInt("secondWeaponBulletsCount", 1);
        var level = Level(3);
        // The man is 5.5 ahead of the hero at the origin. Ten frames after the single rocket is
        // fired, the blast sits at z 4.5–6.5 with 75 damage, more than the man's 60 life, and the
        // magazine is empty.
        var man = Man(level, new Vector3(0, 0.5f, 5.5f), 60);
        level.Player.NextWeapon();
        level.Player.StartShoot();
        Host.Step(10);
        var blast = GameObject.Find("ExplosionGrenade(Clone)");
        Assert.Equal(75, blast.GetComponent<Explosion>().damage);
        Assert.InRange(blast.transform.position.z, 4.5f, 6.5f);
        // GameObject converts to bool, so this checks that no Rocket(Clone) is found.
        Assert.False(GameObject.Find("Rocket(Clone)"));
        Assert.True(man.onFloar);
        Assert.Equal(1, PlayerPrefs.GetInt("Kills"));
        Assert.Equal(0, Gun(level, 1).curAmmo);
    }

    [Fact]
    public void J31_RocketsHitConcreteOrTheScreenEdgeOrVanishAfterTenSeconds()
    {
        PlayerPrefs.SetFloat("GrenadeDamage", 1f);
        // Tagging the explosion prefab Blast lets the test count live blasts.
        var level = Level(3, scene => scene.Explosion.tag = "Blast");
        var man = Man(level, new Vector3(-30, 0.5f, 0));
        var wall = Body("Wall", "Concrete", new Vector3(30, 1, 10));
        wall.GetComponent<BoxCollider>().size = new Vector3(2, 2, 1);
        GameObject Rocket(Vector3 at, float yaw, GameObject whoShoot)
        {
            var rocket = GameObjectPool.Spawn(level.Rocket, at, Quaternion.Euler(0, yaw, 0));
            rocket.GetComponent<RocketFly>().whoShoot = whoShoot;
            return rocket;
        }
        // Three rockets: one fired by the man at x = −30 heading +z with nothing in its way, one
        // fired by the man at (30, 1, 20) turned 180 toward the wall whose near face is at z 10.5,
        // and one fired by the hero heading +z from near the origin.
        var lost = Rocket(new Vector3(-30, 1, 2), 0, man.gameObject);
        var walled = Rocket(new Vector3(30, 1, 20), 180, man.gameObject);
        var own = Rocket(new Vector3(0, 1, 2), 0, level.Player.gameObject);
        Host.Step(12);
        Assert.False(walled.activeSelf || own.activeSelf);
        // Sorted by x, the hero's blast (x 0) comes first and lies past the top of the camera
        // view, viewport y 1 to 1.5; the walled one (x 30) sits at z 10 to 10.5, against the wall.
        var blasts = GameObject.FindGameObjectsWithTag("Blast").Select(b => b.transform.position).OrderBy(p => p.x).ToArray();
        Assert.Equal(2, blasts.Length);
        Assert.InRange(level.Camera.WorldToViewportPoint(blasts[0]).y, 1f, 1.5f);
        Assert.InRange(blasts[1].z, 10f, 10.5f);

        // The man's stray rocket is still flying 2 s later, with both blasts gone; only after
        // about ten seconds does it vanish, and it leaves no blast.
        Host.Run(2f);
        Assert.True(lost.activeSelf);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Blast"));
        Host.Run(8f);
        Assert.False(lost.activeSelf);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Blast"));
    }

    [Fact]
    public void J32_BlownOverHeroGetsUpWithinFourSeconds()
    {
        var level = Level(3);
        var player = level.Player;
        var body = player.GetComponent<Rigidbody>();
        // The legs collider is the first hero's FatWoman_Bottom capsule.
        var legs = level.Heroes[0].transform.Find("FatWoman_Bottom").GetComponent<CapsuleCollider>();
        player.StartShoot();
        // A blast 1.5 to the hero's side with no shooter takes his health from 100 to 50 and
        // throws him. His Sample, the agent and the legs collider go off, and his body becomes a
        // solid physics body moving toward −x, away from the blast.
        Blast(level, new Vector3(1.5f, 0, 0), null);
        Host.Step(2);
        Assert.Equal(50f, player.health);
        Assert.False(player.GetComponent<Sample>().enabled || body.isKinematic || legs.enabled || player.GetComponent<NavMeshAgent>().enabled);
        Assert.False(player.GetComponent<BoxCollider>().isTrigger);
        Assert.False(player.joystick.raycastTarget);
        Assert.True(body.velocity.x < 0);

        // At 1.9 s he is still down and no longer firing, though StartShoot was called before the
        // blast. By 2.1 s he is standing with the physics undone and the get-up animation set.
        Host.Run(1.9f);
        Assert.False(legs.enabled || player.isWeaponShoot);
        Host.Run(0.2f);
        Assert.True(legs.enabled && body.isKinematic && player.GetComponent<BoxCollider>().isTrigger && player.GetComponent<NavMeshAgent>().enabled);
        Assert.True(player.animator.GetBool("GetUpFromBack"));
        // The joystick takes touches again only about a second after he stands, and Sample comes
        // back another second later.
        Assert.False(player.joystick.raycastTarget);
        Host.Run(1f);
        Assert.True(player.joystick.raycastTarget);
        Assert.False(player.animator.GetBool("GetUpFromBack") || player.GetComponent<Sample>().enabled);
        Host.Run(1f);
        Assert.True(player.GetComponent<Sample>().enabled);
    }

    // ---- J42 -------------------------------------------------------------------------------

    [Fact]
    public void J42_GatesOpenForAWalkerOrAnEnemyAndCloseWhenOneLeaves()
    {
        var level = Level(3);
        // A trigger 4 wide, 2 high and 2 deep at z 10, with a RailGate Animation under each of
        // Zakr_right and Zakr_left; OpenEntrance is added after the rails exist.
        var gate = new GameObject("Entrance", typeof(BoxCollider));
        gate.GetComponent<BoxCollider>().isTrigger = true;
        gate.GetComponent<BoxCollider>().size = new Vector3(4, 2, 2);
        gate.transform.position = new Vector3(0, 0, 10);
        Animation Rail(string side)
        {
            var rail = new GameObject("RailGate", typeof(Animation));
            rail.transform.SetParent(new GameObject(side).transform, false);
            rail.transform.parent.SetParent(gate.transform, false);
            return rail.GetComponent<Animation>();
        }
        var right = Rail("Zakr_right");
        var left = Rail("Zakr_left");
        gate.AddComponent<OpenEntrance>();
        Host.Step();

        // The hero entering opens both rails.
        WalkTo(level, new Vector3(0, 0, 10));
        Assert.True(right.IsPlaying("OpenEntranceRight") && left.IsPlaying("OpenEntranceLeft"));
        // The man steps in and out while the hero stays inside. His leaving plays the close
        // animations, and on the next frame the hero's presence opens them again.
        var man = Man(level, new Vector3(1, 0.5f, 10));
        Host.Step();
        man.transform.position = new Vector3(1, 0.5f, 20);
        Host.Step();
        Assert.True(right.IsPlaying("CloseEntranceRight") && left.IsPlaying("CloseEntranceLeft"));
        Host.Step();
        Assert.True(right.IsPlaying("OpenEntranceRight"));
        // With the hero gone and the man away, the rails close.
        WalkTo(level, Vector3.zero);
        Assert.True(right.IsPlaying("CloseEntranceRight"));

        // Carrying a cart, the hero walks into the gate and it stays closed; the man entering
        // still opens it.
        var cart = Object.Instantiate(level.CartPrefab("Cart", 9), new Vector3(5, 0, 0), Quaternion.identity);
        WalkTo(level, new Vector3(5, 0, 0));
        level.Player.CartTake();
        WalkTo(level, new Vector3(0, 0, 10));
        Host.Step();
        Assert.True(right.IsPlaying("CloseEntranceRight"));
        man.transform.position = new Vector3(1, 0.5f, 10);
        Host.Step();
        Assert.True(right.IsPlaying("OpenEntranceRight"));
    }
}
