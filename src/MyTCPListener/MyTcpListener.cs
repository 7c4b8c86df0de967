/*
 * Runs a TCP server that answers a binary request protocol one connection at a time. Main starts
 * two local OWIN hosts and a SignalR hub client, fills the Telegrams table of reply builders keyed
 * by a byte id, binds to the endpoint TCPConnector supplies and then loops forever, logging each
 * received buffer. The third byte of a request picks the path: a plain request is answered by the
 * table entry whose key is that byte plus one. A transport request gets either a fixed
 * configuration reply or one composed from its inner statements. The static handler socket is
 * shared by this loop and the hub's turn-off callback.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Client;

namespace MyTCPListener
{
    class MyTcpListener
    {
        /// <summary>
        /// Kept as a field so the connection stays reachable after LoadHub returns; it is created
        /// only after both hosts are started.
        /// </summary>
        private Microsoft.AspNet.SignalR.Client.HubConnection hubConnection;
        /// <summary>
        /// Static and public, and null until LoadHub reaches CreateHubProxy; if LoadHub fails
        /// before that line it stays null.
        /// </summary>
        public static Microsoft.AspNet.SignalR.Client.IHubProxy symulatorHubProxy;
        /// <summary>
        /// handler is the one accepted client socket; the loop replaces it on every reconnect, and
        /// the hub callback may close it from another thread. listenerSocket is assigned once in
        /// Main and never replaced.
        /// </summary>
        private static Socket handler,
            listenerSocket;
        /// <summary>
        /// The Web API host and the SignalR host listen on separate local base addresses; the hub
        /// client below connects to the second one, that is, to a server started in this same
        /// process.
        /// </summary>
        public static string baseWebAPIAddress = "http://localhost:9000/";
        public static string baseWebSignalRAddress = "http://localhost:8080/";

        /// <summary>
        /// Both hosts must be running before the HubConnection is made, because the client connects
        /// to the SignalR host started two lines earlier. Any exception is logged and swallowed, so
        /// Main carries on even if the hub could not be set up.
        /// </summary>
        public void LoadHub()
        {
            try
            {
                Microsoft.Owin.Hosting.WebApp.Start<TCPListener.SignalRComponents.OWINWebAPIConfig>(baseWebAPIAddress);
                Microsoft.Owin.Hosting.WebApp.Start<TCPListener.SignalRComponents.OWINSignalRConfig>(baseWebSignalRAddress);

                this.hubConnection = new Microsoft.AspNet.SignalR.Client.HubConnection(baseWebSignalRAddress);

                symulatorHubProxy = hubConnection.CreateHubProxy("SymulatorHub");
                symulatorHubProxy.On<string, string>("addMessage", (invoker, data) =>
                {
                });

                // Only the exact string turnOff acts; any other value is ignored. The callback
                // runs on a thread other than Main's loop and closes the same static socket that
                // loop is reading from, ending that connection from outside the loop.
                symulatorHubProxy.On<string>("turnOffAnalyzer", (state) =>
                {
                    if (state == "turnOff")
                    {
                        // Shutdown ends sending and receiving before Close releases the socket, so
                        // the peer sees an orderly end of the connection.
                        handler.Shutdown(SocketShutdown.Both);
                        handler.Close();
                    }
                });

                // Start returns a Task that is not awaited, so LoadHub returns at once and only
                // errors thrown before that Task is returned reach the catch below.
                hubConnection.Start();
            }
            catch (Exception except)
            {
                TCPListener.Logger.log(except.ToString());
            }

        }

        public Dictionary<byte, byte[]> PreparedStatementsFromFile { get; set; }

        /// <summary>
        /// Must be assigned before InitializeMessagesList runs, since that method adds to it; Main
        /// sets it to an empty list first.
        /// </summary>
        public List<TCPListener.Message> Messages { get; set; }

        /// <summary>
        /// Maps a reply id to the statement object that builds the reply; Main looks up the
        /// request's third byte plus one, and the transport path passes the whole table to
        /// CreateTransportTelegram.
        /// </summary>
        public Dictionary<byte, TCPListener.Message> Telegrams { get; set; }

        /// <summary>
        /// Each line of the file is parsed by HexConverter.ParseToMessage and appended in file
        /// order. A missing file or a line that fails to parse is logged; lines parsed before the
        /// failure stay in Messages and the rest are skipped.
        /// </summary>
        public void InitializeMessagesList(string filePath)
        {
            try
            {
                string[] lines = System.IO.File.ReadAllLines(filePath);

                foreach (string line in lines)
                {
                    this.Messages.Add(TCPListener.Converters.HexConverter.ParseToMessage(line));
                }
            }
            catch (Exception except)
            {
                TCPListener.Logger.log(except.ToString());
            }
        }

        /// <summary>
        /// Replaces Telegrams with a new table holding one instance of each statement type, keyed
        /// by its Header.Id cast to byte. Dictionary.Add throws on a duplicate key, so two
        /// statements with the same id stop this method, and with it startup, since Main wraps the
        /// call in its try. The keys are single bytes because the loop compares them with one byte
        /// of the request plus one.
        /// </summary>
        private void InitializeListOfTelegrams(TCPListener.PQMType t, MyTcpListener tcpListener)
        {
            this.Telegrams = new Dictionary<byte, TCPListener.Message>();

            TCPListener.Statements.Configuration.ReadInformationAboutAnalyzer readInformationAboutAnalyzer = new TCPListener.Statements.Configuration.ReadInformationAboutAnalyzer();
            this.Telegrams.Add((byte)readInformationAboutAnalyzer.Header.Id, readInformationAboutAnalyzer);

            TCPListener.Statements.Configuration.ReadInformationAboutAnalyzerState readInformationAboutAnalyzerState = new TCPListener.Statements.Configuration.ReadInformationAboutAnalyzerState();
            this.Telegrams.Add((byte)readInformationAboutAnalyzerState.Header.Id, readInformationAboutAnalyzerState);

            TCPListener.Statements.Configuration.AuthorizationConnection authorizationConnection = new TCPListener.Statements.Configuration.AuthorizationConnection();
            this.Telegrams.Add((byte)authorizationConnection.Header.Id, authorizationConnection);

            TCPListener.Statements.Configuration.GSMsettings GSMSettings = new TCPListener.Statements.Configuration.GSMsettings();
            this.Telegrams.Add((byte)GSMSettings.Header.Id, GSMSettings);

            TCPListener.Statements.Configuration.ReadInformationAboutCarrier readInformationAboutCarrier = new TCPListener.Statements.Configuration.ReadInformationAboutCarrier();
            this.Telegrams.Add((byte)readInformationAboutCarrier.Header.Id, readInformationAboutCarrier);

            TCPListener.Statements.Configuration.ReadGPSsettings readGPSsettings = new TCPListener.Statements.Configuration.ReadGPSsettings();
            this.Telegrams.Add((byte)readGPSsettings.Header.Id, readGPSsettings);

            TCPListener.Statements.Configuration.MemoryAllocationSettings sendMemoryAllocationSettings = new TCPListener.Statements.Configuration.MemoryAllocationSettings();
            this.Telegrams.Add((byte)sendMemoryAllocationSettings.Header.Id, sendMemoryAllocationSettings);

            TCPListener.Statements.Configuration.MeasurementPointConfiguration sendMeasurementPointConfiguration = new TCPListener.Statements.Configuration.MeasurementPointConfiguration();
            this.Telegrams.Add((byte)sendMeasurementPointConfiguration.Header.Id, sendMeasurementPointConfiguration);

            TCPListener.Statements.Configuration.ReadAnalyzerLanguageSettings readAnalyzerLanguageSettings = new TCPListener.Statements.Configuration.ReadAnalyzerLanguageSettings();
            this.Telegrams.Add((byte)readAnalyzerLanguageSettings.Header.Id, readAnalyzerLanguageSettings);

            TCPListener.Statements.Configuration.AnalyzerSettings analyzerSettings = new TCPListener.Statements.Configuration.AnalyzerSettings();
            this.Telegrams.Add((byte)analyzerSettings.Header.Id, analyzerSettings);

            TCPListener.Statements.FileSystem.ReadCurrentPath readCurrentPath = new TCPListener.Statements.FileSystem.ReadCurrentPath();
            this.Telegrams.Add((byte)readCurrentPath.Header.Id, readCurrentPath);

            TCPListener.Statements.Configuration.ReadClampsSettings readClampsSettings = new TCPListener.Statements.Configuration.ReadClampsSettings();
            this.Telegrams.Add((byte)readClampsSettings.Header.Id, readClampsSettings);

            TCPListener.Statements.Configuration.ReadListOfSMSAlarmNumbers readListOfSMSAlarmNumbers = new TCPListener.Statements.Configuration.ReadListOfSMSAlarmNumbers();
            this.Telegrams.Add((byte)readListOfSMSAlarmNumbers.Header.Id, readListOfSMSAlarmNumbers);

            TCPListener.Statements.Configuration.TerminationConnection terminationConnection = new TCPListener.Statements.Configuration.TerminationConnection();
            this.Telegrams.Add((byte)terminationConnection.Header.Id, terminationConnection);

            TCPListener.Statements.Configuration.ReadClockDateTime readClockDateTime = new TCPListener.Statements.Configuration.ReadClockDateTime();
            this.Telegrams.Add((byte)readClockDateTime.Header.Id, readClockDateTime);

            TCPListener.Statements.Configuration.SaveClockDateTime saveClockDateTime = new TCPListener.Statements.Configuration.SaveClockDateTime();
            this.Telegrams.Add((byte)saveClockDateTime.Header.Id, saveClockDateTime);

            TCPListener.Statements.FileSystem.ReadContentOfCurrentPath readContentOfCurrentPath = new TCPListener.Statements.FileSystem.ReadContentOfCurrentPath();
            this.Telegrams.Add((byte)readContentOfCurrentPath.Header.Id, readContentOfCurrentPath);

            TCPListener.Statements.FileSystem.ChangeCurrentPath changeCurrentPath = new TCPListener.Statements.FileSystem.ChangeCurrentPath();
            this.Telegrams.Add((byte)changeCurrentPath.Header.Id, changeCurrentPath);

            TCPListener.Statements.Configuration.SaveAnalyzerSettings saveAnalyzerSettings = new TCPListener.Statements.Configuration.SaveAnalyzerSettings();
            this.Telegrams.Add((byte)saveAnalyzerSettings.Header.Id, saveAnalyzerSettings);

            TCPListener.Statements.Configuration.SaveKeyboardAnalyzerBlockCode saveKeyboardAnalyzerBlockCode = new TCPListener.Statements.Configuration.SaveKeyboardAnalyzerBlockCode();
            this.Telegrams.Add((byte)saveKeyboardAnalyzerBlockCode.Header.Id, saveKeyboardAnalyzerBlockCode);

            TCPListener.Statements.Configuration.SaveAnalyzerLanguageSettings saveAnalyzerLanguageSettings = new TCPListener.Statements.Configuration.SaveAnalyzerLanguageSettings();
            this.Telegrams.Add((byte)saveAnalyzerLanguageSettings.Header.Id, saveAnalyzerLanguageSettings);

            TCPListener.Statements.Configuration.ReadInformationAboutCarrierUsedSpaceInBytes readInformationAboutCarrierUsedSpaceInBytes = new TCPListener.Statements.Configuration.ReadInformationAboutCarrierUsedSpaceInBytes();
            this.Telegrams.Add((byte)readInformationAboutCarrierUsedSpaceInBytes.Header.Id, readInformationAboutCarrierUsedSpaceInBytes);

            TCPListener.Statements.Configuration.SaveAnalzerBlockCode saveAnalzerBlockCode = new TCPListener.Statements.Configuration.SaveAnalzerBlockCode();
            this.Telegrams.Add((byte)saveAnalzerBlockCode.Header.Id, saveAnalzerBlockCode);

            TCPListener.Statements.Configuration.SaveGPSsettings saveGPSSettings = new TCPListener.Statements.Configuration.SaveGPSsettings();
            this.Telegrams.Add((byte)saveGPSSettings.Header.Id, saveGPSSettings);

            TCPListener.Statements.Configuration.ControlRegistrationState controlRegistrationState = new TCPListener.Statements.Configuration.ControlRegistrationState();
            this.Telegrams.Add((byte)controlRegistrationState.Header.Id, controlRegistrationState);

            TCPListener.Statements.Configuration.ReadWiFiFirmwareVersion readWiFiFirmwareVersion = new TCPListener.Statements.Configuration.ReadWiFiFirmwareVersion();
            this.Telegrams.Add((byte)readWiFiFirmwareVersion.Header.Id, readWiFiFirmwareVersion);

            TCPListener.Statements.FileSystem.DeleteFileOrDirectory deleteFileOrDirectory = new TCPListener.Statements.FileSystem.DeleteFileOrDirectory();
            this.Telegrams.Add((byte)deleteFileOrDirectory.Header.Id, deleteFileOrDirectory);

            TCPListener.Statements.FileSystem.SaveDataToFile saveDataToFile = new TCPListener.Statements.FileSystem.SaveDataToFile();
            this.Telegrams.Add((byte)saveDataToFile.Header.Id, saveDataToFile);

            TCPListener.Statements.FileSystem.CloseFile closeFile = new TCPListener.Statements.FileSystem.CloseFile();
            this.Telegrams.Add((byte)closeFile.Header.Id, closeFile);

            TCPListener.Statements.Configuration.ReadProgressOfVoltageAndCurrent readProgressOfVoltageAndCurrent = new TCPListener.Statements.Configuration.ReadProgressOfVoltageAndCurrent();
            this.Telegrams.Add((byte)readProgressOfVoltageAndCurrent.Header.Id, readProgressOfVoltageAndCurrent);

            TCPListener.Statements.Measurement.ReadParametersForTimeGraph readParametersForTimeGraph = new TCPListener.Statements.Measurement.ReadParametersForTimeGraph();
            this.Telegrams.Add((byte)readParametersForTimeGraph.Header.Id, readParametersForTimeGraph);

            TCPListener.Statements.Measurement.ReadSummaryAndPhaseParameters readSummaryAndPhaseParameters = new TCPListener.Statements.Measurement.ReadSummaryAndPhaseParameters();
            this.Telegrams.Add((byte)readSummaryAndPhaseParameters.Header.Id, readSummaryAndPhaseParameters);

            TCPListener.Statements.Measurement.ReadHarmonicParameters readHarmonicParameters = new TCPListener.Statements.Measurement.ReadHarmonicParameters();
            this.Telegrams.Add((byte)readHarmonicParameters.Header.Id, readHarmonicParameters);

            TCPListener.Statements.Measurement.ReadPhazorGraphParameters readPhazorsGraph = new TCPListener.Statements.Measurement.ReadPhazorGraphParameters();
            this.Telegrams.Add((byte)readPhazorsGraph.Header.Id, readPhazorsGraph);

            TCPListener.Statements.Configuration.SaveClampsSettings saveClampsSettings = new TCPListener.Statements.Configuration.SaveClampsSettings();
            this.Telegrams.Add((byte)saveClampsSettings.Header.Id, saveClampsSettings);

            TCPListener.Statements.FileSystem.ReadDataFromFile readDataFromFile = new TCPListener.Statements.FileSystem.ReadDataFromFile();
            this.Telegrams.Add((byte)readDataFromFile.Header.Id, readDataFromFile);

            TCPListener.Statements.Configuration.SaveMemoryAllocationSettings saveMemoryAllocationSettings = new TCPListener.Statements.Configuration.SaveMemoryAllocationSettings();
            this.Telegrams.Add((byte)saveMemoryAllocationSettings.Header.Id, saveMemoryAllocationSettings);

            TCPListener.Statements.Configuration.SaveMeasurementPointConfiguration saveMeasurementPointConfiguration = new TCPListener.Statements.Configuration.SaveMeasurementPointConfiguration();
            this.Telegrams.Add((byte)saveMeasurementPointConfiguration.Header.Id, saveMeasurementPointConfiguration);

            TCPListener.Statements.FileSystem.FormatMemoryCard formatMemoryCard = new TCPListener.Statements.FileSystem.FormatMemoryCard();
            this.Telegrams.Add((byte)formatMemoryCard.Header.Id, formatMemoryCard);

            TCPListener.Statements.Configuration.ProgressOfInstalation progressOfInstalation = new TCPListener.Statements.Configuration.ProgressOfInstalation();
            this.Telegrams.Add((byte)progressOfInstalation.Header.Id, progressOfInstalation);

            TCPListener.Statements.FileSystem.CreateFileOrDirectiory CreateFileOrDirectiory = new TCPListener.Statements.FileSystem.CreateFileOrDirectiory();
            // The last entry; a new statement added here needs an id distinct from all others, or
            // Add throws as described above.
            this.Telegrams.Add((byte)CreateFileOrDirectiory.Header.Id, CreateFileOrDirectiory);
        }

        /// <summary>
        /// Encodes the current local time as lower-case hex text: the year as two bytes, low byte
        /// first, then month, day, hour, minute and second as one byte each, 14 hex digits in all.
        /// A month of 12, for example, gives 0c and an hour of 9 gives 09.
        /// </summary>
        internal static string GetActualDateTime()
        {
            DateTime date = DateTime.Now;
            string dateInByte = "";
            try
            {
                // Padding keeps both Substring calls in range even when x2 prints only two digits;
                // for a year of 0x07E8 the padded text is 00007e8, whose last two characters e8
                // come first and the two before them, 07, second, giving e807.
                string year = "0000" + date.Year.ToString("x2");
                dateInByte += year.Substring(year.Length - 2);
                dateInByte += year.Substring(year.Length - 4, 2);
                string month = date.Month.ToString("x2");
                dateInByte += month;
                string day = date.Day.ToString("x2");
                dateInByte += day;
                string hour = date.Hour.ToString("x2");
                dateInByte += hour;
                string minute = date.Minute.ToString("x2");
                dateInByte += minute;
                string second = date.Second.ToString("x2");
                dateInByte += second;
            }
            catch (Exception except)
            {
                TCPListener.Logger.log(except.ToString());
            }
            return dateInByte;
        }

        async  private void getMeasurmentResultToDraw()
        {
            await selectResultFromFileAsync();
        }

        private Task<string> selectResultFromFileAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                return selectResultFromFile();
            });
        }

        private string selectResultFromFile()
        {
            return "";
        }

        private bool isPinChanged(byte id)
        {
            try
            {
                if (id == 42)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Splits one fixed input file into numbered text files of at most 300 lines each, all
        /// sharing the timestamp taken once at the start so their names differ only by part number.
        /// For 650 input lines, parts 1 and 2 get 300 lines each and part 3 gets 50. Part 1 is
        /// created before the first read, so an empty input still leaves one empty file.
        /// </summary>
        public void SplitFile()
        {
            int package = 1;
            int packageSize = 300;
            DateTime date2 = DateTime.Now;
            int lines = 0;
            using (System.IO.StreamReader sr = new System.IO.StreamReader(@"C:\Users\tester\Desktop\symulatory\z sonela wczytywanie danych w zakładce analiza.pdml"))
            {
                System.IO.StreamWriter sw = null;
                try
                {
                    sw = new System.IO.StreamWriter(GetPackFilename(packageSize, package, date2), false);
                    String line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (lines < packageSize)
                        {
                            sw.WriteLine(line);
                            lines += 1;
                        }
                        else
                        {
                            // A 301st line starts the next part: the full writer is flushed and
                            // closed, the counter restarts, and the current line goes into the new
                            // file so no line is lost at the boundary.
                            sw.Flush();
                            sw.Close();
                            lines = 0;
                            package += 1;
                            sw = new System.IO.StreamWriter(GetPackFilename(packageSize, package, date2), false);
                            sw.WriteLine(line);
                            lines += 1;
                        }
                    }
                }
                finally
                {
                    // Only the last writer can still be open here, since earlier ones were closed
                    // in the loop; the null check covers a failure in the first constructor.
                    if (sw != null)
                    {
                        sw.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// The first parameter receives the chunk size, not the chunk number. date2 is written
        /// with a fixed pattern of digits, so no culture puts ':' or '/' into the file name.
        /// </summary>
        private string GetPackFilename(int package, int nr, DateTime date2)
        {
            // With a chunk size of 300 and part 2 the name begins 300Pack-2+_, followed by the
            // timestamp digits and .txt; it has no folder, so the file lands in the current
            // working directory.
            return string.Format("{0}Pack-{1}+_{2:yyyyMMdd_HHmmss}.txt", package, nr, date2);
        }

        /// <summary>
        /// Setup order matters: Messages exists before anything could fill it, the hub and the
        /// Telegrams table are ready before the first request, and the socket is bound only after
        /// the connector has chosen the endpoint. Everything runs inside one try, so any exception
        /// not caught deeper, during setup or in the loop, is logged below and ends Main.
        /// </summary>
        public static void Main()
        {
            try
            {
                MyTcpListener tcpListener = new MyTcpListener();

                tcpListener.Messages = new List<TCPListener.Message>();
                tcpListener.LoadHub();
                tcpListener.InitializeListOfTelegrams(TCPListener.PQMType.pqm_711, tcpListener);
                TCPListener.TCPConnector connector = new TCPListener.TCPConnector();
                // Asks the connector for port 4001 on the loopback address; its Port, LocalAddress
                // and LocalEndPoint are read below for logging and Bind.
                connector.CreateConnection(4001, "127.0.0.1");

                TCPListener.Statements.TransportTelegram transportTelegram = new TCPListener.Statements.TransportTelegram();


                byte[] bytes = new byte[TCPListener.Constants.sizeOfBuffer];

                listenerSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                TCPListener.Logger.initializeLog();

                TCPListener.Logger.log("Serwer");
                TCPListener.Logger.log("Nr portu: " + connector.Port);
                TCPListener.Logger.log("Adres IP: " + connector.LocalAddress.ToString());

                listenerSocket.Bind(connector.LocalEndPoint);
                // The backlog lets pending clients queue, but only one is served: the others wait
                // until the current handler is closed and Accept runs again.
                listenerSocket.Listen(1000);

                // Blocks until the first client connects.
                handler = listenerSocket.Accept();

                while (true)
                {
                    // A new zero-filled buffer each pass keeps bytes of a longer earlier request
                    // from showing through a shorter one.
                    bytes = new byte[TCPListener.Constants.sizeOfBuffer];
                    // The count Receive returns is not kept, so the rest of the buffer stays zero
                    // and is included in the logged hex and passed on to reply builders.
                    handler.Receive(bytes);

                    // A zero first byte is read as a closed connection, since a Receive that
                    // returns nothing leaves the buffer all zero; the loop then accepts the next
                    // client and reads its first request in place of the empty one.
                    if(bytes[0] == 0)
                    {
                        handler.Close();
                        handler = listenerSocket.Accept();
                        bytes = new byte[TCPListener.Constants.sizeOfBuffer];
                        handler.Receive(bytes);
                    }
                    TCPListener.Logger.log("Received message: ");
                    // BitConverter.ToString writes bytes as AB-CD; removing the dashes gives ABCD,
                    // the same continuous hex used in the reply logs.
                    TCPListener.Logger.log(BitConverter.ToString(bytes).Replace("-", ""));

                    // The byte at index 2 decides whether the request goes to the table of single
                    // statements or to the transport handling in TransportTelegram.
                    if (!TCPListener.Statements.TransportTelegram.isTransportTelegram(bytes[2]))
                    {
                        // Every table entry is visited; since keys are unique, at most one matches
                        // and gets a reply.
                        foreach (var item in tcpListener.Telegrams)
                        {
                            if (!listenerSocket.IsBound)
                            {
                                handler = listenerSocket.Accept();
                                bytes = new byte[TCPListener.Constants.sizeOfBuffer];
                                handler.Receive(bytes);
                                TCPListener.Logger.log("Received message: ");
                                TCPListener.Logger.log(BitConverter.ToString(bytes).Replace("-", ""));
                            }
                            // The reply key is the request byte plus one, so a request byte of
                            // 0x20 is answered by the entry keyed 0x21. The sum is an int: a
                            // request byte of 0xFF gives 256, which no byte key equals, so no
                            // reply is sent.
                            if (item.Key == bytes[2] + 1)
                            {
                                // The whole 6500-byte buffer is handed over, tail zeros included,
                                // so the builder sees the full request as received.
                                byte[] response = item.Value.GetCommandInByteArray(bytes);
                                handler.Send(response);

                                TCPListener.Logger.log(BitConverter.ToString(response).Replace("-", ""));


                                // After each reply the connector checks the socket; if the client
                                // has gone, the loop blocks for a new client before continuing.
                                if (!connector.IsConnected(handler))
                                {
                                    handler.Close();
                                    handler = listenerSocket.Accept();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Three cases, checked in order: a send-configuration request and a
                        // save-configuration request each get a fixed reply from Constants, and
                        // anything else gets a reply composed statement by statement.
                        if (transportTelegram.isSendConfiguration(bytes))
                        {
                            string message = TCPListener.Constants.SendConfigurationTelegram;
                            // The prepared hex text is converted on every request rather than
                            // once, so an edit to the constant needs no other change.
                            byte[] bufferToSend = TCPListener.Converters.HexConverter.StringToByteArray(message);

                            TCPListener.Logger.log(message);


                            handler.Send(bufferToSend);

                            if (!connector.IsConnected(handler))
                            {
                                bytes = new byte[TCPListener.Constants.sizeOfBuffer];
                                handler.Close();
                                handler = listenerSocket.Accept();

                            }
                        }
                        // An else-if, so that a send-configuration request gets its prepared
                        // reply alone and no second, composed one.
                        else if (transportTelegram.isSaveConfiguration(bytes))
                        {
                            string message = TCPListener.Constants.SaveConfigurationPointsTelegram;
                            byte[] bufferToSend = TCPListener.Converters.HexConverter.StringToByteArray(message);

                            TCPListener.Logger.log(message);


                            handler.Send(bufferToSend);

                            if (!connector.IsConnected(handler))
                            {
                                bytes = new byte[TCPListener.Constants.sizeOfBuffer];
                                handler.Close();
                                handler = listenerSocket.Accept();
                            }
                        }
                        else
                        {
                            // SeparateBytes splits the buffer into groups, SeparateStatements
                            // splits each group into statements, and CreateTransportTelegram turns
                            // each group into hex text using the Telegrams table. The texts are
                            // joined in group order and sent in one Send, so the reply keeps the
                            // order of the request.
                            List<byte[]> haveStatementsBytes = transportTelegram.SeparateBytes(bytes);
                            List<List<byte[]>> haveSeparateStatementsBytes = new List<List<byte[]>>();
                            string haveTelegram = "";

                            foreach (var item in haveStatementsBytes)
                            {
                                haveSeparateStatementsBytes.Add(transportTelegram.SeparateStatements(item));
                            }

                            foreach (var item in haveSeparateStatementsBytes)
                            {
                                haveTelegram += transportTelegram.CreateTransportTelegram(tcpListener.Telegrams, item);
                            }

                            byte[] bufferToSend = TCPListener.Converters.HexConverter.StringToByteArray(haveTelegram);

                            TCPListener.Logger.log(haveTelegram);

                            handler.Send(bufferToSend);

                            // As on the other paths, a client that has gone is replaced by the
                            // next one Accept returns.
                            if (!connector.IsConnected(handler))
                            {
                                bytes = new byte[TCPListener.Constants.sizeOfBuffer];
                                handler.Close();
                                handler = listenerSocket.Accept();
                            }
                        }



                    }


                }
            }
            catch (Exception except)
            {
                // There is no catch inside the loop, so any exception from a receive, a send, a
                // reply builder or a socket closed by the hub callback lands here, is logged and
                // ends the server.
                TCPListener.Logger.log(except.ToString());
            }
        }

    }
}
