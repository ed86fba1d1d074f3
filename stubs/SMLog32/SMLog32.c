/* Stand-in for the native sign-in library SMLog32.dll, written from the calls of Zenvedex.Database.Logon.Logon; it holds the values set through it and signs no one in. Not the vendor's code. */

/*
 * Built as libSMLog32.so; Zenvedex.dll.config maps SMLog32.dll to it under Mono.
 *
 * Strings come in as the 256-byte buffers Logon.UnicodeToDelphiShortString makes: byte 0 the
 * length in bytes, then the text, then zeros; the text is taken by that length, as a Delphi
 * ShortString is. Strings go out NUL-terminated into the caller's buffer, cut to its size.
 *
 * What has no setter here (department, server and database name, system account, session,
 * security context, the numeric ids) answers empty or 0. The login calls answer success when a
 * data source and a user name (user or server login) are held, with no credential check.
 */

#include <stdint.h>
#include <string.h>

#define FIELD_SIZE 256

static char data_source[FIELD_SIZE];
static char server_login[FIELD_SIZE];
static char user_name[FIELD_SIZE];
static char password[FIELD_SIZE];
static int trusted_connection;

static void hold(char *field, const unsigned char *shortstring)
{
    size_t length = 0;

    if (shortstring != NULL)
    {
        length = shortstring[0];
        memcpy(field, shortstring + 1, length);
    }
    field[length] = 0;
}

static void answer(const char *field, char *buffer, int size)
{
    size_t length;

    if (buffer == NULL || size <= 0)
        return;
    length = strlen(field);
    if (length > (size_t)size - 1)
        length = (size_t)size - 1;
    memcpy(buffer, field, length);
    buffer[length] = 0;
}

static int can_sign_in(void)
{
    return data_source[0] != 0 && (user_name[0] != 0 || server_login[0] != 0);
}

static void forget(void)
{
    data_source[0] = 0;
    server_login[0] = 0;
    user_name[0] = 0;
    password[0] = 0;
    trusted_connection = 0;
}

/* Login calls: Logon.cs takes a nonzero result as signed in. */

int16_t CopyLogin(void *existingHandle, void *newHandle)
{
    (void)existingHandle;
    (void)newHandle;
    return can_sign_in() ? 1 : 0;
}

int16_t TrySSLLogin(void *windowHandle)
{
    (void)windowHandle;
    return can_sign_in() ? 1 : 0;
}

int16_t TryQuickConnect(void *windowHandle)
{
    (void)windowHandle;
    return can_sign_in() ? 1 : 0;
}

/* A 4-byte BOOL each way. */
int32_t TryDirectConnect(int32_t useWindowsAuth)
{
    trusted_connection = useWindowsAuth != 0;
    return can_sign_in() ? 1 : 0;
}

void DLL_RemoveLoginInfo(void)
{
    forget();
}

/* Held values. */

void DLL_SetDataSource(const unsigned char *dsn) { hold(data_source, dsn); }
void DLL_GetDatasource(char *dsn, int dsnBufSize) { answer(data_source, dsn, dsnBufSize); }

void DLL_SetServerLogin(const unsigned char *loginName) { hold(server_login, loginName); }
void DLL_GetServerLogin(char *loginName, int userBufSize) { answer(server_login, loginName, userBufSize); }

void DLL_SetUsername(const unsigned char *user) { hold(user_name, user); }
void DLL_GetUserName(char *user, int userBufSize) { answer(user_name, user, userBufSize); }

void DLL_SetPassword(const unsigned char *value) { hold(password, value); }
void DLL_GetPassword(char *value, int passwordBufSize) { answer(password, value, passwordBufSize); }

int16_t IsTrustedConnection(void) { return (int16_t)trusted_connection; }

/* No setter: empty strings and zeros. */

void DLL_GetDepartment(char *department, int departmentBufSize) { answer("", department, departmentBufSize); }
void DLL_GetServerName(char *serverName, int serverNameBufSize) { answer("", serverName, serverNameBufSize); }
void DLL_GetDatabaseName(char *databaseName, int databaseNameBufSize) { answer("", databaseName, databaseNameBufSize); }
void DLL_GetSystemUsername(char *buffer, int size) { answer("", buffer, size); }
void DLL_GetSystemPassword(char *buffer, int size) { answer("", buffer, size); }
void DLL_SessionID(char *buffer, int size) { answer("", buffer, size); }
void DLL_GetContextInfo(char *buffer, int size) { answer("", buffer, size); }

int DLL_UserID(void) { return 0; }
int DLL_DepartmentID(void) { return 0; }
int DLL_OwnerOrg1(void) { return 0; }
int DLL_OwnerOrg2(void) { return 0; }
int DLL_OwnerOrg3(void) { return 0; }
int DLL_OwnerOrg4(void) { return 0; }
int DLL_SecurityOption(void) { return 0; } /* 0: AuthenticationType.ClientSide */
int16_t UsingApplicationRoles(void) { return 0; }
