/* Stand-in for the channel SDK's native library gangaOnlineUnityHelper, which YiSDKMgr calls by
 * DllImport. Each entry point prints its call and arguments (and keeps the last one for lastCall);
 * charge and pay pay nothing, isMusicEnabled answers true. */
#include <stdio.h>
#include <stdarg.h>

static char last[4096];

static void record(const char *format, ...)
{
	va_list args;
	va_start(args, format);
	vsnprintf(last, sizeof last, format, args);
	va_end(args);
	printf("gangaOnlineUnityHelper %s\n", last);
	fflush(stdout);
}

const char *lastCall(void) { return last; }

void exit(void *context, const char *gameObject, const char *listener)
{ record("exit %s %s", gameObject, listener); }

void onCreate_listener(void *context, const char *gameObject, const char *listener)
{ record("onCreate_listener %s %s", gameObject, listener); }

void login(void *context, const char *customParams)
{ record("login %s", customParams); }

void logout(void *context, const char *customParams)
{ record("logout %s", customParams); }

void charge(void *context, const char *gameObject, const char *itemName, int unitPrice, int count,
            const char *callBackInfo, const char *callBackUrl, const char *payResultListener)
{ record("charge %s %s %d %d %s %s %s", gameObject, itemName, unitPrice, count, callBackInfo, callBackUrl, payResultListener); }

void pay(void *context, const char *gameObject, int unitPrice, const char *unitName, int count,
         const char *callBackInfo, const char *callBackUrl, const char *payResultListener)
{ record("pay %s %d %s %d %s %s %s", gameObject, unitPrice, unitName, count, callBackInfo, callBackUrl, payResultListener); }

void payExtend(void *context, const char *gameObject, int unitPrice, const char *unitName, const char *itemCode,
               const char *remain, int count, const char *callBackInfo, const char *callBackUrl, const char *payResultListener)
{ record("payExtend %s %d %s %s %s %d %s %s %s", gameObject, unitPrice, unitName, itemCode, remain, count, callBackInfo, callBackUrl, payResultListener); }

void setRoleData(void *context, const char *roleId, const char *roleName, const char *roleLevel,
                 const char *zoneId, const char *zoneName)
{ record("setRoleData %s %s %s %s %s", roleId, roleName, roleLevel, zoneId, zoneName); }

void setData(void *context, const char *key, const char *value)
{ record("setData %s %s", key, value); }

void setLoginListener(void *context, const char *gameObject, const char *listener)
{ record("setLoginListener %s %s", gameObject, listener); }

void extend(void *context, const char *data, const char *gameObject, const char *listener)
{ record("extend %s %s %s", data, gameObject, listener); }

int isMusicEnabled(void *context)
{ record("isMusicEnabled"); return 1; }
