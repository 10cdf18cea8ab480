using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;

namespace Troopers.Host
{
    /// <summary>
    /// The battle scenes' insides as the inspector and the project would set them: the battle's
    /// managers wired to each other rather than to blank placeholders, the camps' layers, and the
    /// prefabs that the battle loads from Resources (scenery segments, the soldier template, the soldier
    /// with a weapon) as blank prefabs carrying the components that the code finds on them. Pooled
    /// bullets fly on RandomCurveBulletFlight, whose flight takes a fixed time: the client gives most
    /// weapons no bullet start speed, which the prefabs' own flights ignore.
    /// </summary>
    public static partial class SceneBuilders
    {
        private static readonly Scene[] BattleScenes = { Scene.Jungle, Scene.EagleNest, Scene.Manhattan, Scene.Bangkok, Scene.Career, Scene.SevernyLane };

        /// <summary>The pooled prefabs' names that BulletsManager and HitEffectsManager ask for.</summary>
        private static readonly string[] BulletNames =
        {
            "BulletTrailBlue", "BulletTrailBrown", "BulletTrailOrange", "BulletTrailWhite", "DreddProjectile", "GatlingLaserProjectile",
            "GrenadeNapalm", "GrenadeShockingLauncher", "JavelinMissile", "Rocket", "Rocket2", "SignalGunRocket"
        };

        private static readonly string[] HitEffectNames =
        {
            "BulletMiss", "GrenadeFlashHit", "GrenadeLemonHit", "GrenadeMolotovHit", "GrenadeStunHit", "GrenadeVacuumHit", "Magnum2Hit",
            "NapalmLaucherHit", "RocketHit1", "RocketHit2", "RocketHit3", "RocketMiss", "ShockingLauncherHit", "SignalRocketHit"
        };

        private static GameObject prefabs;

        private static void RegisterBattleResources()
        {
            foreach (Scene battle in BattleScenes)
            {
                string segment = battle + "00";
                Engine.RegisterResource("Battle/Environment/Multiwave/" + battle + "/" + segment, () => Prefab(segment));
            }

            Engine.RegisterResource("Soldiers/Templates/BattleSoldierTemplate", BattleSoldierTemplate);
            Engine.RegisterResource("Battle/AirStrikeLauncher", () => Prefab("AirStrikeLauncher", typeof(AirStrikeLauncher)));
            foreach (WeaponName weapon in Enum.GetValues(typeof(WeaponName)))
            {
                string name = "SoldierWith" + weapon;
                Engine.RegisterResource("Soldiers/SoldiersWithWeapons/" + name, () => Prefab(name, typeof(Animator), typeof(SoldierAvatar), typeof(MecanimAnimLibrary), typeof(BulletLauncher)));
            }
        }

        /// <summary>
        /// The project's layers that the battle checks for, the UI camera that the overlay fades, the main
        /// camera, and the battle's managers' references to each other and to their pools' prefabs.
        /// </summary>
        private static void BuildBattleScene()
        {
            AddComponents(Built.Single(root => root.name == "UI Root"), typeof(FadingUICamera));
            var battle = Built.Single(root => root.name == "Battle");
            foreach (string layer in new[] { Camp.Attacker.ToString(), Camp.Defender.ToString(), "WalkingDead" })
            {
                LayerMask.NameToLayer(layer);
            }

            Set(battle.GetComponent<BattlePreparationModesManager>(), "soldiersCreator", battle.GetComponent<BattleSoldiersCreator>());
            var creator = battle.GetComponent<BattleSoldiersCreator>();
            Set(creator, "leftSquadSpawnPoints", SpawnPoints(battle, "LeftSpawnPoint", -5f));
            Set(creator, "rightSquadSpawnPoints", SpawnPoints(battle, "RightSpawnPoint", 15f));
            var grid = battle.GetComponent<Grid>();
            grid.SetCells(Enumerable.Range(0, grid.RowsCount * grid.ColumnsCount).Select(index =>
            {
                var cell = Add(battle, "Cell" + index, typeof(Cell)).GetComponent<Cell>();
                var coordinates = new Vector2(index % grid.ColumnsCount, index / grid.ColumnsCount);
                cell.Initialize(coordinates, grid.CellSize);
                cell.transform.position = new Vector3(coordinates.x * grid.CellSize.x, 0f, coordinates.y * grid.CellSize.y);
                return cell;
            }).ToArray());
            var environment = Get<BattleLocationEnvironmentSettings>(battle.GetComponent<BattleCameraTweenTransform>(), "battleLocationEnvironmentSettings");
            Assign(environment, "settings", BattleScenes.Select(scene => Assign(Assign(Assign(new BattleLocationEnvironmentSettings.SceneBattleFogSettings(), "scene", scene),
                "battleFogSettings4X3", new BattleLocationEnvironmentSettings.BattleFogSettings()), "battleFogSettings16X9", new BattleLocationEnvironmentSettings.BattleFogSettings())).ToArray());
            var setupView = Get<BattleSetupView>(Built.Single(root => root.name == "MenuScreens").GetComponentInChildren<BattleSetupScreen>(true), "view");
            var modes = battle.GetComponent<BattlePreparationModesManager>();
            AddComponents(Get<GameObject>(Get<ProgressMultiwaveView>(setupView, "progressMultiwaveView"), "progressPointPrefab"), typeof(WavePointView));
            Set(modes, "airStrikeButton", Get<UIConsumableAirstrikeButton>(setupView, "airStrikeButton"));
            var trooperActions = Get<TrooperActionsContextFloatingView>(modes, "trooperActionsView");
            AddComponents(Get<UITrooperCardWithHealth>(trooperActions, "trooperCard").gameObject, typeof(BlankTransition));
            ActionButtons(Get<BattleSetupActionsView>(trooperActions, "consumableActionsView"));
            foreach (var arrow in Built.SelectMany(root => root.GetComponentsInChildren<TacticArrow>(true)))
            {
                AddComponents(arrow.gameObject, typeof(MeshFilter), typeof(MeshRenderer));
            }

            // The camera's places for the set-up and for the fight's start, apart (a tween that finds the camera
            // in place leaves the camera the parent of its moving parents, which the next tween can't swap).
            foreach (string settings in new[] { "cameraSettings16X9", "cameraSettings4X3" })
            {
                var cameraSettings = Get<BattleCameraSettings>(battle.GetComponent<BattleCameraTweenTransform>(), settings);
                Get<Transform>(cameraSettings, "cameraPivotForTactics").position = new Vector3(5f, 12f, -10f);
                Get<Transform>(cameraSettings, "cameraPivotForBattleStart").position = new Vector3(5f, 8f, -6f);
            }

            var mainCamera = Root("Main Camera", typeof(Camera));
            mainCamera.tag = "MainCamera";
            var cameraManager = battle.GetComponent<BattleCameraManager>();
            var autoFocus = Get<CameraAutoFocusController>(cameraManager, "cameraAutoFocusController");
            Set(autoFocus, "normalizedPositionController", Get<AnimationNormalizedPositionController>(cameraManager, "normalizedPositionController"));
            var rotationBounds = Get<CameraYRotationBounds>(autoFocus, "rotationBlocker");
            var rotationController = Get<GameObjectYRotationController>(cameraManager, "cameraRotationController");
            Set(rotationBounds, "rotationController", rotationController);
            Set(rotationBounds, "targetCamera", mainCamera.GetComponent<Camera>());
            Set(rotationController, "rotationBlocker", rotationBounds);
            Set(Built.Single(root => root.name == "BattleEntryPoint").GetComponent<SingleWaveBattleFlowInitializer>(), "battleVisualizer", battle.GetComponent<BattleVisualizer>());
            var hint = AddComponents(Get<GameObject>(Built.Single(root => root.name == "UIHints").GetComponent<HintController>(), "hintPrefab"), typeof(Hint), typeof(LinearFlightBehaviour));
            AddComponents(Get<SpriteMesh>(Get<UISingleLineLabelWithIcons>(hint.GetComponent<Hint>(), "messageLabel"), "sprite").gameObject, typeof(MeshFilter));
            var effects = Built.Single(root => root.name == "Effects");
            Pool(effects.GetComponent<BulletsManager>(), "objectsPrefabs", BulletNames, typeof(Bullet), typeof(RandomCurveBulletFlight));
            Pool(effects.GetComponent<HitEffectsManager>(), "prefabs", HitEffectNames, typeof(BulletHitEffect));
            Pool(effects.GetComponent<SoldierVfxManager>(), "objectsPrefabs", Enum.GetNames(typeof(EffectType)).Concat(new[] { "KeenEyeLaser", "RicochetProjectileFlight" }), typeof(CachedVisualEffect), typeof(ParticlesVfx));
            foreach (var skip in Built.SelectMany(root => root.GetComponentsInChildren<CinematicSkipControl>(true)))
            {
                skip.gameObject.AddComponent<UIEventButton>();
            }
        }

        private static GameObject BattleSoldierTemplate()
        {
            var template = Prefab("BattleSoldierTemplate", typeof(BoxCollider), typeof(BattleAnimatedSoldier), typeof(BattleSoldierView));
            Set(template.GetComponent<BattleSoldierView>(), "battleAnimatedSoldier", template.GetComponent<BattleAnimatedSoldier>());
            var healthSlider = Get<UISlider>(Get<StatusBar>(template.GetComponent<BattleSoldierView>(), "statusBar"), "uiHealthSlider");
            healthSlider.foregroundWidget = Add(healthSlider.gameObject, "foreground", typeof(UISprite)).GetComponent<UISprite>();
            return template;
        }

        /// <summary>
        /// A manager's pool items as the inspector lists them: a blank prefab of each name that the manager
        /// asks its pool for (kept inactive), with the pooled component and what it finds beside it.
        /// </summary>
        private static void Pool(Component manager, string fieldName, IEnumerable<string> names, params Type[] components)
        {
            var holder = Add(manager.gameObject, fieldName);
            holder.SetActive(false);
            Set(manager, fieldName, names.Select(name =>
            {
                var prefab = Add(holder, name, components);
                var bullet = prefab.GetComponent<Bullet>();
                if (bullet != null)
                {
                    Set(bullet, "bulletFlight", prefab.GetComponent<BulletFlight>());
                }

                return Assign(new PoolItem(), "cacheObject", prefab.GetComponent<CacheObject>());
            }).ToArray());
        }

        /// <summary>The debug battle screen's camera and its buttons, wired to the presenter as the inspector does.</summary>
        private static void BuildDebugBattleButtons()
        {
            Root("UI Root", typeof(Camera), typeof(UICamera));
            var presenter = Built.Single(root => root.name == "DebugBattle").GetComponent<DebugBattlePresenter>();
            Add(presenter.gameObject, "runButton", typeof(BoxCollider), typeof(UIEventButton)).GetComponent<UIEventButton>().Click += presenter.Run;
            Add(presenter.gameObject, "runRandomButton", typeof(BoxCollider), typeof(UIEventButton)).GetComponent<UIEventButton>().Click += presenter.RunRandom;
            Add(presenter.gameObject, "defaultBattleButton", typeof(BoxCollider), typeof(UIEventButton)).GetComponent<UIEventButton>().Click += presenter.SetDefaultBattle;
        }

        /// <summary>A squad's spawn points off the grid's side, one a row.</summary>
        private static Transform[] SpawnPoints(GameObject battle, string name, float x)
        {
            return Enumerable.Range(0, 6).Select(row =>
            {
                var point = Add(battle, name + row).transform;
                point.position = new Vector3(x, 0f, row);
                return point;
            }).ToArray();
        }

        /// <summary>Sets a serialized field of an asset or a plain serializable object, as the inspector would.</summary>
        private static T Assign<T>(T target, string fieldName, object value)
        {
            target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
            return target;
        }

        /// <summary>A prefab: an object kept out of every scene (under an inactive holder that scene loads keep).</summary>
        private static GameObject Prefab(string name, params Type[] components)
        {
            if (prefabs == null)
            {
                prefabs = new GameObject("Prefabs");
                prefabs.SetActive(false);
                Object.DontDestroyOnLoad(prefabs);
            }

            return Add(prefabs, name, components);
        }
    }
}
