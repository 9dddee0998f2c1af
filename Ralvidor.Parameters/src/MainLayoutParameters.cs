/*
 * Holds main-window layout settings that are serialized to XML as two lists: window bound records
 * keyed by WindowsBoundsType and layout parameter sets keyed by LayoutType. Both lists are created
 * on first lookup and searched linearly by key, and a missing entry is added when creation is
 * allowed, so even reads can grow them. The navigator properties read and write through the set
 * picked by a static active layout type that every instance shares. Clone gives the copy new lists
 * filled with clones of each entry.
 */
using System;
using System.Collections.Generic;
using Ralvidor.CommonData;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.Parameters
{
	using __BoundsParamSetType = List<WindowBoundsAttributes>;

    public class MainLayoutParameters : IParametersBase, ICloneable
    {
        public MainLayoutParameters()
            : base()
        { }

        #region "Instance"
        /// <summary>
        /// Static, so one value is shared by every instance, and XmlSerializer does not write it.
        /// Changing it redirects the navigator properties of all instances to another parameter
        /// set.
        /// </summary>
        public static LayoutType ActiveLayoutType { get; private set; }
        public static void SetActiveLayoutType(LayoutType LayoutType)
        { ActiveLayoutType = LayoutType; }

        /// <summary>
        /// Returns the first entry whose BoundsType matches. With the default CreateIfAbsent of
        /// true, a missing type is appended and returned, so null comes back only when
        /// CreateIfAbsent is false. The list is created even for lookups that find nothing.
        /// </summary>
        public WindowBoundsAttributes GetWindowBoundsAttributes(WindowsBoundsType BoundsType, bool CreateIfAbsent = true)
        {
            if (BoundsAttrList == null)
            { BoundsAttrList = new __BoundsParamSetType(); }
            foreach (WindowBoundsAttributes Attr in BoundsAttrList)
            {
                if (Attr.BoundsType == BoundsType)
                { return Attr; }
            }
            if (CreateIfAbsent)
            {
                WindowBoundsAttributes Result = new WindowBoundsAttributes(BoundsType);
                BoundsAttrList.Add(Result);
                return Result;
            }
            else
            { return null; }
        }

        [XmlElement]
        public __BoundsParamSetType BoundsAttrList = null;

        /// <summary>
        /// Falls back to an 800 by 600 rectangle at the origin when the caller gives no default.
        /// </summary>
        public void ApplyWindowsBoundsAttributes(Form form, WindowsBoundsType BoundsType, float ScaleFactor)
        { ApplyWindowsBoundsAttributes(form, BoundsType, new Rectangle(0, 0, 800, 600), ScaleFactor); }

        public void ApplyWindowsBoundsAttributes(Form form, WindowsBoundsType BoundsType, Rectangle DefaultRect, float ScaleFactor)
        {
            var BoundAttr = GetWindowBoundsAttributes(BoundsType);
            if (BoundAttr == null)
            { return; }
            BoundAttr.ApplyBoundsTo(form, DefaultRect, ScaleFactor);
        }

        /// <summary>
        /// Reads the form's current bounds into the entry for BoundsType, adding that entry first
        /// if it is absent.
        /// </summary>
        public void StoreWindowsBoundsAttributes(Form form, WindowsBoundsType BoundsType, bool StoreState = false)
        {
            var BoundAttr = GetWindowBoundsAttributes(BoundsType);
            if (BoundAttr == null)
            { return; }
            BoundAttr.StoreBounds(form);
        }

        /// <summary>
        /// Takes the rectangle and window state directly instead of reading them from a form.
        /// </summary>
        public void StoreWindowsBoundsAttributes(Rectangle Rect, FormWindowState State, WindowsBoundsType BoundsType, bool StoreState = false)
        {
            var BoundAttr = GetWindowBoundsAttributes(BoundsType);
            if (BoundAttr == null)
            { return; }
            BoundAttr.StoreBounds(Rect, State);
        }
        #endregion

        #region "Parameter sets"

        public bool NavPanelLinkedToRibbon = true;
        public bool AutoDescriptionEnabled = true;

        /// <summary>
        /// Builds a new set tagged with SetType, which GetLayoutParametersSet then matches on in
        /// later lookups.
        /// </summary>
        private MainLayoutParametersSet CreateParametersSet(LayoutType SetType)
        {
            MainLayoutParametersSet Result = new MainLayoutParametersSet();
            Result.SetType = SetType;
            switch (SetType)
            {
                case LayoutType.Asquisition:
                    {
                        break;
                    }
            }
            return Result;
        }

        [XmlElement(ElementName = "ParamSet")]
        public List<MainLayoutParametersSet> ParamSet = null;

        /// <summary>
        /// Uses the same find-or-append lookup as GetWindowBoundsAttributes, so at most one set per
        /// LayoutType is added through this path.
        /// </summary>
        private MainLayoutParametersSet GetLayoutParametersSet(LayoutType SetType, bool CreateIfAbsent)
        {
            if (ParamSet == null)
            { ParamSet = new List<MainLayoutParametersSet>(); }
            foreach (MainLayoutParametersSet Set in ParamSet)
            {
                if (Set.SetType == SetType)
                { return Set; }
            }
            if (CreateIfAbsent)
            {
                MainLayoutParametersSet Result = CreateParametersSet(SetType);
                ParamSet.Add(Result);
                return Result;
            }
            else
            { return null; }
        }

        private MainLayoutParametersSet GetActiveSet()
        {
            // Unknown is replaced in the shared static, so once any instance reads a navigator
            // property, all instances use Asquisition until SetActiveLayoutType changes it.
            if (ActiveLayoutType == LayoutType.Unknown)
            { ActiveLayoutType = LayoutType.Asquisition; }
            return GetLayoutParametersSet(ActiveLayoutType, true);
        }

        #region "Properties"
        /// <summary>
        /// Ignored by XmlSerializer because the value is already saved inside the matching ParamSet
        /// entry. The getter can append a new set for the active layout.
        /// </summary>
        [XmlIgnore]
        public NavigationBarMode NavigatorMode
        {
            get { return GetActiveSet()._NavigatorMode; }
            set { GetActiveSet()._NavigatorMode = value; }
        }

        [XmlIgnore]
        public NavigationBarPageType NavigatorPages
        {
            get { return GetActiveSet()._NavigatorPagesExpanded; }
            set { GetActiveSet()._NavigatorPagesExpanded = value; }
        }

        [XmlIgnore]
        public NavigationBarTimerMode NavigatorTimerMode
        {
            get { return GetActiveSet()._NavigatorTimerMode; }
            set { GetActiveSet()._NavigatorTimerMode = value; }
        }
        #endregion
        #endregion

        #region IParametersBase

        void IParametersBase.Validate(bool ForceReset)
        { }
        #endregion

        public object Clone()
        {
            // MemberwiseClone copies the bool flags by value but copies only the list references.
            // The lists are replaced below so that adding to the copy's lists does not change this
            // instance's lists.
            MainLayoutParameters Result = this.MemberwiseClone() as MainLayoutParameters;
            if (ParamSet != null)
            {
                Result.ParamSet = new List<MainLayoutParametersSet>();
                foreach (MainLayoutParametersSet Set in ParamSet)
                {
                    Result.ParamSet.Add(Set.Clone() as MainLayoutParametersSet);
                }
            }
            else
            { Result.ParamSet = null; }
            if (BoundsAttrList != null)
            {
                Result.BoundsAttrList = new List<WindowBoundsAttributes>();
                foreach (WindowBoundsAttributes item in BoundsAttrList)
                {
                    Result.BoundsAttrList.Add(item.Clone() as WindowBoundsAttributes);
                }
            }
            else
            { Result.BoundsAttrList = null; }
            return Result;
        }
    }
}
