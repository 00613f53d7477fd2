using UnityEngine;

/// <summary>
/// The hero's controls: the left joystick walks the hero at PlayerController.speed, the right one
/// turns it (the walk direction when the right one is free).
/// </summary>
public class Sample : MonoBehaviour
{
    public GameObject _JoystickLeft;
    public GameObject _JoystickRight;

    void Update()
    {
        Vector2 move = _JoystickLeft.GetComponent<Joystick>().JoystickInput;
        Vector2 look = _JoystickRight.GetComponent<Joystick>().JoystickInput;
        Vector3 step = new Vector3(move.x, 0f, move.y);
        transform.position += step * GetComponent<PlayerController>().speed * Time.deltaTime;
        GetComponent<Animator>().SetBool("isWalk", move != Vector2.zero);
        if (look != Vector2.zero)
        {
            transform.rotation = Quaternion.LookRotation(new Vector3(look.x, 0f, look.y));
        }
        else if (move != Vector2.zero)
        {
            transform.rotation = Quaternion.LookRotation(step);
        }
    }
}
