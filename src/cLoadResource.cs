/*
 * Loads a sprite from Resources into an Image when enabled, if the image has none, and unloads it
 * again when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class cLoadResource : MonoBehaviour 
{
    public string m_ResourcePath = string.Empty;
    public Image m_Image;
    public bool m_UnloadOnDestroy;
    
    void OnEnable()
    {
        if (m_Image != null && m_Image.sprite == null)
        {
            m_Image.sprite = Resources.Load<Sprite>(m_ResourcePath);
        }
    }

    void OnDisable()
    {
        if (m_Image != null && m_Image.sprite != null)
        {
            // Clears the material's main texture before releasing the sprite asset and emptying
            // the image, so the next enable loads the sprite afresh.
            if (m_Image.material != null && m_Image.material.mainTexture != null)
            {
                m_Image.material.mainTexture = null;
            }
            
            Resources.UnloadAsset(m_Image.sprite);

            m_Image.sprite = null;
        }
    }
}
