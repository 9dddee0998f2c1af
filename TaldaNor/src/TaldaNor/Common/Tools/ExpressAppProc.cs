using System;
using DevExpress.ExpressApp.Utils;

namespace TaldaNor.Common.Tools {
    /// <summary>
    /// Helpers on the application model.
    /// </summary>
    public static class ExpressAppProc {
        /// <summary>
        /// The caption the model gives an enumeration value.
        /// </summary>
        public static string GetEnumCaption(Enum value, Type type) {
            return new EnumDescriptor(type).GetCaption(value);
        }
    }
}
