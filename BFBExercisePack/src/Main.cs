/*
 * Serves as the host-facing entry point of the exercise pack. The host enumerates the exercise
 * names, then links one by name to a window handle, which creates the exercise and attaches the
 * callback. Parameters and commands are then forwarded to that exercise. Only one exercise is held
 * at a time.
 */
using GameContracts;
using System;
using System.Collections.Generic;

namespace BFBExercisePack
{
    public class Main : IBFBExercise
    {
        private List<string> GameList = new List<string>();
        ExerciseBase exercise = null;
        public Main()
        {
            GameList.Add("Balloon");
        }

        string[] IBFBExercise.Enumerate()
        {
            return GameList.ToArray();
        }

        int IBFBExercise.Link(IntPtr Handle, ExerciseCallbackFunction CallBackFunc, string Name, string ResourceFileName, ExerciseFlags Flags)
        {
            // Relinking destroys the previous exercise before any new one is made.
            if (exercise != null)
            {
                exercise.Destroy();
                exercise = null;
            }
            // A host that names no exercise gets the pack's first one.
            if (Name == null)
                Name = GameList[0];
            // A zero handle returns 0 but creates nothing. Later parameter calls are then dropped,
            // and commands other than GETVERSION return -1.
            if (Handle != IntPtr.Zero)
            {
                if (Name != null)
                {
                    // Matching is case-insensitive. An unknown name leaves no exercise linked.
                    switch (Name.ToLower())
                    {
                        case "balloon":
                            exercise = new ExerciseBalloon(Handle, Flags);
                            exercise.CallBack = CallBackFunc;
                            return 0;
                    }
                }
                return -1;
            }
            return 0;
        }

        void IBFBExercise.SetParameters(float Value, float Edge)
        {
            // Calls made before a successful Link are ignored.
            if (exercise != null)
                exercise.SetParameters(Value, Edge);
        }

        int IBFBExercise.ExecuteCommand(string cmd, object obj)
        {
            // The host asks for the contract version before linking.
            if (cmd == "GETVERSION")
                return AssemblyConsts.MajorVersion;
            if (exercise == null)
                return -1;
            // Every command other than GETVERSION is passed to the exercise unchanged.
            switch (cmd)
            {
                default:
                    return exercise.ExecuteCommand(cmd, obj);
            }
        }        
    }
}
