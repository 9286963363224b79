/*
 * Appends log text to one file in the temp folder, opening and closing it on every call so each
 * message reaches disk at once. Both writers lock on the type object, which every instance shares,
 * so calls from several threads append one at a time. A failure is printed to the console and is
 * not thrown.
 */
using System;
using System.IO;

namespace Com.HP.App.HPTools.LogTools
{
	public class LoggerTraceListener
	{
		private string LogFilePath = Path.GetTempPath() + "hpbcommonlibs.log";
		private string m_logFilePath;


		public LoggerTraceListener()
		{
			m_logFilePath = LogFilePath;
		}


		public void Write(string message)
		{
			lock (typeof(LoggerTraceListener))
			{
				try
				{
					using (StreamWriter w = File.AppendText(m_logFilePath))
					{
						w.Write(message);
						// Update the underlying file.
						w.Flush();
					}
				}
				catch (Exception e)
				{
					Console.WriteLine("Could not write to log file!!! Exception: " + e.Message);
				}
			}
		}

		public void WriteLine(string message)
		{
			lock (typeof(LoggerTraceListener))
			{
				try
				{
					using (StreamWriter w = File.AppendText(m_logFilePath))
					{
						w.WriteLine(message);
						// Update the underlying file.
						w.Flush();
					}
				}
				catch (Exception e)
				{
					Console.WriteLine("Could not write to log file!!! Exception: " + e.Message);
				}
			}
		}

		public string LogPath
		{
			get { return m_logFilePath; }
		}
	}
}
