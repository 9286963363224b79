using System;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using System.Security;
using System.Security.Principal;
using System.Security.AccessControl;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using Com.HP.App.HPTools.HPDebug;


namespace Com.HP.App.HPTools
{
    // NOTE: error message strings are intentionally NOT localizable because we cannot guarantee that
    //       a user can see debug messages in their language anyway, and this simplifies our code
    //       considerably.  If you feel we should change this, make them localizable, of course.

    /// <summary>
    /// Class contains miscellaneous helper functions for OS-specific services
    /// </summary>
    public class OSUtils
    {
        /// <summary>
        /// An enumeration of supported operating systems.
        /// </summary>
        public enum OSVER
        {
            /// <summary>
            /// GetOS returns this enum straight from native code, so the position of each member is
            /// its value: UNINITIALIZED is 0 and UNSUPPORTED is 7. Reordering or inserting members
            /// changes how native results are read.
            /// </summary>
            UNINITIALIZED,
            WIN2K,
            WINXP,
            WIN2K3,
            WINX64,
            WINVISTA,
            WINVISTA64,
            UNSUPPORTED
        }

        #region NATIVE KERNEL CALLS

        /// <summary>
        /// Win32 access right passed to OpenProcess below.
        /// </summary>
        private const int PROCESS_QUERY_INFORMATION = 0x0400;

        /// <summary>
        /// Returns IntPtr.Zero when the process cannot be opened.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr OpenProcess(int dwDesiredAccess, bool bInheritHandle, int dwProcessId);

        /// <summary>
        /// GetProcAddress takes only ANSI names. ExactSpelling keeps the runtime from looking for
        /// an A or W suffixed export.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the failure code.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);
        #endregion 

        /// <summary>
        /// Call to AddFileSecurity will set the specified user's rights on the specified file
        /// </summary>
        /// <param name="fileName">The file to apply the specified rights to</param>
        /// <param name="account">The account or group that rights will be granted to</param>
        /// <param name="rights">The rights to grant to the specified account</param>
        /// <param name="controlType">Whether to deny or allow access the the specified permissions</param>
        public static void AddFileSecurity(string fileName, string account, FileSystemRights rights,
                                                                        AccessControlType controlType )
        {
            // Create the file first if it does not exist; you can't set
            // security on a file that has not been created yet.
            try
            {
                // Access rules need an existing file, so a missing one is created empty first.
                if (!File.Exists( fileName ))
                {
                    using (FileStream fs = File.Create( fileName )) { }
                }

                // Get a FileSecurity object that represents the current security settings.
                FileSecurity fSecurity = File.GetAccessControl( fileName );

                // Add-in the new rule.
                fSecurity.AddAccessRule( new FileSystemAccessRule( account, rights, controlType ) );

                // Set the new access settings.
                File.SetAccessControl( fileName, fSecurity );
            }
            catch (Exception e)
            {
                // Failures only reach the console; the caller gets no exception or return value.
                Console.WriteLine("OSUtils.AddFileSecurity exception: {0}", e.Message);
            }

        }

        /// <summary>
        /// Call to AddDirectorySecurity will set the specified user's rights on the specified directory.
        /// </summary>
        /// <param name="dirName">The directory to apply the specified rights to</param>
        /// <param name="account">The account or group that rights will be granted to</param>
        /// <param name="rights">The rights to grant to the specified account</param>
        /// <param name="controlType">Whether to deny or allow access the the specified permissions</param>
        public static void AddDirectorySecurity( string dirName, string account, FileSystemRights rights,
                                                                        AccessControlType controlType )
        {
            // If the directory doesn't exist, create it
            try
            {
                if (!Directory.Exists(dirName))
                {
                    Directory.CreateDirectory(dirName);
                }
                // Get a DirectorySecurity object that represents the current security settings.
                DirectorySecurity dirSecurity = Directory.GetAccessControl(dirName);

                // Add the new rule.
                FileSystemAccessRule r = new FileSystemAccessRule(account, rights, controlType);
                // AddAccessRule merges with the directory's existing rules instead of replacing
                // them.
                dirSecurity.AddAccessRule(r);

                // Set the new access settings.
                Directory.SetAccessControl(dirName, dirSecurity);
            }
            catch (Exception e)
            {
                Console.WriteLine("OSUtils.AddDirectorySecurity exception: {0}", e.Message);
            }
        }

        /// <summary>
        /// Call to AddFileSecurity will set the Everyone group's rights on the specified file
        /// </summary>
        /// <param name="fileName">The file to apply the specified rights to</param>
        /// <param name="rights">The rights to grant to Everyone</param>
        /// <param name="controlType">Whether to deny or allow access the the specified permissions</param>
        public static void AddFileSecurity(string fileName, FileSystemRights rights,
                                                                        AccessControlType controlType)
        {
            // Create the file first if it does not exist; you can't set
            // security on a file that has not been created yet.
            try
            {
                if (!File.Exists(fileName))
                {
                    using (FileStream fs = File.Create(fileName)) { }
                }

                // Get a FileSecurity object that represents the current security settings.
                FileSecurity fSecurity = File.GetAccessControl(fileName);
                // Everyone is taken by its well-known SID rather than by name, because the group
                // name differs between Windows languages.
                SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

                // Add-in the new rule.
                fSecurity.AddAccessRule(new FileSystemAccessRule(everyone, rights, controlType));

                // Set the new access settings.
                File.SetAccessControl(fileName, fSecurity);
            }
            catch (Exception e)
            {
                Console.WriteLine("OSUtils.AddFileSecurity exception: {0}", e.Message);
            }

        }

        /// <summary>
        /// Call to AddDirectorySecurity will set the Everyone group's rights on the specified directory.
        /// </summary>
        /// <param name="dirName">The directory to apply the specified rights to</param>
        /// <param name="rights">The rights to grant to Everyone</param>
        /// <param name="controlType">Whether to deny or allow access the the specified permissions</param>
        public static void AddDirectorySecurity(string dirName, FileSystemRights rights,
                                                                        AccessControlType controlType)
        {
            // If the directory doesn't exist, create it
            try
            {
                if (!Directory.Exists(dirName))
                {
                    Directory.CreateDirectory(dirName);
                }
                // Get a DirectorySecurity object that represents the current security settings.
                DirectorySecurity dirSecurity = Directory.GetAccessControl(dirName);
                SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

                // Add the new rule.
                FileSystemAccessRule r = new FileSystemAccessRule(everyone, rights, controlType);
                dirSecurity.AddAccessRule(r);

                // Set the new access settings.
                Directory.SetAccessControl(dirName, dirSecurity);
            }
            catch (Exception e)
            {
                Console.WriteLine("OSUtils.AddDirectorySecurity exception: {0}", e.Message);
            }
        }

        /// <summary>
        /// Unlike AddFileSecurity, this starts from an empty FileSecurity rather than the file's
        /// current one.
        /// </summary>
        public static void SetEveryoneFullAccessFileSecurity(string fileName)
        {
            try
            {
                FileSecurity rights = new FileSecurity();
                SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                FileSystemAccessRule r = new FileSystemAccessRule(everyone, FileSystemRights.FullControl,
                        AccessControlType.Allow);
                rights.SetAccessRule(r);

                if (!File.Exists(fileName))
                {
                    // The security is applied as the file is created. The second argument is the
                    // buffer size, 0x0400 = 1024 bytes.
                    using (
                        FileStream fs = File.Create(fileName, PROCESS_QUERY_INFORMATION, FileOptions.None, rights))
                    {
                    }
                }
                else
                {
                    File.SetAccessControl(fileName, rights);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("OSUtils.SetEveryoneFullAccessFileSecurity exception: {0}", e.Message);
            }
        }

        public static void SetEveryoneFullAccessDirectorySecurity(string dirName)
        {
            try
            {
                DirectorySecurity rights = new DirectorySecurity();
                SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                // ContainerInherit and ObjectInherit make the rule flow to subdirectories and
                // files. PropagationFlags.None also applies it to the directory itself.
                FileSystemAccessRule r = new FileSystemAccessRule(everyone, FileSystemRights.FullControl,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None,
                        AccessControlType.Allow );
                rights.SetAccessRule(r);
                // CreateDirectory applies the security only when it creates the directory, so an
                // existing one gets SetAccessControl instead.
                if (!Directory.Exists(dirName))
                {
                    Directory.CreateDirectory(dirName, rights);
                }
                else
                {
                    Directory.SetAccessControl(dirName, rights);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("OSUtils.SetEveryoneFullAccessDirectorySecurity exception: {0}", e.Message);
            }
        }

        public static void GetFullAccessWritableFileStream(string fileName)
        {
        }

        // Code delegate definition for IsWow64Process - as supported
        // on 32 and 64-bit OSs
        private delegate bool IsWow64ProcessHandler(IntPtr processHandle, out bool is64Process);

        /// <summary>
        /// Cached after the first check. Concurrent first calls may both run the check, and both
        /// store the same result.
        /// </summary>
        private static IsWow64ProcessHandler _isWow64Process;
        private static bool _processArchitectureDiscovered;
        private static bool _is64BitProcess;

        /// <summary>
        /// use the kernel32 IsWow64Process function to determine whether or
        /// not the current process is running on an x64 platform or not
        /// </summary>
        public static bool IsCurrentProcessx64
        {
            get
            {
                if (!_processArchitectureDiscovered)
                {
                    // Isx64Process expects a process ID carried in an IntPtr, not a handle; it
                    // unwraps it with ToInt32.
                    _is64BitProcess = Isx64Process(new IntPtr(Process.GetCurrentProcess().Id));
                    _processArchitectureDiscovered = true;
                }

                return _is64BitProcess;
            }
        }

        public static bool Isx64Process(IntPtr processId)
        {
            // IsWow64Process is found at run time, so a kernel32 without that export leaves the
            // method returning false instead of failing to bind.
            IntPtr moduleHandle = GetModuleHandle("kernel32");
            IntPtr fnPtr = GetProcAddress(moduleHandle, "IsWow64Process");

            if (fnPtr != IntPtr.Zero)
            {
                _isWow64Process = (IsWow64ProcessHandler)Marshal.GetDelegateForFunctionPointer(
                    fnPtr, typeof(IsWow64ProcessHandler));
            }

            // The function exists.
            if (_isWow64Process != null)
            {
                bool retVal;
                // A failed open gives a zero handle. IsWow64Process then fails, and the method
                // falls through to false.
                IntPtr procHnd = OpenProcess(PROCESS_QUERY_INFORMATION, false, processId.ToInt32());
                try
                {
                    // Gives true only for a native process on a 64-bit OS. A 32-bit process on
                    // 64-bit Windows has retVal true and gets false. Any process on a 32-bit OS
                    // also gets false.
                    if (_isWow64Process(procHnd, out retVal))
                    {
                        // a process not running under WOW64 is native, and native is x64 only on
                        // a 64-bit OS
                        return !retVal && Environment.Is64BitOperatingSystem;
                    }
                    else
                    {
                        int errorCode = Marshal.GetLastWin32Error();
                        Console.WriteLine("LastError:" + errorCode);
                    }
                }
                finally
                {
                    // close the handle to prevent resource leakage
                    CloseHandle(procHnd);
                }
            }
            // Also reached when the call fails or the function could not be found.
            return false;
        }

        /// <summary>
        /// call to force a browser to open
        /// </summary>
        /// <param name="url"></param>
        public static void LaunchDefaultBrowser(string url)
        {
            // The URL is used as the file to start, so the shell opens it with its registered
            // handler. Only Win32Exception is caught; other exceptions reach the caller.
            try
            {
                // Get the Default Browser Path
                string pathname = url;
                // Empty, so the arguments become a single space.
                string location = "";

                // Create the ProcessInfo Overload
                ProcessStartInfo psi = new ProcessStartInfo(pathname);

                // Define Window Title in Arguments
                psi.Arguments = " " + location;

                // Do Not Start the New Window as Hidden
                psi.CreateNoWindow = false;

                // Define Verb as "Open"
                psi.Verb = "Open";

                // Start Process
                Process.Start(psi);
            }
            catch (Win32Exception e)
            {
                DebugOutput.WriteLine("Error trying to launch browser from help URL - {0}", 2, e.Message);
            }
        }

        /// <summary>
        /// NativeUtils.dll is loaded on the first call. If it cannot be found, GetOSVersion throws
        /// DllNotFoundException.
        /// </summary>
        [DllImport( "NativeUtils.dll" )]
        protected static extern OSVER GetOS();

        /// <summary>
        /// A call to get the operating system version
        /// </summary>
        /// <returns>An enumeration describing the OS version</returns>
        public static OSVER GetOSVersion()
        {
            return GetOS();
        }
    }
}
