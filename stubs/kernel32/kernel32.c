/* Stand-in for kernel32's GetSystemTimes (the host OS): the machine's idle, kernel and user times from /proc/stat, in 100 ns units, kernel time counting idle as Windows does. */
#include <stdint.h>
#include <stdio.h>
#include <unistd.h>

typedef struct { uint32_t low, high; } FILETIME;

static void Put(FILETIME *time, unsigned long long ticks, long hz)
{
    unsigned long long t = ticks * (10000000ULL / hz);
    if (time) {
        time->low = (uint32_t)t;
        time->high = (uint32_t)(t >> 32);
    }
}

int GetSystemTimes(FILETIME *idle, FILETIME *kernel, FILETIME *user)
{
    unsigned long long u, n, s, i, w = 0, q = 0, sq = 0;
    FILE *f = fopen("/proc/stat", "r");
    if (!f)
        return 0;
    int fields = fscanf(f, "cpu %llu %llu %llu %llu %llu %llu %llu", &u, &n, &s, &i, &w, &q, &sq);
    fclose(f);
    if (fields < 4)
        return 0;
    long hz = sysconf(_SC_CLK_TCK);
    Put(idle, i + w, hz);
    Put(kernel, s + q + sq + i + w, hz);
    Put(user, u + n, hz);
    return 1;
}
