namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 37: the stored analyzer settings payload (setting "analyzerSettings").
    /// </summary>
    class AnalyzerSettings : StoredSetting
    {
        public AnalyzerSettings()
            : base(37, "analyzerSettings", false)
        {
        }
    }
}
