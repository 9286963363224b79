using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Com.HP.App.HPTools
{
	/// <summary>
	/// Summary description for SIDProcessor.
	/// </summary>
	public class SIDProcessor
	{
		private const int NO_ERROR = 0;
		private const int ERROR_INSUFFICIENT_BUFFER = 122;

		[DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		static extern bool LookupAccountSid(
			string lpSystemName,
			[MarshalAs(UnmanagedType.LPArray)] byte[] Sid,
			StringBuilder lpName,
			ref uint cchName,
			StringBuilder ReferencedDomainName,
			ref uint cchReferencedDomainName,
			out SID_NAME_USE peUse);


		[DllImport("advapi32.dll", SetLastError = true)]
		static extern bool ConvertStringSidToSid(
			string StringSid,
			out IntPtr ptrSid);

		[DllImport("advapi32.dll", CharSet = CharSet.Auto)]
		static extern int GetLengthSid(
			IntPtr pSID);

		#region Enums
		enum SID_NAME_USE
		{
			SidTypeUser = 1,
			SidTypeGroup,
			SidTypeDomain,
			SidTypeAlias,
			SidTypeWellKnownGroup,
			SidTypeDeletedAccount,
			SidTypeInvalid,
			SidTypeUnknown,
			SidTypeComputer
		}
		#endregion


		#region Property Accesors

		/// <summary>
		/// This property will return the language-dependent name of the WorldSid.
		/// </summary>
		/// <value>The world sid's name, returns null on error.</value>
		public static string NameOfWorldSid
		{
			get
			{
				StringBuilder name = new StringBuilder();
				// Both buffers begin with the default StringBuilder capacity. When it is too
				// small, the first lookup fails with ERROR_INSUFFICIENT_BUFFER and returns the
				// required sizes.
				uint cchName = (uint)name.Capacity;
				StringBuilder referencedDomainName = new StringBuilder();
				uint cchReferencedDomainName = (uint)referencedDomainName.Capacity;
				SID_NAME_USE sidUse;
				IntPtr pSID = new IntPtr();
				byte[] netSID = null;

				// S-1-1-0 is the SID of the "Everyone" group.
				// But it's not language-dependent because it's a
				// WellKnownGroup and not a User Group 
				// Thus we get all the information we need here if we want to
				// keep our Software language-independent.
				ConvertStringSidToSid ("S-1-1-0", out pSID);
				// The SID is copied into a managed byte array because LookupAccountSid is declared
				// to take a byte[].
				int length = GetLengthSid (pSID);
				netSID = new byte[length];
				Marshal.Copy (pSID, netSID, 0, length);
				// ConvertStringSidToSid allocates with LocalAlloc, and FreeHGlobal releases that
				// memory.
				Marshal.FreeHGlobal ( pSID );

				int rc = 0;
				if (!LookupAccountSid(null,
					netSID,
					name,
					ref cchName,
					referencedDomainName,
					ref cchReferencedDomainName,
					out sidUse))
				{
					rc = Marshal.GetLastWin32Error();
					if(rc == ERROR_INSUFFICIENT_BUFFER)
					{
						// The buffers are grown to the sizes reported by the failed call, and the
						// lookup is tried exactly once more.
						name.EnsureCapacity ((int) cchName);
						referencedDomainName.EnsureCapacity ((int) cchReferencedDomainName);
						rc = NO_ERROR; //Set it back do NO_ERROR.
						if (!LookupAccountSid(null,
							netSID,
							name,
							ref cchName,
							referencedDomainName,
							ref cchReferencedDomainName,
							out sidUse))
						{
							rc = Marshal.GetLastWin32Error();
						}
					}
				}

				// A failure other than a short buffer, or a failed retry, leaves rc non-zero, and
				// null is returned.
				if ( rc == NO_ERROR)
				{
					return name.ToString();
				}
				else
					return null;

			}
		}

		#endregion


		public SIDProcessor()
		{
		}


	}
}
