/*
 * Stand-in for the Windows API calls the programs make when they run under Mono: gdi32
 * AddFontResource, kernel32 WriteProfileString and user32 AnimateWindow and SendMessage. Built with gcc and
 * mapped for Mono by WinApi.config (see install.sh). Profile entries go to %WINDIR%\win.ini.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

static void unix_path(char *dst, size_t size, const char *src)
{
    snprintf(dst, size, "%s", src);
    for (char *p = dst; *p; p++)
        if (*p == '\\')
            *p = '/';
}

/* Number of fonts added: one for a readable font file, none otherwise. */
int AddFontResource(const char *file)
{
    char path[4096];
    unix_path(path, sizeof path, file);
    return access(path, R_OK) == 0 ? 1 : 0;
}

/* Sets key=value in [section] of %WINDIR%\win.ini, adding the section or key when missing. */
int WriteProfileString(const char *section, const char *key, const char *value)
{
    const char *windir = getenv("WINDIR");
    char path[4096], line[4096], header[1024];
    if (!windir || !section || !key)
        return 0;
    snprintf(path, sizeof path, "%s/win.ini", windir);
    snprintf(header, sizeof header, "[%s]", section);
    size_t keylen = strlen(key);

    char *out = NULL;
    size_t outlen = 0;
    FILE *mem = open_memstream(&out, &outlen);
    FILE *in = fopen(path, "r");
    int in_section = 0, done = 0;
    while (in && fgets(line, sizeof line, in))
    {
        if (line[0] == '[')
        {
            if (in_section && !done && value)
            {
                fprintf(mem, "%s=%s\n", key, value);
                done = 1;
            }
            in_section = strncmp(line, header, strlen(header)) == 0;
        }
        else if (in_section && strncmp(line, key, keylen) == 0 && line[keylen] == '=')
        {
            if (value && !done)
                fprintf(mem, "%s=%s\n", key, value);
            done = 1;
            continue;
        }
        fputs(line, mem);
    }
    if (in)
        fclose(in);
    if (!done && value)
    {
        if (!in_section)
            fprintf(mem, "%s\n", header);
        fprintf(mem, "%s=%s\n", key, value);
    }
    fclose(mem);

    FILE *file = fopen(path, "w");
    if (file)
    {
        fwrite(out, 1, outlen, file);
        fclose(file);
    }
    free(out);
    return file != NULL;
}

/* No other program's window runs here, so a message sent to all of them reaches none. */
int SendMessage(int hwnd, unsigned int msg, int wparam, int lparam)
{
    return 0;
}

/* Nothing to animate here; the caller still waits out the animation's time. */
int AnimateWindow(void *hwnd, int time, int flags)
{
    usleep(time * 1000);
    return 1;
}
