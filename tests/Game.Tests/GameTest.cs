using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world and empty PlayerPrefs, and ends asserting that no script message threw.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        AppodealAds.Unity.Api.Appodeal.rewardedVideoReady = true;
    }

    public void Dispose() => Assert.Empty(Host.Errors);

    /// <summary>Builds a scene with the given build index and loads it.</summary>
    protected static void Load(int buildIndex, Action build)
    {
        Host.RegisterScene(buildIndex, build);
        Host.LoadScene(buildIndex);
    }

    protected static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var g = new GameObject(name, components);
        if (parent != null) g.transform.SetParent(parent.transform);
        return g;
    }

    /// <summary>The EventSystem with the object a click selected.</summary>
    protected static void Select(GameObject selected)
    {
        if (EventSystem.current == null) new GameObject("EventSystem", typeof(EventSystem));
        EventSystem.current.SetSelectedGameObject(selected);
    }

    protected static Sprite Sprite(string name) =>
        UnityEngine.Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
}
