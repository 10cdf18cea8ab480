/*
 * Holds the current equipment sale slots and a countdown timer taken from server data, and asks
 * the server for fresh sale progress when the countdown completes. Update replaces the timer, then
 * the slot list, then raises ProgressUpdated. A successful sync calls Update again, so the cycle
 * repeats. The countdown reaches a scheduler through GetRunnables.
 */
using System;
using Dranera.Troopers.Unity.Scheduler;
using System.Collections.Generic;
using Dranera.Unity.Common.Core;

public sealed class EquipmentSaleProgress : IHasRunnables
{
    public event Action ProgressUpdated;

    /// <summary>
    /// Seconds, turned into a TimeSpan for each new countdown.
    /// </summary>
    private const float TIMER_MAX_SYNC_TIME = 2;
    private readonly IPlayerComponent playerComponent;
    private readonly EquipmentSaleProvider equipmentSaleProvider;

    private List<EquipmentSaleSlotData> equipmentSaleSlots;
    private CountdownTimer timer;
    /// <summary>
    /// The list returned by GetRunnables is cleared and refilled rather than replaced, so anyone
    /// holding the reference sees only the latest countdown.
    /// </summary>
    private readonly List<IRunnable> runnablesCache = new List<IRunnable>(1);

    public EquipmentSaleProgress(IPlayerComponent playerComponent, IArmy army, IInventoryReadAccess<EquipmentItem> equipmentInventory)
    {
        this.playerComponent = playerComponent;
        this.equipmentSaleSlots = new List<EquipmentSaleSlotData>();
        this.equipmentSaleProvider = new EquipmentSaleProvider(army, equipmentInventory);
    }

    public ITimer Timer
    {
        // Before the first Update there is no countdown, so every read returns a new SimpleTimer.
        get { return timer ?? (ITimer)new SimpleTimer(); }
    }

    public List<EquipmentSaleSlotData> EquipmentSaleSlots
    {
        get { return equipmentSaleSlots; }
    }

    public EquipmentSaleProvider EquipmentSaleProvider
    {
        get { return equipmentSaleProvider; }
    }

    public void Update(EquipmentSaleProgressData equipmentSaleProgressData)
    {
        UpdateTimer(equipmentSaleProgressData.Timer);
        UpdateEquipmentSaleSlots(equipmentSaleProgressData.Slots);
        OnProgressUpdated();
    }

    public IEnumerable<IRunnable> GetRunnables()
    {
        return runnablesCache;
    }

    private void UpdateTimer(SimpleTimer simpleTimer)
    {
        runnablesCache.Clear();

        this.timer = new CountdownTimer(simpleTimer, TimeSpan.FromSeconds(TIMER_MAX_SYNC_TIME));
        this.timer.ProcessCompleted += CountdownTimer_ProcessCompleted;
        runnablesCache.Add(this.timer);
    }

    private void UpdateEquipmentSaleSlots(IEnumerable<EquipmentSaleSlotData> slots)
    {
        // Clears and refills the same list instance, so a list obtained from EquipmentSaleSlots
        // stays current.
        equipmentSaleSlots.Clear();
        equipmentSaleSlots.AddRange(slots);
    }

    private void SendSynchronizeEquipmnetSaleProgressRequest()
    {
        IAsyncOperation<EquipmentSaleProgressSynchronizedEventArgs> operation = this.playerComponent.SynchronizeEquipmenSaleProgress();
        operation.Succeeded += Operation_Succeeded;
        operation.Send();
    }

    private void Operation_Succeeded(EquipmentSaleProgressSynchronizedEventArgs e)
    {
        this.Update(e.EquipmentSaleProgressData);
    }

    private void CountdownTimer_ProcessCompleted(Runnable e)
    {
        SendSynchronizeEquipmnetSaleProgressRequest();
    }

    private void OnProgressUpdated()
    {
        Action handler = ProgressUpdated;
        if (handler != null)
        {
            handler();
        }
    }
}
