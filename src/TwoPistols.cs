using UnityEngine;

/// <summary>
/// The two-pistol weapon; secondPistol is the left-hand gun with its own muzzle effect.
/// </summary>
public class TwoPistols : MonoBehaviour
{
    public GameObject secondPistol;
}
