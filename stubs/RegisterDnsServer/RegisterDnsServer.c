/*
 * Stand-in for RegisterDnsServer.dll, the emulator's DNS-SD registration DLL (built by gcc into
 * libRegisterDnsServer.so). It keeps the TXT key/value pairs of the two announced services
 * (isLaser 1: _ipglaser._tcp, isLaser 0: _ipgos._tcp) and, as its announcement, writes them to the
 * file named by the environment variable REGISTERDNSSERVER_TXT (one "service key=value" record a
 * line) whenever they change. No multicast DNS is sent.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

#define MAX_PAIRS 64
#define MAX_TEXT 1024

typedef struct
{
    char key[MAX_TEXT];
    char value[MAX_TEXT];
} pair_t;

static pair_t pairs[2][MAX_PAIRS];
static int pair_count[2];
static const char *service_names[2] = { "_ipgos._tcp", "_ipglaser._tcp" };

/* UTF-16 (CharSet.Unicode) to ASCII ('?' for others), truncated to the buffer. */
static void from_utf16(const uint16_t *in, char *out, size_t size)
{
    size_t n = 0;
    for (; in != NULL && *in != 0 && n + 1 < size; in++)
    {
        out[n++] = *in < 0x80 ? (char)*in : '?';
    }
    out[n] = 0;
}

static void announce(void)
{
    const char *path = getenv("REGISTERDNSSERVER_TXT");
    FILE *f;
    int s, i;
    if (path == NULL || (f = fopen(path, "w")) == NULL)
    {
        return;
    }
    for (s = 0; s < 2; s++)
    {
        for (i = 0; i < pair_count[s]; i++)
        {
            fprintf(f, "%s %s=%s\n", service_names[s], pairs[s][i].key, pairs[s][i].value);
        }
    }
    fclose(f);
}

void AddKeyValuePair(uint32_t isLaser, const uint16_t *key, const uint16_t *keyValue)
{
    int s = isLaser ? 1 : 0;
    if (pair_count[s] < MAX_PAIRS)
    {
        from_utf16(key, pairs[s][pair_count[s]].key, MAX_TEXT);
        from_utf16(keyValue, pairs[s][pair_count[s]].value, MAX_TEXT);
        pair_count[s]++;
        announce();
    }
}

void ClearKeyValuePairs(uint32_t isLaser)
{
    pair_count[isLaser ? 1 : 0] = 0;
    announce();
}
