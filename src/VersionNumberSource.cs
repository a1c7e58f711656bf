namespace StandardCatalogue
{
    /// <summary>
    /// Where the version label takes its text from (resource constVersionSource).
    /// </summary>
    public enum VersionNumberSource
    {
        ResourcesOnly,
        DatabaseOnly,
        DatabaseResourcesFallback,
        Both,
        None
    }
}
