/*
 * Stand-in for the Windows on-screen keyboard, C:\Windows\System32\OSK.EXE, which
 * OnScreenKeyboardInterface starts with Process.Start and finds again by the process name "osk".
 * Mono drops the drive letter and turns the backslashes, so the program is looked for at
 * /Windows/System32/OSK.EXE: the build compiles this file to "osk" beside the programs, and a link
 * at that path makes it found (see README). It runs the X on-screen keyboard xvkbd (Debian package
 * xvkbd) when one is installed, and ends it when it is itself ended.
 */
#include <signal.h>
#include <sys/prctl.h>
#include <unistd.h>

int main(void)
{
    if (fork() == 0)
    {
        prctl(PR_SET_PDEATHSIG, SIGTERM);
        execlp("xvkbd", "xvkbd", (char *)0);
        _exit(0);
    }
    for (;;)
        pause();
}
