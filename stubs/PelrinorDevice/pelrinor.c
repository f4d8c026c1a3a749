/*
 * Stand-in for the key device libraries pelrinor3.dll, pelrinor_tmp.dll, pelrinor.dll and
 * armdll.dll (see PelrinorDllFunctions.cs), which do not exist on this machine. It answers
 * as the libraries do on a machine with no key device plugged in: no device is found, every
 * device call fails, and nothing that only the vendor's library can make (device user keys,
 * secure updates) is made. Only the functions the code calls are here.
 * Built by ZalvaRa.PelrinorKeys.csproj (gcc) as libpelrinor.so; ZalvaRa.PelrinorKeys.dll.config maps
 * the four DLL names to it under Mono.
 */
#include <stdio.h>
#include <stdint.h>

#define PELRINOR_ERROR_FILE_NOT_FOUND 80
#define PELRINOR_ERROR_NOT_SUPPORTED 83
#define PELRINOR_SW_ERROR_NOT_FOUND 34

/* No key device is connected, at any index. */
int AConnect(void *pNetParams, uint32_t shared, uint32_t *serial, uint32_t *device)
{
    *device = 0;
    return PELRINOR_SW_ERROR_NOT_FOUND;
}

int ADisconnect(uint32_t device)
{
    return PELRINOR_SW_ERROR_NOT_FOUND;
}

int ACreateUserKeyFromMaster(uint32_t device, uint32_t userID, uint8_t *ukey)
{
    return PELRINOR_SW_ERROR_NOT_FOUND;
}

int ASetConfig(uint32_t device, const char *keyFile, const char *password, uint8_t increment,
               uint16_t *intervals, uint16_t *delays, uint16_t startDelay, uint8_t *key,
               uint8_t updateNum, uint64_t lockRecID, uint8_t *remoteUpdate)
{
    return PELRINOR_SW_ERROR_NOT_FOUND;
}

/* Only a device makes the user keys this derives from. */
int ACreateEncryptKeyFromUserKey(uint8_t *userKey, int64_t recordID, uint8_t *encKey)
{
    return PELRINOR_ERROR_NOT_SUPPORTED;
}

/* Needs the licence key file; the secure update itself only the vendor's library makes. */
int ACreateSecureUpdateConfig(const char *keyFile, const char *password, uint32_t family,
                              uint32_t serial, uint8_t *data, uint8_t *securedata)
{
    FILE *f = keyFile ? fopen(keyFile, "rb") : NULL;
    if (f == NULL)
        return PELRINOR_ERROR_FILE_NOT_FOUND;
    fclose(f);
    return PELRINOR_ERROR_NOT_SUPPORTED;
}
