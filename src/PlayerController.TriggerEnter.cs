/*
 * Handles what happens when the player's trigger touches tagged objects: health and ammo pickups,
 * money, fire, carts and boxes. Tags are tested in one if/else chain, so each contact runs at most
 * one branch. Pickup branches change player state, pass the pickup's parent object to
 * GameObjectPool.Unspawn, and spawn a "+N" label from the pool. That label is parented to the
 * canvas and set 0.2 of the viewport height above the player. Cart and Box contacts only store
 * references (cart, secondCart, item) and show or hide buttons that act on them. Two small methods
 * close panels through CloseiTween.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class PlayerController : MonoBehaviour, AppodealAds.Unity.Common.IRewardedVideoAdListener
{

    /// <summary>
    /// Unity calls this once when another collider enters this object's trigger. A health pickup
    /// touched at full health matches no branch, because its tag test fails and no later tag equals
    /// it. Such a pickup is left in the scene.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        
        
        if (other.tag == "healthUp" && health < allHealth)
        {
            float posX = cam.WorldToViewportPoint(this.transform.position).x;
            float poxY = cam.WorldToViewportPoint(this.transform.position).y;

            health += (allHealth / 2);
            for (int i = 0; i < personParts.Count; i++)
            {
                // sharedMaterial is the material asset shared by every renderer using it, so the
                // white tint reaches all objects on that material, not just this player.
                personParts[i].GetComponent<SkinnedMeshRenderer>().sharedMaterial.color = Color.white;
            }
            if (health > allHealth) health = allHealth;
            // After the clamp, the ratio is at most 1, which fills the bar fully at maximum
            // health.
            heroHealth.GetComponent<Image>().fillAmount = health / allHealth;
            // The trigger collider sits on a child, so its parent is the object handed back to the
            // pool.
            GameObjectPool.Unspawn(other.transform.parent.gameObject);
            GameObject plus = GameObjectPool.Spawn(plusAmmoAndHealth, this.transform.position, Quaternion.Euler(0, 0, 0));
            plus.GetComponent<Text>().text = "+50";
            // SetParent keeps the world scale by default, so the local scale is reset to 1 on the
            // next line to stop the canvas scale from shrinking or growing the label.
            plus.transform.SetParent(canvas.transform);
            plus.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            plus.GetComponent<RectTransform>().position = cam.ViewportToScreenPoint(new Vector3(posX, poxY + 0.2f, 0));
            InstMusic(pickUp);

            if (isFire)
            {
                // The coroutine is started by its string name, so renaming DeactiveFireInMoment
                // breaks this call without a compile error.
                StartCoroutine("DeactiveFireInMoment");
            }
        }
        else if (other.tag == "healthUpMini" && health < allHealth)
        {
            float posX = cam.WorldToViewportPoint(this.transform.position).x;
            float poxY = cam.WorldToViewportPoint(this.transform.position).y;

            // Adds a quarter of allHealth. With allHealth 100 and health 90, health becomes 115
            // and is clamped to 100.
            health += (allHealth / 4);
            for (int i = 0; i < personParts.Count; i++)
            {
                personParts[i].GetComponent<SkinnedMeshRenderer>().sharedMaterial.color = Color.white;
            }
            if (health > allHealth) health = allHealth;
            heroHealth.GetComponent<Image>().fillAmount = health / allHealth;
            GameObjectPool.Unspawn(other.transform.parent.gameObject);
            GameObject plus = GameObjectPool.Spawn(plusAmmoAndHealth, this.transform.position, Quaternion.Euler(0, 0, 0));
            plus.GetComponent<Text>().text = "+25";
            plus.transform.SetParent(canvas.transform);
            plus.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            plus.GetComponent<RectTransform>().position = cam.ViewportToScreenPoint(new Vector3(posX, poxY + 0.2f, 0));
            InstMusic(pickUp);

            if (isFire)
            {
                StartCoroutine("DeactiveFireInMoment");
            }
        }
        else if (other.tag == "ammoAK")
        {
            float posX = cam.WorldToViewportPoint(this.transform.position).x;
            float poxY = cam.WorldToViewportPoint(this.transform.position).y;
            // Random.Range with int arguments excludes the maximum, so this gives 3 to 12. scene
            // is divided with integer division, so scene 5 gives a factor of 2 and 6 to 24 rounds.
            // scene 0 or 1 gives 0 ammo.
            int count = Random.Range(3, 13);
            count = (scene / 2) * count;


            // The loop starts at index 1, so weapons[0] is never matched. The index i of a
            // matching weapon is also used as this transform's child index. The weapons list order
            // must therefore match the order of the player's children.
            for (int i = 1; i < weapons.Count; i++)
            {
                if (weapons[i].name == "AutoGun")
                {
                    this.transform.GetChild(i).GetComponent<Shooting>().allAmmo += count;
                }
            }
            GameObjectPool.Unspawn(other.transform.parent.gameObject);
            GameObject plus = GameObjectPool.Spawn(plusAmmoAndHealth, this.transform.position, Quaternion.Euler(0, 0, 0));
            // The icon is loaded from Resources by the pickup sprite's name. If no Sprite of that
            // name sits at the Resources root, the cast yields null and the image gets no sprite.
            plus.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load(other.transform.GetComponent<SpriteRenderer>().sprite.name, typeof(Sprite)) as Sprite;
            plus.GetComponent<Text>().text = "+" + count;
            plus.transform.SetParent(canvas.transform);
            plus.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            plus.GetComponent<RectTransform>().position = cam.ViewportToScreenPoint(new Vector3(posX, poxY + 0.2f, 0));
            // Ammo pickups play pickUpAmmo rather than the pickUp sound used for health.
            InstMusic(pickUpAmmo);
        }
        else if (other.tag == "ammoRevolver")
        {
            float posX = cam.WorldToViewportPoint(this.transform.position).x;
            float poxY = cam.WorldToViewportPoint(this.transform.position).y;
            // The same 3 to 12 roll and scene/2 factor as the other small-arms ammo.
            int count = Random.Range(3, 13);
            count = (scene / 2) * count;


            for (int i = 1; i < weapons.Count; i++)
            {
                if (weapons[i].name == "Revolver")
                {
                    // Every weapon named Revolver in the list gets the ammo, not only the first
                    // one found.
                    this.transform.GetChild(i).GetComponent<Shooting>().allAmmo += count;
                }
            }
            GameObjectPool.Unspawn(other.transform.parent.gameObject);
            GameObject plus = GameObjectPool.Spawn(plusAmmoAndHealth, this.transform.position, Quaternion.Euler(0, 0, 0));
            plus.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load(other.transform.GetComponent<SpriteRenderer>().sprite.name, typeof(Sprite)) as Sprite;
            plus.GetComponent<Text>().text = "+" + count;
            plus.transform.SetParent(canvas.transform);
            plus.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            plus.GetComponent<RectTransform>().position = cam.ViewportToScreenPoint(new Vector3(posX, poxY + 0.2f, 0));
            InstMusic(pickUpAmmo);
        }
        else if (other.tag == "ammoRiffle")
        {
            float posX = cam.WorldToViewportPoint(this.transform.position).x;
            float poxY = cam.WorldToViewportPoint(this.transform.position).y;
            // With scene 2 the factor is 1, so the label shows the raw roll of 3 to 12.
            int count = Random.Range(3, 13);
            count = (scene / 2) * count;
            

            for (int i = 1; i < weapons.Count; i++)
            {
                // Rifle and Double both draw from this pickup, and each matching weapon receives
                // the full count.
                if (weapons[i].name == "Rifle" || weapons[i].name == "Double")
                {
                    this.transform.GetChild(i).GetComponent<Shooting>().allAmmo += count;
                }
            }
            GameObjectPool.Unspawn(other.transform.parent.gameObject);
            GameObject plus = GameObjectPool.Spawn(plusAmmoAndHealth, this.transform.position, Quaternion.Euler(0, 0, 0));
            plus.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load(other.transform.GetComponent<SpriteRenderer>().sprite.name, typeof(Sprite)) as Sprite;
            plus.GetComponent<Text>().text = "+" + count;
            plus.transform.SetParent(canvas.transform);
            plus.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            plus.GetComponent<RectTransform>().position = cam.ViewportToScreenPoint(new Vector3(posX, poxY + 0.2f, 0));
            InstMusic(pickUpAmmo);
        }
        else if (other.tag == "ammoM16")
        {
            float posX = cam.WorldToViewportPoint(this.transform.position).x;
            float poxY = cam.WorldToViewportPoint(this.transform.position).y;
            // Integer division makes odd and even scenes share a factor. Scene 6 and scene 7 both
            // multiply by 3.
            int count = Random.Range(3, 13);
            count = (scene / 2) * count;


            for (int i = 1; i < weapons.Count; i++)
            {
                if (weapons[i].name == "M16")
                {
                    this.transform.GetChild(i).GetComponent<Shooting>().allAmmo += count;
                }
            }
            GameObjectPool.Unspawn(other.transform.parent.gameObject);
            GameObject plus = GameObjectPool.Spawn(plusAmmoAndHealth, this.transform.position, Quaternion.Euler(0, 0, 0));
            plus.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load(other.transform.GetComponent<SpriteRenderer>().sprite.name, typeof(Sprite)) as Sprite;
            plus.GetComponent<Text>().text = "+" + count;
            plus.transform.SetParent(canvas.transform);
            plus.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            plus.GetComponent<RectTransform>().position = cam.ViewportToScreenPoint(new Vector3(posX, poxY + 0.2f, 0));
            InstMusic(pickUpAmmo);
        }
        else if (other.tag == "ammoDesert")
        {
            float posX = cam.WorldToViewportPoint(this.transform.position).x;
            float poxY = cam.WorldToViewportPoint(this.transform.position).y;
            // A roll of 12 at scene 4 gives 24 rounds.
            int count = Random.Range(3, 13);
            count = (scene / 2) * count;


            for (int i = 1; i < weapons.Count; i++)
            {
                if (weapons[i].name == "Desert")
                {
                    this.transform.GetChild(i).GetComponent<Shooting>().allAmmo += count;
                }
            }
            GameObjectPool.Unspawn(other.transform.parent.gameObject);
            GameObject plus = GameObjectPool.Spawn(plusAmmoAndHealth, this.transform.position, Quaternion.Euler(0, 0, 0));
            plus.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load(other.transform.GetComponent<SpriteRenderer>().sprite.name, typeof(Sprite)) as Sprite;
            plus.GetComponent<Text>().text = "+" + count;
            plus.transform.SetParent(canvas.transform);
            plus.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            plus.GetComponent<RectTransform>().position = cam.ViewportToScreenPoint(new Vector3(posX, poxY + 0.2f, 0));
            InstMusic(pickUpAmmo);
        }
        else if (other.tag == "ammoUzi")
        {
            float posX = cam.WorldToViewportPoint(this.transform.position).x;
            float poxY = cam.WorldToViewportPoint(this.transform.position).y;
            // As in the other branches, nothing changes if no weapon has this name, but the pickup
            // is still consumed.
            int count = Random.Range(3, 13);
            count = (scene / 2) * count;


            for (int i = 1; i < weapons.Count; i++)
            {
                if (weapons[i].name == "Uzi")
                {
                    this.transform.GetChild(i).GetComponent<Shooting>().allAmmo += count;
                }
            }
            GameObjectPool.Unspawn(other.transform.parent.gameObject);
            GameObject plus = GameObjectPool.Spawn(plusAmmoAndHealth, this.transform.position, Quaternion.Euler(0, 0, 0));
            plus.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load(other.transform.GetComponent<SpriteRenderer>().sprite.name, typeof(Sprite)) as Sprite;
            plus.GetComponent<Text>().text = "+" + count;
            plus.transform.SetParent(canvas.transform);
            plus.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            plus.GetComponent<RectTransform>().position = cam.ViewportToScreenPoint(new Vector3(posX, poxY + 0.2f, 0));
            InstMusic(pickUpAmmo);
        }
        else if (other.tag == "ammoThompson")
        {
            float posX = cam.WorldToViewportPoint(this.transform.position).x;
            float poxY = cam.WorldToViewportPoint(this.transform.position).y;
            // Thompson uses a larger roll, 10 to 39, before the scene factor.
            int count = Random.Range(10, 40);
            count = (scene / 2) * count;


            for (int i = 1; i < weapons.Count; i++)
            {
                if (weapons[i].name == "Thompson")
                {
                    this.transform.GetChild(i).GetComponent<Shooting>().allAmmo += count;
                }
            }
            GameObjectPool.Unspawn(other.transform.parent.gameObject);
            GameObject plus = GameObjectPool.Spawn(plusAmmoAndHealth, this.transform.position, Quaternion.Euler(0, 0, 0));
            plus.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load(other.transform.GetComponent<SpriteRenderer>().sprite.name, typeof(Sprite)) as Sprite;
            plus.GetComponent<Text>().text = "+" + count;
            plus.transform.SetParent(canvas.transform);
            plus.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            plus.GetComponent<RectTransform>().position = cam.ViewportToScreenPoint(new Vector3(posX, poxY + 0.2f, 0));
            InstMusic(pickUpAmmo);
        }
        else if (other.tag == "ammoLauncher")
        {
            float posX = cam.WorldToViewportPoint(this.transform.position).x;
            float poxY = cam.WorldToViewportPoint(this.transform.position).y;
            // This gives only 1 or 2. At scene 4 the launcher gains 2 or 4 shots.
            int count = Random.Range(1, 3);
            count = (scene / 2) * count;


            for (int i = 1; i < weapons.Count; i++)
            {
                if (weapons[i].name == "Launcher")
                {
                    this.transform.GetChild(i).GetComponent<Shooting>().allAmmo += count;
                }
            }
            GameObjectPool.Unspawn(other.transform.parent.gameObject);
            GameObject plus = GameObjectPool.Spawn(plusAmmoAndHealth, this.transform.position, Quaternion.Euler(0, 0, 0));
            plus.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load(other.transform.GetComponent<SpriteRenderer>().sprite.name, typeof(Sprite)) as Sprite;
            plus.GetComponent<Text>().text = "+" + count;
            plus.transform.SetParent(canvas.transform);
            plus.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            plus.GetComponent<RectTransform>().position = cam.ViewportToScreenPoint(new Vector3(posX, poxY + 0.2f, 0));
            InstMusic(pickUpAmmo);
        }
        else if (other.tag == "ammoGattling")
        {
            float posX = cam.WorldToViewportPoint(this.transform.position).x;
            float poxY = cam.WorldToViewportPoint(this.transform.position).y;
            // Gattling shares the Thompson range of 10 to 39.
            int count = Random.Range(10, 40);
            count = (scene / 2) * count;


            for (int i = 1; i < weapons.Count; i++)
            {
                if (weapons[i].name == "Gattling")
                {
                    this.transform.GetChild(i).GetComponent<Shooting>().allAmmo += count;
                }
            }
            GameObjectPool.Unspawn(other.transform.parent.gameObject);
            GameObject plus = GameObjectPool.Spawn(plusAmmoAndHealth, this.transform.position, Quaternion.Euler(0, 0, 0));
            plus.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load(other.transform.GetComponent<SpriteRenderer>().sprite.name, typeof(Sprite)) as Sprite;
            plus.GetComponent<Text>().text = "+" + count;
            plus.transform.SetParent(canvas.transform);
            plus.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            plus.GetComponent<RectTransform>().position = cam.ViewportToScreenPoint(new Vector3(posX, poxY + 0.2f, 0));
            InstMusic(pickUpAmmo);
        }
        else if (other.tag == "ammoBaks")
        {
            float posX = cam.WorldToViewportPoint(this.transform.position).x;
            float poxY = cam.WorldToViewportPoint(this.transform.position).y;
            int count;

            // money is read from the component on the collider itself, not its parent. A value of
            // 0 means a random amount: 33 to 65, times scene/2. Any other value is used as given.
            if(other.GetComponent<ForAmmoAndHealth>().money == 0)
            {
                count = Random.Range(33, 66);
                count = (scene / 2) * count;
            }
            else
            {
                count = other.GetComponent<ForAmmoAndHealth>().money;
            }
            

            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + count);
            PlayerPrefs.SetInt("LevelMoney", PlayerPrefs.GetInt("LevelMoney") + count);
            PlayerPrefs.Save();
			// The money display reads the value back from PlayerPrefs, so it shows the stored
			// total.
			money.transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Money").ToString();
            GameObjectPool.Unspawn(other.transform.parent.gameObject);

            // The minusMoney label is reused for gains, turned green and given a "+" prefix.
            minusMoney.GetComponentInChildren<Text>().color = Color.green;
            minusMoney.GetComponentInChildren<Text>().text = "+" + count.ToString();
            if(genderMan)
            {
                // A random clip from baks plays, but only when genderMan is set.
                InstMusic(baks[Random.Range(0, baks.Count)]);
            }
            
            // The amount over 1000 is discarded. LevelMoney 980 plus 50 gives 1030, which resets
            // to 0 before WomanWithBomb runs.
            if (PlayerPrefs.GetInt("LevelMoney") >= 1000)
            {
                
                PlayerPrefs.SetInt("LevelMoney", 0);
                WomanWithBomb();
            }
                
        }

        else if (other.tag == "Fire")
        {
            Debug.Log(this.transform.name);
            // DeactiveFire starts only when isFire is false, so repeated contact with fire does
            // not stack coroutines.
            if (!isFire)
            {
                StartCoroutine("DeactiveFire");
            }


        }
    
        else if(other.tag == "Cart")
        {
            if(isCart)
            {
                // While holding a cart, touching a different cart that holds items shows the
                // take-from-cart button and records it as secondCart. The "cart &&" test is
                // Unity's object check, which is false for a missing or destroyed cart.
                if(cart && cart.gameObject != other.gameObject && other.gameObject.GetComponent<ForCartMass>().getUpedItems.Count > 0)
                {
                    buttonTakeItemsFromCart.SetActive(true);
                    secondCart = other.gameObject;
                }
            }
            else if (!isCart)
            {
                // Without a cart, only a cart with no parent can be offered for taking.
                if (other.transform.parent == null)
                {
                    buttonTake.SetActive(true);
                    cart = other.gameObject;
                }
            }
            
        }
        else if (other.tag == "Box")
        {
            
            // item is overwritten on every Box contact, even when no button ends up shown.
            item = other.gameObject;
            if(isCart)
            {
                ForBox onBox = other.GetComponent<ForBox>();

                // The box fits when the held cart's maxMass is at least the box's mass. onBox and
                // item's ForBox are the same component.
                if (cart && cart.GetComponent<ForCartMass>().maxMass >= item.GetComponent<ForBox>().massBox)
                {
                    buttonTakeItem.SetActive(true);

                    // The sale texts are rewritten only when the sale image or the price changes.
                    if(imageSale.sprite != onBox.imageSaleOff || saleOld.text != "$" + onBox.sell.ToString())
                    {
                        imageSale.sprite = onBox.imageSaleOff;
                        saleOld.text = "$" + onBox.sell.ToString();
                        // Sale price is sell reduced by saleOff percent. With sell 200 and saleOff
                        // 25, the label shows $150.
                        saleNew.text = "$" + (onBox.sell / 100f * (100f - onBox.saleOff));
                        
                    }
                        
                }
                else
                {
                    // A box that is too heavy, or touched with no cart reference, enables the
                    // changeSpriteBig script on rainbowEmpty.
                    rainbowEmpty.GetComponent<changeSpriteBig>().enabled = true;
                }
            }
            else if(!isCart)
            {
                // Touching a box without a cart hides the take-item button.
                buttonTakeItem.SetActive(false);
            }

            
            
        }

    }


    public void CloseAds()
    {
        // Closes the ads background panel through CloseiTween.
        CloseiTween(backgroundShowAds.gameObject);
    }

    public void CloseEmergency()
    {
        // Closes the emergency background panel the same way CloseAds closes the ads panel.
        CloseiTween(backgroundShowEmergency.gameObject);
    }




}
