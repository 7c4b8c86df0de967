namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 57: the stored GSM settings payload (setting "gsm"). Read only: there is no
    /// save command for it.
    /// </summary>
    class GSMsettings : StoredSetting
    {
        public GSMsettings()
            : base(57, "gsm", false)
        {
        }
    }
}
