/*
 * Caches filter history per channel, keyed by the pair of channel UID and reference UID, and drops
 * entries not touched in the latest pass. FilterHistoryDepository keeps a generation counter.
 * UpdateFilterHistoryItem stamps an item with the current generation, and KillUnusedItems removes
 * every item with a different stamp and then advances the counter. Callers therefore update all
 * channels still in use before calling KillUnusedItems.
 */
namespace Ralvidor.ObsaNor
{
    using System.Collections.Generic;
    using System.Text;
    using Essentials;
    using Essentials.Filtering;
    using CommonData;

    public class FilterHistoryItem
    {
        public UID uid { get; private set; }
        public UID r_uid { get; private set; }
        public FilterHistoryData _historyData { get; private set; }
        /// <summary>
        /// Generation stamp set by the depository; it stays -1 until the item is first updated.
        /// </summary>
        public int Inc = -1;

        public FilterHistoryItem(UID uid, UID r_uid)
        {
            this.uid = uid;
            this.r_uid = r_uid;
        }

        public void SetFilterHistoryData(FilterHistoryData _historyData)
        {
            this._historyData = _historyData;
        }

        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.AppendFormat("{0} - {1} ", uid, r_uid);
            if (_historyData != null)
            {
                result.Append(_historyData.ToString());
            }
            else
            {
                result.Append(" NONE");
            }

            result.AppendFormat("inc {0} ", this.Inc);
            return result.ToString();
        }
    }


    public class FilterHistoryDepository
    {
        private List<FilterHistoryItem> items = new List<FilterHistoryItem>();
        private int Inc = 0;

        /// <summary>
        /// Linear search; the first item matching both UIDs wins.
        /// </summary>
        private FilterHistoryItem GetItem(ViewCompositeChannel channel)
        {
            if (items == null)
                return null;

            foreach (FilterHistoryItem item in items)
            {
                if ((item.uid == channel.UID) && (item.r_uid == channel.REF_UID))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null when the channel has no entry.
        /// </summary>
        public FilterHistoryData GetFilterHistoryData(ViewCompositeChannel channel)
        {
            if (items == null)
                return null;


            FilterHistoryItem item = GetItem(channel);
            if (item != null)
            {
                return item._historyData;
            }

            return null;
        }

        public void Clear()
        {
            items.Clear();
        }


        /// <summary>
        /// Creates the item the first time a UID pair is seen, then replaces its data, which may be
        /// null, and restamps it.
        /// </summary>
        public void UpdateFilterHistoryItem(FilterHistoryData hdata, ViewCompositeChannel channel)
        {
            if (channel == null)
                return;

            FilterHistoryItem item = GetItem(channel);
            if (item == null)
            {
                item = new FilterHistoryItem(channel.UID, channel.REF_UID);
                items.Add(item);
            }

            item.SetFilterHistoryData(hdata);

            item.Inc = this.Inc;
        }

        /// <summary>
        /// With Inc at 3, items updated in this pass carry 3 and stay, an item last updated at 2 is
        /// removed, and Inc becomes 4.
        /// </summary>
        public void KillUnusedItems()
        {
            this.items.RemoveAll((x) => this.Inc != x.Inc);
            this.Inc = this.Inc +1;
        }


        public override string ToString()
        {
            StringBuilder result = new StringBuilder();

            if (items != null)
            {
                foreach (FilterHistoryItem item in items)
                {
                    result.AppendLine(item.ToString());
                }
            }

            return result.ToString();
        }
    }
}
