namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 39, which stores its payload as the analyzer settings. Acknowledgement only.
    /// </summary>
    class SaveAnalyzerSettings : StoredSetting
    {
        public SaveAnalyzerSettings()
            : base(39, "analyzerSettings", true)
        {
        }
    }
}
