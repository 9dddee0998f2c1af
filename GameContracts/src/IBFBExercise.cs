/*
 * Declares the contract between a host and an exercise module, with a callback delegate for
 * passing commands and objects, and flags selecting test mode.
 */
using System;

namespace GameContracts
{
    public delegate void ExerciseCallbackFunction(String Command, Object obj);

    public enum ExerciseFlags : uint
    {
        None = 0,
        TestMode = 1,
        TestModeEnabled = TestMode
    }

    public interface IBFBExercise
    {
        String[] Enumerate();
        Int32 Link(IntPtr Handle, ExerciseCallbackFunction CallBackFunc, String ID, String ResourceFileName,
            ExerciseFlags Flags);

        void SetParameters(float Value, float Edge);
        int ExecuteCommand(String Command, Object obj = null);
    }
}
