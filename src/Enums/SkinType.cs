namespace BlockPuzzle.Enums
{
    /// <summary>
    /// The look of the bricks and the blocks.
    /// </summary>
    public enum SkinType
    {
        Marble = 0,
        Wood = 1,
        Color = 2
    }
}
