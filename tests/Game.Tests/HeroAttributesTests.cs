/*
 * Drives the hero customisation component through a hand-built scene and checks what its calls
 * change in PlayerPrefs, object visibility and colours. The scene has a panel of gradient and
 * colour-button children, plus separate glass and cap models. Each test calls Build first. Build
 * loads scene 2, makes the toggle the EventSystem's selected object and advances one frame, so the
 * component is running before any Set call.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HeroAttributesTests : GameTest
{
    SelectHeroAttributes hero;
    GameObject glass, cap, gradient, gradientCap, glassColor, toggle;

    void Build()
    {
        Load(2, () =>
        {
            var panel = new GameObject("Attributes");
            gradient = Child(panel, "Gradient", typeof(Image));
            gradientCap = Child(panel, "GradientCap", typeof(Image));
            glassColor = Child(panel, "GlassColor", typeof(Image), typeof(Button), typeof(Outline));
            Child(panel, "CapColor", typeof(Image), typeof(Button), typeof(Outline));
            glass = new GameObject("Glass", typeof(MeshRenderer));
            cap = new GameObject("Cap", typeof(MeshRenderer));
            toggle = new GameObject("Toggle", typeof(Toggle));
            hero = new GameObject("Hero").AddComponent<SelectHeroAttributes>();
            hero.panel = panel;
            hero.glass = glass;
            hero.cap = cap;
        });
        // The tests expect SetGlass and SetCap to follow this selected toggle's isOn value, so
        // selecting it must happen before any Set call.
        Select(toggle);
        Host.Step();
    }

    [Fact]
    public void J7_GlassesToggleShowsModelAndColourButton()
    {
        Build();
        // Before anything is switched on, the glass colour button starts out non-interactable.
        Assert.False(glassColor.GetComponent<Button>().interactable);
        toggle.GetComponent<Toggle>().isOn = true;
        hero.SetGlass();
        Assert.Equal("yes", PlayerPrefs.GetString("Glass"));
        Assert.True(glass.activeSelf);
        Assert.True(glassColor.GetComponent<Button>().interactable);
        Assert.True(glassColor.GetComponent<Outline>().enabled);

        // The same toggle also drives the cap: switching it off and then calling SetCap stores
        // "no" and hides the cap model.
        toggle.GetComponent<Toggle>().isOn = false;
        hero.SetCap();
        Assert.Equal("no", PlayerPrefs.GetString("Cap"));
        Assert.False(cap.activeSelf);
    }

    [Fact]
    public void J7_OnlyOneGradientIsOpen()
    {
        Build();
        // Opening the cap gradient closes the glass gradient. A second SetGradientCap closes the
        // cap gradient too, so each call flips it open or shut.
        hero.SetGradient();
        Assert.True(gradient.activeSelf);
        hero.SetGradientCap();
        Assert.True(gradientCap.activeSelf);
        Assert.False(gradient.activeSelf);
        hero.SetGradientCap();
        Assert.False(gradientCap.activeSelf);
    }

    [Fact]
    public void J7_ColourIsThePixelUnderThePointer()
    {
        Build();
        // A 4x4 gradient 400 pixels wide on a 1920 screen: 0.01 texels per pixel. At (100, 980)
        // its top-left is (100, 100); a click at (300, 100) reads texel (2, 2 + 0).
        var texture = new Texture2D(4, 4);
        for (int x = 0; x < 4; x++)
            for (int y = 0; y < 4; y++)
                texture.SetPixel(x, y, Color.blue);
        // Only texel (2, 2) is red, so reading any other texel yields blue and fails the R and B
        // checks below.
        texture.SetPixel(2, 2, Color.red);
        gradient.GetComponent<Image>().sprite = UnityEngine.Sprite.Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        gradient.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 400);
        gradient.transform.position = new Vector3(100, 980, 0);
        Input.mousePosition = new Vector3(300, 100, 0);

        hero.SelectColorGlass();

        // Pure red stores R as 1 and B as 0, and the same colour must reach both the glass
        // material and the colour button's image.
        Assert.Equal(1f, PlayerPrefs.GetFloat("GlassColorR"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("GlassColorB"));
        Assert.Equal(Color.red, glass.GetComponent<MeshRenderer>().material.color);
        Assert.Equal(Color.red, glassColor.GetComponent<Image>().color);
    }
}
