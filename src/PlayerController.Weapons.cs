/*
 * Sets up the player's weapons at level start from the saved shop choices and saved ammo. It also
 * runs the press and release cycle of firing, drops a carried cart, and writes the remaining ammo
 * back to PlayerPrefs. Once SetWeapons has filled weapons and destroyed the unused weapon
 * children, the other methods pair weapons[i] with transform.GetChild(i), relying on both staying
 * in the same order. StartShoot and EndShoot share isWeaponShoot, startShoot and timeShooting, and
 * start or cancel the delayed EndShooting coroutine by name. SaveBulletCount stores totals under
 * firstWeaponBulletsCount and secondWeaponBulletsCount, which SetWeapons splits back into magazine
 * and reserve on the next load.
 */
using System.Collections;
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;
using UnityEngine.UI;

public partial class PlayerController : MonoBehaviour, IRewardedVideoAdListener
{
    /// <summary>
    /// Spawns the bomb-carrying enemy at the level's start spawn point and turns on the model child
    /// and weapon that match the current scene, offset by two. For example, scene 3 enables child 1
    /// and weapons[1]. The scene must therefore be at least 2, and the prefab must have a child at
    /// that offset.
    /// </summary>
    public void WomanWithBomb()
    {
        GameObject enemy = Instantiate(womanWithBomb, levelController.startSpawnPoint.transform.position, levelController.startSpawnPoint.transform.rotation);
        int i = scene - 2;
        enemy.transform.GetChild(i).gameObject.SetActive(true);
        enemy.GetComponent<BasePersonController>().weapons[i].gameObject.SetActive(true);
    }

    /// <summary>
    /// Waits two seconds, then sets the item counter image to itemsCount_sprite.
    /// </summary>
    IEnumerator SetCountItems()
    {
        yield return new WaitForSeconds(2);
        itemsCount.GetComponent<Image>().sprite = itemsCount_sprite;
    }

    /// <summary>
    /// Builds weapons from allWeapons, reading firstWeapon and secondWeapon as indices into
    /// allWeapons, where 0 means the default slot. Kept entries are added in ascending index order.
    /// Each gets its ammo set, and the prev and next HUD icons are chosen from them; every other
    /// weapon child is destroyed.
    /// </summary>
    public void SetWeapons()
    {
        // allWeapons[i] and transform.GetChild(i) are read with the same index, so the children of
        // this transform must line up one to one with allWeapons.
        for (int i = 0; i < allWeapons.Count; i++)
        {
            // Slot 0 is the default weapon and is always equipped. Slot 12 is equipped only when
            // either shop choice is "Two", in either spelling Start maps to 12.
            if (i == 0 || (i == 12 && (firstWeapon == 12 || secondWeapon == 12)))
            {
                weapons.Add(allWeapons[i]);

                // The default magazine is scaled by the WeaponStore multiplier, and the reserve is
                // whatever remains of 1000. With a magazine of 12 and a multiplier of 1.5,
                // ammoInWeapon becomes 18, allAmmo 982 and curAmmo 18. If WeaponStore was never
                // saved, GetFloat returns 0, so the magazine becomes 0 and the reserve 1000.
                transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon = Mathf.RoundToInt(transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon * PlayerPrefs.GetFloat("WeaponStore"));
                transform.GetChild(i).GetComponent<Shooting>().allAmmo = 1000 - transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon;
                transform.GetChild(i).GetComponent<Shooting>().curAmmo = transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon;
            }
            if (i == firstWeapon && i != 0)
            {
                // Slot 12 was already added by the branch above, so it is skipped here to keep it
                // from appearing twice in weapons.
                if (i != 12)
                {
                    weapons.Add(allWeapons[i]);
                }  
                // The child named FlashPointLauncher keeps its unscaled magazine size.
                if (transform.GetChild(i).name != "FlashPointLauncher")
                {
                    transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon =  Mathf.RoundToInt(transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon *  PlayerPrefs.GetFloat("WeaponStore"));
                }

                // Splits the saved total into a full magazine plus reserve. A total of 100 with a
                // magazine of 30 gives allAmmo 70 and curAmmo 30, while a total of 20 gives
                // allAmmo 0 and curAmmo 20.
                if (PlayerPrefs.GetInt("firstWeaponBulletsCount") > 0)
                {
                    if (PlayerPrefs.GetInt("firstWeaponBulletsCount") > transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon)
                    {    
                        transform.GetChild(i).GetComponent<Shooting>().allAmmo = PlayerPrefs.GetInt("firstWeaponBulletsCount") - transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon;
                        transform.GetChild(i).GetComponent<Shooting>().curAmmo = transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon;
                    }
                    else
                    {
                        transform.GetChild(i).GetComponent<Shooting>().allAmmo = 0;
                        transform.GetChild(i).GetComponent<Shooting>().curAmmo = PlayerPrefs.GetInt("firstWeaponBulletsCount");
                    }
                }
                else
                {
                    // With no saved ammo (0, or a missing key), the weapon starts empty and its
                    // magazine size is zeroed as well.
                    transform.GetChild(i).GetComponent<Shooting>().allAmmo = 0;
                    transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon = 0;
                    transform.GetChild(i).GetComponent<Shooting>().curAmmo = 0;
                }

                // The weapon with the lower index always goes to the next-weapon icon and the
                // higher one to the previous icon. With firstWeapon 5 and secondWeapon 3, the
                // first weapon takes the previous icon and the second the next one. When only one
                // weapon is chosen, it fills both icons.
                if (firstWeapon > secondWeapon && secondWeapon != 0)
                {
                    prevWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = transform.GetChild(i).GetComponent<Shooting>().weaponSprite;
                }
                else
                {
                    nextWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = transform.GetChild(i).GetComponent<Shooting>().weaponSpriteNext;
                    if (secondWeapon == 0)
                    {
                        prevWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = transform.GetChild(i).GetComponent<Shooting>().weaponSprite;
                    }
                }
            }
            // Mirrors the first-weapon branch for secondWeapon, reading secondWeaponBulletsCount
            // instead.
            if (i == secondWeapon && i != 0)
            {
                if (i != 12)
                {
                    weapons.Add(allWeapons[i]);
                }
                if (transform.GetChild(i).name != "FlashPointLauncher")
                {
                    transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon =  Mathf.RoundToInt(transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon *  PlayerPrefs.GetFloat("WeaponStore"));
                }

                if (PlayerPrefs.GetInt("secondWeaponBulletsCount") > 0)
                {
                    if (PlayerPrefs.GetInt("secondWeaponBulletsCount") > transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon)
                    {
                        transform.GetChild(i).GetComponent<Shooting>().allAmmo = PlayerPrefs.GetInt("secondWeaponBulletsCount") - transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon;
                        transform.GetChild(i).GetComponent<Shooting>().curAmmo = transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon;
                    }
                    else
                    {
                        transform.GetChild(i).GetComponent<Shooting>().allAmmo = 0;
                        transform.GetChild(i).GetComponent<Shooting>().curAmmo = PlayerPrefs.GetInt("secondWeaponBulletsCount");

                    }

                }
                else
                {
                    transform.GetChild(i).GetComponent<Shooting>().allAmmo = 0;
                    transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon = 0;
                    transform.GetChild(i).GetComponent<Shooting>().curAmmo = 0;
                }

                // Applies the same ordering rule from the second weapon's side: it takes the next
                // icon when it has the lower index and the previous icon otherwise. It takes both
                // icons when firstWeapon is 0.
                if (firstWeapon > secondWeapon && secondWeapon != 0)
                {
                    nextWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = transform.GetChild(i).GetComponent<Shooting>().weaponSpriteNext;
                }
                else
                {
                    prevWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = transform.GetChild(i).GetComponent<Shooting>().weaponSprite;
                    if (firstWeapon == 0)
                    {
                        nextWeaponSprite.transform.GetChild(0).GetComponent<Image>().sprite = transform.GetChild(i).GetComponent<Shooting>().weaponSpriteNext;
                    }
                }
            }
            // Runs after the branches above, so for slot 12 it overwrites whatever they set. The
            // magazine is fixed at 30 and the reserve at 970, whatever the saved count or
            // multiplier.
            if (i == 12 && (firstWeapon == 12 || secondWeapon == 12))
            {
                transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon = 30;
                transform.GetChild(i).GetComponent<Shooting>().allAmmo = 1000 - transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon;
                transform.GetChild(i).GetComponent<Shooting>().curAmmo = transform.GetChild(i).GetComponent<Shooting>().ammoInWeapon;
            }

            // Unity defers Destroy until the end of the frame, so GetChild(i) still finds the same
            // children for the rest of this loop. Afterwards, the surviving children sit in the
            // same order as weapons.
            if (i != 0 && i != firstWeapon && i != secondWeapon)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }
    }
    /// <summary>
    /// Cancels the active weapon's shot and reload and switches to normal ammo. StopCoroutine with
    /// a string only stops a Reload coroutine that was started by name on that same Shooting
    /// component.
    /// </summary>
    public void SetNormAmmo()
    {
        isWeaponShoot = false;
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i].activeSelf)
            {
                // Acts only on the first active weapon in weapons; the break skips the rest. The
                // tracer colour and NormAmmo are set even if no weapon is active.
                animator.SetBool(transform.GetChild(i).GetComponent<Shooting>().animNameProc, false);
                isWeaponShoot = false;
                transform.GetChild(i).GetComponent<Shooting>().StopCoroutine("Reload");
                transform.GetChild(i).GetComponent<Shooting>().isReload = false;
                transform.GetChild(i).GetComponent<Shooting>().GetComponent<AudioSource>().Stop();
                reloadImageRed.fillAmount = 1;
                break;
            }
        }
        traccer.color = Color.white;
        isNormAmmo = true;
        NormAmmo.SetActive(true);
    }


    /// <summary>
    /// Moves the active weapon's loaded rounds back into its reserve. For example, allAmmo 70 and
    /// curAmmo 10 become 80 and 0. A weapon that is already reloading is passed over.
    /// </summary>
    public void ReloadWeapon()
    {
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i].activeSelf && !transform.GetChild(i).GetComponent<Shooting>().isReload)
            {
                transform.GetChild(i).GetComponent<Shooting>().allAmmo += transform.GetChild(i).GetComponent<Shooting>().curAmmo;
                transform.GetChild(i).GetComponent<Shooting>().curAmmo = 0;
                break;
            }
        }
    }
        


    /// <summary>
    /// Ends a short burst that EndShoot started. After 0.8 seconds it clears the shooting flag,
    /// target and auto-aim, then puts mainAim back at startAimPosition. It is started by name so
    /// that StartShoot can cancel it.
    /// </summary>
    IEnumerator EndShooting()
    {
        yield return new WaitForSeconds(0.8f);
        isWeaponShoot = false;
        target = null;
        autoAim = false;
        SetAim();
        mainAim.transform.localPosition = startAimPosition;
    }

    /// <summary>
    /// Clears only isWeaponShoot after one second and leaves the aim untouched.
    /// </summary>
    IEnumerator EndShootingRifle()
    {
        yield return new WaitForSeconds(1);
        isWeaponShoot = false;
    }

    /// <summary>
    /// A press while still shooting, such as during the EndShooting delay, cancels the pending end
    /// coroutines so the current aim is kept. isWeaponShoot stays true, so the setup block below is
    /// skipped.
    /// </summary>
    public void StartShoot()
    {
        if (isWeaponShoot)
        {
            StopCoroutine("EndShootAfterUp");
            StopCoroutine("EndShooting");
            isWeaponShoot = true;
        }

        handGunCopy.SetActive(false);
        // Shows the first active weapon's model, plus M16's extra part at child 2 and the silencer
        // at child 1 when Silencer is "yes". It then marks the weapon as firing. The exception is
        // a held cart with the Launcher active, where isWeaponShoot stays false.
        if (!isWeaponShoot)
        {
            startShoot = true;
            for (int i = 0; i < weapons.Count; i++)
            {
                if (weapons[i].activeSelf)
                {
                    weapons[i].GetComponent<MeshRenderer>().enabled = true;
                    if (weapons[i].name == "M16")
                    {
                        weapons[i].transform.GetChild(2).GetComponent<MeshRenderer>().enabled = true;
                    }

                    // The GetComponent result is used as a bool, so this is true only when child 1
                    // actually has a MeshRenderer.
                    if (PlayerPrefs.GetString("Silencer") == "yes" && weapons[i].transform.GetChild(1).GetComponent<MeshRenderer>())
                    {
                        weapons[i].transform.GetChild(1).GetComponent<MeshRenderer>().enabled = true;
                    }

                    if (!isCart || (isCart && weapons[i].name != "Launcher"))
                    {
                        isWeaponShoot = true;
                    }
                    break;
                }
            }

            // Firing any weapon other than Uzi while slot 0 is inactive and a cart is held makes
            // the player drop the cart. The aim's child count is checked first, so nothing happens
            // if aim holds no child.
            for (int i = 0; i < weapons.Count; i++)
            {
                if (weapons[i].activeSelf)
                {
                    if (isCart && !weapons[0].gameObject.activeSelf && weapons[i].name != "Uzi")
                    {
                        if (aim.childCount > 0)
                        {
                            cart = aim.GetChild(0).gameObject;
                            isCart = false;
                            cart.GetComponent<ForCart>().enabled = true;
                            cart.GetComponent<ForCart>().DropCart();
                            rainbowFull.GetComponent<Image>().fillAmount = 0;  
                        }
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Drops the carried cart unconditionally: it restores the weapon models, plays takeCart,
    /// clears the animator's isCart and releases aim's first child. Unlike StartShoot, it does not
    /// check aim.childCount, so aim must hold the cart as child 0 or GetChild throws.
    /// </summary>
    public void DropCart()
    {
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i].activeSelf)
            {
                weapons[i].GetComponent<MeshRenderer>().enabled = true;
                if (weapons[i].name == "M16")
                {
                    weapons[i].transform.GetChild(2).GetComponent<MeshRenderer>().enabled = true;
                }
            }
            if (PlayerPrefs.GetString("Silencer") == "yes" && weapons[i].transform.GetChild(1).GetComponent<MeshRenderer>())
            {
                weapons[i].transform.GetChild(1).GetComponent<MeshRenderer>().enabled = true;
            }
        }

        handGunCopy.SetActive(false);
        InstMusic(takeCart);
        animator.SetBool("isCart", false);
        cart = aim.GetChild(0).gameObject;
        isCart = false;
        cart.GetComponent<ForCart>().enabled = true;
        cart.GetComponent<ForCart>().DropCart();
        rainbowFull.GetComponent<Image>().fillAmount = 0;
        // Also turns off the cart's box detector and its sphere collider, which the cart drop in
        // StartShoot leaves alone.
        cart.GetComponent<ForCartMass>().forGetOutBoxes.GetComponent<ForDetectBoxes>().enabled = false;
        cart.GetComponent<ForCartMass>().forGetOutBoxes.GetComponent<SphereCollider>().enabled = false;
    }

    /// <summary>
    /// On release, a hold longer than 0.5 seconds resets the aim at once. A shorter tap, say 0.3
    /// seconds, starts EndShooting, so the aim stays for 0.8 seconds more unless a new press
    /// cancels it. timeShooting is zeroed either way.
    /// </summary>
    public void EndShoot()
    {
        if (isWeaponShoot)
        {
            startShoot = false;
            for (int i = 0; i < weapons.Count; i++)
            {
                if (weapons[i].activeSelf)
                {

                    if (timeShooting > 0.5f)
                    {
                        isWeaponShoot = false;
                        target = null;
                        autoAim = false;
                        SetAim();
                        mainAim.transform.localPosition = startAimPosition;
                    }
                    else
                    {
                        StartCoroutine("EndShooting");
                    }
                    timeShooting = 0;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Cancels the exit dialog: it plays the click sound, shows the level arrows, closes
    /// backgroundExit with the tween helper and sets the menu button back to the home sprite.
    /// </summary>
    public void NoExitGame()
    {
        InstMusic( buttonClick);
        foreach (var item in levelController.arrows)
        {
            item.gameObject.SetActive(true);
        }
        CloseiTween(backgroundExit.gameObject);
        menuButton.GetComponent<Image>().sprite = home;
    }
    /// <summary>
    /// Closes the exit dialog shown after death, with a click sound.
    /// </summary>
    public void NoExitGameDie()
    {
        InstMusic(buttonClick);
        backgroundExitDie.SetActive(false);
    }


    /// <summary>
    /// Saves remaining ammo for each equipped weapon except slot 0, which the loop starts past. The
    /// stored total is allAmmo plus curAmmo. Weapons are matched by GameObject name, and a name not
    /// in this chain saves nothing.
    /// </summary>
    public void SaveBulletCount()
    {
        for (int i = 1; i < weapons.Count; i++)
        {
            string weaponName = weapons[i].name;
            if (weaponName == "Revolver")
            {
                // Each branch writes the total under its own per-weapon key. It also writes it
                // under firstWeaponBulletsCount or secondWeaponBulletsCount when the saved
                // firstWeapon or secondWeapon string names that weapon in plain or reversed form.
                // Example: allAmmo 70 and curAmmo 12 save 82, and the next SetWeapons with a
                // magazine of 30 loads curAmmo 30 and allAmmo 52.
                PlayerPrefs.SetInt("ammo_Ico_1_1_glock", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                // firstWeapon is checked before secondWeapon, so if both strings name this weapon,
                // only firstWeaponBulletsCount is updated.
                if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_1_2_revolver" || PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_1_2_revolver_revers")
                {
                    PlayerPrefs.SetInt("firstWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }
                else if (PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_1_2_revolver" || PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_1_2_revolver_revers")
                {
                    PlayerPrefs.SetInt("secondWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }
            }
            else if (weaponName == "Rifle")
            {
                PlayerPrefs.SetInt("ammo_Ico_3_1_shotgun", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_3_1_shotgun" || PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_3_1_shotgun_revers")
                {
                    PlayerPrefs.SetInt("firstWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }
                else if (PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_3_1_shotgun" || PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_3_1_shotgun_revers")
                {
                    PlayerPrefs.SetInt("secondWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }
            }
            else if (weaponName == "Thompson")
            {
                PlayerPrefs.SetInt("ammo_Ico_2_2_tompson", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_2_2_tompson" || PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_2_2_tompson_revers")
                {
                    PlayerPrefs.SetInt("firstWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }
                else if (PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_2_2_tompson" || PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_2_2_tompson_revers")
                {
                    PlayerPrefs.SetInt("secondWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }
            }
            else if (weaponName == "AutoGun")
            {
                PlayerPrefs.SetInt("ammo_Ico_2_3_ak47", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_2_3_ak47" || PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_2_3_ak47_revers")
                {
                    PlayerPrefs.SetInt("firstWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }
                else if (PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_2_3_ak47" || PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_2_3_ak47_revers")
                {
                    PlayerPrefs.SetInt("secondWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }

            }
            else if (weaponName == "Gattling")
            {
                PlayerPrefs.SetInt("ammo_Ico_4_1_machingun", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_4_1_machingun" || PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_4_1_machingun_revers")
                {
                    PlayerPrefs.SetInt("firstWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }
                else if (PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_4_1_machingun" || PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_4_1_machingun_revers")
                {
                    PlayerPrefs.SetInt("secondWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }

            }
            else if (weaponName == "Launcher")
            {
                PlayerPrefs.SetInt("ammo_Ico_5_2_bazooka", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                if (PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_5_2_bazooka" || PlayerPrefs.GetString("firstWeapon") == "weapons_Ico_5_2_bazooka_revers")
                {
                    PlayerPrefs.SetInt("firstWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }
                else if (PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_5_2_bazooka" || PlayerPrefs.GetString("secondWeapon") == "weapons_Ico_5_2_bazooka_revers")
                {
                    PlayerPrefs.SetInt("secondWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }
            }
            else if (weaponName == "Gold_AK")
            {
                PlayerPrefs.SetInt("ammo_Ico_gold_2_3_ak47", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                // The reversed name here ends in _reverse rather than _revers. Comparisons are
                // exact, so the saved choice must use this spelling to match.
                if (PlayerPrefs.GetString("firstWeapon") == "Gold_Ak-47_1" || PlayerPrefs.GetString("firstWeapon") == "Gold_Ak-47_1_reverse")
                {
                    PlayerPrefs.SetInt("firstWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }
                else if (PlayerPrefs.GetString("secondWeapon") == "Gold_Ak-47_1" || PlayerPrefs.GetString("secondWeapon") == "Gold_Ak-47_1_reverse")
                {
                    PlayerPrefs.SetInt("secondWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }

            }
            else if (weaponName == "M16")
            {
                PlayerPrefs.SetInt("ammo_M16", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                // The M16 reversed name also ends in _reverse and must match the saved string
                // exactly.
                if (PlayerPrefs.GetString("firstWeapon") == "M16" || PlayerPrefs.GetString("firstWeapon") == "M16_reverse")
                {
                    PlayerPrefs.SetInt("firstWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }
                else if (PlayerPrefs.GetString("secondWeapon") == "M16" || PlayerPrefs.GetString("secondWeapon") == "M16_reverse")
                {
                    PlayerPrefs.SetInt("secondWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }

            }
            else if (weaponName == "Desert")
            {
                PlayerPrefs.SetInt("ammo_Desert", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                if (PlayerPrefs.GetString("firstWeapon") == "Desert" || PlayerPrefs.GetString("firstWeapon") == "Desert_revers")
                {
                    PlayerPrefs.SetInt("firstWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }
                else if (PlayerPrefs.GetString("secondWeapon") == "Desert" || PlayerPrefs.GetString("secondWeapon") == "Desert_revers")
                {
                    PlayerPrefs.SetInt("secondWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }

            }
            else if (weaponName == "Uzi")
            {
                PlayerPrefs.SetInt("ammo_Uzi", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                if (PlayerPrefs.GetString("firstWeapon") == "Uzi" || PlayerPrefs.GetString("firstWeapon") == "Uzi_revers")
                {
                    PlayerPrefs.SetInt("firstWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }
                else if (PlayerPrefs.GetString("secondWeapon") == "Uzi" || PlayerPrefs.GetString("secondWeapon") == "Uzi_revers")
                {
                    PlayerPrefs.SetInt("secondWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }

            }
            else if(weaponName == "Double")
            {
                // Double is the last name checked; any weapon not matched by this point has its
                // ammo left unsaved.
                PlayerPrefs.SetInt("ammo_Double", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                if (PlayerPrefs.GetString("firstWeapon") == "Double" || PlayerPrefs.GetString("firstWeapon") == "Double_revers")
                {
                    PlayerPrefs.SetInt("firstWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }
                else if (PlayerPrefs.GetString("secondWeapon") == "Double" || PlayerPrefs.GetString("secondWeapon") == "Double_revers")
                {
                    PlayerPrefs.SetInt("secondWeaponBulletsCount", transform.GetChild(i).GetComponent<Shooting>().allAmmo + transform.GetChild(i).GetComponent<Shooting>().curAmmo);
                }
            }
        }
    }
}
