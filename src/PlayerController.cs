/*
 * Sets up the player character when a level loads and runs the tasks panel and the boss health
 * bars. Awake keeps the one hero model picked by the stored Person index and destroys the rest. It
 * gives the Animator that hero's avatar and controller and gathers the weapon objects. It then
 * caches the HUD objects by name, hides most of them, and fills in the money, armor and health
 * displays from PlayerPrefs. OpenCloseTasks reuses those cached panels and the scene index found
 * in Awake, so Awake must run first. The class also declares the rewarded-video ad listener
 * interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public partial class PlayerController : MonoBehaviour, IRewardedVideoAdListener
{
    /// <summary>
    /// Filled in Awake with every child of the WeaponDummy_RH1 object, in child order.
    /// </summary>
    public List<GameObject> allWeapons = new List<GameObject>();
    public List<GameObject> weapons = new List<GameObject>();

    /// <summary>
    /// Base move speed, used for MooveSpeed only when that key has never been stored.
    /// </summary>
    public float speed = 5f;
    private AsyncOperation AsOp;
    private bool fading = false;
    private float loadingProgress = 0;
    private int roundLoad = 0;
    private GameObject persent;
    private GameObject persentImage;
    private GameObject saleImage;
    private GameObject backgroundLoadLevel;
    public GameObject backgroundExit;
    private GameObject backgroundExitDie;

    public float allHealth = 100;
    public float health = 100;
    public bool isNormAmmo = true;
    public bool isExploid = false;
    private Rigidbody playerRigidbody;
    public Animator animator;
    private bool isHealthBig = true;
    private bool isHealthLittle = true;
    private bool isGrenadeFire = true;
    private bool isGrenadeFlash = true;
    private bool isMine = true;
    private int countWeapon = 0;
    public Transform aim;

    public bool isCart = false;
    private GameObject NormAmmo;
    private GameObject cart;
    private GameObject item;
    private GameObject buttonTake;
    public GameObject buttonTakeItem;
    public GameObject buttonTakeItemsFromCart;
    private GameObject weaponSprite;
    private GameObject prevWeaponSprite;
    private GameObject nextWeaponSprite;
    private GameObject ammo;
    public GameObject heroHealth;
    public GameObject aimTexture;
    /// <summary>
    /// The floorBlood lists and the other prefab, sprite and clip lists below are filled in the
    /// Inspector, not by the code shown here.
    /// </summary>
    public List<GameObject> floorBlood = new List<GameObject>();
    public List<GameObject> floorBloodGreen = new List<GameObject>();
    private float distToTarget = 30f;
    public Material traccer;
    private GameObject noCart;
    private GameObject buttonShooting;
    public GameObject flashpoint;
    private int raycastMask;

    public GameObject lose;
    public GameObject win;
    [HideInInspector]
    public bool isDie;
    private float cartDist;

    public LevelController levelController;

    public bool autoAim = false;
    private Toggle bloofOnOff;
    public GameObject target;
    private GameObject rainbowEmpty;
    public GameObject rainbowFull;
    public GameObject forGetOutBoxes;

    private float timeShooting = 0;
    private bool startShoot = false;
    public bool isWeaponShoot = false;
    private string nameLauncher;

    public GameObject handGunCopy;
    /// <summary>
    /// Kept as ints, so they presumably index into the weapon lists rather than hold the weapons
    /// themselves.
    /// </summary>
    private int firstWeapon;
    private int secondWeapon;

    private GameObject levelThings;
    private GameObject levelSale;
    private GameObject rewardThings;
    private GameObject rewardSale;
    private GameObject rewardMoney;
    private GameObject rewardGold;
    private GameObject rewardShop;
    private GameObject bonusMoney;
    private GameObject canvas;

    private float firstShoot = 0;
    public GameObject laserStart;
    public LineRenderer laser;
    private Ray shootRay = new Ray();
    private RaycastHit shootHit;
    private GameObject health_little;
    private GameObject health_big;
    public GameObject armor;
    private GameObject grenadeFire;
    private GameObject grenadeFlash;
    private GameObject mine;
    public GameObject prefGrenadeFire;
    public GameObject prefGrenadeFlash;
    public GameObject prefMine;
    public GameObject cap;
    public bool isFire = false;
    public GameObject boots;

    private GameObject head;

    public GameObject reloadImage;
    public Image reloadImageRed;

    private GameObject check;
    private GameObject countPrice;
    private bool isTimeEnd = false;
    private Vector3 cartPosition = new Vector3(0, 2.7f, 0);
    private Vector3 cartRotation = new Vector3(270, 270, 0);
    public bool isWater = false;
    public bool isBloodStep = false;
    private GameObject dropCart;
    public GameObject plusAmmoAndHealth;
    public GameObject aboutNewWeapon;
    public bool inTargetList = false;
    public GameObject mainAim;
    public GameObject smoke;
    public GameObject wheel;
    public GameObject wheel_green;
    public bool isBloodTrack = false;
    public GameObject forBloodTrack;
    public GameObject bloodTrackBody;
    public GameObject bloodTrackBody_green;
    public bool isBloodTrackBody = false;
    public GameObject audioForLevel;
    public AudioClip takeCart;
    public AudioClip healthUse;
    public AudioClip pickUp;
    public AudioClip pickUpAmmo;
    public AudioClip buttonClick;
    public AudioClip throwGrenade;
    public ForLearning arrow;
    public Image joystick;
    public GameObject laserPoint;
    private GameObject pointLaser;
    private bool isLaser = false;
    private GameObject secondCart;
    public AudioClip noCartInArm;
    public AudioClip fullCartInArm;
    public bool isHitSound;

    public GameObject showItems;
    public GameObject forRainbow;
    public GameObject scroll;
    public GameObject scrollItemsShop;
    public GameObject itemForSale;
    public GameObject itemForSaleWhichSaling;
    public GameObject money;
    private Image imageSale;
    private Text saleOld;
    private Text saleNew;
    public Sprite active;
    public Sprite notActive;
    public bool OnCasses = false;
    public AudioClip coin;
    public Transform centerOfMass;
    public Camera cam;
    public GameObject itemsCount;
    public GameObject itemsShop;

    private int countItemsBeforeLevel;

    public Sprite itemsCount_sprite;
    public Sprite itemsCountLight_sprite;
    private GameObject itemNew;
    private string boxName;
    private GameObject menuButton;
    public Sprite home;
    public Sprite homeLight;
    private GameObject shopingList;
    private GameObject minusMoney;
    public Joystick joystick_left;
    public Joystick joystick_right;

    public GameObject restartSpawnPoint;

    public RectTransform aimRect;
    private GameObject change;
    public bool isBuying;
    private GameObject backgroundShowNewWeapon;
    private GameObject backgroundShowNewShop;
    public AudioClip newWeapon_music;
    public AudioClip newShop_music;
    public AudioClip needAmmo2;

    public GameObject FirstBuying;
    public GameObject itemsCountBlack;

    private bool isFromCart;

    private int countShops;
    /// <summary>
    /// Set in Awake to 5000 per stored shop, so 3 shops gives 15000.
    /// </summary>
    private int moneyForShop;
    private Image moneyProgress;
    public GameObject womanWithBomb;

    [HideInInspector]
    public int scene;
    private Vector3 cartPositionInArm;
    private Vector3 cartPosirionInArmBig;

    public GameObject grenadeStart;
    private Vector3 startAimPosition;

    public AudioClip minePlant;
    public AudioClip changeWeapon;
    private float zoom;

    public GameObject security_1;
    public GameObject security_2;
    public GameObject security_3;
    public GameObject security_4;
    public GameObject security_5;

    private GameObject security1;
    private GameObject security2;
    private GameObject security3;
    private GameObject security4;
    private GameObject security5;

    public GameObject healthCircle;
    public GameObject healthLenght;
    public GameObject canvas1;
    public GameObject securityTarget;
    private GameObject allTasks;

    public GameObject missionCompleteMoney;

    [HideInInspector]
    public GameObject task_button;   
    private GameObject[] bots;

    public List<Material> trumpImage = new List<Material>();

    public List<AudioClip> shootInBody = new List<AudioClip>();

    public List<Material> skins_1 = new List<Material>();
    public List<Material> skins_1_1 = new List<Material>();
    public List<Material> skins_2 = new List<Material>();
    public List<Material> skins_3 = new List<Material>();
    public List<Material> skins_4 = new List<Material>();
    public List<Material> skins_5 = new List<Material>();

    /// <summary>
    /// Task rows for the tasks panel. Each row holds a progress Text at child 0, a mark pair at
    /// child 1 (done at 1/0, not done at 1/1) and a target number as Text at child 2.
    /// </summary>
    public List<GameObject> levelsTasks = new List<GameObject>();
    public GameObject tasks_boss;
    public GameObject tasks_wild;

    private int money_minus_temp;
    private int money_plus_temp;
    private bool isRestart;
    private bool isRestarting;
    private bool isFreeMoney;
    private bool isEmergency;
    private bool isFreeEmergency;
    public AudioClip minusMoney_sound;

    [HideInInspector]
    public GameObject backgroundShowAds;
    [HideInInspector]
    public GameObject backgroundShowEmergency;
    [HideInInspector]
    public Vector2 startPositionRightJoystick;
    [HideInInspector]
    public Vector2 endPositionRightJoystick;
    [HideInInspector]
    public Vector2 startPositionLeftJoystick;
    [HideInInspector]
    public Vector2 endPositionLeftJoystick;

    public bool genderMan = true;

    public List<AudioClip> hits = new List<AudioClip>();
    public List<AudioClip> hitsDown = new List<AudioClip>();
    public List<AudioClip> hitsWoman = new List<AudioClip>();
    public List<AudioClip> die = new List<AudioClip>();
    public List<AudioClip> dieWoman = new List<AudioClip>();
    public List<AudioClip> needAmmo = new List<AudioClip>();
    private bool regen = true;

    public List<GameObject> dropedBoxes = new List<GameObject>();

    public List<Texture2D> skinsBody = new List<Texture2D>();
    public List<Texture2D> skinsHead = new List<Texture2D>();

    /// <summary>
    /// heroes, controller and avatar are matched by index: entry i of each belongs to hero i, so
    /// controller and avatar need at least as many entries as the selected index plus one.
    /// </summary>
    public List<GameObject> heroes = new List<GameObject>();
    public List<RuntimeAnimatorController> controller = new List<RuntimeAnimatorController>();
    public List<Avatar> avatar = new List<Avatar>();

    public List<GameObject> fireOnPerson = new List<GameObject>();
    public float speedFire = 0.2f;
    public List<GameObject> forFire = new List<GameObject>();

    public List<AudioClip> mainTheme = new List<AudioClip>();

    private bool isNeedAmmo = true;
    private bool isNeedAmmo2 = true;    
    public List<AudioClip> fireInTheHole = new List<AudioClip>();    
    public List<AudioClip> headshot = new List<AudioClip>();
    public List<AudioClip> takeDamage = new List<AudioClip>();    
    public List<AudioClip> fromEnemyCart = new List<AudioClip>();    
    public List<AudioClip> happyItem = new List<AudioClip>();
    public List<AudioClip> baks = new List<AudioClip>();
    public List<AudioClip> lowHp = new List<AudioClip>();  
    public List<AudioClip> botInBallon = new List<AudioClip>();

    public List<GameObject> extraPoints = new List<GameObject>();
    private List<GameObject> tempExtraPoints = new List<GameObject>();

    public float extraTime = 20;

    public GameObject extraTab;
    public GameObject extraSparks;
    private GameObject sparksExtra;

    private float mistake;

    public bool isCloseFinger = true;

    /// <summary>
    /// Filled in Awake with every child of the selected hero except child 0, which is renamed to
    /// the rig root.
    /// </summary>
    public List<GameObject> personParts = new List<GameObject>();

    public List<AudioClip> takingItem = new List<AudioClip>();

    public List<string> maybeThing = new List<string>();

    public List<GameObject> emergencyHealth = new List<GameObject>();

    public List<GameObject> emergencyWeapon = new List<GameObject>();

    public List<GameObject> emergencyGrenade = new List<GameObject>();

    public List<GameObject> emergencyHealth_2 = new List<GameObject>();

    public List<GameObject> emergencyWeapon_2 = new List<GameObject>();

    public List<GameObject> emergencyGrenade_2 = new List<GameObject>();

    public List<GameObject> securitys = new List<GameObject>();

    /// <summary>
    /// The initial 1 does not last: Awake replaces it with the stored Difficulty, which reads 0
    /// when that key was never saved.
    /// </summary>
    private float difficulty = 1f;

    public GameObject newAutoAim;
    public AudioClip changeWeapon_sound;

    private void Awake()
    {
        // Sets the Ads flag to "0" the first time no value has been stored for it.
        if (PlayerPrefs.GetString("Ads") == string.Empty)
        {
            PlayerPrefs.SetString("Ads", "0");
        }

        difficulty = PlayerPrefs.GetFloat("Difficulty");

        // Clears these two keys on every level load, so nothing carries over from a previous run.
        PlayerPrefs.SetString("Lucky", string.Empty);
        PlayerPrefs.SetString("ExtraTimeEnd", string.Empty);

        // Stores MooveSpeed as the stored value, or speed when none exists, times HeroSpeed, which
        // defaults to 1. With nothing stored and HeroSpeed 1.2, that is 5 * 1.2 = 6.
        PlayerPrefs.SetFloat("MooveSpeed", PlayerPrefs.GetFloat("MooveSpeed", speed) * PlayerPrefs.GetFloat("HeroSpeed", 1f));
        PlayerPrefs.Save();

        animator = GetComponent<Animator>();

        // Only the hero whose index equals Person is kept and set up; if Person is outside the
        // list, no hero is chosen and allWeapons stays empty.
        for (int i = 0; i < heroes.Count; i++)
        {
            if (i == PlayerPrefs.GetInt("Person"))
            {
                for (int j = 0; j < heroes.Count; j++)
                {
                    if (i != j)
                    {
                        // Destroy only takes effect at the end of the frame, so the other heroes
                        // still exist for the rest of Awake.
                        Destroy(heroes[j].gameObject);
                    }

                }
                // The first child is renamed to the rig root name, presumably so the shared
                // animation setup can bind to it whichever model is used.
                heroes[i].transform.GetChild(0).name = "Bip001";
                for (int j = 1; j < heroes[i].transform.childCount; j++)
                {
                    personParts.Add(heroes[i].transform.GetChild(j).gameObject);
                }

                animator.avatar = avatar[i];
                // Index 1 is the only female hero.
                if (i == 1)
                {
                    genderMan = false;
                }
                animator.runtimeAnimatorController = controller[i];
                heroes[i].SetActive(true);
                // GameObject.Find returns only active objects, so the weapon holder must be active
                // at this point; the chosen hero has just been activated above.
                GameObject forWeapon = GameObject.Find("WeaponDummy_RH1").gameObject;
                for (int j = 0; j < forWeapon.transform.childCount; j++)
                {
                    allWeapons.Add(forWeapon.transform.GetChild(j).gameObject);
                }
            }
        }        
        scene = SceneManager.GetActiveScene().buildIndex;
        moneyForShop = 5000 * PlayerPrefs.GetInt("CountShops");

        moneyProgress = GameObject.Find("MoneyProgress").GetComponent<Image>();

        // Random.Range with int bounds leaves out the upper bound, so any theme index from 0 to
        // Count-1 can be picked; an empty list makes the indexing throw.
        transform.GetComponent<AudioSource>().clip = mainTheme[UnityEngine.Random.Range(0, mainTheme.Count)];
        transform.GetComponent<AudioSource>().Play();
        // With loop off, the theme plays once and then stops.
        transform.GetComponent<AudioSource>().loop = false;

        // Each panel is found while it is still active and only then hidden, because
        // GameObject.Find cannot find inactive objects; the cached references are what later code
        // uses to show them again.
        itemsCountBlack = GameObject.Find("ItemsCountBlack").gameObject;
        itemsCountBlack.SetActive(false);

        backgroundShowNewWeapon = GameObject.Find("backgroundShowNewWeapon").gameObject;
        backgroundShowNewShop = GameObject.Find("backgroundShowNewShop").gameObject;

        allTasks = GameObject.Find("AllTasks").gameObject;
        allTasks.SetActive(false);

        backgroundShowNewWeapon.SetActive(false);
        backgroundShowNewShop.SetActive(false);


        change = GameObject.Find("change").gameObject;

        minusMoney = GameObject.Find("MoneyMinus").gameObject;

        shopingList = GameObject.Find("ShopingList").gameObject;

        menuButton = GameObject.Find("Menu").gameObject;
        countItemsBeforeLevel = PlayerPrefs.GetInt("CountItems");

        itemsShop = GameObject.Find("ItemsShop").gameObject;
        itemsShop.SetActive(false);

        itemsCount = GameObject.Find("ItemsCount").gameObject;
        itemsCount.SetActive(false);

        backgroundShowAds = GameObject.Find("BackgroundShowAds").gameObject;
        backgroundShowAds.SetActive(false);
       
        backgroundShowEmergency = GameObject.Find("BackgroundShowEmergency").gameObject;
        backgroundShowEmergency.SetActive(false);

        task_button = GameObject.Find("Tasks").gameObject;
        // The tasks button stays hidden for a first game, meaning until FirstGame is stored as
        // "no".
        if (PlayerPrefs.GetString("FirstGame") != "no")
        {
            task_button.SetActive(false);
        }

        money = GameObject.Find("MoneyStatus").gameObject;
        money.transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Money").ToString();

        armor = GameObject.Find("Armor").transform.GetChild(0).gameObject;
        // Shows armor as a rounded percentage. CurArmor 30 and AllArmor 40 give 0.75 * 100 = 75,
        // displayed as "75%", and the bar below fills to 0.75.
        armor.GetComponent<Text>().text = Mathf.RoundToInt((float)PlayerPrefs.GetInt("CurArmor") / PlayerPrefs.GetInt("AllArmor") * 100).ToString() + "%";
        armor.transform.parent.GetComponent<Image>().fillAmount = (float)PlayerPrefs.GetInt("CurArmor") / PlayerPrefs.GetInt("AllArmor");

        // The armor bar is visible only when light armor is owned and some armor is left.
        if (PlayerPrefs.GetString("Armor_light") == "yes" && PlayerPrefs.GetInt("CurArmor") > 0)
        {
            armor.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            armor.transform.parent.gameObject.SetActive(false);
        }

        heroHealth = GameObject.Find("health");
        // Fill is the health ratio, so the starting 100 of 100 gives a full bar.
        heroHealth.GetComponent<Image>().fillAmount = health / allHealth;
    }

    public void OpenCloseTasks()
    {
        // Stops the button's sprite animation and resets it to its start sprite, whether the panel
        // is being opened or closed.
        task_button.GetComponent<changeSprite>().enabled = false;
        task_button.GetComponent<Image>().sprite = task_button.GetComponent<changeSprite>().sprStart;
        if (!allTasks.activeSelf)
        {
            // Calls CloseWindows before the tasks panel is shown.
            CloseWindows();
            allTasks.SetActive(true);

            for (int i = 0; i < levelsTasks.Count; i++)
            {
                // Writes "progress/target" for each row. The progress comes from key
                // Tasks{scene-2}_{row+1}, so in build scene 4 the first row reads Tasks2_1. The
                // target is parsed from the row's child 2 text, so that text must be a plain
                // integer or int.Parse throws.
                levelsTasks[i].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Tasks" + (scene - 2).ToString() + "_" + (i + 1).ToString()).ToString() + "/" + levelsTasks[i].transform.GetChild(2).GetComponent<Text>().text;
                // A row is marked done only when the stored count equals the target exactly. The
                // mark is never cleared here, so it stays on for later openings.
                if (PlayerPrefs.GetInt("Tasks" + (scene - 2).ToString() + "_" + (i + 1).ToString()) == int.Parse(levelsTasks[i].transform.GetChild(2).GetComponent<Text>().text))
                {
                    levelsTasks[i].transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
                    levelsTasks[i].transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
                }
            }

            // Build scene 7 uses level number 5 in its keys and has chained tasks, so it needs at
            // least twelve rows.
            if (scene == 7)
            {
                // Task 4's count is stored in thousandths and shown as a value out of 100. A
                // stored 45678 becomes 45.678, rounds to 45.7 and shows as "45.7/100".
                float progress = (float)PlayerPrefs.GetInt("Tasks5_4") / 1000;
                levelsTasks[3].transform.GetChild(0).GetComponent<Text>().text = Math.Round(progress, 1).ToString() + "/" + "100";

                // Each finished task in the chain is hidden and its successor shown: 1 to 2, 2 to
                // 10, 10 to 11, and separately 7 to 8. The checks run in this order within one
                // call, so if rows 1, 2 and 10 are all done, only row 11 ends up visible.
                if (levelsTasks[1].transform.GetChild(1).GetChild(0).gameObject.activeSelf == true)
                {
                    levelsTasks[1].SetActive(false);
                    levelsTasks[2].SetActive(true);
                }

                if (levelsTasks[2].transform.GetChild(1).GetChild(0).gameObject.activeSelf == true)
                {
                    levelsTasks[2].SetActive(false);
                    levelsTasks[10].SetActive(true);
                }

                if (levelsTasks[10].transform.GetChild(1).GetChild(0).gameObject.activeSelf == true)
                {
                    levelsTasks[10].SetActive(false);
                    levelsTasks[11].SetActive(true);
                }

                if (levelsTasks[7].transform.GetChild(1).GetChild(0).gameObject.activeSelf == true)
                {
                    levelsTasks[7].SetActive(false);
                    levelsTasks[8].SetActive(true);
                }

            }

        }
        else
        {
            allTasks.SetActive(false);
        }

    }

    public void CloseFirstBuying()
    {
        FirstBuying.SetActive(false);
    }

    /// <summary>
    /// Creates two HUD health bars, a circle and a line, for the given object. Both are parented to
    /// canvas1, and each bar's boss field is set to the object so the bar can follow it. Each call
    /// adds two new bar objects.
    /// </summary>
    public void SetHealthBar(GameObject security)
    {
        GameObject healthCircleBar = Instantiate(healthCircle, transform.position, Quaternion.identity);
        // Setting transform.parent keeps the world position, which here is the player's position
        // at the time of the call.
        healthCircleBar.transform.parent = canvas1.transform;
        healthCircleBar.GetComponent<HealthBarBoss>().boss = security.gameObject;
        // The rotation is applied after parenting, so it is relative to canvas1; the two bar types
        // are given different fixed tilts.
        healthCircleBar.GetComponent<RectTransform>().localRotation = Quaternion.Euler(90f, 0f, 0f);
        GameObject healthLineBar = Instantiate(healthLenght, transform.position, Quaternion.identity);
        healthLineBar.transform.parent = canvas1.transform;
        healthLineBar.GetComponent<HealthBarBoss>().boss = security.gameObject;
        healthLineBar.GetComponent<RectTransform>().localRotation = Quaternion.Euler(45f, 316f, 357f);
    }
}
