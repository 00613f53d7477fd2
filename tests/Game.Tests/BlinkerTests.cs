/*
 * Checks the sprite-swapping and fading UI scripts: each test adds the script to objects built in
 * the scene-3 load callback, runs set spans of game time and compares the sprite or color shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BlinkerTests : GameTest
{
    [Fact]
    public void J44_ButtonsSwapSpritesEveryHalfSecond()
    {
        Sprite a = Sprite("a"), b = Sprite("b");
        Image image = null, big = null;
        Load(3, () =>
        {
            image = new GameObject("Tasks", typeof(Image)).GetComponent<Image>();
            var blink = image.gameObject.AddComponent<changeSprite>();
            blink.spr1 = a;
            blink.spr2 = b;
            big = new GameObject("Shop", typeof(Image)).GetComponent<Image>();
            var blinkBig = big.gameObject.AddComponent<changeSpriteBig>();
            blinkBig.spr1 = a;
            blinkBig.spr2 = b;
        });
        // One step shows spr1, and it is still shown at 0.6 s; spr2 shows at 1.1 s on both the
        // small and the big blinker, and spr1 returns at 1.6 s.
        Host.Step();
        Assert.Same(a, image.sprite);
        Host.Run(0.6f);
        Assert.Same(a, image.sprite);
        Host.Run(0.5f);
        Assert.Same(b, image.sprite);
        Assert.Same(b, big.sprite);
        Host.Run(0.5f);
        Assert.Same(a, image.sprite);
    }

    [Fact]
    public void J44_BarBlinksOnItsTimerButNeverWhenNamedRainbowEmpty()
    {
        Sprite a = Sprite("a"), b = Sprite("b");
        SpriteRenderer bar = null, empty = null;
        Load(3, () =>
        {
            foreach (string name in new[] { "Rainbow", "RainbowEmpty" })
            {
                var g = new GameObject(name, typeof(SpriteRenderer));
                var blink = g.AddComponent<changePersent>();
                blink.spr1 = a;
                blink.spr2 = b;
                // With newTimer 1 the Rainbow bar shows spr2 at 1.6 s and 2.1 s and spr1 at 2.7 s,
                // while RainbowEmpty shows spr1 at the end.
                blink.newTimer = 1f;
                if (name == "Rainbow") bar = g.GetComponent<SpriteRenderer>();
                else empty = g.GetComponent<SpriteRenderer>();
            }
        });
        Host.Run(1.6f);
        Assert.Same(b, bar.sprite);
        Host.Run(0.5f);
        Assert.Same(b, bar.sprite);
        Host.Run(0.6f);
        Assert.Same(a, bar.sprite);
        Assert.Same(a, empty.sprite);
    }

    [Fact]
    public void J44_MoneyLabelFadesOutOverSpeedSeconds()
    {
        Text label = null;
        Load(3, () =>
        {
            label = new GameObject("Minus", typeof(Text)).GetComponent<Text>();
            label.color = Color.red;
            // Speed 3 means a three-second fade: 1.5 s in, alpha is near 1 − 1.5 / 3 = 0.5, by 3.1
            // s it is at or below 0, and red stays 1.
            label.gameObject.AddComponent<MinusMoneyAndGold>().speed = 3f;
        });
        Host.Run(1.5f);
        Assert.InRange(label.color.a, 0.45f, 0.55f);
        Host.Run(1.6f);
        Assert.True(label.color.a <= 0f);
        Assert.Equal(1f, label.color.r);
    }
}
