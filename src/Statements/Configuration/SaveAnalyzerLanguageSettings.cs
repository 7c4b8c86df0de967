namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 51, which stores its one payload byte (request byte 4), a Language value,
    /// as the analyzer language. Acknowledgement only.
    /// </summary>
    class SaveAnalyzerLanguageSettings : StoredSetting
    {
        public SaveAnalyzerLanguageSettings()
            : base(51, "language", true)
        {
        }
    }
}
