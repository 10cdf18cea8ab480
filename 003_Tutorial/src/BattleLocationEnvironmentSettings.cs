/*
 * Holds per-scene battle fog distances and mission map backgrounds as a Unity asset, and picks the
 * entry for a given scene and the current screen shape. Each scene entry stores two fog variants,
 * one for 4:3 screens and one for 16:9 screens. GetBattleFogSettings maps the screen's aspect
 * ratio onto that range and takes the nearer variant. Both lookups scan the serialized array and
 * use the first entry whose scene matches. With no match, the fog lookup logs an error and returns
 * default fog values, while the background lookup logs an error and falls back to the first
 * entry's material.
 */
using UnityEngine;
using System;
using System.Linq;

public class BattleLocationEnvironmentSettings : ScriptableObject
{
    /// <summary>
    /// These are 16/9 and 4/3, the two bounds the screen's aspect ratio is normalized between.
    /// </summary>
    private const float MAX_SCREEN_ASPECT_RATIO = 1.7777778f;
    private const float MIN_SCREEN_ASPECT_RATIO = 1.3333334f;
    [SerializeField]
    private SceneBattleFogSettings[] settings = new SceneBattleFogSettings[4];

    public BattleFogSettings GetBattleFogSettings(Scene scene)
    {
        var screenAspectRatio = (float)Screen.width / (float)Screen.height;
        // t is 0 at 4:3 and 1 at 16:9, and clamped beyond them, so portrait screens give 0.
        // Example: 1600x1000 gives 1.6, so t = (1.6 - 1.3333) / (1.7778 - 1.3333) ≈ 0.6, which
        // picks the 16:9 fog.
        var t = Mathf.Clamp01((screenAspectRatio - MIN_SCREEN_ASPECT_RATIO) / (MAX_SCREEN_ASPECT_RATIO - MIN_SCREEN_ASPECT_RATIO));

        foreach (var sceneSettings in settings)
        {
            if (sceneSettings.Scene == scene)
            {
                // The split at t = 0.5 falls at a ratio of about 1.556; screens narrower than that
                // use the 4:3 fog.
                return t < 0.5f ? sceneSettings.BattleFogSettings4X3 : sceneSettings.BattleFogSettings16X9;
            }
        }

        Logger.LogError("Can't find settings for scene " + scene);
        // A new BattleFogSettings carries the field initializer values (34/47 for preparation,
        // 18/35 for battle) as the fallback.
        return new BattleFogSettings();
    }

    public Material GetMissionMapBackgroundMaterial(Scene scene)
    {
        foreach (var sceneSettings in settings)
        {
            if (sceneSettings.Scene == scene)
            {
                return sceneSettings.MissionMapBackground;
            }
        }

        Logger.LogError("Can't find background material for scene " + scene);
        // First() throws on an empty array, so at least one entry must be configured for this
        // fallback to work.
        return settings.First().MissionMapBackground;
    }

    /// <summary>
    /// Marked Serializable so Unity shows and saves each scene's entry inside the asset.
    /// </summary>
    [Serializable]
    public class SceneBattleFogSettings
    {
        [SerializeField]
        private Scene scene;
        [SerializeField]
        private BattleFogSettings battleFogSettings4X3;
        [SerializeField]
        private BattleFogSettings battleFogSettings16X9;
        [SerializeField]
        private Material missionMapBackground;

        public Scene Scene
        {
            get
            {
                return this.scene;
            }
        }

        public BattleFogSettings BattleFogSettings4X3
        {
            get
            {
                return this.battleFogSettings4X3;
            }
        }

        public BattleFogSettings BattleFogSettings16X9
        {
            get
            {
                return this.battleFogSettings16X9;
            }
        }

        public Material MissionMapBackground
        {
            get
            {
                return this.missionMapBackground;
            }
        }
    }

    [Serializable]
    public class BattleFogSettings
    {
        /// <summary>
        /// Defaults for new entries in the inspector and for the fallback returned when a scene has
        /// no entry; the preparation and battle phases each have their own start and end distance.
        /// </summary>
        [SerializeField]
        private float preparationPhaseFogStart = 34f;
        [SerializeField]
        private float preparationPhaseFogEnd = 47f;
        [SerializeField]
        private float battlePhaseFogStart = 18f;
        [SerializeField]
        private float battlePhaseFogEnd = 35f;

        public float PreparationPhaseFogStartValue
        {
            get
            {
                return this.preparationPhaseFogStart;
            }
        }

        public float PreparationPhaseFogEndValue
        {
            get
            {
                return this.preparationPhaseFogEnd;
            }
        }

        public float BattlePhaseFogStartValue
        {
            get
            {
                return this.battlePhaseFogStart;
            }
        }

        public float BattlePhaseFogEndValue
        {
            get
            {
                return this.battlePhaseFogEnd;
            }
        }
    }
}
