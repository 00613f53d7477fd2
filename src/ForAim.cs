using UnityEngine;

/// <summary>
/// The hero's aiming, enabled once the weapons and aim points are set up.
/// </summary>
public class ForAim : MonoBehaviour
{
}
