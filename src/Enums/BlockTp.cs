namespace BlockPuzzle.Enums
{
    /// <summary>
    /// The cell of a level: a hole, a block, a start block; 1 to 10 are blocks that always hold that number.
    /// </summary>
    public enum BlockTp
    {
        Empty = 0,
        Standard = 11,
        Start1 = 12,
        Start2 = 13
    }
}
