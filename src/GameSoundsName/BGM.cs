namespace GameSoundsName
{
    /// <summary>
    /// Names of the clips in Resources/Sounds/BGM.
    /// </summary>
    public static class BGM
    {
        public const string DEFAULT = "bgm_default";
    }
}
