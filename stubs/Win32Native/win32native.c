/*
 * Stand-in for the few Windows DLL entry points that first-commit files import directly
 * (kernel32 CreateFile/CloseHandle/IsWow64Process, user32 FlashWindow, shell32
 * SetCurrentProcessExplicitAppUserModelID, inetcpl.cpl LaunchConnectionDialog).
 * Not Windows: Mono maps those DLL names to this library with <dllmap> in each assembly's .config.
 */
#define _GNU_SOURCE
#include <fcntl.h>
#include <stdint.h>
#include <stdlib.h>
#include <unistd.h>

/* UTF-16 (as Mono marshals CharSet.Unicode strings) to a new UTF-8 string. */
static char *utf8_from_utf16(const uint16_t *text)
{
	size_t length = 0;
	while (text[length])
		length++;
	char *result = malloc(length * 4 + 1), *out = result;
	for (size_t i = 0; i < length; i++)
	{
		uint32_t c = text[i];
		if (c >= 0xD800 && c < 0xDC00 && i + 1 < length)
			c = 0x10000 + ((c - 0xD800) << 10) + (text[++i] - 0xDC00);
		if (c < 0x80)
			*out++ = (char)c;
		else if (c < 0x800)
			*out++ = (char)(0xC0 | c >> 6), *out++ = (char)(0x80 | (c & 0x3F));
		else if (c < 0x10000)
			*out++ = (char)(0xE0 | c >> 12), *out++ = (char)(0x80 | (c >> 6 & 0x3F)), *out++ = (char)(0x80 | (c & 0x3F));
		else
			*out++ = (char)(0xF0 | c >> 18), *out++ = (char)(0x80 | (c >> 12 & 0x3F)), *out++ = (char)(0x80 | (c >> 6 & 0x3F)), *out++ = (char)(0x80 | (c & 0x3F));
	}
	*out = 0;
	return result;
}

#define FILE_FLAG_NO_BUFFERING 0x20000000u

/* Opens an existing file for reading; with FILE_FLAG_NO_BUFFERING the page cache of the file is dropped,
   as the caller expects from an unbuffered handle. Returns -1 (INVALID_HANDLE_VALUE) on failure. */
intptr_t CreateFile(const uint16_t *name, uint32_t access, uint32_t share, void *security, uint32_t disposition, uint32_t flags, void *template_file)
{
	char *path = utf8_from_utf16(name);
	int fd = open(path, O_RDONLY);
	free(path);
	if (fd < 0)
		return -1;
	if (flags & FILE_FLAG_NO_BUFFERING)
		posix_fadvise(fd, 0, 0, POSIX_FADV_DONTNEED);
	return fd;
}

int CloseHandle(intptr_t handle)
{
	return handle >= 0 && close((int)handle) == 0;
}

/* A process here is never a 32-bit process on a 64-bit system. */
int IsWow64Process(intptr_t process, int *wow64)
{
	*wow64 = 0;
	return 1;
}

/* No taskbar button to flash: answers that the window was not active before. */
int FlashWindow(intptr_t window, int invert)
{
	return 0;
}

/* No taskbar grouping here: accepted and ignored (S_OK). */
int SetCurrentProcessExplicitAppUserModelID(const uint16_t *id)
{
	return 0;
}

/* No Internet Options connection dialog here: reports that it was not shown. */
int LaunchConnectionDialog(intptr_t window)
{
	return 0;
}
