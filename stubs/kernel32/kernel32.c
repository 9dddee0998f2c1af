/* Stand-in for kernel32.dll's GetSystemTimes under Linux: idle, kernel (system plus idle, as Windows counts it) and user time of all CPUs from /proc/stat, in 100 ns units; the calling thread's pseudo handle and CPU affinity; the execution state that keeps a system awake (kept, as nothing sleeps here). */
#define _GNU_SOURCE
#include <sched.h>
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

/* The pseudo handle of the calling thread, as Windows gives it. */
void *GetCurrentThread(void)
{
    return (void *)(long)-2;
}

/* Sets the calling thread's CPUs to the mask and returns the previous mask; 0 (failure) for another thread, an empty mask or CPUs not there. */
unsigned long SetThreadAffinityMask(void *hThread, unsigned long mask)
{
    cpu_set_t old, set;
    unsigned long previous = 0;
    int cpu;
    if (hThread != GetCurrentThread() || mask == 0 || sched_getaffinity(0, sizeof(old), &old) != 0)
        return 0;
    CPU_ZERO(&set);
    for (cpu = 0; cpu < (int)(8 * sizeof(mask)); cpu++) {
        if (CPU_ISSET(cpu, &old))
            previous |= 1UL << cpu;
        if (mask & (1UL << cpu))
            CPU_SET(cpu, &set);
    }
    return sched_setaffinity(0, sizeof(set), &set) == 0 ? previous : 0;
}

static unsigned int execution_state = 0x80000000u;

/* Keeps the state asked for and returns the one before (ES_CONTINUOUS at first). */
unsigned int SetThreadExecutionState(unsigned int esFlags)
{
    unsigned int previous = execution_state;
    execution_state = esFlags;
    return previous;
}
