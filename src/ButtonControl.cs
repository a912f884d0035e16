/*
 * Swaps the Image's sprite between light and dark variants as the pointer enters and leaves, with
 * left or right artwork chosen by buttonid. While the sprite is the selected-mode sprite, hovering
 * leaves it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonControl : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Zero selects the left-mode sprites; any other value selects the right-mode ones.
    /// </summary>
    public int buttonid;

    private Image image;

    void Start()
    {
        this.image = this.GetComponent<Image>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (this.image.sprite == SpriteManager.Get("supply_mode_select"))
        {
            return;
        }
        if (this.buttonid == 0)
        {
            this.image.sprite = SpriteManager.Get("supply_leftmode_light");
        }
        else
        {
            this.image.sprite = SpriteManager.Get("supply_rightmode_light");
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Same guard as on enter, so leaving does not darken a selected button.
        if (this.image.sprite == SpriteManager.Get("supply_mode_select"))
        {
            return;
        }
        if (this.buttonid == 0)
        {
            this.image.sprite = SpriteManager.Get("supply_leftmode_dark");
        }
        else
        {
            this.image.sprite = SpriteManager.Get("supply_rightmode_dark");
        }
    }
}
