/*
 * Animates a camera's field of view with iTween. SmothFOVCameraEffect rewrites the caller's
 * hashtable: it gives the tween a generated name, removes the target camera, and routes the update
 * and complete callbacks to the camera's game object. A caller's own completion callback is moved
 * into a nested table. Launch adds a TweenCameraFOV component, which sets fieldOfView on each
 * update, forwards the stored completion message and then destroys itself. Interrupt stops the
 * named tween and removes that component.
 */
using System.Collections;

using UnityEngine;

public sealed class SmothFOVCameraEffect : CameraEffect
{
    /// <summary>
    /// Base passed to GenerateUniqName. Interrupt later hands the resulting name to
    /// iTween.StopByName.
    /// </summary>
    private const string EFFECT_TWEEN_NAME_PATTERN = "CAMERA_SMOOTHING_FOV";

    private Hashtable parameters;
    private string name;
    private Camera target;
    private TweenCameraFOV tweenComponent;

    private Hashtable onCompleteParams;

    public SmothFOVCameraEffect(Hashtable args)
    {
        SetupParameters(args);
    }

    public override void Launch()
    {
        // target stays null when SetupParameters rejected the arguments, and then Launch does
        // nothing.
        if (target != null)
        {
            TweenCameraFOV tween = target.gameObject.AddComponent<TweenCameraFOV>();
            iTween.ValueTo(target.gameObject, parameters);
            tweenComponent = tween;
        }
    }

    public override void Interrupt()
    {
        // stop iTween 
        iTween.StopByName(this.name);

        // finalization of the game object component:
        if (tweenComponent != null)
        {
            tweenComponent.CleanUp();
            tweenComponent = null;
        }
    }

    private void SetupParameters(Hashtable args)
    {
        // The caller's table is edited in place, so that table should not be reused for another
        // effect.
        parameters = args;
        name = GenerateUniqName(EFFECT_TWEEN_NAME_PATTERN);
        if (parameters.Contains("name"))
        {
            parameters.Remove("name");
        }

        parameters.Add("name", name);

        // from and to must be present as well as target. If any of them is missing, the effect
        // stays inert and the callback rerouting below is skipped.
        bool ok = parameters.Contains("target") && parameters.Contains("from") && parameters.Contains("to");
        if (ok)
        {
            target = (Camera)parameters["target"];
            parameters.Remove("target");
        }
        else
        {
            Logger.LogWarning("Target camera for FOV tween not set.", "CAMERA");
            return;
        }

        onCompleteParams = new Hashtable();
        // The caller's completion callback is kept only when both oncomplete and oncompletetarget
        // are given. HandleFOVComplete reads the nested table back to forward the message.
        if (parameters.Contains("oncomplete") && parameters.Contains("oncompletetarget"))
        {
            onCompleteParams.Add("oncomplete", parameters["oncomplete"]);
            onCompleteParams.Add("oncompletetarget", parameters["oncompletetarget"]);

            parameters.Remove("oncomplete");
            parameters.Remove("oncompletetarget");
            if (parameters.Contains("oncompleteparams"))
            {
                onCompleteParams.Add("oncompleteparams", parameters["oncompleteparams"]);
                parameters.Remove("oncompleteparams");
            }
        }

        parameters.Add("oncomplete", "HandleFOVComplete");
        parameters.Add("oncompletetarget", target.gameObject);
        if (onCompleteParams != null)
        {
            parameters.Add("oncompleteparams", onCompleteParams);
        }

        if (parameters.Contains("onupdate"))
        {
            parameters.Remove("onupdate");
        }

        if (parameters.Contains("onupdatetarget"))
        {
            parameters.Remove("onupdatetarget");
        }

        // iTween.ValueTo calls HandleFOVUpdate on the camera object with each interpolated value.
        parameters.Add("onupdate", "HandleFOVUpdate");
        parameters.Add("onupdatetarget", target.gameObject);
    }
}

public sealed class TweenCameraFOV : MonoBehaviour
{
    private Camera targetCamera;

    private Camera TargetCamera
    {
        get
        {
            // The camera is looked up on the first update. If the object has no Camera, the
            // component destroys itself.
            if (!targetCamera)
            {
                targetCamera = gameObject.GetComponent<Camera>();
                if (!targetCamera)
                {
                    Logger.LogWarning("Target camera for FOV tween not set.", "CAMERA");
                    Destroy(this);
                }
            }
            return targetCamera;
        }
    }

    public void CleanUp()
    {
        Destroy(this);
    }

    private void HandleFOVUpdate(float currentFov)
    {
        TargetCamera.fieldOfView = currentFov;
    }

    private void HandleFOVComplete(Hashtable tweenHash)
    {
        if (tweenHash.Contains("oncompletetarget") && tweenHash.Contains("oncomplete"))
        {
            // oncompleteparams is cast to UnityEngine.Object, so the caller's parameter must be of
            // that kind.
            GameObject targetObj = (GameObject)tweenHash["oncompletetarget"];
            string messageName = tweenHash["oncomplete"] as string;
            if (tweenHash.Contains("oncompleteparams"))
            {
                UnityEngine.Object messageParams = (UnityEngine.Object)tweenHash["oncompleteparams"];
                targetObj.SendMessage(messageName, messageParams, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                targetObj.SendMessage(messageName, SendMessageOptions.DontRequireReceiver);
            }
        }
        // cleanup the tween:
        CleanUp();
    }
}
