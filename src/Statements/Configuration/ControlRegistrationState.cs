namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 25, which starts or stops a registration. Request byte 4 = 1 starts one at
    /// the measurement point in byte 5, which becomes the actual point; 0 stops the one running at
    /// the actual point. The state reply (17) shows the change. Acknowledgement only.
    /// </summary>
    class ControlRegistrationState : Message
    {
        public ControlRegistrationState()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 6;
            this.Header.Id = 25;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            FirstConnection firstConnection = new FirstConnection();
            if (input[4] == 1)
            {
                int point = input[5];
                firstConnection.saveAttributeValue("state", point, "1");
                firstConnection.saveAttributeValue("regbeg", point, MyTCPListener.MyTcpListener.GetActualDateTime());
                // An all-F end marks a running registration; ReadInformationAboutAnalyzerState
                // compares it in capitals.
                firstConnection.saveAttributeValue("regend", point, "FFFFFFFFFFFFFF");
                firstConnection.saveActualMeasurementPoint(point);
            }
            else if (input[4] == 0)
            {
                int point = firstConnection.readAttributeValue("actualMeasurementPoint");
                // A stop with nothing running keeps the span of the last registration.
                if (firstConnection.readAttributeValue("state", point) == "1")
                {
                    firstConnection.saveAttributeValue("state", point, "0");
                    firstConnection.saveAttributeValue("regend", point, MyTCPListener.MyTcpListener.GetActualDateTime());
                }
            }

            return base.GetCommandInByteArray(input);
        }
    }
}
