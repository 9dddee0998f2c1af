/*
 * Lists built-in types as uint; IdentifyCardType is an XmlIgnore alias of IdentifyCard (0).
 */
using System.Xml.Serialization;

namespace TaldaNor.Configuration {
    public enum BuilInType : uint {
        [XmlIgnore] IdentifyCardType = IdentifyCard,
        IdentifyCard = 0,
        TermsOfPayment,
        ExaminationType        
    }
}
