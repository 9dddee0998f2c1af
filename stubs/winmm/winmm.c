/* Stand-in for winmm.dll under Linux (the host OS; a sound device): the timer-resolution calls, whose timers already tick finer than 1 ms (every period asked for is in force),
   and a wave output device that takes NAudio's waveOut* calls and plays each queued buffer out in real time into nothing. */
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <time.h>

unsigned int timeBeginPeriod(unsigned int uPeriod)
{
    (void)uPeriod;
    return 0;
}

unsigned int timeEndPeriod(unsigned int uPeriod)
{
    (void)uPeriod;
    return 0;
}

#define MMSYSERR_INVALHANDLE 5
#define WAVERR_STILLPLAYING 33
#define WHDR_DONE 0x01
#define WHDR_PREPARED 0x02
#define WHDR_INQUEUE 0x10
#define WAVE_FORMAT_QUERY 0x01
#define CALLBACK_TYPEMASK 0x70000
#define CALLBACK_EVENT 0x50000
#define TIME_BYTES 4

#pragma pack(push, 2)
typedef struct { uint16_t wFormatTag, nChannels; uint32_t nSamplesPerSec, nAvgBytesPerSec; uint16_t nBlockAlign, wBitsPerSample, cbSize; } WAVEFORMATEX;
#pragma pack(pop)

typedef struct wavehdr { char *lpData; uint32_t dwBufferLength, dwBytesRecorded; uintptr_t dwUser; uint32_t dwFlags, dwLoops; struct wavehdr *lpNext; uintptr_t reserved; } WAVEHDR;

typedef struct { uint32_t wType; uint32_t cb; uint32_t pad[2]; } MMTIME;

typedef struct
{
    pthread_mutex_t lock;
    pthread_cond_t wake;
    pthread_t thread;
    WAVEHDR *head, *tail;
    void *event;
    uint32_t bytesPerSecond, volume;
    uint64_t played;
    int paused, closing;
} WaveOut;

/* The callback event is Mono's own handle (an EventWaitHandle of the caller): it is set through Mono's NativeEventCalls.SetEvent_internal.
   The player's own thread is attached for the call and detached after it; a managed caller's thread stays attached. */
static void SetMonoEvent(void *handle, int ownThread)
{
    static void *method;
    void *(*root)(void) = (void *(*)(void))dlsym(RTLD_DEFAULT, "mono_get_root_domain");
    void *(*attach)(void *) = (void *(*)(void *))dlsym(RTLD_DEFAULT, "mono_thread_attach");
    void (*detach)(void *) = (void (*)(void *))dlsym(RTLD_DEFAULT, "mono_thread_detach");
    void *(*invoke)(void *, void *, void **, void **) = (void *(*)(void *, void *, void **, void **))dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
    if (!handle || !root || !attach || !detach || !invoke)
        return;
    void *thread = attach(root());
    if (!method)
    {
        void *(*corlib)(void) = (void *(*)(void))dlsym(RTLD_DEFAULT, "mono_get_corlib");
        void *(*byName)(void *, const char *, const char *) = (void *(*)(void *, const char *, const char *))dlsym(RTLD_DEFAULT, "mono_class_from_name");
        void *(*methodByName)(void *, const char *, int) = (void *(*)(void *, const char *, int))dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
        method = methodByName(byName(corlib(), "System.Threading", "NativeEventCalls"), "SetEvent_internal", 1);
    }
    void *args[1] = { &handle };
    void *exception = NULL;
    invoke(method, NULL, args, &exception);
    if (ownThread)
        detach(thread);
}

static void *Play(void *arg)
{
    WaveOut *wo = arg;
    pthread_mutex_lock(&wo->lock);
    while (!wo->closing)
    {
        WAVEHDR *h = wo->head;
        if (!h || wo->paused)
        {
            pthread_cond_wait(&wo->wake, &wo->lock);
            continue;
        }
        /* The buffer takes as long as its bytes last at the format's rate. */
        struct timespec until;
        clock_gettime(CLOCK_REALTIME, &until);
        uint64_t ns = (uint64_t)h->dwBufferLength * 1000000000ull / (wo->bytesPerSecond ? wo->bytesPerSecond : 1);
        until.tv_sec += ns / 1000000000ull;
        until.tv_nsec += ns % 1000000000ull;
        if (until.tv_nsec >= 1000000000) { until.tv_sec++; until.tv_nsec -= 1000000000; }
        while (wo->head == h && !wo->paused && !wo->closing && pthread_cond_timedwait(&wo->wake, &wo->lock, &until) == 0)
            ;
        if (wo->head != h || wo->paused || wo->closing)
            continue;
        wo->head = h->lpNext;
        if (!wo->head)
            wo->tail = NULL;
        wo->played += h->dwBufferLength;
        h->dwFlags = (h->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
        void *event = wo->event;
        pthread_mutex_unlock(&wo->lock);
        SetMonoEvent(event, 1);
        pthread_mutex_lock(&wo->lock);
    }
    pthread_mutex_unlock(&wo->lock);
    return NULL;
}

unsigned int waveOutGetNumDevs(void)
{
    return 1;
}

unsigned int waveOutOpen(WaveOut **phwo, uintptr_t device, const WAVEFORMATEX *format, uintptr_t callback, uintptr_t instance, uint32_t flags)
{
    (void)device; (void)instance;
    if (flags & WAVE_FORMAT_QUERY)
        return 0;
    WaveOut *wo = calloc(1, sizeof(WaveOut));
    pthread_mutex_init(&wo->lock, NULL);
    pthread_cond_init(&wo->wake, NULL);
    wo->bytesPerSecond = format->nAvgBytesPerSec;
    wo->volume = 0xFFFFFFFF;
    wo->event = (flags & CALLBACK_TYPEMASK) == CALLBACK_EVENT ? (void *)callback : NULL;
    pthread_create(&wo->thread, NULL, Play, wo);
    *phwo = wo;
    return 0;
}

unsigned int waveOutPrepareHeader(WaveOut *wo, WAVEHDR *h, unsigned int size)
{
    (void)wo; (void)size;
    h->dwFlags |= WHDR_PREPARED;
    return 0;
}

unsigned int waveOutUnprepareHeader(WaveOut *wo, WAVEHDR *h, unsigned int size)
{
    (void)wo; (void)size;
    if (h->dwFlags & WHDR_INQUEUE)
        return WAVERR_STILLPLAYING;
    h->dwFlags &= ~WHDR_PREPARED;
    return 0;
}

unsigned int waveOutWrite(WaveOut *wo, WAVEHDR *h, unsigned int size)
{
    (void)size;
    if (!wo)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&wo->lock);
    h->dwFlags = (h->dwFlags & ~WHDR_DONE) | WHDR_INQUEUE;
    h->lpNext = NULL;
    if (wo->tail)
        wo->tail->lpNext = h;
    else
        wo->head = h;
    wo->tail = h;
    pthread_cond_signal(&wo->wake);
    pthread_mutex_unlock(&wo->lock);
    return 0;
}

static unsigned int SetPaused(WaveOut *wo, int paused)
{
    if (!wo)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&wo->lock);
    wo->paused = paused;
    pthread_cond_signal(&wo->wake);
    pthread_mutex_unlock(&wo->lock);
    return 0;
}

unsigned int waveOutPause(WaveOut *wo)
{
    return SetPaused(wo, 1);
}

unsigned int waveOutRestart(WaveOut *wo)
{
    return SetPaused(wo, 0);
}

/* Every queued buffer comes back done at once; the position starts again from nought. */
unsigned int waveOutReset(WaveOut *wo)
{
    if (!wo)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&wo->lock);
    for (WAVEHDR *h = wo->head; h; h = h->lpNext)
        h->dwFlags = (h->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
    wo->head = wo->tail = NULL;
    wo->played = 0;
    wo->paused = 0;
    void *event = wo->event;
    pthread_cond_signal(&wo->wake);
    pthread_mutex_unlock(&wo->lock);
    SetMonoEvent(event, 0);
    return 0;
}

unsigned int waveOutClose(WaveOut *wo)
{
    if (!wo)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&wo->lock);
    if (wo->head)
    {
        pthread_mutex_unlock(&wo->lock);
        return WAVERR_STILLPLAYING;
    }
    wo->closing = 1;
    pthread_cond_signal(&wo->wake);
    pthread_mutex_unlock(&wo->lock);
    pthread_join(wo->thread, NULL);
    pthread_mutex_destroy(&wo->lock);
    pthread_cond_destroy(&wo->wake);
    free(wo);
    return 0;
}

unsigned int waveOutGetPosition(WaveOut *wo, MMTIME *time, unsigned int size)
{
    (void)size;
    if (!wo)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&wo->lock);
    time->wType = TIME_BYTES;
    time->cb = (uint32_t)wo->played;
    pthread_mutex_unlock(&wo->lock);
    return 0;
}

unsigned int waveOutSetVolume(WaveOut *wo, uint32_t volume)
{
    if (wo)
        wo->volume = volume;
    return 0;
}

unsigned int waveOutGetVolume(WaveOut *wo, uint32_t *volume)
{
    *volume = wo ? wo->volume : 0xFFFFFFFF;
    return 0;
}
