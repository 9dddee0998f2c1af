/*
 * Declares one static method that accepts a path string and returns nothing.
 */
using System;
using NAudio.CoreAudioApi;
using NAudio.Wave;
using NAudio.Utils;
using NAudio.Dsp;

namespace Ralvidor.Media
{
    public class CommonProc
    {
        public static void WasapiOutPlay(String playPath)
        {

        }
    }
}
