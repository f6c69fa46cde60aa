/* Stand-in for the five Windows menu functions of user32 that Form1.FormClicked calls: Mono has
   no user32 and this machine has no Windows menus. Each window gets a system menu of the standard
   items; EnableMenuItem records the state of an item, named by its command. TrackPopupMenu has no
   menu to show and returns 0, as Windows does when the menu is dismissed without a choice. Built
   for Mono by src/VMMonitor.csproj, found through the dllmap in src/App.config. */
#include <stdint.h>
#include <stdlib.h>

#define ITEM_COUNT 7

/* restore, move, size, minimize, maximize, separator, close */
static const uint32_t item_ids[ITEM_COUNT] = { 0xF120, 0xF010, 0xF000, 0xF020, 0xF030, 0, 0xF060 };

struct menu {
    void *window;
    uint32_t states[ITEM_COUNT];
    struct menu *next;
};

static struct menu *menus;

void *GetSystemMenu(void *hWnd, int32_t bRevert)
{
    struct menu *menu;
    for (menu = menus; menu != NULL && menu->window != hWnd; menu = menu->next)
        ;
    if (menu == NULL) {
        menu = calloc(1, sizeof(struct menu));
        menu->window = hWnd;
        menu->next = menus;
        menus = menu;
    }
    return menu;
}

uint32_t GetMenuItemID(void *hMenu, int32_t pos)
{
    return pos >= 0 && pos < ITEM_COUNT ? item_ids[pos] : (uint32_t)-1;
}

uint32_t EnableMenuItem(void *hMenu, uint32_t itemId, uint32_t uEnable)
{
    struct menu *menu = hMenu;
    int i = 0;
    uint32_t previous;
    while (i < ITEM_COUNT && (item_ids[i] != itemId || itemId == 0))
        i++;
    if (i == ITEM_COUNT)
        return (uint32_t)-1;
    previous = menu->states[i];
    menu->states[i] = uEnable & 3;
    return previous;
}

int32_t TrackPopupMenu(void *hMenu, uint32_t uFlags, int32_t x, int32_t y, int32_t nReserved, void *hWnd, void *prcRect)
{
    return 0;
}

int32_t PostMessage(void *hWnd, int32_t Msg, void *wParam, void *lParam)
{
    return 1;
}
