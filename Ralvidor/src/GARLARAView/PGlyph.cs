/*
 * Describes one skin glyph by name, reference size, scaling flag and list of states, and holds the
 * bitmap built for each state. Sizes and states are set through the constructors or setters before
 * bitmaps are built; GetBitmap then looks up a state, and ToString reports the size and RefCount.
 */
using System.Collections.Generic;
using System.Drawing;
using Elegant.Ui;
using Ralvidor.CommonData;
using MV = Ralvidor.GARLARAView;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor;
using Ralvidor.Essentials;

namespace Ralvidor.GARLARAView
{
    public class PGlyph
    {
        /// <summary>
        /// A height of zero or less is turned into 2 pixels when the container builds bitmaps.
        /// </summary>
        public float ReferenceHeight = 0;
        /// <summary>
        /// A width of zero or less is replaced by DefaultWidth in the container's width-taking
        /// deploy call, and by 2 pixels in the others.
        /// </summary>
        public float ReferenceWidth = 0;
        public int RefCount = 0;


        /// <summary>
        /// Only the sizes change; bitmaps already built keep their old size until the glyph is
        /// deployed again.
        /// </summary>
        public void SetSize(float ReferenceWidth, float ReferenceHeight)
        {
            this.ReferenceWidth = ReferenceWidth;
            this.ReferenceHeight = ReferenceHeight;
        }
        public string GlyphName { get; private set; }
        public bool Scaled { get; private set; }

        /// <summary>
        /// Filled only by PGlyphContainer.DeployGlyphBitmaps; it stays null until then, and
        /// GetBitmap returns null for any state.
        /// </summary>
        public Dictionary<GlyphState, Bitmap> bmpstates;

        public GlyphState[] states { get; private set; }

        /// <summary>
        /// The array reference is stored as given; the container builds one bitmap per listed
        /// state.
        /// </summary>
        public void SetStates(GlyphState[] states)
        {
            this.states = states;
        }

        /// <summary>
        /// A missing state yields null rather than throwing, so callers must check the result.
        /// </summary>
        public Bitmap GetBitmap(GlyphState state)
        {
            if (bmpstates != null && bmpstates.ContainsKey(state))
                return bmpstates[state];
            return null;
        }

        public PGlyph()
        {
        }
        public PGlyph(string GlyphName, GlyphState[] states, bool Scaled)
        {
            this.GlyphName = GlyphName;
            this.Scaled = Scaled;
            this.SetStates(states);
        }
        /// <summary>
        /// Width stays 0 here, so a deploy falls back to a default width.
        /// </summary>
        public PGlyph(string GlyphName, GlyphState[] states, float ReferenceHeight, bool Scaled)
        {
            this.GlyphName = GlyphName;
            this.ReferenceHeight = ReferenceHeight;
            this.Scaled = Scaled;
            this.SetStates(states);
        }
        public PGlyph(string GlyphName, GlyphState[] states, float ReferenceWidth, float ReferenceHeight, bool Scaled)
        {
            this.GlyphName = GlyphName;
            this.ReferenceWidth = ReferenceWidth;
            this.ReferenceHeight = ReferenceHeight;
            this.Scaled = Scaled;
            this.SetStates(states);
        }

        /// <summary>
        /// Set once bitmaps are built; deploying again disposes the old bitmaps and replaces
        /// bmpstates.
        /// </summary>
        public bool Deployed = false;

        /// <summary>
        /// Disposes the bitmaps but leaves the dictionary and Deployed in place, so GetBitmap can
        /// still return disposed bitmaps afterwards.
        /// </summary>
        public void DestroyContents()
        {
            if (bmpstates != null)
            {
                foreach (KeyValuePair<GlyphState, Bitmap> k in bmpstates)
                {
                    if (k.Value != null)
                        k.Value.Dispose();
                }
            }
        }
        public override string ToString()
        {
            return ReferenceWidth.ToString() + " " + ReferenceHeight.ToString() + " rc=" + RefCount.ToString();
        }
        public float FontSize = 0f;
    }
}
