/*
 * Turns a log message into one text line, or into a three-line banner for function entry and exit.
 * Each line starts with a local time stamp and a severity label.
 */
using System;
using System.Text;

namespace Com.HP.App.HPTools.LogTools
{
	public class LoggerFormatter
	{
		private const char		Space		= ' ';
		private const string	Space5		= "     ";
		private const string	Tab			= "    ";
		private const string	BodyTab		= "        ";  //8 spaces
		
		public LoggerFormatter()
		{
		}

		private string FormatTimeStamp()
		{
			// Hours, minutes, seconds and hundredths, e.g. 14:05:09.37; it is read once per line,
			// so banner lines may differ in time.
			return DateTime.Now.ToLocalTime().ToString("HH:mm:ss.ff");
		}

		/// <summary>
		/// Takes the message and returns a formatted string ready for output to text or log files etc.
		/// </summary>
		public string Format(string message, LogSeverity priority, LogMessageType msgType)
		{
			string			priorityStr;
			const string	hashes		= "******************************************************************";
			if(priority == LogSeverity.Info)
			{
				priorityStr = "INFO";
			}
			else if(priority == LogSeverity.Warning)
			{
				priorityStr = "WARNING";
			}
			else
			{
				// Any severity other than Info and Warning gets the error label.
				priorityStr = "!ERROR!";
			}
			StringBuilder		sb;
			
			if(msgType == LogMessageType.FunctionEnterOrExit)
			{
				// The hashes join the label directly, e.g. "14:05:09.37    INFO****...", and these
				// lines bracket the message line.
				sb = new StringBuilder(FormatTimeStamp()).Append(Tab).Append(priorityStr).Append(hashes)
				                                         .Append(Environment.NewLine)
				                                         .Append(FormatTimeStamp()).Append(Tab).Append(priorityStr).Append(Tab).Append(message)
				                                         .Append(Environment.NewLine)
				                                         .Append(FormatTimeStamp()).Append(Tab).Append(priorityStr).Append(hashes);
			}
			else
			{
				// Plain lines use an 8-space indent after the time stamp, deeper than banner
				// lines.
				sb = new StringBuilder(FormatTimeStamp()).Append(BodyTab).Append(priorityStr).Append(Tab).Append(message);
			}
			return sb.ToString();
		}
	}
}
