/*
 * Builds the analyzer-state reply. The constructor fills fixed defaults, and GetCommandInByteArray
 * replaces Point, State, Regbeg and Regend with values read through FirstConnection. Time is then
 * derived by calculateDiffrent, from either the stored end stamp or the current local time. The
 * frame is assembled as hex text (header, byte-split integers, two packed status words, serial,
 * stamps, positions), a CRC from the tail is appended, and the text is converted to bytes.
 */
using System;
using System.Linq;
using TCPListener.Converters;

namespace TCPListener.Statements.Configuration
{
    class ReadInformationAboutAnalyzerState : Message, IStatement
    {
        private int state;

        public int State
        {
            get { return state; }
            set { state = value; }
        }

        private int point;

        public int Point
        {
            get { return point; }
            set { point = value; }
        }

        private int free;

        public int Free
        {
            get { return free; }
            set { free = value; }
        }

        private int events;

        public int Events
        {
            get { return events; }
            set { events = value; }
        }

        private int voltage;

        public int Voltage
        {
            get { return voltage; }
            set { voltage = value; }
        }


        private int temp;

        public int Temp
        {
            get { return temp; }
            set { temp = value; }
        }

        private string time;

        public string Time
        {
            get { return time; }
            set { time = value; }
        }

        private int positionLongitude;
        private int positionLatitude;
        /// <summary>
        /// These byte flags are packed bit by bit into the first status word by
        /// ToBinaryTextFirstPart, except the two GSM fields, which form the second word.
        /// </summary>
        private byte power;
        private byte charger;
        private byte heater;
        private byte gPStimesync;
        private byte pLLoutofsync;
        private byte mode;
        private byte gPSposition;
        private byte timevalid;
        private byte gPSsignal;
        private byte gSMstate;
        private byte gSM_CME_error;
        private char[] serial;

        public int PositionLongitude
        {
            get { return positionLongitude; }
            set { positionLongitude = value; }
        }

        public int PositionLatitude
        {
            get { return positionLatitude; }
            set { positionLatitude = value; }
        }

        public byte Power
        {
            get { return power; }
            set { power = value; }
        }

        public byte Charger
        {
            get { return charger; }
            set { charger = value; }
        }

        public byte Heater
        {
            get { return heater; }
            set { heater = value; }
        }

        public byte GPStimesync
        {
            get { return gPStimesync; }
            set { gPStimesync = value; }
        }

        public byte PLLoutofsync
        {
            get { return pLLoutofsync; }
            set { pLLoutofsync = value; }
        }

        public byte Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public byte GPSposition
        {
            get { return gPSposition; }
            set { gPSposition = value; }
        }

        public byte Timevalid
        {
            get { return timevalid; }
            set { timevalid = value; }
        }

        public byte GPSsignal
        {
            get { return gPSsignal; }
            set { gPSsignal = value; }
        }

        public byte GSMstate
        {
            get { return gSMstate; }
            set { gSMstate = value; }
        }

        public byte GSM_CME_error
        {
            get { return gSM_CME_error; }
            set { gSM_CME_error = value; }
        }

        public char[] Serial
        {
            get { return serial; }
            set { serial = value; }
        }

        private string regbeg;

        public string Regbeg
        {
            get { return regbeg; }
            set { regbeg = value; }
        }

        private string regend;

        public string Regend
        {
            get { return regend; }
            set { regend = value; }
        }

        /// <summary>
        /// These are the defaults for every field that GetCommandInByteArray does not overwrite.
        /// Size 58 equals the 6 used by the payload-free replies plus the 52 payload bytes written
        /// here, provided each status word converts to two bytes.
        /// </summary>
        public ReadInformationAboutAnalyzerState()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 58;
            this.Header.Id = 17;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.State = 1;
            this.Point = 1;
            this.Free = 999;
            this.Events = 1;
            this.Voltage = 2301;
            this.Power = 1;
            this.Charger = 0;
            this.Heater = 0;
            this.GPStimesync = 0;
            this.PLLoutofsync = 0;
            this.Mode = 1;
            this.GPSposition = 0;
            this.Timevalid = 1;
            this.GPSsignal = 0;
            this.Temp = 1110441984;
            this.GSMstate = 0;
            this.GSM_CME_error = 0;
            this.serial = new char[6] { 'B', 'S', '0', '0', '0', '0' };

            this.Regbeg = "ffffffffffffff";
            this.Regend = "ffffffffffffff";
            this.Time = "ffffffff";
            this.PositionLongitude = 0;
            this.PositionLatitude = 0;
            this.Tail = new MessageTail();
        }

        /// <summary>
        /// Concatenates the flags as binary text, most significant first: Power, Charger (2 bits),
        /// Heater, GPStimesync, PLLoutofsync, Mode (3), GPSposition, Timevalid, GPSsignal (3) and
        /// two zero bits. Unpadded flags take as many bits as their value needs, so only 0 or 1
        /// keeps the text at 16 bits. With the constructor defaults the text is "1000000010100000".
        /// </summary>
        private String ToBinaryTextFirstPart()
        {

            string binaryString = Convert.ToString(this.Power, 2) + Convert.ToString(this.Charger, 2).PadLeft(2, '0')
                + Convert.ToString(this.Heater, 2) + Convert.ToString(this.GPStimesync, 2) + Convert.ToString(this.PLLoutofsync, 2) + Convert.ToString(this.Mode, 2).PadLeft(3, '0')
                + Convert.ToString(this.GPSposition, 2) + Convert.ToString(this.Timevalid, 2) + Convert.ToString(this.GPSsignal, 2).PadLeft(3, '0') + "00";


            return HexConverter.HexConverted(binaryString);
        }

        /// <summary>
        /// Writes GSMstate in 6 bits followed by GSM_CME_error in 10 bits, which totals 16 while
        /// they stay below 64 and 1024. The defaults give sixteen zeros.
        /// </summary>
        private String ToBinaryTextSecondPart()
        {
            string binaryString = Convert.ToString(this.GSMstate, 2).PadLeft(6, '0') + Convert.ToString(this.GSM_CME_error, 2).PadLeft(10, '0');
            return HexConverter.HexConverted(binaryString);
        }


        /// <summary>
        /// Each stamp is 14 hex digits: a 16-bit year with its low byte first, then month, day,
        /// hour, minute and second as one byte each. The year bytes are swapped back before
        /// parsing, so "3412..." reads as 0x1234. The result is the gap in whole seconds as eight
        /// hex digits, passed to HexConverter.ToLittleEndian; 90 seconds gives "0000005a" before
        /// that call. Fields outside DateTime's ranges make the constructor throw.
        /// </summary>
        private string calculateDiffrent(string start, string end)
        {
            DateTime date1 = new DateTime(
                System.Convert.ToInt32(start.Substring(2,2) + start.Substring(0,2), 16), 
                System.Convert.ToInt32(start.Substring(4, 2), 16), 
                System.Convert.ToInt32(start.Substring(6, 2), 16), 
                System.Convert.ToInt32(start.Substring(8, 2), 16), 
                System.Convert.ToInt32(start.Substring(10, 2), 16),
                System.Convert.ToInt32(start.Substring(12, 2), 16));

            DateTime date2 = new DateTime(
                System.Convert.ToInt32(end.Substring(2, 2) + end.Substring(0, 2), 16),
                System.Convert.ToInt32(end.Substring(4, 2), 16),
                System.Convert.ToInt32(end.Substring(6, 2), 16),
                System.Convert.ToInt32(end.Substring(8, 2), 16),
                System.Convert.ToInt32(end.Substring(10, 2), 16),
                System.Convert.ToInt32(end.Substring(12, 2), 16));

            // Math.Abs makes the order of the two stamps irrelevant, and the cast keeps whole
            // seconds only.
            int seconds = Math.Abs((int)(date2 - date1).TotalSeconds);

            var result = seconds.ToString("x8").PadLeft(8, '0');

            return HexConverter.ToLittleEndian(result);
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            // Invokes the hub method Send with "1" on the shared proxy before anything is read;
            // TerminationConnection sends "0" the same way.
            MyTCPListener.MyTcpListener.symulatorHubProxy.Invoke("Send", "1");
            FirstConnection firstConnection = new FirstConnection();

            string commandInString = "";

            // Point must be read first, since the state, regbeg and regend lookups are made for
            // that point. Int32.Parse throws if the state text is not numeric.
            this.Point = firstConnection.readAttributeValue("actualMeasurementPoint");
            this.State = Int32.Parse(firstConnection.readAttributeValue("state", this.Point));
            this.Regbeg = firstConnection.readAttributeValue("regbeg", this.Point).ToString();
            this.Regend = firstConnection.readAttributeValue("regend", this.Point).ToString();

            // The comparison is ordinal and case-sensitive, so only this exact upper-case form
            // selects the current-time branch. Any other regend is used directly as the end stamp.
            if (this.Regend != "FFFFFFFFFFFFFF")
            {
                this.Time = calculateDiffrent(this.Regbeg, this.Regend);
            }
            else
            {
                var dateTimeNow = DateTime.Now;
                string regEndDateTime = "";
                try
                {
                    // Rebuilds the current local time in calculateDiffrent's layout: the year, as
                    // 16 binary digits, is split into high and low eight bits, and the low byte is
                    // written first. Month to second follow as two hex digits each; minute uses
                    // upper-case digits, which the hex parser accepts just the same.
                    string yearBina = Convert.ToString(dateTimeNow.Year, 2);
                    yearBina = yearBina.PadLeft(16, '0');

                    int yearBint = (Convert.ToInt32(yearBina.Substring(8), 2));
                    int yearAint = (Convert.ToInt32(yearBina.Substring(0, 8), 2));

                    string yearBVal = yearBint.ToString("x2");
                    string yearAVal = yearAint.ToString("x2");


                    string[] tableOfStrings = new string[5];
                    tableOfStrings[0] = dateTimeNow.Month.ToString("x2");
                    tableOfStrings[1] = dateTimeNow.Day.ToString("x2");
                    tableOfStrings[2] = dateTimeNow.Hour.ToString("x2");
                    tableOfStrings[3] = dateTimeNow.Minute.ToString("X2");
                    tableOfStrings[4] = dateTimeNow.Second.ToString("x2");

                    string regEndTime = string.Concat(tableOfStrings);
                    regEndDateTime = yearBVal + yearAVal + regEndTime;

                }
                catch (Exception e)
                {
                    Logger.log(e.ToString());
                }


                this.Time = calculateDiffrent(this.Regbeg, regEndDateTime);
            }

            // Multi-byte integers after the header are split into bytes least significant first,
            // by slicing their hex form from the right. Free 999 is "03e7" and is written "e7"
            // then "03"; Events 1 is written "01000000". "x2" is only a minimum width, so a State
            // or Point above 255 would write more digits.
            string[] tab = new string[20];
            tab[0] = commandInString;
            tab[1] = this.Header.ToStringInHex();
            tab[2] = this.State.ToString("x2");
            tab[3] = this.Point.ToString("x2");
            tab[4] = this.Free.ToString("x4").Substring(2);
            tab[5] = this.Free.ToString("x4").Substring(0, 2);
            tab[6] = this.Events.ToString("x8").Substring(6);
            tab[7] = this.Events.ToString("x8").Substring(4, 2);
            tab[8] = this.Events.ToString("x8").Substring(2, 2);
            tab[9] = this.Events.ToString("x8").Substring(0, 2);
            // Voltage 2301 is 0x000008fd, so the four slices give "fd", "08", "00", "00".
            tab[10] = this.Voltage.ToString("x8").Substring(6);
            tab[11] = this.Voltage.ToString("x8").Substring(4, 2);
            tab[12] = this.Voltage.ToString("x8").Substring(2, 2);
            tab[13] = this.Voltage.ToString("x8").Substring(0, 2);
            tab[14] = this.ToBinaryTextFirstPart();
            tab[15] = this.Temp.ToString("x8").Substring(6);
            tab[16] = this.Temp.ToString("x8").Substring(4, 2);
            tab[17] = this.Temp.ToString("x8").Substring(2, 2);
            tab[18] = this.Temp.ToString("x8").Substring(0, 2);
            tab[19] = this.ToBinaryTextSecondPart();
            commandInString = string.Concat(tab);

            // Each serial character becomes its character code in hex, so the default "BS0000"
            // adds "425330303030", six bytes.
            foreach (var letter in this.Serial)
            {
                commandInString += Convert.ToInt32(letter).ToString("x2");
            }

            commandInString += this.Regbeg;
            commandInString += this.Regend;
            commandInString += this.Time;

            // Unlike the integers above, the positions go out most significant byte first, padded
            // to eight hex digits; 0 gives "00000000".
            commandInString += PositionLongitude.ToString("x2").PadLeft(8, '0');
            commandInString += PositionLatitude.ToString("x2").PadLeft(8, '0');




            // The CRC is computed over the whole hex text built so far, header included, and
            // appended before the conversion to bytes.
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
