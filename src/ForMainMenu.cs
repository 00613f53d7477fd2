/*
 * Drives the main-menu map and its pop-up panels, keeping settings and purchases in PlayerPrefs.
 * Start and BackToMainMenu call SetShopsOnMap. On a first run it writes default prefs; otherwise
 * it shows each shop or its lock from the saved flags. In both cases it then prints the money.
 * Panels open through SetiTween, which slides a child panel in from a random edge and fades the
 * backdrop up, and close through CloseiTween and SetNoActive, which slide it out, fade it down and
 * hide it. Options copies prefs into the controls and SetOptions writes them back, while
 * IsOpenNewShop remembers the pressed shop in newShop for BuyNewShop to charge and unlock.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using AppodealAds.Unity.Common;
using AppodealAds.Unity.Api;

public partial class ForMainMenu : MonoBehaviour, IRewardedVideoAdListener
{
    /// <summary>
    /// Shop plots on the map, indexed the same as the Shop0, Shop1 and later flags that
    /// SetShopsOnMap reads.
    /// </summary>
    public List<GameObject> shops = new List<GameObject>();
    /// <summary>
    /// Lock overlays, parallel to shops: locks[i] shows exactly when shops[i] is hidden.
    /// </summary>
    public List<GameObject> locks = new List<GameObject>();
    /// <summary>
    /// This button and shopInBoobay have their changeSprite scripts started or stopped together by
    /// the shopLight pref.
    /// </summary>
    public GameObject shop;
    public GameObject shopInBoobay;
    /// <summary>
    /// Its child Text shows the saved Money value.
    /// </summary>
    public GameObject money;
    /// <summary>
    /// Its first child is the map that GetMainMap shows.
    /// </summary>
    public GameObject canvas;

    /// <summary>
    /// Its child 0 holds the blood icon Image under its own child 0 and the label Text under child
    /// 1.
    /// </summary>
    public GameObject bloodColor;
    /// <summary>
    /// Toggle bound to the "Physic" pref by Options and SetOptions.
    /// </summary>
    public GameObject autoAim;
    /// <summary>
    /// Toggle bound to the "AutoAim" pref by Options and SetOptions.
    /// </summary>
    public GameObject realAutoAim;
    /// <summary>
    /// Children 0, 1 and 2 mark easy, norm and hard.
    /// </summary>
    public GameObject difficulty;
    /// <summary>
    /// Entries stepped by SetDifficultyMore and SetDifficultyLess; indexes 0, 1 and 2 go with the
    /// easy, norm and hard strings those methods write.
    /// </summary>
    public List<GameObject> diff = new List<GameObject>();
    public GameObject backgroundOptions;
    /// <summary>
    /// Slider whose value is saved as the "Sound" pref.
    /// </summary>
    public GameObject sound;

    /// <summary>
    /// Number of the shop being bought, parsed from the shop object's name; it is set to 9 between
    /// purchases.
    /// </summary>
    public int numberShop;
    /// <summary>
    /// Panels here are opened with SetiTween and closed with CloseiTween; each has a backdrop Image
    /// and two child layouts, of which the active one is moved.
    /// </summary>
    public GameObject backgroundStartShop;
    /// <summary>
    /// Shop object picked in IsOpenNewShop; its child 1 holds the price text.
    /// </summary>
    public GameObject newShop;
    public GameObject backgroundBuyNewShop;
    public GameObject backgroundNoMoney;
    /// <summary>
    /// Label showing the last change in money, red for a cost and green for a gain.
    /// </summary>
    public GameObject minusMoney;
    public AudioClip buyingShop;
    public AudioClip noMoney;
    public GameObject backgroundDifficulty;

    /// <summary>
    /// Weapon choices; selectNextWeapon and selectPrevWeapon move which one is active.
    /// </summary>
    public List<GameObject> changeWeapons = new List<GameObject>();
    public List<GameObject> weaponsHero_1 = new List<GameObject>();
    public List<GameObject> heroes_1 = new List<GameObject>();
    public List<GameObject> heroes_2 = new List<GameObject>();

    void Start()
    {
        // The map opens as BackToMainMenu leaves it: shops, locks and money label from the saved
        // data, and the menu heroes holding the chosen weapon.
        StartCoroutine("SetShopsOnMap");
        SetWeaponsOnSkinsHero();
    }

    IEnumerator SetShopsOnMap()
    {
        // Only a run after GetMainMap has written FirstGame as "no" reads the shop flags; before
        // that the block further down writes defaults instead.
        if(PlayerPrefs.GetString("FirstGame") == "no")
        {
            // A missing Shop key reads as 0 and leaves the plot locked, so locks needs at least as
            // many entries as shops. Example: Shop2 = 1 shows shops[2] and hides locks[2].
            for(int i=0; i < shops.Count; i++)
            {
                if (PlayerPrefs.GetInt("Shop" + i.ToString()) == 1)
                {
                    shops[i].SetActive(true);
                    locks[i].SetActive(false);
                }
                else
                {
                    shops[i].SetActive(false);
                    locks[i].SetActive(true);
                }       
            }
            // A purchase sets shopLight to "yes", and while it stays so the changeSprite scripts
            // on both shop buttons run. Otherwise the key is cleared and both buttons are stopped
            // and put back on their sprStart sprite.
            if (PlayerPrefs.GetString("shopLight") == "yes")
            {
                shop.GetComponent<changeSprite>().enabled = true;
                shopInBoobay.GetComponent<changeSprite>().enabled = true;
            }
            else
            {
                PlayerPrefs.SetString("shopLight", "");
                shop.GetComponent<changeSprite>().enabled = false;
                shop.GetComponent<Image>().sprite = shop.GetComponent<changeSprite>().sprStart;
                shopInBoobay.GetComponent<changeSprite>().enabled = false;
                shopInBoobay.GetComponent<Image>().sprite = shopInBoobay.GetComponent<changeSprite>().sprStart;
            }

        }

        // Any value other than "no", including a missing key, writes the starting settings and
        // stock again, so they are rewritten on each call until GetMainMap sets the flag.
        if(PlayerPrefs.GetString("FirstGame") != "no")
        {
            PlayerPrefs.SetString("Physic", "yes");
            PlayerPrefs.SetString("AutoAim", "yes");
            PlayerPrefs.SetFloat("WeaponStore", 1f);
            PlayerPrefs.SetFloat("WeaponDamage", 1f);
            PlayerPrefs.SetFloat("HitPoints", 1f);
            PlayerPrefs.SetFloat("BonusMoney", 0f);
            PlayerPrefs.SetFloat("ReloadTime", 1f);
            PlayerPrefs.SetFloat("GrenadeDamage", 1f);
            PlayerPrefs.SetString("Blood", "red");
            PlayerPrefs.SetFloat("Volume", 1f);
            PlayerPrefs.SetFloat("Sound", 1f);

            // GetInt returns 0 for a missing key, so the starting 2000 is given only when the
            // balance is 0; a saved non-zero balance is kept.
            if (PlayerPrefs.GetInt("Money") == 0)
            {
                PlayerPrefs.SetInt("Money", 2000);
            }
            PlayerPrefs.SetInt("Health_little", 2);
            PlayerPrefs.SetInt("GrenadeFire", 1);
            PlayerPrefs.SetInt("Mine", 2);
            PlayerPrefs.SetString("Handgun", "yes");
            PlayerPrefs.SetInt("ammo_Ico_2_1_uzi", 1000);
            PlayerPrefs.Save();
        }

        // Runs in both branches, so the label matches the saved balance after a purchase or a
        // return to the map.
        money.GetComponentInChildren<Text>().text = PlayerPrefs.GetInt("Money").ToString();

        // Everything above runs at once inside StartCoroutine, before this first yield; the
        // coroutine only finishes one frame later.
        yield return null;
    }

    /// <summary>
    /// Shows the map and marks the first run done. Start has already run by then, so the saved shop
    /// flags are read only from the next SetShopsOnMap call on.
    /// </summary>
    public void GetMainMap()
    {
        canvas.transform.GetChild(0).gameObject.SetActive(true);
        PlayerPrefs.SetString("FirstGame", "no");
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Flips the blood icon between red and green by its current sprite's name and colours the
    /// label to match. Nothing is saved here; the sprite holds the choice until SetOptions reads
    /// its name.
    /// </summary>
    public void SetBloodColor()
    {
        if(bloodColor.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite.name == "ico_blood_red")
        {
            bloodColor.transform.GetChild(0).GetChild(1).GetComponent<Text>().color = Color.green;
            bloodColor.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load("ico_blood_green", typeof(Sprite)) as Sprite;
        }
        else
        {
            bloodColor.transform.GetChild(0).GetChild(1).GetComponent<Text>().color = Color.red;
            bloodColor.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load("ico_blood_red", typeof(Sprite)) as Sprite;
        }
    }

    public void SetAutoAim()
    {
        // Flips the toggle that Options and SetOptions tie to the "Physic" pref, not to "AutoAim".
        if(!autoAim.GetComponent<Toggle>().isOn)
        {
            autoAim.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            autoAim.GetComponent<Toggle>().isOn = false;
        }
    }

    public void SetDifficulty()
    {
        // Hides every child first so at most one marker is visible. A Difficulty_str other than
        // easy, norm or hard, such as an unset one, leaves all of them hidden.
        for (int i = 0; i < difficulty.transform.childCount; i++)
        {
            difficulty.transform.GetChild(i).gameObject.SetActive(false);
        }

        if (PlayerPrefs.GetString("Difficulty_str") == "easy")
        {
            difficulty.transform.GetChild(0).gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetString("Difficulty_str") == "norm")
        {
            difficulty.transform.GetChild(1).gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetString("Difficulty_str") == "hard")
        {
            difficulty.transform.GetChild(2).gameObject.SetActive(true);
        }

    }

    public void SelectDifficulty()
    {
        for (int i = 0; i < difficulty.transform.childCount; i++)
        {
            difficulty.transform.GetChild(i).gameObject.SetActive(false);
        }

        // Steps round easy, norm, hard, easy and stores the multipliers 0.6, 1 or 1.2. Example:
        // "norm" becomes "hard" with 1.2 and child 2 shown. An unknown Difficulty_str matches no
        // branch, so every marker stays hidden and only the Save runs.
        if (PlayerPrefs.GetString("Difficulty_str") == "easy")
        {
            PlayerPrefs.SetString("Difficulty_str", "norm");
            PlayerPrefs.SetFloat("Difficulty", 1f);
            difficulty.transform.GetChild(1).gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetString("Difficulty_str") == "norm")
        {
            PlayerPrefs.SetString("Difficulty_str", "hard");
            PlayerPrefs.SetFloat("Difficulty", 1.2f);
            difficulty.transform.GetChild(2).gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetString("Difficulty_str") == "hard")
        {
            PlayerPrefs.SetString("Difficulty_str", "easy");
            PlayerPrefs.SetFloat("Difficulty", 0.6f);
            difficulty.transform.GetChild(0).gameObject.SetActive(true);
        }
        PlayerPrefs.Save();
    }

    public void SetRealAutoAim()
    {
        // Flips the toggle tied to the "AutoAim" pref.
        if (!realAutoAim.GetComponent<Toggle>().isOn)
        {
            realAutoAim.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            realAutoAim.GetComponent<Toggle>().isOn = false;
        }
    }

    public void Options()
    {
        // Loads each control from the saved prefs before the panel shows, so edits closed with
        // BackToMainMenuWithoutSave do not reappear.
        SetDifficulty();
        SetiTween(backgroundOptions.gameObject);
        sound.GetComponent<Slider>().value = PlayerPrefs.GetFloat("Sound");

        // autoAim mirrors "Physic" and realAutoAim mirrors "AutoAim"; SetOptions writes them back
        // in the same pairing.
        if (PlayerPrefs.GetString("Physic") == "yes")
        {
            autoAim.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            autoAim.GetComponent<Toggle>().isOn = false;
        }

        if (PlayerPrefs.GetString("AutoAim") == "yes")
        {
            realAutoAim.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            realAutoAim.GetComponent<Toggle>().isOn = false;
        }

        // Only "green" selects green; any other value, including a missing key, shows red.
        if (PlayerPrefs.GetString("Blood") == "green")
        {
            bloodColor.transform.GetChild(0).GetChild(1).GetComponent<Text>().color = Color.green;
            bloodColor.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load("ico_blood_green", typeof(Sprite)) as Sprite;
        }
        else
        {
            bloodColor.transform.GetChild(0).GetChild(1).GetComponent<Text>().color = Color.red;
            bloodColor.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load("ico_blood_red", typeof(Sprite)) as Sprite;
        }

        backgroundOptions.SetActive(true);
    }

    public void SetOptions()
    {
        // The blood choice below is read from the icon's sprite name, which SetBloodColor and
        // Options load as "ico_blood_red" or "ico_blood_green".
        PlayerPrefs.SetFloat("Sound", sound.GetComponent<Slider>().value);

        if(autoAim.GetComponent<Toggle>().isOn)
        {
            PlayerPrefs.SetString("Physic", "yes");
        }
        else
        {
            PlayerPrefs.SetString("Physic", "no");
        }

        if (realAutoAim.GetComponent<Toggle>().isOn)
        {
            PlayerPrefs.SetString("AutoAim", "yes");
        }
        else
        {
            PlayerPrefs.SetString("AutoAim", "no");
        }

        if (bloodColor.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite.name == "ico_blood_red")
        {
            PlayerPrefs.SetString("Blood", "red");
        }
        else
        {
            PlayerPrefs.SetString("Blood", "green");
        }

        // Writes the prefs to disk before the panel starts sliding out.
        PlayerPrefs.Save();
        CloseiTween(backgroundOptions.gameObject);
    }


    public void BackToMainMenu()
    {
        // 9 matches none of the shop numbers 1 to 4 that BuyNewShop checks.
        numberShop = 9;
        // Re-reads the saved shops and balance so a purchase shows on the map.
        StartCoroutine("SetShopsOnMap");
        CloseiTween(backgroundStartShop.gameObject);
        SetWeaponsOnSkinsHero();
    }

    public void BackToMainMenuWithoutSave()
    {
        CloseiTween(backgroundOptions.gameObject);
        // Nothing is written to prefs here. The menu AudioSource goes back to the saved Sound
        // value, whatever the slider now shows.
        transform.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Sound");
    }

    /// <summary>
    /// Raises the backdrop alpha by twice the frame time each frame until it reaches 0.7, which
    /// takes about 0.35 s from 0; the last step can pass 0.7 slightly. SetNoActive stops it by name
    /// if the panel closes sooner.
    /// </summary>
    IEnumerator SetAlphaMore(GameObject iTweenObject)
    {
        while (iTweenObject.GetComponent<Image>().color.a < 0.7f)
        {
            iTweenObject.GetComponent<Image>().color = new Color(iTweenObject.GetComponent<Image>().color.r, iTweenObject.GetComponent<Image>().color.g, iTweenObject.GetComponent<Image>().color.b, iTweenObject.GetComponent<Image>().color.a + Time.deltaTime * 2);
            yield return null;
        }
    }

    /// <summary>
    /// Same fade under its own name, so SetNoActive2 can stop it without touching a SetAlphaMore
    /// run.
    /// </summary>
    IEnumerator SetAlphaMore2(GameObject iTweenObject)
    {
        while (iTweenObject.GetComponent<Image>().color.a < 0.7f)
        {
            iTweenObject.GetComponent<Image>().color = new Color(iTweenObject.GetComponent<Image>().color.r, iTweenObject.GetComponent<Image>().color.g, iTweenObject.GetComponent<Image>().color.b, iTweenObject.GetComponent<Image>().color.a + Time.deltaTime * 2);
            yield return null;
        }
    }

    void SetiTween(GameObject iTweenObject)
    {

        int numberSubObj;
        // The first child is used if it is active, else the second.
        if (iTweenObject.transform.GetChild(0).gameObject.activeSelf)
            numberSubObj = 0;
        else
            numberSubObj = 1;

        // Random.Range with int bounds excludes 4, so side is 0 to 3: top, bottom, right or left.
        int side = Random.Range(0, 4);

        // Starts the panel one screen resolution beyond the chosen edge, then moves it to the
        // camera's y (or x for sides 2 and 3) in 0.5 s at even speed.
        if (side == 0)
        {
            iTweenObject.transform.GetChild(numberSubObj).GetComponent<RectTransform>().localPosition = new Vector3(0, Screen.currentResolution.height, 0);
            iTween.MoveTo(iTweenObject.transform.GetChild(numberSubObj).gameObject, iTween.Hash("y", Camera.main.transform.position.y, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }
        else if (side == 1)
        {
            iTweenObject.transform.GetChild(numberSubObj).GetComponent<RectTransform>().localPosition = new Vector3(0, -Screen.currentResolution.height, 0);
            iTween.MoveTo(iTweenObject.transform.GetChild(numberSubObj).gameObject, iTween.Hash("y", Camera.main.transform.position.y, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }
        else if (side == 2)
        {
            iTweenObject.transform.GetChild(numberSubObj).GetComponent<RectTransform>().localPosition = new Vector3(Screen.currentResolution.width, 0, 0);
            iTween.MoveTo(iTweenObject.transform.GetChild(numberSubObj).gameObject, iTween.Hash("x", Camera.main.transform.position.x, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }
        else if (side == 3)
        {
            iTweenObject.transform.GetChild(numberSubObj).GetComponent<RectTransform>().localPosition = new Vector3(-Screen.currentResolution.width, 0, 0);
            iTween.MoveTo(iTweenObject.transform.GetChild(numberSubObj).gameObject, iTween.Hash("x", Camera.main.transform.position.x, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }

        // Makes the backdrop catch clicks so buttons behind the open panel cannot be pressed;
        // SetNoActive turns this off again for BackgroundItemsShop.
        iTweenObject.transform.GetComponent<Image>().raycastTarget = true;
        iTweenObject.SetActive(true);
        // Started by name so SetNoActive can stop it by the same name.
        StartCoroutine("SetAlphaMore", iTweenObject);
    }

    /// <summary>
    /// Slides the visible child to x = -Screen.width or 2×Screen.width, or y = 2×Screen.height or
    /// -Screen.height, over 0.5 s, while SetNoActive fades and hides the backdrop at the same time.
    /// </summary>
    void CloseiTween(GameObject iTweenObject)
    {
        int numberSubObj;
        if (iTweenObject.transform.GetChild(0).gameObject.activeSelf)
            numberSubObj = 0;
        else
            numberSubObj = 1;

        int side = Random.Range(0, 4);

        if (side == 0)
        {
            iTween.MoveTo(iTweenObject.transform.GetChild(numberSubObj).gameObject, iTween.Hash("x", -Screen.width, "time", 0.5f, "easetype", iTween.EaseType.linear));      
        }
        else if (side == 1)
        {
            iTween.MoveTo(iTweenObject.transform.GetChild(numberSubObj).gameObject, iTween.Hash("x", Screen.width * 2f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }
        else if (side == 2)
        {
            iTween.MoveTo(iTweenObject.transform.GetChild(numberSubObj).gameObject, iTween.Hash("y", Screen.height * 2f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }
        else if (side == 3)
        {
            iTween.MoveTo(iTweenObject.transform.GetChild(numberSubObj).gameObject, iTween.Hash("y", -Screen.height, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }

        StartCoroutine("SetNoActive", iTweenObject);
    }

    /// <summary>
    /// Same slide as CloseiTween but ends in SetNoActive2, which deactivates the panel whatever its
    /// name.
    /// </summary>
    void CloseiTween2(GameObject iTweenObject)
    {
        int numberSubObj;
        if (iTweenObject.transform.GetChild(0).gameObject.activeSelf)
            numberSubObj = 0;
        else
            numberSubObj = 1;

        int side = Random.Range(0, 4);

        if (side == 0)
        {
            iTween.MoveTo(iTweenObject.transform.GetChild(numberSubObj).gameObject, iTween.Hash("x", -Screen.width, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }
        else if (side == 1)
        {
            iTween.MoveTo(iTweenObject.transform.GetChild(numberSubObj).gameObject, iTween.Hash("x", Screen.width * 2f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }
        else if (side == 2)
        {
            iTween.MoveTo(iTweenObject.transform.GetChild(numberSubObj).gameObject, iTween.Hash("y", Screen.height * 2f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }
        else if (side == 3)
        {
            iTween.MoveTo(iTweenObject.transform.GetChild(numberSubObj).gameObject, iTween.Hash("y", -Screen.height, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }

        StartCoroutine("SetNoActive2", iTweenObject);
    }

    /// <summary>
    /// Raycasts every UI graphic under the current mouse position through the active EventSystem;
    /// any hit counts as being over UI.
    /// </summary>
    private bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    public void IsOpenNewShop()
    {
        // Takes the pressed button as the shop only when the pointer is on UI; otherwise newShop
        // keeps its last value. BuyNewShop reads this same object later.
        if (IsPointerOverUIObject())
        {
            newShop = EventSystem.current.currentSelectedGameObject;
        }

        // The price is the text under the shop's second child; the prompt is English unless the
        // system language is Russian.
        if(Application.systemLanguage.ToString() != "Russian")
        {
            backgroundBuyNewShop.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "Do you want to open new shop for " + newShop.transform.GetChild(1).GetComponentInChildren<Text>().text + "$ ?";
        }
        else if (Application.systemLanguage.ToString() == "Russian")
        {
            backgroundBuyNewShop.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "Хотите открыть новый магазин за " + newShop.transform.GetChild(1).GetComponentInChildren<Text>().text + "$ ?";
        }

        SetiTween(backgroundBuyNewShop.gameObject);

    }

    public void IsCloseNewShop()
    {
        CloseiTween(backgroundBuyNewShop.gameObject);
    }

    IEnumerator SetNoActive(GameObject iTweenObject)
    {
        // Stops every SetAlphaMore run on this behaviour first, so the fade-in and fade-out do not
        // both change the alpha.
        StopCoroutine("SetAlphaMore");

        int numberSubObj;
        if (iTweenObject.transform.GetChild(0).gameObject.activeSelf)
            numberSubObj = 0;
        else
            numberSubObj = 1;

        // Resets the moved child's scale to 1 before the backdrop fades.
        iTweenObject.transform.GetChild(numberSubObj).localScale = new Vector3(1f, 1f, 1f);

        // Lowers alpha by 1.5 times the frame time each frame, about 0.47 s from 0.7; the loop
        // ends at or below 0.
        while (iTweenObject.GetComponent<Image>().color.a > 0) 
        {
            iTweenObject.GetComponent<Image>().color = new Color(iTweenObject.GetComponent<Image>().color.r, iTweenObject.GetComponent<Image>().color.g, iTweenObject.GetComponent<Image>().color.b, iTweenObject.GetComponent<Image>().color.a - Time.deltaTime * 1.5f);
            yield return null;
        }

        // BackgroundItemsShop stays active and only stops catching clicks; every other panel is
        // deactivated.
        if (iTweenObject.name == "BackgroundItemsShop")
        {
            iTweenObject.transform.GetComponent<Image>().raycastTarget = false;
        }
        else
        {
            iTweenObject.SetActive(false);
        }
    }

    IEnumerator SetNoActive2(GameObject iTweenObject)
    {
        StopCoroutine("SetAlphaMore2");

        int numberSubObj;
        if (iTweenObject.transform.GetChild(0).gameObject.activeSelf)
            numberSubObj = 0;
        else
            numberSubObj = 1;

        iTweenObject.transform.GetChild(numberSubObj).localScale = new Vector3(1f, 1f, 1f);

        while (iTweenObject.GetComponent<Image>().color.a > 0)
        {
            iTweenObject.GetComponent<Image>().color = new Color(iTweenObject.GetComponent<Image>().color.r, iTweenObject.GetComponent<Image>().color.g, iTweenObject.GetComponent<Image>().color.b, iTweenObject.GetComponent<Image>().color.a - Time.deltaTime * 1.5f);
            yield return null;
        }

        // Unlike SetNoActive, deactivates the panel with no name check.
        iTweenObject.SetActive(false);
    }


    /// <summary>
    /// Charges the price shown on the newShop picked by IsOpenNewShop. Example: Money 2500 and
    /// price 1000 leave 1500 and show "-1000" in red. int.Parse throws FormatException if the price
    /// text or the object's name is not a plain integer.
    /// </summary>
    public void BuyNewShop()
    {
        if(PlayerPrefs.GetInt("Money") >= int.Parse(newShop.transform.GetChild(1).GetComponentInChildren<Text>().text))
        {
            // shopLight makes SetShopsOnMap start the shop buttons' changeSprite scripts.
            PlayerPrefs.SetString("shopLight", "yes");
            PlayerPrefs.Save();


            CloseiTween(backgroundBuyNewShop.gameObject);
            // The shop object's name is its number.
            numberShop = int.Parse(newShop.name);
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - int.Parse(newShop.transform.GetChild(1).GetComponentInChildren<Text>().text));
            money.GetComponentInChildren<Text>().text = PlayerPrefs.GetInt("Money").ToString();
            minusMoney.GetComponentInChildren<Text>().color = Color.red;
            minusMoney.GetComponentInChildren<Text>().text = "-" + newShop.transform.GetChild(1).GetComponentInChildren<Text>().text;

            InstMusic(buyingShop);

            // Shops 1 to 4 set their Shop flag and CountShops to one more than their number; any
            // other number takes the money and unlocks nothing.
            if(numberShop == 1)
            {
                PlayerPrefs.SetInt("Shop1", 1);
                PlayerPrefs.SetInt("CountShops", 2);
            }
            else if (numberShop == 2)
            {
                PlayerPrefs.SetInt("Shop2", 1);
                PlayerPrefs.SetInt("CountShops", 3);
            }
            else if (numberShop == 3)
            {
                PlayerPrefs.SetInt("Shop3", 1);
                PlayerPrefs.SetInt("CountShops", 4);
            }
            else if (numberShop == 4)
            {
                PlayerPrefs.SetInt("Shop4", 1);
                PlayerPrefs.SetInt("CountShops", 5);
            }
            PlayerPrefs.Save();
            // Re-reads the flags so the bought shop replaces its lock, then numberShop goes back
            // to 9.
            StartCoroutine("SetShopsOnMap");
            numberShop = 9;
        }
        else
        {
            // Not enough money: shows the no-money panel and plays its sound, and no pref changes.
            SetiTween(backgroundNoMoney.gameObject);
            InstMusic(noMoney);
        }

    }

    public void SetDifficultyMore()
    {
        // The last entry has no harder one after it, so it is not looked at and a press there
        // changes nothing.
        for(int i=0; i < diff.Count - 1; i++)
        {
            if(diff[i].activeSelf)
            {
                if(i==0)
                {
                    PlayerPrefs.SetString("Difficulty_str", "norm");
                }
                if(i == 1)
                {
                    PlayerPrefs.SetString("Difficulty_str", "hard");
                }


                diff[i].SetActive(false);
                diff[i+1].SetActive(true);
                // The multiplier is 1 + 0.2·i: i = 0 (easy to norm) gives 1, and i = 1 (norm to
                // hard) gives 1.2.
                PlayerPrefs.SetFloat("Difficulty", 1 + 0.2f * (i));
                break;
            }
        }
        PlayerPrefs.Save();
    }

    public void SetDifficultyLess()
    {
        // The first entry has no easier one before it, so the loop starts after it.
        for (int i = 1; i < diff.Count; i++)
        {
            if (diff[i].activeSelf)
            {
                if (i == 1)
                {
                    PlayerPrefs.SetString("Difficulty_str", "easy");
                }
                if (i == 2)
                {
                    PlayerPrefs.SetString("Difficulty_str", "norm");
                }

                diff[i].SetActive(false);
                diff[i - 1].SetActive(true);
                // The multiplier is 1 + 0.2·(i − 2): i = 2 (hard to norm) gives 1, and i = 1 (norm
                // to easy) gives 0.8.
                PlayerPrefs.SetFloat("Difficulty", 1 + 0.2f * (i - 2));
                break;
            }
        }
        PlayerPrefs.Save();
    }

    public void CloseDifficulty()
    {
        CloseiTween(backgroundDifficulty.gameObject);
    }

    public void OpenDifficulty()
    {
        SetiTween(backgroundDifficulty.gameObject);
        // Opening the panel sets the multiplier to 1 without changing Difficulty_str or which diff
        // entry is active.
        PlayerPrefs.SetFloat("Difficulty", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Same unlock as BuyNewShop but for a passed-in shop, with no balance check. It subtracts the
    /// cost under child 0, saves, then adds the amount under child 1. Example: Money 2000, cost 500
    /// and gain 800 give 1500, then 2300, and the label ends as a green "+800" because it is
    /// overwritten in the same call.
    /// </summary>
    public void BuyNewShop(GameObject newShoping)
    {
            PlayerPrefs.SetString("shopLight", "yes");
            PlayerPrefs.Save();

            CloseiTween(backgroundBuyNewShop.gameObject);
            numberShop = int.Parse(newShoping.name);
        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - int.Parse(newShoping.transform.GetChild(0).GetChild(0).GetComponentInChildren<Text>().text));
            money.GetComponentInChildren<Text>().text = PlayerPrefs.GetInt("Money").ToString();
            minusMoney.GetComponentInChildren<Text>().color = Color.red;
        minusMoney.GetComponentInChildren<Text>().text = "-" + newShoping.transform.GetChild(0).GetChild(0).GetComponentInChildren<Text>().text;

        PlayerPrefs.Save();


        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + int.Parse(newShoping.transform.GetChild(1).GetChild(0).GetComponentInChildren<Text>().text));
        money.GetComponentInChildren<Text>().text = PlayerPrefs.GetInt("Money").ToString();
        minusMoney.GetComponentInChildren<Text>().color = Color.green;
        minusMoney.GetComponentInChildren<Text>().text = "+" + newShoping.transform.GetChild(1).GetChild(0).GetComponentInChildren<Text>().text;

        InstMusic(buyingShop);

            // Same shop-number rule as BuyNewShop: 1 to 4 unlock, other numbers only move money.
            if (numberShop == 1)
            {
                PlayerPrefs.SetInt("Shop1", 1);
                PlayerPrefs.SetInt("CountShops", 2);
            }
            else if (numberShop == 2)
            {
                PlayerPrefs.SetInt("Shop2", 1);
                PlayerPrefs.SetInt("CountShops", 3);
            }
            else if (numberShop == 3)
            {
                PlayerPrefs.SetInt("Shop3", 1);
                PlayerPrefs.SetInt("CountShops", 4);
            }
            else if (numberShop == 4)
            {
                PlayerPrefs.SetInt("Shop4", 1);
                PlayerPrefs.SetInt("CountShops", 5);
            }
            PlayerPrefs.Save();
            StartCoroutine("SetShopsOnMap");
            numberShop = 9;

    }

    public void selectNextWeapon()
    {
        // Moves the first active entry to the next, wrapping from the last to the first; with 3
        // entries, index 2 goes to 0. If none is active nothing changes.
        for (int i = 0; i < changeWeapons.Count; i++)
        {
            if (changeWeapons[i].activeSelf)
            {
                if (i == changeWeapons.Count -1)
                {
                    changeWeapons[i].SetActive(false);
                    changeWeapons[0].SetActive(true);
                }
                else 
                {
                    changeWeapons[i].SetActive(false);
                    changeWeapons[i + 1].SetActive(true);
                }
                break;
            }
        }
    }

    public void selectPrevWeapon() 
    {
        // Moves the first active entry back one, wrapping from index 0 to the last entry; if none
        // is active nothing changes.
        for (int i = 0; i < changeWeapons.Count; i++)
        {
            if (changeWeapons[i].activeSelf)
            {
                if(i == 0)
                {
                    changeWeapons[i].SetActive(false);
                    changeWeapons[changeWeapons.Count - 1].SetActive(true);
                }
                else
                {
                    changeWeapons[i].SetActive(false);
                    changeWeapons[i - 1].SetActive(true);
                }
                break;
            }
        }
    }

    public void InstMusic(AudioClip music)
    {
        // As the hero's InstMusic: each sound gets its own object and AudioSource, so overlapping
        // clips do not cut each other off, and the object goes after 5 seconds.
        GameObject newAudio = new GameObject("Audio", typeof(AudioSource));
        newAudio.transform.position = transform.position;
        newAudio.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Volume");
        newAudio.GetComponent<AudioSource>().clip = music;
        newAudio.GetComponent<AudioSource>().Play();
        Destroy(newAudio, 5f);
    }

    // The map shows no ads, so the listener methods do nothing.
    public void onRewardedVideoLoaded()
    {
    }

    public void onRewardedVideoFailedToLoad()
    {
    }

    public void onRewardedVideoShown()
    {
    }

    public void onRewardedVideoFinished(int amount, string name)
    {
    }

    public void onRewardedVideoClosed()
    {
    }
}
