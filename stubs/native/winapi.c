/* Stand-in for the few Windows API functions the timecard program imports:
 * kernel32 Beep, user32 GetForegroundWindow / GetWindowThreadProcessId / AttachThreadInput,
 * wininet InternetGetConnectedState. Built into bin/libwinapi.so by timecard.csproj and mapped
 * to the Windows DLL names with <dllmap> in timecard.exe.config (timecard/App.config).
 * There is no speaker, no other window and no internet: Beep is silent, there is no foreground
 * window to join, and the machine is never connected. */

#include <stddef.h>

/* BOOL Beep(DWORD dwFreq, DWORD dwDuration): sounds nothing, reports success. */
int Beep(unsigned int freq, unsigned int duration)
{
    (void)freq;
    (void)duration;
    return 1;
}

/* HWND GetForegroundWindow(void): no window of another program is in front. */
void *GetForegroundWindow(void)
{
    return NULL;
}

/* DWORD GetWindowThreadProcessId(HWND, LPDWORD): no window, no thread (0). */
unsigned int GetWindowThreadProcessId(void *hwnd, unsigned int *process_id)
{
    (void)hwnd;
    if (process_id != NULL)
        *process_id = 0;
    return 0;
}

/* BOOL AttachThreadInput(DWORD, DWORD, BOOL): there is no other thread's input to join (fails). */
int AttachThreadInput(unsigned int attach, unsigned int attach_to, int do_attach)
{
    (void)attach;
    (void)attach_to;
    (void)do_attach;
    return 0;
}

/* BOOL InternetGetConnectedState(LPDWORD lpdwFlags, DWORD dwReserved): not connected. */
int InternetGetConnectedState(unsigned int *flags, unsigned int reserved)
{
    (void)reserved;
    if (flags != NULL)
        *flags = 0;
    return 0;
}
