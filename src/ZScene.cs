/*
 * Starts loading the scene at build index 2 asynchronously on wake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ZScene : MonoBehaviour
{
    void Awake()
    {
        SceneManager.LoadSceneAsync(2);
    }

}
