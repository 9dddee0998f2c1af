/*
 * Kinds of stored file; the first three name an icon image, Template has none.
 */
using DevExpress.Persistent.Base;

namespace TaldaNor.FileSystemData.BusinessObjects {
    public enum FileType{
        [ImageName("Examination")]
        Examination,
        [ImageName("Conclusion")]
        Conclusion,
        [ImageName("BO_FileAttachment")]
        Attachment,
        Template
    }
}
