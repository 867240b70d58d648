/*
 * Preloaded (LD_PRELOAD) beside the device stand-in: Mono's SerialPort reads and sets the modem
 * lines when it opens a port, and a pseudo-terminal answers ENOTTY to that. Where the real ioctl
 * fails so, this keeps the line bits per descriptor and answers TIOCMGET, TIOCMSET, TIOCMBIS and
 * TIOCMBIC from them; every other call passes through unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines[4096];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && fd >= 0 && fd < 4096 && arg != 0) {
        int *bits = (int *)arg;
        switch (request) {
        case TIOCMGET: *bits = lines[fd]; return 0;
        case TIOCMSET: lines[fd] = *bits; return 0;
        case TIOCMBIS: lines[fd] |= *bits; return 0;
        case TIOCMBIC: lines[fd] &= ~*bits; return 0;
        }
    }
    return result;
}
