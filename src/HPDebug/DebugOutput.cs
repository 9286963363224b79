using System;
using System.Text;



namespace Com.HP.App.HPTools.HPDebug
{
    // NOTE: error message strings are intentionally NOT localizable because we cannot guarantee that
    //       a user can see debug messages in their language anyway, and this simplifies our code
    //       considerably.  If you feel we should change this, make them localizable, of course.

    
    public class DebugOutput
    {
        // Array to hold debug instances upon which write is called
        private static IDebug[] m_debugOutput;

        // Debug output level
        private static int m_debugLevel;

        // Debug method    
        private static string[] m_debugMethods;

        // Debug classes
        private static string[] m_debugClasses;

        // Flag for whether or not debugging is turned off
        private static bool m_debugOff;

        /// <summary>
        /// Every field is static, so the last DebugOutput constructed decides the outputs and the
        /// level for the whole process. RetrievePreferences returns true when debugging is off, so
        /// modules are only created when it is on.
        /// </summary>
        public DebugOutput(string title)
        {
            try
            {
                if (!RetrievePreferences())
                {
                    InstantiateModules(title);
                }
            }
            catch (Exception e)
            {
                // Any exception from reading preferences or creating modules lands here. Setting
                // m_debugOff afterwards makes every static Write method return before it touches
                // m_debugOutput.
                System.Console.WriteLine("DebugWin class could not be created; turning debug off: " + e.Message);
                m_debugOff = true;
            }
        }

        /// <summary>
        /// Returns true when debugging is off. DebugObjects and DebugLevel are read only when the
        /// first DebugMethods entry is not "OFF". An empty DebugMethods array throws on the index
        /// below, and the constructor treats that as debugging off.
        /// </summary>
        private bool RetrievePreferences()
        {
            m_debugOff = false;

            // Get the debug methods
            m_debugMethods = (string[])Preferences.GetValue("DebugMethods");

            // String.Equals is ordinal and case-sensitive, so "off" or "Off" does not switch
            // debugging off.
            if (!m_debugMethods[0].Equals("OFF"))
            {
                // Get the debug classes
                m_debugClasses = (string[])Preferences.GetValue("DebugObjects");

                // Get the debug level
                m_debugLevel = (int)Preferences.GetValue("DebugLevel");
            }
            else
            {
                // if the first one is off, then just turn off debugging and be done with it.
                m_debugOff = true;
            }
            return m_debugOff;
        }

        /// <summary>
        /// Creates one IDebug per DebugObjects entry, in the same order. Each entry must be a type
        /// name that Type.GetType can resolve. An unresolved name gives a null type and makes
        /// CreateInstance throw, which the constructor catches, turning all output off.
        /// </summary>
        private void InstantiateModules(string title)
        {
            // Instantiate the debug objects
            m_debugOutput = new IDebug[m_debugClasses.Length];

            for (int i = 0; i < m_debugClasses.Length; i++)
            {
                // Use reflection string to type                    
                Type debugType = Type.GetType(m_debugClasses[i]);

                // Instantiate the type and cast it to a debug interface
                m_debugOutput[i] = (IDebug)Activator.CreateInstance(debugType);
                // The title is set before ShowDisplay so the display opens with it.
                m_debugOutput[i].SetTitle(title);
                m_debugOutput[i].ShowDisplay();
            }
        }

        /// <summary>
        /// Similar to Console.WriteLine - write a line.
        /// </summary>
        /// <param name="level">Used to select text color, etc.</param>
        public static void WriteLine(int level)
        {
            // if debugging is off, then don't do anything; just bail out.
            if (!m_debugOff)
            {
                // Only write if the current level is less than the debug level
                if (level <= m_debugLevel)
                {
                    // Loop over all the debug interfaces instantiated and write a line
                    for (int i = 0; i < m_debugOutput.Length; i++)
                    {
                        // A DebugOutput must have been constructed before this runs, or
                        // m_debugOutput is null. Lower levels pass more often: with DebugLevel 2,
                        // calls at 0, 1 and 2 are written and 3 is dropped.
                        m_debugOutput[i].WriteLine();
                    }
                }
            }
        }

        /// <summary>
        /// Write a line passing in a string.
        /// </summary>
        /// <param name="msg">Message to display</param>
        /// <param name="level">Used to select text color, etc.</param>
        public static void WriteLine(string msg, int level)
        {
            // if debugging is off, then don't do anything; just bail out.
          if (!m_debugOff)
            {
                // Only write if the current level is less than the debug level
                if (level <= m_debugLevel)
                {
                    // Loop over all the debug interfaces instantiated and write a line
                    for (int i = 0; i < m_debugOutput.Length; i++)
                    {
                        m_debugOutput[i].WriteLine(msg);
                    }
                }
            }
        }

        /// <summary>
        /// Write a line passing in a formated string.
        /// </summary>
        /// <param name="msg">Message to display</param>
        /// <param name="level">Used to select text color, etc.</param>
        /// <param name="formatParams">Format parameters for message string</param>
        public static void WriteLine(string msg, int level, params object[] formatParams)
        {
            // if debugging is off, then don't do anything; just bail out.
            if (!m_debugOff)
            {
                // Only write if the current level is less than the debug level
                if (level <= m_debugLevel)
                {
                    // Loop over all the debug interfaces instantiated and write a line
                    for (int i = 0; i < m_debugOutput.Length; i++)
                    {
                        // The format parameters are handed on unformatted, so each module applies
                        // them to msg itself.
                        m_debugOutput[i].WriteLine(msg, formatParams);
                    }
                }
            }
        }

        /// <summary>
        /// Write with a message
        /// </summary>
        /// <param name="msg">Message to display</param>
        /// <param name="level">Used to select text color, etc.</param>
        public static void Write(string msg, int level)
        {
            // if debugging is off, then don't do anything; just bail out.
            if (!m_debugOff)
            {
                // Only write if the current level is less than the debug level
                if (level <= m_debugLevel)
                {
                    // Loop over all the debug interfaces instantiated and write a line
                    for (int i = 0; i < m_debugOutput.Length; i++)
                    {
                        m_debugOutput[i].Write(msg);
                    }
                }
            }
        }

        /// <summary>
        /// Write with a formated message
        /// </summary>
        /// <param name="msg">Message to display</param>
        /// <param name="level">Used to select text color, etc.</param>
        /// <param name="formatParams">Format parameters for message string</param>
        public static void Write(string msg, int level, params object[] formatParams)
        {
            // if debugging is off, then don't do anything; just bail out.
            if (!m_debugOff)
            {
                // Only write if the current level is less than the debug level
                if (level <= m_debugLevel)
                {
                    // Loop over all the debug interfaces instantiated and write a line
                    for (int i = 0; i < m_debugOutput.Length; i++)
                    {
                        m_debugOutput[i].Write(msg, formatParams);
                    }
                }
            }
        }

        /// <summary>
        /// Each byte becomes one char by its numeric value, so 0x41 prints as 'A'. No line break is
        /// added, and an empty array writes nothing.
        /// </summary>
        public static void WriteByteArray( byte[] bytes, int level )
        {
            // if debugging is off, then don't do anything; just bail out.
            if (!m_debugOff && ( level <= m_debugLevel ) && ( bytes.Length > 0 ))
            {
                StringBuilder b = new StringBuilder();

                foreach (byte dataByte in bytes)
                {
                    b.Append( (char)dataByte );
                }

                for (int x = 0; x < m_debugOutput.Length; ++x)
                {
                    m_debugOutput[x].Write( b.ToString() );
                }
            }
        }

        /// <summary>
        /// Write a line passing in a string.
        /// </summary>
        /// <param name="e">Exception to display</param>
        /// <param name="level">Used to select text color, etc.</param>
        public static void PrintStackTrace(System.Exception e, int level)
        {
            // if debugging is off, then don't do anything; just bail out.
            if (!m_debugOff)
            {
                // Only write if the current level is less than the debug level
                if (level <= m_debugLevel)
                {
                    // Loop over all the debug interfaces instantiated and write a line
                    for (int i = 0; i < m_debugOutput.Length; i++)
                    {
                        // Only the stack trace is written, without the message. It is null for an
                        // exception that was never thrown.
                        m_debugOutput[i].WriteLine(e.StackTrace);
                    }
                }
            }
        }

        /// <summary>
        /// find out if we have enabled debugging
        /// </summary>
        /// <returns>true if debugging is enabled</returns>
        public static bool IsDebugEnabled()
        {
            // Also true before any DebugOutput has been constructed, since m_debugOff starts
            // false.
            return !m_debugOff;
        }
    }
}
