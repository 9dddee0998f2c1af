/*
 * Pairs the string StrWinEegUid with the UID Eeg9Uid, which the constructor sets together.
 */
using Ralvidor.Essentials;

namespace Ralvidor.Converters.WinEEG
{
    public struct Compliance
    {
        public string StrWinEegUid;
        public UID Eeg9Uid;

        public Compliance(string iStrWinEegUid, UID iEeg9Uid)
        {
            StrWinEegUid = iStrWinEegUid;
            Eeg9Uid = iEeg9Uid;
        }
    }
}
