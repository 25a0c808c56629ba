/*
 * Exposes a single invokable entry; invoking it with any index forwards to
 * cTutorialManager.OnPopupFinished, notifying the manager's listeners.
 */
using ElneRex;
using ElneRex.EasyEvent;
using System.Collections.Generic;

public class cTutorialPopupNotification : InvokableBehaviour
{
    public override void GetInvokeDescriptions(List<string> reference)
    {
        reference.Add("Notify Tutorial Popup is Finished");
    }

    public override void Invoke(int index)
    {
        Main.Get<cTutorialManager>().OnPopupFinished();
    }
}
