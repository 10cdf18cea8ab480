using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Dranera.Unity.Common.Core;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace Troopers.Host
{
    /// <summary>
    /// The game as the host runs it on the engine stand-in: the scenes' builders registered, the first
    /// scene loaded, frames stepped at a fixed rate paced in real time (so that the server's answers
    /// arrive), and the player's fingers: a tap on an object by its name, typing into the input field, and
    /// what the active screens and pop-ups show.
    /// </summary>
    public sealed class GameSession : IDisposable
    {
        public const float FrameSeconds = 1f / 30f;

        /// <summary>The messages of NGUI's touch on an object.</summary>
        private static readonly string[] ClickMessages = { "OnPress", "OnClick", "OnSelect" };

        private readonly Stopwatch clock = Stopwatch.StartNew();
        private readonly string previousPersistentDataPath = Engine.PersistentDataPath;
        private double nextFrameMilliseconds;

        /// <summary>Registers the scenes; the game keeps its files in persistentDataPath when one is given.</summary>
        public GameSession(string persistentDataPath = null)
        {
            if (persistentDataPath != null)
            {
                Engine.PersistentDataPath = persistentDataPath;
            }

            SceneBuilders.RegisterAll();
        }

        /// <summary>The server stand-in started in-process, or null (the game then calls its configured address).</summary>
        public GameServerHost Server { get; private set; }

        public string SceneName
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        /// <summary>Starts the server stand-in in-process on a free port and points the client at it.</summary>
        public void StartServer()
        {
            Server = new GameServerHost();
            Server.Start(GameServerHost.GetFreePort());
            Environment.SetEnvironmentVariable(WebApiConnections.UrlOverrideVariable, Server.Url);
        }

        /// <summary>Starts the game: the first scene loads on the next frame.</summary>
        public void Launch()
        {
            SceneManager.LoadScene(Scene.Initialization.ToString());
        }

        /// <summary>Quits the game: every object goes (the server and the persistent data stay).</summary>
        public void Quit()
        {
            Engine.Reset();
        }

        /// <summary>One frame, no earlier than its time comes.</summary>
        public void Step()
        {
            Engine.Step(FrameSeconds);
            nextFrameMilliseconds = Math.Max(nextFrameMilliseconds + FrameSeconds * 1000, clock.ElapsedMilliseconds - 100);
            int wait = (int)(nextFrameMilliseconds - clock.ElapsedMilliseconds);
            if (wait > 0)
            {
                Thread.Sleep(wait);
            }
        }

        public void Wait(float seconds)
        {
            for (float waited = 0f; waited < seconds; waited += FrameSeconds)
            {
                Step();
            }
        }

        /// <summary>Runs frames until the condition holds (true) or the time is up (false).</summary>
        public bool RunUntil(Func<bool> condition, float timeoutSeconds = 20f)
        {
            for (float waited = 0f; !condition(); waited += FrameSeconds)
            {
                if (waited > timeoutSeconds)
                {
                    return false;
                }

                Step();
            }

            return true;
        }

        /// <summary>
        /// The finger on the shown object of that name. An object that takes NGUI's clicks gets one, between a
        /// touch that comes down for a frame and lifts (what finger gestures see); a blank placeholder stands for
        /// the prefab, which would have a collider: one is added where there is none. Any other object that a
        /// camera shows is touched where that camera shows it (the camera of an interactive object first). With
        /// no object of that name, the immediate-mode GUI's button of that text, drawn the last frame, is pressed.
        /// A name such as "PopupShop/closeButton" picks the object inside an object of that name.
        /// </summary>
        public bool Tap(string objectName)
        {
            GameObject target = ShownObjects().FirstOrDefault(go => PathEndsWith(go.transform, objectName.Split('/')));
            if (target == null)
            {
                if (Engine.PressGuiButton(objectName))
                {
                    Step();
                    return true;
                }

                Log("No shown object is named " + objectName + ".");
                return false;
            }

            Vector3 seenAt;
            if (!TakesClicks(target) && TrySeenAt(target, out seenAt))
            {
                Finger(seenAt, seenAt, 0);
                return true;
            }

            if (target.GetComponent<Collider>() == null)
            {
                target.AddComponent<BoxCollider>();
            }

            Engine.SetTouches(new Touch { position = new Vector2(Screen.width / 2f, Screen.height / 2f), phase = TouchPhase.Began });
            Step();
            bool clicked = UICamera.Tap(target);
            Engine.SetTouches();
            Step();
            return clicked;
        }

        /// <summary>
        /// The finger drags the shown object upwards and lets go over the shown target object (NGUI's drag
        /// and drop); names as Tap's. An object that takes no NGUI touch, shown by a camera (as Tap finds it),
        /// is dragged by the finger from where it is shown to where the target is.
        /// </summary>
        public bool Drag(string objectName, string targetName)
        {
            GameObject item = ShownObjects().FirstOrDefault(go => PathEndsWith(go.transform, objectName.Split('/')));
            GameObject target = ShownObjects().FirstOrDefault(go => PathEndsWith(go.transform, targetName.Split('/')));
            if (item == null || target == null)
            {
                Log("No shown object is named " + (item == null ? objectName : targetName) + ".");
                return false;
            }

            Vector3 from, to;
            if (!TakesClicks(item) && TrySeenAt(item, out from) && TrySeenAt(target, out to))
            {
                Finger(from, to, 10);
                return true;
            }

            foreach (GameObject blank in new[] { item, target }.Where(go => go.GetComponent<Collider>() == null))
            {
                // A blank placeholder gets the collider that its prefab would have.
                blank.AddComponent<BoxCollider>();
            }

            bool dragged = UICamera.Drag(item, new Vector2(0f, Screen.height / 4f), target);
            Step();
            return dragged;
        }

        /// <summary>
        /// Types into the selected input field, or else the only shown one; "\n" submits. With no input
        /// field shown, the keys go to the immediate-mode GUI's text area (the editor's debug fields).
        /// </summary>
        public bool Type(string text)
        {
            UIInput input = UIInput.selection;
            if (input == null)
            {
                var shown = ShownObjects().Select(go => go.GetComponent<UIInput>()).Where(i => i != null && i.enabled).ToList();
                if (shown.Count == 0)
                {
                    Engine.TypeKeys(text);
                    Step();
                    return true;
                }

                input = shown.Count == 1 ? shown[0] : null;
            }

            if (input == null)
            {
                Log("No input field is selected: tap one first.");
                return false;
            }

            input.Insert(text);
            return true;
        }

        /// <summary>The phone's back key (the keyboard's Escape), pressed for a frame.</summary>
        public void Back()
        {
            Engine.SetKey(KeyCode.Escape, true);
            Step();
            Engine.SetKey(KeyCode.Escape, false);
            Step();
        }

        /// <summary>
        /// The app loses the focus and regains it that many seconds later: no frame runs meanwhile, and the
        /// clocks move on (the server's as the game knows it, and the in-process server stand-in's).
        /// </summary>
        public void Away(float seconds)
        {
            Engine.SetFocus(false);
            TimeSpan absence = TimeSpan.FromSeconds(seconds);
            if (Server != null)
            {
                Server.ClockShift += absence;
            }

            ServerTime.UpdateServerDeltaTime(ServerTime.UtcNow + absence, TimeSpan.Zero);
            Engine.SetFocus(true);
            Step();
        }

        /// <summary>The active screens and pop-ups (and other shown objects) with their visible labels and their buttons, and the immediate-mode GUI's buttons.</summary>
        public string DescribeScreen()
        {
            var text = new StringBuilder("Scene " + SceneName + Environment.NewLine);
            foreach (var panel in ShownObjects().GroupBy(Owner))
            {
                var labels = panel.Select(go => go.GetComponent<UILabel>()).Where(l => l != null && l.isVisible && l.text.Length > 0).Select(l => "\"" + l.text + "\"").ToList();
                var buttons = panel.Where(go => go.GetComponent<IUIEventControl>() != null || go.GetComponent<UIButton>() != null).Select(go => go.name).ToList();
                var inputs = panel.Where(go => go.GetComponent<UIInput>() != null).Select(go => go.name).ToList();
                if (labels.Count + buttons.Count + inputs.Count > 0)
                {
                    text.AppendLine(Describe(panel.Key));
                    text.AppendLine("  labels: " + string.Join(" ", labels));
                    text.AppendLine("  buttons: " + string.Join(", ", buttons));
                    if (inputs.Count > 0)
                    {
                        text.AppendLine("  inputs: " + string.Join(", ", inputs));
                    }
                }
            }

            if (Engine.GuiButtons.Count > 0)
            {
                text.AppendLine("GUI buttons: " + string.Join(", ", Engine.GuiButtons.Select(button => button.Trim())));
            }

            return text.ToString();
        }

        /// <summary>Ends the game, stops the in-process server and gives the engine back its data folder.</summary>
        public void Dispose()
        {
            Engine.Reset();
            Engine.PersistentDataPath = previousPersistentDataPath;
            if (Server != null)
            {
                Server.Stop();
                Environment.SetEnvironmentVariable(WebApiConnections.UrlOverrideVariable, null);
                Server = null;
            }
        }

        /// <summary>The finger comes down at a screen point (pixels), moves to the other in that many frames and lifts.</summary>
        private void Finger(Vector2 from, Vector2 to, int moves)
        {
            for (int i = 0; i <= moves; i++)
            {
                Engine.SetTouches(new Touch { position = Vector2.Lerp(from, to, i / Math.Max(1f, moves)), phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
                Step();
            }

            Engine.SetTouches();
            Step();
        }

        /// <summary>One of the object's scripts takes NGUI's press, click or selection.</summary>
        private static bool TakesClicks(GameObject go)
        {
            return go.GetComponents<MonoBehaviour>().Any(script => ClickMessages.Any(message =>
            {
                for (Type type = script.GetType(); type != null; type = type.BaseType)
                {
                    if (type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
                    {
                        return true;
                    }
                }

                return false;
            }));
        }

        /// <summary>
        /// The screen point where a camera other than the UI's shows the object (its collider's centre): first the
        /// camera that the object's camera linker names (on it, a child or an ancestor: its interactive object's),
        /// then the scene's cameras (roots), then the other ones.
        /// </summary>
        private static bool TrySeenAt(GameObject go, out Vector3 screenPoint)
        {
            var collider = go.GetComponent<Collider>();
            Vector3 position = collider != null ? collider.bounds.center : go.transform.position;
            var linkers = go.GetComponentsInParent<CameraLinker>(false).Concat(Enumerable.Range(0, go.transform.childCount)
                .Select(i => go.transform.GetChild(i).GetComponent<CameraLinker>()).Where(linker => linker != null));
            var cameras = Engine.AllObjects.Select(other => other.GetComponent<Camera>()).Where(camera => camera != null).OrderBy(camera => camera.transform.parent != null);
            foreach (Camera camera in linkers.Select(linker => linker.Camera).Concat(cameras))
            {
                if (camera != null && camera.isActiveAndEnabled && camera.GetComponent<UICamera>() == null)
                {
                    Vector3 viewport = camera.WorldToViewportPoint(position);
                    if (viewport.z > camera.nearClipPlane && viewport.x >= 0f && viewport.x <= 1f && viewport.y >= 0f && viewport.y <= 1f)
                    {
                        screenPoint = camera.WorldToScreenPoint(position);
                        return true;
                    }
                }
            }

            screenPoint = Vector3.zero;
            return false;
        }

        /// <summary>The active objects that are not inside a hidden menu screen or pop-up.</summary>
        private static IEnumerable<GameObject> ShownObjects()
        {
            return Engine.AllObjects.Where(go => go.activeInHierarchy && IsShown(Owner(go)));
        }

        /// <summary>The object bears the last name, and its ancestors the others in that order.</summary>
        private static bool PathEndsWith(Transform transform, string[] names)
        {
            if (transform.name != names[names.Length - 1])
            {
                return false;
            }

            int i = names.Length - 2;
            for (Transform t = transform.parent; t != null && i >= 0; t = t.parent)
            {
                if (t.name == names[i])
                {
                    i--;
                }
            }

            return i < 0;
        }

        /// <summary>The menu screen or pop-up that the object belongs to, else its root.</summary>
        private static GameObject Owner(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.GetComponent<MenuScreen>() != null || t.GetComponent<Popup>() != null)
                {
                    return t.gameObject;
                }
            }

            return go.transform.root.gameObject;
        }

        private static bool IsShown(GameObject owner)
        {
            var screen = owner.GetComponent<MenuScreen>();
            var popup = owner.GetComponent<Popup>();
            return (screen == null || screen.IsActive) && (popup == null || popup.IsActive);
        }

        private static string Describe(GameObject owner)
        {
            if (owner.GetComponent<MenuScreen>() != null)
            {
                return "screen " + owner.name;
            }

            return owner.GetComponent<Popup>() != null ? "popup " + owner.name : owner.name;
        }

        private static void Log(string message)
        {
            Engine.LogWriter.WriteLine(message);
        }
    }
}
