/*
 * Flashes a sprite between spr1 and spr2, swapping every newTimer seconds, except on an object
 * named "RainbowEmpty", which stays on spr1.
 */
using UnityEngine;

public class changePersent : MonoBehaviour
{
    public Sprite spr1;
    public Sprite spr2;
    SpriteRenderer spriteRenderer;

    bool change;
    public float timer = 0.5f;
    public float newTimer = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        this.spriteRenderer = transform.GetComponent<SpriteRenderer>();
        this.spriteRenderer.sprite = spr1;
    }

    // Update is called once per frame
    void Update()
    {
        if (this.transform.name != "RainbowEmpty")
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                // The first expiry sets spr1 again, which Start already showed, so with both
                // timers at 0.5, spr2 first appears after 1.0 seconds.
                if (!change)
                {
                    this.spriteRenderer.sprite = spr1;
                    change = true;
                    timer = this.newTimer;
                }
                else
                {
                    this.spriteRenderer.sprite = spr2;
                    change = false;
                    timer = this.newTimer;
                }
            }
        }
    }
}
