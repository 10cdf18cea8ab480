/*
 * Plays an environment SFX at this transform at random intervals while active. After each play it
 * draws the next wait between minPeriod and maxPeriod.
 */
using UnityEngine;

public class EnvironmentPeriodicalSfxTrigger : MonoBehaviour
{
    [SerializeField]
    private AudioKeys.EnvironmentSfx sfxKey = AudioKeys.EnvironmentSfx.None;

    [SerializeField]
    private float minPeriod = 2.0F;

    [SerializeField]
    private float maxPeriod = 20.0F;

    [SerializeField]
    private bool isActive = true;

    private float lastTimeTriggered = 0.0F;

    private float nextRandomDelta = 0.0F;

    public bool IsActive
    {
        get
        {
            return this.isActive;
        }
        set
        {
            this.isActive = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        this.lastTimeTriggered = Time.time;
        this.nextRandomDelta = UnityEngine.Random.Range(this.minPeriod, this.maxPeriod);
    }

    // Update is called once per frame
    void Update()
    {
        // Time keeps counting while the trigger is inactive: with a wait of 5 and IsActive
        // switched back on 12 seconds after the last play, the sound fires on the very next frame.
        if (this.isActive && Time.time - this.lastTimeTriggered > this.nextRandomDelta)
        {
            this.lastTimeTriggered = Time.time;
            this.nextRandomDelta = UnityEngine.Random.Range(this.minPeriod, this.maxPeriod);

            PersistentGenericSingleton<AudioController>.Instance.PlayEnvironmentSfx(this.sfxKey, transform);
        }
    }
}
