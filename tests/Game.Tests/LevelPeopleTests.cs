using UnityEngine;
using Xunit;

public class LevelPeopleTests : GameTest
{
    static Material Body(GameObject person, string part) => person.transform.Find(part).GetComponent<Renderer>().sharedMaterial;

    [Fact]
    public void J43_ShoppersGetTheirLooks()
    {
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
        Assert.Equal(head.Replace("head", "woman"), Body(woman, "Body").name);
        Assert.Equal(Body(woman, "Body"), Body(woman, "Bottom"));
        Assert.Equal("man", Body(man, "Body").name);
        foreach (string part in new[] { "Bottom", "ArmLeft", "ArmRight", "SideLeft", "SideRight" })
            Assert.Equal("man", Body(man, part).name);
        Assert.Null(Body(wild, "Body"));
        Assert.False(wild.transform.Find("Head1").gameObject.activeSelf);
    }

    [Fact]
    public void J43_LevelPicksCapsGlassesAndTexturesByKind()
    {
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
}
