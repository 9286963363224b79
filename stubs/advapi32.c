/*
 * Stand-in for Windows' advapi32.dll, for running here: only the SID calls that SIDProcessor
 * makes. SIDs have the Windows binary layout; names come from a table of well-known SIDs.
 */
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int BOOL;
#define TRUE 1
#define FALSE 0

#define ERROR_INSUFFICIENT_BUFFER	122
#define ERROR_NONE_MAPPED			1332
#define ERROR_INVALID_SID			1337

#define SID_REVISION				1
#define SID_MAX_SUB_AUTHORITIES		15

/* SID_NAME_USE's SidTypeWellKnownGroup. */
#define SID_TYPE_WELL_KNOWN_GROUP	5

typedef struct
{
	unsigned char Revision;
	unsigned char SubAuthorityCount;
	unsigned char IdentifierAuthority[6];
	unsigned int SubAuthority[SID_MAX_SUB_AUTHORITIES];
} SID;

typedef struct
{
	const char *sid;
	const char *name;
	const char *domain;
} WellKnownSid;

static const WellKnownSid s_wellKnownSids[] =
{
	{ "S-1-1-0", "Everyone", "" },
	{ "S-1-5-18", "SYSTEM", "NT AUTHORITY" },
};

int GetLengthSid(const SID *pSid)
{
	return 8 + 4 * pSid->SubAuthorityCount;
}

/* "S-R-A-S1-S2...": revision, identifier authority, then the sub-authorities, all decimal. */
static BOOL ParseSid(const char *text, SID *sid)
{
	unsigned long long authority;
	unsigned int revision;
	unsigned int value;
	int used;
	int i;

	memset(sid, 0, sizeof(SID));
	if (text == NULL || sscanf(text, "S-%u-%llu%n", &revision, &authority, &used) != 2 ||
		revision != SID_REVISION || authority > 0xffffffffffffULL)
	{
		return FALSE;
	}
	text += used;
	while (*text != '\0')
	{
		if (sid->SubAuthorityCount == SID_MAX_SUB_AUTHORITIES || sscanf(text, "-%u%n", &value, &used) != 1)
		{
			return FALSE;
		}
		sid->SubAuthority[sid->SubAuthorityCount++] = value;
		text += used;
	}
	sid->Revision = (unsigned char)revision;
	for (i = 0; i < 6; i++)
	{
		sid->IdentifierAuthority[i] = (unsigned char)(authority >> (8 * (5 - i)));
	}
	return TRUE;
}

/* The SID is in memory that the caller frees (LocalFree on Windows, free() here). */
BOOL ConvertStringSidToSidA(const char *StringSid, SID **Sid)
{
	SID parsed;
	if (!ParseSid(StringSid, &parsed))
	{
		errno = ERROR_INVALID_SID;
		return FALSE;
	}
	*Sid = malloc(GetLengthSid(&parsed));
	memcpy(*Sid, &parsed, GetLengthSid(&parsed));
	return TRUE;
}

/*
 * Names a well-known SID. Buffers too small for the name or domain fail with
 * ERROR_INSUFFICIENT_BUFFER and the sizes needed, terminators included; on success the sizes
 * are the lengths written, without terminators.
 */
BOOL LookupAccountSidA(const char *lpSystemName, const SID *Sid, char *Name, unsigned int *cchName,
	char *ReferencedDomainName, unsigned int *cchReferencedDomainName, int *peUse)
{
	size_t i;
	SID known;
	for (i = 0; i < sizeof(s_wellKnownSids) / sizeof(s_wellKnownSids[0]); i++)
	{
		ParseSid(s_wellKnownSids[i].sid, &known);
		if (GetLengthSid(&known) == GetLengthSid(Sid) && memcmp(&known, Sid, GetLengthSid(Sid)) == 0)
		{
			unsigned int nameLength = (unsigned int)strlen(s_wellKnownSids[i].name);
			unsigned int domainLength = (unsigned int)strlen(s_wellKnownSids[i].domain);
			if (Name == NULL || *cchName <= nameLength ||
				ReferencedDomainName == NULL || *cchReferencedDomainName <= domainLength)
			{
				*cchName = nameLength + 1;
				*cchReferencedDomainName = domainLength + 1;
				errno = ERROR_INSUFFICIENT_BUFFER;
				return FALSE;
			}
			strcpy(Name, s_wellKnownSids[i].name);
			strcpy(ReferencedDomainName, s_wellKnownSids[i].domain);
			*cchName = nameLength;
			*cchReferencedDomainName = domainLength;
			*peUse = SID_TYPE_WELL_KNOWN_GROUP;
			return TRUE;
		}
	}
	errno = ERROR_NONE_MAPPED;
	return FALSE;
}
