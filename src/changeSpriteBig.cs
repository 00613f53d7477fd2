/*
 * Blinks a UI Image between spr1 and spr2 every half second. Both branches of Update are
 * identical, so an object named "RainbowEmpty" blinks too.
 */
using UnityEngine;
using UnityEngine.UI;

public class changeSpriteBig : MonoBehaviour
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
            // Only the first countdown uses the inspector timer, and each reset is a hard-coded
            // 0.5 seconds. The first expiry re-applies spr1, so with the default timer spr2 first
            // appears at 1.0 seconds.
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
            // This matches the branch above step for step, so the name test has no effect.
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
