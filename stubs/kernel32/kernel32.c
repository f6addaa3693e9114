/* Stand-in for the Windows kernel32 private-profile (INI file) calls that the parts reach through DllImport:
   WritePrivateProfileString (UTF-16 strings, as CharSet.Unicode marshals them) and GetPrivateProfileStringA.
   Built as libkernel32.so beside the managed assemblies so Mono finds it on Linux. Key lookups ignore case. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdint.h>

static char *utf16_to_utf8(const uint16_t *s)
{
    if (!s) return NULL;
    size_t n = 0;
    while (s[n]) n++;
    char *out = malloc(n * 3 + 1), *p = out;
    for (size_t i = 0; i < n; i++) {
        unsigned c = s[i];
        if (c < 0x80) *p++ = (char)c;
        else if (c < 0x800) { *p++ = (char)(0xC0 | (c >> 6)); *p++ = (char)(0x80 | (c & 0x3F)); }
        else { *p++ = (char)(0xE0 | (c >> 12)); *p++ = (char)(0x80 | ((c >> 6) & 0x3F)); *p++ = (char)(0x80 | (c & 0x3F)); }
    }
    *p = 0;
    return out;
}

static char *trim(char *s)
{
    while (*s == ' ' || *s == '\t') s++;
    char *e = s + strlen(s);
    while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n')) *--e = 0;
    return s;
}

/* Reads the file into lines; returns the count. */
static int read_lines(const char *file, char ***lines)
{
    FILE *f = fopen(file, "r");
    int n = 0, cap = 16;
    *lines = malloc(sizeof(char *) * cap);
    if (!f) return 0;
    char buf[4096];
    while (fgets(buf, sizeof buf, f)) {
        if (n == cap) *lines = realloc(*lines, sizeof(char *) * (cap *= 2));
        buf[strcspn(buf, "\r\n")] = 0;
        (*lines)[n++] = strdup(buf);
    }
    fclose(f);
    return n;
}

/* Section name of a "[name]" line, or NULL. */
static int is_section(const char *line, const char *name)
{
    char tmp[4096];
    strncpy(tmp, line, sizeof tmp - 1);
    tmp[sizeof tmp - 1] = 0;
    char *t = trim(tmp);
    if (*t != '[') return 0;
    char *close = strchr(t, ']');
    if (!close) return 0;
    *close = 0;
    return name == NULL || strcasecmp(trim(t + 1), name) == 0;
}

/* Key of a "key=value" line matches. */
static int is_key(const char *line, const char *key, const char **value)
{
    const char *eq = strchr(line, '=');
    if (!eq) return 0;
    char tmp[4096];
    size_t len = (size_t)(eq - line) < sizeof tmp - 1 ? (size_t)(eq - line) : sizeof tmp - 1;
    memcpy(tmp, line, len);
    tmp[len] = 0;
    if (strcasecmp(trim(tmp), key) != 0) return 0;
    if (value) *value = eq + 1;
    return 1;
}

static int write_profile(const char *section, const char *key, const char *value, const char *file)
{
    char **lines;
    int n = read_lines(file, &lines), start = -1, end = n;
    for (int i = 0; i < n; i++) {
        if (start < 0 && is_section(lines[i], section)) start = i;
        else if (start >= 0 && is_section(lines[i], NULL)) { end = i; break; }
    }
    FILE *f = fopen(file, "w");
    if (!f) return 0;
    int done = 0;
    for (int i = 0; i < n; i++) {
        if (start >= 0 && i > start && i < end && key && is_key(lines[i], key, NULL)) {
            if (value && !done) fprintf(f, "%s=%s\n", key, value);
            done = 1;
            continue;
        }
        if (start >= 0 && i >= start && i < end && !key) continue; /* a NULL key removes the section */
        if (i == end && start >= 0 && !done && key && value) { fprintf(f, "%s=%s\n", key, value); done = 1; }
        fprintf(f, "%s\n", lines[i]);
    }
    if (!done && key && value) {
        if (start < 0) fprintf(f, "[%s]\n", section);
        fprintf(f, "%s=%s\n", key, value);
    }
    fclose(f);
    for (int i = 0; i < n; i++) free(lines[i]);
    free(lines);
    return 1;
}

int WritePrivateProfileString(const uint16_t *section, const uint16_t *key, const uint16_t *value, const uint16_t *file)
{
    char *s = utf16_to_utf8(section), *k = utf16_to_utf8(key), *v = utf16_to_utf8(value), *f = utf16_to_utf8(file);
    int r = s && f ? write_profile(s, k, v, f) : 0;
    free(s); free(k); free(v); free(f);
    return r;
}

int WritePrivateProfileStringW(const uint16_t *section, const uint16_t *key, const uint16_t *value, const uint16_t *file)
{
    return WritePrivateProfileString(section, key, value, file);
}

int GetPrivateProfileStringA(const char *section, const char *key, const char *def, char *out, int size, const char *file)
{
    char **lines;
    int n = read_lines(file, &lines), in = 0;
    const char *found = def ? def : "";
    char *copy = NULL;
    for (int i = 0; i < n; i++) {
        if (is_section(lines[i], NULL)) { in = is_section(lines[i], section); continue; }
        const char *v;
        if (in && is_key(lines[i], key, &v)) { copy = strdup(v); found = trim(copy); break; }
    }
    int len = 0;
    if (size > 0) {
        strncpy(out, found, (size_t)size - 1);
        out[size - 1] = 0;
        len = (int)strlen(out);
    }
    free(copy);
    for (int i = 0; i < n; i++) free(lines[i]);
    free(lines);
    return len;
}
