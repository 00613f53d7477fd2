using UnityEngine;

/// <summary>
/// A cash pickup; money 0 means a random amount is rolled when it is picked up.
/// </summary>
public class ForAmmoAndHealth : MonoBehaviour
{
    public int money;
}
