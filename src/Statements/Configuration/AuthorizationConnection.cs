namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 13, which opens a session with the three-character block code in request
    /// bytes 4 to 6. No payload; the error field tells whether the code matches the stored one,
    /// checked as SaveKeyboardAnalyzerBlockCode checks it.
    /// </summary>
    class AuthorizationConnection : SaveKeyboardAnalyzerBlockCode
    {
        public AuthorizationConnection()
            : base()
        {
            this.Header.Id = 13;
        }
    }
}
