/*
 * Drives the mail-merge steps of the Word interop service by reflection on its private methods, on
 * a small RTF text of MERGEFIELD codes. An object whose class carries MergeObject becomes a
 * dictionary keyed by its MergeCode attributes. The dictionary's values then replace the matching
 * fields, and the saved file is compared as text. A second test checks that both the service and a
 * records program's DocumentManager fill a field only when its whole name matches.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using Microsoft.Office.Interop.Word;
using Ralvidor.MSOInterop;
using Xunit;

namespace Program.Tests.MSOInterop
{
  /// <summary>
  /// Carries MergeObject, so CreateMergeDictionary accepts it. Doctor is left null here, and its
  /// field becomes empty text.
  /// </summary>
  [MergeObject]
  public class Conclusion
  {
    [MergeCode("PATIENT_FULLNAME")] public string Patient { get; set; }
    [MergeCode("CURRENT_DATETIME")] public DateTime Date { get; set; }
    [MergeCode("DOCTOR_FULLNAME")] public string Doctor { get; set; }
    [MergeCode("DOCTOR_STAMP_PICTURE")] public string Stamp { get; set; }
    public string FileName { get; set; }
  }

  /// <summary>
  /// Has a MergeCode property but no MergeObject mark, and CreateMergeDictionary returns null for
  /// it.
  /// </summary>
  public class NotMergeable
  {
    [MergeCode("PATIENT_FULLNAME")] public string Patient { get; set; }
  }

  public class MailMergeTests
  {
    // COM activation of Word does not exist under Mono, so the service's own steps after it
    // (open the document, build the merge dictionary, replace the fields) are called directly.
    static object Call(MSWordInteropService service, string name, params object[] args)
    {
      // Looks up non-public instance methods only. If the name is not found, GetMethod returns
      // null and Invoke throws a NullReferenceException.
      return typeof(MSWordInteropService).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, args);
    }

    [Fact]
    public void MergesAnObjectsFieldsIntoTheTemplate()
    {
      string dir = Path.Combine(Path.GetTempPath(), "mailmerge-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      string file = Path.Combine(dir, "conclusion.rtf"), stamp = Path.Combine(dir, "stamp.png");
      // Every field has two spaces after MERGEFIELD. OTHER matches no property and stays as
      // written.
      File.WriteAllText(file, "Patient: {MERGEFIELD  PATIENT_FULLNAME}\nDate: {MERGEFIELD  CURRENT_DATETIME}\nDoctor: {MERGEFIELD  DOCTOR_FULLNAME}.\n{MERGEFIELD  DOCTOR_STAMP_PICTURE}{MERGEFIELD  OTHER}");
      using (var bmp = new Bitmap(20, 10))
        bmp.Save(stamp);
      var service = new MSWordInteropService();
      var word = new ApplicationClass();
      var data = new Conclusion { Patient = "Ivanov I.", Date = new DateTime(2024, 3, 5), Stamp = stamp };

      // The caption passed in is the one asserted on the active window below.
      var document = (Document)Call(service, "GetWordDocument", file, word, "Conclusion", true);
      var dictionary = (Dictionary<string, string>)Call(service, "CreateMergeDictionary", data);
      Call(service, "DoReplaceMailMergeField", dictionary, document, word);

      // The stamp field, given a picture path, becomes a picture marker naming the file. The date
      // is written day first.
      Assert.Equal("Patient: Ivanov I.\nDate: 05/03/2024\nDoctor: .\n[picture: stamp.png]{MERGEFIELD  OTHER}", File.ReadAllText(file));
      // No Save call comes before this check, so the replace step itself leaves the document
      // saved.
      Assert.True(document.Saved);
      Assert.Equal("Conclusion", document.ActiveWindow.Caption);
      Assert.Null(Call(service, "CreateMergeDictionary", new NotMergeable { Patient = "x" }));
      Directory.Delete(dir, true);
    }

    // A key that begins another field's name (PATIENT_FULLNAME, PATIENT_FULLNAME_LATIN) fills only its own field,
    // in the records program's DocumentManager as in the service.
    [Fact]
    public void AKeyFillsOnlyTheFieldOfItsWholeName()
    {
      string file = Path.Combine(Path.GetTempPath(), "mailmerge-" + Guid.NewGuid().ToString("N") + ".rtf");
      var dictionary = new Dictionary<string, string> { { "PATIENT_FULLNAME", "Ivanov I." } };
      // Each pass rewrites the file, because the previous pass saved a filled field into it. False
      // runs DocumentManager's static method and true runs the service's.
      foreach (bool service in new[] { false, true })
      {
        File.WriteAllText(file, "{MERGEFIELD  PATIENT_FULLNAME_LATIN} {MERGEFIELD  PATIENT_FULLNAME}");
        var word = new ApplicationClass();
        var document = (Document)Call(new MSWordInteropService(), "GetWordDocument", file, word, "", true);
        if (service)
          Call(new MSWordInteropService(), "DoReplaceMailMergeField", dictionary, document, word);
        else
          typeof(TaldaNor.Common.Managers.DocumentManager).GetMethod("DoReplaceMailMergeField", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { dictionary, document, word });
        document.Save();
        // The LATIN field, whose name begins with the key, stays untouched.
        Assert.Equal("{MERGEFIELD  PATIENT_FULLNAME_LATIN} Ivanov I.", File.ReadAllText(file));
      }
      File.Delete(file);
    }
  }
}
