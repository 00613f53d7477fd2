/*
 * Handles the player's trigger contacts with fire, carts and boxes, the timed use of stored
 * health, mine and grenade supplies, and the cart contents window. Supply counts live in
 * PlayerPrefs: each use checks the count and a ready flag, spends one, saves, updates the "x"
 * label and hides the button at zero. A cooldown coroutine drains the button's overlay and sets
 * the ready flag back. Trigger callbacks keep cart and item fields set, which the take buttons and
 * ShowItems read later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public partial class PlayerController: MonoBehaviour, AppodealAds.Unity.Common.IRewardedVideoAdListener
{

    /// <summary>
    /// Hides the shop, cart list and task panels and puts back the default sprites on the counter
    /// and rainbow buttons, so only one window is open when another one opens.
    /// </summary>
    public void CloseWindows()
    {
        itemsShop.SetActive(false);
        itemsCount.GetComponent<Image>().sprite = itemsCount_sprite;
        showItems.SetActive(false);
        forRainbow.GetComponent<Image>().sprite = active;
        allTasks.SetActive(false);
    }

    /// <summary>
    /// Runs on every physics step while a collider overlaps, so each branch must stay cheap and
    /// safe to repeat.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Fire" && other.name != "ForAutoAim")
        {
            // Squared distance under 1 means the fire is less than one unit away, which avoids a
            // square root each step; the isFire check keeps DeactiveFire from being started again
            // while burning.
            if (Vector3.SqrMagnitude(other.transform.position - transform.position) < 1f)
            {
                if(isFire == false)
                {
                    StartCoroutine("DeactiveFire");
                }
            }
        }

        else if (other.tag == "Cart" && isCart == false)
        {
           if(isCart == false)
            {
                // Only a cart with no parent is offered for taking.
                if(other.transform.parent == null)
                {
                    buttonTake.SetActive(true);
                    cart = other.gameObject;
                }
            }

        }

        else if(other.tag == "Box")
        {
            item = other.gameObject;

            // A box can only be taken into a cart that is being held and whose maxMass is at least
            // the box's massBox; otherwise the rainbow indicator starts its sprite animation.
            if(isCart == true)
            {
                ForBox fb = other.GetComponent<ForBox>();
                if (cart != null && cart.GetComponent<ForCartMass>().maxMass >= item.GetComponent<ForBox>().massBox)
                {
                    if (buttonTakeItem.activeSelf == false)
                    {
                        buttonTakeItem.SetActive(true);
                    }
                    // Only writes the sale UI when something differs, so the texts are not rebuilt
                    // every physics step. The new price is sell reduced by saleOff percent, e.g.
                    // sell 200 and saleOff 25 give 200 / 100 * 75 = "$150".
                    if (imageSale.sprite != fb.imageSaleOff || saleOld.text != "$" + fb.sell.ToString() || saleNew.text != "$" + (fb.sell / 100f * (100f - fb.saleOff)).ToString())
                    {
                        imageSale.sprite = fb.imageSaleOff;
                        saleOld.text = "$" + fb.sell.ToString();
                        saleNew.text = "$" + (fb.sell / 100f * (100f - fb.saleOff)).ToString();
                    }
                }
                else
                {
                    rainbowEmpty.GetComponent<changeSpriteBig>().enabled = true;
                }
            }
            else
            {
                buttonTakeItem.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Takes an audio object from the pool at the player, plays the clip at the saved volume and
    /// returns the object to the pool after five seconds, whatever the clip's length.
    /// </summary>
    public void InstMusic(AudioClip music)
    {
        GameObject newAudio = GameObjectPool.Spawn(audioForLevel, transform.position, transform.rotation);
        newAudio.transform.position = transform.position;
        newAudio.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Volume");
        newAudio.GetComponent<AudioSource>().clip = music;
        newAudio.GetComponent<AudioSource>().Play();
        StartCoroutine("DestroyMusic", newAudio);
    }
    IEnumerator DestroyMusic(GameObject newAudio)
    {
        yield return new WaitForSeconds(5);
        GameObjectPool.Unspawn(newAudio);
    }


    /// <summary>
    /// On leaving a cart, what gets cleared depends on whether a cart is held: without one the take
    /// button and cart are reset, with one the secondCart and its unload button are reset.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Cart")
        {
            if (isCart == false)
            {
                buttonTake.SetActive(false);
                cart = null;
            }
            else if(isCart == true)
            {
                buttonTakeItemsFromCart.SetActive(false);
                secondCart = null;
            }
        }
        // Leaving a box resets every box prompt and stops the rainbow animation, restoring its
        // start sprite.
        if (other.tag == "Box")
        {
            item = null;
            buttonTakeItem.SetActive(false);
            noCart.SetActive(false);
            rainbowEmpty.GetComponent<changeSpriteBig>().enabled = false;
            rainbowEmpty.GetComponent<Image>().sprite = rainbowEmpty.GetComponent<changeSpriteBig>().sprStart;
        }
    }

    #region Health, Grenade, Mine

    /// <summary>
    /// Cooldown for a supply button: the overlay drains at half per second, so from 1 it takes
    /// about two seconds. Then the overlay's name decides which ready flag is set again; a name
    /// matching no branch leaves every flag unset.
    /// </summary>
    IEnumerator SetFillAmountLess(GameObject black)
    {
        while (black.GetComponent<Image>().fillAmount > 0)
        {
            black.GetComponent<Image>().fillAmount -= Time.deltaTime/2;
            yield return null;
        }

        if(black.name == "health_little1")
        {
            isHealthLittle = true;
        }
        else if (black.name == "health_big1")
        {
            isHealthBig = true;
        }
        else if (black.name == "GrenadeFire1")
        {
            isGrenadeFire = true;
        }
        else if (black.name == "GrenadeFlash1")
        {
            isGrenadeFlash = true;
        }
        else if (black.name == "Mine1")
        {
            isMine = true;
        }
    }


    /// <summary>
    /// Heals a quarter of allHealth and clamps at the maximum, e.g. allHealth 100 and health 90
    /// give 115, clamped to 100; the health bar fill is then health / allHealth.
    /// </summary>
    public void UseHealthLittle()
    {
       if(PlayerPrefs.GetInt("Health_little") > 0 && isHealthLittle)
        {
            health += allHealth / 4;
            isHealthLittle = false;
            // Child 1 is the cooldown overlay and child 0 the count label, an order every supply
            // button must keep.
            health_little.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = 1f;
            StartCoroutine("SetFillAmountLess", health_little.transform.GetChild(1).gameObject);

            for (int i = 0; i < personParts.Count; i++)
            {
                // Writing to sharedMaterial changes the colour for every renderer that shares that
                // material, not only this player's parts.
                personParts[i].GetComponent<SkinnedMeshRenderer>().sharedMaterial.color = Color.white;
            }
            if (health > allHealth)
            {
                health = allHealth;
            }
            heroHealth.GetComponent<Image>().fillAmount = health / allHealth;

            PlayerPrefs.SetInt("Health_little", PlayerPrefs.GetInt("Health_little") - 1);
            PlayerPrefs.Save();
            health_little.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("Health_little");

           
            InstMusic(healthUse);


            // Healing also puts out fire at once when the player is burning.
            if(isFire == true)
            {
                StartCoroutine("DeactiveFireInMoment");
            }

            if(PlayerPrefs.GetInt("Health_little") == 0)
            {
                health_little.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same flow as UseHealthLittle but heals half of allHealth before clamping.
    /// </summary>
    public void UseHealthBig()
    {

        if (PlayerPrefs.GetInt("Health_big") > 0 && isHealthBig)
        {
            health += allHealth / 2;
            isHealthBig = false;
            health_big.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = 1f;
            StartCoroutine("SetFillAmountLess", health_big.transform.GetChild(1).gameObject);

            for (int i = 0; i < personParts.Count; i++)
            {
                personParts[i].GetComponent<SkinnedMeshRenderer>().sharedMaterial.color = Color.white;
            }
            if (health > allHealth)
            {
                health = allHealth;
            }
            heroHealth.GetComponent<Image>().fillAmount = health / allHealth;

            PlayerPrefs.SetInt("Health_big", PlayerPrefs.GetInt("Health_big") - 1);
            PlayerPrefs.Save();
            health_big.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("Health_big");
                      
            InstMusic(healthUse);

            if (isFire == true)
            {
                StartCoroutine("DeactiveFireInMoment");

            }

            if (PlayerPrefs.GetInt("Health_big") == 0)
            {
                health_big.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Places a mine under the player at a fixed height, with scene 6 using its own height, and
    /// passes this player to ForMine.
    /// </summary>
    public void UseMine()
    {
        if (PlayerPrefs.GetInt("Mine") > 0 && isMine)
        {
            isMine = false;
            mine.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = 1f;
            StartCoroutine("SetFillAmountLess", mine.transform.GetChild(1).gameObject);

            GameObject placedMine;
            if (scene == 6)
            {
                placedMine = GameObjectPool.Spawn(prefMine, new Vector3(transform.position.x, 15.6f, transform.position.z), transform.rotation);
            }
            else
            {
                placedMine = GameObjectPool.Spawn(prefMine, new Vector3(transform.position.x, 0.1f, transform.position.z), transform.rotation);
            }
            InstMusic(minePlant);

            placedMine.GetComponent<ForMine>().player = gameObject;

            PlayerPrefs.SetInt("Mine", PlayerPrefs.GetInt("Mine") - 1);
            PlayerPrefs.Save();
            mine.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("Mine");

            if (PlayerPrefs.GetInt("Mine") == 0)
            {
                mine.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Throws from grenadeStart with an impulse of 6 along its forward axis; with genderMan set a
    /// random voice clip is played too, Random.Range with ints excludes the upper bound so any list
    /// index can be picked.
    /// </summary>
    public void UseGrenadeFire()
    {
        if (PlayerPrefs.GetInt("GrenadeFire") > 0 && isGrenadeFire)
        {
            isGrenadeFire = false;
            grenadeFire.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = 1f;
            StartCoroutine("SetFillAmountLess", grenadeFire.transform.GetChild(1).gameObject);

            InstMusic(throwGrenade);
            if (genderMan)
            {
                InstMusic(fireInTheHole[Random.Range(0, fireInTheHole.Count)]);
            }
           
            GameObject gFire = GameObjectPool.Spawn(prefGrenadeFire, grenadeStart.transform.position, transform.rotation);
            gFire.GetComponent<Rigidbody>().AddForce(grenadeStart.transform.forward * 6, ForceMode.Impulse);
            // The grenade gets a reference to this player; the flash grenade below gets none.
            gFire.GetComponent<ForGrenade>().player = gameObject;

            PlayerPrefs.SetInt("GrenadeFire", PlayerPrefs.GetInt("GrenadeFire") - 1);
            PlayerPrefs.Save();
            grenadeFire.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("GrenadeFire");

            if (PlayerPrefs.GetInt("GrenadeFire") == 0)
            {
                grenadeFire.SetActive(false);
            }
        }

    }

    public void UseGrenadeFlash()
    {
        if (PlayerPrefs.GetInt("GrenadeFlash") > 0 && isGrenadeFlash)
        {
            isGrenadeFlash = false;
            grenadeFlash.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = 1f;
            StartCoroutine("SetFillAmountLess", grenadeFlash.transform.GetChild(1).gameObject);

            InstMusic(throwGrenade);

            GameObject gFlash = GameObjectPool.Spawn(prefGrenadeFlash, grenadeStart.transform.position, transform.rotation);
            gFlash.GetComponent<Rigidbody>().AddForce(grenadeStart.transform.forward * 6, ForceMode.Impulse);

            PlayerPrefs.SetInt("GrenadeFlash", PlayerPrefs.GetInt("GrenadeFlash") - 1);
            PlayerPrefs.Save();
            grenadeFlash.transform.GetChild(0).GetComponent<Text>().text = "x" + PlayerPrefs.GetInt("GrenadeFlash");

            if (PlayerPrefs.GetInt("GrenadeFlash") == 0)
            {
                grenadeFlash.SetActive(false);
            }
        }
    }
    #endregion

    /// <summary>
    /// Returns the given pooled object after twenty seconds.
    /// </summary>
    IEnumerator deleteSmoke(GameObject obj)
    {
        yield return new WaitForSeconds(20f);
        GameObjectPool.Unspawn(obj);
    }

    /// <summary>
    /// Rebuilds the cart list window only while a cart is held, filling one slot per carried item
    /// and summing the discounted prices.
    /// </summary>
    public void ShowItems()
    {
        if(isCart == true)
        {
            int cartTotal = 0;
            // Every child is hidden first, including the total label at child 9, so slots left
            // from a fuller cart do not stay visible.
            for (int i = 0; i < showItems.transform.childCount; i++)
            {
                showItems.transform.GetChild(i).gameObject.SetActive(false);
            }

            ForCartMass cartMass = cart.GetComponent<ForCartMass>();

            // Panel size follows the item count in steps: 0 or 1 item give 430x240, 2 give
            // 430x440, 3 give 430x640, 4 to 6 give 830x640 and 7 to 9 give 1225x640. Other counts
            // keep the last size.
            if(cartMass.getUpedItems.Count == 0 || cartMass.getUpedItems.Count == 1)
            {
                showItems.GetComponent<RectTransform>().sizeDelta= new Vector2(430, 240);
            }
            else if(cartMass.getUpedItems.Count == 2)
            {
                showItems.GetComponent<RectTransform>().sizeDelta = new Vector2(430, 440);
            }
            else if (cartMass.getUpedItems.Count == 3)
            {
                showItems.GetComponent<RectTransform>().sizeDelta = new Vector2(430, 640);
            }
            else if (cartMass.getUpedItems.Count == 4 || cartMass.getUpedItems.Count == 5 || cartMass.getUpedItems.Count == 6)
            {
                showItems.GetComponent<RectTransform>().sizeDelta = new Vector2(830, 640);
            }
            else if (cartMass.getUpedItems.Count == 7 || cartMass.getUpedItems.Count == 8 || cartMass.getUpedItems.Count == 9)
            {
                showItems.GetComponent<RectTransform>().sizeDelta = new Vector2(1225, 640);
            }


            for(int i = 0; i < cartMass.getUpedItems.Count; i++)
            {
                // Slot child layout: 0 box image, 2 sale badge, 3 old price, 4 new price, 5 mass
                // bar.
                showItems.transform.GetChild(i).GetComponent<ForGetSetItems>().item = cartMass.getUpedItems[i].gameObject;
                showItems.transform.GetChild(i).gameObject.SetActive(true);
                showItems.transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = cartMass.getUpedItems[i].GetComponent<ForBox>().boxImage;
                showItems.transform.GetChild(i).GetChild(2).GetComponent<Image>().sprite = cartMass.getUpedItems[i].GetComponent<ForBox>().imageSaleOff;
                showItems.transform.GetChild(i).GetChild(3).GetComponent<Text>().text = "$" + cartMass.getUpedItems[i].GetComponent<ForBox>().sell.ToString();
                // Each item's discounted price is rounded before it is added to the total, while
                // the slot shows it unrounded, e.g. sell 99 and saleOff 15 show "$84.15" but add
                // 84.
                cartTotal += Mathf.RoundToInt(cartMass.getUpedItems[i].GetComponent<ForBox>().sell / 100f * (100f - cartMass.getUpedItems[i].GetComponent<ForBox>().saleOff));
                showItems.transform.GetChild(i).GetChild(4).GetComponent<Text>().text = "$" + (cartMass.getUpedItems[i].GetComponent<ForBox>().sell / 100f * (100f - cartMass.getUpedItems[i].GetComponent<ForBox>().saleOff));
                // Mass fills the bar relative to 6, so massBox 3 shows half full.
                showItems.transform.GetChild(i).GetChild(5).GetComponent<Image>().fillAmount= (cartMass.getUpedItems[i].GetComponent<ForBox>().massBox)/6f;
            }

            showItems.transform.GetChild(9).gameObject.SetActive(true);
            // The total label uses an English text unless the system language is Russian.
            if (Application.systemLanguage.ToString() != "Russian")
            {
                showItems.transform.GetChild(9).GetComponent<Text>().text = "Total: $ " + cartTotal;
            }
            else if(Application.systemLanguage.ToString() == "Russian")
            {
                showItems.transform.GetChild(9).GetComponent<Text>().text = "Всего: $ " + cartTotal;
            }
            // The cart total is saved as MoneyInCart, and turns red when it is more than the saved
            // Money.
            PlayerPrefs.SetInt("MoneyInCart", cartTotal);
            PlayerPrefs.Save();
            if(PlayerPrefs.GetInt("MoneyInCart") > PlayerPrefs.GetInt("Money"))
            {
                showItems.transform.GetChild(9).GetComponent<Text>().color = Color.red;
            }
            else
            {
                showItems.transform.GetChild(9).GetComponent<Text>().color = Color.white;
            }
        }
    }

    /// <summary>
    /// Toggles the cart list; opening closes the other windows first and swaps the rainbow button
    /// to its not active sprite, closing swaps it back.
    /// </summary>
    public void ShowUnshowItems()
    {
        if(showItems.activeSelf == true)
        {
            showItems.SetActive(false);
            forRainbow.GetComponent<Image>().sprite = active;
        }
        else
        {
            CloseWindows();
            showItems.SetActive(true);
            if(itemsShop.activeSelf == true)
            {
                SetItems();
            }
            forRainbow.GetComponent<Image>().sprite = notActive;
            ShowItems();
        }
    }
}
