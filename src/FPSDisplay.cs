using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows frames per second in the Text of the canvas's first child.
/// </summary>
public class FPSDisplay : MonoBehaviour
{
    void Update()
    {
        transform.GetChild(0).GetComponent<Text>().text = Mathf.RoundToInt(1f / Time.unscaledDeltaTime) + " FPS";
    }
}
