/*
 * Checks FileSystemStoreObject, an attachment whose content is kept as a file under
 * FileSystemStoreConfig.StoreLocation. One test stores content for an examination, reads it back
 * and removes it through a second object space, and expects the file gone from disk. The other
 * test clears a stored attachment, loads it again and edits it, committing after each step, and
 * checks which file holds the content.
 */
using System.IO;
using System.Text;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using TaldaNor.FileSystemData.BusinessObjects;
using TaldaNor.Module.DC;
using Xunit;

namespace Program.Tests.Records
{
    /// <summary>
    /// Runs in sequence with the other record tests because they share static configuration.
    /// </summary>
    [Collection("Records")]
    public class FileStoreTests
    {
        [Fact]
        public void AttachedFileIsStoredReadBackAndRemovedWithItsObject()
        {
            using (RecordsApplication app = new RecordsApplication())
            {
                app.LogonAutomatically();
                string stored;
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    IExamination examination = os.CreateObject<IExamination>();
                    FileSystemStoreObject attachment = os.CreateObject<FileSystemStoreObject>();
                    // GetKeyValue returns an object, hence the cast. The later space finds the
                    // attachment among examination.Attachments through this owner id.
                    attachment.OwnerId = (System.Guid)os.GetKeyValue(examination);
                    attachment.LoadFromStream("notes.txt", new MemoryStream(Encoding.UTF8.GetBytes("first visit")));
                    os.CommitChanges();
                    // The real name is read after the commit. For notes.txt it is notes_, then the
                    // Oid, then .txt, inside StoreLocation.
                    stored = attachment.RealFileName;
                    Assert.Equal(Path.Combine(FileSystemStoreConfig.StoreLocation, "notes_" + attachment.Oid + ".txt"), stored);
                    Assert.Equal("first visit", File.ReadAllText(stored));
                }
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    IExamination examination = os.GetObjects<IExamination>()[0];
                    FileSystemStoreObject attachment = os.FindObject<FileSystemStoreObject>(CriteriaOperator.Parse("FileName = 'notes.txt'"));
                    Assert.Contains(attachment, examination.Attachments);
                    // "first visit" is 11 ASCII characters, so 11 UTF-8 bytes.
                    Assert.Equal(11, attachment.Size);
                    MemoryStream copy = new MemoryStream();
                    attachment.SaveToStream(copy);
                    Assert.Equal("first visit", Encoding.UTF8.GetString(copy.ToArray()));
                    os.Delete(attachment);
                    os.CommitChanges();
                }
                // The path was saved in the first space so the file can be checked after the
                // delete is committed.
                Assert.False(File.Exists(stored));
            }
        }

        // Cleared and loaded again, a stored attachment replaces its file: the old one is removed,
        // the name takes a plain number, and the object saves again after another edit.
        [Fact]
        public void ReplacedContentRemovesTheOldFileAndSavesAgain()
        {
            using (RecordsApplication app = new RecordsApplication())
            {
                app.LogonAutomatically();
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    // This attachment has no owner; only its own file handling is checked.
                    FileSystemStoreObject attachment = os.CreateObject<FileSystemStoreObject>();
                    attachment.LoadFromStream("notes.txt", new MemoryStream(Encoding.UTF8.GetBytes("first")));
                    os.CommitChanges();
                    // The first path is kept because Clear and the reload change RealFileName.
                    string first = attachment.RealFileName;
                    attachment.Clear();
                    attachment.LoadFromStream("notes.txt", new MemoryStream(Encoding.UTF8.GetBytes("second")));
                    os.CommitChanges();
                    Assert.False(File.Exists(first));
                    Assert.Equal("notes_1.txt", attachment.FileName);
                    attachment.Desctiption = "seen";
                    os.CommitChanges();
                    // After an edit that only touches the description, the file still holds the
                    // second content.
                    Assert.Equal("second", File.ReadAllText(attachment.RealFileName));
                }
            }
        }
    }
}
