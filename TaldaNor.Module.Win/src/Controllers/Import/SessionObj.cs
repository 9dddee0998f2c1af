/*
 * Holds one recorded session's identifier, start and stop times, position and conclusion text.
 */
using System;

namespace TaldaNor.Module.Win.Controllers.Import {
    public class SessionObj {
        public string Id = "";
        public DateTime SessionStart = DateTime.MinValue;
        public DateTime SessionStop = DateTime.MinValue;
        public int Index = -1;
        public string Conclusion = "";
    }
}
