/*
 * NativeUtils.dll: the library's native helper. OSUtils.GetOSVersion calls GetOS() through
 * DllImport.
 */
#include <windows.h>

/* The values of OSUtils.OSVER, in the same order. */
typedef enum
{
	UNINITIALIZED,
	WIN2K,
	WINXP,
	WIN2K3,
	WINX64,
	WINVISTA,
	WINVISTA64,
	UNSUPPORTED
} OSVER;

/* IsWow64Process is looked up, since Windows 2000's kernel32 does not have it. */
typedef BOOL (WINAPI *LPFN_ISWOW64PROCESS)(HANDLE hProcess, PBOOL Wow64Process);

/* A 64-bit process, or a 32-bit one that WOW64 runs, is on a 64-bit Windows. */
static BOOL Is64BitMachine(void)
{
	BOOL isWow64 = FALSE;
	LPFN_ISWOW64PROCESS fnIsWow64Process;

	if (sizeof(void *) == 8)
	{
		return TRUE;
	}
	fnIsWow64Process = (LPFN_ISWOW64PROCESS)GetProcAddress(GetModuleHandle(TEXT("kernel32")), "IsWow64Process");
	if (fnIsWow64Process == NULL || !fnIsWow64Process(GetCurrentProcess(), &isWow64))
	{
		return FALSE;
	}
	return isWow64;
}

/*
 * The Windows this runs on, from GetVersion: NT 5.0 is Windows 2000, 5.1 XP, 5.2 Server 2003
 * (or XP x64 on a 64-bit machine) and 6.0 Vista; any other, or a Windows that is not NT, is
 * unsupported.
 */
__declspec(dllexport) OSVER GetOS(void)
{
	DWORD version = GetVersion();
	BYTE major = LOBYTE(LOWORD(version));
	BYTE minor = HIBYTE(LOWORD(version));

	if (version & 0x80000000)
	{
		return UNSUPPORTED;
	}
	if (major == 5 && minor == 0)
	{
		return WIN2K;
	}
	if (major == 5 && minor == 1)
	{
		return WINXP;
	}
	if (major == 5 && minor == 2)
	{
		return Is64BitMachine() ? WINX64 : WIN2K3;
	}
	if (major == 6 && minor == 0)
	{
		return Is64BitMachine() ? WINVISTA64 : WINVISTA;
	}
	return UNSUPPORTED;
}
