/*
 * Stand-in for the licence runtime that ZalsaNia.Kernel.SX.Protection binds (liblicenseruntime): the dongle
 * (USB key) driver, the client of the floating licence servers and the client of the cloud licence service (CLS).
 * None of them can be had here. This stand-in sees no dongle, reaches no licence server, keeps no evaluation
 * record and is never connected to the cloud service: every request is refused, so no licence is ever granted.
 * Strings are UTF-8; every answer written to a buffer is NUL-terminated.
 */
#include <string.h>

enum
{
	LR_OK = 0,
	LR_NO_DONGLE = 1,
	LR_SERVER_NOT_FOUND = 2,
	LR_NOT_CONNECTED = 3,
	LR_NO_EVALUATION = 4
};

/* State of the floating licence service on this computer: 0 not installed, 1 enabled (not started), 2 started. */
int lr_get_service_state(void)
{
	return 1;
}

/* Identifiers of the dongles plugged in, one a line. */
int lr_get_dongles(char *outBuffer, int inSize)
{
	if (inSize > 0)
		outBuffer[0] = '\0';
	return LR_NO_DONGLE;
}

/* Whether a licence server answers. */
int lr_check_server(const char *inServer)
{
	return LR_SERVER_NOT_FOUND;
}

/* Licences a server holds ("M|G;identifier;user" a line): the free ones (inAvailable 1) or the ones in use (0). */
int lr_list_server_licenses(const char *inServer, int inAvailable, char *outBuffer, int inSize)
{
	if (inSize > 0)
		outBuffer[0] = '\0';
	return LR_SERVER_NOT_FOUND;
}

/* Asks a server for a lease ("M|G;identifier;major.minor;commuter days"), answered with a signed licence string. */
int lr_request_license(const char *inServer, const char *inRequest, char *outToken, int inSize)
{
	if (inSize > 0)
		outToken[0] = '\0';
	return LR_SERVER_NOT_FOUND;
}

/* Gives a lease back to the server that lent it. */
int lr_release_license(const char *inServer, const char *inToken)
{
	return LR_SERVER_NOT_FOUND;
}

/* Date the evaluation period began on this computer, in seconds since 1970. */
int lr_get_evaluation_start(long long *outSeconds)
{
	*outSeconds = 0;
	return LR_NO_EVALUATION;
}

/* A call to the cloud licence service: method name and its arguments one a line, answered in JSON. */
int lr_cloud_call(const char *inMethod, const char *inArguments, char *outReply, int inSize)
{
	if (inSize > 0)
		outReply[0] = '\0';
	return LR_NOT_CONNECTED;
}
