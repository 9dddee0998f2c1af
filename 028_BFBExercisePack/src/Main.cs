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

        void IBFBExercise.Link(IntPtr Handle, string Name, ExerciseFlags Flags)
        {
            // Any exercise that is already linked is destroyed first, even when the new handle or
            // name gives no exercise.
            if (exercise != null)
                exercise.Destroy();
            if (Handle != IntPtr.Zero)
            {
                if (Name != null)
                {
                    // Matching is case-insensitive. An unknown name leaves exercise pointing at
                    // the destroyed instance.
                    switch (Name.ToLower())
                    {
                        case "balloon":
                            exercise = new ExerciseBalloon(Handle, Flags);
                            break;
                    }
                }
            }
        }

        void IBFBExercise.ExecuteCommand(string cmd, int Param1, int Param2)
        {
            // Commands sent before any Link are ignored.
            if (exercise == null)
                return;
            switch (cmd)
            {
                default:
                    exercise.ExecuteCommand(cmd, Param1, Param2);
                    break;
            }
        }        
    }
}
