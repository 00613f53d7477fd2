/*
 * Runs a checkout zone. When the player's collider enters the trigger and has enough saved money,
 * the cart total is charged through PlayerPrefs, each carried box is saved under a numbered key,
 * mission counters for the current scene go up, and boxes return to the pool. For each checked-out
 * box that came from a spawn point, setNewItemsOnLevel rolls a discount and starts a delayed
 * coroutine. That coroutine calls SetupItem to place a fresh copy at the first free point of that
 * kind, then marks the copy with the rolled discount. boxName and itemNew are the state these
 * steps share: the roll sets boxName, SetupItem reads it and writes itemNew, and the coroutine
 * reads itemNew right after. OnTriggerStay and OnTriggerExit show and hide the player's item panel
 * while the cart costs more than the saved money.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class GetPoints : MonoBehaviour {

	private GameObject levelThings;
	private GameObject levelSale;
	/// <summary>
	/// Set from the first child of the player's aim on each paid entry; if aim has no child, it
	/// keeps the object from an earlier entry.
	/// </summary>
	private GameObject cart;
	/// <summary>
	/// Prefab taken from the pool once per checked-out box and returned three seconds later by
	/// DestroyCoin.
	/// </summary>
	public GameObject coin;
	/// <summary>
	/// AudioSource on this object, played once per checked-out box at the saved "Volume".
	/// </summary>
	private AudioSource newAudio;
	/// <summary>
	/// May be null. When it is set and its isCass flag is on, a checkout clears its isCass, isCart
	/// and isBox flags together.
	/// </summary>
	public ForLearning arrow;
	/// <summary>
	/// Number of boxes in the cart at the last checkout. It is added to the saved "CountItems"
	/// after the loop and then reset to zero.
	/// </summary>
	private int countInCart;
	LevelController levelContr;
	/// <summary>
	/// Written by SetupItem and null when nothing was placed. Each restock coroutine reads it in
	/// the same frame it calls SetupItem, so no other call can replace it between the two.
	/// </summary>
	private GameObject itemNew;
	/// <summary>
	/// Box image name that selects which of the fourteen item kinds SetupItem places. It is
	/// compared with exact, case-sensitive string equality.
	/// </summary>
	private string boxName;

	void Start()
    {
		// The scene object named LEVEL_CONTROLLER is looked up once here. SetupItem and the
		// coroutines read its spawn lists, prefabs, prices and materials, so it must be in the
		// scene when this Start runs.
		levelContr = GameObject.Find("LEVEL_CONTROLLER").GetComponent<LevelController>();
		
		newAudio = transform.GetComponent<AudioSource>();
	}

	void Update()
    {
		
	}

	/// <summary>
	/// Matches boxName against fourteen names and picks the matching LevelController list of spawn
	/// points, prefab and sell price. It scans the points in list order and uses the first one
	/// whose ForSpawnItems.isEmpty is true. At that point it takes a pooled copy of the prefab with
	/// the prefab's rotation, enables its BoxCollider, tags it "Box", sets its price and source
	/// point, flags the point occupied and activates the copy. An unknown name, or a kind whose
	/// points are all occupied, places nothing. Example: with TV points A (occupied) and B (empty),
	/// the TV goes to B and B becomes occupied.
	/// </summary>
	public void SetupItem()
	{
		// Cleared first, so a call that places nothing leaves no earlier item to discount.
		itemNew = null;
		if (boxName == "fridge_m")
		{
			for (int i = 0; i < levelContr.spawnRefr.Count; i++)
			{
				if (levelContr.spawnRefr[i].GetComponent<ForSpawnItems>().isEmpty)
				{
					itemNew = GameObjectPool.Spawn(levelContr.Refr, levelContr.spawnRefr[i].transform.position, levelContr.Refr.transform.rotation);
					itemNew.GetComponent<BoxCollider>().enabled = true;
					itemNew.tag = "Box";
					itemNew.GetComponent<ForBox>().sell = levelContr.sellRefr;
					// Storing the source point lets checkout set its isEmpty back to true once
					// this box is sold, and that is what lets a later restock reuse the point.
					itemNew.GetComponent<ForBox>().point = levelContr.spawnRefr[i].gameObject; 
					// The point is flagged before the break, so the next SetupItem for the same
					// kind skips it and takes the next empty point.
					levelContr.spawnRefr[i].GetComponent<ForSpawnItems>().isEmpty = false;
					itemNew.SetActive(true);
					break;
				}
				
			}
		}

		else if (boxName == "washer_m")
		{
			for (int i = 0; i < levelContr.spawnWash.Count; i++)
			{
				if (levelContr.spawnWash[i].GetComponent<ForSpawnItems>().isEmpty)
				{
					itemNew = GameObjectPool.Spawn(levelContr.Wash, levelContr.spawnWash[i].transform.position, levelContr.Wash.transform.rotation);
					itemNew.GetComponent<BoxCollider>().enabled = true;
					itemNew.tag = "Box";
					itemNew.GetComponent<ForBox>().sell = levelContr.sellWash;
					itemNew.GetComponent<ForBox>().point = levelContr.spawnWash[i].gameObject;
					levelContr.spawnWash[i].GetComponent<ForSpawnItems>().isEmpty = false;
					itemNew.SetActive(true);
					break;
				}
			}
		}

		else if (boxName == "tv_m")
		{
			for (int i = 0; i < levelContr.spawnTV.Count; i++)
			{
				if (levelContr.spawnTV[i].GetComponent<ForSpawnItems>().isEmpty)
				{
					itemNew = GameObjectPool.Spawn(levelContr.TV, levelContr.spawnTV[i].transform.position, levelContr.TV.transform.rotation);
					itemNew.GetComponent<BoxCollider>().enabled = true;
					itemNew.tag = "Box";
					itemNew.GetComponent<ForBox>().sell = levelContr.sellTV;
					itemNew.GetComponent<ForBox>().point = levelContr.spawnTV[i].gameObject;
					levelContr.spawnTV[i].GetComponent<ForSpawnItems>().isEmpty = false;
					itemNew.SetActive(true);
					break;
				}
			}
		}

		else if (boxName == "Microwave_m")
		{
			for (int i = 0; i < levelContr.spawnMicro.Count; i++)
			{
				if (levelContr.spawnMicro[i].GetComponent<ForSpawnItems>().isEmpty)
				{
					itemNew = GameObjectPool.Spawn(levelContr.Micro, levelContr.spawnMicro[i].transform.position, levelContr.Micro.transform.rotation);
					itemNew.GetComponent<BoxCollider>().enabled = true;
					itemNew.tag = "Box";
					itemNew.GetComponent<ForBox>().sell = levelContr.sellMicro;
					itemNew.GetComponent<ForBox>().point = levelContr.spawnMicro[i].gameObject;
					levelContr.spawnMicro[i].GetComponent<ForSpawnItems>().isEmpty = false;
					itemNew.SetActive(true);
					break;
				}
			}
		}

		else if (boxName == "cookinghobs_m")
		{
			for (int i = 0; i < levelContr.spawnCooc.Count; i++)
			{
				if (levelContr.spawnCooc[i].GetComponent<ForSpawnItems>().isEmpty)
				{
					itemNew = GameObjectPool.Spawn(levelContr.Cooc, levelContr.spawnCooc[i].transform.position, levelContr.Cooc.transform.rotation);
					itemNew.GetComponent<BoxCollider>().enabled = true;
					itemNew.tag = "Box";
					itemNew.GetComponent<ForBox>().sell = levelContr.sellCooc;
					itemNew.GetComponent<ForBox>().point = levelContr.spawnCooc[i].gameObject;
					levelContr.spawnCooc[i].GetComponent<ForSpawnItems>().isEmpty = false;
					itemNew.SetActive(true);
					break;
				}
			}
		}

		else if (boxName == "multicooker_m")
		{
			for (int i = 0; i < levelContr.spawnMultiCooc.Count; i++)
			{
				if (levelContr.spawnMultiCooc[i].GetComponent<ForSpawnItems>().isEmpty)
				{
					itemNew = GameObjectPool.Spawn(levelContr.MultiCooc, levelContr.spawnMultiCooc[i].transform.position, levelContr.MultiCooc.transform.rotation);
					itemNew.GetComponent<BoxCollider>().enabled = true;
					itemNew.tag = "Box";
					itemNew.GetComponent<ForBox>().sell = levelContr.sellMultiCooc;
					itemNew.GetComponent<ForBox>().point = levelContr.spawnMultiCooc[i].gameObject;
					levelContr.spawnMultiCooc[i].GetComponent<ForSpawnItems>().isEmpty = false;
					itemNew.SetActive(true);
					break;
				}
			}
		}

		else if (boxName == "toaster_m")
		{
			for (int i = 0; i < levelContr.spawnToster.Count; i++)
			{
				if (levelContr.spawnToster[i].GetComponent<ForSpawnItems>().isEmpty)
				{
					itemNew = GameObjectPool.Spawn(levelContr.Toster, levelContr.spawnToster[i].transform.position, levelContr.Toster.transform.rotation);
					itemNew.GetComponent<BoxCollider>().enabled = true;
					itemNew.tag = "Box";
					itemNew.GetComponent<ForBox>().sell = levelContr.sellToster;
					itemNew.GetComponent<ForBox>().point = levelContr.spawnToster[i].gameObject;
					levelContr.spawnToster[i].GetComponent<ForSpawnItems>().isEmpty = false;
					itemNew.SetActive(true);
					break;
				}
			}
		}

		else if (boxName == "kettle_m")
		{
			for (int i = 0; i < levelContr.spawnTeapot.Count; i++)
			{
				if (levelContr.spawnTeapot[i].GetComponent<ForSpawnItems>().isEmpty)
				{
					itemNew = GameObjectPool.Spawn(levelContr.Teapot, levelContr.spawnTeapot[i].transform.position, levelContr.Teapot.transform.rotation);
					itemNew.GetComponent<BoxCollider>().enabled = true;
					itemNew.tag = "Box";
					itemNew.GetComponent<ForBox>().sell = levelContr.sellTeapot;
					itemNew.GetComponent<ForBox>().point = levelContr.spawnTeapot[i].gameObject;
					levelContr.spawnTeapot[i].GetComponent<ForSpawnItems>().isEmpty = false;
					itemNew.SetActive(true);
					break;
				}
			}
		}

		else if (boxName == "iron_m")
		{
			for (int i = 0; i < levelContr.spawnIron.Count; i++)
			{
				if (levelContr.spawnIron[i].GetComponent<ForSpawnItems>().isEmpty)
				{
					itemNew = GameObjectPool.Spawn(levelContr.Iron, levelContr.spawnIron[i].transform.position, levelContr.Iron.transform.rotation);
					itemNew.GetComponent<BoxCollider>().enabled = true;
					itemNew.tag = "Box";
					itemNew.GetComponent<ForBox>().sell = levelContr.sellIron;
					itemNew.GetComponent<ForBox>().point = levelContr.spawnIron[i].gameObject;
					levelContr.spawnIron[i].GetComponent<ForSpawnItems>().isEmpty = false;
					itemNew.SetActive(true);
					break;
				}
			}
		}

		else if (boxName == "speakers_m")
		{
			for (int i = 0; i < levelContr.spawnSub.Count; i++)
			{
				if (levelContr.spawnSub[i].GetComponent<ForSpawnItems>().isEmpty)
				{
					itemNew = GameObjectPool.Spawn(levelContr.Sub, levelContr.spawnSub[i].transform.position, levelContr.Sub.transform.rotation);
					itemNew.GetComponent<BoxCollider>().enabled = true;
					itemNew.tag = "Box";
					itemNew.GetComponent<ForBox>().sell = levelContr.sellSub;
					itemNew.GetComponent<ForBox>().point = levelContr.spawnSub[i].gameObject;
					levelContr.spawnSub[i].GetComponent<ForSpawnItems>().isEmpty = false;
					itemNew.SetActive(true);
					break;
				}
			}
		}

		else if (boxName == "hairdryer_m")
		{
			for (int i = 0; i < levelContr.spawnDryer.Count; i++)
			{
				if (levelContr.spawnDryer[i].GetComponent<ForSpawnItems>().isEmpty)
				{
					itemNew = GameObjectPool.Spawn(levelContr.Dryer, levelContr.spawnDryer[i].transform.position, levelContr.Dryer.transform.rotation);
					itemNew.GetComponent<BoxCollider>().enabled = true;
					itemNew.tag = "Box";
					itemNew.GetComponent<ForBox>().sell = levelContr.sellDryer;
					itemNew.GetComponent<ForBox>().point = levelContr.spawnDryer[i].gameObject;
					levelContr.spawnDryer[i].GetComponent<ForSpawnItems>().isEmpty = false;
					itemNew.SetActive(true);
					break;
				}
			}
		}

		else if (boxName == "playstation_m")
		{
			for (int i = 0; i < levelContr.spawnPS.Count; i++)
			{
				if (levelContr.spawnPS[i].GetComponent<ForSpawnItems>().isEmpty)
				{
					itemNew = GameObjectPool.Spawn(levelContr.PS, levelContr.spawnPS[i].transform.position, levelContr.PS.transform.rotation);
					itemNew.GetComponent<BoxCollider>().enabled = true;
					itemNew.tag = "Box";
					itemNew.GetComponent<ForBox>().sell = levelContr.sellPS;
					itemNew.GetComponent<ForBox>().point = levelContr.spawnPS[i].gameObject;
					levelContr.spawnPS[i].GetComponent<ForSpawnItems>().isEmpty = false;
					itemNew.SetActive(true);
					break;
				}
			}
		}

		else if (boxName == "tablet_m")
		{
			for (int i = 0; i < levelContr.spawnIpad.Count; i++)
			{
				if (levelContr.spawnIpad[i].GetComponent<ForSpawnItems>().isEmpty)
				{
					itemNew = GameObjectPool.Spawn(levelContr.Ipad, levelContr.spawnIpad[i].transform.position, levelContr.Ipad.transform.rotation);
					itemNew.GetComponent<BoxCollider>().enabled = true;
					itemNew.tag = "Box";
					itemNew.GetComponent<ForBox>().sell = levelContr.sellIpad;
					itemNew.GetComponent<ForBox>().point = levelContr.spawnIpad[i].gameObject;
					levelContr.spawnIpad[i].GetComponent<ForSpawnItems>().isEmpty = false;
					itemNew.SetActive(true);
					break;
				}
			}
		}

		else if (boxName == "mixer_m")
		{
			for (int i = 0; i < levelContr.spawnMixer.Count; i++)
			{
				if (levelContr.spawnMixer[i].GetComponent<ForSpawnItems>().isEmpty)
				{
					itemNew = GameObjectPool.Spawn(levelContr.Mixer, levelContr.spawnMixer[i].transform.position, levelContr.Mixer.transform.rotation);
					itemNew.GetComponent<BoxCollider>().enabled = true;
					itemNew.tag = "Box";
					itemNew.GetComponent<ForBox>().sell = levelContr.sellMixer;
					itemNew.GetComponent<ForBox>().point = levelContr.spawnMixer[i].gameObject;
					levelContr.spawnMixer[i].GetComponent<ForSpawnItems>().isEmpty = false;
					itemNew.SetActive(true);
					break;
				}
			}
		}
	}

	IEnumerator setNewItemsOnLevel30()
	{
		// The kind is kept from the call that started this routine and handed back to SetupItem
		// after the wait, so restocks started in the meantime for other items do not change it.
		string itemName = boxName;
		// Random.Range with two ints returns values from the lower bound up to one below the upper
		// bound, so this waits between 0 and 29 whole seconds.
		yield return new WaitForSeconds(Random.Range(0, 30));
		boxName = itemName;
		// SetupItem fills only the first spawn point still flagged empty. When every point is
		// taken, it spawns nothing, and there is no item to discount.
		SetupItem();
		if (itemNew == null) yield break;
		// The sprite is loaded by name from a Resources folder each time. saleOff, the yellow
		// particle start colour and mat30 on the first child together mark this copy as 30 off.
		itemNew.GetComponent<ForBox>().imageSaleOff = Resources.Load("-30", typeof(Sprite)) as Sprite;
		itemNew.GetComponent<ForBox>().saleOff = 30;
		itemNew.transform.GetChild(0).GetComponent<ParticleSystem>().startColor = Color.yellow;
		// sharedMaterial assigns the material asset itself rather than an instanced copy, so every
		// renderer given mat30 shares one material.
		itemNew.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial = levelContr.mat30;
	}


	/// <summary>
	/// Follows the same steps as the 30 routine but waits 15 to 29 seconds and marks the copy 50
	/// off, in orange, with mat50.
	/// </summary>
	IEnumerator setNewItemsOnLevel50()
	{
		string itemName = boxName;
		yield return new WaitForSeconds(Random.Range(15, 30));
		boxName = itemName;
		SetupItem();
		if (itemNew == null) yield break;
		itemNew.GetComponent<ForBox>().imageSaleOff = Resources.Load("-50", typeof(Sprite)) as Sprite;
		itemNew.GetComponent<ForBox>().saleOff = 50;
		itemNew.transform.GetChild(0).GetComponent<ParticleSystem>().startColor = new Color(1, 0.56f, 0, 1);
		itemNew.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial = levelContr.mat50;
	}

	/// <summary>
	/// Waits 30 to 59 seconds and marks the copy 70 off, in red, with mat70. setNewItemsOnLevel
	/// starts it for every 70 roll except multicookers and tablets.
	/// </summary>
	IEnumerator setNewItemsOnLevel70()
	{
		string itemName = boxName;
		yield return new WaitForSeconds(Random.Range(30, 60));
		boxName = itemName;
		SetupItem();
		if (itemNew == null) yield break;
		itemNew.GetComponent<ForBox>().imageSaleOff = Resources.Load("-70", typeof(Sprite)) as Sprite;
		itemNew.GetComponent<ForBox>().saleOff = 70;
		itemNew.transform.GetChild(0).GetComponent<ParticleSystem>().startColor = Color.red;
		itemNew.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial = levelContr.mat70;
	}

	/// <summary>
	/// Matches the general 70 routine step for step, including the 30 to 59 second wait. It is
	/// started only from the multicooker branch.
	/// </summary>
	IEnumerator setNewItemsOnLevel70MultiCooc()
	{
		string itemName = boxName;
		yield return new WaitForSeconds(Random.Range(30, 60));
		boxName = itemName;
		SetupItem();
		if (itemNew == null) yield break;
		itemNew.GetComponent<ForBox>().imageSaleOff = Resources.Load("-70", typeof(Sprite)) as Sprite;
		itemNew.GetComponent<ForBox>().saleOff = 70;
		itemNew.transform.GetChild(0).GetComponent<ParticleSystem>().startColor = Color.red;
		itemNew.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial = levelContr.mat70;
	}

	/// <summary>
	/// Uses the same 70 marking, but the wait is 90 to 119 seconds, so discounted tablets come back
	/// later than other items.
	/// </summary>
	IEnumerator setNewItemsOnLevel70Tablet()
	{
		string itemName = boxName;
		yield return new WaitForSeconds(Random.Range(90, 120));
		boxName = itemName;
		SetupItem();
		if (itemNew == null) yield break;
		itemNew.GetComponent<ForBox>().imageSaleOff = Resources.Load("-70", typeof(Sprite)) as Sprite;
		itemNew.GetComponent<ForBox>().saleOff = 70;
		itemNew.transform.GetChild(0).GetComponent<ParticleSystem>().startColor = Color.red;
		itemNew.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial = levelContr.mat70;
	}

	/// <summary>
	/// Rolls which discount the restocked copy of `item` gets. `boxName` is set here from the box
	/// image; the coroutine keeps it and gives it to SetupItem when its wait ends.
	/// </summary>
	public void setNewItemsOnLevel(GameObject item, float pers30, float pers50, float pers70)
	{
		// boxName must be set before StartCoroutine. Each routine copies it in its first step,
		// which runs inside the StartCoroutine call before the first yield.
		boxName = item.GetComponent<ForBox>().boxImage.name;
		// The roll is an int from 0 to 99, compared against float percentages. Example with pers30
		// = 40 and pers50 = 30: rolls 0 to 40 (41 values) start the 30 routine, 41 to 69 start the
		// 50 routine, and 70 to 99 go on to the 70 check.
		int random = Random.Range(0, 100);

		if (random >= 0 & random <= pers30)
		{
			// Coroutines here are started by their string names, so renaming one of the methods
			// leaves this call with nothing to start.
			StartCoroutine("setNewItemsOnLevel30");
		}

		else if (random > pers30 & random < (pers30 + pers50))
		{
			StartCoroutine("setNewItemsOnLevel50");
		}

		else if ((int)(random * PlayerPrefs.GetFloat("HeroLucky", 1f)) >= (pers30 + pers50))
		{
			// Reached only when the roll, scaled by the saved "HeroLucky" factor (default 1) and
			// truncated to int, is at least pers30 + pers50. With the example, a roll of 70 at
			// factor 1 gives 70 >= 70 and a 70 routine starts. At factor 0.9 it gives 63, no
			// branch runs, and no restock starts for this box.
			if (boxName == "multicooker_m")
			{
				StartCoroutine("setNewItemsOnLevel70MultiCooc");
			}

			else if (boxName == "tablet_m")
			{
				StartCoroutine("setNewItemsOnLevel70Tablet");

			}

			else
			{
				StartCoroutine("setNewItemsOnLevel70");

			}
		}

	}

    /// <summary>
    /// Hides the item panel that OnTriggerStay opened, restores the active sprite on forRainbow and
    /// clears OnCasses. The player is matched by the collider's object name, not by its tag.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.name == "Player")
        {
			PlayerController playerOn = other.GetComponent<PlayerController>();

            if (playerOn.showItems.activeSelf)
            {
				playerOn.showItems.SetActive(false);
				playerOn.forRainbow.GetComponent<Image>().sprite = playerOn.active;
            }

            if (playerOn.OnCasses)
            {
                playerOn.OnCasses = false;

            }
        }

    }

    /// <summary>
    /// Runs on every physics step while the player is inside. Only while the cart total is above
    /// the saved money does it open the panel, colour the text on the panel's tenth child red and
    /// set OnCasses. The activeSelf and OnCasses checks make repeated calls do nothing.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.name == "Player")
        {
			PlayerController playerOn = other.GetComponent<PlayerController>();

			if (PlayerPrefs.GetInt("MoneyInCart") > PlayerPrefs.GetInt("Money"))
			{
				if (!playerOn.showItems.activeSelf)
				{
                    playerOn.ShowUnshowItems();
					playerOn.showItems.transform.GetChild(9).GetComponent<Text>().color = Color.red;
                }

				if (!playerOn.OnCasses)
                {
                    playerOn.OnCasses = true;

                }
			}
		}

    }

    /// <summary>
    /// Returns the coin to the pool three seconds after it was spawned. Each coin gets its own
    /// routine and its own timer.
    /// </summary>
    IEnumerator DestroyCoin(GameObject coin)
    {
        yield return new WaitForSeconds(3);
        GameObjectPool.Unspawn(coin);
    }

    /// <summary>
    /// Checkout: charges the cart, then, if a cart is held, processes every box in it. The per-box
    /// order matters: restock, saved record, timer, spawn point release, mission counters, pooling,
    /// then effects.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player")
        {
			PlayerController playerOn = other.GetComponent<PlayerController>();

            // Uses <=, so an exact match still pays. With Money 500 and 320 in the cart, Money
            // becomes 180, "SallingMoney" gains 320 and "MoneyInCart" becomes 0. The opposite case
            // is left to OnTriggerStay.
            if (PlayerPrefs.GetInt("MoneyInCart") <= PlayerPrefs.GetInt("Money"))
            {
				PlayerPrefs.SetInt("SallingMoney", PlayerPrefs.GetInt("SallingMoney") + PlayerPrefs.GetInt("MoneyInCart"));
                PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - PlayerPrefs.GetInt("MoneyInCart"));
				PlayerPrefs.SetInt("MoneyInCart", 0);
				PlayerPrefs.Save();
				// The balance shown on screen is read back from PlayerPrefs after the save.
				playerOn.money.transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Money").ToString();

				if (playerOn.aim.childCount > 0)
					cart = playerOn.aim.GetChild(0).gameObject;

				// Payment above happens even without a cart; only the box handling below needs
				// one.
				if (playerOn.isCart)
                {
                    // Child count is taken before the loop and used afterwards to rebuild
                    // dropedBoxes.
                    int count = playerOn.forGetOutBoxes.transform.childCount;
					ForCartMass cartScript = cart.GetComponent<ForCartMass>();
					countInCart = cartScript.getUpedItems.Count;
					// Cart capacity is reset to its starting mass before the boxes are removed.
					cartScript.maxMass = cartScript.startMass;
                    for (int i = 0; i < countInCart; i++)
                    {
						ForBox forBox = cartScript.getUpedItems[i].GetComponent<ForBox>();

						// Only boxes linked to a spawn point get a restock. A box without a point
						// is still recorded and sold.
						if (forBox.point != null)
						{
							setNewItemsOnLevel(cartScript.getUpedItems[i].gameObject, forBox.pers30, forBox.pers50, forBox.pers70);
						}

                        // Each box is saved under index i plus the saved "CountItems", which is
                        // raised only after the loop. Example: "CountItems" 4 and three boxes
                        // write Name4, Name5 and Name6, with matching SaleImage, Sell and SaleOff
                        // keys. Afterwards "CountItems" becomes 7, so the next checkout starts at
                        // 7.
                        PlayerPrefs.SetString("Name" + (i + PlayerPrefs.GetInt("CountItems")).ToString(), forBox.boxImage.name);
                        PlayerPrefs.SetString("SaleImage" + (i + PlayerPrefs.GetInt("CountItems")).ToString(), forBox.imageSaleOff.name);
                        // The price and discount are truncated to int before they are stored.
                        PlayerPrefs.SetInt("Sell" + (i + PlayerPrefs.GetInt("CountItems")).ToString(), (int)forBox.sell);
                        PlayerPrefs.SetInt("SaleOff" + (i + PlayerPrefs.GetInt("CountItems")).ToString(), (int)forBox.saleOff);


						// The item counter is parsed from its own Text and increased per box, so
						// that text must always hold a plain integer.
						playerOn.itemsCount.transform.GetChild(0).GetComponent<Text>().text = (int.Parse(playerOn.itemsCount.transform.GetChild(0).GetComponent<Text>().text) + 1).ToString();										
						PlayerPrefs.Save();

                        // The Timer key depends on the discount: 30 gives 5 to 44, 50 gives 30 to
                        // 59, and 70 gives 60 to 149. A 70 box gets 10 instead when "AllCount" is
                        // still 0, which means the first box ever checked out, because "AllCount"
                        // is raised later in this iteration. Any other discount writes no Timer.
                        if ((int)forBox.saleOff == 30)
                        {
                            PlayerPrefs.SetFloat("Timer" + (i + PlayerPrefs.GetInt("CountItems")).ToString(), Random.Range(5, 45));
                        }

                        else if ((int)forBox.saleOff == 50)
                        {
                            PlayerPrefs.SetFloat("Timer" + (i + PlayerPrefs.GetInt("CountItems")).ToString(), Random.Range(30, 60));
                        }

                        else if ((int)forBox.saleOff == 70)
                        {
							if (PlayerPrefs.GetInt("AllCount") != 0)
							{
								PlayerPrefs.SetFloat("Timer" + (i + PlayerPrefs.GetInt("CountItems")).ToString(), Random.Range(60, 150));
							}
							else
								PlayerPrefs.SetFloat("Timer" + (i + PlayerPrefs.GetInt("CountItems")).ToString(), 10);

                        }
                        PlayerPrefs.Save();

                        // Selling any box at 70 off clears the cart's isImportant flag.
                        if (forBox.saleOff == 70)
                        {
                            cartScript.isImportant = false;
                        }

						// When "FirstGame" is "no", play is normal and the box's spawn point is
						// freed. Any other value takes the tutorial branch.
						if (PlayerPrefs.GetString("FirstGame") == "no")
						{
							if (forBox.point != null)
								forBox.point.GetComponent<ForSpawnItems>().isEmpty = true; //добавление на место спавна новый ящик
						}
						else
						{
							// Tutorial branch: clears isCloseFinger and both joysticks' isAction,
							// then shows itemsCountBlack and enables changeSprite on the counter.
							// The spawn point stays occupied, and the box is not returned to the
							// pool further down.
							playerOn.isCloseFinger = false;
							playerOn.joystick_left.isAction = false;
							playerOn.joystick_right.isAction = false;
							playerOn.itemsCountBlack.SetActive(true);
							playerOn.itemsCount.GetComponent<changeSprite>().enabled = true;
                        }

                        GameObject box = cartScript.getUpedItems[i].gameObject;
                        // The box is unparented from the cart before it goes back to the pool or
                        // stays in the scene.
                        box.transform.parent = null;
						// Counts every box ever checked out across saves; the 70 timer above reads
						// it.
						PlayerPrefs.SetInt("AllCount", PlayerPrefs.GetInt("AllCount") + 1);
						PlayerPrefs.Save();

						// Scene 3 counts per item type. Each counter stops at its cap, so
						// MissionComplete fires once, at the box that reaches the cap. Example:
						// the fifth fridge takes Tasks1_1 from 4 to 5 and completes; a sixth finds
						// 5 < 5 false and is ignored.
						if (playerOn.scene == 3) // ---------------------------------------------------LEVEL1
						{
							string type = box.GetComponent<ForBox>().boxImage.name;

							if (type == "fridge_m")
							{
								if (PlayerPrefs.GetInt("Tasks1_1") < 5)

								{
									PlayerPrefs.SetInt("Tasks1_1", PlayerPrefs.GetInt("Tasks1_1") + 1);
									PlayerPrefs.Save();
									if (PlayerPrefs.GetInt("Tasks1_1") == 5)
									{
										playerOn.MissionComplete(500, 4);
									}
								}
							}

							if (type == "tv_m")
							{
								if (PlayerPrefs.GetInt("Tasks1_2") < 10)
								{
									PlayerPrefs.SetInt("Tasks1_2", PlayerPrefs.GetInt("Tasks1_2") + 1);
									PlayerPrefs.Save();
									if (PlayerPrefs.GetInt("Tasks1_2") == 10)
									{
										playerOn.MissionComplete(300, 1);
									}
								}
							}

							if (type == "tablet_m")
							{								
									if (PlayerPrefs.GetInt("Tasks1_7") < 5)
									{
										PlayerPrefs.SetInt("Tasks1_7", PlayerPrefs.GetInt("Tasks1_7") + 1);
										PlayerPrefs.Save();
										if (PlayerPrefs.GetInt("Tasks1_7") == 5)
										{
											playerOn.MissionComplete(500, 2);
										}
									}
								
								
							}

							if (type == "kettle_m")
							{
								if (PlayerPrefs.GetInt("Tasks1_9") < 10)

								{
									PlayerPrefs.SetInt("Tasks1_9", PlayerPrefs.GetInt("Tasks1_9") + 1);
									PlayerPrefs.Save();
									if (PlayerPrefs.GetInt("Tasks1_9") == 10)
									{
										playerOn.MissionComplete(500, 5);
									}
								}
							}

							if (type == "speakers_m")
							{
								if (PlayerPrefs.GetInt("Tasks1_10") < 5)

								{
									PlayerPrefs.SetInt("Tasks1_10", PlayerPrefs.GetInt("Tasks1_10") + 1);
									PlayerPrefs.Save();
									if (PlayerPrefs.GetInt("Tasks1_10") == 5)
									{
										playerOn.MissionComplete(500, 3);
									}
								}
							}

						}

						else if (playerOn.scene == 4) // ---------------------------------------------------LEVEL2
						{
							// Counts only TVs sold at 70 off. Using & means all three tests are
							// evaluated, with the same result as &&.
							if ((box.GetComponent<ForBox>().boxImage.name == "tv_m") & (PlayerPrefs.GetInt("Tasks2_4") < 5) & (box.GetComponent<ForBox>().saleOff == 70))
							{
								PlayerPrefs.SetInt("Tasks2_4", PlayerPrefs.GetInt("Tasks2_4") + 1);
								PlayerPrefs.Save();
								if (PlayerPrefs.GetInt("Tasks2_4") == 5)
								{
									playerOn.MissionComplete(500, 1);
								}
							}							
						}
                    
						else if (playerOn.scene == 5) // ---------------------------------------------------LEVEL3
						{
							// Scene 5 counts every box, whatever its type, up to 15, and stores
							// the Tasks3_3_1 flag before completing.
							if (PlayerPrefs.GetInt("Tasks3_3") < 15)
							{
								PlayerPrefs.SetInt("Tasks3_3", PlayerPrefs.GetInt("Tasks3_3") + 1);
								PlayerPrefs.Save();
								if (PlayerPrefs.GetInt("Tasks3_3") == 15)
								{
									PlayerPrefs.SetInt("Tasks3_3_1", 1);
									PlayerPrefs.Save();
									playerOn.MissionComplete(500, 3);
								}
							}	
						}
                    
						else if (playerOn.scene == 6) // ---------------------------------------------------LEVEL4
						{
							// Scene 6 keeps two independent counters. One box can advance both and
							// complete both missions in the same frame.
							if (PlayerPrefs.GetInt("Tasks4_6") < 30)
							{
								PlayerPrefs.SetInt("Tasks4_6", PlayerPrefs.GetInt("Tasks4_6") + 1);
								PlayerPrefs.Save();
								if (PlayerPrefs.GetInt("Tasks4_6") == 30)
								{
									playerOn.MissionComplete(1000, 1);
								}
							}
							if (PlayerPrefs.GetInt("Tasks4_7") < 20)
							{
								PlayerPrefs.SetInt("Tasks4_7", PlayerPrefs.GetInt("Tasks4_7") + 1);
								PlayerPrefs.Save();
								if (PlayerPrefs.GetInt("Tasks4_7") == 20)
								{
									PlayerPrefs.SetInt("Tasks4_7_1", 1);
									PlayerPrefs.Save();
									playerOn.MissionComplete(1000, 4);
								}
							}
						}
                    
						else if (playerOn.scene == 7) // ---------------------------------------------------LEVEL5
						{
							// Scene 7 also counts every box in two counters, capped at 30 and 50.
							// Each stores its _1 flag before MissionComplete.
							if (PlayerPrefs.GetInt("Tasks5_8") < 30)
							{
								PlayerPrefs.SetInt("Tasks5_8", PlayerPrefs.GetInt("Tasks5_8") + 1);
								PlayerPrefs.Save();
								if (PlayerPrefs.GetInt("Tasks5_8") == 30)
								{
									PlayerPrefs.SetInt("Tasks5_8_1", 1);
									PlayerPrefs.Save();
									playerOn.MissionComplete(1500, 1);

								}
							}
							if (PlayerPrefs.GetInt("Tasks5_9") < 50)
							{
								PlayerPrefs.SetInt("Tasks5_9", PlayerPrefs.GetInt("Tasks5_9") + 1);
								PlayerPrefs.Save();
								if (PlayerPrefs.GetInt("Tasks5_9") == 50)
								{
									PlayerPrefs.SetInt("Tasks5_9_1", 1);
									PlayerPrefs.Save();
									playerOn.MissionComplete(3500, 1);
								}
							}
						}

                        // Boxes return to the pool only in normal play.
                        if (PlayerPrefs.GetString("FirstGame") == "no")

                            GameObjectPool.Unspawn(box.gameObject);

						newAudio.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Volume");
						newAudio.GetComponent<AudioSource>().Play();
						// The coin appears 3 units above this object with a fixed rotation.
						// DestroyCoin receives it as its argument through the string overload.
						StartCoroutine("DestroyCoin", GameObjectPool.Spawn(
							coin, new Vector3(this.transform.position.x, this.transform.position.y + 3, this.transform.position.z), Quaternion.Euler(43.6f, 321.4f, 360)));

						cart.transform.parent.parent.tag = "NoCart"; //будет в методе из PlayerControllera сделано через 1 секунду, что бы не задевали другие ящики
						cart.tag = "NoCart";

                        // Each tag-restoring coroutine is started on its own component, so it
                        // keeps running after this method returns.
                        cartScript.StartCoroutine("SetOldTagCart");
						cart.transform.parent.parent.GetComponent<PlayerController>().StartCoroutine("SetOldTag");
						playerOn.itemsCount.SetActive(true);
						// AddItems gets the same index string used for the saved keys above, which
						// ties the entry to Name, Sell and the other keys for that index.
						playerOn.AddItems((i + PlayerPrefs.GetInt("CountItems")).ToString());
						playerOn.itemsCount.GetComponent<Image>().sprite = playerOn.itemsCountLight_sprite;
						// Stopping before starting restarts SetCountItems rather than running a
						// second copy.
						playerOn.StopCoroutine("SetCountItems");
						playerOn.StartCoroutine("SetCountItems");
						
					}
					if (arrow != null) {
						if (arrow.isCass)
						{
							arrow.isCass = false;
							arrow.isCart = false;
							arrow.isBox = false;
						}
					}
					// The cart's item list is cleared only after the loop, because the loop
					// indexes into it.
					cartScript.getUpedItems.Clear();
					playerOn.rainbowFull.GetComponent<Image>().fillAmount = 0f;

					// dropedBoxes is replaced with the first `count` children of forGetOutBoxes,
					// using the count taken before the loop.
					playerOn.dropedBoxes.Clear();
                    for (int i = 0; i < count; i++)
                    {
                        playerOn.dropedBoxes.Add(playerOn.forGetOutBoxes.transform.GetChild(i).gameObject);
                    }


					// The five size lists are walked to hide every mesh still shown in the cart;
					// meshes already hidden are left as they are.
					for (int i = 0; i < cartScript.verySmallItemsInCart.Count; i++)
					{
						if (cartScript.verySmallItemsInCart[i].GetComponent<MeshRenderer>().enabled)
						{
							cartScript.verySmallItemsInCart[i].GetComponent<MeshRenderer>().enabled = false;
						}
					}

					for (int i = 0; i < cartScript.smallItemsInCart.Count; i++)
					{
						if (cartScript.smallItemsInCart[i].GetComponent<MeshRenderer>().enabled)
						{
							cartScript.smallItemsInCart[i].GetComponent<MeshRenderer>().enabled = false;
						}
					}

					for (int i = 0; i < cartScript.mediumItemsInCart.Count; i++)
					{
						if (cartScript.mediumItemsInCart[i].GetComponent<MeshRenderer>().enabled)
						{
							cartScript.mediumItemsInCart[i].GetComponent<MeshRenderer>().enabled = false;
						}
					}

					for (int i = 0; i < cartScript.bigItemsInCart.Count; i++)
					{
						if (cartScript.bigItemsInCart[i].GetComponent<MeshRenderer>().enabled)
						{
							cartScript.bigItemsInCart[i].GetComponent<MeshRenderer>().enabled = false;
						}
					}

					for (int i = 0; i < cartScript.veryBigItemsInCart.Count; i++)
					{
						if (cartScript.veryBigItemsInCart[i].GetComponent<MeshRenderer>().enabled)
						{
							cartScript.veryBigItemsInCart[i].GetComponent<MeshRenderer>().enabled = false;
						}
					}
				}
				// Runs on every paid entry, with or without a cart, before "CountItems" advances
				// by the boxes just saved.
				playerOn.ShowItems();
				// countInCart is only refreshed when isCart is true, so it is cleared once added and
				// an entry without a cart adds nothing.
				PlayerPrefs.SetInt("CountItems", PlayerPrefs.GetInt("CountItems") + countInCart);
				countInCart = 0;
				PlayerPrefs.Save();

			}
		}

	}
}
