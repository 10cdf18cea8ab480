/// <summary>
/// Camera navigation options that take no argument, numbered 0 to 2 by member order.
/// </summary>
public enum CameraNavigationParameterlessOption
{
    ShowDefaultScreen,
    ApplyFadeEffect,
    InstantNavigation
}
