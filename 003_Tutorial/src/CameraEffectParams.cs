using UnityEngine;

/// <summary>
/// Key names for iTween argument hashtables. iTween reads only the string values, so they must stay
/// lowercase and spelled as iTween expects.
/// </summary>
public static class CameraEffectParams
{

    /// <summary>
    /// Keys for a fade effect. TEXTURE, AMOUNT and the ON_UPDATE trio appear only here, not in
    /// SmoothFOV.
    /// </summary>
    public static class Fade
    {
        public const string TEXTURE = "texture";
        public const string TARGET = "target";
        public const string AMOUNT = "amount";
        public const string TIME = "time";
        public const string DELAY = "delay";
        public const string LOOPTYPE = "looptype";
        public const string EASETYPE = "easetype";

        /// <summary>
        /// Each callback comes as a trio: the method name, the object holding it, and the argument
        /// passed to it.
        /// </summary>
        public const string ON_START = "onstart";
        public const string ON_START_TARGET = "onstarttarget";
        public const string ON_START_PARAMS = "onstartparams";

        public const string ON_UPDATE = "onupdate";
        public const string ON_UPDATE_TARGET = "onupdatetarget";
        public const string ON_UPDATE_PARAMS = "onupdateparams";

        public const string ON_COMPLETE = "oncomplete";
        public const string ON_COMPLETE_TARGET = "oncompletetarget";
        public const string ON_COMPLETE_PARAMS = "oncompleteparams";
    }

    /// <summary>
    /// Keys for tweening the camera field of view. Keys that share a name with Fade hold identical
    /// strings; FROM, TO and SPEED exist only here.
    /// </summary>
    public static class SmoothFOV
    {
        /// <summary>
        /// The GameObject to be translated/rotated/scaled.
        /// </summary>
        public const string TARGET = "target";

        /// <summary>
        /// From where will the GameObject start the tween.
        /// </summary>
        public const string FROM = "from";

        /// <summary>
        /// Where the GameObject will end at.
        /// </summary>
        public const string TO = "to";

        /// <summary>
        /// Time in seconds that the tween will take. By default it is 1 second.
        /// </summary>
        public const string TIME = "time";

        /// <summary>
        /// The speed at which the tweening takes place (in units per second). The time value will be overridden if this value is specifed.
        /// </summary>
        public const string SPEED = "speed";

        /// <summary>
        /// The time in seconds that the animation will wait before beginning.By default it is 0.
        /// </summary>
        public const string DELAY = "delay";

        /// <summary>
        /// The shape of the easing curve applied to the animation. By default it is iTween.EaseType.easeOutExpo. 
        /// <para> linear | spring | easeInQuad | easeOutQuad | easeInOutQuad | easeInCubic | easeOutCubic | easeInOutCubic |</para>
        /// <para> easeInQuart | easeOutQuart | easeInOutQuart | easeInQuint | easeOutQuint | easeInOutQuint | easeInSine |</para> 
        /// <para> easeOutSine | easeInOutSine | easeInExpo | easeOutExpo | easeInOutExpo | easeInCirc | easeOutCirc | easeInOutCirc |</para>
        /// <para> easeInBounce | easeOutBounce | easeInOutBounce | easeInBack | easeOutBack | easeInOutBack | easeInElastic |</para>
        /// <para> easeOutElastic | easeInOutElastic</para>
        /// </summary>
        public const string EASETYPE = "easetype";

        /// <summary>
        /// Specifies how the animation should loop, by default it is iTween.LoopType.none. Options are:
        /// <para> none | loop | pingPong </para>
        /// </summary>
        public const string LOOPTYPE = "looptype";

        /// <summary>
        /// A function to call when the tween has begun.
        /// </summary>
        public const string ON_START = "onstart";

        /// <summary>
        /// Specifies a delegate for where the function specified by onstart is. Useful when scripting from a third party object, or when scripting between scripts
        /// </summary>
        public const string ON_START_TARGET = "onstarttarget";

        /// <summary>
        /// An object that is passed to the onstart function. If only one value needs to be passed, it can be passed directly without being encased in an object.
        /// </summary>
        public const string ON_START_PARAMS = "onstartparams";

        /// <summary>
        /// A function to call when the tween is complete.
        /// </summary>
        public const string ON_COMPLETE = "oncomplete";

        /// <summary>
        /// Specifies a delegate for where the function specified by oncomplete is. Useful when scripting from a third party object, or when scripting between scripts.
        /// </summary>
        public const string ON_COMPLETE_TARGET = "oncompletetarget";

        /// <summary>
        /// An object that is passed to the oncomplete function. If only one value needs to be passed, it can be passed directly without being encased in an object.
        /// </summary>
        public const string ON_COMPLETE_PARAMS = "oncompleteparams";

    }
}
