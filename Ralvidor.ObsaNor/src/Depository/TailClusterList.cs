using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using Ralvidor.Essentials;
using Ralvidor.CommonData;

namespace Ralvidor.ObsaNor.Depository
{
    /// <summary>
    /// Тэйловый кластер.
    /// </summary>
    public class TailClusterList : ICloneable
    {
        /// <summary>
        /// Идентификатор кластера по умолчанию.
        /// </summary>
        [XmlAttribute(AttributeName = "ID")]
        public int DefaultClusterID;
        /// <summary>
        /// Длина кластера по умолчанию.
        /// </summary>
        [XmlIgnore]
        public const int DefaultClusterLength = 3;
        /// <summary>
        /// Активный кластер.
        /// </summary>
        public TailCluster ActiveCluster;
        /// <summary>
        /// Смещение (элемент) начала области, выделенной для новых элементов.
        /// </summary>
        [XmlIgnore]
        public Int32? PartialStartIndex;
        /// <summary>
        /// Список элементов.
        /// </summary>
        [XmlElement(ElementName = "Item")]
        public List<TailCluster> Items = new List<TailCluster>();

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public TailClusterList()
        {
        }

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="DefaultClusterID"> Идентификатор кластера по умолчанию. </param>
        public TailClusterList(int DefaultClusterID)
        {
            this.DefaultClusterID = DefaultClusterID;
        }

        /// <summary>
        /// Очистка экземпляра.
        /// </summary>
        public void Clear()
        {
            if (Items != null)
                Items.Clear(); 
        }

        /// <summary>
        /// Получить индекс элемента для заданного дискретного смещения.
        /// </summary>
        /// <param name="CollapsedOffset"> Дискретное смещение. </param>
        /// <returns> Индекс или <c>-1</c> </returns>
        public int GetItemIndexForCollapsedOffset(long CollapsedOffset)
        {
            // Bisecting search over the start offsets, which must be sorted ascending. The step
            // halves on each move but never drops below 1, so near the end it walks one item at a
            // time. It returns the last item whose start is at or below the offset, or -1 when the
            // offset lies before the first item.
            int step = Items.Count / 2;
            if (step == 0)
                step = 1;
            if (Items.Count == 0)
                return -1;
            int idx = Items.Count / 2;

            for (; ; )
            {
                if (CollapsedOffset < Items[idx].CollapsedOffsetStart)
                {
                    if (step > 1)
                        step /= 2;
                    idx -= step;
                    if (idx == -1)
                        break;
                    continue;
                }

                var idx_next = idx + 1;
                if (idx_next == Items.Count || CollapsedOffset < Items[idx_next].CollapsedOffsetStart)
                    break;

                if (step > 1)
                    step /= 2;
                idx += step;
            }

            if (idx >= 0 && idx < Items.Count)
                return idx;
            return -1;
        }

        /// <summary>
        /// Получить индекс элемента для заданного расширенного смещения.
        /// </summary>
        /// <param name="ExpandedOffset"> Расширенное смещение. </param>
        /// <returns> Индекс или <c>-1</c> </returns>
        public int GetItemIndexForExpandedOffset(long ExpandedOffset)
        {
            // Same search as the collapsed version, run on expanded starts, which must be sorted
            // ascending.
            int step = Items.Count / 2;
            if (step == 0)
                step = 1;
            if (Items.Count == 0)
                return -1;
            int idx = Items.Count / 2;

            for (; ; )
            {
                if (ExpandedOffset < Items[idx].ExpandedOffsetStart)
                {
                    if (step > 1)
                        step /= 2;
                    idx -= step;
                    if (idx == -1)
                        break;
                    continue;
                }

                var idx_next = idx + 1;
                if (idx_next == Items.Count || ExpandedOffset < Items[idx_next].ExpandedOffsetStart)
                    break;

                if (step > 1)
                    step /= 2;
                idx += step;
            }

            if (idx >= 0 && idx < Items.Count)
                return idx;
            return -1;
        }

        /// <summary>
        /// Получить кластер.
        /// </summary>
        /// <param name="CollapsedOffset"> Дискретное смещение. </param>
        /// <returns> Кластер или <c>null</c> </returns>
        public TailCluster GetItem(long CollapsedOffset)
        {
            int idx = GetItemIndexForCollapsedOffset(CollapsedOffset);
            // The index search returns only -1 or a valid index, so the upper check is never
            // reached with idx equal to Count.
            if (idx >= 0 && idx <= Items.Count)
                return Items[idx];
            return null;
        }

        /// <summary>
        /// Получить кластер по индексу.
        /// </summary>
        /// <param name="Index"> Индекс элемента. </param>
        /// <returns> Кластер или <c>null</c> </returns>
        public TailCluster GetItem(int Index)
        {
            if (Items == null)
                return null;
            if (Items.Count == 0)
                return null;
            // Index is not range-checked; a value outside the list throws.
            return Items[Index];
        }

        /// <summary>
        /// Получить последний элемент.
        /// </summary>
        /// <returns> Последний элемент или <c>null</c>. </returns>
        public TailCluster GetLastItem()
        {
            if (Items == null)
                return null;
            if (Items.Count == 0)
                return null;
            return Items[Items.Count - 1];
        }

        /// <summary>
        /// Интегрировать вхождение.
        /// </summary>
        /// <remarks> Кластер создается от вхождения. </remarks>
        /// <param name="occ"> Вхождение. </param>
        /// <param name="StartItemIndex"> Начальный индекс списка элементов. </param>
        /// <param name="ConcatenationEnabled"> Включена конкатенация. </param>
        public void IntegrateItem(GraphicOccurrence occ, int StartItemIndex, bool ConcatenationEnabled)
        {
            if (occ.Tail != null)
            {
                // The new cluster gets the list's default ID, whatever the occurrence holds.
                var cluster = new TailCluster(DefaultClusterID);
                cluster.ExpandedOffsetStart = occ.Tail.ExpandedOffsetStart;
                cluster.ExpandedOffsetStop = occ.Tail.ExpandedOffsetStop;
                cluster.CollapsedOffsetStart = occ.Tail.CollapsedOffsetStart;
                cluster.CollapsedOffsetStop = occ.Tail.CollapsedOffsetStop;
                IntegrateItem(cluster, StartItemIndex, ConcatenationEnabled);
            }
        }

        /// <summary>
        /// Интегрировать кластер.
        /// </summary>
        /// <param name="cluster"> Кластер. </param>
        /// <param name="StartItemIndex"> Начальный индекс списка элементов. </param>
        /// <param name="ConcatenationEnabled"> Включена конкатенация. </param>
        public void IntegrateItem(TailCluster cluster, int StartItemIndex, bool ConcatenationEnabled)
        {
            if (Items == null)
                Items = new List<TailCluster>();

            List<TailCluster> list_to_remove = new List<TailCluster>();
            List<TailCluster> list_to_add = new List<TailCluster>();
            // A cluster whose ID is -1 is used only to trim or split its neighbours and is never
            // added itself.
            bool flag_add_self = cluster.ID != -1;

            // Items must be sorted by ExpandedOffsetStart; the loop skips intervals ending before
            // the new one and stops at the first starting after it, so only overlapping or
            // touching intervals are visited.
            for (int i = StartItemIndex; i < Items.Count; i++)
            {
                var xtail1 = Items[i];
                if (cluster.ExpandedOffsetStart > xtail1.ExpandedOffsetStop)
                    continue;
                if (xtail1.ExpandedOffsetStart > cluster.ExpandedOffsetStop)
                    break;

                // Избавляемся от смежностей
                if (ConcatenationEnabled)
                {
                    // Соединить или отсечь правый
                    if (xtail1.ExpandedOffsetStop == cluster.ExpandedOffsetStart)
                    {
                        if (xtail1.ID != cluster.ID)
                            continue;
                        list_to_remove.Add(xtail1);
                        cluster.ExpandedOffsetStart = xtail1.ExpandedOffsetStart;
                        cluster.ExpandedInputOffsetStart = xtail1.ExpandedInputOffsetStart;
                        continue;
                    }
                    
                    // Соединить или отсечь левый
                    else if (xtail1.ExpandedOffsetStart == cluster.ExpandedOffsetStop)
                    {
                        if (xtail1.ID != cluster.ID)
                            break;
                        list_to_remove.Add(xtail1);
                        cluster.ExpandedOffsetStop = xtail1.ExpandedOffsetStop;
                        cluster.ExpandedInputOffsetStop = xtail1.ExpandedInputOffsetStop;
                        break;
                    }
                }

                // (1) T---[C---C]---T     удалить T
                if (xtail1.ExpandedOffsetStart >= cluster.ExpandedOffsetStart
                    && xtail1.ExpandedOffsetStop <= cluster.ExpandedOffsetStop)
                {
                    list_to_remove.Add(xtail1);
                }

                // (2) [T----[C---]---T]   трансформировать C
                else if (xtail1.ExpandedOffsetStart <= cluster.ExpandedOffsetStart
                    && xtail1.ExpandedOffsetStop > cluster.ExpandedOffsetStart
                    && xtail1.ExpandedOffsetStop <= cluster.ExpandedOffsetStop)
                {
                    if (xtail1.ID == cluster.ID)
                    {
                        list_to_remove.Add(xtail1);
                        cluster.ExpandedOffsetStart = xtail1.ExpandedOffsetStart;
                        cluster.ExpandedInputOffsetStart = xtail1.ExpandedInputOffsetStart;
                    }
                    else
                    {
                        xtail1.ExpandedOffsetStop = cluster.ExpandedOffsetStart;
                    }
                }

                // (3) T------C---[T----]---C     трансформировать T
                else if (xtail1.ExpandedOffsetStart < cluster.ExpandedOffsetStop
                    && xtail1.ExpandedOffsetStop >= cluster.ExpandedOffsetStop
                    && xtail1.ExpandedOffsetStart >= cluster.ExpandedOffsetStart)
                {
                    if (xtail1.ID == cluster.ID)
                    {
                        list_to_remove.Add(xtail1);
                        cluster.ExpandedOffsetStop = xtail1.ExpandedOffsetStop;
                        cluster.ExpandedInputOffsetStop = xtail1.ExpandedInputOffsetStop;
                        break;
                    }
                    else
                    {
                        xtail1.ExpandedOffsetStart = cluster.ExpandedOffsetStop;
                        break;
                    }
                }

                // (4) T ---- [C ---- T ---- C]       трансформировать на месте, вставить новый
                else if (cluster.ExpandedOffsetStart >= xtail1.ExpandedOffsetStart
                    && cluster.ExpandedOffsetStop <= xtail1.ExpandedOffsetStop)
                {
                    // (4.0) Совпадение начала и конца
                    if (xtail1.ID == cluster.ID)
                    {
                        // An enclosing interval with the same ID already covers the new one; when
                        // it starts later than the enclosing one, the new cluster is not added.
                        if (cluster.ExpandedOffsetStop == xtail1.ExpandedOffsetStop)
                            break;
                        flag_add_self = false;
                        break;
                    }

                    // (4.1) Совпадает левый
                    if (cluster.ExpandedOffsetStart == xtail1.ExpandedOffsetStart)
                    {
                        xtail1.ExpandedOffsetStart = cluster.ExpandedOffsetStop;
                        break;
                    }

                    // (4.2) Совпадает правый
                    if (cluster.ExpandedOffsetStop == xtail1.ExpandedOffsetStop)
                    {
                        xtail1.ExpandedOffsetStop = cluster.ExpandedOffsetStart;
                        continue;
                    }

                    // (4.3) Новый кластер во внутрь
                    var stop_offset = xtail1.ExpandedOffsetStop;
                    xtail1.ExpandedOffsetStop = cluster.ExpandedOffsetStart;
                    var xtail3 = new TailCluster(xtail1.ID);
                    xtail3.ExpandedOffsetStart = cluster.ExpandedOffsetStop;
                    xtail3.ExpandedOffsetStop = stop_offset;
                    list_to_add.Add(xtail3);
                    break;
                }
            }

            if (flag_add_self)
                list_to_add.Add(cluster);

            // Changes are collected first and applied after the loop, so the list is not changed
            // while it is being indexed.
            foreach (var xto_add in list_to_add)
                Items.Add(xto_add);
            foreach (var xto_rm in list_to_remove)
                Items.Remove(xto_rm);

            // Sorting restores start order, which both index searches and the next integration
            // rely on.
            Items.Sort();
        }

        /// <summary>
        /// Вставить кластер.
        /// </summary>
        /// <param name="cluster"> Кластер. </param>
        /// <param name="Index"> Индекс места вставки. </param>
        /// <param name="cluster_to_remove"> Кластер для удаления. </param>
        public void Insert(TailCluster cluster, int Index, TailCluster cluster_to_remove)
        {
            if (Index != -1)
            {
                // Index is the item before the insertion point, as returned by the index search,
                // so the cluster goes right after it.
                int index = Index + 1;

                if (index == Items.Count)
                    Items.Add(cluster);
                else
                    Items.Insert(index, cluster);

                // The old cluster is removed after insertion, so removing an item before the
                // insertion point shifts it back by one.
                if (null != cluster_to_remove)
                    Items.Remove(cluster_to_remove);
            }
            else
            {
                if (null != cluster_to_remove)
                    Items.Remove(cluster_to_remove);
                Items.Insert(0, cluster);
            }
        }

        /// <summary>
        /// Переместить кластер.
        /// </summary>
        /// <param name="cluster"> Кластер для перемещения. </param>
        /// <param name="ExpandedOffset"> Расширенное смещение. </param>
        /// <param name="CollapsedOffset"> Дискретное смещение. </param>
        public void MoveItem(TailCluster cluster, long ExpandedOffset, long CollapsedOffset)
        {
            // Negative positions are clamped to the timeline start.
            if (ExpandedOffset < 0)
                ExpandedOffset = 0;

            TailCluster xPrevCluster = null;
            TailCluster xNextCluster = null;

            // Найти кластер
            var index = GetItemIndexForExpandedOffset(ExpandedOffset);
            if (index >= 0 && index < Items.Count)
            {
                xPrevCluster = Items[index];
                var index_next = index + 1;
                if (index_next >= 0 && index_next < Items.Count)
                {
                    xNextCluster = Items[index_next];
                }
            }

            // Переместить
            bool flag_move_in = true;
            TailCluster xCluster = null;

            // When the cluster is the item at the target position or the one just after it, it is
            // moved in place rather than re-inserted.
            if (cluster == xPrevCluster)
                xCluster = cluster;
            else if (cluster == xNextCluster)
                xCluster = cluster;

            if (xCluster != null)
            {
                if (xCluster.ExpandedOffsetStart != ExpandedOffset)
                    cluster.SetOffsets(ExpandedOffset, CollapsedOffset, DefaultClusterLength);
                flag_move_in = false;
            }

            // Добавить
            if (flag_move_in)
            {
                // Otherwise a fresh cluster of default length with the same ID replaces the old
                // one at the new position and becomes active.
                var xcluster = new TailCluster(cluster.ID);
                xcluster.SetOffsets(ExpandedOffset, CollapsedOffset, DefaultClusterLength);
                Insert(xcluster, index, cluster);
                ActiveCluster = xcluster;
            }
        }

        /// <summary>
        /// Удалить кластер.
        /// </summary>
        /// <param name="cluster"> Кластер. </param>
        public void RemoveItem(TailCluster cluster)
        {
            if (Items != null && cluster != null)
                Items.Remove(cluster);
        }

        /// <summary>
        /// Сброс значения начального индекса для частичного рассчета.
        /// </summary>
        public void ResetPartialStartIndex()
        {
            PartialStartIndex = null;
        }

        /// <summary>
        /// Обновить значение начального индекса для частичного рассчета.
        /// </summary>
        /// <remarks> Метод <see cref="UpdatePartialStartIndex"/> должен вызываться вместе
        /// с методом <see cref="IntegrateItem(GraphicOccurrence, int, bool)"/>,
        /// т.е. до начала интеграции. </remarks>
        public void UpdatePartialStartIndex()
        {
            // Only the first call after a reset records the position, so the mark stays at the
            // last item that existed before the first of a series of integrations. With 5 items
            // the mark is 4; it is -1 for an empty list.
            if (false == PartialStartIndex.HasValue)
                PartialStartIndex = Items.Count - 1;
        }

        #region ICloneable members
        /// <summary>
        /// Создать копию экземпляра класса.
        /// </summary>
        /// <returns> Копия объекта. </returns>
        public object Clone()
        {
            // Items are cloned one by one so changes to the copy do not reach the original's
            // intervals; ActiveCluster is still shared with the original.
            var obj = MemberwiseClone() as TailClusterList;
            if (this.Items != null)
            {
                obj.Items = new List<TailCluster>();
                foreach (TailCluster xtail in this.Items)
                    obj.Items.Add(xtail.Clone() as TailCluster);
            }
            else
            {
                obj.Items = null;
            }
            return obj;
        }
        #endregion
        /// <summary>
        /// Преобразовать экземпляр класса в текстовое представление.
        /// </summary>
        /// <returns> Текстовое представление. </returns>
        public override string ToString()
        {
            var s = new StringBuilder();
            if (Items != null)
            {
                int n = 0;
                foreach (var xtail in Items)
                {
                    s.Append(xtail.ExpandedOffsetStart.ToString() + "-" + xtail.ExpandedOffsetStop.ToString());
                    // The hash code tells apart distinct instances with equal bounds.
                    s.Append(" [" + xtail.GetHashCode().ToString() + "] ");
                    n++;
                    // Output is capped at 11 items to keep the text short.
                    if (n > 10)
                        break;
                }
            }

            return s.ToString();
        }

        /// <summary>
        /// Тестирование.
        /// </summary>
        public static void Test()
        {
            TailClusterList list = new TailClusterList();
            list.Items = new List<TailCluster>();
            list.Items.Add(new TailCluster(1, 100, 200));
            list.Items.Add(new TailCluster(1, 300, 400));
            list.Items.Add(new TailCluster(1, 500, 600));
            list.Items.Add(new TailCluster(1, 700, 800));

            TailCluster cluster = list.GetItem(1);
            // Moving the second interval's start to 520 makes it overlap the third, which
            // exercises the merge path.
            cluster.ExpandedOffsetStart = 520;
            cluster.ValidateBounds();
            list.IntegrateItem(cluster, 0, true);
        }
    }
}
