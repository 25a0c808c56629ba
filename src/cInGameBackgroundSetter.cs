/*
 * Puts the current in-game background from cInGameBackgroundManager onto whichever targets are
 * assigned, each time the object is enabled: a UI Image gets the sprite and a Renderer gets the
 * sprite's texture.
 */
using UI = UnityEngine.UI;
using UnityEngine;

using ElneRex;
using ElneRex.EasyUI;

public class cInGameBackgroundSetter : MonoBehaviour {

    public UI.Image m_Image;
    public Renderer m_Renderer;
    public bool m_Blurred;


    void OnEnable()
    {
        SetupImageMaterial();
        SetupRendererMaterial();
    }

    void SetupImageMaterial()
    {
        if (m_Image == null)
            return;

        m_Image.sprite = Main.Get<cInGameBackgroundManager>().GetCurrentBackground();
    }
    void SetupRendererMaterial()
    {
        if (m_Renderer == null)
            return;

        var background = Main.Get<cInGameBackgroundManager>();

        if (background != null)
        {
            if (background.GetCurrentBackground())
            {
                // sharedMaterial is the material asset itself, so every renderer using it shows
                // this texture.
                m_Renderer.sharedMaterial.mainTexture = background.GetCurrentBackground().texture;
            }
        }
    }
   
}
