/*
 * Keeps a session's whole list of occurrences (marks, intervals and service labels) together with
 * its media segment data, and rebuilds derived caches from them. RecalculateOffsets_ is the
 * central pass: it numbers every entry of Occurrences, maps each one's expanded sample offsets to
 * collapsed ones through ExcludeIntervalList, and sorts the survivors into per-type lists and
 * single-occurrence slots. It then gives each probe a length that runs to the next probe. The
 * probe navigation, artifact chain reaction and media lookups all read those caches, so they
 * reflect the state of the last recalculation, apart from the media entries that
 * AddDefaultMediaOccurrence adds at once. Visibility changes are bit edits on each tail's
 * IntervalState. The media part rebuilds MediaTrackList from MediaInfo.Segments under
 * MediaSegmentLocker and mirrors each track's segments as clusters of one media occurrence.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using System.Linq;

using Ralvidor.Essentials;
using CD = Ralvidor.CommonData;

namespace Ralvidor.ObsaNor.Depository
{
	/// <summary>
	/// Класс - хранилище ВСЕГО
	/// </summary>
	[Serializable]
	public class ObjectDepository : ICloneable
	{
#region Fields
		/// <summary>
		/// Список excludable-интервалов
		/// </summary>
		[XmlIgnore] public TickIntervalList ExcludeIntervalList;

		/// <summary>
		/// Список excludable-интервалов, которые всерьез сжимают. Пока используется для упрощения определения дедлайнов на пробы
		/// </summary>
		[XmlIgnore] public TickIntervalList ExcludeIntervalFatalList;

		/// <summary>
		/// Игнорировать пользовательское состояние свертки
		/// </summary>
		[XmlIgnore] public bool IgnoreUserCollapsedState;

		/// <summary>
		/// Предельная развернутая дискретная длина псевдоэтого сеанса
		/// </summary>
		[XmlIgnore] public long LockedTotalExpandedSampleCountMax;

		/// <summary>
		/// Предельная свернутая дискретная длина псевдоэтого сеанса
		/// </summary>
		[XmlIgnore] public long LockedTotalCollapsedSampleCountMax;

		/// <summary>
		/// Occurrence, отвечающие за маркеры
		/// </summary>
		[XmlIgnore] public GraphicOccurrence MarkersOccurrence;

		/// <summary>
		/// Occurrence, отвечающий за стадии Сна
		/// </summary>
		[XmlIgnore] public GraphicOccurrence SleepStagesOccurrence;

		/// <summary>
		/// Occurrence, отвечающий за пики
		/// </summary>
		[XmlIgnore] public GraphicOccurrence SpikesOccurrence;

		/// <summary>
		/// Occurrence, отвечающий за внешние события
		/// </summary>
		[XmlIgnore] public GraphicOccurrence ExternalEventsOccurrence;

		/// <summary>
		/// Список моментов времени
		/// </summary>
		[XmlIgnore] public List<CD.TimePoint> TimePointList;

		/// <summary>
		/// Временная информация
		/// </summary>
		[XmlElement(ElementName = "TimeInfo")] public TimeCorrectionInfo TimeInfo;

		/// <summary>
		/// Счетчик обработанных кластеров
		/// </summary>
		private int ClustersProcessed;

		/// <summary>
		/// Актуальная информация о медиапотоках
		/// </summary>
		[XmlElement(ElementName = "MediaInfo")] public MediaInformation MediaInfo;

		/// <summary>
		/// Список медиатреков
		/// </summary>
		[XmlIgnore] public List<MediaTrack> MediaTrackList;

		/// <summary>
		/// Склеивать ли медиакластеры при интеграции
		/// </summary>
		private bool ConcatenateMediaClusters;

		/// <summary>
		/// Сегменты сеанса
		/// </summary>
		public SessionSegmentList Segments;

		/// <summary>
		/// Пространственный фильтр
		/// </summary>
		[XmlElement(ElementName = "Spacial")] public CD.SpacialFilter Spacial;

		/// <summary>
		/// Индекс последнего occurrence
		/// </summary>
		[XmlAttribute(AttributeName = "TotalIndex")]
		public int TotalIndex { get; set; }

		/// <summary>
		/// Индекс последней эпохи
		/// </summary>
		[XmlAttribute(AttributeName = "EpochIndex")]
		public int EpochIndex { get; set; }

		/// <summary>
		/// Индекс последнего плавающего артефакта
		/// </summary>
		[XmlAttribute(AttributeName = "ArtifactIndex")]
		public int ArtifactIndex { get; set; }

		/// <summary>
		/// Индекс активной группы каналов, цвета которых выступают в качестве умолчальных
		/// </summary>
		[XmlAttribute(AttributeName = "GroupIndex")]
		public int ActiveGroupIndex { get; set; }

		/// <summary>
		/// Состояние эпох
		/// </summary>
		[XmlAttribute(AttributeName = "EpochState")]
		public int EpochState { get; set; }

		/// <summary>
		/// Состояние зон фильтрации
		/// </summary>
		[XmlAttribute(AttributeName = "FilterZoneState")]
		public int FilterZoneState { get; set; }

		/// <summary>
		/// Список всех occurrence сеанса
		/// </summary>
		[XmlArrayItem(Type = typeof(Occurrence))]
		[XmlArrayItem(Type = typeof(GraphicOccurrence))]
		[XmlArrayItem(Type = typeof(ERPTestOccurrence))]
		[XmlArrayItem(Type = typeof(ERPTrialOccurrence))]
		public List<Occurrence> Occurrences = new List<Occurrence>();

		/// <summary>
		/// Список артефактов
		/// </summary>
		[XmlIgnore] public List<Occurrence> ArtifactList = new List<Occurrence>();

		/// <summary>
		/// Список эпох
		/// </summary>
		[XmlIgnore] public List<Occurrence> EpochList = new List<Occurrence>();

		/// <summary>
		/// Список зон фильтрации
		/// </summary>
		[XmlIgnore] public List<Occurrence> ZoneList = new List<Occurrence>();

		/// <summary>
		/// Список медиа-меток
		/// </summary>
		[XmlIgnore] public List<Occurrence> MediaOccurrenceList = new List<Occurrence>();

		/// <summary>
		/// Список особых ошибок
		/// </summary>
		[XmlIgnore] public List<Occurrence> ErrorOccurrenceList = new List<Occurrence>();

		/// <summary>
		/// Список проб
		/// </summary>
		[XmlIgnore] public List<Occurrence> ProbeList = new List<Occurrence>();

		/// <summary>
		/// Порог агломераций в свернутых отсчетах
		/// </summary>
		[XmlIgnore] public long ArtifactAgglomerationThresold = 100L;

		/// <summary>
		/// Глубина псевдорекурсии
		/// </summary>
		[XmlIgnore] public static int ArtifactChainReactionDepth = 0;

		/// <summary>
		/// Максимальная операционная глубина псевдорекурсии
		/// </summary>
		[XmlIgnore] public static int ArtifactChainReactionDepthMax = 500;

		/// <summary>
		/// Критическая секция для синхронизации доступа к списку 
		/// </summary>
		[XmlIgnore]	public object MediaSegmentLocker = new object();

		/// <summary>
		/// Gap для сплита
		/// </summary>
		public int SplitGap = 5;

#endregion

		/// <summary>
		/// Конструктор по умолчанию
		/// </summary>
		public ObjectDepository() { }

		/// <summary>
		/// Collects exclude intervals from every SeriousFactor occurrence that is not Deleted, is
		/// Collapsible and has a tail. The result follows Occurrences order and is not merged or
		/// sorted. With Fatal set, every such tail counts whatever its collapsed state; otherwise
		/// only collapsed ones do.
		/// </summary>
		internal List<TickInterval> GetExcludeIntervalList(bool Fatal)
		{
			List<TickInterval> ExChildExcludeIntervalList = new List<TickInterval>();
			foreach (Occurrence _occ in Occurrences)
				if ((_occ.Status != CD.OccurrenceStatus.Deleted) && (_occ.GlobalType == CD.GlobalOccurrenceType.SeriousFactor))
					if (_occ.Collapsible)
						if (_occ.Tail != null)
						{
							long _start = _occ.Tail.ExpandedOffsetStart;
							long _stop = _occ.Tail.ExpandedOffsetStop;
							// Skips empty or reversed tails and tails lying wholly outside
							// 0..LockedTotalExpandedSampleCountMax, then clamps the rest into that
							// range. For example, with a maximum of 1000, a tail from -20 to 50
							// becomes 0..50, and one from 1200 to 1300 is skipped.
							if ((_start < _stop) && (_start <= LockedTotalExpandedSampleCountMax) && (_stop >= 0))
							{
								if (_start < 0)
									_start = 0;
								if (_stop > LockedTotalExpandedSampleCountMax)
									_stop = LockedTotalExpandedSampleCountMax;
								// Under IgnoreUserCollapsedState only the forced collapse state
								// counts, so collapses made by the user do not shrink the
								// timeline.
								if (IgnoreUserCollapsedState == false)
								{
									if (_occ.Tail.IsCollapsed() || Fatal)
									{
										TickInterval _intvl = new TickInterval(_start, _stop, 0);
										ExChildExcludeIntervalList.Add(_intvl);
									}
								}
								else
								{
									if (_occ.Tail.IsForcedCollapsed() || Fatal)
									{
										TickInterval _intvl = new TickInterval(_start, _stop, 0);
										ExChildExcludeIntervalList.Add(_intvl);
									}
								}
							}
						}
			return ExChildExcludeIntervalList;
		}

		/// <summary>
		/// Есть ли медиа-метки
		/// </summary>
		[XmlIgnore]
		public bool MediaPresent
		{
			// Reads the cache that RecalculateOffsets_ or AddDefaultMediaOccurrence fills, not
			// Occurrences itself.
			get { return (MediaOccurrenceList != null) && (MediaOccurrenceList.Count > 0); }
		}

		/// <summary>
		/// Установлен ли левый маркер
		/// </summary>
		[XmlIgnore]
		public bool LeftMarkerPresent
		{
			// Bit 0x1 of the markers tail state marks the left marker, and bit 0x2 (below) marks
			// the right one.
			get { return (MarkersOccurrence != null) && ((MarkersOccurrence.Tail.IntervalState & 0x1) > 0); }
		}

		/// <summary>
		/// Установлен ли правый маркер
		/// </summary>
		[XmlIgnore]
		public bool RightMarkerPresent
		{
			get { return (MarkersOccurrence != null) && ((MarkersOccurrence.Tail.IntervalState & 0x2) > 0); }
		}

		/// <summary>
		/// Установлены ли оба маркера
		/// </summary>
		[XmlIgnore]
		public bool MarkersIntervalPresent
		{
			get
			{
				// True only when the markers occurrence exists and both bits 0x1 and 0x2 are set.
				return (MarkersOccurrence != null)
					&& ((MarkersOccurrence.Tail.IntervalState & 0x1) > 0)
					&& ((MarkersOccurrence.Tail.IntervalState & 0x2) > 0);
			}
		}

		/// <summary>
		/// Очистка кэш-списков
		/// Создание их, если они не созданы
		/// </summary>
		public void ClearSortedLists()
		{
			// Each cache list is emptied in place, or created if null, so that references other
			// code holds to these lists stay valid.
			if (ProbeList == null)
				ProbeList = new List<Occurrence>();
			else
				ProbeList.Clear();

			if (ArtifactList == null)
				ArtifactList = new List<Occurrence>();
			else
				ArtifactList.Clear();

			if (EpochList == null)
				EpochList = new List<Occurrence>();
			else
				EpochList.Clear();

			if (ZoneList == null)
				ZoneList = new List<Occurrence>();
			else
				ZoneList.Clear();

			if (MediaOccurrenceList == null)
				MediaOccurrenceList = new List<Occurrence>();
			else
				MediaOccurrenceList.Clear();

			if (ErrorOccurrenceList == null)
				ErrorOccurrenceList = new List<Occurrence>();
			else
				ErrorOccurrenceList.Clear();

			// The single-occurrence slots go back to null; RecalculateOffsets_ sets them again
			// only if a matching type is still present.
			MarkersOccurrence = null;
			SleepStagesOccurrence = null;
			SpikesOccurrence = null;
			ExternalEventsOccurrence = null;
		}

		/// <summary>
		/// Получить "свежую" пробу
		/// "Свежая" - ближайшая к концу списка
		/// </summary>
		/// <returns></returns>
		public GraphicOccurrence GetRecentProbe()
		{
			// Walks Occurrences backwards, not ProbeList, and returns the last CaptionBox entry
			// whatever its status. The result is null when no CaptionBox exists or the match is
			// not a GraphicOccurrence.
			for (int _i = 0; _i < Occurrences.Count; _i++)
			{
				int _idx = Occurrences.Count - _i - 1;
				if (Occurrences[_idx].GlobalType == CD.GlobalOccurrenceType.CaptionBox)
					return Occurrences[_idx] as GraphicOccurrence;
			}
			return null;
		}

		/// <summary>
		/// Backing field for MoveByOccurrencesCount; RecalculateOffsets_ is the only code here that
		/// changes it, and only by incrementing.
		/// </summary>
		private int _MoveByOccurrencesCount = 0;

		/// <summary>
		/// Количество явных Occurrence'ов, не включая:
		/// артефакты, эпохи, зоны фильтраци, маркеры и тд и тп
		/// </summary>
		[XmlIgnore]
		public int MoveByOccurrencesCount
		{
			get { return _MoveByOccurrencesCount; }
			private set { _MoveByOccurrencesCount = value; }
		}

		#region ProbeList Navigation

		/// <summary>
		/// Проба, расположенная максимально близко к
		/// заданному абсолютному времени
		/// </summary>
		/// <param name="datetime"></param>
		/// <returns></returns>
		public Occurrence GetCurrentProbeForAbsoluteDateTime(DateTime datetime)
		{
			// Assumes ProbeList runs in time order. The scan stops at the first probe later than
			// the given moment. Among earlier probes, a probe replaces the current pick only if
			// its expanded offset is strictly greater, so of several probes sharing an offset the
			// first one wins. The result is null if the first probe is already later.
			Occurrence _probe = null;
			if (ProbeList != null)
			{
				long _lastExpOffset = -1;
				for (int i = 0; i < ProbeList.Count; i++)
				{
					Occurrence _curr = ProbeList[i] as Occurrence;
					if (_curr != null)
					{
						if (_curr.AbsoluteDateTime > datetime)
							break;
						if (_curr.ExpandedOffset > _lastExpOffset)
						{
							_probe = _curr;
							_lastExpOffset = _curr.ExpandedOffset;
						}
					}
				}
			}
			return _probe;
		}

		/// <summary>
		/// Linear search of the probe cache by ID; null when the cache is missing or holds no probe
		/// with that ID.
		/// </summary>
		public Occurrence GetCurrentProbeForID(int ID)
		{
			if (ProbeList != null)
			{
				foreach (GraphicOccurrence _curr in ProbeList)
				{
					if (_curr.ID == ID)
						return _curr;
				}
			}
			return null;
		}


		/// <summary>
		/// Проба, расположенная максимально близко к
		/// развернутому дискретному смещению
		/// </summary>
		/// <param name="ExpandedOffset"></param>
		/// <returns></returns>
		public Occurrence GetCurrentProbeForExpanded(long ExpandedOffset, bool EndOfInterval = false)
		{
			// Both modes rely on ProbeList being sorted by ExpandedOffset, as RecalculateOffsets_
			// leaves it in normal mode.
			Occurrence _probe = null;
			if (ProbeList != null)
			{
				if (!EndOfInterval)
				{
					// Default mode picks the last probe starting at or before the offset, keeping
					// the first of probes with equal offsets. With probes at 0, 100, 100 and 250,
					// offset 120 gives the first probe at 100.
					long _lastExpOffset = -1;
					for (int i = 0; i < ProbeList.Count; i++)
					{
						Occurrence _curr = ProbeList[i] as Occurrence;
						if (_curr != null)
						{
							if (_curr.ExpandedOffset > ExpandedOffset)
								break;
							if (_curr.ExpandedOffset != _lastExpOffset)
							{
								_probe = _curr;
								_lastExpOffset = _curr.ExpandedOffset;
							}
						}
					}
				}
				else
				{
					// End-of-interval mode needs a strictly smaller offset, so it finds the probe
					// that ends at the given offset. With the same probes, offset 100 gives the
					// probe at 0 and offset 250 gives the second probe at 100.
					for (int i = 0; i < ProbeList.Count; i++)
					{
						Occurrence _curr = ProbeList[i] as Occurrence;
						if (_curr != null)
						{
							if (_curr.ExpandedOffset >= ExpandedOffset)
								break;
							_probe = _curr;
						}
					}
				}
			}
			return _probe;
		}

		/// <summary>
		/// Проба, расположенная максимально близко к
		/// свернутому дискретному смещению
		/// UseFirst == 0 - Last
		/// UseFirst == 1 - First
		/// </summary>
		/// <param name="CollapsedOffset"></param>
		/// <returns></returns>
		public Occurrence GetCurrentProbeForCollapsed(long CollapsedOffset, bool UseFirst = false)
		{
			// UseFirst false keeps replacing the pick, so it returns the last probe at or before
			// the collapsed offset. UseFirst true keeps the first of probes sharing a collapsed
			// offset. With probes at collapsed 0, 50 and 50 and an offset of 60, false gives the
			// third probe and true gives the second.
			Occurrence _probe = null;
			if (ProbeList != null)
			{
				long _lastColOffset = -1;
				for (int i = 0; i < ProbeList.Count; i++)
				{
					Occurrence _curr = ProbeList[i] as Occurrence;
					if (_curr != null)
					{
						if (_curr.CollapsedOffset > CollapsedOffset)
							break;
						if ((UseFirst == false) || (_curr.CollapsedOffset != _lastColOffset))
						{
							_probe = _curr;
							_lastColOffset = _curr.CollapsedOffset;
						}
					}
				}
			}
			return _probe;
		}

		/// <summary>
		/// Список проб, лежащих внутри развернутого интервала
		/// </summary>
		/// <param name="ExpandedOffsetStart">Начальное развернутое смещение</param>
		/// <param name="ExpandedOffsetStop">Конечное развернутое смещение</param>
		/// <param name="IncludePartial">Включать пробы, которые упираются в края интервала, но не помещаются внутрь</param>
		/// <returns></returns>
		public List<Occurrence> GetProbes(long ExpandedOffsetStart, long ExpandedOffsetStop, bool IncludePartial)
		{
			// Overlap uses half-open ranges. A probe ending exactly at ExpandedOffsetStart, or
			// starting at ExpandedOffsetStop, is not included. It relies on ExpandedLength set by
			// RecalculateOffsets_.
			List<Occurrence> _probe = new List<Occurrence>();
			if (ProbeList != null)
			{
				for (int i = 0; i < ProbeList.Count; i++)
				{
					Occurrence _curr = ProbeList[i];
					long _sampleStop = _curr.ExpandedOffset + _curr.ExpandedLength;
					if ((_sampleStop > ExpandedOffsetStart) && (_curr.ExpandedOffset < ExpandedOffsetStop))
					{
						// A probe that overlaps the interval but sticks out on either side is
						// partial. For the interval 100..200, a probe at 150 with length 100 ends
						// at 250, so it is returned only when IncludePartial is set.
						bool _partial = true;
						if ((_curr.ExpandedOffset >= ExpandedOffsetStart) && (_sampleStop <= ExpandedOffsetStop))
							_partial = false;
						if (IncludePartial || (!_partial))
						{
							_probe.Add(_curr);
						}
					}
				}
			}

			return _probe;
		}

		#endregion ProbeList Navigation

		/// <summary>
		/// Получить список проб, попавших в одну из КЕ
		/// </summary>
		/// <param name="list"></param>
		/// <param name="EntireProbeListEnabled">Позволяет включить полный комбинаторный режим режим</param>
		/// <returns></returns>
		public List<Occurrence> GetAffectedProbesList
			(List<ProcessTickInterval> list, bool EntireProbeListEnabled)
		{
			// Only intervals whose CollapseDefinition state is notready contribute. Each one adds
			// the probes touching its start..stop range, partial ones included, with duplicates
			// removed by reference.
			List<Occurrence> _affectedProbeList = new List<Occurrence>();
			if (list != null)
			{
				foreach(ProcessTickInterval _intvl in list)
				{
					if (_intvl.GetIntervalState(CD.IntervalMode.CollapseDefinition)
						== CD.ProcessIntervalState.notready)
					{
						long _ExpandedOffsetStart = _intvl.GetStart(CD.IntervalMode.CollapseDefinition).Value;
						long _ExpandedOffsetStop = _intvl.GetStop(CD.IntervalMode.CollapseDefinition).Value;
						List<Occurrence> _nEntityProbeList = GetProbes(_ExpandedOffsetStart, _ExpandedOffsetStop, true);
						// The first batch goes in whole because there is nothing to compare it
						// with; later batches are checked against everything collected so far.
						if (_affectedProbeList.Count > 0)
						{
							// не пустой список
							foreach (Occurrence _occ in _nEntityProbeList)
							{
								bool _isNew = true;
								foreach (Occurrence _occ2 in _affectedProbeList)
								{
									if (_occ2 == _occ)
									{
										_isNew = false;
										break;
									}
								}
								if (_isNew)
									_affectedProbeList.Add(_occ);
							}
						}
						else
							_affectedProbeList.AddRange(_nEntityProbeList);
						// Without EntireProbeListEnabled the walk stops after the first interval
						// that brings the total above one probe, so the list can be incomplete in
						// that mode.
						if (!EntireProbeListEnabled && _affectedProbeList.Count > 1)
							break;
					}
				}
			}
			return _affectedProbeList;
		}

		/// <summary>
		/// Установка индивидуального состояния видимости артефакта
		/// (GlobalOccurrenceType.SeriousFactor) с цепной реакцией
		/// на соседние артефакты
		/// </summary>
		/// <param name="TargetOcc"></param>
		/// <param name="IndividualIntervalState"></param>
		public bool SetIndividualIntervalVisibilityState(Occurrence TargetOcc, CD.GlobalIntervalVisibilityState IndividualIntervalState, bool ChainReactionEnabled, bool ExternalCall)
		{
			// Returns whether any forced collapse bit was written on the target or, through the
			// chain reaction, on a neighbour. None does nothing.
			if (IndividualIntervalState == CD.GlobalIntervalVisibilityState.None)
				return false;
			// ArtifactChainReactionDepth is static and shared by every instance. Only an external
			// call resets it; the recursive calls below pass ExternalCall false so that the depth
			// keeps counting.
			if (ExternalCall)
				ArtifactChainReactionDepth = 0;
			Nullable<bool> _forcedCollValue = null;
			bool _wasChanged = false;
			// The target must be a GraphicOccurrence of type SeriousFactor that is not Deleted, is
			// Collapsible and has a tail; otherwise the method returns false with no change.
			if (TargetOcc is GraphicOccurrence)
			{
				if (TargetOcc.GlobalType != CD.GlobalOccurrenceType.SeriousFactor)
					return false;
				if(TargetOcc.Status == CD.OccurrenceStatus.Deleted)
					return false;
				if(!TargetOcc.Collapsible)
					return false;
				if (TargetOcc.Tail == null)
					return false;
				GraphicOccurrence _gocc = TargetOcc as GraphicOccurrence;
				if(_gocc !=null)
				{
					// UserDefined clears the forced collapse bit 0x100 and ForcedCollapsed sets
					// it. Any other state leaves _forcedCollValue null, so nothing is changed and
					// no chain reaction starts.
					if (IndividualIntervalState == CD.GlobalIntervalVisibilityState.UserDefined)
					{
						_gocc.Tail.IntervalState &= ~0x100;
						_wasChanged = true;
						_forcedCollValue = false;
					}
					else if (IndividualIntervalState == CD.GlobalIntervalVisibilityState.ForcedCollapsed)
					{
						_gocc.Tail.IntervalState |= 0x100;
						_wasChanged = true;
						_forcedCollValue = true;
					}
				}
			}

			// The depth cap (ArtifactChainReactionDepthMax, 500 by default) limits how far the
			// recursion into neighbouring artifacts can go.
			if (ArtifactChainReactionDepth >= ArtifactChainReactionDepthMax)
				return _wasChanged;
			if (!ChainReactionEnabled)
				return _wasChanged;
			if (_forcedCollValue.HasValue)
			{
				// The neighbour search window widens the target tail by
				// ArtifactAgglomerationThresold on each side. With the default of 100 and a tail
				// of 1000..2000, the window is 900..2100.
				long _foffs_minus = TargetOcc.Tail.ExpandedOffsetStart - ArtifactAgglomerationThresold;
				long _foffs_plus = TargetOcc.Tail.ExpandedOffsetStop + ArtifactAgglomerationThresold;
				// The loop can break on the first artifact starting past the window because
				// RecalculateOffsets_ sorts ArtifactList by ExpandedOffset, which follows the tail
				// start.
				foreach (Occurrence _curro in ArtifactList)
				{
					if (_curro == TargetOcc)
						continue;
					if (_curro.Tail == null)
						continue;
					if (_curro.Tail.ExpandedOffsetStop < _foffs_minus)
						continue;
					if (_curro.Tail.ExpandedOffsetStart > _foffs_plus)
						break;
					// Only artifacts whose current collapsed state differs from the requested
					// value are touched.
					if (_curro.Tail.IsCollapsed() != _forcedCollValue.Value)
					{
						bool _adjacent;
						{
							// The first test excludes artifacts lying fully inside the target. The
							// second excludes artifacts that fully contain it. What remains only
							// partly overlaps the target or lies beside it.
							if ((_curro.Tail.ExpandedOffsetStart < TargetOcc.Tail.ExpandedOffsetStart)
								|| (_curro.Tail.ExpandedOffsetStop > TargetOcc.Tail.ExpandedOffsetStop))
								if ((_curro.Tail.ExpandedOffsetStart >= TargetOcc.Tail.ExpandedOffsetStart)
									|| (_curro.Tail.ExpandedOffsetStop <= TargetOcc.Tail.ExpandedOffsetStop))
								{
									_adjacent = false;
									// An artifact is adjacent if it starts inside the window and
									// reaches past the target's end, or ends inside the window and
									// starts before the target. For a target of 1000..2000, an
									// artifact at 2050..3000 qualifies, while one at 2150..3000
									// ends the loop.
									if ((_curro.Tail.ExpandedOffsetStart > _foffs_minus)
										&& (_curro.Tail.ExpandedOffsetStart < _foffs_plus)
										&& (_curro.Tail.ExpandedOffsetStop > TargetOcc.Tail.ExpandedOffsetStop))
										_adjacent = true;
									if ((_curro.Tail.ExpandedOffsetStop > _foffs_minus)
										&& (_curro.Tail.ExpandedOffsetStop < _foffs_plus)
										&& (_curro.Tail.ExpandedOffsetStart < TargetOcc.Tail.ExpandedOffsetStart))
										_adjacent = true;
									if (_adjacent)
									{
										// The increment and decrement around the recursive call
										// keep the depth equal to the current nesting. The
										// neighbour then spreads the same state to its own
										// neighbours.
										ArtifactChainReactionDepth++;
										if (SetIndividualIntervalVisibilityState(_curro, IndividualIntervalState, ChainReactionEnabled, false) == true)
											_wasChanged = true;
										ArtifactChainReactionDepth--;
									}
								}
						}
					}
				}
			}
			return _wasChanged;
		}

		/// <summary>
		/// Установка глобального состояния видимости для артефактов
		/// </summary>
		/// <param name="GlobalRangeState"></param>
		public bool SetGlobalArtifactState(CD.GlobalIntervalVisibilityState GlobalRangeState)
		{
			// Applies the global state to artifacts, which are SeriousFactor occurrences.
			return SetGlobalIntervalState(GlobalRangeState, CD.GlobalOccurrenceType.SeriousFactor);
		}

		/// <summary>
		/// Returns true only if some occurrence's IsCollapsed result changed. A Hidden or Visible
		/// switch that does not change it returns false.
		/// </summary>
		public bool SetGlobalIntervalState(CD.GlobalIntervalVisibilityState GlobalIntervalState, CD.GlobalOccurrenceType OccType)
		{
			if (GlobalIntervalState == CD.GlobalIntervalVisibilityState.None)
				return false;
			bool _wasChanged = false;
			// The mask clears bits 0x100, 0x200, 0x400, 0x800 and the sign bit and keeps the rest,
			// including the user bits 0x1 and 0x2 and the parked copies at bits 16 and 17.
			int globalColMask = 0x7FFFF0FF;
			foreach (Occurrence _occ in Occurrences)
			{
				if ((_occ.GlobalType == OccType) && (_occ.Status != CD.OccurrenceStatus.Deleted))
					if (_occ.Tail != null)
					{
						bool _prev = _occ.Tail.IsCollapsed();
						switch (GlobalIntervalState)
						{
							case CD.GlobalIntervalVisibilityState.UserDefined:
								{
									// In these cases continue moves on to the next occurrence and
									// skips the change check, so non-collapsible entries are left
									// unchanged.
									if (!_occ.Collapsible)
										continue;
									_occ.Tail.IntervalState &= globalColMask;
								}
								break;
							case CD.GlobalIntervalVisibilityState.ForcedCollapsed:
								{
									if (!_occ.Collapsible)
										continue;
									_occ.Tail.IntervalState &= globalColMask;
									_occ.Tail.IntervalState |= 0x100;
								}
								break;
							case CD.GlobalIntervalVisibilityState.InterNaturalyCollapsed:
								{
									if (!_occ.Collapsible)
										continue;
									_occ.Tail.IntervalState &= ~(int)CD.IntervalVisibilityState.IntraNaturalyCollapsed;
									_occ.Tail.IntervalState |= (int)CD.IntervalVisibilityState.InterNaturalyCollapsed;
								}
								break;
							case CD.GlobalIntervalVisibilityState.IntraNaturalyCollapsed:
								{
									if (!_occ.Collapsible)
										continue;
									_occ.Tail.IntervalState &= ~((int)CD.IntervalVisibilityState.InterNaturalyCollapsed);
									_occ.Tail.IntervalState |= (int)CD.IntervalVisibilityState.IntraNaturalyCollapsed;
								}
								break;
							// This mask clears only 0x200, 0x400 and the sign bit, leaving the
							// forced collapse bit 0x100 as it was.
							case CD.GlobalIntervalVisibilityState.CompletelyVisible:
								{
									if (!_occ.Collapsible)
										continue;
									_occ.Tail.IntervalState &= 0x7FFFF9FF;
								}
								break;
							// The Hidden and Visible cases change Status instead of tail bits and
							// also apply to non-collapsible occurrences. Epochs also switch their
							// display style between Default and highlighted.
							case CD.GlobalIntervalVisibilityState.IntervalHidden:
								{
									_occ.Status = CD.OccurrenceStatus.Hidden;
									if (_occ.GlobalType == CD.GlobalOccurrenceType.Epoch)
										(_occ as GraphicOccurrence).DispStyle = CD.OccurrenceDisplayStyle.Default;
								}
								break;
							case CD.GlobalIntervalVisibilityState.IntervalVisible:
								{
									_occ.Status = CD.OccurrenceStatus.Normal;
									if (_occ.GlobalType == CD.GlobalOccurrenceType.Epoch)
										(_occ as GraphicOccurrence).DispStyle = CD.OccurrenceDisplayStyle.Hightlight;
								}
								break;
						}
						bool _cur = _occ.Tail.IsCollapsed();
						if(_prev!=_cur)
							_wasChanged = true;
					}
			}
			return _wasChanged;
		}

		/// <summary>
		/// Пересчет дискретных смещений
		/// </summary>
		private bool RecalculateSingleOccurrence(Occurrence Occ, bool RecalculateCollapsedOffsets)
		{
			// Recomputes one occurrence's collapsed position and status from ExcludeIntervalList.
			// It returns false for Deleted entries, for non-Normal service entries already Broken,
			// and for entries that become Broken below. RecalculateOffsets_ leaves those out of
			// every cache list.
			if (Occ.Status == CD.OccurrenceStatus.Deleted)
				return false;
			if (Occ.ServiceMode != CD.ServiceOccurrenceMode.Normal)
				if (Occ.Status == CD.OccurrenceStatus.Broken)
					return false;
			bool _chkTail = false;
			_chkTail = Occ.Tail != null;
			Occ.CaptionSwallowed = false;
			Occ.TailSwallowed = false;
			// The sentinel value -10000 of ExpandedOffset marks an occurrence without an expanded
			// position. Such an entry is valid only if it has an input offset. Otherwise it
			// becomes Broken here; with an input offset it skips the offset work and goes straight
			// to the status step.
			if (Occ.ExpandedOffset == -10000L) // резервируем такой флаг - осторожно!!!
				if (Occ.ExpandedInputOffset < 0)
				{
					Occ.Status = CD.OccurrenceStatus.Broken;
					// проблема
					return false;
				}
			if (Occ.ExpandedOffset != -10000L)
			{
				bool _outOfExclude = true;
				if (_chkTail)
				{
					// The integrity sum starts at the type's numeric value and then adds cluster
					// and tail bounds as uint values, so large sums wrap around instead of
					// failing.
					uint _csum = (uint)Occ.GlobalType;
					// Under IgnoreUserCollapsedState an artifact's whole state word is reset to
					// the UserDefined value. That drops the user bits and the forced collapse bit
					// before the bits are read below.
					if ((IgnoreUserCollapsedState) && (Occ.GlobalType == CD.GlobalOccurrenceType.SeriousFactor))
						Occ.Tail.IntervalState = (int)CD.GlobalIntervalVisibilityState.UserDefined;
					if (Occ.Tail.Clustered)
					{
						Occ.Tail.IntervalState = (int)CD.GlobalIntervalVisibilityState.UserDefined;
						bool _recoll = false;
						int _gapStart = 0;
						// _gapStart and _gapCount pass by reference from one cluster to the next,
						// so clusters are mapped in list order with a shared position in the
						// exclude list. Each cluster records whether it came out collapsed, and
						// ClustersProcessed counts every cluster mapped.
						int _gapCount = ExcludeIntervalList.GetIntervalCount();
						for (int i = 0; i < Occ.Tail.Clusters.Items.Count; i++)
						{
							TailCluster _clstr = Occ.Tail.Clusters.Items[i];
							ExcludeIntervalList.UpdateCollapsedOffsets(_clstr, ref _gapStart, ref _gapCount, ref _recoll);
							_clstr.CollapsedState = _recoll ? 1 : 0;
							_clstr.DefaultID = Occ.Tail.Clusters.DefaultClusterID;
							ClustersProcessed++;
							_csum += (uint)_clstr.ExpandedOffsetStart;
							_csum += (uint)_clstr.ExpandedOffsetStop;
						}
						// A clustered tail's bounds become the first cluster's start and the last
						// cluster's stop, which assumes the clusters are kept in ascending order.
						if (Occ.Tail.Clusters.Items.Count > 0)
						{
							Occ.Tail.ExpandedOffsetStart = Occ.Tail.Clusters.Items[0].ExpandedOffsetStart;
							Occ.Tail.ExpandedOffsetStop = Occ.Tail.Clusters.Items[Occ.Tail.Clusters.Items.Count - 1].ExpandedOffsetStop;
						}
					}
					// The caption position follows the tail start, clamped at -1. A tail starting
					// at -50 puts the caption at -1.
					Occ.ExpandedOffset = Occ.Tail.ExpandedOffsetStart;
					if (Occ.ExpandedOffset < -1)
						Occ.ExpandedOffset = -1;
					Occ.CollapsedOffset = Occ.ExpandedOffset;
					bool _coincede1 = false, _coincede2 = false;
					// Both tail ends are mapped to collapsed positions; the flags report whether
					// an end falls on an excluded range.
					Occ.Tail.CollapsedOffsetStart = ExcludeIntervalList.GetLeftEdgeCollapsedOffset(Occ.Tail.ExpandedOffsetStart, ref _coincede1);
					Occ.Tail.CollapsedOffsetStop = ExcludeIntervalList.GetLeftEdgeCollapsedOffset(Occ.Tail.ExpandedOffsetStop, ref _coincede2);

					// The tail counts as swallowed when a non-empty tail collapses to zero length,
					// or when a zero-length tail has both ends flagged by the mapping.
					if (Occ.Tail.CollapsedOffsetStop == Occ.Tail.CollapsedOffsetStart)
					{
						if (Occ.Tail.ExpandedOffsetStart == Occ.Tail.ExpandedOffsetStop)
						{
							if (_coincede1)
								if (_coincede2)
									Occ.TailSwallowed = true;
						}
						else
							Occ.TailSwallowed = true;
					}
					_outOfExclude = false;
					// Bits 0x1 and 0x2 hold the user's inter and intra collapse choices. A
					// swallowed tail moves them up to bits 16 and 17 so they are not applied while
					// it is hidden.
					bool _userColState_Inter = (Occ.Tail.IntervalState & 0x1) == 0x1;
					bool _userColState_Intra = (Occ.Tail.IntervalState & 0x2) == 0x2;
					if (Occ.TailSwallowed)
					{
						_outOfExclude = true;
						if (_userColState_Inter)
						{
							Occ.Tail.IntervalState &= ~(0x1);
							Occ.Tail.IntervalState |= (0x1 << 16);
						}
						if (_userColState_Intra)
						{
							Occ.Tail.IntervalState &= ~(0x2);
							Occ.Tail.IntervalState |= (0x2 << 16);
						}
						Occ.CollapsedOffset = Occ.Tail.CollapsedOffsetStart;
					}
					else
					{
						// On a visible tail, a cleared user bit is restored from its parked copy.
						// The copy at bit 16 or 17 stays set after the restore.
						if (!_userColState_Inter)
						{
							int _zInter = Occ.Tail.IntervalState & (0x1 << 16);
							Occ.Tail.IntervalState |= (_zInter >> 16);
						}
						if (!_userColState_Intra)
						{
							int _zIntra = Occ.Tail.IntervalState & (0x2 << 16);
							Occ.Tail.IntervalState |= (_zIntra >> 16);
						}

						Occ.CollapsedOffset = Occ.Tail.CollapsedOffsetStart;
					}
					_csum += (uint)Occ.Tail.ExpandedOffsetStart;
					_csum += (uint)Occ.Tail.ExpandedOffsetStop;
					Occ.Tail.IntegrityCheckSum = _csum;
				}
				// Occurrences without a tail, and those with a swallowed tail, place their caption
				// by mapping ExpandedOffset directly. This overwrites the tail-based value set
				// just above.
				if (_outOfExclude)
				{
					Occ.CollapsedOffset = Occ.ExpandedOffset;
					bool _swallowed = false;
					if (ExcludeIntervalList != null)
					{
						Occ.CollapsedOffset = ExcludeIntervalList.GetCollapsedOffset(Occ.ExpandedOffset, ref _swallowed, true);
						// A caption inside an excluded range is flagged as swallowed, and
						// Swallowable occurrences are also marked Broken. That status survives,
						// because the status step below skips swallowed captions.
						if (_swallowed)
						{
							if (Occ.Swallowable)
								Occ.Status = CD.OccurrenceStatus.Broken;
							Occ.CaptionSwallowed = true;
						}
					}
				}
			}
			// Hidden status and swallowed captions are left as they are. Otherwise epochs and
			// filter zones take Normal or Hidden from EpochState or FilterZoneState (1 means
			// Normal), and every other type becomes Normal, which also clears a Broken status from
			// an earlier pass.
			if ((!Occ.CaptionSwallowed) && (Occ.Status != CD.OccurrenceStatus.Hidden))
			{
				switch (Occ.GlobalType)
				{
					case CD.GlobalOccurrenceType.Epoch:
						Occ.Status = (EpochState == 1) ? CD.OccurrenceStatus.Normal : CD.OccurrenceStatus.Hidden;
						break;
					case CD.GlobalOccurrenceType.FilterZone:
						Occ.Status = (FilterZoneState == 1) ? CD.OccurrenceStatus.Normal : CD.OccurrenceStatus.Hidden;
						break;
					default:
						Occ.Status = CD.OccurrenceStatus.Normal;
						break;
				}
			}
			return true;
		}

		/// <summary>
		/// Must run after any change to Occurrences or ExcludeIntervalList before the caches are
		/// read. InputMode chooses which probes are collected: those with an input offset in input
		/// mode, those without one in normal mode.
		/// </summary>
		public bool RecalculateOffsets_(bool InputMode, bool RecalculateCollapsedOffsets)
		{
			ClearSortedLists();
			// Created here when missing because RecalculateSingleOccurrence uses the list without
			// a null check.
			if (ExcludeIntervalList == null)
				ExcludeIntervalList = new TickIntervalList();
			int _idx = 0;
			Occurrence _curr2;
			while (_idx < Occurrences.Count)
			{
				_curr2 = Occurrences[_idx];
				// Index is set before the validity check, so Deleted and Broken entries still get
				// their position in Occurrences.
				_curr2.Index = _idx++;
				if (!RecalculateSingleOccurrence(_curr2, RecalculateCollapsedOffsets))
				{
					// удален, но индексы расставили
					continue;
				}
				// An occurrence counts toward MoveByOccurrencesCount only if it lands in no probe
				// or type cache and has Normal service mode. The counter is added to, never reset,
				// here.
				bool _mvCounterInit = true;

				if (_curr2.Listable)
				{
					bool _inProbeList = _curr2.ExpandedInputOffset >= 0;
					if (InputMode == _inProbeList)
					{
						ProbeList.Add(_curr2);
						_mvCounterInit = false;
					}
				}
				switch (_curr2.GlobalType)
				{
					case CD.GlobalOccurrenceType.SeriousFactor:
						ArtifactList.Add(_curr2);
						_mvCounterInit = false;
						break;
					case CD.GlobalOccurrenceType.Epoch:
						// Epochs with a swallowed tail are left out of EpochList. The last
						// non-broken epoch processed sets EpochState from its status, which
						// RecalculateSingleOccurrence has already derived from EpochState unless
						// the epoch was Hidden.
						if (!_curr2.TailSwallowed)
						{
							EpochList.Add(_curr2);
							_mvCounterInit = false;
							if (_curr2.Status != CD.OccurrenceStatus.Broken)
								EpochState = (_curr2.Status == CD.OccurrenceStatus.Hidden) ? 0 : 1;
						}
						break;
					case CD.GlobalOccurrenceType.FilterZone:
						ZoneList.Add(_curr2);
						_mvCounterInit = false;
						// FilterZoneState follows the status of the last non-broken zone
						// processed, in the same way as epochs.
						if (_curr2.Status != CD.OccurrenceStatus.Broken)
							FilterZoneState = ((_curr2.Status == CD.OccurrenceStatus.Hidden) ? 0 : 1);
						break;
					// For the single-slot types, a later occurrence in the list overwrites an
					// earlier one, so the slot holds the last match; the cast gives null if that
					// entry is not a GraphicOccurrence.
					case CD.GlobalOccurrenceType.Markers:
						MarkersOccurrence = _curr2 as GraphicOccurrence;
						_mvCounterInit = false;
						break;
					case CD.GlobalOccurrenceType.SleepStages:
						SleepStagesOccurrence = _curr2 as GraphicOccurrence;
						_mvCounterInit = false;
						break;
					case CD.GlobalOccurrenceType.UltraSlowPotentials:
						SpikesOccurrence = _curr2 as GraphicOccurrence;
						_mvCounterInit = false;
						break;
					case CD.GlobalOccurrenceType.Error:
						ErrorOccurrenceList.Add(_curr2);
						_mvCounterInit = false;
						break;
					case CD.GlobalOccurrenceType.MediaOccurrence:
						MediaOccurrenceList.Add(_curr2);
						_mvCounterInit = false;
						break;
					case CD.GlobalOccurrenceType.ExternalTimeLabelSource:
						ExternalEventsOccurrence = _curr2 as GraphicOccurrence;
						_mvCounterInit = false;
						break;
					case CD.GlobalOccurrenceType.Tables:
					case CD.GlobalOccurrenceType.TablesExportTag:
					// This label matches the combined flag value Tables | TablesHideTag, not
					// either flag on its own.
					case CD.GlobalOccurrenceType.Tables | CD.GlobalOccurrenceType.TablesHideTag:
						_mvCounterInit = false;
						break;
				}
				if (_curr2.ServiceMode != CD.ServiceOccurrenceMode.Normal)
					_mvCounterInit = false;
				if (_mvCounterInit)
					MoveByOccurrencesCount++;

			}
			if (!InputMode)
			{
				// In normal mode each probe's length runs to the next probe, clipped at the locked
				// maximums, and the last probe runs to the maximum. With a maximum of 1000 and
				// probes at 100, 400 and 1200, the lengths are 300, 600 and 0.
				ProbeList.Sort(CompareByExpandedOffset);
				for( int _idx2=0;_idx2<ProbeList.Count;_idx2++)
				{
					Occurrence _curr = ProbeList[_idx2];
					Occurrence _neight = null;
					if (_idx2 + 1 < ProbeList.Count)
						_neight = ProbeList[_idx2 + 1];
					if (_neight != null)
					{
						// внутреннее обновление длин
						if ((_neight.CollapsedOffset > _curr.CollapsedOffset) && (_curr.CollapsedOffset < LockedTotalCollapsedSampleCountMax))
						{
							if (_neight.CollapsedOffset > LockedTotalCollapsedSampleCountMax)
								_curr.CollapsedLength = LockedTotalCollapsedSampleCountMax - _curr.CollapsedOffset;
							else
								_curr.CollapsedLength = _neight.CollapsedOffset - _curr.CollapsedOffset;
						}
						else
							_curr.CollapsedLength = 0;
						if ((_neight.ExpandedOffset > _curr.ExpandedOffset) && (_curr.ExpandedOffset < LockedTotalExpandedSampleCountMax))
						{
							if (_neight.ExpandedOffset > LockedTotalExpandedSampleCountMax)
								_curr.ExpandedLength = LockedTotalExpandedSampleCountMax - _curr.ExpandedOffset;
							else
								_curr.ExpandedLength = _neight.ExpandedOffset - _curr.ExpandedOffset;
						}
						else
							_curr.ExpandedLength = 0;
					}
					else
					{
						// A sentinel offset of -10000 gives the last probe zero length instead of
						// a length measured from that value.
						if (_curr.CollapsedOffset != -10000L)
						{
							if (LockedTotalCollapsedSampleCountMax > _curr.CollapsedOffset)
								_curr.CollapsedLength = LockedTotalCollapsedSampleCountMax - _curr.CollapsedOffset;
							else
								_curr.CollapsedLength = 0;
						}
						else
							_curr.CollapsedLength = 0;
						if (_curr.ExpandedOffset != -10000L)
						{
							if (LockedTotalExpandedSampleCountMax > _curr.ExpandedOffset)
								_curr.ExpandedLength = LockedTotalExpandedSampleCountMax - _curr.ExpandedOffset;
							else
								_curr.ExpandedLength = 0;
						}
						else
							_curr.ExpandedLength = 0;
					}

				}
				// Probes with zero expanded length are dropped, which removes duplicates at one
				// offset and probes at or past the end.
				ProbeList.RemoveAll(x => x.ExpandedLength == 0);
			}
			else
			{
				// In input mode lengths are measured between input offsets. A length of -1 is set
				// for the last probe, for a probe whose input offset is -1, and where the next
				// input offset is not larger; no probe is removed in this mode.
				ProbeList.Sort(CompareByExpandedInputOffset);
				for (int _idx2 = 0; _idx2 < ProbeList.Count; _idx2++)
				{
					Occurrence _curr = ProbeList[_idx2];
					Occurrence _neight = null;
					if (_idx2 + 1 < ProbeList.Count)
						_neight = ProbeList[_idx2 + 1];
					if (_neight != null)
					{
						// внутреннее обновление длин
						// бесконечность на конец для вх. пробы
						if ((_neight.ExpandedInputOffset > _curr.ExpandedInputOffset) && (_curr.ExpandedInputOffset != -1L))
							_curr.ExpandedLength = _neight.ExpandedInputOffset - _curr.ExpandedInputOffset;
						else
							_curr.ExpandedLength = -1L;
					}
					else
					{
						_curr.ExpandedLength = -1L;
					}

				}
			}
			// The counters are only ever raised to at least the matching list or Occurrences
			// count. An EpochIndex of 3 with 5 epochs becomes 5, while 8 stays 8.
			ArtifactList.Sort(CompareByExpandedOffset);
			if (ArtifactIndex < ArtifactList.Count)
				ArtifactIndex = ArtifactList.Count;
			EpochList.Sort(CompareByExpandedOffset);
			if (EpochIndex < EpochList.Count)
				EpochIndex = EpochList.Count;
			ZoneList.Sort(CompareByExpandedOffset);
			ErrorOccurrenceList.Sort(CompareByExpandedOffset);
			MediaOccurrenceList.Sort(CompareByExpandedOffset);
			if (TotalIndex < Occurrences.Count)
				TotalIndex = Occurrences.Count;
			// The fatal list is rebuilt from every collapsible artifact whatever its collapsed
			// state, but only if it already exists. ExcludeIntervalList itself is not rebuilt
			// here.
			if (ExcludeIntervalFatalList != null)
				ExcludeIntervalFatalList.Compact(GetExcludeIntervalList(true));
			return true;
		}

		/// <summary>
		/// Returns None when either occurrence has no expanded interval; otherwise the relation of
		/// the two intervals decides the result.
		/// </summary>
		public IntervalComposition GetOccurrenceIntervalComposition(Occurrence Occ1, Occurrence Occ2)
		{
			TickInterval _intvl1 = Occ1.GetExpandedInterval();
			if (_intvl1 == null)
				return IntervalComposition.None;
			TickInterval _intvl2 = Occ2.GetExpandedInterval();
			if (_intvl2 == null)
				return IntervalComposition.None;
			return TickInterval.GetIntervalComposition(_intvl1, _intvl2);
		}

		#region MEDIA

		public bool MediaTracksPresent
		{
			get
			{
				// Any() on the list is the same as a non-zero count.
				return (MediaTrackList != null) && MediaTrackList.Any();
			}
		}


		/// <summary>
		/// Идентификатор первого трека
		/// </summary>
		[XmlIgnore]
		public int PrimaryTrackID
		{
			get
			{
				// The first entry is whatever UpdateMediaTracks left first after sorting the list;
				// -1 when there is no list or no track.
				if (MediaTrackList != null)
				{
					if (MediaTrackList.Count > 0)
					{
						return MediaTrackList[0].ID;
					}
				}
				return -1;
			}
		}

		/// <summary>
		/// Идентификатор второго трека
		/// </summary>
		[XmlIgnore]
		public int SecondaryTrackID
		{
			get
			{
				// Needs at least two tracks; otherwise -1.
				if (MediaTrackList != null)
				{
					if (MediaTrackList.Count > 1)
					{
						return MediaTrackList[1].ID;
					}
				}
				return -1;
			}
		}



		/// <summary>
		/// Возвращает трек с заданным TrackID
		/// </summary>
		/// <param name="TrackID">заданный TrackID</param>
		public MediaTrack GetMediaTrack(int TrackID)
		{
			// Looks a track up by its ID, not its position; null when none matches.
			if (MediaTrackList == null)
				return null;
			foreach (MediaTrack Track in MediaTrackList)
			{
				if (Track.ID == TrackID)
					return Track;
			}
			return null;
		}

		public MediaTrack GetMediaTrackByIndex(int Index)
		{
			if (MediaTrackList == null)
				return null;
			// Range-checked access by position; out-of-range or negative indexes give null instead
			// of an exception.
			if (Index >= 0 && Index < MediaTrackList.Count)
				return MediaTrackList[Index];
			return null;
		}

		/// <summary>
		/// Maps a track to its media occurrence through the cluster list's DefaultClusterID. The
		/// first non-deleted match in the cache wins, so the cache must be populated first.
		/// </summary>
		private GraphicOccurrence GetMediaOccurrence(int TrackID)
		{
			GraphicOccurrence _cs = null;
			if (MediaOccurrenceList != null)
			{
				for (int i = 0; i < MediaOccurrenceList.Count; i++)
				{
					if (MediaOccurrenceList[i].Status != CD.OccurrenceStatus.Deleted)
					{
						if (MediaOccurrenceList[i].Tail != null)
						{
							if (MediaOccurrenceList[i].Tail.Clusters != null)
							{
								if (MediaOccurrenceList[i].Tail.Clusters.DefaultClusterID == TrackID)
								{
									_cs = MediaOccurrenceList[i] as GraphicOccurrence;
									break;
								}
							}
						}
					}
				}
			}
			return _cs;
		}

		private GraphicOccurrence AddDefaultMediaOccurrence(int TrackID)
		{
			// Added to both Occurrences and MediaOccurrenceList so GetMediaOccurrence finds it
			// before the next recalculation. Index is its position in Occurrences.
			GraphicOccurrence _cs = new GraphicOccurrence(CD.GlobalOccurrenceType.MediaOccurrence);
			_cs.Index = Occurrences.Count;
			_cs.LinkMode = CD.LabelLinkMode.Simple;
			_cs.BackColor = 0;
			// Track 1 is drawn at altitude 0, track 2 at 1, and every other track at 2.
			if (TrackID == 1)
				_cs.Altitude = 0;
			else if (TrackID == 2)
				_cs.Altitude = 1;
			else
				_cs.Altitude = 2;
			_cs.Tail = new OccurrenceTail();
			_cs.Tail.IntervalState = (int)CD.IntervalVisibilityState.Visible;
			_cs.Tail.Clusters = new TailClusterList(TrackID);
			Occurrences.Add(_cs);
			MediaOccurrenceList.Add(_cs);
			return _cs;
		}

		/// <summary>
		/// Проверяет наличие Occurrence для данного 
		/// трека, создает если нет
		/// </summary>
		/// <returns></returns>
		public bool CheckMediaOccurrence(int TrackID)
		{
			// Returns true only when a new media occurrence had to be created.
			GraphicOccurrence _occurrenceMO = GetMediaOccurrence(TrackID);
			if (_occurrenceMO != null)
			{
				return false;
			}
			else
			{
				AddDefaultMediaOccurrence(TrackID);
			}
			return true;
		}

		/// <summary>
		/// Инициализация/обновление Occurrence для треков в сеансе
		/// </summary>
		/// <param name="track"></param>
		/// <param name="RecalculateOffsetsEnabled"></param>
		private GraphicOccurrence ProcessMediaTrack(MediaTrack track, bool RecalculateOffsetsEnabled)
		{
			// Makes the track's media occurrence mirror its segments. The i-th interval reuses the
			// i-th existing cluster or adds a new one, and any change in bounds is recorded so
			// that offsets are recomputed only when needed.
			if (track == null)
				return null;
			GraphicOccurrence _cs = GetMediaOccurrence(track.ID);
			if (_cs == null)
			{
				_cs = AddDefaultMediaOccurrence(track.ID);
			}
			else
			{
				// A reused occurrence is repaired and forced visible so the cluster loop below can
				// always write to it.
				if (_cs.Tail == null)
					_cs.Tail = new OccurrenceTail();
				_cs.Tail.IntervalState = (int)CD.IntervalVisibilityState.Visible;
				if (_cs.Tail.Clusters == null)
					_cs.Tail.Clusters = new TailClusterList(track.ID);
			}
			// теперь самое страшное - перезаписываем кластеры

			long _minOffset = long.MaxValue;
			long _maxOffset = long.MinValue;
			long _minInputOffset = long.MaxValue;
			bool _segmentsChanged = false;
			int _segmentcount = 0;
			if (track.intervallist != null)
				_segmentcount = track.intervallist.Count;
			if (_segmentcount > 0)
			{
				for (int _index = 0; _index < track.intervallist.Count; _index++)
				{
					MediaTrackInterval _traclayer = track.intervallist[_index];
					TailCluster _found = null;
					// Input offsets are copied only from segments marked Inputing; other segments
					// leave the cluster's input bounds as they were.
					if (_cs.Tail.Clusters.Items != null)
					{
						if ((_index >= 0) && (_index < _cs.Tail.Clusters.Items.Count))
						{
							_found = _cs.Tail.Clusters.Items[_index];
						}
						bool _isnew = false;
						if (_found == null)
						{
							_found = new TailCluster(track.ID);
							_isnew = true;
						}
						// Links the interval to its cluster so later code can reach the cluster
						// from the track interval.
						_traclayer.Cluster = _found;
						if (_found.ExpandedOffsetStart != _traclayer.Segment.ExpandedOffsetStart)
						{
							_found.ExpandedOffsetStart = _traclayer.Segment.ExpandedOffsetStart;
							_segmentsChanged = true;
						}
						if (_found.ExpandedOffsetStop != _traclayer.Segment.ExpandedOffsetStop)
						{
							_found.ExpandedOffsetStop = _traclayer.Segment.ExpandedOffsetStop;
							_segmentsChanged = true;
						}
						if (_traclayer.Segment.Inputing)
						{
							if (_found.ExpandedInputOffsetStart != _traclayer.Segment.ExpandedInputOffsetStart)
							{
								_found.ExpandedInputOffsetStart = _traclayer.Segment.ExpandedInputOffsetStart;
								_segmentsChanged = true;
							}
							if (_found.ExpandedInputOffsetStop != _traclayer.Segment.ExpandedInputOffsetStop)
							{
								_found.ExpandedInputOffsetStop = _traclayer.Segment.ExpandedInputOffsetStop;
								_segmentsChanged = true;
							}
						}
						// Only new clusters are integrated. Reused ones were edited in place, and
						// ConcatenateMediaClusters decides whether integration may merge clusters.
						if (_isnew)
						{
							_cs.Tail.Clusters.IntegrateItem(_found, 0, ConcatenateMediaClusters);
						}
						if (_found.ExpandedOffsetStart < _minOffset)
						{
							_minOffset = _found.ExpandedOffsetStart;
						}
						if (_found.ExpandedOffsetStop > _maxOffset)
						{
							_maxOffset = _found.ExpandedOffsetStop;
						}
						if (_traclayer.Segment.Inputing)
						{
							if (_found.ExpandedInputOffsetStart < _minInputOffset)
							{
								_minInputOffset = _found.ExpandedInputOffsetStart;
							}
						}
					}
				}

				// The occurrence spans from the smallest cluster start to the largest stop.
				// Segments 100..500 and 800..1200 give a tail of 100..1200 with the caption at
				// 100. With no Inputing segment, the input offset stays at long.MaxValue.
				_cs.ExpandedInputOffset = _minInputOffset;
				_cs.ExpandedOffset = _cs.Tail.ExpandedOffsetStart = _minOffset;
				_cs.Tail.ExpandedOffsetStop = _maxOffset;

				_cs.Tail.IntervalState = (int)CD.IntervalVisibilityState.Visible;
			}
			else
			{
				// With no segments the occurrence gets a short fixed tail and no input offset, and
				// its cluster list is replaced by an empty one that keeps the same default ID.
				_cs.ExpandedInputOffset = -1;
				_cs.ExpandedOffset = _cs.Tail.ExpandedOffsetStart = 9;
				_cs.Tail.ExpandedOffsetStop = 11;
				if (_cs.Tail.Clusters != null)
				{
					int _tag = _cs.Tail.Clusters.DefaultClusterID;
					_cs.Tail.Clusters = new TailClusterList(_tag);
				}
				_cs.Tail.IntervalState = (int)CD.IntervalVisibilityState.Visible;
			}
			// With no segments the track keeps the start values long.MaxValue and long.MinValue as
			// its bounds.
			track.ExpandedOffsetStart = _minOffset;
			track.ExpandedOffsetStop = _maxOffset;
			// подрезка кластеров - можно было бы в предыдущий цикл
			if ((_segmentcount > 0) && (_cs.Tail.Clusters != null) && (_cs.Tail.Clusters.Items != null))
			{
				// Clusters beyond the segment count are left over from an earlier, longer segment
				// list and are cut off.
				int remainder = _cs.Tail.Clusters.Items.Count - _segmentcount;
				if (remainder > 0)
				{
					_cs.Tail.Clusters.Items.RemoveRange(_segmentcount, _cs.Tail.Clusters.Items.Count - _segmentcount);
				}
			}
			if (_segmentsChanged)
				if (RecalculateOffsetsEnabled)
					RecalculateSingleOccurrence(_cs, true);
			return _cs;
		}


		/// <summary>
		/// The buffer holds at most one segment per track, the last one accepted; this returns its
		/// position or -1.
		/// </summary>
		private int GetPrevSegmentIndex(List<MediaSegment>  list, int TrackID)
		{
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].TrackID == TrackID)
						return i;
				}
			}
			return -1;
		}

		private MediaSegment GetPrevSegment(List<MediaSegment> list, int TrackID)
		{
			int _index = GetPrevSegmentIndex(list, TrackID);
			if ((_index >= 0) && (_index < list.Count))
				return list[_index];
			return null;
		}

		/// <summary>
		/// Replaces the track's remembered segment, or appends it if the track has none yet.
		/// </summary>
		private void SetPrevSegment(List<MediaSegment> list, int TrackID, MediaSegment seg)
		{
			if(list!=null)
			{
				int _index = GetPrevSegmentIndex(list, TrackID);
				if ((_index >= 0) && (_index < list.Count))
				{
					list[_index] = seg;
				}
				else
				{
					list.Add(seg);
				}
			}
		}



		/// <summary>
		/// Собирает информацию о сегментах медиапотоков во внутренние структуры
		/// </summary>
		public void UpdateMediaTracks(bool RecalculateOffsetsEnabled, bool ValidateBounds)
		{
			// Rebuilds MediaTrackList from MediaInfo.Segments while holding MediaSegmentLocker.
			// With no segment list the track list becomes null; with no MediaInfo nothing changes.
			if (MediaInfo == null)
				return;

			lock (MediaSegmentLocker)
			{
				List<MediaTrack> _tmp = null;
				if (MediaInfo.Segments != null)
				{
					List<MediaSegment> _valbuf = new List<MediaSegment>();
					_tmp = new List<MediaTrack>();
					for (int i = 0; i < MediaInfo.Segments.Count; i++)
					{
						MediaSegment _curr = MediaInfo.Segments[i];
						if (ValidateBounds)
						{
							// When validating, each stop is clamped to the last sample, and a
							// segment is marked invalid if, after an earlier accepted segment of
							// the same track, it starts at 0 or begins before that segment's stop.
							// Track 1 segments 0..100 and 50..200 make the second invalid.
							if (_curr.ExpandedOffsetStop > LockedTotalExpandedSampleCountMax - 1)
								_curr.ExpandedOffsetStop = LockedTotalExpandedSampleCountMax - 1;
							bool _valid = true;
							MediaSegment _prevseg = GetPrevSegment(_valbuf, _curr.TrackID);
							if (_prevseg != null)
							{
								if ((_curr.ExpandedOffsetStart == 0) && (_curr.ExpandedOffsetStop > 0))
									_valid = false;

								if (_curr.ExpandedOffsetStart < _prevseg.ExpandedOffsetStop)
									_valid = false;

							}
							_curr.Valid = _valid;
						}
						// Without ValidateBounds the segment's stored Valid flag is used. Empty or
						// reversed segments never become intervals.
						if ((_curr.ExpandedOffsetStart < _curr.ExpandedOffsetStop) && (_curr.Valid == true))
						{
							MediaTrack _track = null;
							foreach (MediaTrack _MT in _tmp)
							{
								if (_MT.ID == _curr.TrackID)
								{
									_track = _MT;
									break;
								}
							}
							if (_track == null)
							{
								_track = new MediaTrack(_curr.TrackID);
								_track.MediaType = _curr.MediaType;
								_tmp.Add(_track);
							}
							MediaTrackInterval _layer = new MediaTrackInterval(_curr);
							_track.intervallist.Add(_layer);
							SetPrevSegment(_valbuf, _curr.TrackID, _curr);
						}
					}
				}
				// теперь _tmp - сегментированный, готовящийся лист
				if (_tmp != null)
				{
					// Every media occurrence updated in this pass is stamped with one random tag,
					// so the sweep below can find the ones that no current track touched.
					int _randomID = CommonData.CommonProc.GetRandom(0x7FFFFFF);
					bool _contains_1_Track = false;
					foreach (MediaTrack _MT in _tmp)
					{
						if (_MT.intervallist == null)
							_MT.intervallist = new List<MediaTrackInterval>();
						_MT.intervallist.Sort();
						GraphicOccurrence _MT_EventClone = ProcessMediaTrack(_MT, RecalculateOffsetsEnabled);
						if (_MT_EventClone != null)
							_MT_EventClone.Tag = _randomID;
						if (_MT.ID == 1)
							_contains_1_Track = true;
					}
					// заметаем остатки
					if (MediaOccurrenceList != null)
					{
						// Media occurrences left without the tag belong to tracks that no longer
						// have segments; their clusters are cleared, but the occurrences stay.
						foreach (GraphicOccurrence _go in MediaOccurrenceList)
						{
							if (_go.Tag != _randomID)
								_go.Tail.Clusters.Clear();
						}
					}
					// When the only track is track 2, an empty track 1 is added so the list still
					// has a track 1.
					if (!_contains_1_Track)
						if ((_tmp != null) && (_tmp.Count == 1))
							if (_tmp[0].ID == 2)
							{
								MediaTrack _SlideSho = new MediaTrack(1);
								_tmp.Add(_SlideSho);
							}
					if (_tmp != null)
						_tmp.Sort();

				}
				// The new list replaces the old one in one assignment at the end, so
				// MediaTrackList is never seen half built.
				MediaTrackList = _tmp;
			}
		}

		/// <summary>
		/// Создает сегмент задданного типа с заданным DeviceID и на заданном
		/// медиапотоке
		/// </summary>
		/// <param name="SegmentType">тип сегмента</param>
		/// <param name="DeviceID">идентификатор устройства</param>
		/// <param name="TrackID">идентификатор медиапотока</param>
		/// <returns>созданный сегмент</returns>
		public MediaSegment CreateMediaSegment(CD.MediaSegmentType SegmentType, string DeviceID, int TrackID)
		{
			// Only makes sure the segment and device lists exist; the new segment is not stored
			// until AddMediaSegment is called.
			if (MediaInfo == null)
				return null;
			lock (MediaSegmentLocker)
			{
				if (MediaInfo.Segments == null)
					MediaInfo.Segments = new List<MediaSegment>();
				if (MediaInfo.DeviceParamsList == null)
					MediaInfo.DeviceParamsList = new List<CD.MediaDeviceParameters>();
			}
			return new MediaSegment(SegmentType, DeviceID, TrackID);
		}

		/// <summary>
		/// Помещает уже созданный сегмент в список сегментов
		/// </summary>
		/// <param name="segment">добавляемый сегмент</param>
		public void AddMediaSegment(MediaSegment segment)
		{
			if (MediaInfo == null)
				return;
			// Relies on Segments having been created, as CreateMediaSegment does.
			lock (MediaSegmentLocker)
			{
				MediaInfo.Segments.Add(segment);
			}
		}

		/// <summary>
		/// Removes the given segment from the list under the lock; a null segment, MediaInfo or
		/// list does nothing.
		/// </summary>
		public void RemoveMediaSegment(MediaSegment segment)
		{
			if (segment == null)
				return;
			if (MediaInfo == null)
				return;
			if (MediaInfo.Segments == null)
				return;
			lock (MediaSegmentLocker)
			{
				if (MediaInfo.DeviceParamsList == null)
					MediaInfo.DeviceParamsList = new List<CD.MediaDeviceParameters>();
				MediaInfo.Segments.Remove(segment);
			}
		}

		/// <summary>
		/// Есть ли хотя бы один сегмент?
		/// </summary>
		public bool MediaSegmentsPresent
		{
			get
			{
				if (MediaInfo == null)
					return false;
				// The count is read under the same lock that guards additions and removals.
				lock (MediaSegmentLocker)
				{
					if (MediaInfo.Segments != null)
						return MediaInfo.Segments.Count > 0;
				}
				return false;
			}
		}

		/// <summary>
		/// Возвращает ЛЮБОЙ сегмент
		/// </summary>
		/// <returns>ЛЮБОЙ сегмент</returns>
		public MediaSegment GetAnyMediaSegment()
		{
			if (MediaInfo == null)
				return null;
			lock (MediaSegmentLocker)
			{
				// Returns the first stored segment, null when there is none.
				if ((MediaInfo.Segments != null) && (MediaInfo.Segments.Count > 0))
					return MediaInfo.Segments[0];
			}
			return null;
		}

		/// <summary>
		/// Возвращает последний сегмент
		/// </summary>
		/// <returns>последний сегмент</returns>
		public MediaSegment GetRecentMediaSegment(int TrackID)
		{
			if (MediaInfo == null)
				return null;
			// Like the other segment accessors, this one reads the list under
			// MediaSegmentLocker.
			lock (MediaSegmentLocker)
			{
				if ((MediaInfo.Segments != null) && (MediaInfo.Segments.Count > 0))
				{
					// Scans from the end, so the segment added most recently for the track wins.
					for (int i = MediaInfo.Segments.Count - 1; i >= 0; i--)
					{
						if (MediaInfo.Segments[i].TrackID == TrackID)
							return MediaInfo.Segments[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Возвращает файл любого сегмента.
		/// </summary>
		/// <returns>файл с сегментом</returns>
		public string GetAnyMediaSegmentFile()
		{
			// Null when there is no segment.
			MediaSegment _seg = GetAnyMediaSegment();
			if (_seg != null)
				return _seg.CompactFileName;
			return null;
		}

		#endregion MEDIA

		#region Spacial Filter

		[XmlIgnore]
		public bool SpacialFilterAvailable
		{
			// Requires both a filter object and its Enabled flag.
			get { return (Spacial != null) && (Spacial.Enabled == true); }
		}

		#endregion Spacial Filter

		#region Sleep Stages

		/// <summary>
		/// Перевести развернутое смещение в индекс
		/// </summary>
		/// <param name="ExpandedOffset"></param>
		/// <returns></returns>
		public int StageExpandedOffsetToIndex(long ExpandedOffset, long Align)
		{
			// Integer division truncates: offset 2500 with Align 1000 gives index 2. Align must
			// not be zero.
			return (int)(ExpandedOffset / Align);
		}
		
		/// <summary>
		/// Перевести индекс в развернутое смещение
		/// </summary>
		/// <param name="Index"></param>
		/// <returns></returns>
		public long StageIndexToExpandedOffset(int Index, long Align)
		{
			// The int index is widened to long before multiplying, so large indexes do not
			// overflow as an int.
			return Index * Align;
		}

		public TickInterval GetStage(CD.SleepStageLocateOptions Direction, long ExpandedOffset, long GridSnap)
		{
			// Starts from the grid frame holding the offset: with GridSnap 1000, offset 2500 gives
			// 2000..3000. GridSnap must not be zero.
			long _start = (ExpandedOffset / GridSnap) * GridSnap;
			long _stop = ((ExpandedOffset / GridSnap) + 1) * GridSnap;
			// ClosestBack on a grid boundary returns the frame starting there; off a boundary it
			// becomes AtCurrentFrame.
			if (Direction == CD.SleepStageLocateOptions.ClosestBack)
			{
				if (_start == ExpandedOffset)
					Direction = CD.SleepStageLocateOptions.AtCurrentOffset;
				else
					Direction = CD.SleepStageLocateOptions.AtCurrentFrame;
			}
			if ((Direction == CD.SleepStageLocateOptions.AtCurrentFrame) ||
				(Direction == CD.SleepStageLocateOptions.AtNextFrame))
			{
				long _offs = ExpandedOffset / GridSnap;
				// AtCurrentFrame moves one frame forward (2500 gives 3000..4000) and AtNextFrame
				// moves one frame back (1000..2000).
				if (Direction == CD.SleepStageLocateOptions.AtCurrentFrame)
				{
					_start = (_offs + 1) * GridSnap;
					_stop = (_offs + 2) * GridSnap;
				}
				else
					if (Direction == CD.SleepStageLocateOptions.AtNextFrame)
					{
						_start = (_offs - 1) * GridSnap;
						_stop = _offs * GridSnap;
					}
				bool _ptr = true;
				int _foo = ExcludeIntervalList.GetExpandedIntervalIndex(_start, _ptr);
				if ((_foo >= 0) && (_foo < ExcludeIntervalList.Count))
				{
					TickInterval _intvl = ExcludeIntervalList[_foo];
					// If the chosen frame lies wholly inside one exclude interval, the search
					// jumps across that interval. With exclude 2800..6200, frame 3000..4000
					// becomes 6000..7000, the frame holding the interval's stop.
					if ((_start >= _intvl.Start) && (_start < _intvl.Stop) &&
						(_stop >= _intvl.Start) && (_stop < _intvl.Stop))
					{
						if (Direction == CD.SleepStageLocateOptions.AtCurrentFrame)
						{
							ExpandedOffset = _intvl.Stop;
							_offs = ExpandedOffset / GridSnap;
							_start = (_offs) * GridSnap;
							_stop = (_offs + 1) * GridSnap;
						}
						else
							if (Direction == CD.SleepStageLocateOptions.AtNextFrame)
							{
								// Going back, the frame holding the interval's start is used, or
								// the frame before it when the start falls exactly on a grid line.
								ExpandedOffset = _intvl.Start;
								_offs = ExpandedOffset / GridSnap;
								_start = (_offs) * GridSnap;
								_stop = (_offs + 1) * GridSnap;
								if (ExpandedOffset == _start)
								{
									_start = ((_offs - 1) * GridSnap);
									_stop = _offs * GridSnap;
								}
							}
					}
				}
			}
			return new TickInterval(_start, _stop);
		}

		#endregion Sleep Stages

		#region TEMP SOLUTIONS

		public GraphicOccurrence GetMarkersOccurrence()
		{
			// Stright false scans from the end, so this returns the last Markers occurrence.
			return GetFirstOccurrence(CD.GlobalOccurrenceType.Markers, false);
		}

		public GraphicOccurrence GetServiceOccurrence(CD.ServiceOccurrenceMode ServiceOccMode)
		{
			// Returns the last occurrence with the given service mode, or null.
			for (int i = Occurrences.Count - 1; i >= 0; i--)
				if (Occurrences[i].ServiceMode == ServiceOccMode)
					return Occurrences[i] as GraphicOccurrence;
			return null;
		}

		/// <summary>
		/// !!!Удаление оккурренсов ЭЭГ, КВО, др. вспомогательных оккурренсов
		/// </summary>
		/// <returns></returns>
		public bool HideServiceOccurrences()
		{
			// Marks every ClusteredOutput, ClusteredInput and Multimedia occurrence Deleted
			// without removing it from the list. The next recalculation leaves them out; the
			// result says whether any was found.
			bool _kgv = false;
			foreach (Occurrence _occ in Occurrences)
			{
				if (_occ.ServiceMode == CD.ServiceOccurrenceMode.ClusteredOutput)
				{
					_occ.Status = CD.OccurrenceStatus.Deleted;
					_kgv = true;
				}
				if (_occ.ServiceMode == CD.ServiceOccurrenceMode.ClusteredInput)
				{
					_occ.Status = CD.OccurrenceStatus.Deleted;
					_kgv = true;
				}
				if (_occ.ServiceMode == CD.ServiceOccurrenceMode.Multimedia)
				{
					_occ.Status = CD.OccurrenceStatus.Deleted;
					_kgv = true;
				}
			}
			return _kgv;
		}

		#endregion TEMP SOLUTIONS


		public void UpdateFilterZoneState(CD.OccurrenceStatus ZoneOccurrenceStatus)
		{
			// Only Normal and Hidden update FilterZoneState. Every FilterZone occurrence, whatever
			// its current status, is then given the new status.
			if (ZoneOccurrenceStatus == CD.OccurrenceStatus.Normal)
				FilterZoneState = 1;
			else if (ZoneOccurrenceStatus == CD.OccurrenceStatus.Hidden)
				FilterZoneState = 0;
			foreach (Occurrence _curr in Occurrences)
				if (_curr.GlobalType == CD.GlobalOccurrenceType.FilterZone)
				{
					_curr.Status = ZoneOccurrenceStatus;
				}
		}

		/// <summary>
		/// Возвращает первое вхождение occurrence с глобальным типом GlobalType
		/// </summary>
		/// <param name="GlobalType"></param>
		/// <returns></returns>
		public GraphicOccurrence GetFirstOccurrence(CD.GlobalOccurrenceType GlobalType, bool Stright = true)
		{
			// Stright true returns the first match, false the last; null when none exists or the
			// match is not a GraphicOccurrence.
			if (Stright)
			{
				for (int i = 0; i < Occurrences.Count; i++)
					if (Occurrences[i].GlobalType == GlobalType)
						return Occurrences[i] as GraphicOccurrence;
			}
			else
			{
				for (int i = Occurrences.Count - 1; i >= 0; i--)
					if (Occurrences[i].GlobalType == GlobalType)
						return Occurrences[i] as GraphicOccurrence;
			}
			return null;
		}

		#region Clustered Occurrences
		public GraphicOccurrence GetOccurrence(CD.GlobalOccurrenceType GlobalType, UID Link_UID, UID Link_RUID, bool VisibleOnly)
		{
			// Null when GetOccurrenceIndex finds nothing.
			int _index = GetOccurrenceIndex(GlobalType, Link_UID, Link_RUID, VisibleOnly);
			if (_index != -1)
				return Occurrences[_index] as GraphicOccurrence;
			return null;
		}

		private bool IsNOREF(UID uid)
		{
			// NOREF and N_REF both count as no reference.
			return (uid == UID.NOREF) 
				|| (uid == UID.N_REF);
		}

		/// <summary>
		/// Возвращает индекс вхождения occurrence с глобальным типом GlobalType
		/// </summary>
		/// <param name="GlobalType"></param>
		/// <param name="Link_UID"></param>
		/// <param name="Link_RUID"></param>
		/// <param name="VisibleOnly"></param>
		/// <returns></returns>
		public int GetOccurrenceIndex(CD.GlobalOccurrenceType GlobalType, UID Link_UID, UID Link_RUID, bool VisibleOnly)
		{
			// VisibleOnly limits the search to Normal status. For types other than ERPBlock and
			// ERPTrial the first occurrence of the type matches and the link IDs are ignored.
			for (int i = 0; i < Occurrences.Count; i++)
			{
				GraphicOccurrence _go = (Occurrences[i] as GraphicOccurrence);
				if ((!VisibleOnly) || (_go.Status == CD.OccurrenceStatus.Normal))
					if (_go.GlobalType == GlobalType)
					{
						switch (_go.GlobalType)
						{
							case CD.GlobalOccurrenceType.ERPBlock:
							case CD.GlobalOccurrenceType.ERPTrial:
								// ERP entries need the same Link_UID and either the same Link_RUID
								// or no reference on both sides. A stored N_REF matches a
								// requested NOREF.
								if (_go.Link_UID == Link_UID)
									if (_go.Link_RUID == Link_RUID)
										return i;
									else
									{
										if (IsNOREF(_go.Link_RUID))
											if(IsNOREF(Link_RUID))
												return i;
									}

								break;
							default:
								return i;
						}
					}
			}
			return -1;
		}

		/// <summary>
		/// Возвращает вхождение occurrence с заданными типом и идентификаторами
		/// </summary>
		/// <param name="OccType"></param>
		/// <param name="Link_UID"></param>
		/// <param name="Link_REFUID"></param>
		/// <param name="VisibleOnly"></param>
		/// <param name="CreateIfAbsent"></param>
		/// <returns></returns>
		public GraphicOccurrence GetClusteredOccurrence(CD.GlobalOccurrenceType OccType, UID Link_UID, UID Link_REFUID, bool VisibleOnly, bool CreateIfAbsent, bool ClearClustersEnabled)
		{
			// A found occurrence is revalidated, which sets its status to Normal; with VisibleOnly
			// false a Deleted or Hidden match comes back as Normal.
			int _index = GetOccurrenceIndex(OccType, Link_UID, Link_REFUID, VisibleOnly);
			if (_index != -1)
			{
				GraphicOccurrence _go = Occurrences[_index] as GraphicOccurrence;
				ValidateClusteredOccurrence(_go, ClearClustersEnabled);
				return _go;
			}
			else
				if (CreateIfAbsent)
				{
					// A created occurrence is appended to Occurrences only; the caches pick it up
					// at the next RecalculateOffsets_.
					GraphicOccurrence _go = CreateClusteredOccurrence(OccType, Link_UID, Link_REFUID);
					Occurrences.Add(_go);
					return _go;
				}
			return null;
		}

		/// <summary>
		/// Создает оккурренс с заданными типом и идентификаторами
		/// </summary>
		/// <param name="OccType"></param>
		/// <param name="Link_UID"></param>
		/// <param name="Link_REFUID"></param>
		/// <returns></returns>
		public GraphicOccurrence CreateClusteredOccurrence(CD.GlobalOccurrenceType OccType, UID Link_UID, UID Link_REFUID)
		{
			GraphicOccurrence _go = new GraphicOccurrence(OccType, 0, 1000, CD.IntervalVisibilityState.Visible);
			_go.Name = _go.Text = OccType.ToString();
			_go.BackColor = 0xFFFF0000;
			_go.FrameColor = 0xFF0000FF;
			_go.TextColor = 0xFF000000;
			_go.LinkRestrictions = new CD.OccurrenceLinkRestrictions();
			// Level occurrences link by UID with no reference UID, ERP types keep both given IDs,
			// and every other type is unlinked. In each case the restriction groups hold the UID
			// used.
			switch (OccType)
			{
				case CD.GlobalOccurrenceType.ClusteredLevelOccurrence:
					{
						_go.LinkMode = CD.LabelLinkMode.Link_UID;
						_go.Link_UID = Link_UID;
						_go.Link_RUID = UID.N_REF;
						_go.LinkRestrictions.SetUIDGroups(new UID[] { Link_UID });
						break;
					}
				case CD.GlobalOccurrenceType.ERPBlock:
				case CD.GlobalOccurrenceType.ERPTrial:
					{
						_go.LinkMode = CD.LabelLinkMode.Link_UID;
						_go.Link_UID = Link_UID;
						_go.Link_RUID = Link_REFUID;
						_go.LinkRestrictions.SetUIDGroups(new UID[] { Link_UID });
						break;
					}
				default:
					{
						_go.LinkMode = CD.LabelLinkMode.None;
						_go.Link_UID = UID.NOREF;
						_go.Link_RUID = UID.NOREF;
						_go.LinkRestrictions.SetUIDGroups(new UID[] { UID.NOREF });
					}
					break;
			}

			ValidateClusteredOccurrence( _go,false);
			return _go;
		}
		/// <summary>
		/// Ensures a tail and a cluster list exist, resets the default cluster ID to 1 and the
		/// status to Normal, and clears the clusters only when asked.
		/// </summary>
		public void ValidateClusteredOccurrence( GraphicOccurrence occ, bool ClearEnabled)
		{
			if (occ.Tail == null)
				occ.Tail = new OccurrenceTail();
			if (occ.Tail.Clusters == null)
				occ.Tail.Clusters = new TailClusterList();
			int _defaultID = 1;
			occ.Tail.Clusters.DefaultClusterID = _defaultID;
			occ.Status = CD.OccurrenceStatus.Normal;
			if(ClearEnabled)
				occ.Tail.Clusters.Clear();
		}


		/// <summary>
		/// Замена кластерного оккурренса новым
		/// (добавление, если такого еще нет)
		/// </summary>
		/// <param name="NewOccurrence"></param>
		public void ReplaceClusteredOccurrence(GraphicOccurrence NewOccurrence, bool RecalculateEnabled)
		{
			// Only the listed clustered types are handled; others are ignored. A visible match is
			// replaced at the same position, otherwise the new occurrence is appended, and the
			// caches are rebuilt in normal mode if requested.
			if (NewOccurrence == null)
				return;
			switch (NewOccurrence.GlobalType)
			{
				case CD.GlobalOccurrenceType.SleepStages:
				case CD.GlobalOccurrenceType.ERPBlock:
				case CD.GlobalOccurrenceType.ExternalTimeLabelSource:
				case CD.GlobalOccurrenceType.SignalSearchMark:
				case CD.GlobalOccurrenceType.UltraSlowPotentials:
				case CD.GlobalOccurrenceType.ERPTrial:
					int _cs = GetOccurrenceIndex(NewOccurrence.GlobalType, NewOccurrence.Link_UID, NewOccurrence.Link_RUID, true);
					if (_cs == -1)
						Occurrences.Add(NewOccurrence);
					else
						Occurrences[_cs] = NewOccurrence;
					if (RecalculateEnabled)
						RecalculateOffsets_(false, true);
					break;
			}
		}

		/// <summary>
		/// Сносит все кластерные вхождения Occurrence
		/// </summary>
		/// <param name="OccType"></param>
		/// <param name="Link_UID"></param>
		/// <param name="Link_RUID"></param>
		/// <returns></returns>
		public bool SupressClusteredOccurrence(CD.GlobalOccurrenceType OccType, UID Link_UID, UID Link_RUID)
		{
			// A Deleted placeholder with the same links replaces the visible match, so
			// recalculation leaves it out. If there is no match, the placeholder is appended. The
			// result is always true.
			GraphicOccurrence _empty = new GraphicOccurrence(OccType);
			_empty.Link_UID = Link_UID;
			_empty.Link_RUID = Link_RUID;
			_empty.Status = CD.OccurrenceStatus.Deleted;
			_empty.BackColor = 0xFF00FF00;
			_empty.FrameColor = 0xFF00FF00;
			_empty.TextColor = 0xFFFF00FF;
			ReplaceClusteredOccurrence(_empty, true);
			return true;
		}

		/// <summary>
		/// Удаление кластерного оккурренса
		/// </summary>
		/// <param name="Occ"></param>
		/// <returns></returns>
		private bool RemoveClusteredOccurrence(Occurrence Occ)
		{
			// Only clustered tails are removed: the clusters are cleared, the tail is dropped and
			// the occurrence is marked Deleted.
			if (Occ == null)
				return false;
			if (Occ.Tail == null)
				return false;
			if (!Occ.Tail.Clustered)
				return false;
			Occ.Tail.Clusters.Clear();
			Occ.Tail = null;
			Occ.Status = CD.OccurrenceStatus.Deleted;
			return true;
		}

		/// <summary>
		/// Удаляет комку; если она последняя - удаляет весь кластер
		/// </summary>
		/// <param name="Occ"></param>
		/// <returns></returns>
		public bool RemoveCluster(Occurrence Occ, TailCluster cluster, bool RemoveEntireIfLast)
		{
			if (cluster == null)
				return false;
			if (Occ == null)
				return false;
			if (Occ.Tail == null)
				return false;
			if (!Occ.Tail.Clustered)
				return false;
			// With fewer than two clusters the whole occurrence is removed; otherwise only the
			// given cluster is taken out of the list.
			if (Occ.Tail.Clusters.Items.Count < 2)
			{
				RemoveClusteredOccurrence(Occ);
			}
			else
				Occ.Tail.Clusters.RemoveItem(cluster);
			return true;
		}

		/// <summary>
		/// Удалить несколько occurrences
		/// </summary>
		/// <param name="GlobalType"></param>
		public bool RemoveManyOccurrences(CD.GlobalOccurrenceType GlobalType, long ExpandedRangeStart=0, long ExpandedRangeStop=-1)
		{
			
			// A stop of -1 means no range, and then every occurrence of the type is deleted. The
			// result reports only whether a deleted occurrence had a collapsed tail, not whether
			// anything was deleted.
			bool _has = false;
			bool useoffsets = ExpandedRangeStop != -1;
			foreach (Occurrence _curr in Occurrences)
				if (_curr.GlobalType == GlobalType)
					if (_curr.Status != CD.OccurrenceStatus.Deleted)
					{
						bool _kill = false;
						if (_curr.Tail != null)
						{
							if (useoffsets)
							{
								// Tail overlap includes the range start: with a range of 100..200,
								// a tail of 50..100 is deleted. Failing that, a caption offset
								// inside the half-open range also counts.
								if ((_curr.Tail.ExpandedOffsetStart < ExpandedRangeStop) && (_curr.Tail.ExpandedOffsetStop >= ExpandedRangeStart))
									_kill = true;
							}
							else
								_kill = true;

							if (_kill && _curr.Tail.IsCollapsed())
								_has = true;
						}
						if (!_kill)
						{
							if (useoffsets)
							{
								if ((_curr.ExpandedOffset >= ExpandedRangeStart) && (_curr.ExpandedOffset < ExpandedRangeStop))
									_kill = true;
							}
						}
						if (_kill)
							_curr.Status = CD.OccurrenceStatus.Deleted;
					}
			return _has;
		}

		/// <summary>
		/// Splits in collapsed coordinates, leaving SplitGap on each side of the cut. With SplitGap
		/// 5, 100..300 cut at 200 gives 100..195 and 205..300.
		/// </summary>
		private void Split(TickIntervalSimple si, long SplitOffset, 
			out TickIntervalSimple ri1, out TickIntervalSimple ri2)
		{
			ri1 = new TickIntervalSimple();
			ri2 = new TickIntervalSimple();

			ri1.CollapsedOffsetStart = si.CollapsedOffsetStart;
			ri1.CollapsedOffsetStop = SplitOffset - SplitGap;
			// A piece shorter than one sample is widened to SplitGap on its far side. A cut at 102
			// gives 92..97; negative ends are clamped to 0.
			if (ri1.CollapsedOffsetStart > (ri1.CollapsedOffsetStop - 1))
			{
				ri1.CollapsedOffsetStart = ri1.CollapsedOffsetStop - SplitGap;
			}
			if (ri1.CollapsedOffsetStart < 0)
				ri1.CollapsedOffsetStart = 0;

			ri2.CollapsedOffsetStart = SplitOffset + SplitGap;
			ri2.CollapsedOffsetStop = si.CollapsedOffsetStop;
			if (ri2.CollapsedOffsetStop < (ri2.CollapsedOffsetStart + 1))
			{
				ri2.CollapsedOffsetStop = ri2.CollapsedOffsetStart + SplitGap;
			}
			if (ri2.CollapsedOffsetStop < 0)
				ri2.CollapsedOffsetStop = 0;
			// Expanded bounds are mapped back from the collapsed ones through ExcludeIntervalList,
			// so the pieces stay aligned with the current exclusions.
			ri1.ExpandedOffsetStart = ExcludeIntervalList.GetExpandedOffset(ri1.CollapsedOffsetStart, false);
			ri1.ExpandedOffsetStop = ExcludeIntervalList.GetExpandedOffset(ri1.CollapsedOffsetStop, false);
			ri2.ExpandedOffsetStart = ExcludeIntervalList.GetExpandedOffset(ri2.CollapsedOffsetStart, false);
			ri2.ExpandedOffsetStop = ExcludeIntervalList.GetExpandedOffset(ri2.CollapsedOffsetStop, false);
		}

		/// <summary>
		/// Сплит оккурренса
		/// </summary>
		/// <param name="Occ"></param>
		/// <returns></returns>
		public bool SplitOccurrence(GraphicOccurrence Occ, long SplitOffset)
		{
			if (Occ == null)
				return false;
			if (Occ.Tail == null)
				return false;
			// The cut must lie inside the tail's collapsed range. The original keeps the left
			// piece and a clone takes the right piece; the clone is appended to Occurrences but
			// joins the caches only at the next recalculation.
			if ((SplitOffset >= Occ.Tail.CollapsedOffsetStart) && (SplitOffset < Occ.Tail.CollapsedOffsetStop))
			{
				GraphicOccurrence _ncw = Occ.Clone() as GraphicOccurrence;
				if( Occ.GlobalType == CD.GlobalOccurrenceType.Epoch)
				{
					// The epoch counter is read before it is incremented, and D2 pads the number
					// to at least two digits.
					_ncw.Name = _ncw.Text = CD.CommonStrings.Epoch + "  #" + (EpochIndex++).ToString("D2");
				}
				TickIntervalSimple _prev = new TickIntervalSimple { CollapsedOffsetStart = Occ.Tail.CollapsedOffsetStart, CollapsedOffsetStop = Occ.Tail.CollapsedOffsetStop };
				TickIntervalSimple _tmp1 = new TickIntervalSimple();
				TickIntervalSimple _tmp2 = new TickIntervalSimple();
				Split(_prev, SplitOffset, out _tmp1, out _tmp2);
				Occ.Tail.SetBounds(_tmp1);
				_ncw.Tail.SetBounds(_tmp2);
				_ncw.CollapsedOffset = _ncw.Tail.CollapsedOffsetStart;
				_ncw.ExpandedOffset = _ncw.Tail.ExpandedOffsetStart;
				Occurrences.Add(_ncw);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Сплит комки
		/// </summary>
		/// <param name="Occ"></param>
		/// <param name="cluster"></param>
		/// <param name="SplitOffset"></param>
		/// <returns></returns>
		public bool SplitCluster(GraphicOccurrence Occ, TailCluster cluster, long SplitOffset)
		{
			if (Occ == null)
				return false;
			if (Occ.Tail == null)
				return false;
			if (cluster == null)
				return false;
			// The bound check uses the occurrence's tail range, not the cluster's. The new cluster
			// keeps the cluster's ID and is integrated into the tail.
			if ((SplitOffset >= Occ.Tail.CollapsedOffsetStart) && (SplitOffset < Occ.Tail.CollapsedOffsetStop))
			{
				TickIntervalSimple _cque = new TickIntervalSimple();
				TickIntervalSimple _nova = new TickIntervalSimple();
				Split(cluster, SplitOffset, out _cque, out _nova);
				TailCluster _ntc = new TailCluster(cluster.ID);
				cluster.SetBounds(_cque);
				_ntc.SetBounds(_nova);
				Occ.Tail.IntegrateCluster(_ntc, true);
				return true;
			}
			return false;
		}

		#endregion Clustered Occurrences

		#region Comparators

		/// <summary>
		/// Ascending order by expanded offset. List.Sort is not stable, so the order of equal
		/// offsets is not kept.
		/// </summary>
		private static int CompareByExpandedOffset(Occurrence occ1, Occurrence occ2)
		{
			if (occ1.ExpandedOffset < occ2.ExpandedOffset)
				return -1;
			else
				if (occ1.ExpandedOffset > occ2.ExpandedOffset)
					return 1;
			// force equal
			return 0;
		}
		
		/// <summary>
		/// Same ordering by input offset, used for probes in input mode.
		/// </summary>
		private static int CompareByExpandedInputOffset(Occurrence occ1, Occurrence occ2)
		{
			if (occ1.ExpandedInputOffset < occ2.ExpandedInputOffset)
				return -1;
			else
				if (occ1.ExpandedInputOffset > occ2.ExpandedInputOffset)
					return 1;
			// force equal
			return 0;
		}
		#endregion Comparators

		public override string ToString()
		{
			// Debug text: the instance hash, then one line per occurrence with its status, text
			// and hash.
			string _str = GetHashCode().ToString();
			foreach (Occurrence _occ in Occurrences)
			{
				_str += _occ.Status.ToString() + " ";
				_str += _occ.ToString() + " ";
				_str += "HASH: " + _occ.GetHashCode().ToString() + " \n";
			}
			return _str;
		}

		public void Show(string Title)
		{
			if (ProbeList != null)
				if (ProbeList.Count > 0)
				{
					foreach (GraphicOccurrence _occ in ProbeList)
					{
					}
				}
		}

		#region ICloneable Members

		public object Clone()
		{
			// MemberwiseClone is shallow, so the copy shares every list, the occurrences and the
			// lock object with the original.
			return this.MemberwiseClone();
		}


		#endregion
	}
}
