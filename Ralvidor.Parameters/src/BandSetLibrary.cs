/*
 * Keeps a library of band sets, where most sets are stored items and some are built-in ones
 * identified by the string IDs declared below. GenerateServiceItem builds a new BandSet for a
 * given service ID. GetDefaultItem picks one of the default IDs from the requested BandSetType and
 * passes it, with its flags, to the inherited GetServiceItem. GetAnyItem looks only at non-service
 * items in itemlist. The constructor sets the inherited library settings before any lookup runs.
 */
using System;

using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
    public class BandSetLibrary : LibraryBase<Ralvidor.CommonData.BandSet>
    {
        public BandSetLibrary()
        {
            Version = 100;
            DefaultThumbnailName = "Bands_00";
            CommandID = LibraryCommandID.Library_BandSets;
            OrderFileEnabled = true;
        }

        // empty bandset = 0 bandsset records
        public const string BandSet_Empty = "empty";
        /// <summary>
        /// These IDs are the keys matched by the switch in GenerateServiceItem. BandSet_Auto,
        /// BandSet_MixedExpression and BandSet_CurrentBFBBandSet have no case there, so generating
        /// them returns the BandSet as constructed, with no name or type set here.
        /// </summary>
        public const string BandSet_Std = "standard";
        public const string BandSet_Default = "default";
        public const string BandSet_Std_AutoDesc = "standard_autodesc";
        public const string BandSet_Ext = "extended";
        public const string BandSet_1Hz = "1hz";
        public const string BandSet_Auto = "auto";
        public const string BandSet_DefaultExpression = "defexpr";
        public const string BandSet_BFBDefaulExpression = "bfbdefexpr";
        public const string BandSet_MixedExpression = "mixedexpr";
        public const string BandSet_CurrentBFBBandSet = "bfb";


        /// <summary>
        /// Returns the first non-service item, in itemlist order, whose SetType shares at least one
        /// flag bit with bandsType, so a combined mask such as Numeric | Expression accepts a set
        /// of either type. It returns null when the list is empty or nothing matches.
        /// </summary>
        public BandSet GetAnyItem(BandSetType bandsType)
        {
            foreach (BandSet bs in itemlist)
            {
                if (!bs.IsService && (bs.SetType & bandsType) > 0)
                {
                    return bs;
                }
            }
            return null;
        }

        /// <summary>
        /// Only an exact Numeric or Expression value gets its own default. Any other value,
        /// including a combined flag mask, falls to the mixed branch and asks for
        /// BandSet_BFBDefaulExpression. KeepServiceID is passed through unchanged.
        /// </summary>
        public BandSet GetDefaultItem(BandSetType bandsType, bool KeepServiceID = true)
        {
            if (bandsType == BandSetType.Numeric)
            {
                return GetServiceItem(BandSet_Default, true, true, KeepServiceID, AddItemFlags.All);
            }
            else if (bandsType == BandSetType.Expression)
            {
                return GetServiceItem(BandSet_DefaultExpression, true, true, KeepServiceID, AddItemFlags.All);
            }
            else //mixed
            {
                return GetServiceItem(BandSet_BFBDefaulExpression, true, true, KeepServiceID, AddItemFlags.All);
            }
        }

        /// <summary>
        /// Builds a new BandSet on each call, so changes to the result do not affect later calls.
        /// An ID with no matching case returns the bare new BandSet.
        /// </summary>
        public override BandSet GenerateServiceItem(string ServiceID)
        {
            BandSet result = new BandSet();
            Band b;
            switch (ServiceID)
            {
                case BandSet_Empty:
                    result.SetType = BandSetType.Numeric;
                    result.Parameters.Name = ServiceID;
                    // Clearing makes the "empty" set have zero entries whatever the BandSet
                    // constructor put in Entries.
                    result.Entries.Clear();
                    break;
                // Only the type and name are set, so this set's entries are whatever a new BandSet
                // already holds.
                case BandSet_Default:
                    result.SetType = BandSetType.Numeric;
                    result.Parameters.Name = ServiceID;
                    break;
                // Both IDs get the same four bands and differ only in Name, which is taken from
                // ServiceID.
                case BandSet_Std_AutoDesc:
                case BandSet_Std:
                    result.SetType = BandSetType.Numeric;
                    result.Parameters.Name = ServiceID;

                    // The four bands are contiguous from 1.5 to 20, each To equal to the next
                    // band's From. All of them use the same enabled attribute string.
                    b = new Band();
                    b.Name = "Delta";
                    b.EnabledAttribute = "11111111";
                    b.Color.Set(0xff0000ff);
                    b.From = 1.5;
                    b.To = 4;
                    result.Entries.Add(b);

                    b = new Band();
                    b.Name = "Theta";
                    b.EnabledAttribute = "11111111";
                    b.Color.Set(0xff00ffff);
                    b.From = 4;
                    b.To = 7.5;
                    result.Entries.Add(b);

                    b = new Band();
                    b.Name = "Alpha";
                    b.EnabledAttribute = "11111111";
                    b.Color.Set(0xff00ff00);
                    b.From = 7.5;
                    b.To = 14;
                    result.Entries.Add(b);

                    b = new Band();
                    b.Name = "Beta";
                    b.EnabledAttribute = "11111111";
                    b.Color.Set(0xffffff00);
                    b.From = 14;
                    b.To = 20;
                    result.Entries.Add(b);
                    break;
                case BandSet_Ext:
                    result.SetType = BandSetType.Numeric;
                    result.Parameters.Name = ServiceID;

                    // Eight contiguous bands cover 0 to 20: six are 2 wide, and the two Beta bands
                    // are 4 wide (12–16 and 16–20).
                    b = new Band();
                    b.Name = "Delta-1";
                    b.EnabledAttribute = "11111111";
                    b.Color.Set(0xff0000ff);
                    b.From = 0;
                    b.To = 2;
                    result.Entries.Add(b);

                    b = new Band();
                    b.Name = "Delta-2";
                    b.EnabledAttribute = "11111111";
                    b.Color.Set(0xFF8888FF);
                    b.From = 2;
                    b.To = 4;
                    result.Entries.Add(b);

                    b = new Band();
                    b.Name = "Theta-1";
                    b.EnabledAttribute = "11111111";
                    b.Color.Set(0xff00ffff);
                    b.From = 4;
                    b.To = 6;
                    result.Entries.Add(b);

                    b = new Band();
                    b.Name = "Theta-2";
                    b.EnabledAttribute = "11111111";
                    b.Color.Set(0xFF88FFFF);
                    b.From = 6;
                    b.To = 8;
                    result.Entries.Add(b);

                    b = new Band();
                    b.Name = "Alpha-1";
                    b.EnabledAttribute = "11111111";
                    b.Color.Set(0xff00ff00);
                    b.From = 8;
                    b.To = 10;
                    result.Entries.Add(b);

                    b = new Band();
                    b.Name = "Alpha-2";
                    b.EnabledAttribute = "11111111";
                    b.Color.Set(0xFF88FF88);
                    b.From = 10;
                    b.To = 12;
                    result.Entries.Add(b);

                    b = new Band();
                    b.Name = "Beta-1";
                    b.EnabledAttribute = "11111111";
                    b.Color.Set(0xffffff00);
                    b.From = 12;
                    b.To = 16;
                    result.Entries.Add(b);

                    b = new Band();
                    b.Name = "Beta-2";
                    b.EnabledAttribute = "11111111";
                    b.Color.Set(0xFFFFFF88);
                    b.From = 16;
                    b.To = 20;
                    result.Entries.Add(b);
                    break;
                case BandSet_1Hz:
                    result.SetType = BandSetType.Numeric;
                    result.Parameters.Name = ServiceID;
                    // Makes 40 one-wide bands, 0–1 up to 39–40, named like "5 " followed by
                    // CommonStrings.Herz.
                    for (int hz = 0; hz < 40; hz++)
                    {
                        b = new Band();
                        b.Name = hz.ToString() + " " + CommonStrings.Herz;
                        b.EnabledAttribute = "11111111";
                        // hz * 3 is written into each of the three low bytes and the top byte is
                        // forced to 0xff. For example, hz = 10 gives 30 = 0x1E and the value
                        // 0xFF1E1E1E. The largest value, 39 * 3 = 117, fits in a byte, so the
                        // shifted parts never overlap.
                        uint gray = ((uint)(hz * 3) + (uint)(hz * 3 << 8) + (uint)(hz * 3 << 16)) | 0xff000000;
                        b.Color.Set(gray);
                        b.From = hz;
                        b.To = hz + 1;
                        result.Entries.Add(b);
                    }
                    break;
                // Both expression IDs build the same single band and differ only in the Name taken
                // from ServiceID.
                case BandSet_BFBDefaulExpression:
                case BandSet_DefaultExpression:
                    result.SetType = BandSetType.Expression;
                    result.Parameters.Name = ServiceID;

                    result.SetType = BandSetType.Expression;

                    b = new Band();
                    b.Name = "10";
                    b.EnabledAttribute = "11111111";
                    b.Color.Set(0xff0000ff);
                    // Expression bands set FullExpressionStr instead of From and To.
                    b.FullExpressionStr = "10";
                    result.Entries.Add(b);
                    break;
            }
            return result;
        }
    }
}
