/* Stand-in for the PC/SC library winscard.dll off Windows: it reports the smart card readers
   named in the environment variable WINSCARD_STANDIN_READERS (names separated by ';'). */
#include <stdlib.h>
#include <string.h>

#define SCARD_S_SUCCESS 0
#define SCARD_E_INSUFFICIENT_BUFFER ((int)0x80100008)
#define SCARD_E_NO_READERS_AVAILABLE ((int)0x8010002E)

int SCardEstablishContext(unsigned int scope, void *reserved1, void *reserved2, void **context)
{
    (void)scope;
    (void)reserved1;
    (void)reserved2;
    *context = (void *)1;
    return SCARD_S_SUCCESS;
}

int SCardReleaseContext(void *context)
{
    (void)context;
    return SCARD_S_SUCCESS;
}

/* Writes the reader names as a multi-string ("A\0B\0\0") into out when it is not NULL and
   returns its length, or 0 when there are no readers. Empty names are skipped. */
static int reader_list(unsigned char *out)
{
    const char *names = getenv("WINSCARD_STANDIN_READERS");
    int length = 0;
    size_t n;
    if (names == NULL)
        return 0;
    while (*names != '\0')
    {
        n = strcspn(names, ";");
        if (n > 0)
        {
            if (out != NULL)
            {
                memcpy(out + length, names, n);
                out[length + n] = '\0';
            }
            length += (int)n + 1;
        }
        names += n;
        if (*names == ';')
            names++;
    }
    if (length == 0)
        return 0;
    if (out != NULL)
        out[length] = '\0';
    return length + 1;
}

int SCardListReaders(void *context, const char *groups, unsigned char *readers, int *length)
{
    int needed = reader_list(NULL);
    (void)context;
    (void)groups;
    if (needed == 0)
        return SCARD_E_NO_READERS_AVAILABLE;
    if (readers != NULL)
    {
        if (*length < needed)
        {
            *length = needed;
            return SCARD_E_INSUFFICIENT_BUFFER;
        }
        reader_list(readers);
    }
    *length = needed;
    return SCARD_S_SUCCESS;
}
