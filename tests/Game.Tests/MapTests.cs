/*
 * Drives the main-map menu component ForMainMenu in scene 2 using hand-built UI objects, then
 * checks what it saves to PlayerPrefs and what it shows. Build loads the scene with a setup
 * callback that creates every object the component's public fields point at. It then steps the
 * host once, so each test calls Build before touching the menu. Tests that need saved state write
 * PlayerPrefs before Build. The static helpers turn active flags, label texts and the clip last
 * set on the Audio object into values one assert can compare.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
    /// <summary>
    /// Assigned inside Build's scene callback and null until Build runs.
    /// </summary>
    ForMainMenu menu;
    /// <summary>
    /// The shop button named "2" and priced 5000. Tests select it, so IsOpenNewShop quotes its
    /// price and BuyNewShop writes the Shop2 key.
    /// </summary>
    GameObject shopButton;

    /// <summary>Scene 2, the map: ForMainMenu with its inspector fields set, and the shop button "2" priced 5000.</summary>
    void Build()
    {
        // The callback creates the objects while scene 2 loads, so the component's fields are
        // already set when it first runs.
        Load(2, () =>
        {
            // Placed 10 units back on z and tagged MainCamera, so Camera.main lookups resolve to
            // it.
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
            menu = new GameObject("ForMainMenu", typeof(AudioSource)).AddComponent<ForMainMenu>();
            menu.canvas = new GameObject("Canvas");
            // The map is canvas child 0 and starts hidden. The GetMainMap test expects child 0 to
            // be active afterwards.
            Child(menu.canvas, "Map").SetActive(false);
            // Five shop/lock pairs, indexed like the ShopN keys. BackToMainMenu shows each shop
            // and hides its lock according to that key.
            for (int i = 0; i < 5; i++)
            {
                menu.shops.Add(new GameObject("Shop" + i));
                menu.locks.Add(new GameObject("Lock" + i));
            }
            menu.shop = Blinker("ShopButton");
            menu.shopInBoobay = Blinker("ShopInBoobay");
            menu.money = new GameObject("Money", typeof(Text));
            menu.minusMoney = new GameObject("MinusMoney", typeof(Text));
            menu.buyingShop = new AudioClip { name = "buying" };
            menu.noMoney = new AudioClip { name = "noMoney" };

            // Options reach the blood icon through bloodColor child 0 ("Blood") and then its child
            // 0 ("Icon"). The J5 test reads that Image's sprite name.
            menu.bloodColor = new GameObject("BloodColor");
            GameObject blood = Child(menu.bloodColor, "Blood");
            Child(blood, "Icon", typeof(Image));
            Child(blood, "Label", typeof(Text));
            menu.autoAim = new GameObject("AutoAim", typeof(Toggle));
            menu.realAutoAim = new GameObject("RealAutoAim", typeof(Toggle));
            menu.sound = new GameObject("Sound", typeof(Slider));
            menu.difficulty = new GameObject("Difficulty");
            // Difficulty children and diff markers are created in easy, norm, hard order.
            // SelectDifficulty lights the difficulty children by position, and the More/Less
            // steppers toggle the diff list.
            foreach (string level in new[] { "easy", "norm", "hard" })
            {
                Child(menu.difficulty, level);
                menu.diff.Add(new GameObject("Diff_" + level));
            }
            // Only the easy marker starts active, which is the state both difficulty tests begin
            // from.
            menu.diff[1].SetActive(false);
            menu.diff[2].SetActive(false);

            // Each dialog is a hidden, fully transparent backdrop whose question text sits at
            // child path 0/0/0.
            menu.backgroundOptions = Panel("BackgroundOptions");
            menu.backgroundStartShop = Panel("BackgroundStartShop");
            menu.backgroundBuyNewShop = Panel("BackgroundBuyNewShop");
            menu.backgroundNoMoney = Panel("BackgroundNoMoney");
            menu.backgroundDifficulty = Panel("BackgroundDifficulty");

            // The price is read from Price/Label, here "5000". The object name "2" is what ties a
            // purchase to index 2.
            shopButton = new GameObject("2", typeof(Image));
            Child(shopButton, "Icon");
            Child(Child(shopButton, "Price"), "Label", typeof(Text)).GetComponent<Text>().text = "5000";

            // Three weapon cards with only card 0 shown, the start state for the carousel test.
            for (int i = 0; i < 3; i++)
            {
                menu.changeWeapons.Add(new GameObject("Card" + i));
                menu.changeWeapons[i].SetActive(i == 0);
            }
            // Two heroes per list. Each weapons holder gets twelve Weapon children, of which J8
            // expects index 9 alone to be shown. Each heroes_2 entry gets Body and Cap children,
            // whose visibility the Person key decides.
            for (int i = 0; i < 2; i++)
            {
                var weapons = new GameObject("WeaponsHero" + i);
                for (int w = 0; w < 12; w++) Child(weapons, "Weapon" + w);
                menu.weaponsHero_1.Add(weapons);
                menu.heroes_1.Add(new GameObject("Hero1_" + i, typeof(Animator)));
                menu.heroes_2.Add(new GameObject("Hero2_" + i, typeof(Animator)));
                Child(menu.heroes_2[i], "Body");
                Child(menu.heroes_2[i], "Cap");
            }
        });
        // One step after the load lets the component finish starting before any assertion runs.
        Host.Step();
    }

    /// <summary>
    /// A button whose changeSprite starts from a sprite named "start". Tests check whether this
    /// blinker is enabled and which sprite its Image shows.
    /// </summary>
    static GameObject Blinker(string name)
    {
        var button = new GameObject(name, typeof(Image));
        button.AddComponent<changeSprite>().sprStart = Sprite("start");
        return button;
    }

    /// <summary>A hidden backdrop (transparent Image) with its window: window/frame/question text.</summary>
    static GameObject Panel(string name)
    {
        var backdrop = new GameObject(name, typeof(Image));
        backdrop.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        // Builds the Window/Frame/Question chain, so the question Text is reached with GetChild(0)
        // three times, as the J3 test does.
        Child(Child(Child(backdrop, "Window", typeof(Image)), "Frame"), "Question", typeof(Text));
        // Stays hidden until a menu method opens it.
        backdrop.SetActive(false);
        return backdrop;
    }

    /// <summary>
    /// Captures activeSelf in list order, so one assert checks a whole row of toggles.
    /// </summary>
    static bool[] Active(IEnumerable<GameObject> objects) => objects.Select(o => o.activeSelf).ToArray();
    /// <summary>
    /// Enumerating a Transform yields only its direct children, in sibling order.
    /// </summary>
    static bool[] Children(GameObject parent) => Active(parent.transform.Cast<Transform>().Select(t => t.gameObject));
    static string Label(GameObject label) => label.GetComponent<Text>().text;
    /// <summary>
    /// Reads the clip on the AudioSource of the object named Audio. GameObject.Find returns null
    /// when no active object has that name, and the GetComponent call then throws.
    /// </summary>
    static AudioClip Played() => GameObject.Find("Audio").GetComponent<AudioSource>().clip;

    [Fact]
    public void J2_FreshInstallWritesDefaultsAndShowsTheMoney()
    {
        // A fresh install: Build alone should write these defaults and put 2000 in the money
        // label.
        Build();
        Assert.Equal(2000, PlayerPrefs.GetInt("Money"));
        Assert.Equal(2, PlayerPrefs.GetInt("Health_little"));
        Assert.Equal(2, PlayerPrefs.GetInt("Mine"));
        Assert.Equal("red", PlayerPrefs.GetString("Blood"));
        Assert.Equal("2000", Label(menu.money));
    }

    [Fact]
    public void J2_AfterGetMainMapTheMapRestoresShopsLocksAndBlinkers()
    {
        Build();
        // GetMainMap shows canvas child 0 and saves FirstGame as no.
        menu.GetMainMap();
        Assert.True(menu.canvas.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("no", PlayerPrefs.GetString("FirstGame"));

        // With only Shop1 owned, index 1 shows its shop and hides its lock, and every other index
        // does the reverse.
        PlayerPrefs.SetInt("Shop1", 1);
        PlayerPrefs.SetString("shopLight", "old");
        menu.BackToMainMenu();
        Assert.Equal(new[] { false, true, false, false, false }, Active(menu.shops));
        Assert.Equal(new[] { true, false, true, true, true }, Active(menu.locks));
        // A shopLight value other than yes is cleared to empty and leaves the shop blinker off,
        // while ShopInBoobay shows its start sprite.
        Assert.Equal("", PlayerPrefs.GetString("shopLight"));
        Assert.False(menu.shop.GetComponent<changeSprite>().enabled);
        Assert.Equal("start", menu.shopInBoobay.GetComponent<Image>().sprite.name);

        // With shopLight set to yes, both blinkers run.
        PlayerPrefs.SetString("shopLight", "yes");
        menu.BackToMainMenu();
        Assert.True(menu.shop.GetComponent<changeSprite>().enabled);
        Assert.True(menu.shopInBoobay.GetComponent<changeSprite>().enabled);
    }

    [Fact]
    public void J3_OpenNewShopAsksForTheSelectedShopsPrice()
    {
        Build();
        Select(shopButton);
        menu.IsOpenNewShop();
        GameObject question = menu.backgroundBuyNewShop.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
        Assert.Equal("Do you want to open new shop for 5000$ ?", Label(question));
        Assert.True(menu.backgroundBuyNewShop.activeSelf);

        // Switching the system language rewrites the same question in Russian, keeping the 5000
        // price.
        Application.systemLanguage = SystemLanguage.Russian;
        menu.IsOpenNewShop();
        Assert.Equal("Хотите открыть новый магазин за 5000$ ?", Label(question));
    }

    [Fact]
    public void J3_BuyNewShopChargesThePriceAndUnlocksTheShop()
    {
        // With FirstGame no, the saved 6000 is kept instead of the fresh-install 2000. Buying then
        // leaves 6000 − 5000 = 1000 and sets Shop2, and CountShops reaches 3.
        PlayerPrefs.SetString("FirstGame", "no");
        PlayerPrefs.SetInt("Money", 6000);
        Build();
        Select(shopButton);
        menu.IsOpenNewShop();
        menu.BuyNewShop();

        Assert.Equal(1000, PlayerPrefs.GetInt("Money"));
        Assert.Equal(1, PlayerPrefs.GetInt("Shop2"));
        Assert.Equal(3, PlayerPrefs.GetInt("CountShops"));
        Assert.Equal("yes", PlayerPrefs.GetString("shopLight"));
        Assert.Equal("1000", Label(menu.money));
        // The change label shows the charge as −5000 in red, and the buying clip is the one
        // played.
        Assert.Equal("-5000", Label(menu.minusMoney));
        Assert.Equal(Color.red, menu.minusMoney.GetComponent<Text>().color);
        Assert.True(menu.shops[2].activeSelf);
        Assert.False(menu.locks[2].activeSelf);
        Assert.Same(menu.buyingShop, Played());
    }

    [Fact]
    public void J3_TooLittleMoneyShowsNoMoneyAndChangesNothing()
    {
        // A fresh install holds 2000, below the 5000 price. The no-money dialog and clip appear,
        // and no purchase key is written at all, so HasKey stays false for each one.
        Build();
        Select(shopButton);
        menu.IsOpenNewShop();
        menu.BuyNewShop();

        Assert.True(menu.backgroundNoMoney.activeSelf);
        Assert.Same(menu.noMoney, Played());
        Assert.Equal(2000, PlayerPrefs.GetInt("Money"));
        Assert.Equal("2000", Label(menu.money));
        Assert.Equal("", Label(menu.minusMoney));
        Assert.False(PlayerPrefs.HasKey("Shop2"));
        Assert.False(PlayerPrefs.HasKey("CountShops"));
        Assert.False(PlayerPrefs.HasKey("shopLight"));
    }

    [Fact]
    public void J4_OfferChargesTheCostThenCreditsAndUnlocks()
    {
        // With money at 1000, passing an object named "3" to BuyNewShop charges its Cost and adds
        // its Credit: 1000 − 500 + 700 = 1200. Shop3 is set, CountShops reaches 4, and the change
        // label shows +700 in green.
        PlayerPrefs.SetString("FirstGame", "no");
        PlayerPrefs.SetInt("Money", 1000);
        Build();
        var offer = new GameObject("3");
        Child(Child(offer, "Cost"), "Label", typeof(Text)).GetComponent<Text>().text = "500";
        Child(Child(offer, "Credit"), "Label", typeof(Text)).GetComponent<Text>().text = "700";
        menu.BuyNewShop(offer);

        Assert.Equal(1200, PlayerPrefs.GetInt("Money"));
        Assert.Equal(1, PlayerPrefs.GetInt("Shop3"));
        Assert.Equal(4, PlayerPrefs.GetInt("CountShops"));
        Assert.Equal("1200", Label(menu.money));
        Assert.Equal("+700", Label(menu.minusMoney));
        Assert.Equal(Color.green, menu.minusMoney.GetComponent<Text>().color);
        Assert.True(menu.shops[3].activeSelf);
    }

    [Fact]
    public void J5_OptionsShowTheSavedSettingsAndSetOptionsSavesTheSwitches()
    {
        // Saved before Build: Physic no, AutoAim yes, green blood and volume 0.3. Options shows
        // Physic through the autoAim toggle and AutoAim through the realAutoAim toggle.
        PlayerPrefs.SetString("FirstGame", "no");
        PlayerPrefs.SetFloat("Sound", 0.3f);
        PlayerPrefs.SetString("Physic", "no");
        PlayerPrefs.SetString("AutoAim", "yes");
        PlayerPrefs.SetString("Blood", "green");
        Build();
        menu.Options();
        Image icon = menu.bloodColor.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        Assert.True(menu.backgroundOptions.activeSelf);
        Assert.Equal(0.3f, menu.sound.GetComponent<Slider>().value);
        Assert.False(menu.autoAim.GetComponent<Toggle>().isOn);
        Assert.True(menu.realAutoAim.GetComponent<Toggle>().isOn);
        Assert.Equal("ico_blood_green", icon.sprite.name);

        // After the three setters, a slider move and SetOptions, the saved switches are flipped:
        // Physic becomes yes, AutoAim no, and blood red with a matching icon, and Sound stores the
        // slider's 0.5.
        menu.SetAutoAim();
        menu.SetRealAutoAim();
        menu.SetBloodColor();
        menu.sound.GetComponent<Slider>().value = 0.5f;
        menu.SetOptions();
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Sound"));
        Assert.Equal("yes", PlayerPrefs.GetString("Physic"));
        Assert.Equal("no", PlayerPrefs.GetString("AutoAim"));
        Assert.Equal("red", PlayerPrefs.GetString("Blood"));
        Assert.Equal("ico_blood_red", icon.sprite.name);
    }

    [Fact]
    public void J5_BackWithoutSaveOnlyResetsTheMenuVolume()
    {
        // From a fresh install, leaving Options without saving puts the menu volume back to 1.
        // Sound stays 1 and Physic stays yes despite the slider move and SetAutoAim. The panel is
        // gone one second later.
        Build();
        menu.Options();
        menu.sound.GetComponent<Slider>().value = 0.2f;
        menu.GetComponent<AudioSource>().volume = 0.2f;
        menu.SetAutoAim();
        menu.BackToMainMenuWithoutSave();

        Assert.Equal(1f, menu.GetComponent<AudioSource>().volume);
        Assert.Equal(1f, PlayerPrefs.GetFloat("Sound"));
        Assert.Equal("yes", PlayerPrefs.GetString("Physic"));
        Host.Run(1f);
        Assert.False(menu.backgroundOptions.activeSelf);
    }

    [Fact]
    public void J6_SelectDifficultyCyclesEasyNormHard()
    {
        // SelectDifficulty cycles easy → norm → hard → easy, saving 1.0, 1.2 and 0.6 and lighting
        // the matching child of difficulty.
        PlayerPrefs.SetString("Difficulty_str", "easy");
        Build();
        menu.SelectDifficulty();
        Assert.Equal("norm", PlayerPrefs.GetString("Difficulty_str"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("Difficulty"));
        Assert.Equal(new[] { false, true, false }, Children(menu.difficulty));
        menu.SelectDifficulty();
        Assert.Equal("hard", PlayerPrefs.GetString("Difficulty_str"));
        Assert.Equal(1.2f, PlayerPrefs.GetFloat("Difficulty"));
        Assert.Equal(new[] { false, false, true }, Children(menu.difficulty));
        menu.SelectDifficulty();
        Assert.Equal("easy", PlayerPrefs.GetString("Difficulty_str"));
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("Difficulty"));
        Assert.Equal(new[] { true, false, false }, Children(menu.difficulty));
    }

    [Fact]
    public void J6_MoreAndLessStepTheDifficulty()
    {
        // From the fresh default, two More presses reach hard.
        Build();
        menu.SetDifficultyMore();
        menu.SetDifficultyMore();
        // At hard, and below at easy, a further press keeps the level shown.
        menu.SetDifficultyMore();
        Assert.Equal("hard", PlayerPrefs.GetString("Difficulty_str"));
        // The 5 is a decimal-place precision, needed because the float 1.2f is not exactly the
        // double 1.2.
        Assert.Equal(1.2, PlayerPrefs.GetFloat("Difficulty"), 5);
        Assert.Equal(new[] { false, false, true }, Active(menu.diff));
        // Less then gives norm at 1.0 and easy at 0.8, unlike the 0.6 that SelectDifficulty saves
        // for easy.
        menu.SetDifficultyLess();
        Assert.Equal("norm", PlayerPrefs.GetString("Difficulty_str"));
        Assert.Equal(1.0, PlayerPrefs.GetFloat("Difficulty"), 5);
        menu.SetDifficultyLess();
        Assert.Equal("easy", PlayerPrefs.GetString("Difficulty_str"));
        Assert.Equal(0.8, PlayerPrefs.GetFloat("Difficulty"), 5);
        menu.SetDifficultyLess();
        Assert.Equal("easy", PlayerPrefs.GetString("Difficulty_str"));
        Assert.Equal(new[] { true, false, false }, Active(menu.diff));
    }

    [Fact]
    public void J6_DifficultyPanelSlidesInAndOutWhileItsBackdropFades()
    {
        Build();
        // Child 0 of the backdrop is the Window that slides.
        GameObject backdrop = menu.backgroundDifficulty;
        Transform window = backdrop.transform.GetChild(0);
        // OpenDifficulty resets a saved 1.2 back to 1.
        PlayerPrefs.SetFloat("Difficulty", 1.2f);
        menu.OpenDifficulty();
        Assert.Equal(1f, PlayerPrefs.GetFloat("Difficulty"));
        Assert.True(backdrop.activeSelf);
        // One screen length off the camera (1080 up/down or 1920 left/right), then sliding to it in 0.5 s.
        float start = window.position.magnitude;
        Assert.Contains(start, new[] { 1080f, 1920f });
        // 0.25 s into the slide the window is between 20% and 80% of its start distance. By 0.6 s
        // it has arrived and the backdrop alpha is between 0.7 and 0.8.
        Host.Run(0.25f);
        Assert.InRange(window.position.magnitude, 0.2f * start, 0.8f * start);
        Host.Run(0.35f);
        Assert.True(window.position.magnitude < 0.01f);
        Assert.InRange(backdrop.GetComponent<Image>().color.a, 0.7f, 0.8f);

        // Closing runs the other way: at 0.25 s the alpha is mid-fade. By 0.6 s the backdrop is
        // hidden and the window is more than 900 units away.
        menu.CloseDifficulty();
        Host.Run(0.25f);
        Assert.InRange(backdrop.GetComponent<Image>().color.a, 0.1f, 0.5f);
        Host.Run(0.35f);
        Assert.False(backdrop.activeSelf);
        Assert.True(window.position.magnitude > 900f);
    }

    [Fact]
    public void J8_MenuHeroesHoldTheChosenWeapon()
    {
        // With this saved weapon and Person 1, every weapons holder shows only child 9 and every
        // hero's Animator gets Weapon_number 9. The second heroes_2 entry hides its Cap.
        PlayerPrefs.SetString("firstWeapon", "weapons_Ico_4_1_machingun");
        PlayerPrefs.SetInt("Person", 1);
        Build();
        bool[] onlyMachineGun = Enumerable.Range(0, 12).Select(i => i == 9).ToArray();
        Assert.All(menu.weaponsHero_1, weapons => Assert.Equal(onlyMachineGun, Children(weapons)));
        Assert.All(menu.heroes_1.Concat(menu.heroes_2), hero => Assert.Equal(9, hero.GetComponent<Animator>().GetInteger("Weapon_number")));
        Assert.Equal(new[] { true, true }, Children(menu.heroes_2[0]));
        Assert.Equal(new[] { true, false }, Children(menu.heroes_2[1]));
    }

    [Fact]
    public void J8_WeaponCarouselWrapsAround()
    {
        Build();
        // The carousel wraps both ways: Prev from card 0 goes to card 2, Next from card 2 goes
        // back to 0, and Next again goes to 1.
        menu.selectPrevWeapon();
        Assert.Equal(new[] { false, false, true }, Active(menu.changeWeapons));
        menu.selectNextWeapon();
        Assert.Equal(new[] { true, false, false }, Active(menu.changeWeapons));
        menu.selectNextWeapon();
        Assert.Equal(new[] { false, true, false }, Active(menu.changeWeapons));
    }
}
