/*
 * Tests of the biofeedback data layer. Each test builds its objects in memory and checks them
 * through the calls the program makes. A scenario program is saved to a temporary library folder
 * and found again by a second library on the same folder. Presenter descriptions and session
 * parameters are written to XML text with the shared serializer and read back. An exercise
 * assembly next to the test binary is loaded through the instance factory. The temporary folder
 * belongs to one test instance and is removed on disposal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameContracts;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;
using Ralvidor.CommonData.MEFPlugin;
using Ralvidor.CommonData.XmlSerialization;
using Ralvidor.Parameters;
using Xunit;

namespace Program.Tests.Biofeedback
{
  public class BiofeedbackDataTests : IDisposable
  {
    /// <summary>
    /// The folder name is unique to this object, and xUnit builds a new object for each test, so
    /// tests never share a folder; only the scenario test creates it.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "bfb-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
      // The Exists check is needed because tests that never create the folder still run Dispose;
      // the delete is recursive so the program and order files go with the folder.
      if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    /// <summary>
    /// Every step is an enabled BFB command that beeps on end; a disabled step is made by switching
    /// Enabled off afterwards.
    /// </summary>
    static ScenarioProgramEntry Step(string name, int seconds, string param)
    {
      return new ScenarioProgramEntry { Command = "BFB", Name = name, Duration = seconds, CommandParam = param, Enabled = true, BeepOnEnd = true };
    }

    // The job: a biofeedback scenario (calibration, then training and rest) is kept in the
    // scenario library and read back; running it walks its enabled steps in order.
    [Fact]
    public void ScenarioLibraryKeepsABiofeedbackProgramAndItRunsStepByStep()
    {
      Directory.CreateDirectory(dir);
      var program = new ScenarioProgram { ProgramType = ScenarioProgramType.BFB };
      program.Parameters.Name = "Alpha";
      program.Parameters.CompactFileName = "alpha";
      program.Entries.Add(Step("Calibration", 30, "CALIBRATION"));
      program.Entries.Add(Step("Training 1", 120, "BEGIN"));
      var skipped = Step("Training 2", 120, "BEGIN");
      // The disabled step is still saved, since four CommandParams read back, but NextEntry passes
      // over it.
      skipped.Enabled = false;
      program.Entries.Add(skipped);
      program.Entries.Add(Step("Rest 1", 60, "END"));

      var library = new ScenarioProgramLibrary { Enabled = true, BaseLibraryPath = dir };
      // The library lists files and finds its order file only through these delegates; the second
      // library reuses both so it sees the folder the same way.
      library.GetFilesMethod = p => Directory.GetFiles(p).ToList();
      library.GetOrderFileMethod = p => Path.Combine(p, LibraryBase.OrderFileName);
      library.AddItem(program, AddItemFlags.All);
      // The program must be on disk after Sync, because the checks below read it through a fresh
      // library and not this one.
      library.Sync();

      var reread = new ScenarioProgramLibrary { Enabled = true, BaseLibraryPath = dir };
      reread.GetFilesMethod = library.GetFilesMethod;
      reread.GetOrderFileMethod = library.GetOrderFileMethod;
      Assert.True(reread.Rescan());
      ScenarioProgram read = reread.Single(p => p.Parameters.Name == "Alpha");
      Assert.Equal(ScenarioProgramType.BFB, read.ProgramType);
      Assert.Equal(new[] { "CALIBRATION", "BEGIN", "BEGIN", "END" }, read.Entries.Select(e => e.CommandParam));
      // Every entry read back is expected at Progress -1 before the first NextEntry call.
      Assert.True(read.Entries.All(e => e.Command == "BFB" && e.BeepOnEnd && e.Progress == -1));

      // NextEntry moves over enabled entries only: Calibration, then Training 1, then Rest 1,
      // skipping Training 2. Past the end it returns null and CurrentEntry stays on the last step.
      Assert.Equal("Calibration", read.NextEntry().Name);
      Assert.Equal("Training 1", read.NextEntry().Name);
      Assert.Equal("Rest 1", read.NextEntry().Name);
      Assert.Null(read.NextEntry());
      Assert.Equal("Rest 1", read.CurrentEntry.Name);
    }

    // The job: a presenter description with the settings of its kind is written and read by
    // the presenter library's serializer, the kind and play list modes under the names the
    // game import gives them.
    [Fact]
    public void PresenterDescriptionKeepsItsKindAndPlayLists()
    {
      var pd = new PresenterDescription { PType = BioFeedbackPresenterType.PresenterMediaSwitcher, Active = true, ItemName = "Video" };
      // ValidateParameters gives the description the settings object of its kind; for the media
      // switcher that is PresenterParametersVideoPlayer.
      pd.ValidateParameters();
      var pars = Assert.IsType<PresenterParametersVideoPlayer>(pd.PresenterParameters);
      pars.AudioPlayList.Mode = PresenterPlayListCustomizationMode.IndirectFileNameUse;
      pars.AudioPlayList.LibraryItemFileName = "de\\game_musictrain";
      pars.PicturePlayList.Mode = PresenterPlayListCustomizationMode.FixedFile | PresenterPlayListCustomizationMode.PictureBlack;

      var xml = XmlSerializerService.GetXmlSerializer<PresenterDescription>();
      var text = new StringWriter();
      xml.Serialize(text, pd);
      var read = (PresenterDescription)xml.Deserialize(new StringReader(text.ToString()));

      Assert.Equal(BioFeedbackPresenterType.VIDEO, read.PType);
      var readPars = Assert.IsType<PresenterParametersVideoPlayer>(read.PresenterParameters);
      Assert.Equal(PresenterPlayListCustomizationMode.LibraryFile, readPars.AudioPlayList.Mode);
      Assert.Equal("de\\game_musictrain", readPars.AudioPlayList.LibraryItemFileName);
      // Only the FixedFile bit is compared; the PictureBlack bit is not checked.
      Assert.Equal(PresenterPlayListCustomizationMode.FixedFile, readPars.PicturePlayList.Mode & PresenterPlayListCustomizationMode.FixedFile);

      // A description whose settings are of another kind gets those of its own.
      read.PType = BioFeedbackPresenterType.PresenterScreenFader;
      // ValidateParameters is called again after PType changes so that the settings follow the new
      // kind.
      read.ValidateParameters();
      Assert.IsType<PresenterParametersScreenFader>(read.PresenterParameters);
    }

    // The job: during a session each stage is recorded with the presenter shown, once per
    // presenter, and the running stage gathers the feedback values on the calibrated scale.
    [Fact]
    public void SessionRecordsStagesPresentersAndCalibratedValues()
    {
      var pars = new BiofeedbackParameters();
      pars.SetDefaults();
      pars.Validate();
      // The high bound comes first, then the low. Bounds 14 and 6 span 8 units, so 10 maps to
      // (10-6)/8 = 0.5 and 20 to 14/8 = 1.75, with no clamp at 1. The reverse map takes 0.75 to 6
      // + 0.75*8 = 12. Unset bounds map every value to 0.
      pars.Adjust.SetCalibrationBounds(14, 6);
      Assert.True(pars.Adjust.IsCalibrationValid);
      Assert.Equal(0.5f, pars.Adjust.GetCalibratedValue(10));
      Assert.Equal(1.75f, pars.Adjust.GetCalibratedValue(20));
      Assert.Equal(0f, new BiofeedbackAdjustParameters().GetCalibratedValue(10));
      Assert.Equal(12.0, pars.Adjust.GetDecalibratedValue(0.75), 6);

      // The lead the feedback runs on comes from the protocol's test channel.
      pars.Protocol = new BioProtocol();
      // This asks for test 0's appointment and creates it; the UIDs set on it reach PrimaryUID and
      // SecondaryUID only after UpdateUIDS.
      ChannelAppointment app = pars.Protocol.GetChannelAppointment(0, -1, 0, true);
      app.FirstUID = (Ralvidor.Essentials.UID)5;
      app.SecondUID = (Ralvidor.Essentials.UID)7;
      pars.UpdateUIDS();
      Assert.Equal((Ralvidor.Essentials.UID)5, pars.PrimaryUID);
      Assert.Equal((Ralvidor.Essentials.UID)7, pars.SecondaryUID);

      var bar = new PresenterDescription { PType = BioFeedbackPresenterType.PresenterBars, ItemName = "Bar" };
      var game = new PresenterDescription { PType = BioFeedbackPresenterType.GAME_1_0_INTERNAL, ItemName = "Balloon" };
      // Passing StageCount as the index numbers the stages 0, 1, 2. The bar presenter reused for
      // the rest stage is stored once, which gives two presenter items and one presenter ID shared
      // by stages 0 and 2.
      pars.AddStage(FeedbackProcessStageType.CALIBRATING, bar, pars.StageCount, DateTime.Now);
      pars.AddStage(FeedbackProcessStageType.TRAINING, game, pars.StageCount, DateTime.Now);
      pars.AddStage(FeedbackProcessStageType.REST, bar, pars.StageCount, DateTime.Now);

      Assert.Equal(new[] { 0, 1, 2 }, pars.StageList.Select(s => s.ID));
      Assert.Equal(2, pars.PresenterItemList.Count);
      Assert.Equal(pars.StageList[0].PresenterID, pars.StageList[2].PresenterID);
      Assert.Equal("Balloon", pars.GetPresenterItem(pars.StageList[1].PresenterID).Name);

      // Each pass feeds one value into the running stage, the last one added (rest). The values 8
      // and 12 average to 10, and the edge percent set before each update is recorded as 40.
      foreach (float v in new[] { 8f, 12f })
      {
        pars.SetCurrentProcessedValue(v);
        pars.EdgeSuccessPercent = 40;
        pars.UpdateStageParameters();
      }
      BiofeedbackStage rest = pars.StageList[2];
      Assert.Equal(10.0, rest.AverageValue, 6);
      Assert.Equal(40.0, rest.EdgePercent);

      // The record goes into the session file and comes back for the report.
      var xml = XmlSerializerService.GetXmlSerializer<BiofeedbackParameters>();
      var text = new StringWriter();
      xml.Serialize(text, pars);
      // The XML round trip is expected to keep the stage types, the presenter lookup by ID, the
      // stage average and the calibration bounds.
      var read = (BiofeedbackParameters)xml.Deserialize(new StringReader(text.ToString()));
      Assert.True(read.StageList.Select(s => s.StageType).SequenceEqual(
        new[] { FeedbackProcessStageType.CALIBRATING, FeedbackProcessStageType.TRAINING, FeedbackProcessStageType.REST }));
      Assert.Equal("Balloon", read.GetPresenterItem(read.StageList[1].PresenterID).Name);
      Assert.Equal(10.0, read.StageList[2].AverageValue, 6);
      Assert.Equal(14f, read.Adjust.CalibrationValueHigh);

      // Clone must copy Adjust and StageList deeply: changing the copy's bounds and clearing its
      // stages leaves the original at low 6 with three stages.
      var copy = (BiofeedbackParameters)pars.Clone();
      copy.Adjust.SetCalibrationBounds(0, 1);
      copy.StageList.Clear();
      Assert.Equal(6f, pars.Adjust.CalibrationValueLow);
      Assert.Equal(3, pars.StageCount);
    }

    // The job: the game presenter loads an exercise assembly through the instance factory; an
    // assembly built against other contracts is refused.
    [Fact]
    public void InstanceFactoryLoadsTheExerciseOfAnAssemblyFile()
    {
      // The exercise assembly is expected in the same folder as the test assembly.
      string file = Path.Combine(Path.GetDirectoryName(typeof(BiofeedbackDataTests).Assembly.Location), "BFBExercisePack.dll");
      Version contracts = typeof(IBFBExercise).Assembly.GetName().Version;

      // Registering against a contracts version one major above the loaded one fails, and the
      // loaded version succeeds. CreateInstance then builds the registered exercise, which answers
      // GETVERSION with 2.
      Assert.False(InstanceFactory.RegisterType<IBFBExercise>(file, new Version(contracts.Major + 1, 0), true, true));
      Assert.True(InstanceFactory.RegisterType<IBFBExercise>(file, contracts, true, true));
      IBFBExercise exercise = InstanceFactory.CreateInstance<IBFBExercise>(null);
      Assert.NotNull(exercise);
      Assert.Equal(2, exercise.ExecuteCommand("GETVERSION", null));
    }
  }
}
