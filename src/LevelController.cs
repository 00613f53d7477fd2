/*
 * Lays out a level when it loads and later releases a wave of wild bots, while other scripts call
 * its generate methods for random picks. Awake caches the build index, the turret and the player,
 * and seeds the enemy target list. Start scatters bodies and balloon carts; when the saved
 * FirstGame string is no, it also stocks item points from the pool with discounts, places carts
 * and trims the checkout points. Each frame, Update compares saved Money with a per-scene bar,
 * starts StartWildBot once, and turns the turret back on when no wild persons remain. Progress
 * moves through PlayerPrefs keys such as Money, FirstGame, CountShops and the unlock and
 * prepareBoss families.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour
{
//Internal Data

	public int pFatWomanCap;
	/// <summary>
	/// Like pFatWomanCap above and the six fields below, this is a percent threshold. Its generate
	/// method rolls 0 to 99 and succeeds when the roll is at most this value, so 0 still wins 1
	/// time in 100 and 99 or more always wins.
	/// </summary>
	public int pFatWomanGlasses;
	public int pWomanCap;
	public int pWomanGlasses;
	public int pFatManCap;
	public int pFatManGlasses;
	public int pManCap;
	public int pManGlasses;

	public int colEnemy;
	public int colChart;
	public int colBox;

	public Transform[] pointsChart;
	/// <summary>
	/// Copied into pointsEnemyList in Awake; generateTargetPoint draws from that list, not from
	/// this array.
	/// </summary>
	public Transform[] pointsEnemy;
	public Transform[] pointsBox;

	public Transform pointStart;
	public Transform pointFinish;

	public Material[] fatWomanTextures;
	public Material[] fatManTextures;
	public Material[] manTextures;
	public Material[] womanTextures1;
	public Material[] womanHeadTextures1;

	public GameObject fatWoman;
	public GameObject fatMan;
	public GameObject woman;
	public GameObject man;
	public GameObject chart;

	/// <summary>
	/// Seeded in Awake and grown by addTargetPoint. Duplicates are kept and make a point more
	/// likely to be drawn.
	/// </summary>
	private List<Transform> pointsEnemyList;
	private List<Transform> pointsChartList;
	private List<Transform> pointsBoxList;
	public List<GameObject> newCharacter = new List<GameObject>();
	/// <summary>
	/// Checkout candidates. Start trims this list on non-first games, and generateCassPoint draws
	/// from whatever remains.
	/// </summary>
	public List<GameObject> pointsCassList = new List<GameObject>();
	public List<GameObject> enemyOnScreen = new List<GameObject>();
	public List<GameObject> arrows = new List<GameObject>();

	/// <summary>
	/// Grey sits at two indices, so generateCapColor returns it 2 times in 6; in glassesColors
	/// below it comes up 2 times in 7.
	/// </summary>
	private  Color[] capColors          = new Color[] { Color.black, Color.blue, Color.cyan, Color.grey, Color.green, Color.grey};
	private  Color[] glassesColors      = new Color[]    { Color.black, Color.blue, Color.cyan, Color.grey, Color.green, Color.grey, Color.red };

	/// <summary>
	/// Awake appends countBots false entries to this list and to NotFatPersons, so from the start
	/// each holds one flag per bot index.
	/// </summary>
	public List<bool> FatPersons = new List<bool>();
	public List<bool> NotFatPersons = new List<bool>();

	public GameObject startSpawnPoint;

	public int countBots;
	public int countWoman;
	public int countMan;
	public int countFatWoman;
	public int countFatMan;

	//Items to spawn
	public GameObject Refr;
	public GameObject Wash;
	public GameObject TV;
	public GameObject Micro;
	public GameObject Cooc;
	public GameObject MultiCooc;
	public GameObject Toster;
	public GameObject Teapot;
	public GameObject Iron;
	public GameObject Sub;
	public GameObject Dryer;
	public GameObject PS;
	public GameObject Ipad;
	public GameObject Mixer;

	//Item countToSpawn
	public int countWash;
	public int countMicro;
	public int countCooc;
	public int countToster;
	public int countIron;
	public int countDryer;
	public int countPS;
	public int countMixer;

	//Saleoffs
	public Material mat30;
	public Material mat50;
	public Material mat70;

	//Item Prices
	public float sellRefr;
	public float sellWash;
	public float sellTV;
	public float sellMicro;
	public float sellCooc;
	public float sellMultiCooc;
	public float sellToster;
	public float sellTeapot;
	public float sellIron;
	public float sellSub;
	public float sellDryer;
	public float sellPS;
	public float sellIpad;
	public float sellMixer;

	//Cart
	public GameObject cart;

	//Spawn Points
	public List<GameObject> spawnRefr = new List<GameObject>();
	public List<GameObject> spawnWash = new List<GameObject>();
	public List<GameObject> spawnTV = new List<GameObject>();
	public List<GameObject> spawnMicro = new List<GameObject>();
	public List<GameObject> spawnCooc = new List<GameObject>();
	public List<GameObject> spawnMultiCooc = new List<GameObject>();
	public List<GameObject> spawnToster = new List<GameObject>();
	public List<GameObject> spawnTeapot = new List<GameObject>();
	public List<GameObject> spawnIron = new List<GameObject>();
	public List<GameObject> spawnSub = new List<GameObject>();
	public List<GameObject> spawnDryer = new List<GameObject>();
	public List<GameObject> spawnPS = new List<GameObject>();
	public List<GameObject> spawnIpad = new List<GameObject>();
	public List<GameObject> spawnMixer = new List<GameObject>();

	/// <summary>
	/// Default counts for the item types that have no counter above. A value saved in the Inspector
	/// replaces these initialisers.
	/// </summary>
	public int countRefr = 1;
	public int countTV = 2;
	public int countMultiCooc = 4;
	public int countTeapot = 5;
	public int countSub = 7;
	public int countIpad = 1;


	public int countSpawnPoints;

	public List<int> manWeapons = new List<int>();
	public List<int> womanWeapons = new List<int>();
	public List<int> fatManWeapons = new List<int>();
	public List<int> fatWomanWeapons = new List<int>();

	public List<GameObject> cartSpawn = new List<GameObject>();

	/// <summary>
	/// Latches once Update sees the money bar reached, so StartWildBot starts at most once per
	/// loaded level. If it is set true in the Inspector, the wave never starts.
	/// </summary>
	public bool isWildFirst;
	public List<GameObject> wildPersons = new List<GameObject>();

	public List<GameObject> waypoints = new List<GameObject>();
	/// <summary>
	/// Found by name in Awake for every scene except 3; Update and StartWildBot use it only from
	/// scene 4 up.
	/// </summary>
	private GameObject turret;
	/// <summary>
	/// Filled by StartWildBot. Update turns the turret back on only once this list is empty.
	/// </summary>
	public List<GameObject> wildPersonsOnLevel = new List<GameObject>();
	/// <summary>
	/// Start removes each point it uses, so this list must hold at least countOfBallonsInCart
	/// entries.
	/// </summary>
	public List<GameObject> spawnBallons = new List<GameObject>();
	public GameObject cartWithBallon;

	public int countOfBallonsInCart = 1;

	public List<GameObject> deadManPoints = new List<GameObject>();
	public List<GameObject> deadManPrefabs = new List<GameObject>();
	/// <summary>
	/// Build index cached in Awake. Every scene-dependent branch, key suffix and child index in
	/// this class derives from it.
	/// </summary>
	private int scene;

	public GameObject bigCart;

	public GameObject boss;

	public GameObject healthCircle;
	public GameObject healthLenght;
	public GameObject canvas;

	public GameObject security_die;
	public GameObject canvas1;

	public PlayerController player;

	/// <summary>
	/// Runs before any Start in the scene, so other scripts can already draw target points and use
	/// the player reference from their own Start.
	/// </summary>
	void Awake ()
	{
		scene = SceneManager.GetActiveScene ().buildIndex;

		if (scene != 3) {
			turret = GameObject.Find ("MainTurret").gameObject;
		}

		for (int i = 0; i < countBots; i++) {
			FatPersons.Add (false);
			NotFatPersons.Add (false);
		}

		pointsEnemyList = new List<Transform> ();
		pointsEnemyList.AddRange (pointsEnemy);

		player = GameObject.Find ("Player").GetComponent<PlayerController> ();

	}

	/// <summary>
	/// Lays out the scene in a fixed order: bodies, then balloon carts, then, only when FirstGame
	/// reads no, items, carts and checkout trimming.
	/// </summary>
	void Start ()
	{
		// The single & evaluates both sides. The body count rises with the scene: 2 in scene 3,
		// and only when FirstGame is no; 3 in scene 4; 4 in scenes 5 to 7. Other scenes get none.
		if (scene == 3 & PlayerPrefs.GetString ("FirstGame") == "no" ) {
			for (int i = 0; i < 2; i++) {
				// The prefab, the position point and the rotation point are each drawn separately.
				// The yaw is then replaced with a whole degree from 0 to 359, because the integer
				// Range excludes 360.
				GameObject deadMan = Instantiate (deadManPrefabs [UnityEngine.Random.Range (0, deadManPrefabs.Count)], deadManPoints [UnityEngine.Random.Range (0, deadManPoints.Count)].transform.position, deadManPoints [UnityEngine.Random.Range (0, deadManPoints.Count)].transform.rotation);
				deadMan.transform.eulerAngles = new Vector3 (deadMan.transform.eulerAngles.x, UnityEngine.Random.Range (0, 360), deadMan.transform.eulerAngles.z);
			}
		} else if (scene == 4) {
			for (int i = 0; i < 3; i++) {
				GameObject deadMan = Instantiate (deadManPrefabs [UnityEngine.Random.Range (0, deadManPrefabs.Count)], deadManPoints [UnityEngine.Random.Range (0, deadManPoints.Count)].transform.position, deadManPoints [UnityEngine.Random.Range (0, deadManPoints.Count)].transform.rotation);
				deadMan.transform.eulerAngles = new Vector3 (deadMan.transform.eulerAngles.x, UnityEngine.Random.Range (0, 360), deadMan.transform.eulerAngles.z);
			}
		} else if (scene == 5 |scene==6|scene==7) {
			for (int i = 0; i < 4; i++) {
				GameObject deadMan = Instantiate (deadManPrefabs [UnityEngine.Random.Range (0, deadManPrefabs.Count)], deadManPoints [UnityEngine.Random.Range (0, deadManPoints.Count)].transform.position, deadManPoints [UnityEngine.Random.Range (0, deadManPoints.Count)].transform.rotation);
				deadMan.transform.eulerAngles = new Vector3 (deadMan.transform.eulerAngles.x, UnityEngine.Random.Range (0, 360), deadMan.transform.eulerAngles.z);
			}
		}

		// Each used point is removed so that no two balloon carts share a spot. With
		// countOfBallonsInCart at 1 and five points, four remain.
		for (int i = 0; i < countOfBallonsInCart; i++) {
			int g = UnityEngine.Random.Range (0, spawnBallons.Count);
			Instantiate (cartWithBallon, spawnBallons [g].transform.position, Quaternion.Euler(270f,UnityEngine.Random.Range (0f, 360f), 0f));
			spawnBallons.Remove (spawnBallons [g].gameObject);
		
		}

		// Shelves, carts and checkout trimming run only when the saved FirstGame string is exactly
		// no; any other value, including an unset key, skips them.
		if (PlayerPrefs.GetString ("FirstGame") == "no") {
			SetItemsOnLevel ();

			int kept = 0;

			// Eight small carts take eight distinct points, and each point is removed after use.
			// The big cart then takes one of the remaining points without removing it, so
			// cartSpawn needs at least nine entries or the index goes out of range.
			for (int i = 0; i < 8; i++) {
				int c = UnityEngine.Random.Range (0, cartSpawn.Count);
				GameObjectPool.Spawn (cart, cartSpawn [c].transform.position, Quaternion.Euler(270f,UnityEngine.Random.Range (0f, 360f), 0f));
				cartSpawn.Remove (cartSpawn [c].gameObject);
			}

			int p = UnityEngine.Random.Range (0, cartSpawn.Count);
			GameObjectPool.Spawn (bigCart, cartSpawn [p].transform.position, Quaternion.Euler(270f,UnityEngine.Random.Range (0f, 360f), 0f));

			// Walked from the end, so dropping a point shifts none that is still to be rolled.
			for (int i = pointsCassList.Count - 1; i >= 0; i--) {
				// Range(0, 100) gives 0 to 99. Rolls above 50 (49 of 100 values) deactivate the
				// point and drop it from the list, unless it is the last one left, so the level
				// keeps a checkout. The other points are counted in kept.
				int roll = UnityEngine.Random.Range (0, 100);
				if (roll > 50 & pointsCassList.Count > 1) {
					pointsCassList [i].SetActive (false);
					pointsCassList.Remove (pointsCassList [i].gameObject);
				}else
				{
					kept = kept + 1;
				}
			}

			// When kept equals the remaining count, one of the kept points is set active.
			if (kept == pointsCassList.Count) {
				pointsCassList [UnityEngine.Random.Range (0, pointsCassList.Count)].SetActive (true);
			}
		}


	}

	/// <summary>
	/// Works only from scene 4 up. It fires the wild bot wave once saved money reaches this scene's
	/// bar, and it restores the turret when no wild persons remain.
	/// </summary>
	public void Update ()
	{
		if (scene >= 4) {
			if (scene == 4) {
				// The bars are 5000 in scene 4, 7500 in scene 5, 10000 in scene 6 and 12500 in
				// scene 7. The task panel, button sprite and music appear only while
				// wildprepareBoss for this level is still 0. StartWildBot sets that key to 1, so
				// they show once per profile, while the wave itself starts on every load.
				if (PlayerPrefs.GetInt ("Money") >= 5000 & isWildFirst == false) {
					isWildFirst = true;
					if (PlayerPrefs.GetInt ("wildprepareBoss1") == 0) {
						player.tasks_wild.SetActive (true);
						player.task_button.GetComponent<changeSprite> ().enabled = true;
						player.InstMusic (player.newWeapon_music);
					}
					// Started by name, so it can also be stopped by name with StopCoroutine.
					StartCoroutine ("StartWildBot");

				}
			} else if (scene == 5) {
				if (PlayerPrefs.GetInt ("Money") >= 7500 & isWildFirst == false) {
					isWildFirst = true;
					if (PlayerPrefs.GetInt ("wildprepareBoss2") == 0) {
						player.tasks_wild.SetActive (true);
						player.task_button.GetComponent<changeSprite> ().enabled = true;
						player.InstMusic (player.newWeapon_music);
					}
					StartCoroutine ("StartWildBot");
				}
			} else if (scene == 6) {
				if (PlayerPrefs.GetInt ("Money") >= 10000 & isWildFirst == false) {
					isWildFirst = true;
					if (PlayerPrefs.GetInt ("wildprepareBoss3") == 0) {
						player.tasks_wild.SetActive (true);
						player.task_button.GetComponent<changeSprite> ().enabled = true;
						player.InstMusic (player.newWeapon_music);
					}
					StartCoroutine ("StartWildBot");
				}

			} else if (scene == 7) {
				if (PlayerPrefs.GetInt ("Money") >= 12500 & isWildFirst == false) {
					isWildFirst = true;
					if (PlayerPrefs.GetInt ("wildprepareBoss4") == 0) {
						player.tasks_wild.SetActive (true);
						player.task_button.GetComponent<changeSprite> ().enabled = true;
						player.InstMusic (player.newWeapon_music);
					}
					StartCoroutine ("StartWildBot");
				}
			} 

			// StartWildBot disables the turret and fills wildPersonsOnLevel in the same resumed
			// step, so the turret stays off until that list is emptied. If wildPersons is empty,
			// the turret comes back on the next frame. The child indices here must match the ones
			// StartWildBot toggles.
			if (wildPersonsOnLevel.Count == 0 & turret.GetComponent<ForTurret> ().enabled == false) {
				turret.GetComponent<ForTurret> ().enabled = true;
				turret.GetComponent<Animator> ().enabled = true;
				turret.GetComponent<AudioSource> ().enabled = true;
				turret.transform.GetChild (1).gameObject.SetActive (true);
				turret.transform.parent.GetChild (1).GetChild (0).GetComponent<ForDetectTarget> ().enabled = true;
				turret.transform.GetChild (3).gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Records the boss as started in PlayerPrefs before a random 1 to 9 second wait. It then
	/// spawns the boss with a child, weapon and boss number chosen by scene, and attaches two
	/// health bars to it.
	/// </summary>
	private IEnumerator StartBossNew (float health)
	{

		if (scene == 3) {
			PlayerPrefs.SetInt ("Boss1", 1);
		} else {
			// The cast applies to health before the integer division: health 700 or 750 gives 7 -
			// 5 = 2 and saves Boss2. Scene 3 always saves Boss1.
			PlayerPrefs.SetInt ("Boss" + ((int)health / 100 - 5).ToString (), 1);
		}

		PlayerPrefs.Save ();

		yield return new WaitForSeconds (UnityEngine.Random.Range (1f, 9f));

		GameObject Newperson = Instantiate (boss, startSpawnPoint.transform.position, startSpawnPoint.transform.rotation);
		// Child and weapon slot are scene - 1, and numberBoss is scene - 2. Scene 4 uses index 3
		// and boss number 2, so the prefab needs at least scene children and scene weapons.
		Newperson.transform.GetChild (scene - 1).gameObject.SetActive (true);

		Newperson.GetComponent<BasePersonController> ().weapons [scene - 1].gameObject.SetActive (true);

		Newperson.GetComponent<BasePersonController> ().numberBoss = scene - 2;
		Newperson.GetComponent<BasePersonController> ().life = health;
		Newperson.GetComponent<BasePersonController> ().allLife = health;

		// Each bar is parented to canvas1 and given the object to follow; the two bar types use
		// different rotations.
		GameObject circle = Instantiate (healthCircle, transform.position, Quaternion.identity);
		circle.transform.parent = canvas1.transform;
		circle.GetComponent<HealthBarBoss> ().boss = Newperson.gameObject;
		circle.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (90, 0f, 0);

		GameObject lenght = Instantiate (healthLenght, transform.position, Quaternion.identity);
		lenght.transform.parent = canvas1.transform;
		lenght.GetComponent<HealthBarBoss> ().boss = Newperson.gameObject;
		lenght.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (45f, 316f, 357f);


		// These keys use scene - 2, so scene 4 writes unlock2 and prepareBoss2.
		PlayerPrefs.SetInt ("unlock" + (scene - 2).ToString (), 1);
		PlayerPrefs.SetInt ("prepareBoss" + (scene - 2).ToString (), 1);
		PlayerPrefs.Save();

	}

	/// <summary>
	/// After a random 1 to 9 second wait, switches the turret off and spawns every wild prefab at
	/// the start point, each with a pair of health bars. It then records the wave in PlayerPrefs.
	/// </summary>
	private IEnumerator StartWildBot ()
	{
		yield return new WaitForSeconds (UnityEngine.Random.Range (1f, 9f));

		turret.GetComponent<ForTurret> ().enabled = false;
		turret.GetComponent<Animator> ().enabled = false;
		turret.GetComponent<AudioSource> ().enabled = false;
		turret.transform.GetChild (1).gameObject.SetActive (false);
		turret.transform.parent.GetChild (1).GetChild (0).GetComponent<ForDetectTarget> ().enabled = false;
		// Pitch is set to -10 and roll to 0 while the current yaw is kept, so the idle turret
		// rests at a fixed tilt.
		turret.transform.localEulerAngles = new Vector3 (-10f, turret.transform.localEulerAngles.y, 0f);

		turret.transform.GetChild (3).gameObject.SetActive (true);

		GameObject Newperson = null;

		for (int i = 0; i < wildPersons.Count; i++) {
			// The integer overload excludes the upper bound, so slot is 3 or 4. Each wild prefab
			// needs children and weapons at both indices.
			int slot = UnityEngine.Random.Range (3, 5);
			Newperson = Instantiate (wildPersons [i], startSpawnPoint.transform.position, startSpawnPoint.transform.rotation);
			Newperson.transform.GetChild (slot).gameObject.SetActive (true);
			Newperson.GetComponent<BasePersonController> ().weapons [slot].gameObject.SetActive (true);
			// Health starts at 300 and grows by 50 per scene: scene 4 gives 300, scene 7 gives
			// 450.
			Newperson.GetComponent<BasePersonController> ().life = 300+50*(scene-4);
			Newperson.GetComponent<BasePersonController> ().allLife = 300+50*(scene-4);
			wildPersonsOnLevel.Add (Newperson.gameObject);

			GameObject circle = Instantiate (healthCircle, transform.position, Quaternion.identity);
			circle.transform.parent = canvas1.transform;
			circle.GetComponent<HealthBarBoss> ().boss = Newperson.gameObject;
			circle.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (90, 0f, 0);

			GameObject lenght = Instantiate (healthLenght, transform.position, Quaternion.identity);
			lenght.transform.parent = canvas1.transform;
			lenght.GetComponent<HealthBarBoss> ().boss = Newperson.gameObject;
			lenght.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (45f, 316f, 357f);

		}

		// Every wild person starts its sound, but only the first is forced to full volume; the
		// rest keep their prefab volume.
		for (int i = 0; i < wildPersonsOnLevel.Count; i++) {
			wildPersonsOnLevel [i].GetComponent<AudioSource> ().Play ();
			if (i == 0) {
				wildPersonsOnLevel [i].GetComponent<AudioSource> ().volume = 1f;
			}
		}

		// These keys use scene - 3, which matches the wildprepareBoss key that Update checks:
		// scene 4 writes wildunlock1 and wildprepareBoss1.
		PlayerPrefs.SetInt ("wildunlock" + (scene - 3).ToString (), 1);
		PlayerPrefs.SetInt ("wildprepareBoss" + (scene - 3).ToString (), 1);
		PlayerPrefs.Save();

	}

	/// <summary>
	/// Gives a pooled item its discount sprite, percent, particle colour and material, then
	/// activates it. SetItemsOnLevel calls it after setting the item's point and price.
	/// </summary>
	public void SetSaleOff (GameObject item)
	{
		// Random bands apply only when the scene index minus the saved CountShops is exactly 2;
		// every other case gets the 30 percent setup.
		if ((scene - PlayerPrefs.GetInt ("CountShops")) == 2) {
			int saleoff = UnityEngine.Random.Range (0, 100);
			float p30 = item.GetComponent<ForBox> ().pers30;
			float p50 = item.GetComponent<ForBox> ().pers50;
			float p70 = item.GetComponent<ForBox> ().pers70;

			// The roll is 0 to 99 and is compared with the item's own weights. With pers30 at 50
			// and pers50 at 30, rolls 0 to 50 give 30, rolls 51 to 79 give 50, and rolls 80 to 99
			// give 70.
			if (saleoff >= 0 & saleoff <= p30) {
				item.GetComponent<ForBox> ().imageSaleOff = Resources.Load ("-30", typeof(Sprite)) as Sprite;
				item.GetComponent<ForBox> ().saleOff = 30;
				item.transform.GetChild (0).GetComponent<ParticleSystem> ().startColor = Color.yellow;
				item.transform.GetChild (0).GetComponent<Renderer> ().sharedMaterial = mat30;
			} else
			if (saleoff > p30 & saleoff < (p30 + p50)) {
				item.GetComponent<ForBox> ().imageSaleOff = Resources.Load ("-50", typeof(Sprite)) as Sprite;
				item.GetComponent<ForBox> ().saleOff = 50;
				item.transform.GetChild (0).GetComponent<ParticleSystem> ().startColor = new Color (1, 0.56f, 0, 1);
				item.transform.GetChild (0).GetComponent<Renderer> ().sharedMaterial = mat50;
			} else if (saleoff >= (p30 + p50)) {
				item.GetComponent<ForBox> ().imageSaleOff = Resources.Load ("-70", typeof(Sprite)) as Sprite;
				item.GetComponent<ForBox> ().saleOff = 70;
				item.transform.GetChild (0).GetComponent<ParticleSystem> ().startColor = Color.red;
				item.transform.GetChild (0).GetComponent<Renderer> ().sharedMaterial = mat70;
			}
		} else {
			item.GetComponent<ForBox> ().imageSaleOff = Resources.Load ("-30", typeof(Sprite)) as Sprite;
			item.GetComponent<ForBox> ().saleOff = 30;
			item.transform.GetChild (0).GetComponent<ParticleSystem> ().startColor = Color.yellow;
			item.transform.GetChild (0).GetComponent<Renderer> ().sharedMaterial = mat30;
		}

		// Activation comes last, so the item appears with its sale settings already applied.
		item.SetActive (true);
	}


	/// <summary>
	/// Every item type follows one pattern. For each unit in its count, the code scans that type's
	/// spawn list from the start and takes the first point whose ForSpawnItems reports empty. It
	/// spawns the item there from the pool with the prefab's own rotation, marks the point taken
	/// and links the item to it. The break ends the scan after one placement, so once no empty
	/// point is left, the remaining units place nothing.
	/// </summary>
	public void SetItemsOnLevel ()
	{
		GameObject item;

		// Points fill in list order. With countRefr at 1 and three empty points, only the first
		// point gets an item.
		for (int i = 0; i < countRefr; i++) {
			for (int j = 0; j < spawnRefr.Count; j++) {
				if (spawnRefr [j].GetComponent<ForSpawnItems> ().isEmpty) {
					item = GameObjectPool.Spawn (Refr, spawnRefr [j].transform.position, Refr.transform.rotation);
					spawnRefr [j].GetComponent<ForSpawnItems> ().isEmpty = false;
					// The collider, the back link to the point and the sell price are all set
					// before SetSaleOff activates the item.
					item.GetComponent<BoxCollider> ().enabled = true;
					item.GetComponent<ForBox> ().point = spawnRefr [j].gameObject;
					item.GetComponent<ForBox> ().sell = sellRefr;
					SetSaleOff (item);
					break;
				}
			}
		}

		for (int i = 0; i < countWash; i++) {
			for (int j = 0; j < spawnWash.Count; j++) {
				if (spawnWash [j].GetComponent<ForSpawnItems> ().isEmpty) {
					item = GameObjectPool.Spawn (Wash, spawnWash [j].transform.position, Wash.transform.rotation);
					spawnWash [j].GetComponent<ForSpawnItems> ().isEmpty = false;
					item.GetComponent<BoxCollider> ().enabled = true;
					item.GetComponent<ForBox> ().point = spawnWash [j].gameObject;
					item.GetComponent<ForBox> ().sell = sellWash;
					SetSaleOff (item);
					break;
				}
			}
		}

		for (int i = 0; i < countTV; i++) {
			for (int j = 0; j < spawnTV.Count; j++) {
				if (spawnTV [j].GetComponent<ForSpawnItems> ().isEmpty) {
					item = GameObjectPool.Spawn (TV, spawnTV [j].transform.position, TV.transform.rotation);
					spawnTV [j].GetComponent<ForSpawnItems> ().isEmpty = false;
					item.GetComponent<BoxCollider> ().enabled = true;
					item.GetComponent<ForBox> ().point = spawnTV [j].gameObject;
					item.GetComponent<ForBox> ().sell = sellTV;
					SetSaleOff (item);
					break;
				}
			}
		}

		for (int i = 0; i < countMicro; i++) {
			for (int j = 0; j < spawnMicro.Count; j++) {
				if (spawnMicro [j].GetComponent<ForSpawnItems> ().isEmpty) {
					item = GameObjectPool.Spawn (Micro, spawnMicro [j].transform.position, Micro.transform.rotation);
					spawnMicro [j].GetComponent<ForSpawnItems> ().isEmpty = false;
					item.GetComponent<BoxCollider> ().enabled = true;
					item.GetComponent<ForBox> ().point = spawnMicro [j].gameObject;
					item.GetComponent<ForBox> ().sell = sellMicro;
					SetSaleOff (item);
					break;
				}
			}
		}

		for (int i = 0; i < countCooc; i++) {
			for (int j = 0; j < spawnCooc.Count; j++) {
				if (spawnCooc [j].GetComponent<ForSpawnItems> ().isEmpty) {
					item = GameObjectPool.Spawn (Cooc, spawnCooc [j].transform.position, Cooc.transform.rotation);
					spawnCooc [j].GetComponent<ForSpawnItems> ().isEmpty = false;
					item.GetComponent<BoxCollider> ().enabled = true;
					item.GetComponent<ForBox> ().point = spawnCooc [j].gameObject;
					item.GetComponent<ForBox> ().sell = sellCooc;
					SetSaleOff (item);
					break;
				}
			}
		}

		for (int i = 0; i < countMultiCooc; i++) {
			for (int j = 0; j < spawnMultiCooc.Count; j++) {
				if (spawnMultiCooc [j].GetComponent<ForSpawnItems> ().isEmpty) {
					item = GameObjectPool.Spawn (MultiCooc, spawnMultiCooc [j].transform.position, MultiCooc.transform.rotation);
					spawnMultiCooc [j].GetComponent<ForSpawnItems> ().isEmpty = false;
					item.GetComponent<BoxCollider> ().enabled = true;
					item.GetComponent<ForBox> ().point = spawnMultiCooc [j].gameObject;
					item.GetComponent<ForBox> ().sell = sellMultiCooc;
					SetSaleOff (item);
					break;
				}
			}
		}

		for (int i = 0; i < countToster; i++) {
			for (int j = 0; j < spawnToster.Count; j++) {
				if (spawnToster [j].GetComponent<ForSpawnItems> ().isEmpty) {
					item = GameObjectPool.Spawn (Toster, spawnToster [j].transform.position, Toster.transform.rotation);
					spawnToster [j].GetComponent<ForSpawnItems> ().isEmpty = false;
					item.GetComponent<BoxCollider> ().enabled = true;
					item.GetComponent<ForBox> ().point = spawnToster [j].gameObject;
					item.GetComponent<ForBox> ().sell = sellToster;
					SetSaleOff (item);
					break;
				}
			}
		}

		// countTeapot defaults to 5, so five empty teapot points are needed for every unit to be
		// placed.
		for (int i = 0; i < countTeapot; i++) {
			for (int j = 0; j < spawnTeapot.Count; j++) {
				if (spawnTeapot [j].GetComponent<ForSpawnItems> ().isEmpty) {
					item = GameObjectPool.Spawn (Teapot, spawnTeapot [j].transform.position, Teapot.transform.rotation);
					spawnTeapot [j].GetComponent<ForSpawnItems> ().isEmpty = false;
					item.GetComponent<BoxCollider> ().enabled = true;
					item.GetComponent<ForBox> ().point = spawnTeapot [j].gameObject;
					item.GetComponent<ForBox> ().sell = sellTeapot;
					SetSaleOff (item);
					break;
				}
			}
		}

		for (int i = 0; i < countIron; i++) {
			for (int j = 0; j < spawnIron.Count; j++) {
				if (spawnIron [j].GetComponent<ForSpawnItems> ().isEmpty) {
					item = GameObjectPool.Spawn (Iron, spawnIron [j].transform.position, Iron.transform.rotation);
					spawnIron [j].GetComponent<ForSpawnItems> ().isEmpty = false;
					item.GetComponent<BoxCollider> ().enabled = true;
					item.GetComponent<ForBox> ().point = spawnIron [j].gameObject;
					item.GetComponent<ForBox> ().sell = sellIron;
					SetSaleOff (item);
					break;
				}
			}
		}

		// countSub defaults to 7, the largest default, so this type needs the most empty points.
		for (int i = 0; i < countSub; i++) {
			for (int j = 0; j < spawnSub.Count; j++) {
				if (spawnSub [j].GetComponent<ForSpawnItems> ().isEmpty) {
					item = GameObjectPool.Spawn (Sub, spawnSub [j].transform.position, Sub.transform.rotation);
					spawnSub [j].GetComponent<ForSpawnItems> ().isEmpty = false;
					item.GetComponent<BoxCollider> ().enabled = true;
					item.GetComponent<ForBox> ().point = spawnSub [j].gameObject;
					item.GetComponent<ForBox> ().sell = sellSub;
					SetSaleOff (item);
					break;
				}
			}
		}

		for (int i = 0; i < countDryer; i++) {
			for (int j = 0; j < spawnDryer.Count; j++) {
				if (spawnDryer [j].GetComponent<ForSpawnItems> ().isEmpty) {
					item = GameObjectPool.Spawn (Dryer, spawnDryer [j].transform.position, Dryer.transform.rotation);
					spawnDryer [j].GetComponent<ForSpawnItems> ().isEmpty = false;
					item.GetComponent<BoxCollider> ().enabled = true;
					item.GetComponent<ForBox> ().point = spawnDryer [j].gameObject;
					item.GetComponent<ForBox> ().sell = sellDryer;
					SetSaleOff (item);
					break;
				}
			}
		}

		for (int i = 0; i < countPS; i++) {
			for (int j = 0; j < spawnPS.Count; j++) {
				if (spawnPS [j].GetComponent<ForSpawnItems> ().isEmpty) {
					item = GameObjectPool.Spawn (PS, spawnPS [j].transform.position, PS.transform.rotation);
					spawnPS [j].GetComponent<ForSpawnItems> ().isEmpty = false;
					item.GetComponent<BoxCollider> ().enabled = true;
					item.GetComponent<ForBox> ().point = spawnPS [j].gameObject;
					item.GetComponent<ForBox> ().sell = sellPS;
					SetSaleOff (item);
					break;
				}
			}
		}

		for (int i = 0; i < countIpad; i++) {
			for (int j = 0; j < spawnIpad.Count; j++) {
				if (spawnIpad [j].GetComponent<ForSpawnItems> ().isEmpty) {
					item = GameObjectPool.Spawn (Ipad, spawnIpad [j].transform.position, Ipad.transform.rotation);
					spawnIpad [j].GetComponent<ForSpawnItems> ().isEmpty = false;
					item.GetComponent<BoxCollider> ().enabled = true;
					item.GetComponent<ForBox> ().point = spawnIpad [j].gameObject;
					item.GetComponent<ForBox> ().sell = sellIpad;
					SetSaleOff (item);
					break;
				}
			}
		}

		for (int i = 0; i < countMixer; i++) {
			for (int j = 0; j < spawnMixer.Count; j++) {
				if (spawnMixer [j].GetComponent<ForSpawnItems> ().isEmpty) {
					item = GameObjectPool.Spawn (Mixer, spawnMixer [j].transform.position, Mixer.transform.rotation);
					spawnMixer [j].GetComponent<ForSpawnItems> ().isEmpty = false;
					item.GetComponent<BoxCollider> ().enabled = true;
					item.GetComponent<ForBox> ().point = spawnMixer [j].gameObject;
					item.GetComponent<ForBox> ().sell = sellMixer;
					SetSaleOff (item);
					break;
				}
			}
		}
	}

	/// <summary>
	/// A uniform pick from the Inspector array. With an empty array, Range(0, 0) returns 0 and the
	/// indexing fails.
	/// </summary>
	public Material generateFatWoomanTexture ()
	{
		return fatWomanTextures [UnityEngine.Random.Range (0, fatWomanTextures.Length)];
	}

	public Material generateManTexture ()
	{
		return manTextures [UnityEngine.Random.Range (0, manTextures.Length)];
	}

	public Material generateFatManTexture ()
	{
		return fatManTextures [UnityEngine.Random.Range (0, fatManTextures.Length)];
	}

	public bool generateFatWoonamCap ()
	{
		// A roll from 0 to 99 succeeds when it is at most pFatWomanCap. A value of 30 gives 31
		// winning rolls, so a 31 percent chance.
		int chance = UnityEngine.Random.Range (0, 100);
		if (chance <= pFatWomanCap) {
			return true;
		}
		return false;
	}

	public bool generateWoonamCap ()
	{
		int chance = UnityEngine.Random.Range (0, 100);
		if (chance <= pWomanCap) {
			return true;
		}
		return false;
	}

	public bool generateManCap ()
	{
		int chance = UnityEngine.Random.Range (0, 100);
		if (chance <= pManCap) {
			return true;
		}
		return false;
	}

	public bool generateFatWoonamGlasses ()
	{
		int chance = UnityEngine.Random.Range (0, 100);
		if (chance <= pFatWomanGlasses) {
			return true;
		}
		return false;
	}

	public bool generateWoonamGlasses ()
	{
		int chance = UnityEngine.Random.Range (0, 100);
		if (chance <= pWomanGlasses) {
			return true;
		}
		return false;
	}

	public bool generateManGlasses ()
	{
		int chance = UnityEngine.Random.Range (0, 100);
		if (chance <= pManGlasses) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same rule, using pFatManGlasses. generateGlasses reaches it for FatMan and for any value it
	/// does not match.
	/// </summary>
	public bool generateFatManGlasses ()
	{
		int chance = UnityEngine.Random.Range (0, 100);
		if (chance <= pFatManGlasses) {
			return true;
		}
		return false;
	}

	public Color generateCapColor ()
	{
		return capColors [UnityEngine.Random.Range (0, capColors.Length)];
	}

	public Color generateGlassesColor ()
	{
		return glassesColors [UnityEngine.Random.Range (0, glassesColors.Length)];
	}

	/// <summary>
	/// Draws from pointsEnemyList, including points added through addTargetPoint. Each entry,
	/// duplicates included, has equal weight.
	/// </summary>
	public GameObject generateTargetPoint ()
	{
		return pointsEnemyList [UnityEngine.Random.Range (0, pointsEnemyList.Count)].gameObject;
	}

	/// <summary>
	/// Uses the list as Start left it. On a profile where FirstGame is not no, no trimming happens
	/// and every point stays a candidate.
	/// </summary>
	public GameObject generateCassPoint ()
	{
		return pointsCassList [UnityEngine.Random.Range (0, pointsCassList.Count)].gameObject;
	}

	/// <summary>
	/// Adds without checking for duplicates, so adding a point twice doubles its chance in
	/// generateTargetPoint.
	/// </summary>
	public void addTargetPoint (GameObject target)
	{
		pointsEnemyList.Add (target.transform);
	}

	/// <summary>
	/// FatMan, and any value other than FatWoman or Woman, falls to the man cap roll; pFatManCap is
	/// not consulted here.
	/// </summary>
	public bool generateCap (Person person)
	{
		if (person == Person.FatWoman) {
			return generateFatWoonamCap ();
		} else if (person == Person.Woman) {
			return generateWoonamCap ();
		} else {
			return generateManCap ();
		}
	}

	/// <summary>
	/// Each Person value maps to one glasses roll, with FatMan taking the final else.
	/// </summary>
	public bool generateGlasses (Person person)
	{
		if (person == Person.FatWoman) {
			return generateFatWoonamGlasses ();
		} else if (person == Person.Woman) {
			return generateWoonamGlasses ();
		} else if (person == Person.Man) {
			return generateManGlasses ();
		} else {
			return generateFatManGlasses ();
		}
	}

	/// <summary>
	/// Woman and any unmatched value get null, so callers must handle a null material.
	/// </summary>
	public Material generateTexture (Person person)
	{
		if (person == Person.Man) {
			return generateManTexture ();
		} else if (person == Person.FatWoman) {
			return generateFatWoomanTexture ();
		} else if (person == Person.FatMan) {
			return generateFatManTexture ();
		}

		return null;
	}
}
