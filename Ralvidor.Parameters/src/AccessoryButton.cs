/*
 * Holds one accessory button's persisted settings together with its runtime screen rectangle.
 * Title, State, Behaviour and Align are written directly as XML attributes. Action is an enum
 * field hidden from XML, and it reaches the file only through the integer _action property. Rect
 * is never serialized. Clone returns a shallow copy, and ToString returns a one-line summary of
 * the action and the three integers.
 */
using Ralvidor.CommonData;
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
    public class AccessoryButton : ICloneable
    {
        [XmlIgnore]
        public Rectangle Rect;

        [XmlIgnore]
        public AccessoryButtonAction Action;

        [XmlAttribute(AttributeName = "Title")]
        public string Title = "ku";

        [XmlAttribute(AttributeName = "State")]
        public int State;

        [XmlAttribute(AttributeName = "Behave")]
        public int Behaviour;

        [XmlAttribute(AttributeName = "Align")]
        public int Align;

        /// <summary>
        /// XmlSerializer reads and writes this int, so Action is stored as its numeric code. The
        /// setter casts without any range check, so any integer found in a file becomes an Action
        /// value.
        /// </summary>
        [XmlAttribute(AttributeName = "Action")]
        public int _action
        {
            get { return (int)Action; }
            set { Action = (AccessoryButtonAction)value; }
        }

        public AccessoryButton()
        {

        }

        public AccessoryButton(AccessoryButtonAction Action)
        {
            this.Action = Action;
        }

        public AccessoryButton(AccessoryButtonAction Action, String Title)
        {
            this.Action = Action;
            this.Title = Title;
        }

        public AccessoryButton(AccessoryButtonAction Action, String Title, int Align)
        {
            this.Action = Action;
            this.Title = Title;
            this.Align = Align;
        }


        public object Clone()
        {
            return (object)this.MemberwiseClone();
        }

        public override string ToString()
        {
            var Sb = new System.Text.StringBuilder();
            Sb.Append(Action);
            Sb.Append(" st=");
            Sb.Append(State);
            Sb.Append(" al=");
            Sb.Append(Align);
            Sb.Append(" beh=");
            Sb.Append(Behaviour);

            return Sb.ToString();
        }
    }
}
