using System;
using System.Xml.Serialization;
using System.Net.Sockets;
using Ralvidor.Essentials.Smart;
namespace Ralvidor.Parameters
{
    /// <summary>
    /// Параметры, связанные с сетью
    /// </summary>
    public class NetworkParameters : IParametersBase, System.ICloneable
    {
        /// <summary>
        /// Параметры подключения
        /// </summary>
        public WifiSettings wifiSettings;

        /// <summary>
        /// Not serialized, and not replaced with a copy by Clone, so a clone shares this object.
        /// </summary>
        [XmlIgnore]
        public WifiSettings wifiSettingsDevice;

        /// <summary>
        /// Последний вручную введенный адрес приемника по локальной сети
        /// </summary>
        [XmlElement(ElementName = "LANAddress")]
        public string LastManualLANDeviceAddress;
          
        /// <summary>
        /// Проверка данных
        /// </summary>
        public void Validate(bool ForceReset)
        {         
            // Only the persisted settings are created when missing; the device settings and the
            // LAN address may stay null.
            if (wifiSettings == null)
                wifiSettings = new WifiSettings();           
        }

        #region ICloneable Members

        /// <summary>
        /// Клонирование объекта
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            NetworkParameters newObject = MemberwiseClone() as NetworkParameters;
            if (wifiSettings != null) newObject.wifiSettings = wifiSettings.Clone() as WifiSettings; else newObject.wifiSettings = null;
            return newObject;
        }

        #endregion
    }
}
