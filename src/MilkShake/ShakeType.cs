/*
 * Two kinds of shake: a one-shot shake or a sustained one.
 */
namespace MilkShake
{
    public enum ShakeType
    {
        OneShot,
        Sustained,
    }
}
