/*
 * Exposes three invokable actions on the pet manager: moving its visual root under this object,
 * and showing or hiding the details panel on every pet page.
 */
using ElneRex.EasyEvent;
using System.Collections.Generic;
using UnityEngine;

public class cPetVisualRootMover : InvokableListenerBehaviour
{
    public override void GetInvokeDescriptions(List<string> reference)
    {
        reference.Add("Bring Pet Visual Root");
        reference.Add("Show Pet Visual Root Details");
        reference.Add("Hide Pet Visual Root Details");
    }

    public override void Invoke(int index)
    {
        // Each case number matches the position of its description; any other index does nothing.
        switch (index)
        {
            case 0:
                {
                    ElneRex.Main.Get<cPetManager>().MoveVisualRoot(transform);
                }
                break;
            case 1:
                {
                    ElneRex.Main.Get<cPetManager>().SetVisualRootDetailsVisibility(true);
                }
                break;
            case 2:
                {
                    ElneRex.Main.Get<cPetManager>().SetVisualRootDetailsVisibility(false);
                }
                break;
        }
    }
}
