namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
    /// <summary>
    /// Connection names under which an artifact holds its files.
    /// </summary>
    public static class NamedFilesArtifactNames
    {
        public static readonly string FILE_ARTIFACT_NAME = "file";
    }
}
