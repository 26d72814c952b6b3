/*
 * Stand-in for the Windows system libraries (user32, kernel32, gdi32, psapi, cfgmgr32, advapi32,
 * and ole32's class activation) that the tray program calls through DllImport. Mono has none of
 * them; the program's PrivacyIconClientGui.exe.config maps each to this library. Only the entry
 * points the program calls are here. What has no counterpart on this machine answers as the
 * system does when the thing is absent, and sets the error that GetLastError returns.
 */
#include <stdint.h>
#include <string.h>
#include <malloc.h>

#define ERROR_SUCCESS 0
#define ERROR_ACCESS_DENIED 5
#define ERROR_NOT_SUPPORTED 50
#define ERROR_HOTKEY_ALREADY_REGISTERED 1409
#define ERROR_HOTKEY_NOT_REGISTERED 1419
#define CR_SUCCESS 0
#define CR_NO_SUCH_VALUE 0x25

static __thread uint32_t last_error;

uint32_t GetLastError(void) { return last_error; }

/* Hot keys: a table of the registered ids and key combinations. A combination can be taken
 * once per window; a window that is gone leaves its entries, so they are not held against the
 * other windows. */
#define MAX_HOTKEYS 64
static struct { void *hwnd; int id; uint32_t modifiers; uint32_t vk; int used; } hotkeys[MAX_HOTKEYS];

int RegisterHotKey(void *hwnd, int id, uint32_t modifiers, uint32_t vk)
{
    int i, free_slot = -1;
    for (i = 0; i < MAX_HOTKEYS; i++) {
        if (!hotkeys[i].used) { if (free_slot < 0) free_slot = i; continue; }
        if (hotkeys[i].hwnd == hwnd && ((hotkeys[i].modifiers == modifiers && hotkeys[i].vk == vk) || hotkeys[i].id == id)) {
            last_error = ERROR_HOTKEY_ALREADY_REGISTERED;
            return 0;
        }
    }
    if (free_slot < 0) { last_error = ERROR_NOT_SUPPORTED; return 0; }
    hotkeys[free_slot].hwnd = hwnd; hotkeys[free_slot].id = id;
    hotkeys[free_slot].modifiers = modifiers; hotkeys[free_slot].vk = vk; hotkeys[free_slot].used = 1;
    last_error = ERROR_SUCCESS;
    return 1;
}

int UnregisterHotKey(void *hwnd, int id)
{
    int i;
    for (i = 0; i < MAX_HOTKEYS; i++) {
        if (hotkeys[i].used && hotkeys[i].hwnd == hwnd && hotkeys[i].id == id) {
            hotkeys[i].used = 0;
            last_error = ERROR_SUCCESS;
            return 1;
        }
    }
    last_error = ERROR_HOTKEY_NOT_REGISTERED;
    return 0;
}

/* Device manager: no driver service has devices here. */
int32_t CM_Get_Device_ID_List_SizeW(uint64_t *length, const uint16_t *filter, uint64_t flags)
{
    (void)filter; (void)flags;
    if (length) *length = 0;
    return CR_NO_SUCH_VALUE;
}

int32_t CM_Get_Device_ID_ListW(const uint16_t *filter, uint16_t *buffer, uint64_t length, uint64_t flags)
{
    (void)filter; (void)buffer; (void)length; (void)flags;
    return CR_NO_SUCH_VALUE;
}

int32_t CM_Locate_DevNodeW(int32_t *devInst, const uint16_t *deviceId, uint64_t flags)
{
    (void)deviceId; (void)flags;
    if (devInst) *devInst = 0;
    return CR_NO_SUCH_VALUE;
}

int32_t CM_Open_DevNode_Key(int32_t devNode, int32_t sam, int32_t profile, int32_t disposition, void **key, int32_t flags)
{
    (void)devNode; (void)sam; (void)profile; (void)disposition; (void)flags;
    if (key) *key = 0;
    return CR_NO_SUCH_VALUE;
}

int32_t RegCloseKey(void *key) { (void)key; return ERROR_SUCCESS; }

/* Icons and device contexts: the program's icons are managed objects here. */
int DestroyIcon(void *icon) { (void)icon; return 1; }

void *GetDC(void *hwnd) { (void)hwnd; return (void *)1; }

int ReleaseDC(void *hwnd, void *hdc) { (void)hwnd; (void)hdc; return 1; }

/* No device capability is known without a Windows display driver. */
int GetDeviceCaps(void *hdc, int index) { (void)hdc; (void)index; return 0; }

/* Device notifications are not delivered on this machine. */
void *RegisterDeviceNotification(void *recipient, void *filter, int flags)
{
    (void)recipient; (void)filter; (void)flags;
    last_error = ERROR_NOT_SUPPORTED;
    return 0;
}

/* The mouse settings a remote session changes: kept for this process. */
#define SPI_GETMOUSE 0x0003
#define SPI_SETMOUSE 0x0004
#define SPI_GETMOUSESPEED 0x0070
#define SPI_SETMOUSESPEED 0x0071
static uint32_t mouse[3] = { 6, 10, 1 };
static uint32_t mouse_speed = 10;

int SystemParametersInfo(uint32_t action, uint32_t param, void *pv, uint32_t winIni)
{
    (void)param; (void)winIni;
    switch (action) {
    case SPI_GETMOUSE: memcpy(pv, mouse, sizeof mouse); return 1;
    case SPI_SETMOUSE: memcpy(mouse, pv, sizeof mouse); return 1;
    case SPI_GETMOUSESPEED: *(uint32_t *)pv = mouse_speed; return 1;
    case SPI_SETMOUSESPEED: mouse_speed = (uint32_t)(uintptr_t)pv; return 1;
    default: last_error = ERROR_NOT_SUPPORTED; return 0;
    }
}

/* Restarting the computer: this user holds no shutdown privilege here. */
int OpenProcessToken(void *process, uint32_t access, void **token)
{
    (void)process; (void)access;
    if (token) *token = 0;
    last_error = ERROR_ACCESS_DENIED;
    return 0;
}

int LookupPrivilegeValue(const uint16_t *system, const uint16_t *name, int64_t *luid)
{
    (void)system; (void)name; (void)luid;
    last_error = ERROR_NOT_SUPPORTED;
    return 0;
}

int AdjustTokenPrivileges(void *token, int disableAll, void *state, int length, void *previous, void *returned)
{
    (void)token; (void)disableAll; (void)state; (void)length; (void)previous; (void)returned;
    last_error = ERROR_ACCESS_DENIED;
    return 0;
}

int ExitWindowsEx(uint32_t flags, uint32_t reason)
{
    (void)flags; (void)reason;
    last_error = ERROR_ACCESS_DENIED;
    return 0;
}

/* Gives the process's free heap memory back to the system. */
int EmptyWorkingSet(void *process)
{
    (void)process;
    malloc_trim(0);
    return 1;
}

/*
 * COM class activation, which Mono's runtime asks of ole32 when the program creates a class from
 * its CLSID (ComUtils.InterfaceMethodPresent). This Mono aborts the process when that activation
 * fails, so every class is created as one bare object that has IUnknown alone: asking it for any
 * other interface, IDispatch among them, fails with E_NOINTERFACE. The program's config does not
 * reach the runtime's own DllImport, so the build also names this library libole32.so and the
 * start puts its folder on LD_LIBRARY_PATH.
 */
#define E_NOINTERFACE 0x80004002u

typedef struct { uint32_t data1; uint16_t data2, data3; uint8_t data4[8]; } guid_t;
typedef struct { void **vtable; } com_object_t;

static const guid_t IID_IUnknown = {0, 0, 0, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};

static uint32_t QueryInterface(com_object_t *self, const guid_t *iid, void **object)
{
    *object = memcmp(iid, &IID_IUnknown, sizeof(guid_t)) == 0 ? self : NULL;
    return *object ? 0 : E_NOINTERFACE;
}

static uint32_t AddRef(com_object_t *self) { (void)self; return 1; }
static uint32_t Release(com_object_t *self) { (void)self; return 1; }

static void *unknown_vtable[] = { (void *)QueryInterface, (void *)AddRef, (void *)Release };
static com_object_t unknown_object = { unknown_vtable };

uint32_t CoCreateInstance(const guid_t *clsid, void *outer, uint32_t context, const guid_t *iid, void **object)
{
    (void)clsid; (void)outer; (void)context;
    return QueryInterface(&unknown_object, iid, object);
}
