/*
 * Visual root of the pet screen. It keeps a map from pet index to selection page, which
 * cPetManager fills through PushTemplate and reads through GetTemplate. It registers cPetManager
 * on initialisation and unregisters it on teardown, and it exposes two invokable actions for
 * events.
 */
using ElneRex.EasyEvent;
using ElneRex.EasyUI;
using ElneRex.Store;
using System.Collections.Generic;
using UnityEngine;

public class cPetVisualRoot : cBaseVisualRoot, IInvokable
{
    public cSnapScrollRect m_PetScrollRect;
    private Dictionary<int, cPetSelectionContainer> m_Pets;

    /// <summary>
    /// The order of descriptions matches the case numbers in Invoke: 0 shows the active pet's page,
    /// and 1 resyncs all pages.
    /// </summary>
    public void GetInvokeDescriptions(List<string> reference)
    {
        reference.Add("Select Active Pet");
        reference.Add("Sync Pages");
    }

    public void Invoke(int index)
    {
        switch (index)
        {
            case 0:
                {
                    ElneRex.Main.Get<cStickerManager>().DoPageAction(cStickerBookPageHandler.PageAction.ShowActivePetPage);
                }
                break;
            case 1:
                {
                    ElneRex.Main.Get<cPetManager>().SyncPages();
                }
                break;
        }
    }

    protected override void OnInitialise()
    {
        this.RegisterManager<cPetManager>();
    }

    protected override void OnDeinitialise()
    {
        this.UnregisterManager<cPetManager>();
    }

    /// <summary>
    /// The map is created on first use, and pushing an index that already has a page replaces it.
    /// </summary>
    public void PushTemplate(int index, cPetSelectionContainer visual)
    {
        if (m_Pets == null)
        {
            m_Pets = new Dictionary<int, cPetSelectionContainer>();
        }
        m_Pets[index] = visual;
    }

    /// <summary>
    /// Returns null for unknown indices and before any page has been pushed.
    /// </summary>
    public cPetSelectionContainer GetTemplate(int index)
    {
        if (m_Pets == null || !m_Pets.ContainsKey(index))
        {
            return null;
        }
        return m_Pets[index];
    }

    public int GetNumPetsRegistered()
    {
        if (m_Pets == null)
        {
            return 0;
        }
        return m_Pets.Count;
    }

}
