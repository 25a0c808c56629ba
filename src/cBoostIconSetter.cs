using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class cBoostIconSetter : MonoBehaviour {

    public List<Sprite> m_Sprites = new List<Sprite>();

	// manager script to update the icon of a booster based on a set sprite list.
    private void OnEnable()
    {
        // Check object exists
        Image imageGO = gameObject.GetComponent<Image>();
        if( imageGO == null )
        {
            return;
        }

        // Check sprite exists
        Sprite sprite = GetBoostSprite();
        if (sprite == null)
            return;

        // Set sprite, change size
        imageGO.sprite = sprite;
        RectTransform rect = GetComponent<RectTransform>();
        // Resize to the sprite's native pixel size.
        if (rect)
            rect.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
    }

    private Sprite GetBoostSprite()
    {
        // The booster enum value indexes m_Sprites directly, so the list must follow enum order; a
        // value past the end throws.
        return m_Sprites[(int)ElneRex.Main.Get<cBoosterManager>().GetBoosterToBuy()];
    }
}
