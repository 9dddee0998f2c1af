/*
 * Keeps per-channel measured values keyed by ChannelInfoValueType, each item with a value and a
 * state that tracks whether it changed. The readers (GetValue, GetValueItemState, CheckModified,
 * IsValueValid) never create items and return fallbacks for absent types. SetValue and
 * CorrectValue create the item on first use, and Reset does so when asked. The nested item class
 * does the work: SetValue and CorrectValue mark it Modified or Unchanged, CheckModified turns a
 * flagged state into OK, and Reset seeds a start value that depends on the UID.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System;
using System.Collections.Generic;
using System.Text;

namespace Ralvidor.ObsaNor
{
    public class ChannelInfoValues
    {
        private List<ChannelInfoValueItem> ItemList;

        public ChannelInfoValues()
        {
            CreateList();
        }

        private void CreateList()
        {
            ItemList = new List<ChannelInfoValueItem>();
        }

        public ChannelInfoValueState GetValueItemState(ChannelInfoValueType ValueType)
        {
            var vitem = GetValueItem_(ValueType, false);
            if (vitem != null)
            {
                return vitem.State;
            }
            return ChannelInfoValueState.Invalid;
        }

        /// <summary>
        /// Linear search. An item is only added after the search misses, so the list holds at most
        /// one item per ValueType.
        /// </summary>
        private ChannelInfoValueItem GetValueItem_(ChannelInfoValueType ValueType, bool CreateIfAbsent = true)
        {
            foreach (var vitem in ItemList)
            {
                if (vitem.ValueType == ValueType) return vitem;
            }
            if (CreateIfAbsent)
            {
                var vitem2 = new ChannelInfoValueItem(ValueType);
                ItemList.Add(vitem2);
                return vitem2;
            }
            return null;
        }

        /// <summary>
        /// An absent type yields -1, the same number a freshly created item holds, so the result
        /// alone cannot tell an absent value from one never set.
        /// </summary>
        public double GetValue(ChannelInfoValueType ValueType)
        {
            var vitem = GetValueItem_(ValueType, false);
            if (vitem != null)
            {
                return vitem.Value;
            }
            return -1;
        }

        /// <summary>
        /// The returned state is Modified when the new value differed and Unchanged when it was
        /// already equal.
        /// </summary>
        public ChannelInfoValueState SetValue(ChannelInfoValueType ValueType, double newValue)
        {
            var vitem = GetValueItem_(ValueType, true);
            if (vitem != null)
            {
                vitem.SetValue(newValue);
                return vitem.State;
            }
            return ChannelInfoValueState.Invalid;
        }

        public ChannelInfoValueState CorrectValue(ChannelInfoValueType ValueType, double Value)
        {
            var vitem = GetValueItem_(ValueType, true);
            if (vitem != null)
            {
                vitem.CorrectValue(Value);
                return vitem.State;
            }
            return ChannelInfoValueState.Invalid;
        }

        public bool CheckModified(ChannelInfoValueType ValueType)
        {
            var vitem = GetValueItem_(ValueType, false);
            if (vitem != null) return vitem.CheckModified();
            return false;
        }

        public void Reset(ChannelInfoValueType ValueType, DerivationPanelInfoValueMode complexInfoMode, UID uid, bool CreateIfAbsent)
        {
            // BothModes is never stored as an item of its own; it expands to resetting the
            // BrowseMode and InputMode items with the same mode and UID.
            if (ValueType == ChannelInfoValueType.BothModes)
            {
                var vitem = GetValueItem_(ChannelInfoValueType.BrowseMode, CreateIfAbsent);
                if (vitem != null)
                {
                    vitem.Reset(complexInfoMode, uid);
                }
                vitem = GetValueItem_(ChannelInfoValueType.InputMode, CreateIfAbsent);
                if (vitem != null)
                {
                    vitem.Reset(complexInfoMode, uid);
                }
            }
            else
            {
                var vitem = GetValueItem_(ValueType, CreateIfAbsent);
                if (vitem != null)
                {
                    vitem.Reset(complexInfoMode, uid);
                }
            }
        }

        public bool IsValueValid(ChannelInfoValueType ValueType)
        {
            var vitem = GetValueItem_(ValueType, false);
            if (vitem != null) return vitem.IsValid();
            return false;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            if (ItemList != null)
            {
                for (int i = 0; i < ItemList.Count; i++)
                    sb.Append(ItemList[i].ToString());
            }
            else sb.Append("NO items");
            return sb.ToString();
        }

        #region Auxiliary

        class ChannelInfoValueItem
        {
            public double Value;
            public ChannelInfoValueType ValueType { get; private set; }
            public ChannelInfoValueState State { get; private set; }

            public ChannelInfoValueItem(ChannelInfoValueType ValueType)
            {
                this.ValueType = ValueType;
                Value = -1;
                State = ChannelInfoValueState.Unknown;
            }

            /// <summary>
            /// The start value depends on the UID type and the mode flags. For T_AG or T_TEMP with
            /// Impedance set it is 999, even if Voltage is also set, and with only Voltage it stays
            /// 0. T_EOGh gets 999 only with Impedance, and every other type starts at 0. The state
            /// becomes Reset in every case.
            /// </summary>
            public void Reset(DerivationPanelInfoValueMode complexInfoMode, UID uid)
            {
                double InitialValue = 0;

                switch (UIDDefaultsEx.GetType(uid))
                {
                    case UTID.T_AG: case UTID.T_TEMP:
                        if ((complexInfoMode & DerivationPanelInfoValueMode.Impedance) > 0) InitialValue = 999; else if ((complexInfoMode & DerivationPanelInfoValueMode.Voltage) > 0) InitialValue = 0; break;

                    case UTID.T_EOGh:
                        if ((complexInfoMode & DerivationPanelInfoValueMode.Impedance) > 0) InitialValue = 999; break;
                    default: break;
                }
                Value = InitialValue;
                State = ChannelInfoValueState.Reset;
            }

            /// <summary>
            /// Divides the stored value by the correction; a zero correction sets the value to 0
            /// instead. Example: 10 corrected by 2 becomes 5 with state Modified, while 10
            /// corrected by 1 stays 10 with state Unchanged.
            /// </summary>
            public bool CorrectValue(double corrValue)
            {
                double prevvalue = this.Value;

                if (corrValue != 0)
                    this.Value /= corrValue;
                else this.Value = 0;

                if (this.Value != prevvalue)
                {
                    State = ChannelInfoValueState.Modified;
                    return true;
                }
                State = ChannelInfoValueState.Unchanged;
                return false;
            }

            public bool SetValue(double newValue)
            {
                if (Value != newValue)
                {
                    Value = newValue;
                    State = ChannelInfoValueState.Modified;
                    return true;
                }
                State = ChannelInfoValueState.Unchanged;
                return false;
            }

            public bool CheckModified()
            {
                // Tests the low four bits of the state's byte value. When any is set, the state
                // moves to OK and true is returned; otherwise the state is left as it was.
                if (((byte)State & 0x0F) > 0)
                {
                    State = ChannelInfoValueState.OK;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// The item always reports valid here, so IsValueValid is true whenever an item for the
            /// type exists.
            /// </summary>
            public virtual bool IsValid()
            {
                return true;
            }
            public override string ToString()
            {
                return ValueType.ToString() + "(V=" + Value.ToString() + ") ";
            }
        }
        #endregion

    }
}
