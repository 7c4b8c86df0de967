using TCPListener.Converters;

namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 77: one byte, the percent done of a firmware installation. Always 100, as
    /// the simulator has nothing to install.
    /// </summary>
    class ProgressOfInstalation : Message
    {
        private const int Percent = 100;

        public ProgressOfInstalation()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 7;
            this.Header.Id = 77;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            string commandInString = this.Header.ToStringInHex();
            commandInString += Percent.ToString("x2");
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
