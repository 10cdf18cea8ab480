/*
 * Scene singleton that owns the player's three soldier displays: reserve slots, the fighting squad
 * row and the rookie display. It switches each one on and off with the menu screens. Awake builds
 * the reserve and fighter controllers from serialized slots. Start shows the reserve, hides the
 * rookies and binds each display to a composite UI scope. From then on, entering a scope shows
 * that scope's soldiers and leaving it hides them. An army update re-applies show or hide to every
 * display according to whether its scope is active.
 */
using System;
using System.Collections.Generic;
using Dranera.Architecture.Trace;
using Dranera.Unity.Extensions;
using Dranera.UnityTrace;
using UnityEngine;

public sealed class PlayerSoldiersDisposition : Singleton<PlayerSoldiersDisposition>
{
    [Tooltip("Slots of player's fighters.")]
    [SerializeField]
    private ControlledSoldierSlot[] fightersSlots;

    [Tooltip("Slots of player's reserve soldiers.")]
    [SerializeField]
    private List<SoldierSlot> reserveSoldiersSlots;

    [Tooltip("Soldier rearrangement controller.")]
    [SerializeField]
    private SoldierRearrangementController rearrangementController;

    [Tooltip("Object visualizing player's rookies.")]
    [SerializeField]
    private RookieVizualization rookieVisualization;


    /// <summary>
    /// Keyed by the scope instances built in RegisterDispositionsScopes, so lookups in EnterUIScope
    /// and ExitUIScope find a controller only through those same objects. Null until Start has run.
    /// </summary>
    private Dictionary<UICompositeScope, ISoldiersDispositionController> dispositionsScopes;

    public ISoldiersDispositionController ReserveSoldiersDisposition
    {
        get
        {
            return reserveSoldiersDisposition;
        }
    }

    public PlayerFightersSlotsController FightersDisposition
    {
        get
        {
            return fightersDisposition;
        }
    }

    public RookieVizualization RookieVisualization
    {
        get
        {
            return rookieVisualization;
        }
    }

    ISoldiersDispositionController reserveSoldiersDisposition;
    PlayerFightersSlotsController fightersDisposition;

    private IArmy Army
    {
        get
        {
            return GameContext.Game.Player.Army;
        }
    }

    protected override void Awake()
    {
        // base.Awake runs first. Both controllers are then created here, so they exist before
        // Start and before other objects' Start methods read the properties above.
        base.Awake();

        // The reserve controller gets the army once, here. Only the Updated subscription below
        // uses the Army property again.
        reserveSoldiersDisposition = new PlayerReserveSoldiersSlotsController(reserveSoldiersSlots, Army);
        fightersDisposition = new PlayerFightersSlotsController(fightersSlots, rearrangementController);
    }

    private void Start()
    {
        // The reserve slots are filled at startup, and the rookie display starts hidden, before
        // any scope events are wired.
        ReserveSoldiersDisposition.ShowSoldiers();
        rookieVisualization.HideSoldiers();
        RegisterDispositionsScopes();
    }

    private void OnEnable()
    {
        // OnEnable and OnDisable subscribe and unsubscribe in pairs, so disabling the object stops
        // army refreshes.
        Army.Updated += Army_Updated;
    }

    private void OnDisable()
    {
        Army.Updated -= Army_Updated;
    }

    /// <summary>
    /// Inspector context-menu action. It fills the first reserve controller found in the scope
    /// dictionary and stops, so it needs Start to have built that dictionary.
    /// </summary>
    [ContextMenu("Fill Reserve Slots")]
    private void FillAllReserveSlots()
    {
        foreach (var pair in dispositionsScopes)
        {
            var reserveDisposition = pair.Value as PlayerReserveSoldiersSlotsController;
            if (reserveDisposition != null)
            {
                reserveDisposition.DebugFillAll();
                return;
            }
        }
    }

    private void RegisterDispositionsScopes()
    {
        // Capacity 3 matches the three displays. The rookie visualization is registered as a
        // disposition controller directly.
        dispositionsScopes = new Dictionary<UICompositeScope, ISoldiersDispositionController>(3)
        {
            { GetReserveSoldiersVisualizationScope(), ReserveSoldiersDisposition },
            { GetFightersVisualizationScope(), FightersDisposition },
            { GetRookiesVisualizationScope(), rookieVisualization }
        };

        foreach (var pair in dispositionsScopes)
        {
            // Copying the key into a loop-local variable gives each pair of lambdas its own scope
            // to look up.
            var uiScope = pair.Key;
            uiScope.Entered += () => EnterUIScope(uiScope);
            uiScope.Exit += () => ExitUIScope(uiScope);
        }
    }

    private void EnterUIScope(UICompositeScope scope)
    {
        var controller = this.dispositionsScopes[scope];
        controller.ShowSoldiers();
    }

    private void ExitUIScope(UICompositeScope scope)
    {
        var controller = this.dispositionsScopes[scope];
        controller.HideSoldiers();
    }

    private UICompositeScope GetRookiesVisualizationScope()
    {
        // The recruitment screen scope is passed as the second argument, with the no-screen and
        // soldier preview scopes as the first.
        IUIScope mainScope = MenuScreensController.CreateScreenScope<RecruitmentScreen>();
        IUIScope[] subscopes =
        {
            MenuScreensController.CreateNoScreenScope(),
            MenuScreensController.CreateScreenScope<PlayerSoldierPreviewScreen>()
        };

        return new UICompositeScope(subscopes, new[] { mainScope });
    }

    private UICompositeScope GetFightersVisualizationScope()
    {
        // The fighter preview and the PvE and PvP editing screens form the second argument. The
        // PvE and PvP editing screens also appear in the reserve scope's second argument.
        IUIScope[] fightersAvailabilityScopes =
        {
            MenuScreensController.CreateScreenScope<FightingSquadPreviewScreen>(),
            MenuScreensController.CreateScreenScope<PvEFightingSquadEditingScreen>(),
            MenuScreensController.CreateScreenScope<PvPFightingSquadEditingScreen>()
        };
        IUIScope[] reserveSoldiersVisualizationScopes =
        {
            MenuScreensController.CreateNoScreenScope(),
            MenuScreensController.CreateScreenScope<PlayerSoldierPreviewScreen>()
        };

        return new UICompositeScope(reserveSoldiersVisualizationScopes, fightersAvailabilityScopes);
    }


    private UICompositeScope GetReserveSoldiersVisualizationScope()
    {
        // The second argument here lists the no-screen state, the base overview and both squad
        // editing screens.
        IUIScope[] reserveSoldiersAvailabilityScopes =
        {
            MenuScreensController.CreateNoScreenScope(),
            MenuScreensController.CreateScreenScope<BaseOverviewScreen>(),
            MenuScreensController.CreateScreenScope<PvEFightingSquadEditingScreen>(),
            MenuScreensController.CreateScreenScope<PvPFightingSquadEditingScreen>()
        };

        // The soldier preview and trooper list screens form the first argument.
        IUIScope[] reserveSoldiersVisualizationScopes =
        {
            MenuScreensController.CreateScreenScope<PlayerSoldierPreviewScreen>(),
            MenuScreensController.CreateScreenScope<TrooperListScreen>()
        };

        return new UICompositeScope(reserveSoldiersVisualizationScopes, reserveSoldiersAvailabilityScopes);
    }

    /// <summary>
    /// An army change refreshes every registered display: displays with an active scope are
    /// rebuilt, and all others are cleared.
    /// </summary>
    private void Army_Updated()
    {
        foreach (var dispositionScope in dispositionsScopes)
        {
            if (dispositionScope.Key.IsActive)
            {
                dispositionScope.Value.ShowSoldiers();
            }
            else
            {
                dispositionScope.Value.HideSoldiers();
            }
        }
    }
}
