using System;
using System.Drawing;

namespace Ralvidor.GARLARAView
{
    /// <summary>
    /// The class is an element of the derivation panel that represents
    /// a horizontalsize. 
    /// </summary>
    public class DerivationPanelElement
    {
        public int Index;
        public bool Visible;
        public DerivationPanelElementType ElementType;
        public Rectangle Rect;
        public HighlightMode HiMode;
        public bool Highlighted;

        /// <summary>
        /// If false, the element is painted but its type is not.
        /// </summary>
        public bool Printed = true;
      
        /// <summary>
        /// A new element starts hidden and with an empty rectangle until layout assigns it a place.
        /// </summary>
        public DerivationPanelElement(DerivationPanelElementType ElementType)
        {
            this.ElementType = ElementType;
            Rect = Rectangle.Empty;
            Visible = false;
        }

        /// <summary>
        /// These are widths in pixels before layout. Name and Selector take the upper and lower
        /// limits of the name area, and any unknown type gets 1.
        /// </summary>
        public float BaseElementWidth
        {
            get
            {
                switch (ElementType)
                {
                    case DerivationPanelElementType.Void:
                    default:
                        return 1;
                    case DerivationPanelElementType.Separator:
                        return 5;
                    case DerivationPanelElementType.Name:
                        return NameAreaWidthMax;
                    case DerivationPanelElementType.Color:
                        return 12;
                    case DerivationPanelElementType.GroupMark:
                        return 20;
                    case DerivationPanelElementType.InfoArea:
                        return 30;
                    case DerivationPanelElementType.CustomArea:
                        return 60;
                    case DerivationPanelElementType.Ruler:
                        return 12;
                    case DerivationPanelElementType.Selector:
                        return NameAreaWidthMin;
                }
            }
        }

        /// <summary>
        /// A flag used when an element is attached to the names.
        /// </summary>
        public bool AttachedToNames;

        /// <summary>
        /// A flag used when an element is attached to the color or the group area.
        /// </summary>
        public bool AttachedToColorOrGroup;

        /// <summary>
        /// A flag used when an element is attached to the info area.
        /// </summary>
        public bool AttachedToInfoArea;

        /// <summary>
        /// The maximum width of the Name area.
        /// </summary>
        public const float NameAreaWidthMax = 175;

        /// <summary>
        /// The minimum width of the Name area.
        /// </summary>
        public const float NameAreaWidthMin = 15;
    }
}
