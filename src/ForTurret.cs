using UnityEngine;

/// <summary>
/// The store's turret; LevelController switches it off while wild raiders are on the level.
/// </summary>
public class ForTurret : MonoBehaviour
{
}
