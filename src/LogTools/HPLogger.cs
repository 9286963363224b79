using System;
using System.IO;

namespace Com.HP.App.HPTools.LogTools
{
    /// <summary>
    /// An implementation of an ILogger object.
    /// </summary>
    public class HPLogger : ILogger
    {
        /// <summary>
        /// When true, each message is replaced by a fixed placeholder unless OverrideSetPrivateData
        /// is also true.
        /// </summary>
        public bool SetPrivateData { set { m_privateData = value; } }
        /// <summary>
        /// The getter is private because ILogger exposes only the setter.
        /// </summary>
        public bool OverrideSetPrivateData { private get; set; }
        public bool InitiateLogging
        {
            set
            {
                // Each time true is set, another banner is written, even if logging was already
                // on.
                _writeLog = value;
                if (_writeLog)
                {
                    m_listener.WriteLine(
                        "+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++" +
                        "\r\n\r\n                              Starting execution of ledm libraries...\r\n\r\n                              " +
                        DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() +
                        "\r\n\r\n+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                }
            }
        }
        #region ILogger Interface

        /// <summary>
        /// Log an error-level message
        /// </summary>
        /// <param name="message">Item to log</param>
        public void LogError(string message, LogMessageType msgType)
        {
            if (_writeLog)
            {
                // OverrideSetPrivateData wins over the private-data flag. The severity and message
                // type are still logged with the placeholder.
                if  (!m_privateData || OverrideSetPrivateData)
                {
                m_listener.WriteLine(m_formatter.Format(message, LogSeverity.Error, msgType));
                }
                else
                {m_listener.WriteLine(m_formatter.Format("Logging information skipped due to private data.", LogSeverity.Error, msgType));}
            }
        }

        /// <summary>
        /// Log a warning-level message
        /// </summary>
        /// <param name="message">Item to log</param>
        public void LogWarning(string message, LogMessageType msgType)
        {
            if (_writeLog)
            {
                if (!m_privateData || OverrideSetPrivateData)
                {
                    m_listener.WriteLine(m_formatter.Format(message, LogSeverity.Warning, msgType));
                }
                else
                {m_listener.WriteLine(m_formatter.Format("Logging information skipped due to private data.", LogSeverity.Warning, msgType));}
            
            }
        }

        /// <summary>
        /// Log an info-level message
        /// </summary>
        /// <param name="message">Item to log</param>
        public void LogInfo(string message, LogMessageType msgType)
        {
            if (_writeLog)
            {
                if (!m_privateData || OverrideSetPrivateData)
                {
                    m_listener.WriteLine(m_formatter.Format(message, LogSeverity.Info, msgType));
                }
                else { m_listener.WriteLine(m_formatter.Format("Logging information skipped due to private data.", LogSeverity.Info, msgType)); }
            }
        }

        /// <summary>
        /// Log a thread ID
        /// </summary>
        public void LogThreadID(string message, int ThreadID, LogMessageType msgType)
        {
            if (_writeLog)
            {

                // The thread ID is kept even when the message itself is withheld.
                if (!m_privateData || OverrideSetPrivateData)
                {
                    string msg = "ThreadID = "+ ThreadID + ", Log Message: " + message;
                    m_listener.WriteLine(m_formatter.Format(msg, LogSeverity.Info, msgType));
                }
                else { string msg = "ThreadID = " + ThreadID + ", Log Message: " + "Logging information skipped due to private data.";
                m_listener.WriteLine(m_formatter.Format(msg, LogSeverity.Info, msgType));
                }
            }
        }

        #endregion // End ILogger Interface

        #region IObjectLifetime
        /// <summary>
        /// Create the object
        /// </summary>
        public HPLogger(bool writeLog) { m_listener = new LoggerTraceListener(); m_formatter = new LoggerFormatter(); _writeLog = writeLog;
        
        // Runs before the banner, so after an oversized log is deleted the banner starts the new
        // file. It runs even when writeLog is false.
        LimitLogSize();
        if (_writeLog)
        {
            m_listener.WriteLine(
                "+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++" +
                "\r\n\r\n                              Starting execution of ledm libraries...\r\n\r\n                              " +
                DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() +
                "\r\n\r\n+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
        }
        }

        #endregion // End IObjectLifetime

        #region Other stuff
        /// <summary>
        /// Convert the date portion of DateTime to milliseconds
        /// </summary>
        /// <param name="dateTime">DateTime to convert</param>
        /// <returns>Integer representing milliseconds</returns>
        private int DateTimeToMS(DateTime dateTime)
        {
            // Milliseconds since midnight; the date part is ignored. For example, 01:02:03.004
            // gives 3,600,000 + 120,000 + 3,000 + 4 = 3,723,004. The largest result, 86,399,999,
            // fits in an int.
            return dateTime.Millisecond +
            (dateTime.Second * 1000) +
            (dateTime.Minute * 60 * 1000) +
            (dateTime.Hour * 60 * 60 * 1000);
        }
        #endregion

        public void LimitLogSize()
        {
            FileInfo f = new FileInfo(m_listener.LogPath);
            // 2097152 bytes is 2 * 1024 * 1024. A file of exactly that size is kept, and a larger
            // one is deleted outright rather than trimmed.
            if (f.Exists && (f.Length > 2097152))
            {
                f.Delete();
            }
        }

        #region Private Members

        /// <summary>
        /// Trace listener to for writing the log output to log file
        /// </summary>
        private LoggerTraceListener m_listener;

        /// <summary>
        /// Formatter for formatting log output
        /// </summary>
        private LoggerFormatter m_formatter;

        /// <summary>
        /// Whether or not log output is written at all.
        /// </summary>
        private bool _writeLog;

        /// <summary>
        /// instructs the log engine to write out messages
        /// or not for specific developer directed info
        /// </summary>
        private bool m_privateData;

        #endregion // End Private Members
    }
}
