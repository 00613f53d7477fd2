/*
 * Drives the shopping loop end to end on a level assembled in code and checks the results in the
 * scene objects and in PlayerPrefs. Each test starts with Load or LoadShop, which seed PlayerPrefs
 * and fill the LevelScene builder before the first frames run. After that, MoveTo teleports the
 * player and steps one frame so triggers fire, and the tests call the player's button handlers
 * directly. State passes between steps through the level, cart and till fields that Load sets, and
 * through PlayerPrefs, where money, the cart total and the purchase history are read back. Item,
 * Points and Placed build the stock, and On finds the shelf box standing on a given spawn point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The shopping loop on a level built in code: shelves, cart, items, the cart list, checkout, the
/// till, restock, the purchase history and the first-game arrow. The shelves hold TVs (sell 400,
/// always -30), a kettle (sell 125, always -50) and a fridge (sell 1000, always -70) where the
/// scene is the newest zone (scene - CountShops == 2).
/// </summary>
public class ShoppingTests : GameTest
{
    /// <summary>
    /// Set anew by every Load call; cart is a clone of the level's cart prefab and till is a
    /// trigger object carrying GetPoints.
    /// </summary>
    LevelScene level;
    GameObject cart, till;
    PlayerController Player => level.Player;
    LevelController Shop => level.Level;

    /// <summary>An appliance prefab: ForBox, a collider, tag "Box", child 0 with its glow, and a last child with the tutorial highlight.</summary>
    static GameObject Item(string sprite, int mass, float pers30, float pers50, float pers70)
    {
        // pers30, pers50 and pers70 are the tier thresholds that shelf stocking reads. The values
        // passed in Load pin each kind to one tier, so the random tiering becomes repeatable, as
        // J19 asserts.
        var item = Host.Prefab(new GameObject(sprite, typeof(ForBox), typeof(BoxCollider), typeof(NavMeshObstacle)));
        item.tag = "Box";
        var box = item.GetComponent<ForBox>();
        box.boxImage = Sprite(sprite);
        box.massBox = mass;
        box.pers30 = pers30;
        box.pers50 = pers50;
        box.pers70 = pers70;
        // Child order matters: the tests read GetChild(0) for the tier glow's particle colour and
        // material, and GetChild(1), the last child, for the first-game highlight.
        Child(item, "Glow", typeof(ParticleSystem), typeof(MeshRenderer));
        Child(item, "Highlight", typeof(ParticleSystem));
        return item;
    }

    /// <summary>
    /// Yields count points in a row along x (i = 0 at x -10, i = 1 at x -13) at one z, so each kind
    /// gets its own lane: TVs at -10, the kettle at -14, the fridge at -18.
    /// </summary>
    static IEnumerable<GameObject> Points(string name, int count, float z)
    {
        for (int i = 0; i < count; i++)
        {
            var point = new GameObject(name + i, typeof(ForSpawnItems));
            point.transform.position = new Vector3(-10 - 3 * i, 0, z);
            yield return point;
        }
    }

    /// <summary>Builds the level with shelves, a free cart and a till, then runs Awake, Start and the first frames.</summary>
    void Load(int scene, Action<LevelScene> configure = null)
    {
        // The builder lambda fills prefabs, prices and spawn lists before stocking reads them,
        // which is why the shelves are already filled when Load returns.
        level = LevelScene.Load(scene, s =>
        {
            var l = s.Level;
            l.TV = Item("tv_m", 2, 100, 0, 0);
            l.sellTV = 400;
            l.spawnTV.AddRange(Points("TVPoint", 2, -10));
            l.Teapot = Item("kettle_m", 1, -1, 101, 0);
            l.sellTeapot = 125;
            // One kettle is asked for and there is one kettle point, so the kettle shelf is full
            // after stocking.
            l.countTeapot = 1;
            l.spawnTeapot.AddRange(Points("KettlePoint", 1, -14));
            l.Refr = Item("fridge_m", 6, -1, 0, 0);
            l.sellRefr = 1000;
            l.spawnRefr.AddRange(Points("FridgePoint", 1, -18));
            // Inspector values: ItemTake picks one of three clips; the drop points for put-back items.
            s.Player.takingItem.AddRange(new[] { s.Player.takingItem[0], s.Player.takingItem[0] });
            foreach (Transform point in s["ForGetOutBoxes"].transform) s.Player.dropedBoxes.Add(point.gameObject);
            // Starts disabled so the first-game checkout in J41 can be seen switching it on.
            s["ItemsCount"].GetComponent<changeSprite>().enabled = false;
            // The cart stands at x 5 in the TV lane's z, away from the shelves at x -10 and below,
            // so standing on it does not also stand on an item.
            cart = UnityEngine.Object.Instantiate(l.cart, new Vector3(5, 0, -10), Quaternion.identity);
            till = new GameObject("Till", typeof(GetPoints), typeof(AudioSource), typeof(BoxCollider));
            till.transform.position = new Vector3(20, 0, -10);
            // The till reacts only through this 2-unit trigger cube at (20, 0, -10): MoveTo(till
            // position) enters it and MoveTo(Vector3.zero) leaves it.
            till.GetComponent<BoxCollider>().isTrigger = true;
            till.GetComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            // Each checkout clones this coin; J23 finds it as "Coin(Clone)" three units above the
            // till.
            till.GetComponent<GetPoints>().coin = Host.Prefab(new GameObject("Coin"));
            // The till shares the player's arrow so a first-game checkout can clear the arrow's
            // flags.
            till.GetComponent<GetPoints>().arrow = s.Player.arrow;
            // Runs last so a test can override anything set above, such as sellTV = 100 or a
            // rotated Teapot prefab.
            configure?.Invoke(s);
        });
        // Two frames let the level finish stocking and the HUD settle before the test acts.
        Host.Step(2);
    }

    /// <summary>Loads the newest zone (random tiers) with shelves stocked and the given money.</summary>
    void LoadShop(int money, int scene = 3, Action<LevelScene> configure = null)
    {
        // "no" skips the first-game path. CountShops = scene - 2 makes scene - CountShops equal 2,
        // the newest-zone case. For example, scene 3 stores 1, and scene 4 stores 2.
        PlayerPrefs.SetString("FirstGame", "no");
        PlayerPrefs.SetInt("CountShops", scene - 2);
        PlayerPrefs.SetInt("Money", money);
        Load(scene, configure);
    }

    /// <summary>A box placed in the scene by hand, with its price and tier set in the inspector.</summary>
    static GameObject Placed(GameObject prefab, float z, float sell, float saleOff)
    {
        // Placed at x -10 like the first spawn points but at z -22 or -26, beyond every shelf
        // lane. imageSaleOff is named "-70" or "-50" because the history later reads the sprite
        // name.
        var box = UnityEngine.Object.Instantiate(prefab, new Vector3(-10, 0, z), Quaternion.identity);
        box.GetComponent<ForBox>().sell = sell;
        box.GetComponent<ForBox>().saleOff = saleOff;
        box.GetComponent<ForBox>().imageSaleOff = Sprite("-" + saleOff);
        return box;
    }

    void MoveTo(Vector3 position)
    {
        // Teleport, then one frame so trigger enter and exit and the prompts update before the
        // next assertion.
        Player.transform.position = position;
        Host.Step();
    }

    void TakeCart()
    {
        // The extra step after CartTake lets the DropCart and ForRainbow HUD appear, since J20
        // shows they appear only on the next frame.
        MoveTo(cart.transform.position);
        Player.CartTake();
        Host.Step();
    }

    /// <summary>Walks onto the item and presses TakeItem.</summary>
    GameObject Put(GameObject item)
    {
        // No frame is stepped after ItemTake: J21 shows the item is parented, retagged and priced
        // at once.
        MoveTo(item.transform.position);
        Player.ItemTake();
        return item;
    }

    /// <summary>The shelf item standing on a spawn point.</summary>
    static GameObject On(GameObject point) =>
        GameObject.FindGameObjectsWithTag("Box").Single(b => b.GetComponent<ForBox>().point == point);

    /// <summary>
    /// maxMass is the room left in the cart. An empty cart shows 9; a TV of mass 2 leaves 7.
    /// </summary>
    ForCartMass Mass => cart.GetComponent<ForCartMass>();
    /// <summary>
    /// In a cart-list row, child 3 is the list price and child 4 the sale price, for example "$400"
    /// and "$280".
    /// </summary>
    string Cell(int row, int child) => level["Row" + row].transform.GetChild(child).GetComponent<Text>().text;
    string Label(string name) => level[name].GetComponent<Text>().text;
    /// <summary>
    /// The colour turns red when the total exceeds Money, and white otherwise.
    /// </summary>
    Text Total => level["Total"].GetComponent<Text>();

    [Fact]
    public void J19_ShelvesAreStockedWithDiscountTiers()
    {
        // Scene 4 with CountShops 2 is the newest zone, so each kind takes its pinned tier.
        LoadShop(0, 4, s => s.Level.countTV = 3);
        for (int i = 0; i < 2; i++)
        {
            var tv = On(Shop.spawnTV[i]).GetComponent<ForBox>();
            Assert.False(Shop.spawnTV[i].GetComponent<ForSpawnItems>().isEmpty);
            Assert.Equal(400, tv.sell);
            Assert.Equal(30, tv.saleOff);
            Assert.Equal("-30", tv.imageSaleOff.name);
            // The tier sets the glow: -30 gives yellow and mat30, -50 gives orange (1, 0.56, 0)
            // and mat50, and -70 gives red and mat70.
            Assert.Equal(Color.yellow, tv.transform.GetChild(0).GetComponent<ParticleSystem>().startColor);
            Assert.Same(Shop.mat30, tv.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial);
        }
        // Three TVs are asked for, but only two points are free.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Box").Count(b => b.name.StartsWith("tv_m")));
        var kettle = On(Shop.spawnTeapot[0]).GetComponent<ForBox>();
        Assert.Equal(50, kettle.saleOff);
        Assert.Equal("-50", kettle.imageSaleOff.name);
        Assert.Equal(new Color(1, 0.56f, 0, 1), kettle.transform.GetChild(0).GetComponent<ParticleSystem>().startColor);
        Assert.Same(Shop.mat50, kettle.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial);
        var fridge = On(Shop.spawnRefr[0]).GetComponent<ForBox>();
        Assert.Equal(70, fridge.saleOff);
        Assert.Equal(Color.red, fridge.transform.GetChild(0).GetComponent<ParticleSystem>().startColor);
        Assert.Same(Shop.mat70, fridge.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial);
    }

    [Fact]
    public void J19_OlderZonesStockEveryItemAtMinus30()
    {
        PlayerPrefs.SetString("FirstGame", "no");
        // Scene 4 with CountShops 3 gives a difference of 1, an older zone. The fridge and kettle
        // thresholds are then ignored, and every item stocks at -30.
        PlayerPrefs.SetInt("CountShops", 3);
        Load(4);
        foreach (var point in new[] { Shop.spawnTV[0], Shop.spawnTeapot[0], Shop.spawnRefr[0] })
        {
            Assert.Equal(30, On(point).GetComponent<ForBox>().saleOff);
            Assert.Same(Shop.mat30, On(point).transform.GetChild(0).GetComponent<Renderer>().sharedMaterial);
        }
    }

    [Fact]
    public void J20_TakeAndDropACart()
    {
        LoadShop(0);
        MoveTo(cart.transform.position);
        Assert.True(level["TakeCart"].activeSelf);

        Player.CartTake();
        Assert.True(Player.isCart);
        Assert.Same(Player.aim, cart.transform.parent);
        // The held cart rides 2.7 units above aim. isKinematic stops physics from moving it while
        // it is parented.
        Assert.Equal(new Vector3(0, 2.7f, 0), cart.transform.localPosition);
        Assert.True(cart.GetComponent<Rigidbody>().isKinematic);
        Assert.False(level["TakeCart"].activeSelf);
        // The fill bar starts at 0 for an empty cart, and the empty bar shows full (1) after the
        // frame step.
        Assert.Equal(0f, Player.rainbowFull.GetComponent<Image>().fillAmount);
        Assert.True(Player.weapons[0].GetComponent<MeshRenderer>().enabled);
        Host.Step();
        Assert.True(level["DropCart"].activeSelf);
        Assert.True(level["ForRainbow"].activeSelf);
        Assert.Equal(1f, level["RainbowEmpty"].GetComponent<Image>().fillAmount);

        Player.DropCart();
        Assert.False(Player.isCart);
        Assert.Null(cart.transform.parent);
        Assert.False(cart.GetComponent<Rigidbody>().isKinematic);
        // Dropping also disables ForDetectBoxes on the put-back point, so items are only put back
        // while the cart is held.
        Assert.False(Mass.forGetOutBoxes.GetComponent<ForDetectBoxes>().enabled);
        Host.Step();
        Assert.False(level["DropCart"].activeSelf);
        Assert.False(level["ForRainbow"].activeSelf);
    }

    [Fact]
    public void J20_CartIsNotTakenWhileDeadOrWhenSomeoneHoldsIt()
    {
        LoadShop(0);
        MoveTo(cart.transform.position);
        // Being dead blocks the take, and so does a cart that already has any parent, as the
        // second half shows.
        Player.isDie = true;
        Player.CartTake();
        Assert.False(Player.isCart);
        Assert.Null(cart.transform.parent);

        Player.isDie = false;
        cart.transform.parent = new GameObject("Shopper").transform;
        Player.CartTake();
        Assert.False(Player.isCart);
        Assert.Equal("Shopper", cart.transform.parent.name);
    }

    [Fact]
    public void J21_PutAnItemInTheCart()
    {
        LoadShop(1000);
        TakeCart();
        var tv = On(Shop.spawnTV[0]);
        MoveTo(tv.transform.position);
        Assert.True(level["TakeItem"].activeSelf);
        // The prompt shows the list price and the price after the tier: 400 × 0.7 = 280.
        Assert.Equal("$400", Label("TakeItem/1"));
        Assert.Equal("$280", Label("TakeItem/2"));
        Assert.Equal("-30", level["TakeItem/0"].GetComponent<Image>().sprite.name);

        Player.ItemTake();
        Assert.Equal(7, Mass.maxMass);
        Assert.Same(Mass.mediumItemsInCart[0].transform, tv.transform.parent);
        Assert.True(Mass.mediumItemsInCart[0].GetComponent<MeshRenderer>().enabled);
        // Retagged from "Box" to "Item", so On and the shelf search no longer find it. Its
        // NavMeshObstacle is switched off while it rides in the cart.
        Assert.Equal("Item", tv.tag);
        Assert.False(tv.GetComponent<NavMeshObstacle>().enabled);
        // The fill is the mass used over capacity: 2 / 9 ≈ 0.222.
        Assert.Equal(0.222f, Player.rainbowFull.GetComponent<Image>().fillAmount, 3);
        Assert.False(level["TakeItem"].activeSelf);
        Assert.Equal(280, PlayerPrefs.GetInt("MoneyInCart"));
    }

    [Fact]
    public void J21_ItemHeavierThanTheRoomLeftIsRefused()
    {
        LoadShop(5000);
        TakeCart();
        // The fridge has mass 6 and sets isImportant. After it and a TV of mass 2, the room left
        // is 9 - 6 - 2 = 1.
        Put(On(Shop.spawnRefr[0]));
        Assert.True(Mass.isImportant);
        Put(On(Shop.spawnTV[0]));
        Assert.Equal(1, Mass.maxMass);

        var second = On(Shop.spawnTV[1]);
        MoveTo(second.transform.position);
        // The second TV has mass 2, more than the 1 unit left. Its prompt is hidden, RainbowEmpty
        // starts flashing, and pressing ItemTake anyway changes nothing.
        Assert.False(level["TakeItem"].activeSelf);
        Assert.True(level["RainbowEmpty"].GetComponent<changeSpriteBig>().enabled);
        Player.ItemTake();
        Assert.Equal(1, Mass.maxMass);
        Assert.Equal(2, Mass.getUpedItems.Count);
        Assert.Equal("Box", second.tag);
        Assert.Null(second.transform.parent);
    }

    [Fact]
    public void J22_CartListShowsPricesAndPutsAnItemBack()
    {
        // Money 300 is below the cart total, so the total shows red. The kettle prefab is rotated
        // 90° to check that putting it back keeps that rotation.
        LoadShop(300, 3, s => s.Level.Teapot.transform.rotation = Quaternion.Euler(0, 90, 0));
        TakeCart();
        Put(On(Shop.spawnTV[0]));
        var kettle = Put(On(Shop.spawnTeapot[0]));

        Player.ShowUnshowItems();
        Assert.True(Player.showItems.activeSelf);
        Assert.Same(Player.notActive, level["ForRainbow"].GetComponent<Image>().sprite);
        // Kettle: 125 at -50 gives 62.5.
        Assert.Equal(new[] { "$400", "$280", "$125", "$62.5" }, new[] { Cell(0, 3), Cell(0, 4), Cell(1, 3), Cell(1, 4) });
        Assert.Same(kettle, level["Row1"].GetComponent<ForGetSetItems>().item);
        Assert.False(level["Row2"].activeSelf);
        // 280 + 62.5 = 342.5, which is shown and stored as 342.
        Assert.Equal("Total: $ 342", Total.text);
        Assert.Equal(Color.red, Total.color);
        Assert.Equal(342, PlayerPrefs.GetInt("MoneyInCart"));

        // The put-back kettle lands on a ForGetOutBoxes point at y 0, z -5, tagged "Box" and solid
        // again. The room returns to 7. The total of 280 is within 300, so it turns white, and
        // Money is untouched.
        Player.GetOutBoxes(level["Row1"]);
        Assert.Null(kettle.transform.parent);
        Assert.Equal(0f, kettle.transform.position.y, 3);
        Assert.Equal(-5f, kettle.transform.position.z, 3);
        Assert.Equal("Box", kettle.tag);
        Assert.Equal(Quaternion.Euler(0, 90, 0), kettle.transform.rotation);
        Assert.True(kettle.GetComponent<BoxCollider>().enabled);
        Assert.True(kettle.GetComponent<NavMeshObstacle>().enabled);
        Assert.Equal(7, Mass.maxMass);
        Assert.Equal(0.222f, Player.rainbowFull.GetComponent<Image>().fillAmount, 3);
        Assert.False(level["Row1"].activeSelf);
        Assert.Equal("Total: $ 280", Total.text);
        Assert.Equal(Color.white, Total.color);
        Assert.Equal(280, PlayerPrefs.GetInt("MoneyInCart"));
        Assert.Equal(300, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void J23_CheckoutPaysForTheCart()
    {
        // The history numbering continues from CountItems, so starting at 1 the two items are
        // written as Name1 and Name2, and the count ends at 3.
        PlayerPrefs.SetInt("CountItems", 1);
        LoadShop(1000);
        TakeCart();
        var tv = Put(On(Shop.spawnTV[0]));
        var kettle = Put(On(Shop.spawnTeapot[0]));

        MoveTo(till.transform.position);
        // 1000 - 342 = 658 is paid, and SallingMoney records the 342 spent.
        Assert.Equal(658, PlayerPrefs.GetInt("Money"));
        Assert.Equal("658", Label("MoneyStatus/0"));
        Assert.Equal(342, PlayerPrefs.GetInt("SallingMoney"));
        Assert.Equal(0, PlayerPrefs.GetInt("MoneyInCart"));
        Assert.Equal(new object[] { "tv_m", "-30", 400, 30, "kettle_m", "-50", 125, 50 }, new object[]
        {
            PlayerPrefs.GetString("Name1"), PlayerPrefs.GetString("SaleImage1"), PlayerPrefs.GetInt("Sell1"), PlayerPrefs.GetInt("SaleOff1"),
            PlayerPrefs.GetString("Name2"), PlayerPrefs.GetString("SaleImage2"), PlayerPrefs.GetInt("Sell2"), PlayerPrefs.GetInt("SaleOff2"),
        });
        // Each tier gets its own restock timer range: -30 falls within 5-44 s, and -50 within
        // 30-59 s.
        Assert.InRange(PlayerPrefs.GetFloat("Timer1"), 5, 44);
        Assert.InRange(PlayerPrefs.GetFloat("Timer2"), 30, 59);
        Assert.Equal(3, PlayerPrefs.GetInt("CountItems"));
        Assert.Equal(2, PlayerPrefs.GetInt("AllCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("Tasks1_2"));
        Assert.Equal(1, PlayerPrefs.GetInt("Tasks1_9"));
        // Sold items are hidden and their spawn points marked empty, so the restock timers refill
        // them later.
        Assert.True(Shop.spawnTV[0].GetComponent<ForSpawnItems>().isEmpty);
        Assert.True(Shop.spawnTeapot[0].GetComponent<ForSpawnItems>().isEmpty);
        Assert.False(tv.activeSelf);
        Assert.False(kettle.activeSelf);
        Assert.Equal(new Vector3(20, 3, -10), GameObject.Find("Coin(Clone)").transform.position);
        Assert.Empty(Mass.getUpedItems);
        // The cart is emptied: the room is back to 9 and the fill is back to 0.
        Assert.Equal(9, Mass.maxMass);
        Assert.False(Mass.mediumItemsInCart[0].GetComponent<MeshRenderer>().enabled);
        Assert.Equal(0f, Player.rainbowFull.GetComponent<Image>().fillAmount);
        Assert.Equal("Total: $ 0", Total.text);
        // The history gets a row per item; a fractional sale price gives a fractional saving.
        Assert.Equal(2, Player.scroll.transform.childCount);
        var row = Player.scroll.transform.GetChild(1);
        Assert.Equal("kettle_m", row.GetChild(0).GetComponent<Image>().sprite.name);
        // History children 1, 2 and 5 hold the sale price, the list price and the saving, here 125
        // - 62.5 = 62.5.
        Assert.Equal(new[] { "62.5", "125", "62.5" }, new[] { 1, 2, 5 }.Select(c => row.GetChild(c).GetComponent<Text>().text));
        Assert.Equal("2", Label("ItemsCount/0"));
        Assert.Same(Player.itemsCountLight_sprite, level["ItemsCount"].GetComponent<Image>().sprite);
        // The player stays tagged "NoCart", and the highlighted items-count sprite stays on, until
        // about five seconds have passed.
        Assert.Equal("NoCart", Player.tag);

        Host.Run(5.2f);
        Assert.Same(Player.itemsCount_sprite, level["ItemsCount"].GetComponent<Image>().sprite);
        Assert.Equal("Player", Player.tag);
        Assert.Equal("Cart", cart.tag);

        // Coming back without the cart records nothing more.
        Player.DropCart();
        // Leaving and re-entering the till without the cart writes no new history.
        MoveTo(Vector3.zero);
        MoveTo(till.transform.position);
        Assert.Equal(3, PlayerPrefs.GetInt("CountItems"));
    }

    [Fact]
    public void J23_TooLittleMoneyPaysNothingAndShowsTheListInRed()
    {
        LoadShop(200);
        TakeCart();
        Put(On(Shop.spawnTV[0]));
        Put(On(Shop.spawnTeapot[0]));
        // The list is hidden first, so the test can see the till reopen it.
        Player.showItems.SetActive(false);

        MoveTo(till.transform.position);
        Host.Step();
        Assert.Equal(200, PlayerPrefs.GetInt("Money"));
        Assert.Equal(342, PlayerPrefs.GetInt("MoneyInCart"));
        // Nothing is recorded and the cart keeps both items, because 200 cannot cover 342.
        Assert.Equal(0, PlayerPrefs.GetInt("CountItems"));
        Assert.Equal(2, Mass.getUpedItems.Count);
        Assert.True(Player.showItems.activeSelf);
        Assert.Equal(Color.red, Total.color);
        // OnCasses stays true only while the player is inside the till trigger. Leaving clears it,
        // hides the list and restores the active sprite.
        Assert.True(Player.OnCasses);

        MoveTo(Vector3.zero);
        Assert.False(Player.showItems.activeSelf);
        Assert.Same(Player.active, level["ForRainbow"].GetComponent<Image>().sprite);
        Assert.False(Player.OnCasses);
    }

    [Fact]
    public void J24_TillSellsOneItemWhenTheCartCostsTooMuch()
    {
        // 300 cannot cover 342, so the whole cart is refused, but row 0 alone (the TV at 280) can
        // be paid, leaving 20.
        LoadShop(300);
        TakeCart();
        var tv = Put(On(Shop.spawnTV[0]));
        Put(On(Shop.spawnTeapot[0]));
        MoveTo(till.transform.position);
        Host.Step();
        Assert.True(Player.OnCasses);

        Player.GetOutBoxes(level["Row0"]);
        Assert.Equal(20, PlayerPrefs.GetInt("Money"));
        Assert.Equal("20", Label("MoneyStatus/0"));
        Assert.Equal(280, PlayerPrefs.GetInt("SallingMoney"));
        // CountItems starts at 0 here, so this sale is written under index 0.
        Assert.Equal("tv_m", PlayerPrefs.GetString("Name0"));
        Assert.Equal(30, PlayerPrefs.GetInt("SaleOff0"));
        Assert.InRange(PlayerPrefs.GetFloat("Timer0"), 5, 44);
        Assert.Equal(1, PlayerPrefs.GetInt("CountItems"));
        Assert.Equal(1, PlayerPrefs.GetInt("AllCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("Tasks1_2"));
        Assert.Equal("280", Player.scroll.transform.GetChild(0).GetChild(1).GetComponent<Text>().text);
        Assert.Equal("1", Label("ItemsCount/0"));
        Assert.False(tv.activeSelf);
        Assert.True(Shop.spawnTV[0].GetComponent<ForSpawnItems>().isEmpty);
        // Removing the TV frees its mass: 9 - 1 (the kettle) = 8.
        Assert.Equal(8, Mass.maxMass);
        Assert.Single(Mass.getUpedItems);
        // The kettle moves up to row 0. Its 62.5 is shown as 62 in the total.
        Assert.Equal("$62.5", Cell(0, 4));
        Assert.Equal("Total: $ 62", Total.text);
    }

    [Fact]
    public void J24_TillRefusesAnItemTheMoneyDoesNotCover()
    {
        // 50 cannot cover the TV's 280, so tapping its row sells nothing and leaves the TV in the
        // cart.
        LoadShop(50);
        TakeCart();
        var tv = Put(On(Shop.spawnTV[0]));
        MoveTo(till.transform.position);
        Host.Step();

        Player.GetOutBoxes(level["Row0"]);
        Assert.Equal(50, PlayerPrefs.GetInt("Money"));
        Assert.Equal(0, PlayerPrefs.GetInt("CountItems"));
        Assert.Equal("", PlayerPrefs.GetString("Name0"));
        Assert.Same(Mass.mediumItemsInCart[0].transform, tv.transform.parent);
        Assert.True(level["Row0"].activeSelf);
    }

    [Fact]
    public void J24_TillSellsABoxThatHasNoSpawnPoint()
    {
        // In the first game the shelves are not stocked: the boxes stand in the scene with no spawn point.
        PlayerPrefs.SetInt("Money", 100);
        // FirstGame is left unset, so the shelves are not stocked and the boxes are placed by
        // hand.
        GameObject tv = null, kettle = null;
        Load(3, s =>
        {
            tv = Placed(s.Level.TV, -22, 300, 70);
            kettle = Placed(s.Level.Teapot, -26, 125, 50);
        });
        TakeCart();
        Put(tv);
        Put(kettle);
        MoveTo(till.transform.position);
        Host.Step();

        Player.GetOutBoxes(level["Row0"]);
        // The TV at 300 with -70 costs 90, so 100 - 90 = 10 is left.
        Assert.Equal(10, PlayerPrefs.GetInt("Money"));
        Assert.Equal("tv_m", PlayerPrefs.GetString("Name0"));
        Assert.Equal(1, PlayerPrefs.GetInt("CountItems"));
        Assert.False(tv.activeSelf);
    }

    [Fact]
    public void J25_BoughtItemsAreRestockedAfterAWait()
    {
        // TVs sell at 100 (70 at -30): the first is paid at the checkout, the second at the till.
        LoadShop(150, 4, s => s.Level.sellTV = 100);
        TakeCart();
        Put(On(Shop.spawnTV[0]));
        MoveTo(till.transform.position);
        // 150 - 70 = 80 is paid at the checkout, and the first TV point is emptied.
        Assert.Equal(80, PlayerPrefs.GetInt("Money"));

        MoveTo(Vector3.zero);
        Put(On(Shop.spawnTV[1]));
        Put(On(Shop.spawnTeapot[0]));
        MoveTo(till.transform.position);
        Host.Step();
        // The cart costs 70 + 62.5 = 132.5, more than 80, so only row 0 (the second TV at 70) is
        // sold, leaving 10.
        Player.GetOutBoxes(level["Row0"]);
        Assert.Equal(10, PlayerPrefs.GetInt("Money"));
        Assert.True(Shop.spawnTV[0].GetComponent<ForSpawnItems>().isEmpty);
        Assert.True(Shop.spawnTV[1].GetComponent<ForSpawnItems>().isEmpty);

        // Each TV's own pers30 (100) picks the -30 restock, which comes within 0-29 s.
        Host.Run(30);
        foreach (var point in Shop.spawnTV)
        {
            Assert.False(point.GetComponent<ForSpawnItems>().isEmpty);
            var copy = On(point);
            Assert.True(copy.activeSelf);
            Assert.Equal(point.transform.position, copy.transform.position);
            Assert.Equal(30, copy.GetComponent<ForBox>().saleOff);
            // The restocked copy keeps the sellTV override of 100 and its point's position.
            Assert.Equal(100, copy.GetComponent<ForBox>().sell);
            Assert.Equal("-30", copy.GetComponent<ForBox>().imageSaleOff.name);
            Assert.Same(Shop.mat30, copy.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial);
        }
    }

    [Fact]
    public void J25_EachBoughtItemIsRestockedAsItsOwnKind()
    {
        LoadShop(1000, 4, s => s.Level.sellTV = 100);
        TakeCart();
        Put(On(Shop.spawnTV[0]));
        Put(On(Shop.spawnTeapot[0]));
        MoveTo(till.transform.position);
        // Thirty seconds covers both tier timers, so the emptied TV and kettle points are
        // refilled.
        Host.Run(30);
        Assert.StartsWith("tv_m", On(Shop.spawnTV[0]).name);
        Assert.Equal(50, On(Shop.spawnTeapot[0]).GetComponent<ForBox>().saleOff);

        // The till sells one row at a time: a TV, then the kettle; the other TV stays in the cart.
        MoveTo(Vector3.zero);
        Put(On(Shop.spawnTV[0]));
        Put(On(Shop.spawnTeapot[0]));
        Put(On(Shop.spawnTV[1]));
        // Money is set after the earlier checkout so the three items (70 + 62.5 + 70) are refused
        // as a whole cart. Row 0 is then sold twice, 140 - 70 - 62.5 = 7.5, which is stored as 8.
        PlayerPrefs.SetInt("Money", 140);
        MoveTo(till.transform.position);
        Host.Step();
        Player.GetOutBoxes(level["Row0"]);
        Player.GetOutBoxes(level["Row0"]);
        Assert.Equal(8, PlayerPrefs.GetInt("Money"));
        Host.Run(30);
        // Each refilled point gets its own kind back, not whichever item was sold last.
        Assert.StartsWith("tv_m", On(Shop.spawnTV[0]).name);
        Assert.StartsWith("kettle_m", On(Shop.spawnTeapot[0]).name);
    }

    [Fact]
    public void J12_PurchaseHistoryIsRebuiltAtLevelStart()
    {
        // Seeds two history entries, so rows 0 and 1 are built when the level starts. Only Timer0
        // is seeded.
        PlayerPrefs.SetInt("CountItems", 2);
        foreach (var (i, name, sell, off) in new[] { (0, "tv_m", 400, 30), (1, "kettle_m", 125, 50) })
        {
            PlayerPrefs.SetString("Name" + i, name);
            PlayerPrefs.SetInt("Sell" + i, sell);
            PlayerPrefs.SetInt("SaleOff" + i, off);
            PlayerPrefs.SetString("SaleImage" + i, "-" + off);
        }
        PlayerPrefs.SetFloat("Timer0", 12);
        PlayerPrefs.SetString("FirstGame", "no");
        Load(3);
        var rows = Player.scrollItemsShop.transform;
        Assert.Equal(2, rows.childCount);
        Assert.Equal("tv_m", rows.GetChild(0).GetChild(0).GetComponent<Image>().sprite.name);
        // Row children 1, 2 and 8 hold the sale price 280 and the list price 400 twice.
        Assert.Equal(new[] { "280", "400", "400" }, new[] { 1, 2, 8 }.Select(c => rows.GetChild(0).GetChild(c).GetComponent<Text>().text));
        Assert.Equal("-30", rows.GetChild(0).GetChild(3).GetComponent<Image>().sprite.name);
        Assert.Equal(12f, rows.GetChild(0).GetComponent<ForSaleItems>().timeToSale);
        Assert.Equal("62.5", rows.GetChild(1).GetChild(1).GetComponent<Text>().text);
        Assert.Equal(new Vector2(0, 460), rows.GetComponent<RectTransform>().sizeDelta);

        // SetItems toggles the history panel and, with it, the highlighted items-count sprite.
        Player.SetItems();
        Assert.True(Player.itemsShop.activeSelf);
        Assert.Same(Player.itemsCountLight_sprite, level["ItemsCount"].GetComponent<Image>().sprite);
        Player.SetItems();
        Assert.False(Player.itemsShop.activeSelf);
        Assert.Same(Player.itemsCount_sprite, level["ItemsCount"].GetComponent<Image>().sprite);
    }

    [Fact]
    public void J41_FirstGameArrowGoesCartBoxTill()
    {
        // Scene 1 with FirstGame unset is the first-game path, and the arrow guides the player.
        PlayerPrefs.SetInt("Money", 1000);
        GameObject box = null;
        Load(1, s =>
        {
            box = Placed(s.Level.Refr, -22, 1000, 70);
            // The arrow is wired to the cart, the placed box and the till, and starts in its cart
            // stage.
            s.Player.arrow.isCart = true;
            s.Player.arrow.cart = cart;
            s.Player.arrow.box = box;
            s.Player.arrow.cass = till;
        });
        var arrow = Player.arrow;
        // Compares only x and z, because the arrow is placed above its target.
        bool Over(GameObject g) => arrow.transform.position.x == g.transform.position.x && arrow.transform.position.z == g.transform.position.z;
        Assert.True(Over(cart));
        Assert.True(cart.GetComponent<ForCart>().aura.GetComponent<ParticleSystem>().isPlaying);

        TakeCart();
        Assert.False(arrow.isCart);
        Assert.True(arrow.isBox && Over(box));
        // Once the cart is taken, the box's highlight child plays and the cart's aura stops.
        Assert.True(box.transform.GetChild(1).GetComponent<ParticleSystem>().isPlaying);
        Assert.False(cart.GetComponent<ForCart>().aura.GetComponent<ParticleSystem>().isPlaying);

        Put(box);
        Assert.False(arrow.isBox);
        Assert.True(arrow.isCass);
        Assert.False(box.transform.GetChild(1).gameObject.activeSelf);
        // One frame lets the arrow move over the till after it switches to its till stage.
        Host.Step();
        Assert.True(Over(till));

        MoveTo(till.transform.position);
        // The fridge at 1000 with -70 costs 300, so 1000 - 300 = 700 is left.
        Assert.Equal(700, PlayerPrefs.GetInt("Money"));
        Assert.False(arrow.isCass || arrow.isBox || arrow.isCart);
        // Unlike a normal checkout, the first-game box stays active.
        Assert.True(box.activeSelf);
        Assert.False(Player.isCloseFinger);
        // After the first purchase, the black items-count marker and the sprite swap point at the
        // history button until SetItems is pressed.
        Assert.True(level["ItemsCountBlack"].activeSelf);
        Assert.True(level["ItemsCount"].GetComponent<changeSprite>().enabled);

        Player.SetItems();
        Assert.False(level["ItemsCountBlack"].activeSelf);
        Assert.False(level["ItemsCount"].GetComponent<changeSprite>().enabled);
        Assert.True(Player.itemsShop.activeSelf);
    }

    [Fact]
    public void J41_HudPanelsOpenOneAtATimeAndClose()
    {
        LoadShop(0);
        TakeCart();
        // Opening any panel closes the others: items, cart list and tasks each replace the one
        // before.
        Player.SetItems();
        Player.ShowUnshowItems();
        Assert.False(Player.itemsShop.activeSelf);
        Assert.True(Player.showItems.activeSelf);
        Player.SetItems();
        Assert.True(Player.itemsShop.activeSelf);
        Assert.False(Player.showItems.activeSelf);
        Player.OpenCloseTasks();
        Assert.True(level["AllTasks"].activeSelf);
        Assert.False(Player.itemsShop.activeSelf);
        Player.CloseWindows();
        Assert.False(level["AllTasks"].activeSelf);

        // A tap that lands on no control closes the open panel.
        Player.SetItems();
        // A touch at the default position hits no control, so the frame's input closes the open
        // panel.
        Input.touches.Add(new Touch { phase = TouchPhase.Began });
        Host.Step();
        Input.touches.Clear();
        Assert.False(Player.itemsShop.activeSelf);

        level["FirstBuying"].SetActive(true);
        Player.CloseFirstBuying();
        Assert.False(level["FirstBuying"].activeSelf);

        // The exit panel appears only after a frame delay, so a second is run both after opening
        // it and after closing it.
        Player.GetMenu();
        Host.Run(1);
        Assert.True(level["BackgroundExit"].activeSelf);
        Player.CloseWindow(level["BackgroundExit"]);
        Host.Run(1);
        Assert.False(level["BackgroundExit"].activeSelf);
    }
}
