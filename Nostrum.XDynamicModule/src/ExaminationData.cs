using System;

namespace Nostrum.XDynamicModule
{
    public class ExaminationData
    {
        /// <summary>The examination's key, as text.</summary>
        public string ID { get; set; }

        /// <summary>Code of the examination method.</summary>
        public uint ExaminationId { get; set; }

        public string DeviceId { get; set; }

        public DateTime TimeStart { get; set; }

        public string Weight { get; set; }

        public string Height { get; set; }

        public string Comment { get; set; }

        public string MethodName { get; set; }

        public string MethodDescription { get; set; }

        public string SessionId { get; set; }

        /// <summary>True when the examination is opened to record a new session.</summary>
        public bool SessionNew { get; set; }
    }
}
