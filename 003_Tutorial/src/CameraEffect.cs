/*
 * Defines camera effects that can be launched and interrupted. The fade effect turns an iTween
 * parameter table into a camera fade whose tween gets a generated name, so Interrupt stops exactly
 * that tween.
 */
using System;

public abstract class CameraEffect
{
    public abstract void Launch();
    public abstract void Interrupt();

    protected CameraEffect() { }

    /// <summary>
    /// Appends the current local time in round-trip ("o") format to the pattern, giving names such
    /// as "CAMERA_FADE: " followed by the timestamp.
    /// </summary>
    protected virtual string GenerateUniqName(string pattern)
    {
        DateTime now = DateTime.Now;
        string name = string.Format(pattern + ": {0}", now.ToString("o"));
        return name;
    }
}

public sealed class FadeCameraEffect : CameraEffect
{
    private const string EFFECT_TWEEN_NAME_PATTERN = "CAMERA_FADE";

    private System.Collections.Hashtable parameters;
    private string name;
    private UnityEngine.Texture2D texture;
    private UnityEngine.Camera target;
    /// <summary>
    /// Replaced by the target camera's depth when the parameters contain a target.
    /// </summary>
    private int depth = iTween.Defaults.cameraFadeDepth;

    public FadeCameraEffect(System.Collections.Hashtable hash)
    {
        SetupParameters(hash);
    }

    public override void Launch()
    {
        // Adds the fade overlay with the extracted texture and depth first; CameraFadeTo then
        // tweens that overlay using the remaining parameters.
        iTween.CameraFadeAdd(texture, depth);
        iTween.CameraFadeTo(parameters);
    }

    public override void Interrupt()
    {
        iTween.StopByName(name);
    }

    /// <summary>
    /// Changes the caller's hashtable in place. Any given name is replaced by a generated one, and
    /// texture and target are moved out into fields so that only tween settings reach CameraFadeTo.
    /// </summary>
    private void SetupParameters(System.Collections.Hashtable hash)
    {
        parameters = hash;

        name = GenerateUniqName(EFFECT_TWEEN_NAME_PATTERN);
        if (parameters.Contains("name")) {
            parameters.Remove("name");
        }
        parameters.Add("name", name);

        if (parameters.Contains("texture")) {
            texture = (UnityEngine.Texture2D)parameters["texture"];
            parameters.Remove("texture");
        }

        if (parameters.Contains("target")) {
            target = (UnityEngine.Camera)parameters["target"];
            parameters.Remove("target");
            // Camera depth is a float; the cast truncates it toward zero.
            depth = (int)target.depth;
        }
    }
}
