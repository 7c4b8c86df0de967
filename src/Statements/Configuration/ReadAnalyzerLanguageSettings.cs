namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 49: one byte, the stored Language value (setting "language").
    /// </summary>
    class ReadAnalyzerLanguageSettings : StoredSetting
    {
        public ReadAnalyzerLanguageSettings()
            : base(49, "language", false)
        {
        }
    }
}
