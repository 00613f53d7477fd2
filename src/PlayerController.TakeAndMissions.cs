/*
 * Attaches a cart to the player's hand, loads picked-up items into fixed slots inside that cart by
 * mass, and pays out and announces mission rewards. CartTake hides the active weapon and switches
 * to weapons[0], parents the cart to the aim transform and sets the rainbow fill from the mass
 * already used. ItemTake depends on the isCart flag and the item field that other code sets. It
 * subtracts the item's mass from the cart's remaining capacity, snaps the item into the first free
 * slot of the matching size list, and gives the mass back if nothing was free. CartTake and
 * ItemTake both move the guide arrow between its isCart, isBox and isCass states, and
 * MissionComplete runs two one-second coroutines for the money and the floating text.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using UnityEngine.UI;

public partial class PlayerController : MonoBehaviour, AppodealAds.Unity.Common.IRewardedVideoAdListener
{
    /// <summary>
    /// Does nothing while the player is dead or the cart already has a parent, so a second call
    /// while carrying it changes nothing.
    /// </summary>
    public void CartTake()
    {
        if (!isDie && (cart.transform.parent == null))
        {
            forRainbow.GetComponent<Button>().interactable = true;
            StartCoroutine("EndShootAfterUp");
            animator.SetBool("isCart", true);
            isCart = true;
            // Only the first active weapon is handled, because of the break. Its animator bool and
            // trigger names come from the player's child at the same index i, so the child order
            // has to match the order of the weapons list.
            for (int i = 0; i < weapons.Count; i++)
            {
                if (weapons[i].activeSelf)
                {
                    animator.SetBool(this.transform.GetChild(i).GetComponent<Shooting>().animNameProc, false);
                    animator.ResetTrigger(transform.GetChild(i).GetComponent<Shooting>().animNameStart);

                    weapons[i].GetComponent<MeshRenderer>().enabled = false;
                    weapons[i].GetComponent<LineRenderer>().enabled = false;

                    // weapons[0] is shown in place of whatever was active, because the cart is
                    // always carried with the first weapon.
                    weapons[0].GetComponent<MeshRenderer>().enabled = true;
                    weapons[0].GetComponent<LineRenderer>().enabled = false;

                    // With the "Silencer" pref set to "yes", child 1 is hidden on the active
                    // weapon and shown on weapons[0]. Only the active weapon's child 1 is checked
                    // for a renderer first.
                    if (PlayerPrefs.GetString("Silencer") == "yes")
                    {
                        if (weapons[i].transform.GetChild(1).GetComponent<MeshRenderer>())
                        {
                            weapons[i].transform.GetChild(1).GetComponent<MeshRenderer>().enabled = false;
                        }
                        weapons[0].transform.GetChild(1).GetComponent<MeshRenderer>().enabled = true;
                    }
                    break;
                }
            }
            // Инициализация тележки к руке
            if (cart.name.Substring(0, 3) == "Big")
            {
                // A cart whose name starts with "Big" uses the larger hand offset; every other
                // cart uses cartPositionInArm.
                aim.localPosition = cartPosirionInArmBig;
            }
            else
            {
                aim.localPosition = cartPositionInArm;
            }
            // Parenting comes before the local position and rotation are set, so those values are
            // measured from aim. Kinematic mode keeps physics from moving the cart while it is
            // held.
            cart.transform.parent = aim;
            cart.GetComponent<Rigidbody>().useGravity = true;
            cart.GetComponent<Rigidbody>().isKinematic = true;
            cart.GetComponent<Rigidbody>().freezeRotation = true;
            cart.transform.localPosition = cartPosition;
            cart.transform.localEulerAngles = cartRotation;
            buttonTake.SetActive(false);
            // maxMass is the capacity left, so startMass minus maxMass is the mass already loaded,
            // at 0.111 of fill per unit. For example, startMass 9 with maxMass 3 gives 6 units and
            // a fill of 0.666, the same amount ItemTake adds for a mass-6 item.
            rainbowFull.GetComponent<Image>().fillAmount = 0.111f * (cart.GetComponent<ForCartMass>().startMass - cart.GetComponent<ForCartMass>().maxMass);
            // Runs when the guide arrow points at this cart, which is aim's first child. An empty
            // cart sends the arrow on to a box; a cart that already holds items sends it to the
            // cass target.
            if (arrow.isCart == true && arrow.cart.gameObject == aim.GetChild(0).gameObject)
            {
                arrow.isCart = false;
                if(aim.GetChild(0).GetComponent<ForCartMass>().getUpedItems.Count == 0)
                {
                    arrow.isBox = true;
                }
                else
                    arrow.isCass = true;
                
                // Plays the particle system on the last child of the arrow's box and stops the
                // cart's aura effect.
                arrow.box.transform.GetChild(arrow.box.transform.childCount - 1).gameObject.GetComponent<ParticleSystem>().Play();
                cart.GetComponent<ForCart>().aura.GetComponent<ParticleSystem>().Stop();
            }
            InstMusic(takeCart);
            // The current-weapon icon always shows child 0. With two weapons, prev and next both
            // show weapon 1; with three, prev shows weapon 2 and next shows weapon 1. Any other
            // count changes only the current icon.
            weaponSprite.GetComponent<Image>().sprite = transform.GetChild(0).GetComponent<Shooting>().weaponSprite;
            if (weapons.Count == 2)
            {
                prevWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = transform.GetChild(1).GetComponent<Shooting>().weaponSprite;
                nextWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = transform.GetChild(1).GetComponent<Shooting>().weaponSpriteNext;
                prevWeaponSprite.transform.GetComponent<Image>().sprite = transform.GetChild(1).GetComponent<Shooting>().weaponSprite;
                nextWeaponSprite.transform.GetComponent<Image>().sprite = transform.GetChild(1).GetComponent<Shooting>().weaponSpriteNext;
                weapons[0].SetActive(true);
                weapons[1].SetActive(false);
                // The player's own children are switched along with the weapons list, so only
                // child 0 stays active.
                transform.GetChild(0).gameObject.SetActive(true);
                transform.GetChild(1).gameObject.SetActive(false);
                ammo.GetComponent<Image>().sprite = transform.GetChild(0).GetComponent<Shooting>().ammo;
            }
            else if (weapons.Count == 3)
            {
                prevWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = transform.GetChild(2).GetComponent<Shooting>().weaponSprite;
                nextWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = transform.GetChild(1).GetComponent<Shooting>().weaponSpriteNext;
                prevWeaponSprite.transform.GetComponent<Image>().sprite = transform.GetChild(2).GetComponent<Shooting>().weaponSprite;
                nextWeaponSprite.transform.GetComponent<Image>().sprite = transform.GetChild(1).GetComponent<Shooting>().weaponSpriteNext;
                weapons[0].SetActive(true);
                weapons[1].SetActive(false);
                weapons[2].SetActive(false);

                transform.GetChild(0).gameObject.SetActive(true);
                transform.GetChild(1).gameObject.SetActive(false);
                transform.GetChild(2).gameObject.SetActive(false);
                ammo.GetComponent<Image>().sprite = transform.GetChild(0).GetComponent<Shooting>().ammo;
            }
            // Resets the red reload indicator to full.
            reloadImageRed.fillAmount = 1;
        }
    }

    /// <summary>
    /// Runs only while a cart is held and its remaining capacity covers the item. For example,
    /// maxMass 3 with a mass-4 item does nothing, while maxMass 4 accepts it.
    /// </summary>
    public void ItemTake()
    {
        // Ограничение по массе тележки

        if (isCart == true && cart.GetComponent<ForCartMass>().maxMass >= item.GetComponent<ForBox>().massBox)
        {
            // The mass is taken first, on the assumption that a slot will be found, and is given
            // back further down if the item stayed unplaced.
            cart.GetComponent<ForCartMass>().maxMass -= item.GetComponent<ForBox>().massBox;
            // Устаноаиливаем предметы в тележку по массе
            if (item != null && item.GetComponent<ForBox>())
            {
                //Если 1 масса
                if (item.GetComponent<ForBox>().massBox == 1)
                {
                    // A slot counts as free while its marker MeshRenderer is disabled. Enabling
                    // the renderer claims the slot, so the next item skips it.
                    for (int i = 0; i < cart.GetComponent<ForCartMass>().verySmallItemsInCart.Count; i++)
                    {
                        if (!cart.GetComponent<ForCartMass>().verySmallItemsInCart[i].GetComponent<MeshRenderer>().enabled)
                        {
                            cart.GetComponent<ForCartMass>().verySmallItemsInCart[i].GetComponent<MeshRenderer>().enabled = true;
                            // The item takes the slot's pose and becomes its child, so it moves
                            // with the cart from then on.
                            item.transform.position = cart.GetComponent<ForCartMass>().verySmallItemsInCart[i].transform.position;
                            item.transform.rotation = cart.GetComponent<ForCartMass>().verySmallItemsInCart[i].transform.rotation;
                            item.transform.parent = cart.GetComponent<ForCartMass>().verySmallItemsInCart[i].transform;
                            // Shrinking the start size of child 0's particles to zero hides the
                            // item's effect without stopping the system.
                            item.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 0;
                            cart.GetComponent<ForCartMass>().getUpedItems.Add(item);
                            // An item with saleOff 70 marks the cart as important. The happy voice
                            // line plays only when genderMan is set, and Random.Range with ints
                            // never returns Count, so any entry can be picked.
                            if (item.GetComponent<ForBox>().saleOff == 70)
                            {
                                if (genderMan) 
                                {
                                    InstMusic(happyItem[Random.Range(0, happyItem.Count)]);
                                }
                                cart.GetComponent<ForCartMass>().isImportant = true;
                            }
                            if (item.tag == "Box")
                            {
                                // Loaded boxes are retagged as "Item"; other tags are kept.
                                item.tag = "Item";
                            }
                            // Once carried, the item stops acting as a navmesh obstacle for
                            // agents.
                            item.GetComponent<NavMeshObstacle>().enabled = false;
                            // Clearing item marks the placement as done. The refund check below
                            // depends on it, and it also keeps this item from being taken again.
                            item = null;
                            buttonTakeItem.SetActive(false);
                            noCart.SetActive(false);
                            // Mass 1 adds 0.111 to the fill, the same rate per unit that CartTake
                            // uses.
                            rainbowFull.GetComponent<Image>().fillAmount = rainbowFull.GetComponent<Image>().fillAmount + 0.111f;
                            // The integer Random.Range excludes its upper bound, so indices 0 to 2
                            // are used and takingItem needs at least three clips.
                            InstMusic(takingItem[Random.Range(0, 3)]);
                            break;
                        }
                    }
                }
                //Если 2 масса
                else if (item.GetComponent<ForBox>().massBox == 2 && item.GetComponent<ForBox>().boxImage.name != "tv_m" && item.GetComponent<ForBox>().boxImage.name != "cookinghobs_m" && item.GetComponent<ForBox>().boxImage.name != "playstation_m")
                {
                    // Mass-2 items use the small slots unless their boxImage name is one of the
                    // three listed in the next branch.
                    for (int i = 0; i < cart.GetComponent<ForCartMass>().smallItemsInCart.Count; i++)
                    {
                        if (!cart.GetComponent<ForCartMass>().smallItemsInCart[i].GetComponent<MeshRenderer>().enabled)
                        {
                            cart.GetComponent<ForCartMass>().smallItemsInCart[i].GetComponent<MeshRenderer>().enabled = true;
                            item.transform.position = cart.GetComponent<ForCartMass>().smallItemsInCart[i].transform.position;
                            item.transform.rotation = cart.GetComponent<ForCartMass>().smallItemsInCart[i].transform.rotation;
                            item.transform.parent = cart.GetComponent<ForCartMass>().smallItemsInCart[i].transform;
                            item.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 0;
                            cart.GetComponent<ForCartMass>().getUpedItems.Add(item);
                            if (item.GetComponent<ForBox>().saleOff == 70)
                            {
                                if (genderMan) 
                                {
                                    InstMusic(happyItem[Random.Range(0, happyItem.Count)]);
                                }
                                cart.GetComponent<ForCartMass>().isImportant = true;
                            }
                            if (item.tag == "Box")
                            {
                                item.tag = "Item";
                            }
                            item.GetComponent<NavMeshObstacle>().enabled = false;
                            item = null;
                            buttonTakeItem.SetActive(false);
                            noCart.SetActive(false);
                            // Mass 2 adds 0.222, two units at 0.111 each.
                            rainbowFull.GetComponent<Image>().fillAmount = rainbowFull.GetComponent<Image>().fillAmount + 0.222f;
                            InstMusic(takingItem[Random.Range(0, 3)]);
                            break;
                        }
                    }
                }
                //Если 2 масса - ТВ
                else if (item.GetComponent<ForBox>().massBox == 2 && (item.GetComponent<ForBox>().boxImage.name == "tv_m" || item.GetComponent<ForBox>().boxImage.name == "cookinghobs_m" || item.GetComponent<ForBox>().boxImage.name == "playstation_m"))
                {
                    // The three named mass-2 items go to the medium slots instead of the small
                    // ones.
                    for (int i = 0; i < cart.GetComponent<ForCartMass>().mediumItemsInCart.Count; i++)
                    {
                        if (!cart.GetComponent<ForCartMass>().mediumItemsInCart[i].GetComponent<MeshRenderer>().enabled)
                        {
                            cart.GetComponent<ForCartMass>().mediumItemsInCart[i].GetComponent<MeshRenderer>().enabled = true;
                            item.transform.position = cart.GetComponent<ForCartMass>().mediumItemsInCart[i].transform.position;
                            item.transform.rotation = cart.GetComponent<ForCartMass>().mediumItemsInCart[i].transform.rotation;
                            item.transform.parent = cart.GetComponent<ForCartMass>().mediumItemsInCart[i].transform;
                            item.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 0;
                            cart.GetComponent<ForCartMass>().getUpedItems.Add(item);
                            if (item.GetComponent<ForBox>().saleOff == 70)
                            {
                                if (genderMan) 
                                {
                                    InstMusic(happyItem[Random.Range(0, happyItem.Count)]);
                                }
                                cart.GetComponent<ForCartMass>().isImportant = true;
                            }
                            if (item.tag == "Box")
                            {
                                item.tag = "Item";
                            }
                            item.GetComponent<NavMeshObstacle>().enabled = false;
                            item = null;
                            buttonTakeItem.SetActive(false);
                            noCart.SetActive(false);
                            rainbowFull.GetComponent<Image>().fillAmount = rainbowFull.GetComponent<Image>().fillAmount + 0.222f;
                            InstMusic(takingItem[Random.Range(0, 3)]);
                            break;
                        }
                    }
                }
                //Если 6 масса
                else if (item.GetComponent<ForBox>().massBox == 6)
                {
                    // Mass-6 items fill bigItemsInCart. Mass 4, in the branch further down, uses
                    // veryBigItemsInCart.
                    for (int i = 0; i < cart.GetComponent<ForCartMass>().bigItemsInCart.Count; i++)
                    {
                        if (!cart.GetComponent<ForCartMass>().bigItemsInCart[i].GetComponent<MeshRenderer>().enabled)
                        {
                            cart.GetComponent<ForCartMass>().bigItemsInCart[i].GetComponent<MeshRenderer>().enabled = true;
                            item.transform.position = cart.GetComponent<ForCartMass>().bigItemsInCart[i].transform.position;
                            item.transform.rotation = cart.GetComponent<ForCartMass>().bigItemsInCart[i].transform.rotation;
                            item.transform.parent = cart.GetComponent<ForCartMass>().bigItemsInCart[i].transform;
                            item.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 0;
                            cart.GetComponent<ForCartMass>().getUpedItems.Add(item);
                            if (item.GetComponent<ForBox>().saleOff == 70)
                            {
                                if(genderMan)
                                {
                                    InstMusic(happyItem[Random.Range(0, happyItem.Count)]);
                                }
                                cart.GetComponent<ForCartMass>().isImportant = true;
                            }
                            if (item.tag == "Box")
                            {
                                item.tag = "Item";
                            }
                            // Only this mass-6 branch moves the guide on. Unless the "FirstGame"
                            // pref is "no", loading the box the arrow points at hides that box's
                            // last child and moves the arrow to the cass target.
                            if (PlayerPrefs.GetString("FirstGame") != "no" && arrow.isBox == true && item.gameObject == arrow.box.gameObject)
                            {
                                item.transform.GetChild(item.transform.childCount - 1).gameObject.SetActive(false);
                                arrow.isBox = false;
                                arrow.isCass = true;
                            }
                            item.GetComponent<NavMeshObstacle>().enabled = false;
                            item = null;
                            buttonTakeItem.SetActive(false);
                            noCart.SetActive(false);
                            // Mass 6 adds 0.666, six units at 0.111 each.
                            rainbowFull.GetComponent<Image>().fillAmount = rainbowFull.GetComponent<Image>().fillAmount + 0.666f;
                            InstMusic(takingItem[Random.Range(0, 3)]);
                            break;
                        }
                    }
                }
                else if (item.GetComponent<ForBox>().massBox == 4)
                {
                    // Any mass other than 1, 2, 4 or 6 matches no branch, so the item stays set
                    // and its mass is refunded below.
                    for (int i = 0; i < cart.GetComponent<ForCartMass>().veryBigItemsInCart.Count; i++)
                    {
                        if (!cart.GetComponent<ForCartMass>().veryBigItemsInCart[i].GetComponent<MeshRenderer>().enabled)
                        {
                            cart.GetComponent<ForCartMass>().veryBigItemsInCart[i].GetComponent<MeshRenderer>().enabled = true;
                            item.transform.position = cart.GetComponent<ForCartMass>().veryBigItemsInCart[i].transform.position;
                            item.transform.rotation = cart.GetComponent<ForCartMass>().veryBigItemsInCart[i].transform.rotation;
                            item.transform.parent = cart.GetComponent<ForCartMass>().veryBigItemsInCart[i].transform;
                            item.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 0;
                            cart.GetComponent<ForCartMass>().getUpedItems.Add(item);
                            if (item.GetComponent<ForBox>().saleOff == 70)
                            {
                                if(genderMan)
                                {
                                    InstMusic(happyItem[Random.Range(0, happyItem.Count)]);
                                }
                                cart.GetComponent<ForCartMass>().isImportant = true;
                            }
                            if (item.tag == "Box")
                            {
                                item.tag = "Item";
                            }
                            item.GetComponent<NavMeshObstacle>().enabled = false;
                            item = null;
                            buttonTakeItem.SetActive(false);
                            noCart.SetActive(false);
                            // Mass 4 adds 0.444, four units at 0.111 each.
                            rainbowFull.GetComponent<Image>().fillAmount = rainbowFull.GetComponent<Image>().fillAmount + 0.444f;
                            InstMusic(takingItem[Random.Range(0, 3)]);
                            break;
                        }
                    }
                }
                // An item that found no free slot stays out, and its mass is given back.
                if (item != null)
                {
                    // For example, maxMass 5 with a mass-2 item and every small slot taken goes to
                    // 3 above and back to 5 here.
                    cart.GetComponent<ForCartMass>().maxMass += item.GetComponent<ForBox>().massBox;
                }
                // Runs after every attempt that passed the capacity check, whether or not a slot
                // was found.
                ShowItems();
            }
        }
    }
    
	/// <summary>
	/// Waits one second, then adds the reward to both the total "Money" and the per-level
	/// "LevelMoney" counters and saves them before updating the labels.
	/// </summary>
	IEnumerator CompleteMission(int missionMoney)
	{
        yield return new WaitForSeconds(1.0f);
		task_button.GetComponent<changeSprite> ().enabled = true;
		PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") + missionMoney);
		PlayerPrefs.SetInt ("LevelMoney", PlayerPrefs.GetInt ("LevelMoney") + missionMoney);
		PlayerPrefs.Save ();
		money.transform.GetChild (0).GetComponent<Text> ().text = PlayerPrefs.GetInt ("Money").ToString ();
		// The shared minusMoney label is turned green and shows the gain with a plus sign.
		minusMoney.GetComponentInChildren<Text>().color = Color.green;
		minusMoney.GetComponentInChildren<Text>().text = "+" + missionMoney.ToString();
		InstMusic(newShop_music);
	    // Reaching 1000 resets the counter to zero without carrying over the rest, then calls
	    // WomanWithBomb. For example, 900 plus 150 gives 1050, which becomes 0.
	    if (PlayerPrefs.GetInt("LevelMoney") >= 1000)
        {
            PlayerPrefs.SetInt("LevelMoney", 0);
            WomanWithBomb();
        }
        
    }
    /// <summary>
    /// Shows the mission number as pooled floating text just above the player, one second after the
    /// call.
    /// </summary>
    IEnumerator CompleteMission2(int numberMission)
    {
        yield return new WaitForSeconds(1.0f);
        // Viewport coordinates run from 0 to 1, so adding 0.2 to y places the text 20% of the
        // screen height above the player.
        float viewportX = cam.WorldToViewportPoint(transform.position).x;
        float viewportY = cam.WorldToViewportPoint(transform.position).y;
        GameObject plus = GameObjectPool.Spawn(missionCompleteMoney, transform.position, Quaternion.Euler(0, 0, 0));
        plus.transform.SetParent(canvas.transform);
        // SetParent keeps the world transform by default, which can change the local scale, so the
        // scale is set back to 1 after parenting.
        plus.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        plus.GetComponent<RectTransform>().position = cam.ViewportToScreenPoint(new Vector3(viewportX, viewportY + 0.2f, 0));
        // The Russian text is used only when the system language is Russian; every other language
        // gets the English text.
        if(Application.systemLanguage.ToString() != "Russian") 
        {
            plus.GetComponent<Text>().text = "Mission " + numberMission.ToString() + " complete";
        }
        else if(Application.systemLanguage.ToString() == "Russian")
        {
            plus.GetComponent<Text>().text = "Миссия " + numberMission.ToString() + " завершена";
        }
    }
	/// <summary>
	/// Both coroutines are started by name, which allows only one argument each, so the reward and
	/// the number go to separate coroutines. Both wait one second, so the money and the message
	/// show up together.
	/// </summary>
	public void MissionComplete(int missionMoney, int numberMission)
	{
        StartCoroutine("CompleteMission", missionMoney);
        StartCoroutine("CompleteMission2", numberMission);
    }
}
