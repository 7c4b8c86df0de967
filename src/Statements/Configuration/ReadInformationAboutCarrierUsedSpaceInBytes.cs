/*
 * Builds the carrier used-space reply from properties set in the constructor.
 * GetCommandInByteArray appends the header, then Cluster and Disk, then each of the four
 * partitions as its size followed by its used-byte count, and finally a CRC over all of it.
 * Four-byte fields are written least significant byte first, while each used-byte count fills
 * eight bytes with the most significant byte first.
 */
using TCPListener.Converters;

namespace TCPListener.Statements.Configuration
{
    class ReadInformationAboutCarrierUsedSpaceInBytes : Message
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

        private int p1usedBytes;

        public int P1usedBytes
        {
            get { return p1usedBytes; }
            set { p1usedBytes = value; }
        }

        private int p2size;

        public int P2size
        {
            get { return p2size; }
            set { p2size = value; }
        }

        private int p2usedBytes;

        public int P2usedBytes
        {
            get { return p2usedBytes; }
            set { p2usedBytes = value; }
        }

        private int p3size;

        public int P3size
        {
            get { return p3size; }
            set { p3size = value; }
        }

        private int p3usedBytes;

        public int P3usedBytes
        {
            get { return p3usedBytes; }
            set { p3usedBytes = value; }
        }

        private int p4size;

        public int P4size
        {
            get { return p4size; }
            set { p4size = value; }
        }

        private int p4usedBytes;

        public int P4usedBytes
        {
            get { return p4usedBytes; }
            set { p4usedBytes = value; }
        }

        public ReadInformationAboutCarrierUsedSpaceInBytes()
            : base()
        {
            this.Header = new MessageHeader();
            // Size 62 equals 6 plus the payload: 4 + 4 for Cluster and Disk, and 12 for each
            // partition (4 for size, 8 for used bytes).
            this.Header.Size = 62;
            this.Header.Id = 101;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Cluster = 4096;
            this.Disk = 1888814;
            this.P1size = 472203;
            this.P1usedBytes = 1;
            this.P2size = 472203;
            this.P2usedBytes = 1;
            this.P3size = 472203;
            this.P3usedBytes = 1;
            this.P4size = 472203;
            this.P4usedBytes = 1;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            string commandInString = this.Header.ToStringInHex();
            // Slicing the eight-digit hex form from the right reverses the byte order: Cluster
            // 4096 is "00001000" and is written "00100000".
            commandInString += this.Cluster.ToString("x8").Substring(6) +
                               this.Cluster.ToString("x8").Substring(4, 2) +
                               this.Cluster.ToString("x8").Substring(2, 2) +
                               this.Cluster.ToString("x8").Substring(0, 2);

            commandInString += this.Disk.ToString("x8").Substring(6) +
                            this.Disk.ToString("x8").Substring(4, 2) +
                            this.Disk.ToString("x8").Substring(2, 2) +
                            this.Disk.ToString("x8").Substring(0, 2);

            // P1size 472203 is 0x0007348b, so it goes out as "8b340700"; the other partition sizes
            // follow the same pattern.
            commandInString += this.P1size.ToString("x8").Substring(6) +
                            this.P1size.ToString("x8").Substring(4, 2) +
                            this.P1size.ToString("x8").Substring(2, 2) +
                            this.P1size.ToString("x8").Substring(0, 2);

            // The int is widened to sixteen hex digits with no byte swap, so P1usedBytes 1 becomes
            // "0000000000000001": eight bytes with the value in the last one.
            commandInString += this.P1usedBytes.ToString("x16");

            commandInString += this.P2size.ToString("x8").Substring(6) +
                            this.P2size.ToString("x8").Substring(4, 2) +
                            this.P2size.ToString("x8").Substring(2, 2) +
                            this.P2size.ToString("x8").Substring(0, 2);

            commandInString += this.P2usedBytes.ToString("x16");

            commandInString += this.P3size.ToString("x8").Substring(6) +
                            this.P3size.ToString("x8").Substring(4, 2) +
                            this.P3size.ToString("x8").Substring(2, 2) +
                            this.P3size.ToString("x8").Substring(0, 2);

            commandInString += this.P3usedBytes.ToString("x16");

            commandInString += this.P4size.ToString("x8").Substring(6) +
                            this.P4size.ToString("x8").Substring(4, 2) +
                            this.P4size.ToString("x8").Substring(2, 2) +
                            this.P4size.ToString("x8").Substring(0, 2);

            commandInString += this.P4usedBytes.ToString("x16");

            // The CRC is computed over the header and payload text and appended before the
            // conversion to bytes.
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
