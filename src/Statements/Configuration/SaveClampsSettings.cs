namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 67, which stores its payload as the clamps settings. Acknowledgement only.
    /// </summary>
    class SaveClampsSettings : StoredSetting
    {
        public SaveClampsSettings()
            : base(67, "clamps", true)
        {
        }
    }
}
