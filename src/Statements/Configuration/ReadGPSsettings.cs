namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 61: the stored GPS settings payload (setting "gps").
    /// </summary>
    class ReadGPSsettings : StoredSetting
    {
        public ReadGPSsettings()
            : base(61, "gps", false)
        {
        }
    }
}
