/*
 * Switches between menu screens and keeps a history for back navigation. On Start it collects each
 * MenuScreen found on a direct child, keyed by its concrete type, and shows the configured initial
 * screen. The static helpers in MilitaryBase and Battle look a screen up by type, pass it setup
 * data and switch to it. Switching hides the previous screen and pushes it onto a stack that Back
 * pops. A single instance lives in a static field set in Awake, so these static calls work only
 * after Start has filled the screen map. UI scopes are cached by key so that callers share one
 * tracking object; they are stopped when the controller is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class MenuScreensController : MonoBehaviour
{
    private const string NO_SCREEN_SCOPE = "NO_SCREEN_SCOPE";

    public static class MilitaryBase
    {
        public static void ShowBaseOverview()
        {
            instance.ShowScreen<BaseOverviewScreen>();
        }

        public static void ShowPlayerSoldier(ISoldiersPreview soldierPreview)
        {
            // GetScreen throws InvalidCastException before ShowCurrent runs or any screen is
            // hidden, if no child carries this screen type. Setup runs here only after the switch,
            // while the army preview, squad preview and editing helpers call Setup before showing.
            var screen = instance.GetScreen<PlayerSoldierPreviewScreen>();
            soldierPreview.ShowCurrent();
            instance.ShowScreen<PlayerSoldierPreviewScreen>();
            screen.Setup(soldierPreview);
        }

        public static void ShowOpponentSoldier(ISoldiersPreview soldierPreview, ArenaOpponent opponent, IArenaOpponentsProvider opponentProvider, IArena arena)
        {
            var screen = instance.GetScreen<OpponentSoldierPreviewScreen>();
            soldierPreview.ShowCurrent();
            instance.ShowScreen<OpponentSoldierPreviewScreen>();
            screen.Setup(soldierPreview, opponent, opponentProvider, arena);
        }

        public static void ShowOpponentArmyPreviewScreen(IArenaOpponentsProvider opponentProvider, int squadPower, IArena arena)
        {
            var screen = instance.GetScreen<OpponentArmyPreviewScreen>();
            screen.Setup(opponentProvider, squadPower, arena);
            instance.ShowScreen<OpponentArmyPreviewScreen>();
        }

        public static void ShowWorkbench()
        {
            instance.ShowScreen<WorkbenchScreen>();
        }

        public static void ShowRecruitment()
        {
            instance.ShowScreen<RecruitmentScreen>();
        }

        public static void ShowPvEBattleSquadPreview(IPlayerFightingSquad fightingSquad)
        {
            var screen = instance.GetScreen<FightingSquadPreviewScreen>();
            screen.PvESetup(fightingSquad);
            instance.ShowScreen<FightingSquadPreviewScreen>();
        }

        public static void ShowPvPBattleSquadPreview(IArena arena)
        {
            // PvE and PvP previews share one FightingSquadPreviewScreen, and the setup method
            // called before showing picks the mode.
            var screen = instance.GetScreen<FightingSquadPreviewScreen>();
            screen.PvPSetup(arena);
            instance.ShowScreen<FightingSquadPreviewScreen>();
        }

        public static void ShowCampaignSelectionScreen()
        {
            // Campaign and arena selection share one MissionSelectionScreen; the mode is applied
            // after the screen is already showing.
            var screen = instance.GetScreen<MissionSelectionScreen>();
            instance.ShowScreen<MissionSelectionScreen>();
            screen.SetupForCampaignSelection();
        }

        public static void ShowArenaSelectionScreen()
        {
            var screen = instance.GetScreen<MissionSelectionScreen>();
            instance.ShowScreen<MissionSelectionScreen>();
            screen.SetupForArenaSelection();
        }

        public static void ShowMissionSelectionScreen()
        {
            // Shows the shared selection screen without calling either setup method.
            instance.ShowScreen<MissionSelectionScreen>();
        }

        public static void ShowPvEFightingSquadEditing(IPlayerFightingSquad fightingSquad, bool needToResetFightingSquad = false)
        {
            var screen = instance.GetScreen<PvEFightingSquadEditingScreen>();
            screen.Setup(fightingSquad, needToResetFightingSquad);
            instance.ShowScreen<PvEFightingSquadEditingScreen>();
        }

        public static void ShowPvPFightingSquadEditing(IArena arena)
        {
            var screen = instance.GetScreen<PvPFightingSquadEditingScreen>();
            screen.Setup(arena);
            instance.ShowScreen<PvPFightingSquadEditingScreen>();
        }

        public static void ShowTrooperList()
        {
            instance.ShowScreen<TrooperListScreen>();
        }

        public static void ShowArenaRewardsScreen(IArena arena)
        {
            var screen = instance.GetScreen<ArenaRewardsScreen>();
            screen.Setup(arena);
            instance.ShowScreen<ArenaRewardsScreen>();
        }
    }

    public static class Battle
    {
        public static void ShowMissionMapScreen()
        {
            instance.ShowScreen<MissionMapScreen>();
        }

        public static void ShowBattleVisualization()
        {
            instance.ShowScreen<BattleVisualizationScreen>();
        }

        public static void ShowBattleSetup()
        {
            instance.ShowScreen<BattleSetupScreen>();
        }

        public static void ShowBattleEndReward()
        {
            instance.ShowScreen<BattleEndRewardScreen>();
        }

        public static void ShowPvERaidFightingSquadEditing(IPlayerFightingSquad fightingSquad)
        {
            var screen = instance.GetScreen<PvERaidFightingSquadEditingScreen>();
            screen.Setup(fightingSquad);
            instance.ShowScreen<PvERaidFightingSquadEditingScreen>();
        }
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; most static members dereference it, so they require a
    /// live controller.
    /// </summary>
    private static MenuScreensController instance;
    /// <summary>
    /// Static, so the cache is not tied to one controller; OnDestroy stops every cached scope and
    /// empties it.
    /// </summary>
    private static Dictionary<string, UIScreenScope> screenScopes = new Dictionary<string, UIScreenScope>();

    [SerializeField]
    [Tooltip("Reference to the screen, which is intended to be active first of all.")]
    private MenuScreen initialScreen;

    /// <summary>
    /// One screen per concrete type: if two children carry the same type, Dictionary.Add throws
    /// while the screens are being collected.
    /// </summary>
    private Dictionary<Type, MenuScreen> menuScreens;
    private MenuScreen currentScreen;
    /// <summary>
    /// Screens that were hidden while being remembered, with the latest on top; TrimLoops keeps
    /// each screen in it at most once.
    /// </summary>
    private Stack<MenuScreen> screensStack;

    private void Awake()
    {
        SetInstance(this);
        // Because currentScreen already equals the initial screen, the SwitchToScreen call in
        // Start hides and pushes nothing and only runs Show.
        currentScreen = initialScreen;
    }

    private void Start()
    {
        // The screen map and history stack exist only from here on; a static show or back call
        // made before Start reaches null collections.
        InitializeScreens();
        ShowInitialScreen();
    }

    private void OnDestroy()
    {
        ClearUIScreenScopes();
        instance = null;
    }

    public static bool IsCameraControllerAllowed
    {
        get { return instance.currentScreen != null && instance.currentScreen.IsCameraControllerEnabled; }
    }

    public static bool IsGestureNavigationAllowed
    {
        get { return instance.currentScreen && instance.currentScreen.IsGestureNavigationAllowed; }
    }

    public static bool IsCurrentScreen<T>() where T : MenuScreen
    {
        return IsCurrentScreen(typeof(T));
    }

    public static bool IsCurrentScreen(Type screenType)
    {
        // The comparison is on the exact type, so a subclass never counts as its base, and the
        // abstract MenuScreen itself always gives false.
        if (screenType == typeof(MenuScreen))
        {
            return false;
        }

        return instance ? instance.currentScreen && instance.currentScreen.GetType() == screenType : false;
    }

    public static bool HasCurrentScreen()
    {
        return instance && instance.currentScreen;
    }

    /// <summary>
    /// Pops the last remembered screen and switches to it without remembering the screen being
    /// left. Example: A shown, then B (A pushed), then C (B pushed); Back hides C, shows B, and the
    /// stack is [A]. An empty stack does nothing.
    /// </summary>
    public static void Back()
    {
        if (instance.screensStack.Count > 0)
        {
            var screen = instance.screensStack.Pop();
            instance.SwitchToScreen(screen, false);
        }
    }

    /// <summary>
    /// Routes to the current screen's Back, which subclasses may override; the base version calls
    /// the static Back above.
    /// </summary>
    public static void ProcessBackButton()
    {
        if (HasCurrentScreen())
        {
            instance.currentScreen.Back();
        }
    }

    public static void HideCurrentScreen()
    {
        if (instance && instance.currentScreen)
        {
            var screen = instance.currentScreen;
            // currentScreen is cleared before hiding, so the hidden screen is pushed. A later Back
            // then finds no current screen to hide and just shows the popped screen.
            instance.currentScreen = null;
            instance.HideScreen(screen, true);
        }
    }

    /// <summary>
    /// Returns the cached scope for T if there is one. Several callers therefore share one object
    /// and its events. MenuScreen itself maps to AnyUIScreenScope instead of a type-specific scope.
    /// </summary>
    public static IUIScope CreateScreenScope<T>() where T : MenuScreen
    {
        string scopeKey = GetUIScopeKey<T>();

        if (screenScopes.ContainsKey(scopeKey))
        {
            return screenScopes[scopeKey];
        }

        UIScreenScope screenScope;
        if (typeof(T) == typeof(MenuScreen))
        {
            screenScope = new AnyUIScreenScope();
        }
        else
        {
            screenScope = new UIGenericScreenScope<T>();
        }

        screenScopes.Add(scopeKey, screenScope);

        return screenScope;
    }

    public static IUIScope CreateNoScreenScope()
    {
        // A fixed key gives at most one no-screen scope.
        if (screenScopes.ContainsKey(NO_SCREEN_SCOPE))
        {
            return screenScopes[NO_SCREEN_SCOPE];
        }

        var screenScope = new NoUIScreenScope();
        screenScopes.Add(NO_SCREEN_SCOPE, screenScope);

        return screenScope;
    }

    private static void SetInstance(MenuScreensController value)
    {
        // A second controller is logged as an error but still replaces the static reference.
        if (instance != null && value != null)
        {
            Logger.LogError(string.Format("There is another instance of {0} object in the scene.", typeof(MenuScreensController)), "UNGROUPED");
        }

        instance = value;
    }

    private T GetScreen<T>() where T : MenuScreen
    {
        var screen = GetScreen(typeof(T));
        return (T)(object)screen;
    }

    private MenuScreen GetScreen(Type screenType)
    {
        MenuScreen screen;
        if (!menuScreens.TryGetValue(screenType, out screen))
        {
            throw new InvalidCastException(string.Format("There is no screen of type {0}", screenType));
        }

        return screen;
    }

    private void ShowScreen(Type screenType)
    {
        var shouldRememberScreen = true;

        // When the same type is requested again, SwitchToScreen still runs. Since the target is
        // the current screen, nothing is hidden or pushed, and the base Show returns early for an
        // active screen.
        if (currentScreen && screenType == currentScreen.GetType())
        {
            Logger.Log(string.Format("Currently active screen is of the same type {0} as the one to be brought in. Do not switch screens!!", screenType), "CONTROLLERS");
            shouldRememberScreen = false;
        }

        MenuScreen screen;
        if (!menuScreens.TryGetValue(screenType, out screen))
        {
            throw new InvalidCastException(string.Format("There is no screen of type {0}", screenType));
        }

        SwitchToScreen(screen, shouldRememberScreen);
    }

    private void ShowScreen<T>() where T : MenuScreen
    {
        ShowScreen(typeof(T));
    }

    private void HideScreen(MenuScreen screen, bool rememberScreen)
    {
        screen.Hide();

        if (rememberScreen)
        {
            RememberSreen(screen);
        }
    }

    private void SwitchToScreen(MenuScreen screen, bool rememberScreen)
    {
        // The old screen is hidden before the new one is shown. Switching to the screen that is
        // already current skips hiding, so a screen never pushes itself.
        if (currentScreen && currentScreen != screen)
        {
            HideScreen(currentScreen, rememberScreen);
        }

        currentScreen = screen;
        screen.Show();
    }

    private void ShowInitialScreen()
    {
        if (initialScreen)
        {
            SwitchToScreen(initialScreen, false);
        }
    }

    /// <summary>
    /// Only direct children are scanned, and only the MenuScreen component that GetComponent
    /// returns for each child. Children without one are skipped.
    /// </summary>
    private void InitializeScreens()
    {
        var childTransform = transform;

        menuScreens = new Dictionary<Type, MenuScreen>(childTransform.childCount);
        for (int index = 0; index < childTransform.childCount; index++)
        {
            var screenObject = childTransform.GetChild(index).gameObject;
            var screen = screenObject.GetComponent<MenuScreen>();

            if (screen)
            {
                menuScreens.Add(screen.GetType(), screen);
            }
        }

        screensStack = new Stack<MenuScreen>(menuScreens.Count);
    }

    private static void ClearUIScreenScopes()
    {
        // Each scope's polling coroutine is stopped before the cache is cleared, so discarded
        // scopes raise no further events.
        foreach (var scope in screenScopes)
        {
            scope.Value.StopTracking();
        }

        screenScopes.Clear();
    }

    private static string GetUIScopeKey<T>() where T : MenuScreen
    {
        // The key is the type's full name, so every CreateScreenScope call for the same T hits the
        // same cache entry.
        return typeof(T).ToString();
    }

    private void RememberSreen(MenuScreen screen)
    {
        // Trimming first guarantees that pushing never stacks a second copy of the screen.
        TrimLoops(screen);
        screensStack.Push(screen);
    }

    /// <summary>
    /// If the screen is already on the stack, everything above it is popped, and then the screen
    /// itself. Example: bottom-to-top [A, B, C], remembering B pops C and B, leaving [A]; the push
    /// then gives [A, B], so going back from B leads to A and skips the loop through C.
    /// </summary>
    private void TrimLoops(MenuScreen screen)
    {
        if (screensStack.Contains(screen))
        {
            MenuScreen rst = null;
            while (!ReferenceEquals(rst, screen))
            {
                rst = screensStack.Pop();
            }
        }
    }
}
