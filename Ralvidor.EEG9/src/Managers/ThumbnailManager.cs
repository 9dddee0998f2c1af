/*
 * Loads bitmap resources by name, resizes each to a square icon of 16 pixels or a display-scaled
 * size, and caches it by name until Destroy disposes the whole cache. The power-supply and SD-card
 * lookups turn a state into a resource name and fetch it through the same cache without scaling.
 * The cache is keyed only by name, so the first request for a name fixes its size for all later
 * calls.
 */
using System.Collections.Generic;
using System.Drawing;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.EEG9.Properties;

namespace Ralvidor.EEG9.Managers
{
    public class ThumbnailManager
    {
   
        /// <summary>
        /// Owns every cached bitmap, and callers receive these shared instances rather than copies.
        /// </summary>
        private Dictionary<string, Bitmap> dictionary;

        public ThumbnailManager()
        {
            this.dictionary = new Dictionary<string, Bitmap>();
        }

        /// <summary>
        /// Disposes every cached bitmap, so bitmaps returned earlier from this manager become
        /// unusable after this call.
        /// </summary>
        public void Destroy()
        {
            foreach (Bitmap cached in this.dictionary.Values)
                cached.Dispose();
            this.dictionary.Clear();
        }

        public Bitmap GetBitmap(string resourceName, bool ScaleEnabled)
        {
            if (resourceName != null)
            {
                Bitmap b = null;

                // A cache hit returns the stored bitmap whatever ScaleEnabled is, so the size
                // chosen on the first request for this name wins.
                if (this.dictionary.TryGetValue(resourceName, out b))
                    return b;

                b = Resources.ResourceManager.GetObject(resourceName) as Bitmap;

                if (b != null)
                {
                    b.SetResolution(96, 96);

                    int scaledSize = 16;
                    if (ScaleEnabled)
                    {
                        scaledSize = SizingAndSpacing.ScaledPixels(16);
                    }

                    Bitmap stretched = new Bitmap(b, new Size(scaledSize, scaledSize));
                    // The loaded resource bitmap is released once the resized copy exists, and
                    // only that copy is kept.
                    b.Dispose();
                    stretched.SetResolution(96, 96);

                    this.dictionary.Add(resourceName, stretched);
                    return stretched;
                }
            }
            // A null name or a missing or non-bitmap resource gives a new blank 16x16 bitmap that
            // is never cached, so each such call allocates a fresh one.
            return new Bitmap(16, 16);
        }

        public string GetPowerSupplyModeResourceName(PowerSupplyMode mode)
        {
            // The switch runs on mode.Condition(), and any result not listed falls through to the
            // same icon as None.
            switch (mode.Condition())
           {
                case PowerSupplyMode.None:  return "Battery_Disabled_16";
                case PowerSupplyMode.Battery:  return "Battery_Used_16";
                case PowerSupplyMode.BatteryHigh:  return "Battery_high_16";
                case PowerSupplyMode.BatteryMid: return "Battery_Middle_16";
                case PowerSupplyMode.BatteryLow: return "Battery_Low_16";
                case PowerSupplyMode.BatteryCritical:   return "Battery_Critical_16";
                case PowerSupplyMode.BatteryUnknown:  return "Battery_Undetected_16";
                case PowerSupplyMode.Ac: return "Battery_PowerAC_16";
                case PowerSupplyMode.UsbDevice: return "Battery_PowerUSB_16";
                case PowerSupplyMode.Charging: return "Battery_Charging_16";
            }
            return "Battery_Disabled_16";
        }

        public Bitmap GetPowerSupplyModeBitmap(PowerSupplyMode mode)
        {
            string resource = this.GetPowerSupplyModeResourceName(mode);
            Bitmap result = this.GetBitmap(resource, false);

            return result;
        }

        private string GetSDCardStateResourceName(RelativeCardRecordState state)
        {
            switch(state)
            {
                // Undetermined and LimitedCapacity share one icon, and states not listed get
                // SDCardUnknown_16.
                case RelativeCardRecordState.Undetermined:
                case RelativeCardRecordState.LimitedCapacity:
                    return "SDCardUndetermined_16";
                case RelativeCardRecordState.Base:
                    return "SDCardBase_16";
                case RelativeCardRecordState.Detected:
                    return "SDCardRecording_16";
                case RelativeCardRecordState.Closed:
                    return "SDCardClosed_16";
            }
            return "SDCardUnknown_16";
        }

        public Bitmap GetSDCardStateBitmap(RelativeCardRecordState state)
        { 
            string resource = this.GetSDCardStateResourceName(state);
            Bitmap result = this.GetBitmap(resource, false);

            return result;
        }
    }

}
