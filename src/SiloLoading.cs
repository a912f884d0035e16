using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fill goes back and forth between 0 and 1, adding speed every frame. Because it is not scaled
/// by deltaTime, the rate depends on frame rate.
/// </summary>
public class SiloLoading : MonoBehaviour
{
    public Image loader;
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        loader.fillAmount = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (loader.fillClockwise)
        {
            loader.fillAmount += speed;
            if (loader.fillAmount>=1)
            {
                loader.fillClockwise = false;
            }
        }
        else
        {
            loader.fillAmount -= speed;
            if (loader.fillAmount <= 0)
            {
                loader.fillClockwise = true;
            }
        }
    }
}
