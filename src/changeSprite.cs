/*
 * Blinks a UI Image between spr1 and spr2 every half second. Both branches of Update do the same
 * thing, so an object named "RainbowEmpty" blinks like any other.
 */
using UnityEngine;
using UnityEngine.UI;

public class changeSprite : MonoBehaviour
{
    public Sprite spr1;
    public Sprite spr2;
    Image image;

    bool change;
    public Sprite sprStart;
    public float timer = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        this.image = transform.GetComponent<Image>();
        this.image.sprite = spr1;
    }

    // Update is called once per frame
    void Update()
    {
        if (this.transform.name != "RainbowEmpty")
        {
            // The inspector timer sets only the delay before the first swap, and every later
            // period is a fixed 0.5 seconds. That first swap re-applies spr1, so spr2 first shows
            // at timer + 0.5 seconds.
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                if (!change)
                {
                    this.image.sprite = spr1;
                    change = true;
                    timer = 0.5f;
                }
                else
                {
                    this.image.sprite = spr2;
                    change = false;
                    timer = 0.5f;
                }
            }
        }
        else
        {
            // This is the same countdown as the branch above, so the name check does not change
            // behaviour.
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                if (!change)
                {
                    this.image.sprite = spr1;
                    change = true;
                    timer = 0.5f;
                }
                else
                {
                    this.image.sprite = spr2;
                    change = false;
                    timer = 0.5f;
                }
            }
        }
    }
}
