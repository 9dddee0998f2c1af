/*
 * Defines two plain value holders for licensing: a struct for one key feature with its state and
 * deadline, and a class with read-only fields that names a license key by type, name, ID and
 * serial number.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Management;
using System.Security.Cryptography;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.Essentials;
using Ralvidor.Win32API;
using GuardantAccessController.ServiceContract;

namespace Ralvidor.EEG9.Protection
{
    public struct KeyFeatureDescription
    {
        public string Name;
        public string SubTitle;
        public KeyFeatureState State;
        public DateTime DeadLineTime;

        /// <summary>
        /// The parameters share the field names, so each assignment needs this. to reach the field.
        /// </summary>
        public KeyFeatureDescription(string Name, string SubTitle, KeyFeatureState State, DateTime DeadLineTime)
        {
            this.Name = Name;
            this.SubTitle = SubTitle;
            this.State = State;
            this.DeadLineTime = DeadLineTime;
        }
    }

    /// <summary>
    /// Класс ключа: тип ключа, имя, идентификатор и серийный номер.
    /// </summary>
    public class LicenseKeyDescription
    {
        /// <summary>
        /// The Hardware initializer is replaced on every construction, because the only constructor
        /// assigns LicType from its type argument.
        /// </summary>
        public readonly LicenseType LicType = LicenseType.Hardware;
        public readonly string Name;
        public readonly UInt32 ID;
        public readonly string SerialNumber;

        /// <summary>
        /// Конструктор класса ключа.
        /// </summary>
        /// <param name="type">Тип ключа.</param>
        /// <param name="SerialNumber">Серийный номер ключа.</param>
        public LicenseKeyDescription(LicenseType type, string Name, UInt32 ID, string SerialNumber = "")
        {
            this.LicType = type;
            this.Name = Name;
            this.ID = ID;
            this.SerialNumber = SerialNumber;
        }
    }
}
