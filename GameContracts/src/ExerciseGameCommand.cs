/*
 * Defines string constants for exercise commands and scene names, plus constant assembly metadata
 * values such as the major and minor version numbers, used across the contracts as plain strings
 * rather than enum values.
 */
using System;
using System.Xml.Serialization;

namespace GameContracts
{
    #region Class ExerciseGameCommand

    public class ExerciseGameCommand
    {
        public const String CMD_Reset = "RESET";
        public const String CMD_Resize = "RESIZE";
        public const String CMD_SetScene = "SETSCENE";
        public const String SCENE_START = "START";
        public const String SCENE_STOP = "STOP";
        public const String SCENE_REST = "REST";
        public const String SCENE_CALIBRATE = "CALIBRATE";
        /// <summary>
        /// The scene name and its string value differ here, so compare against the constant rather
        /// than its name.
        /// </summary>
        public const String SCENE_END = "ENDING";

    }
    #endregion

    public class AssemblyConsts
    {
        public const int Day = 8;
        public const int Month = 8;
        public const int Year = 2022;
        public const String Copyright = "Copyright © Ralvidor CO Ltd. 2009-2022";
        public const String Company = "Ralvidor CO Ltd.";
        public const int MajorVersion = 2;
        public const int MinorVersion = 1;
        public const String VersionMask = "1.24.0.*";
    }
}
