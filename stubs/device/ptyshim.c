/* Part of the device stand-in: device.py plays a microcontroller that the project cannot
 * have here, on a pseudo-terminal, for tests and for trying the program.
 * This LD_PRELOAD library lets Mono's System.IO.Ports.SerialPort use that pty. A pty has no
 * modem lines, so TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC fail there (ENOTTY or EINVAL) and
 * Open(), DtrEnable, RtsEnable and BaudRate throw. On a pty those four requests succeed
 * here, and the line bits are kept in memory. Every other request goes to the real ioctl.
 * libMonoPosixHelper.so imports ioctl@GLIBC through its PLT, so this wrapper catches its calls.
 * Build: gcc -shared -fPIC -o libptyshim.so ptyshim.c -ldl
 * Use:   LD_PRELOAD=/path/libptyshim.so mono Program.exe */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>

static int lines; /* modem-line bits as last set (TIOCM_DTR, TIOCM_RTS, ...) */

static int is_pty(int fd)
{
    struct stat st;
    if (fstat(fd, &st) != 0 || !S_ISCHR(st.st_mode))
        return 0;
    unsigned int ma = major(st.st_rdev);
    return (ma >= 136 && ma <= 143) || (ma == 5 && minor(st.st_rdev) == 2); /* pts or ptmx */
}

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, req);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, req, arg), e = errno;
    if (r == -1 && (e == ENOTTY || e == EINVAL) && arg && is_pty(fd)) {
        int *p = arg;
        switch (req) {
        case TIOCMGET: *p = lines; return 0;
        case TIOCMSET: lines = *p; return 0;
        case TIOCMBIS: lines |= *p; return 0;
        case TIOCMBIC: lines &= ~*p; return 0;
        }
    }
    errno = e;
    return r;
}
