/*
 * Checks how levels dress and drive their people in scenes built by LevelScene. Each test loads a
 * level by build index, optionally changing the level controller or spawning people in the
 * configure callback, then advances the host by steps or seconds. It then asserts on materials,
 * active parts, navigation destinations, facing and health. The shooting tests place an armed
 * person a few units from the hero's root, which LevelScene creates at the world origin, so the
 * expected yaw is the one pointing back there.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class LevelPeopleTests : GameTest
{
    /// <summary>
    /// Returns the shared material of the named child's Renderer; an unknown part name makes Find
    /// return null and the call throw.
    /// </summary>
    static Material Body(GameObject person, string part) => person.transform.Find(part).GetComponent<Renderer>().sharedMaterial;

    [Fact]
    public void J43_ShoppersGetTheirLooks()
    {
        // Set inside the configure callback, which runs during the scene build, so these people
        // exist before the level starts.
        GameObject woman = null, man = null, wild = null;
        var level = LevelScene.Load(3, scene =>
        {
            woman = Object.Instantiate(scene.Level.newCharacter[1]);
            man = Object.Instantiate(scene.Level.newCharacter[0]);
            wild = Object.Instantiate(LevelScene.PersonPrefab("WildWoman", true));
        });
        Host.Step(2);
        string head = Body(woman, "Head1").name;
        Assert.True(woman.transform.Find("Head1").gameObject.activeSelf);
        // Head and body must be a matching pair: a head named head1 requires the body woman1, and
        // head0 requires woman0.
        Assert.Equal(head.Replace("head", "woman"), Body(woman, "Body").name);
        Assert.Equal(Body(woman, "Body"), Body(woman, "Bottom"));
        Assert.Equal("man", Body(man, "Body").name);
        foreach (string part in new[] { "Bottom", "ArmLeft", "ArmRight", "SideLeft", "SideRight" })
            Assert.Equal("man", Body(man, part).name);
        // The wild woman is not a level shopper, so she must keep PersonPrefab's bare state: no
        // body material and a hidden head.
        Assert.Null(Body(wild, "Body"));
        Assert.False(wild.transform.Find("Head1").gameObject.activeSelf);
    }

    [Fact]
    public void J43_LevelPicksCapsGlassesAndTexturesByKind()
    {
        // The test expects 99 always to give the item and -1 never to.
        var level = LevelScene.Load(3, scene =>
        {
            scene.Level.pManCap = 99;
            scene.Level.pFatWomanCap = -1;
            scene.Level.pFatManGlasses = 99;
            scene.Level.pManGlasses = -1;
        });
        Host.Step();
        Assert.True(level.Level.generateCap(Person.FatMan));
        Assert.False(level.Level.generateCap(Person.FatWoman));
        Assert.True(level.Level.generateGlasses(Person.FatMan));
        Assert.False(level.Level.generateGlasses(Person.Man));
        Assert.Equal("fatWoman", level.Level.generateTexture(Person.FatWoman).name);
        Assert.Null(level.Level.generateTexture(Person.Woman));
        Assert.Contains(level.Level.generateTargetPoint().transform, level.Level.pointsEnemy);
    }

    /// <summary>A man of the level standing at a spot, holding gun 2 as PlayerController.Start arms the shoppers.</summary>
    static BasePersonController ArmedMan(GameObject prefab, Vector3 at)
    {
        var man = Object.Instantiate(prefab, at, Quaternion.identity).GetComponent<BasePersonController>();
        // Child 2 is Slot2, loaded with 30 rounds by PersonPrefab; weapons[2] is its matching hand
        // model.
        man.transform.GetChild(2).gameObject.SetActive(true);
        man.weapons[2].SetActive(true);
        return man;
    }

    [Fact]
    public void J43_ShopperWearsItsCapInALevelColourByTheChanceForItsKind()
    {
        GameObject man = null;
        LevelScene.Load(3, scene =>
        {
            scene.Level.pManCap = 100;
            scene.Level.pManGlasses = -1;
            man = Object.Instantiate(scene.Level.newCharacter[0]);
        });
        Host.Step(2);
        var person = man.GetComponent<BasePersonController>();
        Assert.True(person.personPartCap.activeSelf);
        Assert.Contains(person.personPartCap.GetComponent<Renderer>().material.color, new[] { Color.black, Color.blue, Color.cyan, Color.grey, Color.green });
        Assert.False(person.personPartGlasses.activeSelf);
    }

    [Fact]
    public void J10_ShopperWalksToATargetPointThenToACheckout()
    {
        var level = LevelScene.Load(3);
        var man = Object.Instantiate(level.Level.newCharacter[0], new Vector3(10, 0, 4), Quaternion.identity);
        var agent = man.GetComponent<NavMeshAgent>();
        Host.Step(2);
        Vector3 point = agent.destination;
        Assert.Contains(level.Level.pointsEnemy, p => p.position == point);
        Assert.True(man.GetComponent<Animator>().GetBool("isWalk"));
        Host.Run(3f);
        Vector3 cass = agent.destination;
        Assert.Contains(level.Level.pointsCassList, c => c.transform.position == cass);
        // From point (10,0,10), Cass0 is about 22.4 units away, so the man must end nearer than
        // that.
        Assert.True(Vector3.Distance(man.transform.position, cass) < Vector3.Distance(point, cass));
    }

    [Fact]
    public void J15_AShopperTheHeroShootsTurnsOnHimAndFiresBackWithoutHisUpgrade()
    {
        PlayerPrefs.SetFloat("WeaponStore", 1f);
        PlayerPrefs.SetFloat("WeaponDamage", 2f);
        var level = LevelScene.Load(3);
        Host.Step(2);
        var man = ArmedMan(level.Level.newCharacter[0], new Vector3(0, 0.5f, 8));
        // Leaves room for the expected 20 damage, 1000 down to 980, without killing him.
        man.life = 1000;
        float health = level.Player.health;
        level.Player.StartShoot();
        Host.Run(0.2f);
        level.Player.EndShoot();
        Assert.Equal(980f, man.life);
        Assert.Same(level.Player.gameObject, man.target);
        Host.Run(1f);
        Assert.True(man.isWeaponShoot);
        // A yaw near 180 faces -z, from z 8 back toward the origin.
        Assert.InRange(man.transform.eulerAngles.y, 175f, 185f);
        Assert.True(level.Player.health < health);
        // Slot2 starts with 30 rounds; for example, 27 left means 3 shots.
        int shots = 30 - man.transform.GetChild(2).GetComponent<Shooting>().curAmmo;
        // At 10 health per shot with a tolerance of one shot, 3 shots must cost between 20 and 30.
        Assert.InRange(health - level.Player.health, shots * 10 - 10, shots * 10);
    }

    [Fact]
    public void J35_ARaiderComesForTheHero()
    {
        var level = LevelScene.Load(6);
        Host.Step(2);
        var raider = ArmedMan(level.Level.wildPersons[0], new Vector3(6, 0, 0));
        float health = level.Player.health;
        Host.Run(0.5f);
        Assert.Same(level.Player.gameObject, raider.target);
        // A yaw near 270 faces -x, from x 6 back toward the origin.
        Assert.InRange(raider.transform.eulerAngles.y, 269f, 271f);
        Assert.True(level.Player.health < health);
    }
}
