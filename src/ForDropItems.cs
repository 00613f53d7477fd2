using UnityEngine;

/// <summary>
/// An item's dropping part, removed when item physics is off (Physic is not "yes").
/// </summary>
public class ForDropItems : MonoBehaviour
{
}
