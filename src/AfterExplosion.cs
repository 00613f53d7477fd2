using UnityEngine;

/// <summary>
/// A scorch mark left by a blast; isTNT marks the bigger one.
/// </summary>
public class AfterExplosion : MonoBehaviour
{
    public bool isTNT;
}
