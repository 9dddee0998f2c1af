namespace Ralvidor.Parameters
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml.Serialization;

    using Ralvidor.Essentials;
    using Ralvidor.CommonData;
    using Ralvidor.Hardware;

    /// <summary>
    /// Параметры ввода по умолчанию.
    /// </summary>
    public class InputDefaultParameters : IParametersBase, ICloneable
    {
        /// <summary>
        /// Количество режимов референтности
        /// </summary>
        public const int REF_SELECTION_COUNT = 2;

        /// <summary>
        /// UID режима референтности, не используемого для замены.
        /// </summary>
        private const int REFERMODE_RESISTANCE_CONTROL = 990;

        /// <summary>
        /// Тип настраиваемой системы ввода.
        /// </summary>
        private InputParametersSetType _ActiveSetType;

        /// <summary>
        /// Типы параметров для настройки систем ввода.
        /// </summary>
        [XmlElement(ElementName = "ParamSet")]
        public List<InputDefaultParametersSet> ParamSet;

        /// <summary>
        /// Целевая длина записи.
        /// </summary>
        [XmlAttribute(AttributeName = "RecLength")]
        public int TargetRecordSeconds = 0;

        /// <summary>
        /// Запуск трансляции.
        /// </summary>
        [XmlAttribute(AttributeName = "AutoStartInput")]
        public bool AutoStartInput = true;

        /// <summary>
        /// Флаг блокировки замены монтажа по умолчанию с кнопки Reset.
        /// </summary>
        [XmlIgnore]
        public bool MontageReplacedByDefault;

        /// <summary>
        /// Активен ли контроль замыканий на плате сопряжения.
        /// </summary>
        [XmlElement(ElementName = "ShortControl")]
        public bool HardwareShortCircuitControlActive = false;

        /// <summary>
        /// Активна ли альтернативная схема чередования тока для катодов.
        /// </summary>
        [XmlElement(ElementName = "ImpProbeAlternate")]
        public bool ImpedanceProbingAlternateActive = false;

        /// <summary>
        /// Активна ли компрессия данных.
        /// </summary>
        [XmlElement(ElementName = "DataCompression")]
        public bool DataCompressionActive = false;

        /// <summary>
        /// Показывать только совместимое оборудование.
        /// </summary>
        [XmlElement(ElementName = "ShowCompatibleHardware")]
        public bool ShowOnlyCompatibleSecondaryHardware = true;

        /// <summary>
        /// Строго соответствкет прибору.
        /// </summary>
        [XmlElement(ElementName = "IdentifyOnSelect")]
        public bool IdentifyOnSelect = true;

        /// <summary>
        /// Активно ли управление усилением с платы усилителя.
        /// </summary>
        [XmlElement(ElementName = "GainControl")]
        public bool HardwareGainControlActive = true;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public InputDefaultParameters()
        {

        }

        /// <summary>
        /// Генерирует новую группу параметров заданного типа.
        /// </summary>
        /// <param name="SetType">Тип группы параметров.</param>
        /// <returns>Новая группа параметров.</returns>
        private InputDefaultParametersSet CreateParametersSet(InputParametersSetType SetType)
        {
            InputDefaultParametersSet res = new InputDefaultParametersSet();
            res.SetType = SetType;

            switch (SetType)
            {
                case InputParametersSetType.Default:
                    {
                        // Без замены параметров
                        res.OptionList = null;
                        break;
                    }
                case InputParametersSetType.Scenario:
                    {
                        // Ограничения на доступность элементов управления
                        // для системы ввода группового сценария
                        res.OptionList = new List<InputDefaultParametersConfigurationItem>();

                        res.OptionList.Add(new InputDefaultParametersConfigurationItem(
                            InteractiveItemType.DeviceDetectMode,
                            true,
                            0));
                        res.OptionList.Add(new InputDefaultParametersConfigurationItem(
                            InteractiveItemType.RefMode,
                            true,
                            1));
                        res.OptionList.Add(new InputDefaultParametersConfigurationItem(
                            InteractiveItemType.DeviceList,
                            true,
                            0));
                        res.OptionList.Add(new InputDefaultParametersConfigurationItem(
                            InteractiveItemType.AuxDeviceList,
                            true,
                            0));
                        res.OptionList.Add(new InputDefaultParametersConfigurationItem(
                            InteractiveItemType.Montage,
                            false,
                            0));
                        res.OptionList.Add(new InputDefaultParametersConfigurationItem(
                            InteractiveItemType.SamplingFrequency,
                            false,
                            1));
                        break;
                    }
                case InputParametersSetType.AmbulatoryNew:
                case InputParametersSetType.AmbulatoryMonitor:
                    {
                        res.OptionList = null;
                        break;
                    }
            };
            return res;
        }

        /// <summary>
        /// Тип настраиваемой системы ввода.
        /// </summary>
        [XmlIgnore]
        public InputParametersSetType ActiveSetType
        {
            get
            {
                return this._ActiveSetType;
            }
            private set
            {
                this._ActiveSetType = value;
            }
        }

        /// <summary>
        /// Активировать группу параметров.
        /// </summary>
        /// <param name="SetType">Тип группы параметров.</param>
        /// <returns>true если параметры созданны и активированны.</returns>
        public bool ActivateParametersSet(InputParametersSetType SetType)
        {
            if (this.GetInputParametersSet(SetType, true) != null) // NOTE: such call does not reset existing set parameters
            {
                ActiveSetType = SetType;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Получает индекс для конкретного типа параметров и добавляет параметры, если их нет.
        /// </summary>
        /// <param name="SetType">Тип параметров.</param>
        /// <param name="CreateIfAbsent">Добавить параметры, если их еще нет.</param>
        /// <returns>Индекс для для конкретного типа параметров или -1, если ничего не найдено.</returns>
        public int GetInputParametersSetIndex(InputParametersSetType SetType, bool CreateIfAbsent)
        {
            for (int i = 0; i < this.ParamSet.Count; i++)
            {
                if (this.ParamSet[i].SetType == SetType)
                {
                    return i;
                }
            }
            if (CreateIfAbsent)
            {
                InputDefaultParametersSet NewSet = this.CreateParametersSet(SetType);
                this.ParamSet.Add(NewSet);
                return this.ParamSet.Count - 1;
            }
            return -1;
        }

        /// <summary>
        /// Получает группу параметров для конкретного типа и добавляет, если их еще нет.
        /// </summary>
        /// <param name="SetType">Тип параметров.</param>
        /// <param name="CreateIfAbsent">Создать если их еще нет.</param>
        /// <returns>Параметры для конкретного типа параметров.</returns>
        public InputDefaultParametersSet GetInputParametersSet(InputParametersSetType SetType, bool CreateIfAbsent)
        {
            int i = this.GetInputParametersSetIndex(SetType, CreateIfAbsent);
            if ((i >= 0) && (i < this.ParamSet.Count))
            {
                return this.ParamSet[i];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Возвращает параметры для текущей системы воода.
        /// </summary>
        /// <returns>Параметры для текущей системы ввода.</returns>
        public InputDefaultParametersSet GetActiveInputParametersSet()
        {
            foreach (InputDefaultParametersSet iSet in this.ParamSet)
            {
                if (iSet.SetType == ActiveSetType)
                {
                    return iSet;
                }
            }
            return this.GetInputParametersSet(InputParametersSetType.Default, true);
        }

        /// <summary>
        /// Получает группу параметров в которой содержится переданный параметр.
        /// </summary>
        /// <param name="ItemType">Тип параметра.</param>
        /// <returns>Группу параметров.</returns>
        private InputDefaultParametersSet GetTargetSetForItem(InteractiveItemType ItemType)
        {
            if (this.ActiveSetType == InputParametersSetType.Unknown)
            {
                this.ActiveSetType = InputParametersSetType.Default;
            }

            InputDefaultParametersSet ActiveSet = this.GetInputParametersSet(this.ActiveSetType, true);

            if ((ActiveSet != null) && (!ActiveSet.IsTransparent(ItemType)))
            {
                return ActiveSet;
            }
            return this.GetInputParametersSet(InputParametersSetType.Default, true);
        }

        /// <summary>
        /// Returns the restriction level of specified parameter for current input set type. 
        /// </summary>
        /// <param name="ItemType">The parameter type</param>
        /// <returns>The restriction level.</returns>
        public int GetRestrictionLevel(InteractiveItemType ItemType)
        {
            if (this.ActiveSetType == InputParametersSetType.Unknown)
            {
                this.ActiveSetType = InputParametersSetType.Default;
            }
            InputDefaultParametersSet ActiveSet = this.GetInputParametersSet(this.ActiveSetType, true);
            if (ActiveSet != null)
            {
                return ActiveSet.GetRestrictionLevel(ItemType);
            }
            return 0;
        }

        public bool IsRestricted(InteractiveItemType ItemType)
        {
            return (GetRestrictionLevel(ItemType) > 0);
        }

        /// <summary>
        /// Checks whether user parameters editing is allowed for specified parameters.
        /// </summary>
        /// <returns>False if this parameters set is readonly.</returns>
        public bool IsUserEditable()
        {
            return this.ActiveSetType != InputParametersSetType.AmbulatoryMonitor;
        }

        public DeviceDescription GetSelectedAuxDevice_Description()
        {
            if (AuxDevDesc == null)
            {
                return null;
            }

            if (AuxDevDesc.Count == 0)
            {
                return null;
            }

            // NOTE: Auxiliary parameters input assume single select at now.
            return (DeviceDescription)AuxDevDesc[0];
        }

        public HardwareClassID GetSelectedAuxHardwareClassID(HardwareClassID ReplacementClassID = HardwareClassID.Undefined)
        {
            DeviceDescription auxDd = GetSelectedAuxDevice_Description();
            if (auxDd != null)
            {
                return auxDd.HardwareClass;
            }

            return ReplacementClassID;
        }

        /// <summary>
        /// Доступные в системе для выбора устройства ввода основного оборудования.
        /// </summary>
        [XmlIgnore]
        public DeviceDetectBundle MainDeviceDetectMode
        {
            get
            {
                return GetTargetSetForItem(InteractiveItemType.DeviceDetectMode)._MainDeviceDetectMode;
            }
            set
            {
                GetTargetSetForItem(InteractiveItemType.DeviceDetectMode)._MainDeviceDetectMode = value;
            }
        }

        /// <summary>
        /// Доступные в системе для выбора устройства ввода вспомогательного оборудования.
        /// </summary>
        [XmlIgnore]
        public DeviceDetectBundle SecondaryDeviceDetectMode
        {
            get
            {
                return GetTargetSetForItem(InteractiveItemType.DeviceDetectMode)._SecondaryDeviceDetectMode;
            }
            set
            {
                GetTargetSetForItem(InteractiveItemType.DeviceDetectMode)._SecondaryDeviceDetectMode = value;
            }
        }

        /// <summary>
        /// Returns selected R1/R2 referent mode
        /// </summary>
        /// <param name="index">The referent index 0|1</param>
        /// <returns>The selected referent mode</returns>
        public ReferentOperationMode GetRefMode(int index)
        {
            InteractiveItemType eType = InteractiveItemType.RefMode;
            ReferentOperationMode eMode;
            switch (index)
            {
                case 0:
                    eMode = GetTargetSetForItem(eType)._RefMode1;
                    break;
                case 1:
                    eMode = GetTargetSetForItem(eType)._RefMode2;
                    break;
                default:
                    eMode = ReferentOperationMode.Invalid;
                    break;
            };
            
            //
            // Get "auto" for Scenarios
            //
            if ((eMode == ReferentOperationMode.Undefined) &&
                (_ActiveSetType == InputParametersSetType.Scenario))
            {
                eMode = ReferentOperationMode.PhysAuto;
            }

            return eMode;
        }

        /// <summary>
        /// Sets the selected R1/R2 referent mode.
        /// </summary>
        /// <param name="index">The referent index 0|1</param>
        /// <param name="mode">The referent mode to be set.</param>
        public void SetRefMode(int index, ReferentOperationMode mode)
        {
            InteractiveItemType eType = InteractiveItemType.RefMode;
            switch (index)
            {
                case 0:
                    GetTargetSetForItem(eType)._RefMode1 = mode;
                    break;
                case 1:
                    GetTargetSetForItem(eType)._RefMode2 = mode;
                    break;
            };
        }

        private ReferentOperationMode CheckRefMode(ReferentOperationMode rmode)
        {
            //
            // Do not allow Undefined for Scenarios
            //
            if ((rmode == ReferentOperationMode.Undefined) &&
                (_ActiveSetType == InputParametersSetType.Scenario))
            {
                rmode = ReferentOperationMode.PhysAuto;
            }
            return rmode;
        }

        /// <summary>
        /// Sets referent kit settings предварительно сохраненные для текущего прибора.
        /// </summary>
        /// <param name="refKit">The referent kit to restore</param>
        public void SetReferentKit(ReferentKit refKit)
        {
            InteractiveItemType eType = InteractiveItemType.RefMode;
 
			var refModeList = refKit.GetModeList();
			if (refModeList != null)
			{
				for (int i = 0; i < refModeList.Count; i++)
				{
					switch (i)
					{
						case 0:
							{
								GetTargetSetForItem(eType)._RefMode1 = refModeList[i];
								break;	
							}
						case 1:
							{
								GetTargetSetForItem(eType)._RefMode2 = refModeList[i];
								break;
							}
					}
				}
			}
        }

        /// <summary>
        /// Возвращает набор настроек референтности
        /// </summary>
        /// <returns>Набор настроек референтности</returns>
        public ReferentKit GetReferentKit()
        {
            var Res = new ReferentKit();
            Res.Add(GetRefMode(0), 0);
            Res.Add(GetRefMode(1), 1);
            return Res;
        }

        /// <summary>
        /// Returns referent replacement depends on mode and device options
        /// </summary>
        /// <param name="refMode">The current Referent mode.</param>
        /// <param name="reflist">The list of available replacements.</param>
        /// <param name="Flags">Flags defined options for replacement.</param>
        /// <returns>Аppropriate replacement mode depends on setttings.</returns>
        public ReferentOperationMode GetReferentReplacement(ReferentOperationMode refMode,
                                   List<ReferentOperationMode> reflist,
                                   ReferentOverrideFlags Flags)
        {
            if ((reflist != null) && (Flags != ReferentOverrideFlags.None))
            {
                // Always allow auto/man toggle if available
                if (refMode == ReferentOperationMode.Auto)
                {
                    if (reflist.Contains(ReferentOperationMode.Manual))
                    {
                        return ReferentOperationMode.Manual;
                    }
                }
                if (refMode == ReferentOperationMode.Manual)
                {
                    if (reflist.Contains(ReferentOperationMode.Auto))
                    {
                        return ReferentOperationMode.Auto;
                    }
                }

                if ( ( Flags & ReferentOverrideFlags.UseLastMode ) > 0)
                {
                    // Check if this mode was used last time for this device
                    InputDefaultParametersSet settings = this.GetActiveInputParametersSet();
                    if (settings != null)
                    {
                        if (settings.RefHistory != null)
                        {
                            foreach (ReferentOperationMode lastmode in settings.RefHistory)
                            {
                                if ((lastmode != refMode) && reflist.Contains(lastmode))
                                {
                                    return lastmode;
                                }
                            }
                        }
                    }
                }

                ReferentOperationMode mode = ReferentOperationMode.Undefined;
                if (reflist.Count > 0)
                {
                    if (reflist.Count > 1)
                    {
                        //
                        // We may want replacement with non default modes also
                        //
                        if ((Flags & ReferentOverrideFlags.ApplyDeviceOptions) > 0)
                        {
                            mode = reflist[0];
                        }
                    }
                    else
                    {
                        if ((Flags & ReferentOverrideFlags.ApplyDefault) > 0)
                        {
                            mode = reflist[0];
                        }
                    }
                }

                if ( ( Flags & ReferentOverrideFlags.DoNotChangeCurrent ) > 0 )
                {
                    mode = refMode;
                }

                if ((int)mode.GetUID() == REFERMODE_RESISTANCE_CONTROL)
                {
                    mode = ReferentOperationMode.Undefined;
                }

                
                return mode;
            }
            return ReferentOperationMode.Undefined;
        }

        /// <summary>
        /// Список устройств для основной синхронизации.
        /// </summary>
        [XmlIgnore]
        public List<DeviceDescription> MainDevDesc
        {
            get
            {
                return this.GetTargetSetForItem(InteractiveItemType.DeviceList)._MainDevDesc;
            }
            set
            {
                this.GetTargetSetForItem(InteractiveItemType.DeviceList)._MainDevDesc = value;
            }
        }

        /// <summary>
        /// Список устройств для доплонительной синхронизации.
        /// </summary>
        [XmlIgnore]
        public List<DeviceDescription> AuxDevDesc
        {
            get
            {
                return this.GetTargetSetForItem(InteractiveItemType.AuxDeviceList)._AuxDevDesc;
            }
            set
            {
                this.GetTargetSetForItem(InteractiveItemType.AuxDeviceList)._AuxDevDesc = value;
            }
        }
        /// <summary>
        /// Порог импеданса.
        /// </summary>
        [XmlIgnore]
        public int ImpedanceThresholdValue
        {
            get
            {
                return this.GetTargetSetForItem(InteractiveItemType.ImpedanceThreshold).
                    _ImpedanceThresholdValue;
            }
            set
            {
                this.GetTargetSetForItem(InteractiveItemType.ImpedanceThreshold).
                    _ImpedanceThresholdValue = value;
            }
        }

        /// <summary>
        /// Имя градиентной шкалы индикатора импеданса.
        /// </summary>
        [XmlIgnore]
        public string ImpedanceScaleCompactFileName
        {
            get
            {
                return this.GetTargetSetForItem(InteractiveItemType.ImpedanceScaleName).
                    _ImpedanceScaleCompactFileName;
            }
            set
            {
                this.GetTargetSetForItem(InteractiveItemType.ImpedanceScaleName).
                    _ImpedanceScaleCompactFileName = value;
            }
        }

        /// <summary>
        /// Previously registered gradient file name
        /// </summary>
        [XmlIgnore]
        public GradientScale ActiveImpedanceScale
        {
            get
            {
                // If settings are currently initializing
                // use default for now
                if (ActiveSetType == InputParametersSetType.Unknown)
                {
                    ActiveSetType = InputParametersSetType.Default;
                }
                InputDefaultParametersSet ActiveSet = GetInputParametersSet(ActiveSetType, true);
                if (ActiveSet != null)
                {
                    return ActiveSet.ImpedanceScale;
                }
                return null;
            }

            set
            {
                if (ActiveSetType == InputParametersSetType.Unknown)
                {
                    ActiveSetType = InputParametersSetType.Default;
                }
                InputDefaultParametersSet ActiveSet = GetInputParametersSet(ActiveSetType, true);
                if (ActiveSet != null)
                {
                    ActiveSet.ImpedanceScale = value;
                }
            }
        }

        /// <summary>
        /// Имя файла монтажа.
        /// </summary>
        [XmlIgnore]
        public string MontageFileName
        {
            get
            {
                return this.GetTargetSetForItem(InteractiveItemType.Montage)._MontageFileName;
            }
            set
            {
                this.GetTargetSetForItem(InteractiveItemType.Montage)._MontageFileName = value;
            }
        }

        /// <summary>
        /// Имя файла профиля коммутации.
        /// </summary>
        [XmlIgnore]
        public string CommutationProfileFileName
        {
            get
            {
                return this.GetTargetSetForItem(InteractiveItemType.CommutationProfile)._CommutationProfileFileName;
            }
            set
            {
                this.GetTargetSetForItem(InteractiveItemType.CommutationProfile)._CommutationProfileFileName = value;
            }
        }

        /// <summary>
        /// Частота дискретизации.
        /// </summary>
        [XmlIgnore]
        public Double SamplingFrequency
        {
            get
            {
                return this.GetTargetSetForItem(InteractiveItemType.SamplingFrequency)._SamplingFrequency;
            }
            set
            {
                this.GetTargetSetForItem(InteractiveItemType.SamplingFrequency)._SamplingFrequency = value;
            }
        }

        /// <summary>
        /// Аппаратное усиление ЭЭГ.
        /// </summary>
        [XmlIgnore]
        public int HardGainEEG
        {
            get
            {
                return this.GetTargetSetForItem(InteractiveItemType.HardGainEEG).HardGainCodeEEG;
            }
            set
            {
                this.GetTargetSetForItem(InteractiveItemType.HardGainEEG).HardGainCodeEEG = value;
            }
        }
        
        /// <summary>
        /// Аппаратное усиление полиграфии.
        /// </summary>
        [XmlIgnore]
        public int HardGainPoly
        {
            get
            {
                return this.GetTargetSetForItem(InteractiveItemType.HardGainPoly).HardGainCodePoly;
            }
            set
            {
                this.GetTargetSetForItem(InteractiveItemType.HardGainPoly).HardGainCodePoly = value;
            }
        }

        /// <summary>
        /// Аппаратное усиление реографии.
        /// </summary>
        [XmlIgnore]
        public int HardGainRef
        {
            get
            {
                return this.GetTargetSetForItem(InteractiveItemType.HardGainRef).HardGainCodeRef;
            }
            set
            {
                this.GetTargetSetForItem(InteractiveItemType.HardGainRef).HardGainCodeRef = value;
            }
        }

        /// <summary>
        /// Скорость развертки.
        /// </summary>
        [XmlIgnore]
        public SpeedCode Speed
        {
            get
            {
                return this.GetTargetSetForItem(InteractiveItemType.Speed)._SpeedCode;
            }
            set
            {
                this.GetTargetSetForItem(InteractiveItemType.Speed)._SpeedCode = value;
            }
        }

        /// <summary>
        /// Чувствителность.
        /// </summary>
        [XmlIgnore]
        public GainCode Sens
        {
            get
            {
                return this.GetTargetSetForItem(InteractiveItemType.Sens)._Sens;
            }
            set
            {
                this.GetTargetSetForItem(InteractiveItemType.Sens)._Sens = value;
            }
        }
        
        /// <summary>
        /// Значение фильтра нижних частот.
        /// </summary>
        [XmlIgnore]
        public SoftFilter LowPass
        {
            get
            {
                return this.GetTargetSetForItem(InteractiveItemType.Filters)._LowPass;
            }
            set
            {
                this.GetTargetSetForItem(InteractiveItemType.Filters)._LowPass = value;
            }
        }

        /// <summary>
        /// Значение фильтра верних частот.
        /// </summary>
        [XmlIgnore]
        public SoftFilter HighPass
        {
            get
            {
                return this.GetTargetSetForItem(InteractiveItemType.Filters)._HighPass;
            }
            set
            {
                this.GetTargetSetForItem(InteractiveItemType.Filters)._HighPass = value;
            }
        }

        /// <summary>
        /// Состояние фильтра 50 Гц.
        /// </summary>
        [XmlIgnore]
        public SoftFilter Notch
        {
            get
            {
                return this.GetTargetSetForItem(InteractiveItemType.Filters)._Notch;
            }
            set
            {
                this.GetTargetSetForItem(InteractiveItemType.Filters)._Notch = value;
            }
        }

        /// <summary>
        /// Возвращает строку содержащию значения.
        /// </summary>
        /// <returns>Строка, содержащая значения.</returns>
        public string Show()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("montage " + MontageFileName);
            sb.AppendLine("freq " + SamplingFrequency);
            sb.AppendLine("speed " + Speed);
            sb.AppendLine("sens " + Sens);
            sb.AppendLine("GAIN EEG " + HardGainEEG);
            sb.AppendLine("GAIN POLY " + HardGainPoly);
            sb.AppendLine("GAIN REF " + HardGainRef);
            sb.AppendLine("refmode(0) " + GetRefMode(0));
            sb.AppendLine("refmode(1) " + GetRefMode(1));
            sb.AppendLine("low " + LowPass);
            sb.AppendLine("high " + HighPass);
            sb.AppendLine("notch " + Notch);
            return sb.ToString();
        }

        /// <summary>
        /// Режим работы симмулятора.
        /// </summary>
        public static int SimulatorMode { get; set; }

        /// <summary>
        /// Проверяет все поля на правильность.
        /// </summary>
        /// <param name="ForceReset">Заменять на значения по умолчанию.</param>
        void IParametersBase.Validate(bool ForceReset)
        {
            if ((this.ParamSet == null) || (this.ParamSet.Count == 0))
            {
                this.ParamSet = new List<InputDefaultParametersSet>();
                this.ParamSet.Add(this.CreateParametersSet(InputParametersSetType.Default));
            }

            // Проверка если не найден Default - добавляем первый.
            bool IsDefaultSetExist = false;
            foreach (InputDefaultParametersSet iSet in this.ParamSet)
            {
                if ((iSet.SetType == InputParametersSetType.Default))
                {
                    IsDefaultSetExist = true;
                    break;
                }
            }

            if (!IsDefaultSetExist)
            {
                // Если не найдено добавляем первый.
                this.ParamSet.Insert(0, this.CreateParametersSet(InputParametersSetType.Default));
            }

            // Проверка если имеется пустой элемент.
            List<InputDefaultParametersSet> EmptyList = new List<InputDefaultParametersSet>();
            foreach (InputDefaultParametersSet iSet in this.ParamSet)
            {
                if (iSet.SetType == InputParametersSetType.Unknown)
                {
                    EmptyList.Add(iSet);
                }
            }

            foreach (InputDefaultParametersSet iSetEmpty in EmptyList)
            {
                this.ParamSet.Remove(iSetEmpty);
            }

            foreach (InputDefaultParametersSet iSet in this.ParamSet)
            {
                iSet.Validate(SimulatorMode);
            }

            return;
        }

        /// <summary>
        /// Клонирует поля.
        /// </summary>
        /// <returns>Копию параметров.</returns>
        public object Clone()
        {
            InputDefaultParameters _Clone = base.MemberwiseClone() as InputDefaultParameters;

            if (this.ParamSet != null)
            {
                _Clone.ParamSet = new List<InputDefaultParametersSet>();
                foreach (InputDefaultParametersSet iSet in this.ParamSet)
                {
                    _Clone.ParamSet.Add((iSet.Clone() as InputDefaultParametersSet));
                }
            }
            else
            {
                _Clone.ParamSet = null;
            }

            return _Clone;
        }

        /// <summary>
        /// Выполняет копирование.
        /// </summary>
        /// <param name="Sample">Параметры.</param>
        public void TransferFrom(InputDefaultParameters Sample)
        {
            this._ActiveSetType = Sample._ActiveSetType;
            this.AutoStartInput = Sample.AutoStartInput;
            this.TargetRecordSeconds = Sample.TargetRecordSeconds;
            this.HardwareShortCircuitControlActive = Sample.HardwareShortCircuitControlActive;
            this.ImpedanceProbingAlternateActive = Sample.ImpedanceProbingAlternateActive;
            this.DataCompressionActive = Sample.DataCompressionActive;
            this.ShowOnlyCompatibleSecondaryHardware = Sample.ShowOnlyCompatibleSecondaryHardware;
            this.IdentifyOnSelect = Sample.IdentifyOnSelect;
            this.HardwareGainControlActive = Sample.HardwareGainControlActive;
            if (Sample.ParamSet != null)
            {
                this.ParamSet = new List<InputDefaultParametersSet>();
                foreach (InputDefaultParametersSet iSet in Sample.ParamSet)
                {
                    this.ParamSet.Add((iSet.Clone() as InputDefaultParametersSet));
                }
            }
            else
            {
                this.ParamSet = null;
            }
        }

        /// <summary>
        /// Transfer current settings to specified desination type
        /// </summary>
        /// <param name="SourceSetType">The source InputParametersSetType.</param>
        /// <param name="DestinationSetType">The destination InputParametersSetType.</param>
        public void TransferSet(InputParametersSetType SourceSetType, InputParametersSetType DestinationSetType)
        {
            InputDefaultParametersSet SetSource = this.GetInputParametersSet(SourceSetType, true);
            if (SetSource != null)
            {
                int iDestinationIndex = this.GetInputParametersSetIndex(DestinationSetType, true);
                if ((iDestinationIndex >= 0) && (iDestinationIndex < this.ParamSet.Count))
                {
                    this.ParamSet[iDestinationIndex] = SetSource.Clone() as InputDefaultParametersSet;
                    this.ParamSet[iDestinationIndex].SetType = DestinationSetType;
                }
            }
        }
        /// <summary>
        /// Перегруженный метод ToString().
        /// </summary>
        /// <returns>Строка с значениями.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.ActiveSetType);
            sb.Append(" REF 0: ");
            sb.Append(this.GetRefMode(0));

            sb.Append(" REF 1: ");
            sb.Append(this.GetRefMode(1));
            
            sb.Append(" MONTAGE: ");
            sb.Append(this.MontageFileName);
            sb.Append(" COMM: ");
            sb.Append(this.CommutationProfileFileName);
            return sb.ToString() ;
        }
    }
}
