namespace BlockPuzzle.Enums
{
    /// <summary>
    /// How a brick stands: upright on one block, or lying over two blocks to the right or to the bottom.
    /// </summary>
    public enum BrickState
    {
        Vertical = 0,
        HorzRight = 1,
        HorzBottom = 2
    }
}
