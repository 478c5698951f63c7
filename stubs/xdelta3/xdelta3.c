/*
 * Stand-in for the native xdelta3.dll that src/XDelta3.cs calls through P/Invoke.
 * It implements xd3_main_cmdline only, by handing the command line on to Debian's
 * xdelta3 program (package xdelta3) and returning that program's exit status:
 * 0 on success, non-zero on failure. Built as libxdelta3.so by PatchGUI.csproj.
 */
#include <stdlib.h>
#include <sys/wait.h>
#include <unistd.h>

int xd3_main_cmdline(int argc, char **argv)
{
    /* The argv that P/Invoke hands over has no NULL after its last string. */
    char **args = calloc(argc + 1, sizeof(char *));
    if (args == NULL)
        return -1;
    args[0] = "xdelta3";
    for (int i = 1; i < argc; i++)
        args[i] = argv[i];

    pid_t pid = fork();
    if (pid == 0)
    {
        execvp(args[0], args);
        _exit(127);
    }
    free(args);
    if (pid < 0)
        return -1;

    int status;
    if (waitpid(pid, &status, 0) < 0 || !WIFEXITED(status))
        return -1;
    return WEXITSTATUS(status);
}
