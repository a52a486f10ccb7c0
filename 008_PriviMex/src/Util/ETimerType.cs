/*
 * Two timing modes, Timer and Stopwatch, stored as the ints 0 and 1.
 */
namespace PriviMex.Util
{
    public enum ETimerType : int
    {
        Timer = 0,
        Stopwatch = 1
    }
}
