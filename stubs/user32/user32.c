/* Stand-in for the Windows user32 library, for the functions WinTools.cs and SetWindowText.cs import.
 * There is one pretend window, owned by this process: SetWindowTextW really stores its title (GetWindowTextW
 * reads it back, for checks) and ShowWindow its show state; the rest only answer as Windows would. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
#define PRETEND_WINDOW ((intptr_t)0x10010)

typedef uint16_t wchar16;
typedef int (*enum_windows_proc)(intptr_t hwnd, intptr_t lparam);

static wchar16 g_title[512];
static int g_show = 1;         /* last ShowWindow command */
static intptr_t g_style = 0;   /* window style set by SetWindowLong */

/* writes the title to stdout as UTF-8 so a run shows it */
static void print_title(void)
{
    char out[2048];
    size_t n = 0;
    for (size_t i = 0; g_title[i] && n + 4 < sizeof out; i++) {
        uint32_t c = g_title[i];
        if (c >= 0xD800 && c < 0xDC00 && g_title[i + 1] >= 0xDC00 && g_title[i + 1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (g_title[i + 1] - 0xDC00);
            i++;
        }
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = (char)(0xC0 | (c >> 6)); out[n++] = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { out[n++] = (char)(0xE0 | (c >> 12)); out[n++] = (char)(0x80 | ((c >> 6) & 0x3F)); out[n++] = (char)(0x80 | (c & 0x3F)); }
        else { out[n++] = (char)(0xF0 | (c >> 18)); out[n++] = (char)(0x80 | ((c >> 12) & 0x3F)); out[n++] = (char)(0x80 | ((c >> 6) & 0x3F)); out[n++] = (char)(0x80 | (c & 0x3F)); }
    }
    out[n] = 0;
    printf("[user32] window title: %s\n", out);
    fflush(stdout);
}

EXPORT int SetWindowTextW(intptr_t hwnd, const wchar16 *title)
{
    if (hwnd != PRETEND_WINDOW) return 0;
    size_t i = 0;
    if (title)
        for (; title[i] && i + 1 < sizeof g_title / sizeof g_title[0]; i++) g_title[i] = title[i];
    g_title[i] = 0;
    print_title();
    return 1;
}

/* copies the title into buf (at most max-1 characters and a 0); returns the length copied */
EXPORT int GetWindowTextW(intptr_t hwnd, wchar16 *buf, int max)
{
    if (hwnd != PRETEND_WINDOW || !buf || max <= 0) return 0;
    int i = 0;
    for (; g_title[i] && i < max - 1; i++) buf[i] = g_title[i];
    buf[i] = 0;
    return i;
}

EXPORT int EnumWindows(enum_windows_proc proc, intptr_t lparam)
{
    if (proc) proc(PRETEND_WINDOW, lparam);
    return 1;
}

EXPORT uint32_t GetWindowThreadProcessId(intptr_t hwnd, intptr_t *process_id)
{
    if (hwnd != PRETEND_WINDOW) return 0;
    if (process_id) *process_id = (intptr_t)getpid();
    return (uint32_t)getpid();
}

EXPORT int ShowWindow(intptr_t hwnd, int cmd)
{
    if (hwnd != PRETEND_WINDOW) return 0;
    int was_visible = g_show != 0;
    g_show = cmd;
    return was_visible;
}

EXPORT int FindWindow(const char *class_name, const char *window_name)
{
    (void)class_name; (void)window_name;
    return 0; /* no other windows (no taskbar) */
}

EXPORT intptr_t GetForegroundWindow(void) { return PRETEND_WINDOW; }

EXPORT intptr_t SetForegroundWindow(intptr_t hwnd) { return hwnd == PRETEND_WINDOW ? 1 : 0; }

EXPORT intptr_t SetWindowLong(intptr_t hwnd, int index, int value)
{
    if (hwnd != PRETEND_WINDOW || index != -16) return 0;
    intptr_t old = g_style;
    g_style = value;
    return old;
}

EXPORT int SetWindowPos(intptr_t hwnd, int after, int x, int y, int cx, int cy, uint32_t flags)
{
    (void)after; (void)x; (void)y; (void)cx; (void)cy; (void)flags;
    return hwnd == PRETEND_WINDOW;
}

EXPORT int ReleaseCapture(void) { return 1; }

EXPORT int SendMessage(intptr_t hwnd, int msg, int wparam, int lparam)
{
    (void)msg; (void)wparam; (void)lparam;
    return hwnd == PRETEND_WINDOW;
}

EXPORT int SetCapture(intptr_t hwnd) { return hwnd == PRETEND_WINDOW; }

EXPORT int IsZoomed(intptr_t hwnd) { return hwnd == PRETEND_WINDOW && g_show == 3; }
