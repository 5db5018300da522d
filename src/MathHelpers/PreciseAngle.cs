namespace BlockPuzzle.MathHelpers
{
    /// <summary>
    /// An angle rounded to a multiple of pi/2.
    /// </summary>
    public enum PreciseAngle
    {
        ZERO,
        P_PI2,
        P_PI,
        N_PI2,
        N_PI
    }
}
