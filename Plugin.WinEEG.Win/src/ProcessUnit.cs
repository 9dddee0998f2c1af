/*
 * Pairs a launched process with the examination context Guid it serves.
 */
using System;
using System.Diagnostics;

namespace Plugin.WinEEG.Win
{
    public class ProcessUnit
    {
        public Guid Contexts { get; set; }
        public Process Process { get; set; }
    }
}
