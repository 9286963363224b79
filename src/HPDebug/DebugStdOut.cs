/*
 * Implements IDebug by writing straight to the console. The window-related members do nothing, and
 * GetText and GetWindow return null, so callers get no buffered text or window from this
 * implementation.
 */
using System;

namespace Com.HP.App.HPTools.HPDebug
{
	public class DebugStdOut : IDebug
	{
		#region constructors
		public DebugStdOut()
		{
		} 
		#endregion

		#region IDebug Members

		/// <summary>
		/// Writes carriage return
		/// </summary>
		public void WriteLine()
		{
			System.Console.WriteLine();
		}
		public void WriteLine(string msg)
		{
			System.Console.WriteLine(msg);
		}
		public void Write(string msg)
		{
			System.Console.Write(msg);
		}
		/// <summary>
		/// msg is a composite format string, so "{0}" takes formatParams[0], and a literal brace in
		/// msg must be doubled.
		/// </summary>
		public void WriteLine(string msg, params object[] formatParams)
		{
			System.Console.WriteLine(msg, formatParams);
		}
		public void Write(string msg, params object[] formatParams)
		{
			System.Console.Write(msg, formatParams);
		}
		public void SetTitle(string title)
		{
			//do nothing
		}
		public void SetRect(int x, int y, int width, int height)
		{
			//do nothing
		}
		public void ShowDisplay()
		{
			//do nothing
		}

		public void Clear()
		{
			//do nothing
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
			//do nothing
		}
		#endregion
	}
}
