/* Stand-in for Windows' user32.dll, built with gcc into libuser32.so: a table of windows, each
   with a parent, a class name, a text and a rectangle, and the focused window, with the user32
   functions that CodeWinPos and the Visual Studio stand-in call. Handles are small ints, never
   reused; handle 0 is no window, and FindWindowEx lists children in the order they were made. */
#include <string.h>

typedef struct { int alive, parent, x, y, width, height; char cls[64], text[260]; } WINDOW;
typedef struct { int left, top, right, bottom; } RECT;

static WINDOW table[100000];
static int count = 1, focus;

static WINDOW *get(int h) { return h > 0 && h < count && table[h].alive ? &table[h] : 0; }

int SetWindowText(int h, const char *text)
{
    WINDOW *w = get(h);
    if (!w) return 0;
    strncpy(w->text, text ? text : "", sizeof w->text - 1);
    return 1;
}

int MoveWindow(int h, int x, int y, int width, int height, int repaint)
{
    WINDOW *w = get(h);
    if (!w) return 0;
    w->x = x; w->y = y; w->width = width; w->height = height;
    return 1;
}

int CreateWindowEx(int exStyle, const char *cls, const char *text, int style, int x, int y,
                   int width, int height, int parent, int menu, int instance, void *param)
{
    if (count == sizeof table / sizeof *table || (parent && !get(parent))) return 0;
    int h = count++;
    table[h].alive = 1; table[h].parent = parent;
    strncpy(table[h].cls, cls, sizeof table[h].cls - 1);
    SetWindowText(h, text);
    MoveWindow(h, x, y, width, height, 0);
    return h;
}

int DestroyWindow(int h)
{
    if (!get(h)) return 0;
    for (int c = 1; c < count; c++)
        if (table[c].alive && table[c].parent == h) DestroyWindow(c);
    table[h].alive = 0;
    if (focus == h) focus = 0;
    return 1;
}

int GetParent(int h) { WINDOW *w = get(h); return w ? w->parent : 0; }

int SetParent(int h, int parent)
{
    WINDOW *w = get(h);
    if (!w || (parent && !get(parent))) return 0;
    int old = w->parent;
    w->parent = parent;
    return old;
}

int GetWindowTextLength(int h) { WINDOW *w = get(h); return w ? strlen(w->text) : 0; }

int GetWindowText(int h, char *buffer, int size)
{
    WINDOW *w = get(h);
    if (!w || size <= 0) return 0;
    int n = strlen(w->text) < size - 1 ? strlen(w->text) : size - 1;
    memcpy(buffer, w->text, n);
    buffer[n] = 0;
    return n;
}

int GetFocus(void) { return focus; }

int SetFocus(int h)
{
    int old = focus;
    if (!get(h)) return 0;
    focus = h;
    return old;
}

int FindWindowEx(int parent, int after, const char *cls, const char *text)
{
    for (int h = after + 1; h < count; h++)
        if (table[h].alive && table[h].parent == parent && (!cls || !strcmp(cls, table[h].cls))
            && (!text || !strcmp(text, table[h].text)))
            return h;
    return 0;
}

int FindWindow(const char *cls, const char *text) { return FindWindowEx(0, 0, cls, text); }

int GetClientRect(int h, RECT *r)
{
    WINDOW *w = get(h);
    if (!w) return 0;
    r->left = r->top = 0; r->right = w->width; r->bottom = w->height;
    return 1;
}

/* In screen coordinates: the window's place in its parent, plus the places of its parents. */
int GetWindowRect(int h, RECT *r)
{
    WINDOW *w = get(h);
    if (!w) return 0;
    r->left = r->top = 0;
    for (WINDOW *p = w; p; p = get(p->parent)) { r->left += p->x; r->top += p->y; }
    r->right = r->left + w->width; r->bottom = r->top + w->height;
    return 1;
}
