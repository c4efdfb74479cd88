/*
 * Phases of a shake: fading in, sustained, fading out, or stopped.
 */
namespace MilkShake
{
    public enum ShakeState
    {
        FadingIn,
        Sustained,
        FadingOut,
        Stopped,
    }
}
