namespace BlockPuzzle.Enums
{
    /// <summary>
    /// The direction of a swipe and of a brick's roll.
    /// </summary>
    public enum MovementDirection
    {
        None,
        Left,
        Top,
        Right,
        Bottom
    }
}
