/*
 * Holds a screen configuration as a library item: a layout plus a list of per-kind trend
 * parameters, both XML-serialized. Lookups by kind take the first list entry whose Kind is
 * TheSameAs the key, and can append a default, validated entry when none matches.
 * SetTrendKindParameters relies on that to always have an entry to overwrite. Validation fixes the
 * layout before the kinds, because each kind validates against it. Implant merges another
 * configuration's entries into this one by kind.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
    // класс параметров экрана
    public class DashboardConfigParametersBase : LibraryItem, IParametersBase, System.ICloneable
    {
        #region layout

        /// <summary>
        ///  Макет экрана
        /// </summary>
        [XmlElement]
        public Ralvidor.CommonData.DashboardLayout Layout = null;

        /// <summary>
        /// After loading, a missing layout element is replaced by a new layout, so code that reads
        /// Layout afterwards does not meet null.
        /// </summary>
        public override void CheckAfterDeserialization()
        {
            if (Layout == null)
                Layout = new DashboardLayout();
        }

        #endregion

        #region Методы, работающие с формами сигнала

        /// <summary>
        /// Serialized as repeated Kind elements. It may stay null until a creating lookup or
        /// Implant allocates it.
        /// </summary>
        [XmlElement(ElementName = "Kind")]
        public List<TrendKindParameters> TrendKindParList;

        public TrendKindParameters GetTrendKindParameters(TrendSlotLayout SlotLayout)
        {
            // A null slot yields null without creating anything. Otherwise the slot's kind goes
            // through the creating lookup.
            if (SlotLayout == null) return null;
            return GetTrendKindParameters(SlotLayout.Kind);
        }


        public TrendKindParameters GetTrendKindParameters(TrendBaseDataType KindDataType, bool CreateIfAbsent = true)
        {
            var kind = new Ralvidor.CommonData.TrendKind(KindDataType);
            return GetTrendKindParameters(kind, CreateIfAbsent);
        }

        /// <summary>
        /// Replaces the stored entry for the data type with a clone of Params. The lookup creates
        /// the entry, and the list, if needed, so the loop finds it by reference and swaps it in
        /// place at the same index. The clone's Kind is then reset to a new kind built from
        /// KindDataType, so the stored entry matches its lookup key even if Params carried another
        /// kind. A null Params returns before any entry is created.
        /// </summary>
        public void SetTrendKindParameters(Ralvidor.CommonData.TrendBaseDataType KindDataType, Ralvidor.CommonData.TrendKindParameters Params)
        {
            if (Params == null)
                return;

            var nl = GetTrendKindParameters(KindDataType);

            if (TrendKindParList != null)
                for (int i = 0; i < TrendKindParList.Count; i++)
                {
                    if (ReferenceEquals(TrendKindParList[i], nl))
                    {
                        TrendKindParList[i] = Params.Clone() as TrendKindParameters;
                        var kind = new TrendKind(KindDataType);
                        TrendKindParList[i].Kind = kind;
                        break;
                    }
                }
        }

        /// <summary>
        /// Returns the first entry whose Kind is TheSameAs the given kind. With CreateIfAbsent
        /// false, a miss returns null. Otherwise a new entry for that kind is appended, given
        /// default values and validated before being returned.
        /// </summary>
        public TrendKindParameters GetTrendKindParameters(TrendKind Kind, bool CreateIfAbsent = true)
        {
            TrendKindParameters res = null;

            if (TrendKindParList != null)
                foreach (var par in TrendKindParList)
                    if (par.Kind.TheSameAs(Kind))
                    {
                        res = par;
                        break;
                    }

            if (CreateIfAbsent && res == null)
            {
                if (TrendKindParList == null)
                    TrendKindParList = new List<Ralvidor.CommonData.TrendKindParameters>();

                res = new Ralvidor.CommonData.TrendKindParameters(Kind);

                TrendKindParList.Add(res);
                res.SetDefaultParameters();
                res.Validate();
            }

            return res;
        }

        #endregion

        #region Методы-обработчики

        public void ValidateLayout()
        {
            if (Layout == null)
                Layout = new Ralvidor.CommonData.DashboardLayout();
            Layout.Validate();
        }

        public void ValidateKinds()
        {
            if (TrendKindParList != null)
                foreach (var par in TrendKindParList)
                    par.Validate(Layout);
        }

        /// <summary>
        /// Layout is validated first, which also creates it when null, because ValidateKinds passes
        /// Layout to every entry. ForceReset is not used here.
        /// </summary>
        void IParametersBase.Validate(bool ForceReset)
        {
            ValidateLayout();
            ValidateKinds();
        }

        /// <summary>
        /// Merges another configuration into this one. Item parameters are cloned over, the layout
        /// is implanted, and each entry of the other list is matched by kind without creating new
        /// entries. With ImplantEntireEnabled, a matched entry is replaced by a clone. Otherwise
        /// the clone keeps this side's default back and fore colors wherever they are set.
        /// Unmatched entries are appended as clones. Matched entries are removed and re-added, so
        /// they move to the end of the list.
        /// </summary>
        public void Implant(DashboardConfigParametersBase OtherEnv, bool ImplantEntireEnabled)
        {
            this.Parameters = OtherEnv.Parameters.Clone() as Ralvidor.CommonData.LibraryItemParameters;

            if (Layout == null)
                Layout = new Ralvidor.CommonData.DashboardLayout();
            Layout.Implant(OtherEnv.Layout);              

            if (OtherEnv.TrendKindParList != null)
            {
                if (TrendKindParList == null)
                    TrendKindParList = new List<Ralvidor.CommonData.TrendKindParameters>();

                foreach (Ralvidor.CommonData.TrendKindParameters OtherPar in OtherEnv.TrendKindParList)
                {
                    var Par = GetTrendKindParameters(OtherPar.Kind, false);

                    if (Par != null)
                    {
                        // если полно внедрение, просто заменяем настройки клонированными настройками из другого дашборда
                        if (ImplantEntireEnabled)
                        {
                            TrendKindParList.Remove(Par);
                            var clonePar = OtherPar.Clone() as TrendKindParameters;
                            TrendKindParList.Add(clonePar);
                        }

                        // иначе выполняем "внедрение по фильтру"
                        else
                        {
                            var paramOld = Par.Clone() as TrendKindParameters;

                            TrendKindParList.Remove(Par);

                            var paramNew = OtherPar.Clone() as TrendKindParameters;

                            // из предыдущих параметров восстанавливаем цвета
                            if (paramOld._DefaultBackColor != null)
                                paramNew._DefaultBackColor = paramOld._DefaultBackColor.Clone() as Ralvidor.CommonData.ColorStorage;

                            if (paramOld._DefaultForeColor != null)
                                paramNew._DefaultForeColor = paramOld._DefaultForeColor.Clone() as Ralvidor.CommonData.ColorStorage;

                            TrendKindParList.Add(paramNew);
                        }
                    }
                    else
                        TrendKindParList.Add(OtherPar.Clone() as TrendKindParameters);
                }
            }
        }

        #endregion

        #region Clone

        /// <summary>
        /// Takes the remaining fields from base.Clone, then gives the copy its own layout clone and
        /// a new list of cloned entries. Edits to the copy's layout or trend entries therefore do
        /// not reach this instance.
        /// </summary>
        public override object Clone()
        {
            DashboardConfigParametersBase newObject = base.Clone() as DashboardConfigParametersBase;

            if (Layout != null) newObject.Layout = Layout.Clone() as Ralvidor.CommonData.DashboardLayout; else newObject.Layout = null;


            if (TrendKindParList != null)
            {
                newObject.TrendKindParList = new List<Ralvidor.CommonData.TrendKindParameters>();
                foreach (var s in TrendKindParList)
                    newObject.TrendKindParList.Add(s.Clone() as Ralvidor.CommonData.TrendKindParameters);
            }
            else newObject.TrendKindParList = null;



            return newObject;
        }

        #endregion
    }
}
