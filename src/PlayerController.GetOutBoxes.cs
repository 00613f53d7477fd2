/*
 * Takes an item back out of the shopping cart, and at the checkout buys it and schedules a restock
 * of its kind. GetOutBoxes finds the cart entry that the given object's ForGetSetItems.item points
 * to and gives that item's mass back to the cart and the fill bar. Off the checkout, it places the
 * item at a random drop spot. At the checkout, it charges the discounted price and records the
 * purchase in PlayerPrefs. For a bought item that came from a spawn point, setNewItemsOnLevel
 * rolls a discount tier and starts one of the delayed coroutines; each one waits, restores
 * boxName, calls SetupItem and dresses itemNew with that tier's sprite, discount, particle colour
 * and material. Work is shared through fields of this partial class (cart, dropedBoxes, boxName,
 * itemNew) and through PlayerPrefs keys such as Money, CountItems and the mission counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AppodealAds.Unity.Common;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.AI;

public partial class PlayerController : MonoBehaviour, IRewardedVideoAdListener
{
    /// <summary>
    /// Доставание из корзины товара 
    /// </summary>
    /// <param name="itemInCart"></param>
    /// 
    public void GetOutBoxes(GameObject itemInCart)
    {
        // InstMusic gets a random entry of takingItem on every call, before any check, so it runs
        // even when isCart is false or no entry matches; Random.Range with ints excludes Count, so
        // the index stays in range.
        InstMusic (takingItem[Random.Range(0, takingItem.Count)]);
        if (isCart)
        {
            if (!OnCasses) //не на состоянии кассы
            {
                // The number of drop spots is read before the loop, and the list is rebuilt from
                // these children afterwards.
                int count = forGetOutBoxes.transform.childCount;

                // Linear search for the cart entry the given slot refers to; the loop ends at the
                // first match, so each call takes out at most one item.
                for (int i = 0; i < cart.GetComponent<ForCartMass>().getUpedItems.Count; i++)
                {
                    if (itemInCart.GetComponent<ForGetSetItems>().item == cart.GetComponent<ForCartMass>().getUpedItems[i].gameObject)
                    {
                        // The renderer of the item's current parent is hidden while
                        // transform.parent still points at it; after the unparenting below it can
                        // no longer be reached this way.
                        cart.GetComponent<ForCartMass>().getUpedItems[i].gameObject.transform.parent.GetComponent<MeshRenderer>().enabled = false;
                        // Random.Range with ints excludes the upper bound, so j is a valid index
                        // while dropedBoxes is not empty.
                        int j = Random.Range(0, dropedBoxes.Count);
                        // The item's mass goes back to the cart's capacity, and the fill bar drops
                        // by 0.111 per unit: a massBox of 3 lowers fillAmount by 0.333.
                        cart.GetComponent<ForCartMass>().maxMass += cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().massBox;
                        rainbowFull.GetComponent<Image>().fillAmount -= 0.111f * cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().massBox;

                        // Only x and z of the drop spot are used; y is forced to 0.
                        cart.GetComponent<ForCartMass>().getUpedItems[i].transform.position = new Vector3(dropedBoxes[j].transform.position.x, 0, dropedBoxes[j].transform.position.z);
                        // The collider, child 0, the Box tag, a null parent and the
                        // NavMeshObstacle turn the item back into a standalone scene object.
                        cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<BoxCollider>().enabled = true;
                        cart.GetComponent<ForCartMass>().getUpedItems[i].transform.GetChild(0).gameObject.SetActive(true);
                        cart.GetComponent<ForCartMass>().getUpedItems[i].tag = "Box";
                        cart.GetComponent<ForCartMass>().getUpedItems[i].transform.parent = null;
                        cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<NavMeshObstacle>().enabled = true;
                        // Rotation is restored from the value kept in ForBox.rot, not taken from
                        // the cart.
                        cart.GetComponent<ForCartMass>().getUpedItems[i].transform.rotation = cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().rot;
                        // Both removals come after every other use of getUpedItems[i]; removing
                        // the entry earlier would shift the list and make i point at a different
                        // item.
                        dropedBoxes.Remove(dropedBoxes[j].gameObject);
                        cart.GetComponent<ForCartMass>().getUpedItems.Remove(cart.GetComponent<ForCartMass>().getUpedItems[i].gameObject);
                        // Leaving the loop is required because the list was just changed under the
                        // loop index.
                        break;
                    }

                }
                // The list is refilled with all count children of forGetOutBoxes, so after each
                // call it holds every drop spot.
                dropedBoxes.Clear();
                for (int i = 0; i < count; i++)
                {
                    dropedBoxes.Add(forGetOutBoxes.transform.GetChild(i).gameObject);
                }
                // ShowItems runs whether or not a matching entry was found.
                ShowItems();
            }
            else //на состоянии кассы
            {
                // Same search as above, but the found item is bought instead of dropped.
                for (int i = 0; i < cart.GetComponent<ForCartMass>().getUpedItems.Count; i++)
                {
                    if (itemInCart.GetComponent<ForGetSetItems>().item == cart.GetComponent<ForCartMass>().getUpedItems[i].gameObject)
                    {
                        GameObject boughtItem;
                        // The price is sell scaled by the remaining percent and rounded: sell 250
                        // with saleOff 30 gives 250 / 100 * 70 = 175. The purchase happens only
                        // when Money covers it; otherwise the item stays in the cart.
                        if (Mathf.RoundToInt(cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().sell / 100.0f * (100 - cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().saleOff)) <= PlayerPrefs.GetInt("Money"))
                        {

                            // Only items that came from a spawn point schedule a restock; that
                            // point is marked empty further down in this same call, before any
                            // started coroutine can resume past its first wait.
                            if (cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().point != null)
                            {
                                setNewItemsOnLevel(cart.GetComponent<ForCartMass>().getUpedItems[i].gameObject, cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().pers30, cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().pers50, cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().pers70);
                            }

                            // The purchase record goes under keys suffixed with the current
                            // CountItems: the first purchase writes Name0, SaleImage0, Sell0 and
                            // SaleOff0, since a missing CountItems reads as 0. Sell and SaleOff
                            // are truncated to int.
                            PlayerPrefs.SetString("Name" + PlayerPrefs.GetInt("CountItems").ToString(), cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().boxImage.name);
                            PlayerPrefs.SetString("SaleImage" + PlayerPrefs.GetInt("CountItems").ToString(), cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().imageSaleOff.name);
                            PlayerPrefs.SetInt("Sell" + PlayerPrefs.GetInt("CountItems").ToString(), (int)cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().sell);
                            PlayerPrefs.SetInt("SaleOff" + PlayerPrefs.GetInt("CountItems").ToString(), (int)cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().saleOff);
                            // Money is lowered, and SallingMoney raised, by the same rounded price
                            // the check above used.
                            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - Mathf.RoundToInt(cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().sell / 100.0f * (100 - cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().saleOff)));
                            PlayerPrefs.SetInt("SallingMoney", PlayerPrefs.GetInt("SallingMoney") + Mathf.RoundToInt(cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().sell / 100.0f * (100 - cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().saleOff)));

                            itemsCount.GetComponent<Image>().sprite = itemsCountLight_sprite;
                            // Stopping before starting restarts SetCountItems, so quick repeated
                            // purchases do not leave several copies running.
                            StopCoroutine("SetCountItems");
                            StartCoroutine("SetCountItems");
                            itemsCount.SetActive(true);
                            // The badge counter lives only in its Text: it is parsed, raised by
                            // one and written back, so that text must always hold an integer.
                            itemsCount.transform.GetChild(0).GetComponent<Text>().text = (int.Parse(itemsCount.transform.GetChild(0).GetComponent<Text>().text) + 1).ToString();

                            // AddItems receives the same index the record was just written under.
                            AddItems(PlayerPrefs.GetInt("CountItems").ToString());

                            // The timer length follows the discount just saved. Random.Range with
                            // ints gives 5 to 44 for 30, 30 to 59 for 50 and 60 to 149 for 70, and
                            // any other discount writes no Timer key.
                            if (PlayerPrefs.GetInt("SaleOff" + PlayerPrefs.GetInt("CountItems").ToString()) == 30)
                            {
                                PlayerPrefs.SetFloat("Timer" + PlayerPrefs.GetInt("CountItems").ToString(), Random.Range(5, 45));
                            }
                            else if (PlayerPrefs.GetInt("SaleOff" + PlayerPrefs.GetInt("CountItems").ToString()) == 50)
                            {
                                PlayerPrefs.SetFloat("Timer" + PlayerPrefs.GetInt("CountItems").ToString(), Random.Range(30, 60));
                            }
                            else if (PlayerPrefs.GetInt("SaleOff" + PlayerPrefs.GetInt("CountItems").ToString()) == 70)
                            {
                                PlayerPrefs.SetFloat("Timer" + PlayerPrefs.GetInt("CountItems").ToString(), Random.Range(60, 150));
                            }
                            // CountItems must grow only after the four keys, AddItems and the timer
                            // above, or the next purchase would overwrite this record.
                            PlayerPrefs.SetInt("CountItems", PlayerPrefs.GetInt("CountItems") + 1);
                            PlayerPrefs.Save();

                            // The money display is refreshed from the stored value after the
                            // deduction.
                            money.transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Money").ToString();

                            // As in the drop branch, the parent's renderer is hidden and the mass
                            // returned while the entry is still in the list.
                            cart.GetComponent<ForCartMass>().getUpedItems[i].gameObject.transform.parent.GetComponent<MeshRenderer>().enabled = false;

                            cart.GetComponent<ForCartMass>().maxMass += cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().massBox;
                            rainbowFull.GetComponent<Image>().fillAmount -= 0.111f * cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().massBox;
                            // The object is kept in boughtItem because the entry at i is removed
                            // below, while later steps still need it.
                            boughtItem = cart.GetComponent<ForCartMass>().getUpedItems[i].gameObject;
                            if (cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().point)
                            {
                                // Freeing the point here means the flag is already true when any
                                // restock coroutine scheduled above reaches SetupItem.
                                cart.GetComponent<ForCartMass>().getUpedItems[i].GetComponent<ForBox>().point.GetComponent<ForSpawnItems>().isEmpty = true;
                            }
                            cart.GetComponent<ForCartMass>().getUpedItems.Remove(cart.GetComponent<ForCartMass>().getUpedItems[i].gameObject);
                            
                            InstMusic(coin);
                            boughtItem.transform.parent = null;

                            // AllCount grows on every purchase, in any scene.
                            PlayerPrefs.SetInt("AllCount", PlayerPrefs.GetInt("AllCount") + 1);
                            PlayerPrefs.Save();

                            // Each mission counter grows only while under its target, and
                            // MissionComplete is called at the moment it reaches the target, so it
                            // fires once per counter.
                            if (scene == 3)
                            {
                                // Item kinds are matched by the name of boxImage. For example, the
                                // fifth fridge_m bought here calls MissionComplete(500, 4); later
                                // fridges leave Tasks1_1 at 5.
                                if (boughtItem.GetComponent<ForBox>().boxImage.name == "fridge_m" & PlayerPrefs.GetInt("Tasks1_1") < 5)
                                {
                                    PlayerPrefs.SetInt("Tasks1_1", PlayerPrefs.GetInt("Tasks1_1") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks1_1") == 5)
                                    {
                                        MissionComplete(500,4);
                                    }
                                }

                                if (boughtItem.GetComponent<ForBox>().boxImage.name == "tv_m" & PlayerPrefs.GetInt("Tasks1_2") < 10)
                                {
                                    PlayerPrefs.SetInt("Tasks1_2", PlayerPrefs.GetInt("Tasks1_2") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks1_2") == 10)
                                    {
                                        MissionComplete(300, 1);
                                    }
                                }

                                if (boughtItem.GetComponent<ForBox>().boxImage.name == "tablet_m" & PlayerPrefs.GetInt("Tasks1_7") < 5)
                                {
                                    PlayerPrefs.SetInt("Tasks1_7", PlayerPrefs.GetInt("Tasks1_7") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks1_7") == 5)
                                    {
                                        MissionComplete(500, 2);
                                    }
                                }

                                if (boughtItem.GetComponent<ForBox>().boxImage.name == "kettle_m" & PlayerPrefs.GetInt("Tasks1_9") < 10)
                                {
                                    PlayerPrefs.SetInt("Tasks1_9", PlayerPrefs.GetInt("Tasks1_9") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks1_9") == 10)
                                    {
                                        MissionComplete(500, 5);
                                    }
                                }

                                if (boughtItem.GetComponent<ForBox>().boxImage.name == "speakers_m" & PlayerPrefs.GetInt("Tasks1_10") < 5)
                                {
                                    PlayerPrefs.SetInt("Tasks1_10", PlayerPrefs.GetInt("Tasks1_10") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks1_10") == 5)
                                    {
                                        MissionComplete(500, 3);
                                    }
                                }
                            }
                            else if (scene == 4)
                            {
                                // Only tv_m items bought at a saleOff of 70 count toward Tasks2_4.
                                if (boughtItem.GetComponent<ForBox>().boxImage.name == "tv_m" & PlayerPrefs.GetInt("Tasks2_4") < 5 & boughtItem.GetComponent<ForBox>().saleOff == 70)
                                {
                                    PlayerPrefs.SetInt("Tasks2_4", PlayerPrefs.GetInt("Tasks2_4") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks2_4") == 5)
                                    {
                                        MissionComplete(500, 1);
                                    }
                                }
                            }
                            else if (scene == 5)
                            {
                                // In this scene every purchase counts. When the counter reaches
                                // 15, the Tasks3_3_1 flag is set to 1 before MissionComplete is
                                // called.
                                if (PlayerPrefs.GetInt("Tasks3_3") < 15)
                                {
                                    PlayerPrefs.SetInt("Tasks3_3", PlayerPrefs.GetInt("Tasks3_3") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks3_3") == 15)
                                    {
                                        PlayerPrefs.SetInt("Tasks3_3_1", 1);
                                        PlayerPrefs.Save();
                                        MissionComplete(500,1);
                                    }
                                }
                            }
                            else if (scene == 6)
                            {
                                // Both counters advance on every purchase, independently of each
                                // other, so one item can move both and both missions can complete
                                // on the same purchase.
                                if (PlayerPrefs.GetInt("Tasks4_6") < 30)
                                {
                                    PlayerPrefs.SetInt("Tasks4_6", PlayerPrefs.GetInt("Tasks4_6") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks4_6") == 30)
                                    {
                                        MissionComplete(1000, 1);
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
                                        MissionComplete(1000, 4);
                                    }
                                }
                            }
                            else if (scene == 7)
                            {
                                // Both counters grow on every purchase. Reaching 30 or 50 sets the
                                // matching _1 flag and calls MissionComplete with that task's
                                // reward.
                                if (PlayerPrefs.GetInt("Tasks5_8") < 30)
                                {
                                    PlayerPrefs.SetInt("Tasks5_8", PlayerPrefs.GetInt("Tasks5_8") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks5_8") == 30)
                                    {
                                        PlayerPrefs.SetInt("Tasks5_8_1", 1);
                                        PlayerPrefs.Save();
                                        MissionComplete(1500, 1);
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
                                        MissionComplete(3500, 1);
                                    }
                                }
                            }

                            // Returning the item to the pool is the last step, after every read of
                            // boughtItem and its ForBox.
                            GameObjectPool.Unspawn(boughtItem); //удалить не пойдет или уронит SpawnPool
                        }
                        // This break also runs when money is short, so a failed purchase still
                        // ends the search.
                        break;
                    }
                }
                // ShowItems runs after every checkout attempt, whether the item was bought or not.
                ShowItems();
            }
        }
    }

    /// <summary>
    /// Restocks an item of the saved kind at -30 after a wait of 0 to 29 whole seconds, since
    /// Random.Range gets ints here.
    /// </summary>
    IEnumerator setNewItemsOnLevel30()
    {
        // The kind set by setNewItemsOnLevel is kept over the wait, so a purchase of another kind
        // in the meantime does not change what is restocked.
        string itemName = boxName;
        yield return new WaitForSeconds(Random.Range(0, 30));
        boxName = itemName;
        // The lines below act on the item SetupItem placed; with every spot taken there is none.
        SetupItem();
        if (itemNew == null) yield break;
        // The new item gets the -30 sprite from Resources, saleOff 30, a yellow particle start
        // colour and levelController.mat30 on child 0's renderer.
        itemNew.GetComponent<ForBox>().imageSaleOff = Resources.Load("-30", typeof(Sprite)) as Sprite;
        itemNew.GetComponent<ForBox>().saleOff = 30;
        itemNew.transform.GetChild(0).GetComponent<ParticleSystem>().startColor = Color.yellow;
        itemNew.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial = levelController.mat30;
    }

    /// <summary>
    /// Same steps as the -30 version, but with a 15 to 29 second wait, the -50 sprite, saleOff 50,
    /// start colour (1, 0.56, 0) and mat50.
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
        itemNew.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial = levelController.mat50;
    }

    /// <summary>
    /// The -70 restock for most kinds waits 45 to 99 seconds, then applies the -70 sprite, saleOff
    /// 70, red particles and mat70.
    /// </summary>
    IEnumerator setNewItemsOnLevel70()
    {
        string itemName = boxName;
        yield return new WaitForSeconds(Random.Range(45, 100));
        boxName = itemName;
        SetupItem();
        if (itemNew == null) yield break;
        itemNew.GetComponent<ForBox>().imageSaleOff = Resources.Load("-70", typeof(Sprite)) as Sprite;
        itemNew.GetComponent<ForBox>().saleOff = 70;
        itemNew.transform.GetChild(0).GetComponent<ParticleSystem>().startColor = Color.red;
        itemNew.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial = levelController.mat70;
    }

    /// <summary>
    /// The -70 restock chosen for multicooker_m waits 30 to 59 seconds; everything else matches
    /// setNewItemsOnLevel70.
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
        itemNew.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial = levelController.mat70;
    }

    /// <summary>
    /// The -70 restock chosen for tablet_m waits 90 to 119 seconds; everything else matches
    /// setNewItemsOnLevel70.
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
        itemNew.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial = levelController.mat70;
    }

    /// <summary>
    /// Chooses which restock coroutine to start for a bought item. The item's boxImage name is the
    /// kind, and pers30 and pers50 bound the roll.
    /// </summary>
    public void setNewItemsOnLevel(GameObject item, float pers30, float pers50, float pers70)
    {
        // boxName must be set before StartCoroutine, because each started coroutine runs at once
        // up to its first yield and copies boxName there.
        boxName = item.GetComponent<ForBox>().boxImage.name;
        // random is an integer from 0 to 99. For example, with pers30 = 40 and pers50 = 30, random
        // from 0 to 40 gives -30 and from 41 to 69 gives -50. From 70 up, -70 needs (int)(random *
        // HeroLucky) >= 70. The chain has no final else, so a HeroLucky below 1 can leave no
        // respawn scheduled at all; a missing key counts as 1.
        int random = UnityEngine.Random.Range(0, 100);

        // The tiered roll applies only when scene minus CountShops is 2, for example scene 4 with
        // CountShops 2.
        if ((scene - PlayerPrefs.GetInt("CountShops")) == 2)
        {
            if (random >= 0 & random <= pers30)
            {
                // Coroutines are started by their method names as strings, so renaming one of
                // those methods means changing these strings too.
                StartCoroutine("setNewItemsOnLevel30");
            }
            else if (random > pers30 & random < (pers30 + pers50))
            {
                StartCoroutine("setNewItemsOnLevel50");
            }
            else if ((int)(random * PlayerPrefs.GetFloat("HeroLucky", 1f)) >= (pers30 + pers50))
            {
                // The -70 tier picks its wait by kind: multicooker_m and tablet_m have their own
                // coroutines, and every other kind shares setNewItemsOnLevel70.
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
        else
        {
            // Here the roll is ignored and every restock is -30.
            StartCoroutine("setNewItemsOnLevel30");
        }

    }
}
