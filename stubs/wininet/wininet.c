/*
 * Stands in for Windows' wininet.dll URL cache (the Temporary Internet Files index) on a machine
 * without it: the four functions WindowsOS.TempInetFiles imports, with WinINet's calling
 * protocol. The build compiles it into libwininet.so beside the program.
 *
 * The entries live in a plain text file, one a line: the URL, a tab, the local file (may be
 * empty). Its place is $WININET_CACHE_FILE, else $HOME/.wininet_cache.
 * A search pattern is a URL prefix ("visited:", "cookie:"); NULL matches every entry.
 * Errors come back through errno, which Mono hands to Marshal.GetLastWin32Error().
 */
#define _GNU_SOURCE
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS 259

typedef struct { uint32_t dwLowDateTime, dwHighDateTime; } FILETIME;

/* INTERNET_CACHE_ENTRY_INFO as TempInetFiles declares it (sequential, natural alignment). */
typedef struct {
	int32_t dwStructSize;
	char *lpszSourceUrlName;
	char *lpszLocalFileName;
	int32_t CacheEntryType, dwUseCount, dwHitRate, dwSizeLow, dwSizeHigh;
	FILETIME LastModifiedTime, ExpireTime, LastAccessTime, LastSyncTime;
	void *lpHeaderInfo;
	int32_t dwHeaderInfoSize;
	char *lpszFileExtension;
	int32_t dwExemptDelta;
} INTERNET_CACHE_ENTRY_INFO;

/* An enumeration: the matching lines read at FindFirstUrlCacheEntry, and the next one to hand out. */
typedef struct {
	char **lines;
	int count, next;
} FIND_HANDLE;

static const char *cache_file(void) {
	static char path[4096];
	const char *env = getenv("WININET_CACHE_FILE");
	if (env && *env) return env;
	snprintf(path, sizeof path, "%s/.wininet_cache", getenv("HOME") ? getenv("HOME") : ".");
	return path;
}

/* The URL part of a line is up to the tab (or the whole line). */
static size_t url_length(const char *line) {
	return strcspn(line, "\t");
}

/* Every line of the cache file, without its line end; *count gets how many. */
static char **read_lines(int *count) {
	char **lines = NULL, *line = NULL;
	size_t cap = 0;
	ssize_t len;
	FILE *f = fopen(cache_file(), "r");
	*count = 0;
	if (!f) return NULL;
	while ((len = getline(&line, &cap, f)) >= 0) {
		while (len > 0 && (line[len - 1] == '\n' || line[len - 1] == '\r')) line[--len] = 0;
		if (len == 0) continue;
		lines = realloc(lines, (*count + 1) * sizeof *lines);
		lines[(*count)++] = strdup(line);
	}
	free(line);
	fclose(f);
	return lines;
}

static void free_lines(char **lines, int count) {
	for (int i = 0; i < count; i++) free(lines[i]);
	free(lines);
}

/* Fills buffer with the entry of line: the struct, then its URL and local file strings. Returns
 * FALSE with ERROR_INSUFFICIENT_BUFFER and the needed size in *size when it does not fit. */
static int fill_entry(const char *line, INTERNET_CACHE_ENTRY_INFO *buffer, uint32_t *size) {
	size_t url_len = url_length(line);
	const char *file = line[url_len] ? line + url_len + 1 : "";
	size_t need = sizeof *buffer + url_len + 1 + strlen(file) + 1;
	if (buffer == NULL || *size < need) {
		*size = (uint32_t)need;
		errno = ERROR_INSUFFICIENT_BUFFER;
		return 0;
	}
	memset(buffer, 0, sizeof *buffer);
	buffer->dwStructSize = sizeof *buffer;
	buffer->lpszSourceUrlName = (char *)(buffer + 1);
	memcpy(buffer->lpszSourceUrlName, line, url_len);
	buffer->lpszSourceUrlName[url_len] = 0;
	if (*file) {
		buffer->lpszLocalFileName = buffer->lpszSourceUrlName + url_len + 1;
		strcpy(buffer->lpszLocalFileName, file);
	}
	*size = (uint32_t)need;
	errno = 0;
	return 1;
}

static int next_entry(FIND_HANDLE *h, INTERNET_CACHE_ENTRY_INFO *buffer, uint32_t *size) {
	if (h->next >= h->count) {
		errno = ERROR_NO_MORE_ITEMS;
		return 0;
	}
	if (!fill_entry(h->lines[h->next], buffer, size)) return 0;
	h->next++;
	return 1;
}

void *FindFirstUrlCacheEntry(const char *pattern, INTERNET_CACHE_ENTRY_INFO *buffer, uint32_t *size) {
	FIND_HANDLE *h = calloc(1, sizeof *h);
	int count;
	char **lines = read_lines(&count);
	for (int i = 0; i < count; i++) {
		if (pattern == NULL || strncasecmp(lines[i], pattern, strlen(pattern)) == 0) {
			h->lines = realloc(h->lines, (h->count + 1) * sizeof *h->lines);
			h->lines[h->count++] = lines[i];
		} else free(lines[i]);
	}
	free(lines);
	if (!next_entry(h, buffer, size)) {
		int error = errno;
		free_lines(h->lines, h->count);
		free(h);
		errno = error;
		return NULL;
	}
	return h;
}

int FindNextUrlCacheEntry(void *handle, INTERNET_CACHE_ENTRY_INFO *buffer, uint32_t *size) {
	return next_entry((FIND_HANDLE *)handle, buffer, size);
}

int FindCloseUrlCache(void *handle) {
	FIND_HANDLE *h = handle;
	if (h == NULL) return 0;
	free_lines(h->lines, h->count);
	free(h);
	return 1;
}

/* Removes the entry of url from the cache file and deletes its local file. */
int DeleteUrlCacheEntry(const char *url) {
	int count, found = 0;
	char **lines = read_lines(&count);
	char tmp[4200];
	FILE *out;
	snprintf(tmp, sizeof tmp, "%s.tmp", cache_file());
	out = fopen(tmp, "w");
	if (out == NULL) {
		free_lines(lines, count);
		return 0;
	}
	for (int i = 0; i < count; i++) {
		size_t url_len = url_length(lines[i]);
		if (!found && url_len == strlen(url) && strncmp(lines[i], url, url_len) == 0) {
			found = 1;
			if (lines[i][url_len] && lines[i][url_len + 1]) unlink(lines[i] + url_len + 1);
		} else fprintf(out, "%s\n", lines[i]);
	}
	fclose(out);
	free_lines(lines, count);
	if (!found) {
		unlink(tmp);
		errno = ERROR_FILE_NOT_FOUND;
		return 0;
	}
	return rename(tmp, cache_file()) == 0;
}
