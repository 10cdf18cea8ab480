/*
 * Accumulates elapsed time and returns 0.5 times -0.5(cos 2πx − 1), where x is the elapsed
 * fraction. This is zero at start and end; e.g. x = 0.5 gives 1 × 0.5 = 0.5.
 */
using UnityEngine;


public class SpeedCalculator
{
    private const float ANIMATION_SPEED_FACTOR = 0.5f;
    private readonly float animationDuration;
    private float timePassed;

    public SpeedCalculator(float animTime)
    {
        animationDuration = animTime;
        timePassed = 0;
    }

    public float CalculateSpeed(float deltaTime)
    {
        timePassed += deltaTime;
        var normalizedTime = SineInOut(timePassed/animationDuration);

        return normalizedTime*ANIMATION_SPEED_FACTOR;
    }

    private float SineInOut(float x)
    {
        return -0.5f*(Mathf.Cos(Mathf.PI*2*x) - 1);
    }
}
