using System;

namespace TCPListener
{
    /// <summary>
    /// Writes each line to the console and to the log file at Constants.PathToLogger.
    /// </summary>
    public static class Logger
    {
        private static readonly object fileLock = new object();

        /// <summary>
        /// Never throws: it is called inside catch blocks, and before initializeLog.
        /// </summary>
        public static void log(string line)
        {
            Console.WriteLine(line);
            try
            {
                lock (fileLock)
                {
                    System.IO.File.AppendAllText(Constants.PathToLogger, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + line + Environment.NewLine);
                }
            }
            catch (Exception except)
            {
                Console.WriteLine(except.Message);
            }
        }

        /// <summary>
        /// Starts a fresh log file for this run. The folder is not created here.
        /// </summary>
        public static void initializeLog()
        {
            try
            {
                lock (fileLock)
                {
                    System.IO.File.WriteAllText(Constants.PathToLogger, "");
                }
            }
            catch (Exception except)
            {
                Console.WriteLine(except.Message);
            }
        }
    }
}
