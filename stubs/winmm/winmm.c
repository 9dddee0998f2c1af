/* Stand-in for winmm.dll's timer-resolution calls under Linux, whose timers already tick finer than 1 ms: every period asked for is in force (TIMERR_NOERROR). */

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
