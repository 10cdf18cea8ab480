/*
 * Connects the medals tab view to the medal and medal part inventories. ShowView builds a new
 * MedalsComposer from both inventories on every call and passes its representations, each holding
 * a medal stack and a medal part stack, to the view. The constructor subscribes to medal selection
 * once, and a selected medal shows a localized hint in white through the UIHintController
 * singleton.
 */
using System.Collections.Generic;
using Dranera.Troopers.Client.Logic;
using Dranera.Troopers.Localization;
using Dranera.PocketStrike;

public class InventoryMedalsPresenter
{
    private InventoryMedalsView view;
    private IInventoryReadAccess<Medal> medalsInventory;
    private IInventoryReadAccess<MedalPart> medalPartsInventory;

    public InventoryMedalsPresenter(InventoryMedalsView view, IInventoryReadAccess<Medal> medalsInventory, IInventoryReadAccess<MedalPart> medalPartsInventory)
    {
        this.view = view;
        this.medalsInventory = medalsInventory;
        this.medalPartsInventory = medalPartsInventory;
        this.view.MedalSelected += View_MedalSelected;
    }

    public void ShowView()
    {
        IEnumerable<InventoryMedalRepresentationData> medalsRepresentations = GetMedalsRepresentations();
        this.view.ShowMedals(medalsRepresentations);
    }

    private IEnumerable<InventoryMedalRepresentationData> GetMedalsRepresentations()
    {
        // A new composer is built per call, so each ShowView reads both inventories as they are at
        // that moment.
        MedalsComposer medalsComposer = new MedalsComposer(this.medalsInventory, this.medalPartsInventory);
        return medalsComposer.GetMedalsRepresentations();
    }

    private void View_MedalSelected(Medal medal)
    {
        string message = HintLocUtils.GetInventoryMedalSelectedHint(medal);
        UIHintController.Instance.ShowHint(message, Constants.Colors.WHITE);
    }
}
