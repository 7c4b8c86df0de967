namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 65: the stored clamps settings payload (setting "clamps").
    /// </summary>
    class ReadClampsSettings : StoredSetting
    {
        public ReadClampsSettings()
            : base(65, "clamps", false)
        {
        }
    }
}
