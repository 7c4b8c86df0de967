/*
 * Builds the carrier-information reply from a header, a fixed payload and a CRC. The constructor
 * sets the header and defaults for the cluster, disk and four partition properties, while
 * GetCommandInByteArray writes its payload as literal hex text.
 */
using TCPListener.Converters;

namespace TCPListener.Statements.Configuration
{
    class ReadInformationAboutCarrier : Message
    {
        private int cluster;

        public int Cluster
        {
            get { return cluster; }
            set { cluster = value; }
        }

        private int disk;

        public int Disk
        {
            get { return disk; }
            set { disk = value; }
        }

        private int p1size;

        public int P1size
        {
            get { return p1size; }
            set { p1size = value; }
        }

        private int p1used;

        public int P1used
        {
            get { return p1used; }
            set { p1used = value; }
        }

        private int p2size;

        public int P2size
        {
            get { return p2size; }
            set { p2size = value; }
        }

        private int p2used;

        public int P2used
        {
            get { return p2used; }
            set { p2used = value; }
        }

        private int p3size;

        public int P3size
        {
            get { return p3size; }
            set { p3size = value; }
        }

        private int p3used;

        public int P3used
        {
            get { return p3used; }
            set { p3used = value; }
        }

        private int p4size;

        public int P4size
        {
            get { return p4size; }
            set { p4size = value; }
        }

        private int p4used;

        public int P4used
        {
            get { return p4used; }
            set { p4used = value; }
        }

        public ReadInformationAboutCarrier()
            : base()
        {
            this.Header = new MessageHeader();
            // Size 46 equals the 6 used by the payload-free replies plus the 40 literal payload
            // bytes below.
            this.Header.Size = 46;
            this.Header.Id = 33;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Cluster = 4096;
            this.Disk = 188814;
            this.P1size = 47203;
            this.P1used = 112;
            this.P2size = 47203;
            this.P2used = 1432;
            this.P3size = 47203;
            this.P3used = 123;
            this.P4size = 47203;
            this.P4used = 121;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            // Forty two-digit hex bytes follow the header, in five rows of eight. Changing how
            // many there are without changing Size would make the two disagree.
            string commandInString = this.Header.ToStringInHex() +
                                     "00" + "10" + "00" + "00" + "a4" + "5c" + "1d" + "00" +
                                     "29" + "57" + "07" + "00" + "2c" + "0b" + "00" + "00" +
                                     "29" + "57" + "07" + "00" + "f9" + "09" + "00" + "00" +
                                     "29" + "57" + "07" + "00" + "bc" + "08" + "00" + "00" +
                                     "29" + "57" + "07" + "00" + "6c" + "08" + "00" + "00";
            // The CRC covers the header and payload text and is appended as hex before the whole
            // string becomes bytes.
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
