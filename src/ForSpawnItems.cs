using UnityEngine;

/// <summary>
/// A shelf spot where an item can be spawned; isEmpty marks it free.
/// </summary>
public class ForSpawnItems : MonoBehaviour
{
    public bool isEmpty = true;
}
