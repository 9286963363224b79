/*
 * Appends timestamped debug text to a log file kept under the machine-wide application data
 * folder. The folder and file names come from the "AppName" entry in Preferences, so Preferences
 * must already hold at least one element before this class is constructed, or GetValue throws.
 * Every public write overload passes its arguments to WriteData. WriteData holds a type-wide lock,
 * appends one entry and, once the file reaches the size limit, moves it to a single store file.
 * Each move replaces the previous store file.
 */
using System;
using System.IO;
using System.Text;

namespace Com.HP.App.HPTools.HPDebug
{
	public class DebugLogFile : IDebug
	{
		private string m_logFile = "LogFile.txt";
		private string m_logFileStore = "LogFileStore.txt";
		
		/// <summary>
		/// Static, so the limit and the MaxSize setter apply to every instance at once.
		/// </summary>
		protected internal static long m_maxSize = 1000000; // 1MB

		public static long MaxSize
		{
			set 
			{
				m_maxSize = value;
			}
		}

		public DebugLogFile()
		{
			// This will retrieve the common application data directory
			// shared by all users.
			StringBuilder builder = new StringBuilder(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
			// A missing entry is treated as empty, so the file becomes just "DebugLog.txt" with no
			// name prefix.
			string appName = (string)Preferences.GetValue("AppName");
			if (appName == null)
			{
				appName = string.Empty;
			}
			const string hp = @"\Hewlett-Calmelix";
			builder.Append(hp);
			// The OSUtils security call is made only on folders that are not already present, both
			// here and in the else branch below.
			if (!Directory.Exists(builder.ToString()))
			{
				builder.Append(@"\").Append(appName).Append(@"\").Append("Logs");
				OSUtils.SetEveryoneFullAccessDirectorySecurity(builder.ToString());
			}
			else
			{
				builder.Append(@"\").Append(appName);
				if (!Directory.Exists(builder.ToString()))
				{
					// Adds 'Everyone' write permissions to file
					OSUtils.SetEveryoneFullAccessDirectorySecurity(builder.ToString());
				}
				builder.Append(@"\").Append("Logs");
				if (!Directory.Exists(builder.ToString()))
				{
					// Adds 'Everyone' write permissions to file
					OSUtils.SetEveryoneFullAccessDirectorySecurity(builder.ToString());
				}
			}
			m_logFile = builder.ToString() + @"\" + appName + "DebugLog.txt";
			m_logFileStore = builder.ToString() + @"\" + appName + "DebugLogStore.txt";
		}

		public void WriteLine()
		{
			WriteData(WriteOptions.WriteLine1, null, null);
		}

		public void WriteLine(string msg)
		{
			WriteData(WriteOptions.WriteLine2, msg, null);
		}

		public void Write(string msg)
		{
			WriteData(WriteOptions.Write1, msg, null);
		}

		public void WriteLine(string msg, params object[] formatParams)
		{
			WriteData(WriteOptions.WriteLine3, msg, formatParams);
		}

		public void Write(string msg, params object[] formatParams)
		{
			WriteData(WriteOptions.Write2, msg, formatParams);
		}

		enum WriteOptions {WriteLine1, WriteLine2, WriteLine3, Write1, Write2};
		/// <summary>
		/// The message is passed straight to the matching StreamWriter overload, so format
		/// placeholders in msg are only expanded for WriteLine3 and Write2.
		/// </summary>
		private void WriteData(WriteOptions type, string msg, params object[] formatParams)
		{
			// The lock is on the type rather than on this instance, so writes from all instances
			// in the process run one at a time. This matters because instances built with the same
			// AppName share the same two file paths.
			lock(typeof(DebugLogFile))
			{
				if (!File.Exists(m_logFile))
				{
					// Adds 'Everyone' write permissions to file
					OSUtils.SetEveryoneFullAccessFileSecurity(m_logFile);
				}

				// The "r" format is RFC 1123, and every entry starts with it followed by "; ".
				string dateTime = DateTime.Now.ToString("r")+"; ";
				FileInfo info = new FileInfo(m_logFile);
				StreamWriter streamWriter = null;
				try
				{
					streamWriter = File.AppendText(m_logFile);

					switch (type)
					{
						case WriteOptions.WriteLine1:
							streamWriter.Write(dateTime);
							streamWriter.WriteLine();
							break;
						case WriteOptions.WriteLine2:
							streamWriter.Write(dateTime);
							streamWriter.WriteLine(msg);
							break;
						case WriteOptions.WriteLine3:
							streamWriter.Write(dateTime);
							streamWriter.WriteLine(msg, formatParams);
							break;
						case WriteOptions.Write1:
							streamWriter.Write(dateTime);
							streamWriter.Write(msg);
							break;
						case WriteOptions.Write2:
							streamWriter.Write(dateTime);
							streamWriter.Write(msg, formatParams);
							break;
					}

					// The writer is closed before the size check and the move, because an open
					// append handle would block moving the file.
					streamWriter.Close();

					// With the default limit of 1000000, the first write that leaves the file at
					// 1000000 bytes or more moves it to the store path. The next write then starts
					// a new log.
					if (info.Length >= m_maxSize)
					{
						try
						{
							info.MoveTo(m_logFileStore);
							// Adds 'Everyone' write permissions to file
							OSUtils.SetEveryoneFullAccessFileSecurity(m_logFileStore);
						}
						catch
						{
							// Handles the case where the store file
							// already exists when trying to move the
							// log file onto it.
							if (File.Exists(m_logFileStore))
							{
								// If the store path is taken by a file or a directory, it is
								// removed and the move is retried. A failure on this second try
								// falls through to the outer catch.
								File.Delete(m_logFileStore);
							}
							else if (Directory.Exists(m_logFileStore))
							{
								Directory.Delete(m_logFileStore);
							}

							info.MoveTo(m_logFileStore);
							// Adds 'Everyone' write permissions to file
							OSUtils.SetEveryoneFullAccessFileSecurity(m_logFileStore);
						}
					}
				}
				catch (Exception e)
				{
					// Failures are only printed to the console, so logging never throws to its
					// caller.
					Console.WriteLine("Problem with log file: {0}", e.Message);
					if (streamWriter != null)
					{
						streamWriter.Close();
					}
				}
				finally
				{
					info = null;
				}
			}
		}

		/// <summary>
		/// The display members of IDebug have no effect for a file target, and GetText and
		/// GetWindow return null.
		/// </summary>
		public void SetTitle(string title)
		{
		}

		public void SetRect(int x, int y, int width, int height)
		{
		}

		public void ShowDisplay()
		{
		}

		/// <summary>
		/// Clear and CleanUp delete only the current log and leave the store file in place.
		/// </summary>
		public void Clear()
		{
			File.Delete(m_logFile);
		}

		public string GetText()
		{
			return null;
		}

		public DebugWin GetWindow()
		{
			return null;
		}

		public void CleanUp()
		{
			File.Delete(m_logFile);
		}
	}
}
