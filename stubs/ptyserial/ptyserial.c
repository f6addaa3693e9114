/* Stands in for the modem-control lines (DTR, RTS, ...) of a serial port where the port is a
 * pseudo-terminal, as in the serial-port tests: a pty refuses TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC
 * (ENOTTY), which makes Mono's SerialPort.Open fail. Loaded with LD_PRELOAD; when the real call is
 * refused, these four requests work on a kept copy of the line bits. Every other call is untouched. */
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
    if (!real_ioctl) real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL) && fd >= 0 && fd < 4096 && arg) {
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
