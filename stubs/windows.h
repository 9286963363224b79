/*
 * Stand-in for Windows' windows.h, for building NativeUtils here: it declares only what
 * NativeUtils.c uses, implemented by the kernel32 stand-in (kernel32.c).
 */
#ifndef STUBS_WINDOWS_H
#define STUBS_WINDOWS_H

#include <stddef.h>

#define WINAPI
#define __declspec(x) __attribute__((visibility("default")))
#define TEXT(s) s
#define TRUE 1
#define FALSE 0

typedef int BOOL;
typedef BOOL *PBOOL;
typedef unsigned int DWORD;
typedef unsigned short WORD;
typedef unsigned char BYTE;
typedef void *HANDLE;
typedef void *HMODULE;
typedef const char *LPCSTR;
typedef int (WINAPI *FARPROC)(void);

#define LOWORD(l) ((WORD)((DWORD)(l) & 0xffff))
#define LOBYTE(w) ((BYTE)((DWORD)(w) & 0xff))
#define HIBYTE(w) ((BYTE)(((DWORD)(w) >> 8) & 0xff))

DWORD WINAPI GetVersion(void);
HANDLE WINAPI GetCurrentProcess(void);
HMODULE WINAPI GetModuleHandleA(LPCSTR lpModuleName);
FARPROC WINAPI GetProcAddress(HMODULE hModule, LPCSTR lpProcName);
#define GetModuleHandle GetModuleHandleA

#endif
