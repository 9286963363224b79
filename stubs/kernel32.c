/*
 * Stand-in for Windows' kernel32.dll, for running here: only the calls that OSUtils and
 * NativeUtils make, done with what Linux has (dlopen/dlsym, /proc, uname).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/utsname.h>
#include <unistd.h>
#include "windows.h"

#define ERROR_INVALID_HANDLE		6
#define ERROR_INVALID_PARAMETER		87
#define ERROR_MOD_NOT_FOUND			126
#define ERROR_PROC_NOT_FOUND		127

/* What GetCurrentProcess returns on Windows: a pseudo handle for the calling process. */
#define CURRENT_PROCESS ((HANDLE)(long)-1)

/* A handle from OpenProcess: the process id it was opened for. */
struct ProcessHandle
{
	int pid;
};

HANDLE WINAPI GetCurrentProcess(void)
{
	return CURRENT_PROCESS;
}

/* Only this library is known by name: "kernel32", with or without ".dll", in any case. */
HMODULE WINAPI GetModuleHandleA(LPCSTR lpModuleName)
{
	Dl_info info;
	if (lpModuleName == NULL ||
		(strcasecmp(lpModuleName, "kernel32") != 0 && strcasecmp(lpModuleName, "kernel32.dll") != 0) ||
		!dladdr((void *)GetModuleHandleA, &info))
	{
		errno = ERROR_MOD_NOT_FOUND;
		return NULL;
	}
	return dlopen(info.dli_fname, RTLD_NOW | RTLD_NOLOAD);
}

FARPROC WINAPI GetProcAddress(HMODULE hModule, LPCSTR lpProcName)
{
	FARPROC proc = hModule == NULL ? NULL : (FARPROC)dlsym(hModule, lpProcName);
	if (proc == NULL)
	{
		errno = ERROR_PROC_NOT_FOUND;
	}
	return proc;
}

HANDLE WINAPI OpenProcess(DWORD dwDesiredAccess, BOOL bInheritHandle, DWORD dwProcessId)
{
	struct ProcessHandle *handle;
	if ((int)dwProcessId <= 0 || (kill((int)dwProcessId, 0) != 0 && errno != EPERM))
	{
		errno = ERROR_INVALID_PARAMETER;
		return NULL;
	}
	handle = malloc(sizeof(struct ProcessHandle));
	handle->pid = (int)dwProcessId;
	return handle;
}

BOOL WINAPI CloseHandle(HANDLE hObject)
{
	if (hObject == NULL || hObject == CURRENT_PROCESS)
	{
		errno = ERROR_INVALID_HANDLE;
		return FALSE;
	}
	free(hObject);
	return TRUE;
}

/* True for a machine whose name marks it as 64-bit: x86_64, aarch64, ppc64le, s390x... */
static BOOL IsMachine64Bit(void)
{
	struct utsname name;
	return uname(&name) == 0 && (strstr(name.machine, "64") != NULL || strcmp(name.machine, "s390x") == 0);
}

/* A 32-bit process on a 64-bit machine, told by the ELF class of the process's program. */
BOOL WINAPI IsWow64Process(HANDLE hProcess, PBOOL Wow64Process)
{
	char path[64];
	unsigned char ident[5];
	FILE *exe;
	int pid = hProcess == CURRENT_PROCESS ? getpid() : hProcess == NULL ? 0 : ((struct ProcessHandle *)hProcess)->pid;

	snprintf(path, sizeof(path), "/proc/%d/exe", pid);
	exe = pid > 0 ? fopen(path, "rb") : NULL;
	if (exe == NULL || fread(ident, 1, sizeof(ident), exe) != sizeof(ident) || memcmp(ident, "\177ELF", 4) != 0)
	{
		if (exe != NULL)
		{
			fclose(exe);
		}
		errno = ERROR_INVALID_HANDLE;
		return FALSE;
	}
	fclose(exe);
	/* ident[4] is EI_CLASS: 1 for a 32-bit program, 2 for a 64-bit one. */
	*Wow64Process = ident[4] == 1 && IsMachine64Bit();
	return TRUE;
}

/*
 * An NT version: "major.minor" from the setting KERNEL32_VERSION, or else the release of the
 * running kernel. The low byte is the major version, the next the minor; the high bit, which
 * marks a Windows that is not NT, stays clear.
 */
DWORD WINAPI GetVersion(void)
{
	struct utsname name;
	unsigned int major = 0;
	unsigned int minor = 0;
	const char *version = getenv("KERNEL32_VERSION");

	if (version == NULL && uname(&name) == 0)
	{
		version = name.release;
	}
	if (version != NULL)
	{
		sscanf(version, "%u.%u", &major, &minor);
	}
	return (major & 0xff) | ((minor & 0xff) << 8);
}
