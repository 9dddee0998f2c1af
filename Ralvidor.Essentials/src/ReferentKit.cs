using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ralvidor.Essentials
{

    /// <summary>
    /// Контейнер для референтов, используемый для передачи инорфмации об объединении/разделении электродов наложенных
    /// УЗ (см. TRG_01_background_2018#ReferentKit)
    /// </summary>
    public class ReferentKit : System.Collections.IEnumerable
    {
        /// <summary>
        /// Список референтов
        /// </summary>
        protected List<ReferentScope> rslist=null;
        /// <summary>
        /// Новый, пустой контейнер
        /// </summary>
        public ReferentKit() { rslist = new List<ReferentScope>(); }
        /// <summary>
        /// Новый контейнер с одним референтом в списке
        /// </summary>
        /// <param name="mode">режим референтного оборудования</param>
        public ReferentKit(ReferentOperationMode mode) { CreateDefaultScope(mode); }

        /// <summary>
        /// Создание фиксированного количество референтов 
        /// </summary>
        /// <param name="mode"></param>
        protected virtual void CreateDefaultScope(ReferentOperationMode mode)
        {
            // The default scope takes the passed mode with device index 0, so a kit built this way
            // holds one entry.
            rslist = new List<ReferentScope>();
            // Derived classes that override this method may create a different set of scopes.
            ReferentScope scope = new ReferentScope(mode,0);
            rslist.Add(scope);
        }
        /// <summary>
        /// количество референтных связок
        /// </summary>
        public int Count{ get{ if (rslist != null) return rslist.Count; else return 0; } }

        /// <summary>
        /// Проверяет наличие в списке связок с заданным режимом референтов
        /// </summary>
        /// <param name="refMode">проверяемый режим</param>
        /// <returns></returns>
        public bool Contains(ReferentOperationMode refMode)
        {
            if (Count > 0)
            {
                foreach (ReferentScope ss in rslist)
                {
                    if (ss.RefMode == refMode)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Добавить связку референтов в список 
        /// </summary>
        /// <param name="mode">режим референтного оборудования</param>
        /// <param name="DeviceIndex">индекс устройства записи к котоому относятся данные</param>
        public void Add(ReferentOperationMode mode, int DeviceIndex)
        {
            ReferentScope scope = new ReferentScope(mode, DeviceIndex);
            if (rslist == null) rslist = new List<ReferentScope>();
            rslist.Add(scope);
        }
        /// <summary>
        /// Доступ к конкретной связке в списке
        /// </summary>
        ///<param name="DataSourceID">идентификатор источника данных, к котором референты ожидаются</param>
        ///<param name="DeviceIndex">индекс усройства записи, к котоому референты ожидаются</param>
        ///<param name="CreateIfAbsent">если связка отсутствует - создать новую</param>
        ///<returns>связка референтов с запрошенными признаками </returns>
        public ReferentScope GetReferentScope(string DataSourceID, int DeviceIndex, bool CreateIfAbsent)
        {
            ReferentScope ret;
            if (rslist != null)
            {
                foreach (ReferentScope ss in rslist)
                {
                    // Both the source ID and the device index must match; the same device index
                    // under a different source ID gives a separate scope.
                    if (ss.DataSourceID == DataSourceID && ss.DeviceIndex == DeviceIndex) return ss;
                }
            }
            ret = null;
            if (CreateIfAbsent)
            {
                if (rslist == null) rslist = new List<ReferentScope>();
                // The new scope is created from the source ID and index only; its mode is whatever
                // the ReferentScope constructor sets.
                ret = new ReferentScope(DataSourceID, DeviceIndex);
                rslist.Add(ret);
            }
            return ret;
        }

        /// <summary>
        /// Список только режимов из всех связок в списке
        /// </summary>
        /// <returns>Список режимов, снабженный дефолтным значением</returns>
        public List<ReferentOperationMode> GetModeList()
        {

            List<ReferentOperationMode> ret = new List<ReferentOperationMode>();
            if (Count > 0)
            {
                foreach (ReferentScope ss in rslist)
                {
                    ret.Add(ss.RefMode);
                }
            }
            // The result is never empty, so callers can read element 0 without checking.
            if (ret.Count == 0) {
				ret.Add(ReferentOperationMode.Undetermined);
            }
            return ret;
        }
		/// <summary>
		/// поиск значения режима в списке по его порядковому номеру в связке (не по device index, см. TRG_01_background_2018#ReferentKit)
		/// </summary>
		/// <param name="Index">индекс связки в общем списке</param>
		/// <returns></returns>
		public ReferentOperationMode GetMode(int Index)
        {
            // An out-of-range index, including any index on an empty kit, gives Undetermined
            // rather than an exception.
            if (Index >= 0 && Index < Count) 
			{
				return rslist[Index].RefMode;
			} else return ReferentOperationMode.Undetermined;
		}
		/// <summary>
		/// режим референта первой связки
		/// </summary>
		/// <returns></returns>
		public ReferentOperationMode GetMainMode()
        {
            return GetMode(0);
        }

        /// <summary>
        /// Связка по ее индексу в общем списке
        /// </summary>
        /// <param name="Index">индекс связки в общем списке</param>
        /// <returns></returns>
        public ReferentScope GetReferentScope(int Index)
        {
            if (Index >= 0 && Index < Count) 
				return rslist[Index];
			else return null;
		}

        /// <summary>
        /// установить рефернтый режим для связки с указанным индексом
        /// </summary>
        /// <param name="Index">индекс связки в общем списке</param>
        /// <param name="redMode">режим референтов</param>
        public void SetMode(int Index, ReferentOperationMode redMode)
        {
            ReferentScope ss = GetReferentScope(Index);
            if (ss != null)
            {
                ss.RefMode = redMode;
            }
        }

        /// <summary>
        ///предполагаемый режим, согласно межполушарному UID-у
        /// </summary>
        /// <param name="uid">референтный UID</param>
        /// <returns>соответствующий режим референутоой схемы</returns>
        public ReferentOperationMode GetAppropriate(UID uid)
        {
			foreach (ReferentScope ss in rslist)
			{
                // The first scope whose highlight matches wins, so with duplicate highlights the
                // list order (device order after Validate) decides the result.
                if (ss.HighlightedUID == uid) return ss.RefMode;
            }
            return ReferentOperationMode.Undetermined;
        }

        /// <summary>
        /// предполагаемый режим, согласно межполушарному UID-у, а также LinkedEars для A1/A2
        /// </summary>
        /// <param name="uid">референтный UID</param>
        /// <returns>соответствующий режим референутоой схемы</returns>
        public ReferentOperationMode GetAnyAcceptable(UID uid)
        {
            // Only ear and ear-reference UIDs are resolved. The order of the checks sets the
            // priority when several modes are present: LinkedElectrodes, then LinkedElectrodesEx,
            // then Separated, then Joined.
            if (uid == UID.A1 || uid == UID.A2  || uid == UID.AARF)
            {
                if (Contains(ReferentOperationMode.LinkedElectrodes)) return ReferentOperationMode.LinkedElectrodes;
                if (Contains(ReferentOperationMode.LinkedElectrodesEx)) return ReferentOperationMode.LinkedElectrodesEx;
                if (Contains(ReferentOperationMode.Separated)) return ReferentOperationMode.Separated;
                if (Contains(ReferentOperationMode.Joined)) return ReferentOperationMode.Joined;
            }
            return ReferentOperationMode.Undetermined;
        }

        /// <summary>
        /// обработка индивидуальные связок согласно из итоговому режиму
        /// </summary>
        public void Validate()
        {
            // rslist is used without a null check here and in GetAppropriate and
            // SimpleJoinedSeparatedPresent, so these rely on a constructor having allocated the
            // list.
            if (rslist.Count == 0)
            {
                //по крайней мере в списке иолжен быть один элемент
                ReferentScope ss = new ReferentScope("D00", 0);
                // The placeholder is marked Unused, so the loop below never marks it Valid. Its
                // DataSourceID "D00" is what GetReferentScope(string, int, bool) will match.
                ss.SuggestedRefMode = ReferentOperationMode.Unused;
                rslist.Add(ss);
            }
            //сначала упорядочив
            rslist.Sort(delegate (ReferentScope x, ReferentScope y) { return x.DeviceIndex - y.DeviceIndex; });
            foreach (ReferentScope ss in rslist)
            {
                //Invalid  выставится в Undetermined
                if (ss.SuggestedRefMode == ReferentOperationMode.Invalid) ss.SuggestedRefMode = ReferentOperationMode.Undetermined;
                if (ss.RefMode == ReferentOperationMode.Invalid) ss.RefMode = ss.SuggestedRefMode;
                // Valid is true only for modes that actually describe a wiring; the four
                // placeholder modes all count as not valid.
                ss.Valid = ss.RefMode != ReferentOperationMode.Invalid && ss.RefMode != ReferentOperationMode.Unassigned && ss.RefMode != ReferentOperationMode.Unused && ss.RefMode != ReferentOperationMode.Undetermined;
            }
        }
        /// <summary>
        /// проверка на наличие хотябы одного из режимов
        /// </summary>
        public bool SimpleJoinedSeparatedPresent
        {
            get{
                foreach (ReferentScope ss in rslist)
                {
                    if ((ss.RefMode == ReferentOperationMode.Joined || ss.RefMode == ReferentOperationMode.Separated))
                    {
                        return true;
                    }
                }
                return false;
            }

        }
		/// <summary>
		/// проверка, что режим референтов для всех записей - RefAsAux
		/// </summary>
		public bool RefAsAuxPresent 
		{
			get
			{
				return Contains(ReferentOperationMode.RefAuxElectrode);
			}
		}
		/// <summary>
		/// проверка, что в списке присутствует хотя бы два различных режима
		/// </summary>
		public bool VariousPresent
		{
			get
			{
				if (Count > 1)
				{
					//сравнение режимов должно быть независимым от значения индексов
					ReferentOperationMode notSet = (ReferentOperationMode)456456;
					ReferentOperationMode prev = notSet;
					foreach (ReferentScope ss in rslist)
					{
						if (prev == notSet)
						{
							prev = ss.RefMode;
						} else
						{
							// This compares each entry with the first one only, not with its
							// neighbour. Modes A, A, B still return true, because B differs from
							// the first A.
							if (prev != ss.RefMode) return true;
						}
					}
				}
				return false;
			}
		}

        /// <summary>
        /// определение наличия электродов в списке (для подсветки)
        /// </summary>
        /// <param name="uid">проверяемый UID</param>
        /// <param name="A1A2AffctedByLinkedEars">A1/A2 в режиме Separate зависят от режиме связки ушей</param>
        /// <returns>истина, если хотя бы один режим в списке позволяет определить наличие заданного электрода</returns>
        public  bool IsHighlighted(UID uid, bool A1A2AffctedByLinkedEars = false)
        {

            if (rslist != null)
            {
                foreach (ReferentScope ss in rslist)
                {
                    //на A1 А2 наличие информации о ссамлых ушах не влияет, уши можно считать и отключенными
                    //но если включены АРЕФ - независимо от режима оборудования, важно что АРЕФ против ушей сжаты
                    //но только в случаях A1A2AffctedByLinkedEars и режиме Separate - в остальных случаях ARF важнее
                    if (A1A2AffctedByLinkedEars || ss.RefMode==ReferentOperationMode.Separated )
                    {
                        // A1_ACT or A2_ACT counts as highlighted whenever a scope highlights
                        // AADIFF or AARF, but only if the caller asks for linked-ears handling or
                        // that scope is Separated. Otherwise only an exact UID match, checked
                        // below, counts.
                        if (ss.HighlightedUID == UID.AADIFF || ss.HighlightedUID==UID.AARF)
                        {
                            if (uid == UID.A1_ACT || uid == UID.A2_ACT) return true;
                        }
                    }
                    // NOP means the scope has nothing to highlight, so it must never match a
                    // caller that passes NOP.
                    if (ss.HighlightedUID != UID.NOP)
                    {
                        if (ss.HighlightedUID == uid) return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// UID для подсветки
        /// </summary>
        /// <param name="Index">индекс связки</param>
        /// <returns>UID, соответствующий режиму референутоой схемы</returns>
        public UID GetHighlighted (int Index)
        {
            if (rslist != null) {
                if (Index >= 0 && Index < Count) {
                    return rslist[Index].HighlightedUID;
                }
            }
            return UID.NOP;
        }
        
        /// <summary>
        /// обновление списка highlighted UID в связках референтов согласно списку mode-ов
        /// </summary>
        public void UpdateHighlightedUIDs()
        {
            if (rslist != null)
            {
                foreach (ReferentScope ss in rslist)
                {
                    // HighlightedUID is derived data: it goes stale when RefMode changes through
                    // SetMode and stays stale until this is called again.
                    ss.HighlightedUID = ReferentForge.GetHighlightUIDForReferentOperationMode(ss.RefMode);
                }
            }
        }


        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The cast only changes the static type: List<T>.GetEnumerator returns a struct that
            // is boxed here. A null list throws, because the empty constructor is the only path
            // that skips allocation and CreateDefaultScope always allocates.
            return (System.Collections.IEnumerator)rslist.GetEnumerator();
        }

        #endregion 


		#region напечалтка, в том числе и  для settings 

		/// <summary>
		/// список "через пробел" UID-ов, которые соответствуют режимам  референутоой схемы из списка
		/// </summary>
        /// <returns>для записи в ассемблу</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			if (rslist != null)
			{
                //остается для файла настроек совместимости ради
				foreach (ReferentScope ss in rslist)
				{
					// Each scope is followed by a space, so a non-empty result always ends with a
					// trailing space. A null list gives "No REFs", while an empty list gives an
					// empty string.
					sb.Append(ss.ToString());
                    sb.Append(" ");
				}
			}
			else sb.Append("No REFs");
			return sb.ToString();
		}
        #endregion 
    }

    /// <summary>
    /// Расширения enum ReferentOperationMode для управлениями режимами 
    /// </summary>
    public static class ReferentOperationModeExtentions
    {
        /// <summary>
        /// С удалением всех UID/BIO-bias включений и прочих модификаторов
        /// </summary>
        public static ReferentOperationMode ProcessingMode(this ReferentOperationMode mode)
        {
            // This strips modifier bits so the switch statements compare only the base mode. A
            // custom mode that carries a UID in its low bits reduces to CustomElectrode.
            return  mode & ReferentOperationMode.ProcessingModeMask;
        }
        /// <summary>
        /// Выделяется UID, указанный в режиме CustomElectrode или CustomElectrode
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static UID GetUID(this ReferentOperationMode mode)
        {
            // The low 16 bits hold the UID. For example, CreateCustomReferentOperationMode(uid) =
            // 0x01000000 | uid, and masking that with 0xFFFF returns uid as long as uid fits in 16
            // bits.
            return (UID)(((int)mode) & 0x0000ffff);
        }
        /// <summary>
        /// Соединены ли АРЕФ с ушами
        /// </summary>
        /// <param name="refmode"></param>
        /// <returns></returns>
        public static bool IsLinked(this ReferentOperationMode refmode)
        {
            return refmode == ReferentOperationMode.LinkedElectrodes || refmode == ReferentOperationMode.LinkedElectrodesEx || refmode == ReferentOperationMode.LinkedCH2CH4;
        }
    }

    /// <summary>
    /// Структура результата работы алгоритма UpdateREFStates
    /// </summary>
    public struct REFChannelStates
    {
        /// <summary>
        /// Состояние канала АРЕФ
        /// </summary>
        public REFState AAState;
        /// <summary>
        /// Состояние канала самого левого уха
        /// </summary>
        public REFState A1State;
        /// <summary>
        /// Состояние канала самого правого уха
        /// </summary>
        public REFState A2State;
        /// <summary>
        /// Конструктор заблональной заливкой значений
        /// </summary>
        /// <param name="AAState">AAState</param>
        /// <param name="A1State">A1State</param>
        /// <param name="A2State">A2State</param>
        public REFChannelStates(REFState AAState, REFState A1State, REFState A2State)
        {
            this.AAState = AAState;
            this.A1State = A1State;
            this.A2State = A2State;
        }
        /// <summary>
        /// Печатка
        /// </summary>
        /// <returns>Напечатка</returns>
        public override string ToString()
        {
            // Each state is printed as 8 hex digits so that bit flags can be read directly.
            return "AA:" + ((int)AAState).ToString("X8") + "  A1:" + ((int)A1State).ToString("X8") + "  A2:" + ((int)A2State).ToString("X8");
        }
    }


    /// <summary>
    /// Статический класс с единственным методом GetPhysicalUIDList
    /// </summary>
    public static class ShortedForge
    {
        /// <summary>
        /// преобразование UID-лист связки  EEG- логических UID-ов (OUT1, OUT1R и т.д.) в UID-лист со всеми обнаруженными
        /// его физическими синонимами (как они назначены в логическом оборудовании в AMP_DESC)
        /// 
        /// если один из указанных логических синонимов не найден в списке-аргументе - fail
        /// fail(null) не создается - при отображении списка String  считаются эквивалентными null-у
        /// </summary>
        /// <param name="SourceUIDList">исходный список</param>
        /// <param name="Electrodes">список электродов в AMP_DESC</param>
        /// <param name="DeviceIndex">Индекс устройства записи (необходим для поиска по Electrodes)</param>
        /// <returns>полный UID-лист со всеми обнаруженными физическими синонимами, или null, -- если
        /// ни один из логических синонимов в Electrodes-список не найден</returns>
        public static List<UID> GetPhysicalUIDList(List<UID> SourceUIDList, List<Electrode> Electrodes, int DeviceIndex)
        {
            List<UID> ret = null;
            if (SourceUIDList != null)
            {
                foreach (UID uid in SourceUIDList)
                {
                    // This lookup passes no DeviceIndex, so the parameter is not used in the
                    // search. The result is null, not an empty list, when nothing enabled is
                    // found.
                    Electrode elec = Electrode.GetElectrodeInstanceForLogical(Electrodes, uid, false);
                    if (elec != null && elec.PhysicalUID!=UID.INVALID && elec.State==ElectrodeState.Enabled) {
                        if (ret == null) ret = new List<UID>();
                        ret.Add(elec.PhysicalUID);
                    }
                }
            }
            return ret;
        }
    }

    /// <summary>
    /// Статический класс с методами распаковки из ReferentOperationMode всякого, что
    /// соответствует данной схеме
    /// </summary>
    public static class ReferentForge
    {
        delegate void AddUID(UID uid1,UID uid2=UID.NOP);
        /// <summary>
        /// Распаковка списка UID из REF-мода, описывающего текущее подключение, если таковой
        /// не считается возможно, возвращает null
        /// </summary>
        /// <param name="RefMode">режим референтного оборудования</param>
        /// <param name="Electrodes">список электродов для поиска</param>
        /// <param name="DeviceIndex">DeviceIndex для поиска</param>
        public static List<UID> GetPhysicalUIDListForReferentOperationMode(ReferentOperationMode RefMode, List<Electrode> Electrodes, int DeviceIndex)
        {
            List<UID> uidlist = null;
            // The list is created lazily, so a mode that yields no enabled electrodes returns null
            // rather than an empty list.
            AddUID lam_add = (UID uid1, UID uid2) =>{
                if (uid2 == UID.NOP)
                {
                    //физический UID находим в списке, потомуваж таковой может оказаться перевернутым
                    Electrode elec = Electrode.GetElectrodeInstanceForLogical(Electrodes, uid1, false);
                    if (elec != null && elec.PhysicalUID != UID.INVALID && elec.State == ElectrodeState.Enabled)
                    {
                        if (uidlist == null) uidlist = new List<UID>();
                        uidlist.Add(elec.PhysicalUID);
                    }
                }
                else
                {
                    //находим на всякий случай "правильно перевернутой"
                    Electrode elec1 = Electrode.GetElectrodeInstanceForLogical(Electrodes, uid1, false);
                    Electrode elec2 = Electrode.GetElectrodeInstanceForLogical(Electrodes, uid2, false);
                    // A pair is added only if both electrodes resolve and are enabled; a single
                    // missing ear drops the whole pair.
                    if (elec1 != null && elec1.PhysicalUID != UID.INVALID && elec1.State == ElectrodeState.Enabled &&
                        elec2 != null && elec2.PhysicalUID != UID.INVALID && elec2.State == ElectrodeState.Enabled)
                    {
                        if (uidlist == null) uidlist = new List<UID>();
                        uidlist.Add(elec1.PhysicalUID);
                        uidlist.Add(elec2.PhysicalUID);
                    }
                }
            };
            // Joined, Separated, Grounded and the placeholder modes add nothing, so they always
            // return null. LinkedCH2CH4 has no case here and also returns null.
            switch (RefMode.ProcessingMode()) {
                case ReferentOperationMode.Joined:
                    break;
                case ReferentOperationMode.CustomElectrode:
                    lam_add(RefMode.GetUID());
                    break;
                case ReferentOperationMode.RefElectrode:
                    lam_add(UID.RF);
                    break;
                case ReferentOperationMode.A1Electrode:
                    lam_add(UID.A1_ACT);
                    break;
                case ReferentOperationMode.A2Electrode:
                    lam_add(UID.A2_ACT);
                    break;
                case ReferentOperationMode.RefAuxElectrode:
                    lam_add(UID.BIO1);
                    break;
                case ReferentOperationMode.LinkedElectrodes:
                case ReferentOperationMode.LinkedElectrodesEx:
                    lam_add(UID.A1_ACT, UID.A2_ACT);
                    break;
                case ReferentOperationMode.Separated:
                    //детерминированно вернет null
                    break;
                case ReferentOperationMode.Grounded:
                case ReferentOperationMode.Unused:
                    break;
                case ReferentOperationMode.Undetermined:
                case ReferentOperationMode.Unassigned:
                    break;
            }
            return uidlist;
        }

        /// <summary>
        /// получение режима реф, по физическому подключению
        /// </summary>
        /// <param name="UIDList">список физических электродов</param>
        /// <param name="RefModeList">список допустимых режимов реф.оборудования</param>
        /// <param name="DeviceIndex">индекс устройства для обхода по электродам</param>
        /// <param name="Electrodes">UID-ы связок референтов</param>
        /// <returns></returns>
        public static ReferentOperationMode GetReferentOperationModeForUIDList(List<UID> UIDList, List<ReferentOperationMode>RefModeList, int DeviceIndex, List<Electrode> Electrodes)
        {
            // A null UID list and a null mode list give different results (Undetermined and
            // Unused), so callers can tell which input was missing.
            if (UIDList == null) return ReferentOperationMode.Undetermined;
            if (RefModeList == null) return ReferentOperationMode.Unused;

            if (UIDList.Count == 1)
            {
                //переводим в логический UID необходимо даже если определиться в установившимся
                Electrode elec = Electrode.GetElectrodeInstanceForPhysical(Electrodes, UIDList[0], DeviceIndex, false);
                if (elec != null && elec.State != ElectrodeState.Disabled)
                {
                    // A1 and A2 are mapped to their modes before the mode list is consulted, so
                    // they resolve even when RefModeList does not contain them.
                    if (elec.LogicalUID == UID.A1_ACT) return ReferentOperationMode.A1Electrode;
                    if (elec.LogicalUID == UID.A2_ACT) return ReferentOperationMode.A2Electrode;
                    if (elec.LogicalUID != UID.INVALID)
                    {
                        return GetReferentOperationModeForUID(RefModeList, elec.LogicalUID);
                    }
                }
            }
            else if (UIDList.Count == 2)
            {
                //LinkedEars могут быть прописаны в UIDList в любом порядке
                Electrode elec1 = Electrode.GetElectrodeInstanceForPhysical(Electrodes, UIDList[0], DeviceIndex, false);
                Electrode elec2 = Electrode.GetElectrodeInstanceForPhysical(Electrodes, UIDList[1], DeviceIndex, false);
                if (elec1 != null && elec2 != null && elec1.State != ElectrodeState.Disabled && elec2.State != ElectrodeState.Disabled)
                {

                    //protection from Forge, QX должен возвращать только правильные пары
                    if ((elec1.LogicalUID == UID.A1_ACT && elec2.LogicalUID == UID.A2_ACT) ||
                        (elec2.LogicalUID == UID.A1_ACT && elec1.LogicalUID == UID.A2_ACT))
                    {
                        // A valid ear pair resolves only if LinkedElectrodesEx is allowed;
                        // otherwise the code falls through to Undetermined rather than Unregular.
                        if (RefModeList.Contains(ReferentOperationMode.LinkedElectrodesEx)) return ReferentOperationMode.LinkedElectrodesEx;
                    }
                    else return ReferentOperationMode.Unregular;
                }
            } else 
                return ReferentOperationMode.Unregular;


            return ReferentOperationMode.Undetermined;
        }

        /// <summary>
        /// нечесессарно  возвращает неопределенное
        /// </summary>
        /// <param name="RefList">Список референтов, проверяемых на присутствие запрошенного электрода</param>
        /// <param name="uid">Электрод, для которого должен быть подобран режим</param>
        /// <returns>подходящий режим, если он находится в списке, или устанавледное значение</returns>
        public static ReferentOperationMode GetReferentOperationModeForUID(List<ReferentOperationMode> RefList, UID uid)
        {
            // Unassigned is returned when the UID is known but none of the matching modes is in
            // RefList.
            ReferentOperationMode ret=ReferentOperationMode.Unassigned;
            switch (uid)
            {
                case UID.N_REF:
                    ret = ReferentOperationMode.Grounded;
                break;
            case UID.RF:
                if (RefList.Contains(ReferentOperationMode.RefElectrode))
                    ret=ReferentOperationMode.RefElectrode;
                else
                    if (RefList.Contains(ReferentOperationMode.Joined))
                        ret=ReferentOperationMode.Joined;
                break;
            case UID.A1:
                    ret = ReferentOperationMode.A1Electrode; 
                break;
            case UID.A2:
                    ret = ReferentOperationMode.A2Electrode; 
                break;
            case UID.AARF:
                if (RefList.Contains(ReferentOperationMode.LinkedElectrodes))
                    ret = ReferentOperationMode.LinkedElectrodes;
                else
                    if (RefList.Contains(ReferentOperationMode.LinkedElectrodesEx))
                        ret = ReferentOperationMode.LinkedElectrodesEx;
                    else
                        if (RefList.Contains(ReferentOperationMode.LinkedCH2CH4))
                            ret = ReferentOperationMode.LinkedCH2CH4;
                break;
            case UID.AADIFF:
                if (RefList.Contains(ReferentOperationMode.Separated))
                    ret = ReferentOperationMode.Separated;
                break;
            case UID.BIO1:
                if (RefList.Contains(ReferentOperationMode.RefAuxElectrode))
                    ret=ReferentOperationMode.RefAuxElectrode;
                else
                    if (RefList.Contains(ReferentOperationMode.CustomElectrode_BIO1))
                        ret = ReferentOperationMode.CustomElectrode_BIO1;
                break;
            default:
                // Any other UID becomes a custom mode and is not checked against RefList.
                ret = CreateCustomReferentOperationMode(uid);
                break;

            }

            return ret;
        }

        /// <summary>
        /// в каком логическом UID-е "гниют" оборудованиетрки
        /// </summary>
        /// <param name="RefMode">режим реф.оборудования </param>
        /// <returns>UID пассивного электрода</returns>
        public static UID GetUIDForReferentOperationMode(ReferentOperationMode RefMode)
        {
            switch (RefMode.ProcessingMode())
            {
                case ReferentOperationMode.Grounded:
                    return UID.N_REF;
                case ReferentOperationMode.Joined:
                case ReferentOperationMode.RefElectrode:
                    return UID.RF;
                case ReferentOperationMode.RefAuxElectrode:
                    return UID.BIO1;
                case ReferentOperationMode.A1Electrode:
                    return UID.A1;
                case ReferentOperationMode.A2Electrode:
                    return UID.A2;
                case ReferentOperationMode.LinkedElectrodes:
                case ReferentOperationMode.LinkedElectrodesEx:
                case ReferentOperationMode.LinkedCH2CH4:
                    return UID.AARF;
                case ReferentOperationMode.Separated:
                    return UID.AADIFF;
                case ReferentOperationMode.CustomElectrode:
                    return RefMode.GetUID();
            }
            return UID.NOP;
        }

        /// <summary>
        /// Определяем, является ли заданный электрод первичным референтом
        /// Корректен перед любыми сдвигами
        /// </summary>
        /// <param name="uid">UID для проверки</param>
        /// <param name="refMode">режим референта</param>
        /// <returns>true, -- если UID соответствует активному референтному электроду</returns>
        public static bool IsUIDHardwareRerefentElectrode(UID uid, ReferentOperationMode refMode)
        {
            switch (refMode & ReferentOperationMode.ProcessingModeMask)
            {
                case ReferentOperationMode.A1Electrode:
                    return (uid == UID.A1 || uid == UID.A1_ACT);
                case ReferentOperationMode.A2Electrode:
                    return (uid == UID.A2 || uid == UID.A2_ACT);
                case ReferentOperationMode.Joined:
                case ReferentOperationMode.LinkedElectrodes:
                case ReferentOperationMode.LinkedElectrodesEx:
                case ReferentOperationMode.Separated:
                    return (uid == UID.A1 || uid == UID.A1_ACT || uid == UID.A2 || uid == UID.A2_ACT);
                case ReferentOperationMode.Grounded:
                    return uid == UID.N_REF;
                case ReferentOperationMode.RefAuxElectrode:
                    return uid == UID.BIO1;
                case ReferentOperationMode.CustomElectrode:
                    // This is the same low-16-bit extraction as GetUID; the mode is masked before
                    // the switch, so the UID is read from the unmasked refMode.
                    UID customUID = (UID)(((int)refMode) & 0x0000ffff);
                    return customUID == uid;
                case ReferentOperationMode.CustomElectrode_BIO1:
                    return (uid == UID.BIO1);
                case ReferentOperationMode.CustomElectrode_BIO1N:
                    return (uid == UID.BIO1N);
                case ReferentOperationMode.CustomElectrode_BIO2:
                    return (uid == UID.BIO2);
                case ReferentOperationMode.CustomElectrode_BIO2N:
                    return (uid == UID.BIO2N);
                case ReferentOperationMode.RefElectrode:
                    return uid == UID.RF;
                default:
                    return false;
            }
        }

        /// <summary>
        /// "Предполагаемый UID" для иноформирования
        /// </summary>
        /// <param name="RefMode"></param>
        /// <returns></returns>
        public static UID GetHighlightUIDForReferentOperationMode(ReferentOperationMode RefMode)
        {
            switch (RefMode.ProcessingMode())
            {
                case ReferentOperationMode.Grounded:
                    return UID.N_REF;
                case ReferentOperationMode.RefElectrode:
                    return UID.RF;
                case ReferentOperationMode.Joined:
                    return UID.RF;
                case ReferentOperationMode.RefAuxElectrode:
                    // RefAuxElectrode highlights RF here, while GetUIDForReferentOperationMode
                    // maps it to BIO1.
                    return UID.RF;
                case ReferentOperationMode.A1Electrode:
                    return UID.A1;
                case ReferentOperationMode.A2Electrode:
                    return UID.A2;
                case ReferentOperationMode.LinkedElectrodes:
                case ReferentOperationMode.LinkedElectrodesEx:
                case ReferentOperationMode.LinkedCH2CH4:
                    return UID.AARF;
                case ReferentOperationMode.Separated:
                    return UID.AADIFF;
                case ReferentOperationMode.CustomElectrode:
                    return RefMode.GetUID();
            }
            return UID.NOP;
        }


        /// <summary>
        /// Рекоммендуемый "вторичный", или "" референутоый UID для UID текущим режимом референтной схемы
        /// </summary>
        /// <param name="uid">текущий, основной UID</param>
        /// <param name="RefMode">текущий режим рефернтного оборудования</param>
        /// <param name="Align">основная или правая полусфера</param>
        /// <returns>рекомендованный UID вторичного электрода (не зануленный)</returns>
        public static UID GetDefaultSecondaryUID(UID uid, ReferentOperationMode RefMode, GenericAlign Align)
        {
            //эта функция должна использоваться только для консисентных UID-ов, когда нзаначается вторичный электрод
            if (UIDDefaultsEx.GetType(uid) != UTID.EEG) return UID.NOREF; 

            switch (RefMode.ProcessingMode())
            {
                case ReferentOperationMode.Grounded:
                    return UID.N_REF;
                case ReferentOperationMode.Joined:
                case ReferentOperationMode.RefElectrode:
                case ReferentOperationMode.RefAuxElectrode:
                    return UID.RF;
                case ReferentOperationMode.A1Electrode:
                    return UID.A1;
                case ReferentOperationMode.A2Electrode:
                    return UID.A2;
                case ReferentOperationMode.LinkedElectrodes:
                case ReferentOperationMode.LinkedElectrodesEx:
                case ReferentOperationMode.LinkedCH2CH4:
                    return UID.AARF;
                case ReferentOperationMode.Separated:
                    switch (Align)
                    {
                        //задвоение референтов: переход из рефенрного RF в А1 и обратно на левой ветке не ошибок все
                        //потому что это необходимо для перехода от объединенного (RF) в разделенный рефентов
                        //чтобы зажечь сразу два квадратика (сменить удат тут нельзя, сменится обратно, можно только
                        //оптом зажечь два квадрата
                        case GenericAlign.Left:
                            return UID.A1;
                        case GenericAlign.Right:
                            return UID.A2;
                        default:
                            return UID.RF;
                    }
                case ReferentOperationMode.CustomElectrode:
                    UID custom = RefMode.GetUID();
                    // A custom reference cannot be its own secondary, so a channel that is the
                    // custom electrode gets NOP.
                    if (uid == custom) return UID.NOP;
                    return custom;
            }
            return UID.NOREF;
        }


        /// <summary>
        /// Создание REF-мода, описывающего окивленное(?) подключение
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public static ReferentOperationMode CreateCustomReferentOperationMode(UID uid)
        {
            // Bit 24 marks the mode as custom and the low 16 bits carry the UID, to be read back
            // by GetUID. A UID wider than 16 bits would spill into the flag bits.
            return (ReferentOperationMode)(0x01000000 | (int)uid);
        }

        /// <summary>
        /// Тестирование распаковки
        /// </summary>
        public static void Test()
        {
        }
    }

    /// <summary>
    /// Параметры для генерации разных сигналов для клиента или для удаленного устройства
    /// </summary>
    public class SignalParameters
    {
        /// <summary>
        /// UID генерирующего канала
        /// </summary>
        public UID uid;
        /// <summary>
        /// однотональный/синхронно-асинхронный режим / форма сигнала 
        /// </summary>
        public SignalForm Form;
        /// <summary>
        /// частота первого тона частота 
        /// </summary>
        public double Frequency1;
        /// <summary>
        /// частота второго тона
        /// </summary>
        public double Frequency2;
        /// <summary>
        ///  размах колебаний в вольтах
        /// </summary>
        public double Amp;
        /// <summary>
        ///начальная фаза или начальный отсчет генератора для клиента
        /// </summary>
        public double Shift;

        /// <summary>
        /// внутренний счетчик
        /// </summary>
        public double x;
        /// <summary>
        /// внутренний счетчик для генераторов
        /// </summary>
        public int Count;

        /// <summary>
        /// Должен ли генерируемый сигнал быть изменчивым с каждым вызовом
        /// </summary>
        public bool Variable;


        /// <summary>
        /// насколько сильно вначале периода накладывается сдвиг
        /// </summary>
        public double PeriodShiftPercent;
        /// <summary>
        /// направление этого сдвига вперед или назал
        /// </summary>
        public int PeriodShiftDirection;
        /// <summary>
        /// временное хранилище данных для перебора при построении 
        /// </summary>
        public double[] data = null;

        /// <summary>
        /// Конструктор для одной частоты
        /// </summary>
        /// <param name="uid">UID генерирующего канала</param>
        /// <param name="Form">однотональный/синхронно-асинхронный режим / форма сигнала </param>
        /// <param name="Frequency">частота </param>
        /// <param name="Amp">размах колебаний в вольтах</param>
        /// <param name="Shift">начальная фаза или начальный отсчет генератора для клиента</param>
        /// <param name="Variable">меняется ли каждый вызов</param>
        public SignalParameters(UID uid, SignalForm Form, double Frequency, double Amp, double Shift=0, bool Variable=false)
        {
            this.uid = uid;
            this.Form = Form;
            this.Frequency1 = Frequency;
            // With one frequency both tones are equal, so any code that reads Frequency2 treats
            // the signal as single-tone.
            this.Frequency2 = Frequency;
            this.Amp = Amp;
            this.Shift = Shift;

            this.x = 0;
            this.Count = 0;
            PeriodShiftPercent = 0;
            // The direction starts at +1, and with a shift of 0 percent no period shift is applied
            // until PeriodShiftPercent is set.
            PeriodShiftDirection = 1;
            this.Variable = Variable;
        }

        /// <summary>
        /// Конструктор для двурх частот
        /// </summary>
        /// <param name="uid">UID генерирующего канала</param>
        /// <param name="Form">однотональный/синхронно-асинхронный режим / форма сигнала </param>
        /// <param name="Frequency1">частота первого тона </param>
        /// <param name="Frequency2">частота второго тона см</param>
        /// <param name="Amp">размах колебаний в вольтах</param>
        /// <param name="Shift">начальная фаза или начальный отсчет генератора для клиента</param>
        /// <param name="Variable">меняется ли каждый вызов</param>
        public SignalParameters(UID uid, SignalForm Form, double Frequency1, double Frequency2, double Amp, double Shift = 0, bool Variable = false)
        {
            this.uid = uid;
            this.Form = Form;
            this.Frequency1 = Frequency1;
            this.Frequency2 = Frequency2;
            this.Amp = Amp;
            this.Shift = Shift;

            this.x = 0;
            this.Count = 0;
            PeriodShiftPercent = 0;
            PeriodShiftDirection = 1;
            this.Variable = Variable;
        }
        /// <summary>
        /// Получение текущего периода 1-го такта для текущей скорости
        /// </summary>
        /// <param name="SamplingFrequency"></param>
        /// <returns></returns>
        public double GetPeriod1(double SamplingFrequency)
        {
            return GetPeriod(Frequency1, SamplingFrequency);
        }

        /// <summary>
        /// Получение текущего периода 2-го такта для текущей скорости
        /// </summary>
        /// <param name="SamplingFrequency"></param>
        /// <returns></returns>
        public double GetPeriod2(double SamplingFrequency)
        {
            return GetPeriod(Frequency2, SamplingFrequency);
        }

        /// <summary>
        /// Получение текущего периода для скорости
        /// </summary>
        /// <param name="Freq">частота в Герцах</param>
        /// <param name="SamplingFrequency"></param>
        /// <returns></returns>
        public static double GetPeriod(double Freq, double SamplingFrequency)
        {
            // This is the phase step per sample in radians. For example, 10 Hz sampled at 500 Hz
            // gives 2π·10/500 ≈ 0.1257. A sampling frequency of zero gives infinity or NaN, not an
            // exception.
            return 2 * Math.PI * Freq / SamplingFrequency;
        }

    }


}
