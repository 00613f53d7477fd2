using UnityEngine;

/// <summary>
/// The turret's target detector, switched off and on with the turret.
/// </summary>
public class ForDetectTarget : MonoBehaviour
{
}
