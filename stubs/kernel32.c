/* Stand-in for the Windows profile (INI) functions of kernel32, GetPrivateProfileString and
   WritePrivateProfileString, built into libkernel32.so beside the assemblies when not on Windows,
   where Mono loads it for DllImport("kernel32") and passes strings as UTF-8. Backslashes in a path
   are folder separators; sections and keys match without regard to case. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <sys/stat.h>

static FILE *open_path(const char *path, const char *mode)
{
    char *p = strdup(path), *c;
    for (c = p; *c; ++c)
        if (*c == '\\')
            *c = '/';
    FILE *f = fopen(p, mode);
    free(p);
    return f;
}

/* The whole file as text, or "" when it can't be read or is no file, such as a folder. */
static char *read_all(const char *path)
{
    FILE *f = open_path(path, "rb");
    struct stat st;
    if (f && (fstat(fileno(f), &st) != 0 || !S_ISREG(st.st_mode)))
        fclose(f), f = NULL;
    long n = 0;
    if (f && fseek(f, 0, SEEK_END) == 0)
        n = ftell(f), rewind(f);
    char *text = calloc(n + 1, 1);
    if (f)
        n = fread(text, 1, n, f), text[n] = 0, fclose(f);
    return text;
}

static char *trim(char *s)
{
    while (isspace((unsigned char)*s))
        ++s;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1]))
        *--e = 0;
    return s;
}

/* Walks the lines of text. Returns the line where key stands in section (*value at its value),
   else the line where the key would go at the end of the section (*value NULL), else NULL. */
static char *find(char *text, const char *section, const char *key, char **value, char **section_end)
{
    int in = 0;
    char *line = text, *found = NULL;
    *value = NULL;
    *section_end = NULL;
    while (*line)
    {
        char *next = line + strcspn(line, "\n");
        char *copy = strndup(line, next - line), *t = trim(copy), *eq = strchr(t, '=');
        if (*t == '[')
        {
            char *close = strchr(t, ']');
            if (close)
                *close = 0;
            in = strcasecmp(trim(t + 1), section) == 0;
        }
        else if (in && eq && !found)
        {
            *eq = 0;
            if (strcasecmp(trim(t), key) == 0)
            {
                found = line;
                *value = line + (eq + 1 - copy);
            }
        }
        free(copy);
        line = *next ? next + 1 : next;
        if (in && *t)
            *section_end = line;
    }
    return found;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *path)
{
    char *text = read_all(path), *value, *end;
    const char *src = def ? def : "";
    char *copy = NULL;
    if (find(text, section, key, &value, &end))
        copy = strndup(value, strcspn(value, "\n")), src = trim(copy);
    int n = 0;
    if (size > 0)
    {
        n = strlen(src) < (size_t)size ? (int)strlen(src) : size - 1;
        memcpy(ret, src, n);
        ret[n] = 0;
    }
    free(copy);
    free(text);
    return n;
}

int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *path)
{
    char *text = read_all(path), *old, *end;
    char *line = find(text, section, key, &old, &end);
    FILE *f = open_path(path, "wb");
    if (!f)
    {
        free(text);
        return 0;
    }
    if (line)
    {
        /* the old key line is replaced */
        fwrite(text, 1, line - text, f);
        fprintf(f, "%s=%s\r\n", key, value);
        char *rest = old + strcspn(old, "\n");
        fputs(*rest ? rest + 1 : rest, f);
    }
    else if (end)
    {
        /* the key goes after the last line of its section */
        fwrite(text, 1, end - text, f);
        if (end > text && end[-1] != '\n')
            fputs("\r\n", f);
        fprintf(f, "%s=%s\r\n", key, value);
        fputs(end, f);
    }
    else
    {
        fputs(text, f);
        if (*text && text[strlen(text) - 1] != '\n')
            fputs("\r\n", f);
        fprintf(f, "[%s]\r\n%s=%s\r\n", section, key, value);
    }
    fclose(f);
    free(text);
    return 1;
}
