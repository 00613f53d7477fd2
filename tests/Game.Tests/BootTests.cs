/*
 * Checks the boot scenes: the splash fades and picks the next scene from the FirstGame pref, and
 * the loader scene goes straight to scene 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameTest
{
    static Image Splash()
    {
        Image panel = null;
        Load(0, () =>
        {
            panel = new GameObject("Panel", typeof(Image)).GetComponent<Image>();
            panel.color = new Color(0f, 0f, 0f, 0f);
            new GameObject("NullScene").AddComponent<NullScene>().panel = panel.gameObject;
        });
        return panel;
    }

    [Fact]
    public void J1_SplashWaitsFadesAndLoadsTheMapOnce()
    {
        PlayerPrefs.SetString("FirstGame", "no");
        Image panel = Splash();
        // With FirstGame set, the panel is partway faded in at 5.5 s while scene 0 stays active;
        // by 7.5 s scene 2 is active, and 3 s later the log holds exactly one load of it.
        Host.Run(5.5f);
        Assert.InRange(panel.color.a, 0.1f, 0.4f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Host.Run(2f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Host.Run(3f);
        Assert.Single(Host.Log, l => l == "Loaded scene 2");
    }

    [Fact]
    public void J1_SplashLoadsTheFirstGameWhileFirstGameIsUnset()
    {
        // With FirstGame unset, the splash sends the game to scene 1 instead.
        Splash();
        Host.Run(8f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void J1_LoaderSceneLoadsTheMapOnWaking()
    {
        Load(0, () => new GameObject("Loader").AddComponent<ZScene>());
        Host.Step(5);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }
}
