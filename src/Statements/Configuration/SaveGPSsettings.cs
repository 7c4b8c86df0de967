namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 63, which stores its payload as the GPS settings. Acknowledgement only.
    /// </summary>
    class SaveGPSsettings : StoredSetting
    {
        public SaveGPSsettings()
            : base(63, "gps", true)
        {
        }
    }
}
