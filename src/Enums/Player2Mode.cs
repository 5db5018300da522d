namespace BlockPuzzle.Enums
{
    /// <summary>
    /// The second player: a human, or the CPU at three strengths (the stars a win gives).
    /// </summary>
    public enum Player2Mode
    {
        Player = 0,
        Primitive = 1,
        Normal = 2,
        Hard = 3
    }
}
