// The start: plays the host's part in Unity's place. It registers the scenes built in code, loads
// the splash scene, runs the frame loop and prints what the player would see.
using System;
using UnityEngine;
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
Host.RegisterScene(2, () => { });

Host.LoadScene(0);
for (int second = 1; second <= 8; second++)
{
    Host.Run(1f);
    Console.WriteLine($"t = {second} s: scene {SceneManager.GetActiveScene().buildIndex}");
}

// The first-game level is not built here yet; its exit is what writes FirstGame = "no".
if (SceneManager.GetActiveScene().buildIndex == 1) PlayerPrefs.SetString("FirstGame", "no");
// Unity saves PlayerPrefs when the application quits.
PlayerPrefs.Save();
foreach (string error in Host.Errors) Console.WriteLine(error);
