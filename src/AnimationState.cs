// The player's animation states, which ShitSonicController plays.
public enum AnimationState
{
    idle,
    jog,
    run,
    spin
}
