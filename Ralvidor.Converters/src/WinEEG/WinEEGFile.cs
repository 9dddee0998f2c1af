using System.Collections.Generic;
using System.Text;

namespace Ralvidor.Converters.WinEEG
{
    /// <summary>
    /// The WinEEG file definition.
    /// </summary>
    internal class WinEEGFile
    {
        #region Public Methods

        /// <summary>
        /// The file structures module constructor.
        /// </summary>
        internal WinEEGFile()
            : this(0, string.Empty)
        { 
        }

        /// <summary>
        /// The file structures module constructor regarding the selected montage.
        /// </summary>
        /// <param name="ChannelsCount">The channels count.</param>
        /// <param name="MontageName">The channel list.</param>
        internal WinEEGFile(short ChannelsCount, string MontageName)
        {
            // The header is sized by the channel count; the parameterless constructor passes zero
            // channels and an empty montage name.
            Header = new EEGHeader(ChannelsCount);

            // Must be filled by user.
            Examination = new EEGExamination();

            // The view composite and the header extensions both take the same montage name, so
            // they stay consistent with one another.
            ViewComposite = new EEGViewComposite(MontageName);
            HeaderExtentions = new EEGHeaderExtentions(MontageName);
            // Every list starts empty rather than null, so callers can add to it or enumerate it
            // without a null check.
            EEGChannels = new List<EEGChannel>();
            EEGProbes = new List<EEGProbe>();
            EEGStims = new List<EEGStim>();
            EEGLabels = new List<EEGLabel>();
            EEGRanges = new List<EEGRange>();
            EEGArtifacts = new List<EEGArtifact>();
            EEGTrialTypes = new List<EEGTrialType>();
            EEGTrials = new List<EEGTrial>();
            EEGTrialStims = new List<EEGTrialStim>();
        }

        /// <summary>
        /// Prints the WinEEG header.
        /// </summary>
        /// <returns>The message string.</returns>
        public override string ToString()
        {
            StringBuilder b = new StringBuilder();

            // Only the resource version is printed; the other header fields and the lists are not
            // part of this text.
            b.AppendLine("ResourceVersion " + Header.ResourceVersion.ToString());

            return b.ToString();
        }
        #endregion

        #region Internal Fields

        internal EEGHeader Header;
        internal EEGExamination Examination;
        internal EEGViewComposite ViewComposite;
        internal EEGHeaderExtentions HeaderExtentions;

        internal List<EEGChannel> EEGChannels;
        internal List<EEGProbe> EEGProbes;
        internal List<EEGStim> EEGStims;
        internal List<EEGLabel> EEGLabels;
        internal List<EEGRange> EEGRanges;
        internal List<EEGArtifact> EEGArtifacts;
        internal List<EEGTrialType> EEGTrialTypes;
        internal List<EEGTrial> EEGTrials;
        internal List<EEGTrialStim> EEGTrialStims;

        #endregion
    }
}
