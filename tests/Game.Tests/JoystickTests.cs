/*
 * Checks how the on-screen stick turns a drag into input, on a canvas in scene 3 whose knob rests
 * at (200, 200). The expected values fit an input equal to the drag offset divided by 150, with
 * each axis clamped to 300 pixels from the base.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class JoystickTests : GameTest
{
    Joystick stick;
    GameObject baseObject;

    void Build()
    {
        Load(3, () =>
        {
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            baseObject = Child(canvas, "JoystickBase", typeof(RectTransform));
            var knob = Child(canvas, "JoystickLeft", typeof(RectTransform));
            knob.transform.position = new Vector3(200, 200, 0);
            stick = knob.AddComponent<Joystick>();
            stick.parent = baseObject;
        });
        Host.Step();
    }

    static PointerEventData At(float x, float y) => new PointerEventData(null) { position = new Vector2(x, y) };

    [Fact]
    public void J14_DragGivesInputScaledByHalfTheArea()
    {
        Build();
        // Pressing moves the base to the press point, and the knob's later offset is measured from
        // there.
        stick.OnPointerDown(At(500, 300));
        Assert.Equal(new Vector3(500, 300, 0), baseObject.transform.position);
        // Each pointer event is paired with the same Input.mousePosition, so both sources agree on
        // where the pointer is.
        Input.mousePosition = new Vector3(500, 300, 0);
        stick.Activate();
        Assert.True(stick.isLeft);

        stick.OnDrag(At(650, 300));
        Input.mousePosition = new Vector3(650, 300, 0);
        Host.Step();
        // A 150-pixel drag to the right gives an input of exactly 1 on x.
        Assert.Equal(new Vector2(1, 0), stick.JoystickInput);

        stick.OnPointerUp(At(650, 300));
        stick.Deactivate();
        Assert.Equal(Vector2.zero, stick.JoystickInput);
        // On release the knob goes back to its build position, and the input returns to zero.
        Assert.Equal(new Vector3(200, 200, 0), stick.transform.position);
        Assert.False(stick.isLeft);
    }

    [Fact]
    public void J14_DragPastTheAreaIsClamped()
    {
        Build();
        stick.OnPointerDown(At(500, 300));
        stick.Activate();
        stick.OnDrag(At(900, -100));
        Input.mousePosition = new Vector3(900, -100, 0);
        Host.Step();
        // The (400, -400) offset clamps to (300, -300), which puts the knob at (800, 0); 300 / 150
        // then gives an input of 2 on each axis.
        Assert.Equal(new Vector3(800, 0, 0), stick.transform.position);
        Assert.Equal(new Vector2(2, -2), stick.JoystickInput);
    }
}
