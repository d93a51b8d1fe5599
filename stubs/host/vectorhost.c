/*
 * Stand-in for the Windows host DLLs (kernel32.dll, user32.dll) that the programs call through
 * P/Invoke. Mono loads this library in their place (see the dllmap in each program's App.config).
 * There is no window manager of the Windows kind here: no window is ever found, messages are not
 * delivered, and file-system redirection does not exist.
 */

/* kernel32: there is no WOW64 redirection on this host, so turning it off succeeds. */
int Wow64DisableWow64FsRedirection(void **oldValue)
{
    if (oldValue)
        *oldValue = 0;
    return 1;
}

/* user32: no Windows window exists, so none is found (handle 0). */
int FindWindow(const char *className, const char *windowName)
{
    return 0;
}

/* user32: a message to handle 0 (no window) is not delivered. */
int PostMessage(int hWnd, int msg, int wParam, int lParam)
{
    return hWnd != 0;
}

/* user32: no Windows window exists, so no placement can be read (the caller's struct stays as it was). */
int GetWindowPlacement(void *hWnd, void *placement)
{
    return 0;
}

/* user32: there is no window to show, minimise or bring to the front. */
int ShowWindow(void *hWnd, int cmdShow)
{
    return 0;
}

int SetForegroundWindow(void *hWnd)
{
    return 0;
}
