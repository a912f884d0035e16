/*
 * Counts down on screen through five freeze sprites, changing once per second, then destroys its
 * own object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FreezeItem : MonoBehaviour
{
    public Image img;
    int index;
    float timing;
    Sprite[] spriteArr;
    // Use this for initialization
    void Start()
    {
        index = 0;
        timing = 1;
        spriteArr = new Sprite[5];
        spriteArr[0] = SpriteManager.Get("freeze_5");
        spriteArr[1] = SpriteManager.Get("freeze_4");
        spriteArr[2] = SpriteManager.Get("freeze_3");
        spriteArr[3] = SpriteManager.Get("freeze_2");
        spriteArr[4] = SpriteManager.Get("freeze_1");
        img.sprite = spriteArr[0];   //预制件的初始图
    }

    // Update is called once per frame
    void Update()
    {
        timing -= Time.deltaTime;
        // Tracing it: freeze_1 appears at 4 s, index reaches 5 at 5 s with the sprite kept, and
        // the next expiry at 6 s destroys the object.
        if (timing <= 0 && index >= spriteArr.Length)
        {
            Destroy(gameObject);
            return;
        }
        if (timing <= 0)
        {
            timing = 1;
            index++;
            if (index >= spriteArr.Length)
            {
                return;
            }
            img.sprite = spriteArr[index];
            // Resizes the image to the new sprite, since the five sprites may differ in size.
            img.SetNativeSize();
        }
    }

}
