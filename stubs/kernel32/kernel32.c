/*
 * Stand-in for GetACP of Windows' kernel32.dll, which Linux lacks (BaseStorage.LanguageCode calls it).
 * ZebraDataAccess.dll.config maps kernel32.dll's GetACP here for Mono. It answers the code page that
 * the locale's character set names: CPnnnn or WINDOWS-nnnn give nnnn, UTF-8 gives 65001, any other 0.
 */
#define _GNU_SOURCE
#include <langinfo.h>
#include <locale.h>
#include <stdlib.h>
#include <strings.h>

int GetACP(void)
{
    locale_t loc = newlocale(LC_CTYPE_MASK, "", (locale_t)0);
    if (loc == (locale_t)0)
        return 0;

    const char *codeset = nl_langinfo_l(CODESET, loc);
    int codePage = 0;
    if (strncasecmp(codeset, "CP", 2) == 0)
        codePage = atoi(codeset + 2);
    else if (strncasecmp(codeset, "WINDOWS-", 8) == 0)
        codePage = atoi(codeset + 8);
    else if (strcasecmp(codeset, "UTF-8") == 0)
        codePage = 65001;

    freelocale(loc);
    return codePage;
}
