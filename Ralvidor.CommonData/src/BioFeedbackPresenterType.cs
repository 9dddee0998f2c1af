namespace Ralvidor.CommonData
{
    /// <summary>
    /// Kind of a biofeedback presenter. The names the presenter factory, the settings dialogs and
    /// the game import use for the same kind share one value.
    /// </summary>
    public enum BioFeedbackPresenterType
    {
        None = 0,

        PresenterRest = 1,
        Rest = PresenterRest,
        RESERVED_ = PresenterRest,

        PresenterAudio = 2,
        AUDIO_FILE = PresenterAudio,

        PresenterBarsWithAudio = 3,
        AUDIO_FILE_AND_BARGRAPH = PresenterBarsWithAudio,

        PresenterSlideShow = 4,
        SLIDE_SHOW = PresenterSlideShow,

        PresenterBars = 5,
        INNER_BARGRAPH = PresenterBars,
        Classic = PresenterBars,

        PresenterScreenFader = 6,
        SCREEN_FADER = PresenterScreenFader,

        /// <summary>A game an installed configuration brings in, run inside the presenter window.</summary>
        PresenterIncreasingMediaPlayer = 7,
        GAME_1_0_INTERNAL = PresenterIncreasingMediaPlayer,
        TraditionalGame = PresenterIncreasingMediaPlayer,
        Game = PresenterIncreasingMediaPlayer,
        BuiltInGame = PresenterIncreasingMediaPlayer,
        BFPT_GAME_SHOOT = PresenterIncreasingMediaPlayer,

        /// <summary>A video player game (its assembly ends in "mediaplayer.dll").</summary>
        PresenterMediaSwitcher = 8,
        VIDEO = PresenterMediaSwitcher,
        Player = PresenterMediaSwitcher,
        Switcher = PresenterMediaSwitcher,
        BFPT_MEDIA_SWITCHER = PresenterMediaSwitcher,

        /// <summary>An external game program.</summary>
        PresenterZukor = 9,
        GAME_1_0_EXTERNAL = PresenterZukor,
        Generic = PresenterZukor,

        GameExercise = 10,
        BFPT_MEDIA_TRANSITION = GameExercise,

        BFPT_STROOP = 11,
        BFPT_BIOFEEDBACK = 12,
        BFPT_AUTOGEN = 13,
        BFPT_EXTFEEDBACK = 14,
        BFPT_EXTFEEDBACK_LAB = 15,
        CognitiveStimulation = 16,
        MusicFilter = 17,
        eLORETA = 18,
        SpecificEEGNeuroFeedback = 19,
    }
}
