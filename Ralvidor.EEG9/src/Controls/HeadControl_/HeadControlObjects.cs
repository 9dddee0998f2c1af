/*
 * Data holders for the head control. They cover a connection between two UIDs with a cap mode at
 * each end, a drawing layer with its bitmap, and the argument classes for the selection and
 * editing events raised through HeadControlCompound.
 */
namespace Ralvidor.EEG9.Controls.HeadControl_
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Ralvidor.Essentials;

    public class ConnectionDescription
    {
        #region Variables (8)

        public UID ActiveUID;
        public ConnectionCapMode ActiveCapMode;
        public UID PassiveUID;
        public ConnectionCapMode PassiveCapMode;
        public bool Selected;
        public bool Enabled;
        public bool IsDrawableAsLine;

        #endregion

        #region Properties (2)

        public bool LineValid
        {
            get
            {
                // False if either end's cap mode is Invalid: an Invalid active cap gives false
                // whatever the passive cap is.
                return !((ActiveCapMode == ConnectionCapMode.Invalid) || (PassiveCapMode == ConnectionCapMode.Invalid));
            }
        }


        #endregion

        #region Methods (1)

        // Public Methods (1)

        public override string ToString()
        {
            // Format is active(cap)-passive(cap), using each UID's and cap mode's own ToString.
            return ActiveUID.ToString() + "(" + ActiveCapMode.ToString() + ")-" + PassiveUID.ToString() + "(" + PassiveCapMode.ToString() + ")";
        }

        #endregion
    }

    /// <summary>
    /// One drawing layer of a given type, with an optional bitmap and a deployed flag.
    /// </summary>
    public class HeadControlLayer
    {
        #region Variables (3)

        public HeadControlLayerType LayerType;
        public Bitmap Bmp;
        public bool Deployed;

        #endregion

        #region Constructors (1)

        public HeadControlLayer(HeadControlLayerType LayerType)
        {
            // A new layer has no bitmap and is not yet deployed.
            this.LayerType = LayerType;
            Bmp = null;
            Deployed = false;
        }

        #endregion

        #region Methods (1)

        // Public Methods (1)

        public override string ToString()
        {
            // Prints "NULL" when no bitmap is set, otherwise width x height, for example
            // "Background BMP: 640x480".
            return LayerType.ToString() + " BMP: " + ((Bmp == null) ? "NULL" : Bmp.Width.ToString() + "x" + Bmp.Height.ToString());
        }

        #endregion
    }

    #region Events Data Definition

    internal sealed class ElectrodeSelectedEventArgs : EventArgs
    {
        #region Fields (2)

        /// <summary>
        /// The chosen electrode item, and whether a double click made the choice.
        /// </summary>
        public UIDItem uidItem;
        public bool DoubleClick;

        #endregion

        #region Constructors (1)

        public ElectrodeSelectedEventArgs(UIDItem uidItem, bool DoubleClick)
        {
            this.uidItem = uidItem;
            this.DoubleClick = DoubleClick;
        }

        #endregion
    }

    //---------------------

    internal sealed class ConnectionSelectedEventArgs : EventArgs
    {
        #region Fields (3)

        /// <summary>
        /// The two UIDs of the chosen connection, with the double-click flag.
        /// </summary>
        public UID FirstUID;
        public UID SecondUID;
        public bool DoubleClick;

        #endregion

        #region Constructors (1)

        public ConnectionSelectedEventArgs(UID FirstUID, UID SecondUID, bool DoubleClick)
        {
            this.FirstUID = FirstUID;
            this.SecondUID = SecondUID;
            this.DoubleClick = DoubleClick;
        }

        #endregion
    }

    //---------------------


    internal sealed class NewConnectionEventArgs : EventArgs
    {
        #region Properties (2)

        /// <summary>
        /// The two UIDs the new connection should join.
        /// </summary>
        public UID FirstUID { get; set; }

        public UID SecondUID { get; set; }

        #endregion
    }

    public sealed class EditConnectionEventArgs : EventArgs
    {
        #region Properties (3)

        /// <summary>
        /// The UID that replaces OldUID in the edited connection.
        /// </summary>
        public UID NewUID { get; set; }

        public UID OldUID { get; set; }

        /// <summary>
        /// Internal only, so outside assemblies see the UIDs but not this connection set.
        /// </summary>
        internal IEnumerable<ConnectionDescription> Connections { get; set; }

        #endregion
    }
    //-----------------
    /// <summary>
    ///     An argument for the electrode editing event
    /// </summary>
    public sealed class EditElectrodeEventArgsEx : EventArgs
    {
        #region Properties (3)

        /// <summary>
        /// The electrode being edited, together with its Theta and Phi values.
        /// </summary>
        public UID uid { get; set; }

        public double Theta { get; set; }

        public double Phi { get; set; }

        #endregion
    }

    #endregion
}
