// The start: plays the host's part in Unity's place. It registers the scenes built in code, loads
// the splash scene, runs the frame loop and prints what the player would see.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Console.WriteLine($"FirstGame read back from {Application.persistentDataPath}: \"{PlayerPrefs.GetString("FirstGame")}\"");

// Splash (NullScene with its panel, transparent), the first-game scene and the main map.
Host.RegisterScene(0, () =>
{
    var panel = new GameObject("Panel", typeof(Image));
    panel.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
    new GameObject("NullScene").AddComponent<NullScene>().panel = panel;
});
Host.RegisterScene(1, () => { });
ForMainMenu map = null;
Host.RegisterScene(2, () => map = BuildMap());

Host.LoadScene(0);
for (int second = 1; second <= 8; second++)
{
    Host.Run(1f);
    Console.WriteLine($"t = {second} s: scene {SceneManager.GetActiveScene().buildIndex}");
}

if (map)
{
    Console.WriteLine($"Map: money label \"{map.money.GetComponent<Text>().text}\"");
    var shown = map.shops.Where(s => s.activeSelf).Select(s => s.name).ToList();
    Console.WriteLine($"Shops shown: {(shown.Count == 0 ? "none, all locked" : string.Join(", ", shown))}");
}

// The first-game level is not built here yet; its exit is what writes FirstGame = "no".
if (SceneManager.GetActiveScene().buildIndex == 1) PlayerPrefs.SetString("FirstGame", "no");
// Unity saves PlayerPrefs when the application quits.
PlayerPrefs.Save();
foreach (string error in Host.Errors) Console.WriteLine(error);

// The main map: ForMainMenu with the objects its start and its buttons' handlers touch.
static ForMainMenu BuildMap()
{
    new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
    var map = new GameObject("ForMainMenu", typeof(AudioSource)).AddComponent<ForMainMenu>();
    new GameObject("EventSystem", typeof(EventSystem));
    map.canvas = new GameObject("Canvas");
    GameObject mapPanel = Child(map.canvas, "Map");
    mapPanel.SetActive(false);
    // A shop to buy, as IsOpenNewShop reads the selected button: named by its number, price under child 1.
    GameObject shopToBuy = Child(mapPanel, "1", typeof(Image), typeof(Button));
    Child(shopToBuy, "Icon");
    Child(Child(shopToBuy, "Price"), "Label", typeof(Text)).GetComponent<Text>().text = "5000";
    for (int i = 0; i < 5; i++)
    {
        map.shops.Add(new GameObject("Shop" + i));
        map.locks.Add(new GameObject("Lock" + i));
        map.changeWeapons.Add(new GameObject("Card" + i));
        map.changeWeapons[i].SetActive(i == 0);
    }
    map.shop = new GameObject("ShopButton", typeof(Image), typeof(changeSprite));
    map.shopInBoobay = new GameObject("ShopInBoobay", typeof(Image), typeof(changeSprite));
    map.money = new GameObject("Money", typeof(Text));
    map.minusMoney = new GameObject("MinusMoney", typeof(Text));
    map.bloodColor = new GameObject("BloodColor");
    GameObject blood = Child(map.bloodColor, "Blood");
    Child(blood, "Icon", typeof(Image));
    Child(blood, "Label", typeof(Text));
    map.autoAim = new GameObject("AutoAim", typeof(Toggle));
    map.realAutoAim = new GameObject("RealAutoAim", typeof(Toggle));
    map.sound = new GameObject("Sound", typeof(Slider));
    map.difficulty = new GameObject("Difficulty");
    foreach (string level in new[] { "easy", "norm", "hard" })
    {
        Child(map.difficulty, level);
        map.diff.Add(new GameObject("Diff_" + level));
        map.diff[map.diff.Count - 1].SetActive(level == "easy");
    }
    map.backgroundOptions = Panel("BackgroundOptions");
    map.backgroundStartShop = Panel("BackgroundStartShop");
    map.backgroundBuyNewShop = Panel("BackgroundBuyNewShop");
    map.backgroundNoMoney = Panel("BackgroundNoMoney");
    map.backgroundDifficulty = Panel("BackgroundDifficulty");
    var weapons = new GameObject("WeaponsHero");
    for (int i = 0; i < 12; i++) Child(weapons, "Weapon" + i);
    map.weaponsHero_1.Add(weapons);
    map.heroes_1.Add(new GameObject("Hero1", typeof(Animator)));
    map.heroes_2.Add(new GameObject("Hero2", typeof(Animator)));
    Child(map.heroes_2[0], "Cap");
    return map;
}

static GameObject Panel(string name)
{
    var backdrop = new GameObject(name, typeof(Image));
    Child(Child(Child(backdrop, "Window", typeof(Image)), "Frame"), "Text", typeof(Text));
    backdrop.SetActive(false);
    return backdrop;
}

static GameObject Child(GameObject parent, string name, params Type[] components)
{
    var child = new GameObject(name, components);
    child.transform.SetParent(parent.transform);
    return child;
}
