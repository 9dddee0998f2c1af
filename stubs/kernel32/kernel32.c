/* Stand-in for kernel32.dll's GetSystemTimes under Linux: idle, kernel (system plus idle, as Windows counts it) and user time of all CPUs from /proc/stat, in 100 ns units. */
#include <stdio.h>
#include <unistd.h>

typedef struct { unsigned int dwLowDateTime, dwHighDateTime; } FILETIME;

static void set_time(FILETIME *ft, unsigned long long ticks, long hz)
{
    unsigned long long v = ticks * (10000000ULL / (unsigned long long)hz);
    if (ft) {
        ft->dwLowDateTime = (unsigned int)v;
        ft->dwHighDateTime = (unsigned int)(v >> 32);
    }
}

int GetSystemTimes(FILETIME *idle, FILETIME *kernel, FILETIME *user)
{
    unsigned long long u = 0, n = 0, s = 0, i = 0, w = 0, irq = 0, sirq = 0;
    FILE *f = fopen("/proc/stat", "r");
    if (!f)
        return 0;
    int k = fscanf(f, "cpu %llu %llu %llu %llu %llu %llu %llu", &u, &n, &s, &i, &w, &irq, &sirq);
    fclose(f);
    if (k < 4)
        return 0;
    long hz = sysconf(_SC_CLK_TCK);
    set_time(idle, i, hz);
    set_time(kernel, s + irq + sirq + i, hz);
    set_time(user, u + n, hz);
    return 1;
}
