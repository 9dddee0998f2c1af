// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Collections.Generic;

namespace Elegant.Ui
{
    /// <summary>The look of one kind of control: paint information a state.</summary>
    public class ControlSkin
    {
        private readonly Dictionary<string, PaintInformation> states = new Dictionary<string, PaintInformation>();
        private readonly Func<Enum, PaintInformation> makeDefault;

        public ControlSkin(Func<Enum, PaintInformation> makeDefault)
        {
            this.makeDefault = makeDefault;
        }

        /// <summary>The paint information of a state (any state enum); a state not set gets the skin's default.</summary>
        public PaintInformation GetPaintInformation(Enum state)
        {
            PaintInformation info;
            string key = state.GetType().Name + "." + state;
            if (!states.TryGetValue(key, out info))
                states[key] = info = makeDefault(state);
            return info;
        }
    }
}
