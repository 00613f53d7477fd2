/*
 * Boots real level scenes through LevelScene, with PlayerPrefs seeded beforehand, and checks what
 * start-up derives from those values. The checks cover the hero model, scaled health, the health
 * and armour HUD, weapon attachments, the ads and shop values, and the spawned enemies, carts and
 * checkout points. Each test loads a scene and steps two frames before it asserts anything.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class LevelBootTests : GameTest
{
    [Fact]
    public void J9_LevelBootPicksTheHeroAndScalesHealth()
    {
        // With Person set to 1, the test expects a woman hero using Avatar1 and an empty first
        // Heroes slot.
        PlayerPrefs.SetInt("Person", 1);
        PlayerPrefs.SetInt("Health_little", 3);
        PlayerPrefs.SetFloat("HeroHelath", 1.2f);
        PlayerPrefs.SetFloat("Difficulty", 0.6f);
        PlayerPrefs.SetString("Silencer", "yes");
        PlayerPrefs.SetString("FPS", "yes");
        var level = LevelScene.Load(3);
        Host.Step(2);
        Assert.False(level.Player.genderMan);
        Assert.Equal("Avatar1", level.Player.animator.avatar.name);
        Assert.True(level.Heroes[0] == null);
        Assert.Equal(220, level.Player.allHealth);
        Assert.Equal(220, level.Player.health);
        // The stored count of three small health packs shows as "x3". The big pack and armour
        // entries, which have nothing stored, stay hidden.
        Assert.Equal("x3", level["health_little/0"].GetComponent<Text>().text);
        Assert.False(level["health_big"].activeSelf);
        Assert.False(level["Armor"].activeSelf);
        // With Silencer set to yes, the second child of the hero's only weapon is shown.
        Assert.True(level.Player.weapons[0].transform.GetChild(1).gameObject.activeSelf);
        Assert.Single(level.Player.weapons);
        Assert.Equal("0", PlayerPrefs.GetString("Ads"));
        Assert.Equal(3, PlayerPrefs.GetInt("Shop"));
        Assert.True(level.Canvas.GetComponent<FPSDisplay>().enabled);
        Assert.EndsWith("FPS", level["FPS"].GetComponent<Text>().text);
    }

    [Fact]
    public void J9_FreshPlayerHasHealthAndMoves()
    {
        // Nothing on a fresh install writes MooveSpeed, HeroSpeed or HeroHelath: the hero keeps
        // its inspector speed and health.
        PlayerPrefs.SetFloat("Difficulty", 1f);
        var level = LevelScene.Load(3);
        Host.Step(2);
        Assert.Equal(5f, level.Player.speed);
        Assert.Equal(100, level.Player.health);
        Assert.False(level.Player.isDie);
    }

    [Fact]
    public void J10_LevelIsPopulatedForTheScene()
    {
        PlayerPrefs.SetString("FirstGame", "no");
        // The callback edits the level before it spawns anything. That way the two women, their
        // weapon indices 3 and 4, and the dead-man prefab tagged Dead all show up in the counts
        // below.
        var level = LevelScene.Load(4, scene =>
        {
            scene.Level.countWoman = 2;
            scene.Level.womanWeapons.AddRange(new[] { 3, 4 });
            scene.Level.deadManPrefabs[0].tag = "Dead";
        });
        Host.Step(2);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Dead").Length);
        Assert.Equal(9, GameObject.FindGameObjectsWithTag("Cart").Length);
        var women = GameObject.FindGameObjectsWithTag("Enemy").Select(b => b.transform.parent.gameObject)
            .Where(p => p.name == "Woman(Clone)").ToList();
        Assert.Equal(2, women.Count);
        // Each woman shows the child at her weapon index: 3 for the first and 4 for the second.
        // Their avoidance priorities come out as 7 and 8.
        Assert.True(women[0].transform.GetChild(3).gameObject.activeSelf);
        Assert.True(women[1].transform.GetChild(4).gameObject.activeSelf);
        Assert.Equal(new[] { 7, 8 }, women.Select(w => w.GetComponent<NavMeshAgent>().avoidancePriority).OrderBy(p => p));
        var bomb = GameObject.Find("BombWoman(Clone)");
        Assert.True(bomb.transform.GetChild(2).gameObject.activeSelf);
        Assert.True(bomb.GetComponent<BasePersonController>().weapons[2].activeSelf);
        Assert.Contains(level.Level.pointsCassList, c => c.activeSelf);

        // After this call, two Enemy-tagged objects are children of the bomb woman.
        level.Player.WomanWithBomb();
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Count(b => b.transform.parent.name == "BombWoman(Clone)"));
    }

    [Fact]
    public void J10_EachCheckoutPointIsRolledAndOneAlwaysStays()
    {
        PlayerPrefs.SetString("FirstGame", "no");
        // With seed 1 both checkout rolls come out above 50: the first one drops Cass1, and
        // Cass0, the last one left, stays.
        var level = LevelScene.Load(3, scene => Random.InitState(1));
        Host.Step(2);
        Assert.Equal(new[] { "Cass0" }, level.Level.pointsCassList.Select(c => c.name));
        Assert.True(level["Cass0"].activeSelf);
        Assert.False(level["Cass1"].activeSelf);
    }

    [Fact]
    public void J14_LeftJoystickWalksTheHero()
    {
        var level = LevelScene.Load(3);
        Host.Step(2);
        var stick = level.Player.joystick_left;
        stick.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(300, 300) });
        Input.mousePosition = new Vector3(300, 300, 0);
        stick.Activate();
        stick.OnDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(450, 300) });
        Input.mousePosition = new Vector3(450, 300, 0);
        // A 150-pixel drag gives full input to the right. At the default speed of 5, one second of
        // frames should move the hero about 5 units on x, and the range leaves room for frame
        // timing.
        Host.Run(1f);
        Assert.InRange(level.Player.transform.position.x, 4.5f, 5.5f);
        Assert.True(level.Player.animator.GetBool("isWalk"));
    }
}
