/*
 * Draws an on-screen debug and build info overlay with Unity's immediate-mode GUI, as a persistent
 * singleton. Awake caches the build string, scales the battle window rectangle to the screen and
 * hides the FPS counter. When debug info is on, Awake also listens to Unity's log so that errors
 * flash a red marker. Each OnGUI pass uses demo mode and DebugConfiguration flags to choose which
 * panels to draw. These are the build version, authorization buttons, a battle debug window with a
 * scene button, and a button to unregister push notifications.
 */
using System;
using Dranera.Unity;
using Dranera.Unity.Common.Core;
using UnityEngine;

public sealed class  BuildInfoView :  PersistentGenericSingleton<BuildInfoView> 
{
  /// <summary>
  /// Reference resolution the start rectangle is authored for; SetupUiScale divides the real screen
  /// size by these values.
  /// </summary>
  private const int PATTERN_SCREEN_HEIGHT = 768;
  private const int PATTERN_SCREEN_WIDTH = 1024;
  private const int ERROR_INDICATION_TIME = 2;
  [SerializeField]
  private GameObject fpsCounter;
  [SerializeField]
  private Rect battleConfigWindowStartRect = new Rect(200f, 10f, 100f, 40f);
  [SerializeField]
  private bool allowDrag = true;
  /// <summary>
  /// Shared plain style with a white background, so DrawRect can tint it to any color through
  /// GUI.backgroundColor.
  /// </summary>
  private static GUIStyle textureStyle;
  private GUIStyle style;
  private string serverName;
  private string buildVersion;
  private DebugConfiguration debugConfigInstance;
  private string buildInfo;
  private bool smoothTimescale;
  private bool demoMode;
  private float uiWidthMultiplier = 1f;
  private float uiHeightMultiplier = 1f;
  private bool isErrorIndicationActive;

  protected override void Awake()
  {
    base.Awake();
    BuildInfoView.textureStyle = new GUIStyle()
    {
      normal = {
        background = Texture2D.whiteTexture
      }
    };
    this.debugConfigInstance = DebugConfiguration.Instance;
    if (!this.debugConfigInstance.ShowDebugInfo)
      this.fpsCounter.SetActive(false);
    this.SetupUiScale();
    this.serverName = ConfigurationManager<AppConfiguration>.Configuration.WebApiConnections.ActiveConnectionName;
    this.buildVersion = this.GetBuildVersion();
    // The base URL is left empty here because ShowBuildVersion appends the current server URL on
    // every draw.
    this.buildInfo = string.Format("Server: {0}. Version: {1}. Base Url: ", (object) this.serverName, (object) this.buildVersion);
    if (!DebugConfiguration.Instance.ShowDebugInfo)
      return;
    // The handler is subscribed only when debug info is shown, which is also the only case in
    // which ShowErrorIndicator is drawn.
    Application.logMessageReceived += new Application.LogCallback(this.LogHandler);
  }

  private void OnGUI()
  {
    // GUI.skin can only be read inside OnGUI, so the label style is built lazily here rather than
    // in Awake.
    if (this.style == null)
      this.SetupStyle();
    // In demo mode the DebugConfiguration flags are ignored, and only the build line and
    // authorization buttons appear.
    if (this.demoMode)
    {
      this.ShowBuildVersion();
      this.ShowAuthorizationDebug();
    }
    else
    {
      if (DebugConfiguration.Instance.ShowDebugInfo)
      {
        this.ShowBattleDebug();
        this.ShowAuthorizationDebug();
        this.ShowErrorIndicator();
      }
      if (DebugConfiguration.Instance.ShowBuildVersion)
        this.ShowBuildVersion();
      if (!DebugConfiguration.Instance.ShowPushNotificationsInfo)
        return;
      GUILayout.BeginArea(new Rect((float) (Screen.width - 200), 36f, 150f, 24f));
      if (GUILayout.Button("Unreg Push Notif-s"))
        PersistentGenericSingleton<PushNotificationsRegistrator>.Instance.UnregisterForRemoteNotifications();
      GUILayout.EndArea();
    }
  }

  private void ShowErrorIndicator()
  {
    if (!this.isErrorIndicationActive)
      return;
    this.DrawRect(new Rect((float) (Screen.width - 520), (float) (Screen.height - 40), 50f, 40f), Color.red);
  }

  /// <summary>
  /// Example: on a 2048x1536 screen both multipliers are 2, so the default rectangle (200, 10, 100,
  /// 40) becomes (400, 20, 200, 80).
  /// </summary>
  private void SetupUiScale()
  {
    this.uiWidthMultiplier = (float) Screen.width / PATTERN_SCREEN_WIDTH;
    this.uiHeightMultiplier = (float) Screen.height / PATTERN_SCREEN_HEIGHT;
    this.battleConfigWindowStartRect.width *= this.uiWidthMultiplier;
    this.battleConfigWindowStartRect.x *= this.uiWidthMultiplier;
    this.battleConfigWindowStartRect.height *= this.uiHeightMultiplier;
    this.battleConfigWindowStartRect.y *= this.uiHeightMultiplier;
  }

  private void SetupStyle()
  {
    this.style = new GUIStyle(GUI.skin.label);
    this.style.normal.textColor = Color.white;
    this.style.alignment = TextAnchor.MiddleCenter;
  }

  private string GetBuildVersion()
  {
    return string.Format("{0}[{1}]", (object) BuildVersionProvider.GetBuildVersion(), (object) ConfigurationManager<AppConfiguration>.Configuration.Version);
  }

  private void ShowBuildVersion()
  {
    GUI.Label(new Rect(20f, (float) (Screen.height - 18), (float) Screen.width, 100f), this.buildInfo + GameContext.Game.ServerUrl);
  }

  private void ShowBattleDebug()
  {
    // GUI.Window returns the rectangle after any drag, and storing it back keeps the window where
    // the user left it. Without dragging allowed, a bare toggle is drawn at the same spot.
    if (this.allowDrag)
      this.battleConfigWindowStartRect = GUI.Window(10, this.battleConfigWindowStartRect, new GUI.WindowFunction(this.BattleConfigurationWindow), "Battle");
    else
      this.debugConfigInstance.BattleDebugMode = GUI.Toggle(this.battleConfigWindowStartRect, this.debugConfigInstance.BattleDebugMode, "Debug mode");

    GUILayout.BeginArea(new Rect(0, Screen.height - 18, 200, 18));
    if (GUILayout.Button("Battle debug scene"))
      PersistentGenericSingleton<SceneLoadingController>.Instance.LoadScene(Scene.DebugBattle);
    GUILayout.EndArea();
  }

  private void ShowAuthorizationDebug()
  {
    GUILayout.BeginArea(new Rect((float) (Screen.width - 200), (float) (Screen.height - 18), 200f, 18f));
    if (GUILayout.Button("Delete token"))
      AuthorizationContext.ResetToken();
    GUILayout.EndArea();
    GUILayout.BeginArea(new Rect((float) (Screen.width - 420), (float) (Screen.height - 18), 200f, 18f));
    if (GUILayout.Button("Relogin"))
      GameContext.Game.RefreshState();
    GUILayout.EndArea();
  }

  /// <summary>
  /// The previous background color is restored afterward so that later GUI calls are not tinted.
  /// </summary>
  private void DrawRect(Rect position, Color color, GUIContent content = null)
  {
    Color backgroundColor = GUI.backgroundColor;
    GUI.backgroundColor = color;
    GUI.Box(position, content ?? GUIContent.none, BuildInfoView.textureStyle);
    GUI.backgroundColor = backgroundColor;
  }

  /// <summary>
  /// Offers fixed speed buttons. After SMOOTH is pressed, it shows instead a vertical slider from 0
  /// to 5 that writes Time.timeScale on every GUI pass.
  /// </summary>
  private void ShowTimeScaleButtons()
  {
    GUILayout.BeginArea(new Rect(0, Screen.height / 2f - 100, 120, 220));
    GUILayout.Label(string.Format("Time Scale: {0}", Time.timeScale.ToString("F2")));

    if (GUILayout.Button(" SMOOTH ")) smoothTimescale = !smoothTimescale;

    if (!smoothTimescale)
    {
      if (GUILayout.Button("  0.1x  "))
        Time.timeScale = 0.1f;
      
      if (GUILayout.Button("  0.5x  "))
        Time.timeScale = 0.5f;
      
      if (GUILayout.Button("  1x  "))
        Time.timeScale = 1.0f;
      
      if (GUILayout.Button("  2x  "))
        Time.timeScale = 2.0f;
      
      if (GUILayout.Button("  3x  "))
        Time.timeScale = 3.0f;
      
      if (GUILayout.Button("  5x  "))
        Time.timeScale = 5.0f;

      if (GUILayout.Button("  10x  "))
        Time.timeScale = 10f;
    }
    else
    {
      GUILayout.Space(10);
      GUILayout.BeginHorizontal();
      GUILayout.Space(30);
      Time.timeScale = GUILayout.VerticalSlider(Time.timeScale, 0f, 5f, GUILayout.Height(150), GUILayout.Width(100)); 
      GUILayout.EndHorizontal();
    }

    GUILayout.EndArea();
  }

  private void BattleConfigurationWindow(int windowId)
  {
    // The toggle spans the window width and 30 percent of its height, offset below the title bar.
    Rect position = new Rect(10, 20, this.battleConfigWindowStartRect.width, this.battleConfigWindowStartRect.height * 0.3f);
    this.debugConfigInstance.BattleDebugMode = GUI.Toggle(position, this.debugConfigInstance.BattleDebugMode, "Debug mode");
    // A drag area covering the whole screen makes any part of the window draggable.
    GUI.DragWindow(new Rect(0, 0, Screen.width, Screen.height));
  }
  
  /// <summary>
  /// Errors, exceptions and asserts start the indicator; warnings and plain log messages are
  /// ignored.
  /// </summary>
  private void LogHandler(string logString, string stackTrace, LogType type)
  {
    switch (type)
    {
      case LogType.Error:
      case LogType.Exception:
      case LogType.Assert:
        this.ActivateErrorIndication();
        break;
    }
  }
  
  /// <summary>
  /// While an indication is active, further errors are ignored, so a burst of errors gives one
  /// flash rather than restarting the timer. The sequence sets the flag, waits
  /// ERROR_INDICATION_TIME, then clears it.
  /// </summary>
  private void ActivateErrorIndication()
  {
    if (this.isErrorIndicationActive)
      return;
    ExecutingAction[] actions = new ExecutingAction[]
    {
      new FunctionalityAction(() => this.isErrorIndicationActive = true),
      new WaitForSecondsAction(ERROR_INDICATION_TIME),
      new FunctionalityAction(() => this.isErrorIndicationActive = false)
    };
    ExecutingAction.CreateSequence(actions).Execute();
  }
}
