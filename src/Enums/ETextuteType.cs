namespace BlockPuzzle.Enums
{
    /// <summary>
    /// Indexes into TextureModelManager.DebugTextures.
    /// </summary>
    public enum ETextuteType
    {
        Flash = 5
    }
}
