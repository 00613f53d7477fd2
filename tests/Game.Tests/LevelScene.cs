/*
 * Builds a playable level scene entirely in code for the tests. Load registers a callback with
 * Host under the build index and loads that index; the callback runs Build and then the test's
 * configure, so configure sees every object and can override controller fields. Build lays out the
 * camera and canvas HUD, the emergency offers, the joysticks and the effect prefabs. BuildPlayer
 * then wires the PlayerController, and BuildLevel wires the LevelController. Objects made through
 * Make are kept in Objects by name and reached with the indexer, while Child and Prefab objects
 * are reachable only through their parents or the fields that hold them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A level scene built in code: the hero and the HUD objects PlayerController looks up, the level
/// controller with its spawn points and prefabs, and the prefabs of people, carts and effects.
/// Only what Awake, Start and Update read is built; a test adds the rest in its configure step,
/// which runs inside the scene build, before any Awake.
/// </summary>
public class LevelScene
{
    /// <summary>
    /// Thirteen weapons, indexed by weapon_number; index 10 (Launcher) gets the rocket and the
    /// flash point FlashPointLauncher, and index 12 (Two) gets FlashPointTwo and a TwoPistols
    /// model.
    /// </summary>
    public static readonly string[] WeaponNames =
        { "Pistol", "Revolver", "Desert", "Double", "Rifle", "Uzi", "Thompson", "M16", "AutoGun", "Gattling", "Launcher", "Gold_AK", "Two" };

    /// <summary>
    /// Filled in by Build: the two controllers, the HUD canvas, the camera, the two hero models
    /// (Heroes[h] is Hero0 or Hero1) and the shared explosion and rocket prefabs.
    /// </summary>
    public PlayerController Player;
    public LevelController Level;
    public GameObject Canvas;
    public Camera Camera;
    public GameObject[] Heroes = new GameObject[2];
    public GameObject Explosion;
    public GameObject Rocket;
    /// <summary>Every object built by name, so hidden ones stay reachable.</summary>
    public readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();

    /// <summary>
    /// Looks up an object made with Make; a name never registered throws KeyNotFoundException.
    /// </summary>
    public GameObject this[string name] => Objects[name];

    /// <summary>Builds and loads the scene with the given build index.</summary>
    public static LevelScene Load(int buildIndex, Action<LevelScene> configure = null)
    {
        // The fields of this object are filled by the build callback registered below, not by this
        // constructor.
        var scene = new LevelScene();
        Host.RegisterScene(buildIndex, () =>
        {
            scene.Build();
            // configure runs after Build, so values it sets, such as pManCap, overwrite the
            // defaults Build wrote.
            configure?.Invoke(scene);
        });
        Host.LoadScene(buildIndex);
        return scene;
    }

    public GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var g = new GameObject(name, components);
        // A null parent leaves the object at the scene root; parenting with worldPositionStays
        // false places it at the parent's origin.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        // Indexer assignment, so a repeated name silently replaces the earlier entry instead of
        // throwing.
        Objects[name] = g;
        return g;
    }

    /// <summary>A HUD element: the named object with numbered children holding the given components.</summary>
    GameObject Ui(string name, Type[] own, params Type[][] children)
    {
        // Parented to Canvas, so Build must create Canvas before the first Ui call.
        var g = Make(name, Canvas, own);
        g.AddComponent<RectTransform>();
        // Children are keyed as name/index, for example ItemsCount/0, which is how later build
        // steps reach them.
        for (int i = 0; i < children.Length; i++) Make(name + "/" + i, g, children[i]).AddComponent<RectTransform>();
        return g;
    }

    /// <summary>
    /// Component lists passed to Ui; None gives a bare child.
    /// </summary>
    static readonly Type[] None = Type.EmptyTypes;
    static readonly Type[] Img = { typeof(Image) };
    static readonly Type[] Txt = { typeof(Text) };

    /// <summary>A popup as SetiTween opens it: a backdrop Image with two windows.</summary>
    GameObject Popup(string name)
    {
        // The backdrop's colour starts fully transparent, with alpha 0.
        var g = Ui(name, Img, None, None);
        g.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        return g;
    }

    /// <summary>
    /// Hands a fresh object to Host.Prefab; it is not entered in Objects.
    /// </summary>
    static GameObject Prefab(string name, params Type[] components) => Host.Prefab(new GameObject(name, components));

    /// <summary>
    /// Like Make but without registering, so repeated names such as Slot or Muzzle do not clash in
    /// Objects.
    /// </summary>
    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var g = new GameObject(name, components);
        g.transform.SetParent(parent.transform, false);
        return g;
    }

    /// <summary>A person prefab: seven loaded guns (children 0-6, hidden), the body as child 7, its cap, glasses and weapons.</summary>
    public static GameObject PersonPrefab(string name, bool woman)
    {
        // Kinematic, so forces and gravity do not move the root.
        var root = Prefab(name, typeof(Animator), typeof(NavMeshAgent), typeof(Rigidbody), typeof(AudioSource));
        root.GetComponent<Rigidbody>().isKinematic = true;
        // The slots are created before any other child, which keeps them at indexes 0-6; curAmmo
        // and ammoInWeapon both start at 30.
        for (int i = 0; i < 7; i++)
        {
            var slot = Child(root, "Slot" + i, typeof(Shooting), typeof(AudioSource));
            slot.GetComponent<Shooting>().curAmmo = slot.GetComponent<Shooting>().ammoInWeapon = 30;
            slot.SetActive(false);
        }
        // The body is the hit target: it is tagged Enemy and has its own CapsuleCollider and
        // kinematic Rigidbody.
        var body = Child(root, "Body", typeof(SkinnedMeshRenderer), typeof(CapsuleCollider), typeof(Rigidbody));
        body.tag = "Enemy";
        body.GetComponent<Rigidbody>().isKinematic = true;
        var bottom = Child(root, "Bottom", typeof(SkinnedMeshRenderer));
        var hand = Child(root, "Hand");
        // Women get a hidden Head1, and men get arm and side parts instead; both share body,
        // bottom, cap and glasses.
        BasePersonController person;
        if (woman)
        {
            var w = root.AddComponent<WomanPersonController>();
            w.person = Person.Woman;
            w.personPartBottom = bottom;
            w.personPartHead1 = Child(root, "Head1", typeof(SkinnedMeshRenderer));
            w.personPartHead1.SetActive(false);
            person = w;
        }
        else
        {
            var m = root.AddComponent<ManPersonController>();
            m.person = Person.Man;
            m.personPartBottom = bottom;
            m.personPartArmLeft = Child(root, "ArmLeft", typeof(SkinnedMeshRenderer));
            m.personPartArmRight = Child(root, "ArmRight", typeof(SkinnedMeshRenderer));
            m.personPartSideLeft = Child(root, "SideLeft", typeof(SkinnedMeshRenderer));
            m.personPartSideRight = Child(root, "SideRight", typeof(SkinnedMeshRenderer));
            person = m;
        }
        person.personPartBody = body;
        person.personPartCap = Child(root, "Cap", typeof(MeshRenderer));
        person.personPartGlasses = Child(root, "Glasses", typeof(MeshRenderer));
        person.personPartCap.SetActive(false);
        person.personPartGlasses.SetActive(false);
        // Only body and bottom go into personParts; the man's arm and side parts are held only by
        // their own fields.
        person.personParts.Add(body);
        person.personParts.Add(bottom);
        // The weapon models sit under Hand, each with a Muzzle particle system, in the same index
        // order as the slots.
        for (int i = 0; i < 7; i++)
        {
            var weapon = Child(hand, "Weapon" + i, typeof(MeshRenderer));
            Child(weapon, "Muzzle", typeof(ParticleSystem));
            weapon.SetActive(false);
            person.weapons.Add(weapon);
        }
        return root;
    }

    /// <summary>
    /// Material and texture carry the same name, and the tests compare against that name.
    /// </summary>
    static Material Mat(string name) => new Material { name = name, mainTexture = new Texture2D(1, 1) { name = name } };

    void Build()
    {
        new GameObject("EventSystem", typeof(EventSystem));
        // Tagged MainCamera, placed at (0,30,-20) and pitched 55 degrees down.
        Camera = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
        Camera.tag = "MainCamera";
        Camera.transform.position = new Vector3(0, 30, -20);
        Camera.transform.rotation = Quaternion.Euler(55, 0, 0);

        // The canvas's FPSDisplay and the FPS text both start disabled.
        Canvas = Make("Canvas", null, typeof(RectTransform), typeof(FPSDisplay));
        Canvas.GetComponent<FPSDisplay>().enabled = false;
        Make("FPS", Canvas, typeof(Text)).GetComponent<Text>().enabled = false;
        Make("Hint", Canvas, typeof(RectTransform));
        Make("Overlay", Canvas, typeof(Image)).SetActive(false);
        foreach (string name in new[] { "MoneyProgress", "ReloadImage", "health", "Menu", "weaponImage", "ammo", "RainbowFull", "RainbowEmpty" })
            Ui(name, Img);
        // Each of these gets five bare children, keyed name/0 to name/4.
        foreach (string name in new[] { "ItemsCountBlack", "AllTasks", "ShopingList", "ItemsShop", "Shooting", "AimTexture", "FirstBuying", "DropCart", "Check",
                     "CountPrice", "RewardShop", "NoCart", "Win", "TakeCart", "TakeItemFromCart", "AmmoNorm", "tasks_boss", "tasks_wild" })
            Ui(name, None, None, None, None, None);
        Ui("BonusMoney", Txt);
        Ui("MoneyStatus", None, Txt);
        Ui("RewardMoney", None, Txt);
        Ui("RewardGold", None, Txt);
        Ui("Armor", Img, Txt);
        Ui("MoneyMinus", None, Txt);
        Ui("ItemsCount", new[] { typeof(Image), typeof(changeSprite) }, Txt);
        this["ItemsCount/0"].GetComponent<Text>().text = "0";
        Ui("Tasks", new[] { typeof(Image), typeof(changeSprite) }).GetComponent<changeSprite>().enabled = false;
        Ui("prevWeaponImage", Img, Img);
        Ui("nextWeaponImage", Img, Img);
        Ui("TakeItem", None, Img, Txt, Txt);
        Ui("change", None, None, None, None, None, None, None);
        // Child 1 is the cooldown overlay, named as SetFillAmountLess expects ("Mine1").
        foreach (string name in new[] { "GrenadeFire", "GrenadeFlash", "Mine", "health_little", "health_big" })
            Ui(name, None, Txt, Img).transform.GetChild(1).name = name + "1";
        Ui("BackgroundLoad", None, None, Txt, Img, None, Img);
        var forRainbow = Ui("ForRainbow", new[] { typeof(Image), typeof(Button) });
        // The rainbow bars are made under Canvas by Ui and then moved under the ForRainbow button.
        this["RainbowFull"].transform.SetParent(forRainbow.transform, false);
        this["RainbowEmpty"].transform.SetParent(forRainbow.transform, false);
        this["RainbowEmpty"].AddComponent<changeSpriteBig>().enabled = false;
        var showItems = Ui("ShowItems", None);
        // Nine item rows, each with a ForGetSetItems and six children added by
        // AddComponentsInChildren; those children are not entered in Objects.
        for (int i = 0; i < 9; i++)
            Make("Row" + i, showItems, typeof(ForGetSetItems), typeof(RectTransform))
                .AddComponentsInChildren(Img, None, Img, Txt, Txt, Img);
        Make("Total", showItems, typeof(Text));
        foreach (string name in new[] { "backgroundShowNewWeapon", "backgroundShowNewShop", "BackgroundExit", "BackgroundShowAds" })
            Popup(name);
        // Seven pictures go into the first window of the new-weapon popup.
        var pictures = Make("Pictures", this["backgroundShowNewWeapon/0"]);
        for (int i = 0; i < 7; i++) Make("Picture" + i, pictures);
        // Nested chain: BackgroundExitDie holds ExitDieWindow, which holds ExitDieBox with the No
        // and Yes entries; the label sits under Yes.
        var exitDieBox = Make("ExitDieBox", Make("ExitDieWindow", Ui("BackgroundExitDie", None)));
        Make("ExitDieNo", exitDieBox);
        Make("ExitDieLabel", Make("ExitDieYes", exitDieBox), typeof(Text));
        // Lose window with five items: item 2 carries the penalty text, and item 4 is a button
        // with a bonus label and image.
        var lose = Ui("Lose", None);
        var loseWindow = Make("LoseWindow", lose);
        for (int i = 0; i < 5; i++) Make("LoseItem" + i, loseWindow);
        Make("PenaltyLabel", this["LoseItem2"], typeof(Text));
        this["LoseItem4"].AddComponent<Button>();
        Make("BonusLabel", this["LoseItem4"], typeof(Text));
        Make("BonusImage", this["LoseItem4"], typeof(Image));
        BuildEmergency();

        var joystickLeft = Make("JoystickLeft", Canvas, typeof(RectTransform), typeof(Joystick));
        var joystickRight = Make("JoystickRight", Canvas, typeof(RectTransform), typeof(Joystick));
        // Each joystick's parent field points to a separate base object on the canvas.
        joystickLeft.GetComponent<Joystick>().parent = Make("JoystickLeftBase", Canvas, typeof(RectTransform));
        joystickRight.GetComponent<Joystick>().parent = Make("JoystickRightBase", Canvas, typeof(RectTransform));
        var joystickImage = Make("JoystickImage", Canvas, typeof(Image));
        // A second canvas root, which is passed to both controllers.
        var canvas1 = Make("Canvas1", null, typeof(RectTransform));

        var handGun = Make("HandGunCopy", null, typeof(LineRenderer));
        Make("HandGunMuzzle", handGun);
        Make("HandGunSilencer", handGun, typeof(MeshRenderer));
        var dropPoints = Make("ForGetOutBoxes", null);
        // Three drop points, at (-5,0,-5), (-4,0,-5) and (-3,0,-5).
        for (int i = 0; i < 3; i++) Make("DropPoint" + i, dropPoints).transform.position = new Vector3(-5 + i, 0, -5);

        var audioPrefab = Prefab("Audio", typeof(AudioSource));
        var clip = new AudioClip { name = "clip" };
        // One explosion prefab serves the rocket, the mine and both grenades: radius 3, power 1,
        // damage 50, leaving the scorch prefab behind.
        Explosion = Prefab("ExplosionGrenade", typeof(Explosion), typeof(AudioSource));
        var scorch = Prefab("Scorch", typeof(AfterExplosion));
        var explosion = Explosion.GetComponent<Explosion>();
        explosion.afterExplosion = scorch;
        explosion.radius = 3;
        explosion.power = 1;
        explosion.damage = 50;
        Rocket = Prefab("Rocket", typeof(RocketFly), typeof(Rigidbody), typeof(BoxCollider));
        Rocket.GetComponent<RocketFly>().explosion = Explosion;
        Rocket.GetComponent<RocketFly>().afterExplosion = scorch;
        Rocket.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);

        // BuildPlayer must come first, because BuildLevel reads Player.healthCircle,
        // Player.healthLenght and Player.arrow, and Player is null until BuildPlayer sets it.
        BuildPlayer(clip, audioPrefab, joystickLeft, joystickRight, joystickImage, canvas1);
        BuildLevel(canvas1);
    }

    void BuildEmergency()
    {
        // The emergency panel sits in the popup's first window.
        var background = Popup("BackgroundShowEmergency");
        var panel = Make("EmergencyPanel", this["BackgroundShowEmergency/0"]);
        // Three parts, each with an icon and a button holding an image; part 2 also gets the price
        // text.
        for (int i = 0; i < 3; i++)
        {
            var part = Make("EmergencyPart" + i, panel);
            Make("EmergencyPart" + i + "Icon", part);
            var button = Make("EmergencyPart" + i + "Button", part, typeof(Button));
            Make("EmergencyPart" + i + "ButtonImage", button, typeof(Image));
        }
        Make("EmergencyPrice", this["EmergencyPart2"], typeof(Text));
        // The first three offer groups go under EmergencyPart1 and the twins under EmergencyPart0;
        // each side gets 2 health, 3 grenade and 2 weapon offers.
        foreach (var (list, twin, count, name) in new[]
                 {
                     (emergencyHealth, false, 2, "Health"), (emergencyGrenade, false, 3, "Grenade"), (emergencyWeapon, false, 2, "Weapon"),
                     (emergencyHealth2, true, 2, "Health"), (emergencyGrenade2, true, 3, "Grenade"), (emergencyWeapon2, true, 2, "Weapon"),
                 })
        {
            for (int i = 0; i < count; i++)
            {
                // Health and grenade offers: 0 price, 1 icon, 2 badge, 3 cap marker, 4 count offered.
                // Weapon offers: 0 weapon, 1 ammo, 2 badge, 3 ammo price, 4 ammo bought, 5 offered.
                var offer = Make(name + (twin ? "_2_" : "_") + i, twin ? this["EmergencyPart0"] : this["EmergencyPart1"]);
                // Offer names differ by side, for example Health_1 and Health_2_1, so both sides
                // are keyed in Objects.
                bool weapon = name == "Weapon";
                Make(offer.name + "/Price", offer, weapon ? typeof(Image) : typeof(Text));
                Make(offer.name + "/Icon", offer, typeof(Image));
                Make(offer.name + "/Badge", offer);
                // The cap child is active only on weapon offers.
                Make(offer.name + "/Cap", offer, typeof(Text)).SetActive(weapon);
                Make(offer.name + "/Count", offer, typeof(Text)).GetComponent<Text>().text = "1";
                // Weapon offers get a sixth child, Offer; health and grenade prices are (i+1)*50,
                // giving 50, 100 and, for the third grenade offer, 150.
                if (weapon) Make(offer.name + "/Offer", offer, typeof(Text));
                else offer.transform.GetChild(0).GetComponent<Text>().text = ((i + 1) * 50).ToString();
                list.Add(offer);
            }
        }
    }

    /// <summary>
    /// Filled by BuildEmergency and handed to the PlayerController in BuildPlayer.
    /// </summary>
    readonly List<GameObject> emergencyHealth = new List<GameObject>(), emergencyGrenade = new List<GameObject>(),
        emergencyWeapon = new List<GameObject>(), emergencyHealth2 = new List<GameObject>(),
        emergencyGrenade2 = new List<GameObject>(), emergencyWeapon2 = new List<GameObject>();

    void BuildPlayer(AudioClip clip, GameObject audioPrefab, GameObject joystickLeft, GameObject joystickRight, GameObject joystickImage, GameObject canvas1)
    {
        // The player root is made without a position, so it starts at the world origin.
        var root = Make("Player", null, typeof(Animator), typeof(AudioSource), typeof(Rigidbody), typeof(BoxCollider),
            typeof(ForAim), typeof(NavMeshAgent));
        root.tag = "Player";
        root.GetComponent<Rigidbody>().isKinematic = true;
        // A trigger collider on a kinematic body; ForAim starts disabled.
        root.GetComponent<BoxCollider>().isTrigger = true;
        root.GetComponent<ForAim>().enabled = false;
        var sample = root.AddComponent<Sample>();
        sample._JoystickLeft = joystickLeft;
        sample._JoystickRight = joystickRight;

        // One flash point per weapon, in WeaponNames order, as the root's first children; each has
        // ammoInWeapon 30, animation names Shoot and StartShoot suffixed with its index, and
        // sprites named after the weapon, and only FlashPoint0 starts active.
        for (int i = 0; i < WeaponNames.Length; i++)
        {
            string name = i == 10 ? "FlashPointLauncher" : i == 12 ? "FlashPointTwo" : "FlashPoint" + i;
            var flash = Make(name, root, typeof(Shooting), typeof(AudioSource));
            var shooting = flash.GetComponent<Shooting>();
            shooting.ammoInWeapon = 30;
            shooting.animNameProc = "Shoot" + i;
            shooting.animNameStart = "StartShoot" + i;
            shooting.weapon_number = i;
            shooting.weaponSprite = Sprite(WeaponNames[i]);
            shooting.weaponSpriteNext = Sprite(WeaponNames[i] + "_next");
            shooting.ammo = Sprite(WeaponNames[i] + "_ammo");
            shooting.SellingAmmo = 100;
            shooting.countBuyingAmmo = 30;
            if (i == 10) shooting.rocket = Rocket;
            flash.transform.localPosition = new Vector3(0, 1, 1.2f);
            if (i != 0) flash.SetActive(false);
        }
        var aim = Make("Aim", root);
        aim.transform.localPosition = new Vector3(0, 0.5f, 1);
        var mainAim = Make("MainAim", root);
        var grenadeStart = Make("GrenadeStart", root);
        grenadeStart.transform.localPosition = new Vector3(0, 1, 0.5f);
        var centerOfMass = Make("CenterOfMass", root);
        var forBloodTrack = Make("ForBloodTrack", root);

        var player = root.AddComponent<PlayerController>();
        Player = player;
        // Two hero models, Hero0 and Hero1; heroes, avatar and controller each get one entry per
        // pass, so index h matches across the three lists.
        for (int h = 0; h < 2; h++)
        {
            var hero = Make("Hero" + h, root);
            var bip = Make("Bip" + h, hero);
            var dummy = Make("WeaponDummy_RH1", bip);
            // Both heroes use the name WeaponDummy_RH1, so the key is dropped at once and neither
            // dummy is left in Objects.
            Objects.Remove("WeaponDummy_RH1");
            for (int i = 0; i < WeaponNames.Length; i++)
            {
                // Each weapon model has Particles, Silencer and Mesh children, then LaserStart;
                // the two-pistol model also has a Second pistol with its own particles, and only
                // the first model starts active.
                var weapon = Child(dummy, WeaponNames[i], typeof(MeshRenderer), typeof(LineRenderer));
                Child(weapon, "Particles", typeof(ParticleSystem));
                Child(weapon, "Silencer", typeof(MeshRenderer));
                Child(weapon, "Mesh", typeof(MeshRenderer));
                if (i == 12)
                {
                    weapon.AddComponent<TwoPistols>().secondPistol = Child(weapon, "Second");
                    Child(weapon.GetComponent<TwoPistols>().secondPistol, "SecondParticles", typeof(ParticleSystem));
                }
                Child(weapon, "LaserStart");
                if (i != 0) weapon.SetActive(false);
            }
            var body = Make("HeroBody" + h, hero, typeof(SkinnedMeshRenderer));
            body.GetComponent<SkinnedMeshRenderer>().sharedMaterial = new Material();
            // The hero's bottom carries the Player tag and a collider.
            var bottom = Child(hero, "FatWoman_Bottom", typeof(SkinnedMeshRenderer), typeof(CapsuleCollider));
            bottom.tag = "Player";
            bottom.GetComponent<SkinnedMeshRenderer>().sharedMaterial = new Material();
            hero.SetActive(false);
            Heroes[h] = hero;
            player.heroes.Add(hero);
            player.avatar.Add(new Avatar { name = "Avatar" + h });
            player.controller.Add(new RuntimeAnimatorController { name = "Controller" + h });
        }
        // The cap hangs under Bip0 of the first hero and starts hidden.
        player.cap = Make("Cap", Heroes[0].transform.GetChild(0).gameObject);
        player.cap.SetActive(false);

        player.mainTheme.Add(clip);
        // Every sound list gets the one shared clip.
        foreach (var list in new[] { player.die, player.dieWoman, player.needAmmo, player.fireInTheHole, player.headshot, player.takeDamage,
                     player.fromEnemyCart, player.happyItem, player.baks, player.lowHp, player.botInBallon, player.takingItem, player.hits,
                     player.hitsDown, player.hitsWoman, player.shootInBody })
            list.Add(clip);
        player.audioForLevel = audioPrefab;
        // The boss and wild task panels start hidden.
        player.tasks_boss = this["tasks_boss"];
        player.tasks_wild = this["tasks_wild"];
        player.tasks_boss.SetActive(false);
        player.tasks_wild.SetActive(false);
        player.scrollItemsShop = Make("ScrollItemsShop", this["ItemsShop"], typeof(RectTransform));
        player.scroll = Make("Scroll", this["ShopingList"], typeof(RectTransform));
        player.itemForSaleWhichSaling = ShopRow("ItemRow", true);
        player.itemForSale = ShopRow("ItemRowNew", false);
        player.centerOfMass = centerOfMass.transform;
        player.mainAim = mainAim;
        player.grenadeStart = grenadeStart;
        player.forBloodTrack = forBloodTrack;
        player.restartSpawnPoint = Make("RestartSpawnPoint", null);
        player.joystick_left = joystickLeft.GetComponent<Joystick>();
        player.joystick_right = joystickRight.GetComponent<Joystick>();
        player.joystick = joystickImage.GetComponent<Image>();
        player.cam = Camera;
        player.traccer = new Material();
        player.canvas1 = canvas1;
        player.healthCircle = HealthBar("HealthCircle");
        player.healthLenght = HealthBar("HealthLenght");
        player.laserPoint = Prefab("LaserPoint");
        player.smoke = Prefab("Smoke");
        player.plusAmmoAndHealth = Prefab("Plus", typeof(Text), typeof(RectTransform), typeof(MinusMoneyAndGold));
        Child(player.plusAmmoAndHealth, "Icon", typeof(Image));
        player.missionCompleteMoney = Prefab("MissionComplete", typeof(Text), typeof(RectTransform));
        player.floorBlood.Add(Prefab("Blood"));
        player.floorBloodGreen.Add(Prefab("BloodGreen"));
        player.fireOnPerson.Add(Prefab("Fire"));
        // The mine is tagged Mine and has a trigger collider; the mine and both grenades explode
        // with the shared Explosion prefab.
        player.prefMine = Prefab("MinePlaced", typeof(ForMine), typeof(BoxCollider));
        player.prefMine.tag = "Mine";
        player.prefMine.GetComponent<BoxCollider>().isTrigger = true;
        player.prefMine.GetComponent<ForMine>().explosion = Explosion;
        player.prefGrenadeFire = Prefab("GrenadeFireThrown", typeof(ForGrenade), typeof(Rigidbody));
        player.prefGrenadeFire.GetComponent<ForGrenade>().explosion = Explosion;
        player.prefGrenadeFlash = Prefab("GrenadeFlashThrown", typeof(ForGrenade), typeof(Rigidbody));
        player.prefGrenadeFlash.GetComponent<ForGrenade>().explosion = Explosion;
        // The bomb woman is an ordinary woman person prefab.
        player.womanWithBomb = PersonPrefab("BombWoman", true);
        // This ForLearning arrow is also handed to each checkout in BuildLevel.
        player.arrow = Make("Arrow", null, typeof(ForLearning)).GetComponent<ForLearning>();
        player.active = Sprite("active");
        player.notActive = Sprite("notActive");
        player.itemsCount_sprite = Sprite("itemsCount");
        player.itemsCountLight_sprite = Sprite("itemsCountLight");
        player.home = Sprite("home");
        player.homeLight = Sprite("homeLight");
        player.newAutoAim = Make("NewAutoAim", null);
        player.emergencyHealth = emergencyHealth;
        player.emergencyGrenade = emergencyGrenade;
        player.emergencyWeapon = emergencyWeapon;
        player.emergencyHealth_2 = emergencyHealth2;
        player.emergencyGrenade_2 = emergencyGrenade2;
        player.emergencyWeapon_2 = emergencyWeapon2;
        // Twelve tasks, Task1 to Task12, under AllTasks; each has Progress text, a Marks object
        // with a hidden Done and an Open mark, and Target text 5.
        for (int i = 0; i < 12; i++)
        {
            var task = Make("Task" + (i + 1), this["AllTasks"]);
            Make("Task" + (i + 1) + "/Progress", task, typeof(Text));
            var marks = Make("Task" + (i + 1) + "/Marks", task);
            Make("Task" + (i + 1) + "/Done", marks).SetActive(false);
            Make("Task" + (i + 1) + "/Open", marks);
            Make("Task" + (i + 1) + "/Target", task, typeof(Text)).GetComponent<Text>().text = "5";
            player.levelsTasks.Add(task);
        }
        // Five security points, ForSecurity_1 to ForSecurity_5, at (1,0,-2) through (5,0,-2),
        // alongside five security man prefabs.
        for (int s = 1; s <= 5; s++) Make("ForSecurity_" + s, null).transform.position = new Vector3(s, 0, -2);
        player.security_1 = PersonPrefab("Security1", false);
        player.security_2 = PersonPrefab("Security2", false);
        player.security_3 = PersonPrefab("Security3", false);
        player.security_4 = PersonPrefab("Security4", false);
        player.security_5 = PersonPrefab("Security5", false);
        // One skin material and one head skin.
        player.skins_1.Add(Mat("skin1"));
        player.skins_1_1.Add(Mat("skin1_head"));
    }

    static GameObject HealthBar(string name)
    {
        var bar = Prefab(name, typeof(Image), typeof(HealthBarBoss));
        bar.AddComponent<RectTransform>();
        return bar;
    }

    /// <summary>
    /// A full-rect sprite of a 1x1 texture named after the argument, with its pivot at the centre.
    /// </summary>
    static Sprite Sprite(string name) =>
        UnityEngine.Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));

    /// <summary>A purchase-history row: image, sale price, price, tier image, -, saving, date, -, price.</summary>
    static GameObject ShopRow(string name, bool timed)
    {
        var row = Prefab(name, typeof(RectTransform));
        // Only timed rows get ForSaleItems, and it starts disabled.
        if (timed) row.AddComponent<ForSaleItems>().enabled = false;
        // Nine children in a fixed order, all named name plus Part, so they can be told apart only
        // by index.
        foreach (var type in new[] { typeof(Image), typeof(Text), typeof(Text), typeof(Image), typeof(Text), typeof(Text), typeof(Text), typeof(Text), typeof(Text) })
            Child(row, name + "Part", type);
        return row;
    }

    void BuildLevel(GameObject canvas1)
    {
        // A turret with four parts, part 3 hidden, and a detector under a separate TurretHead.
        var turretBase = Make("TurretBase", null);
        var turret = Make("MainTurret", turretBase, typeof(ForTurret), typeof(Animator), typeof(AudioSource));
        for (int i = 0; i < 4; i++) Make("TurretPart" + i, turret);
        this["TurretPart3"].SetActive(false);
        Make("TurretDetector", Make("TurretHead", turretBase), typeof(ForDetectTarget));

        var level = Make("LEVEL_CONTROLLER", null).AddComponent<LevelController>();
        Level = level;
        level.countBots = 6;
        var points = new List<Transform>();
        // Three enemy points, at (10,0,10), (13,0,10) and (16,0,10).
        for (int i = 0; i < 3; i++)
        {
            var p = Make("EnemyPoint" + i, null);
            p.transform.position = new Vector3(10 + i * 3, 0, 10);
            points.Add(p.transform);
        }
        level.pointsEnemy = points.ToArray();
        // This order fixes the indexes the tests use: 0 Man, 1 Woman, 2 FatMan, 3 FatWoman.
        level.newCharacter.Add(PersonPrefab("Man", false));
        level.newCharacter.Add(PersonPrefab("Woman", true));
        level.newCharacter.Add(PersonPrefab("FatMan", false));
        level.newCharacter.Add(PersonPrefab("FatWoman", true));
        // PersonPrefab sets only Man or Woman, so the fat kinds are set here.
        level.newCharacter[2].GetComponent<BasePersonController>().person = Person.FatMan;
        level.newCharacter[3].GetComponent<BasePersonController>().person = Person.FatWoman;
        level.startSpawnPoint = Make("StartSpawnPoint", null);
        level.startSpawnPoint.transform.position = new Vector3(0, 0, 20);
        level.boss = PersonPrefab("BossMan", false);
        level.wildPersons.Add(PersonPrefab("WildMan", false));
        level.healthCircle = Player.healthCircle;
        level.healthLenght = Player.healthLenght;
        level.canvas1 = canvas1;
        // One material per kind; woman bodies and heads pair by index, woman0 with head0 and
        // woman1 with head1.
        level.manTextures = new[] { Mat("man") };
        level.fatManTextures = new[] { Mat("fatMan") };
        level.fatWomanTextures = new[] { Mat("fatWoman") };
        level.womanTextures1 = new[] { Mat("woman0"), Mat("woman1") };
        level.womanHeadTextures1 = new[] { Mat("head0"), Mat("head1") };
        level.mat30 = Mat("mat30");
        level.mat50 = Mat("mat50");
        level.mat70 = Mat("mat70");
        // Dead points at (-20,0,0), (-20,0,2) and (-20,0,4).
        for (int i = 0; i < 3; i++)
        {
            level.deadManPoints.Add(Make("DeadPoint" + i, null));
            level.deadManPoints[i].transform.position = new Vector3(-20, 0, i * 2);
        }
        level.deadManPrefabs.Add(Prefab("DeadMan"));
        level.spawnBallons.Add(Make("BallonPoint", null));
        level.spawnBallons[0].transform.position = new Vector3(20, 0, -20);
        level.cartWithBallon = Prefab("CartWithBallon");
        // The two carts differ only in starting mass: 9 for the cart and 6 for the big cart.
        level.cart = CartPrefab("Cart", 9);
        level.bigCart = CartPrefab("BigCart", 6);
        // Ten cart points along z 30, with x running from -30 to -3 in steps of 3.
        for (int i = 0; i < 10; i++)
        {
            level.cartSpawn.Add(Make("CartPoint" + i, null));
            level.cartSpawn[i].transform.position = new Vector3(-30 + i * 3, 0, 30);
        }
        // Two checkouts, Cass0 at (30,0,0) and Cass1 at (35,0,0), each a 2x2x2 trigger with its
        // own Coin prefab and the player's arrow.
        for (int i = 0; i < 2; i++)
        {
            var cass = Make("Cass" + i, null, typeof(GetPoints), typeof(AudioSource), typeof(BoxCollider));
            cass.GetComponent<BoxCollider>().isTrigger = true;
            cass.GetComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            cass.transform.position = new Vector3(30 + i * 5, 0, 0);
            cass.GetComponent<GetPoints>().coin = Prefab("Coin");
            cass.GetComponent<GetPoints>().arrow = Player.arrow;
            level.pointsCassList.Add(cass);
        }
    }

    /// <summary>A cart with room for startMass, one slot per item size, and its drop points.</summary>
    public GameObject CartPrefab(string name, int startMass)
    {
        var cart = Prefab(name, typeof(ForCart), typeof(ForCartMass), typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource));
        cart.tag = "Cart";
        // A trigger collider on a kinematic body.
        cart.GetComponent<BoxCollider>().isTrigger = true;
        cart.GetComponent<Rigidbody>().isKinematic = true;
        var mass = cart.GetComponent<ForCartMass>();
        // maxMass starts equal to startMass.
        mass.startMass = startMass;
        mass.maxMass = startMass;
        mass.trolleyMove.Add(new AudioClip());
        // Five size lists of three slots each: 15 children, all named Slot, with their renderers
        // off.
        foreach (var slots in new[] { mass.verySmallItemsInCart, mass.smallItemsInCart, mass.mediumItemsInCart, mass.bigItemsInCart, mass.veryBigItemsInCart })
            for (int i = 0; i < 3; i++)
            {
                var slot = Child(cart, "Slot", typeof(MeshRenderer));
                slot.GetComponent<MeshRenderer>().enabled = false;
                slots.Add(slot);
            }
        // DetectBoxes carries ForDetectBoxes on a sphere trigger.
        mass.forGetOutBoxes = Child(cart, "DetectBoxes", typeof(ForDetectBoxes), typeof(SphereCollider));
        mass.forGetOutBoxes.GetComponent<SphereCollider>().isTrigger = true;
        cart.GetComponent<ForCart>().aura = Child(cart, "Aura", typeof(ParticleSystem));
        return cart;
    }
}

/// <summary>
/// Extension helpers used by Build.
/// </summary>
static class BuildExtensions
{
    /// <summary>Adds one child per entry, each with the given components.</summary>
    public static GameObject AddComponentsInChildren(this GameObject parent, params Type[][] children)
    {
        for (int i = 0; i < children.Length; i++)
        {
            // Children are named parent name/index, for example Row0/0, but unlike Ui children
            // they are not entered in Objects.
            var child = new GameObject(parent.name + "/" + i, children[i]);
            child.transform.SetParent(parent.transform, false);
        }
        return parent;
    }
}
