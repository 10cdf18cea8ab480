/*
 * Drives flashing of a set of widgets from the periodic animation base. Each value the base
 * computes arrives in SetValue and, depending on the inspector-chosen mode, either becomes every
 * widget's alpha or moves each widget's color from its original saturation and brightness toward
 * white. Original colors are captured once in Awake, so brightness flashing always works relative
 * to the colors the widgets had at that moment, whatever the values at playback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dranera.Utils.Unity
{
    /// <summary>
    /// Provides periodical flashing (changing of alpha or brightness/value) of objects.
    /// </summary>
    public sealed class UIPeriodicalFlashing : UIPeriodicalControlAnimation
    {
        [SerializeField]
        private FlashingMode mode;

        [SerializeField]
        private UIWidget[] sprites;

        /// <summary>
        /// Keyed by widget and filled in Initialize, so a widget listed twice in sprites makes
        /// Dictionary.Add throw.
        /// </summary>
        private Dictionary<UIWidget, SpriteSettings> spritesPresets = new Dictionary<UIWidget, SpriteSettings>();

        #region Unity lifecycle
        
        protected override void Awake()
        {
            // Without the base call the playback state stays null and the base Update fails on its
            // first frame.
            base.Awake();

            Initialize();
        }

        #endregion

        #region Private & protected section
        
        private void Initialize()
        {
            foreach (UIWidget sprite in sprites)
            {
                // This snapshot is the fixed reference for brightness mode; color changes made
                // later by other code are not picked up.
                Color color = sprite.color;
                HSBColor hsb = HSBColor.FromColor(color);
                SpriteSettings presetSettings = new SpriteSettings(color, hsb);
                spritesPresets.Add(sprite, presetSettings);
            }
        }

        protected override void SetValue(float value)
        {
            switch (mode)
            {
                case FlashingMode.Alpha:
                    SetAlphaValue(value);
                    break;

                case FlashingMode.Brightness:
                    SetBrightnessValue(value);
                    break;
            }
        }

        private void SetAlphaValue(float alphaValue)
        {
            foreach (UIWidget sprite in sprites)
            {
                // The value is written unchanged, so a curve output of 0.5 gives every widget
                // alpha 0.5.
                sprite.alpha = alphaValue;
            }
        }

        private void SetBrightnessValue(float brightnessValue)
        {
            foreach (KeyValuePair<UIWidget, SpriteSettings> item in spritesPresets)
            {
                var sprite = item.Key;
                var presetSettings = item.Value;

                // Value 0 restores the preset, value 1 gives saturation 0 and brightness 1
                // (white); for example preset s 0.8, b 0.6 at value 0.5 gives s 0.4, b 0.8.
                // Mathf.Lerp clamps values outside 0 to 1.
                float saturation = Mathf.Lerp(presetSettings.Hsb.s, 0f, brightnessValue);
                float valueBrightness = Mathf.Lerp(presetSettings.Hsb.b, 1f, brightnessValue);

                // Hue and alpha come from the preset, so only saturation and brightness flash.
                sprite.color = HSBColor.ToColor(new HSBColor(presetSettings.Hsb.h, saturation, valueBrightness, presetSettings.Color.a));
            }
        }

        #endregion

        #region Nested classes
        
        private class SpriteSettings
        {
            public SpriteSettings(Color color, HSBColor hsb)
            {
                Color = color;
                Hsb = hsb;
            }

            public Color Color { get; private set; }

            public HSBColor Hsb { get; private set; }
        }

        private enum FlashingMode
        {
            Alpha,
            Brightness
        }
        #endregion

    }
}
