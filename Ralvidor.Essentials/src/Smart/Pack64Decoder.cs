/*
 * Hands out one shared decompressor and keeps it while callers ask for the same mode, so its
 * accumulated key frame carries over between packets.
 */
namespace Ralvidor.Essentials.Smart
{
    internal static class Pack64Decoder
    {
        static Signals64_Decompressor _instance;
        public static Signals64_Decompressor GetInstance(Pack64DecoderMode Mode)
        {
            if (_instance!=null)
            {
                if (_instance.Mode==Mode) return _instance;
            }
            // Switching modes builds a fresh instance and discards the previous key frame state.
            switch (Mode)
            {
                case Pack64DecoderMode.C250:
                    _instance = new Signals64_Decompressor250(Mode);
                        break;
                case Pack64DecoderMode.C500:
                    _instance = new Signals64_Decompressor500(Mode);
                        break;
            }
            return _instance;
        }
    }
}
