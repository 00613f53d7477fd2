/*
 * Drives an on-screen joystick knob from pointer events and turns its offset into a two-axis
 * input. OnPointerDown records the touch point as startPos and moves the knob and its parent
 * there, and OnDrag keeps the knob within TouchAria of that point. Update, once Activate has set
 * isAction and the mouse has moved, turns the knob position into JoystickInput. OnPointerUp
 * returns knob and parent to the position captured in Start and zeroes the output.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerUpHandler, IDragHandler, IPointerDownHandler
{
    /// <summary>
    /// How far the knob may move from startPos on each axis, in screen pixels; half of this
    /// distance maps to an input of 1.
    /// </summary>
    [SerializeField] [Tooltip("The Touch Aria.")] public Vector2 TouchAria = new Vector2(300, 300);
    [SerializeField] [HideInInspector] public Vector3 startPos;
    [SerializeField] [Tooltip("Call to get output on other code.")] public Vector2 JoystickInput;
    [SerializeField] [HideInInspector] public Vector3 last;
    [SerializeField] public bool isRotate;
    [SerializeField] public bool isMove;
    [SerializeField] public bool isAction;
    [SerializeField] public GameObject parent;

    private Vector3 newPos;
    private float deltax;
    private float deltay;
    private Vector3 delta;
    [SerializeField] [HideInInspector] public RectTransform tempTrans;
    [SerializeField] [HideInInspector] public Vector2 tempStart;
    /// <summary>
    /// World position of the knob at Start; OnPointerUp snaps both the knob and its parent back to
    /// it.
    /// </summary>
    [SerializeField] [HideInInspector] public Vector2 nullPos;

    public bool isRight;
    public bool isLeft;
    Vector3 startMouse;
    Vector3 endMouse;
    float distance;
    Camera cam;
    /// <summary>
    /// Sets the side flags from the object name and records the mouse point that Update measures
    /// movement against; it uses cam, so it needs Start to have run first.
    /// </summary>
    public void Activate()
    {
        if (transform.name == "JoystickRight")
        {
            this.isRight = true;
        }
        if (transform.name == "JoystickLeft")
        {
            this.isLeft = true;
        }
        isAction = true;
        startMouse = cam.ViewportToScreenPoint(Input.mousePosition);
    }
    public void Deactivate()
    {
        this.isRight = false;
        this.isLeft = false;
        isAction = false;
    }
    void Start()
    {
        tempTrans = transform.GetComponent<RectTransform>();
        tempStart = transform.GetComponent<RectTransform>().anchoredPosition;
        nullPos = transform.GetComponent<RectTransform>().position;
        cam = Camera.main;
    }
    
    void Update()
    {
        endMouse = cam.ViewportToScreenPoint(Input.mousePosition);
        // Input is recomputed only while isAction is set and the mouse is away from the point
        // recorded by Activate.
        distance = Vector2.Distance(startMouse, endMouse);
        if (distance > 0 & isAction)
        {
            UpdateVirtualAxes(transform.position);
        }
    }

    // For becoming the “appexiate” Input.
    public void UpdateVirtualAxes(Vector3 value)
    {
        // Both axes end up as (position - startPos) divided by half of TouchAria, with y negated
        // here and x negated at the output. With a TouchAria of 300, a knob 150 px right of start
        // gives x = 1, and the clamp in OnDrag caps each axis at 2.
        delta = startPos - value;
        delta.y = -delta.y;
        delta.x /= (TouchAria.x / 2);
        delta.y /= (TouchAria.y / 2);
        JoystickInput = new Vector2(-delta.x, delta.y);
    }
    public void OnDrag(PointerEventData data)
    {

        newPos = Vector3.zero;

        deltax = data.position.x - startPos.x;
        // The clamp bounds are floored to whole pixels, so a TouchAria of 300.7 allows offsets up
        // to ±300.
        deltax = Mathf.Clamp(deltax, -Mathf.FloorToInt(TouchAria.x), Mathf.FloorToInt(TouchAria.x));
        newPos.x = deltax;

        deltay = data.position.y - startPos.y;
        deltay = Mathf.Clamp(deltay, -Mathf.FloorToInt(TouchAria.y), Mathf.FloorToInt(TouchAria.y));
        newPos.y = deltay;

        // startPos comes from a 2D pointer position, so its z is 0 and the knob is placed at depth
        // 0.
        transform.position = new Vector3(startPos.x + newPos.x, startPos.y + newPos.y, startPos.z + newPos.z);

    }


    public void OnPointerUp(PointerEventData data)
    {
        // isAction is left as it is, so clearing it still needs Deactivate.
        transform.position = nullPos;
        parent.GetComponent<RectTransform>().position = nullPos;
        JoystickInput = new Vector2(0f, 0f);
    }


    public void OnPointerDown(PointerEventData data)
    {
        tempTrans = transform.GetComponent<RectTransform>();
        tempStart = transform.GetComponent<RectTransform>().anchoredPosition;
        // The press point becomes the centre that OnDrag clamps around and that UpdateVirtualAxes
        // measures from.
        startPos = data.position;
        tempTrans.position = data.position;
        parent.GetComponent<RectTransform>().position = data.position;
    }
}
