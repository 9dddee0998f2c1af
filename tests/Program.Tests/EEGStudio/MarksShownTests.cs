using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: the markers, an artifact marked between them and a comment label placed on the
    // trace are drawn in the view (the GDI+ renderer here) at their places.
    [Fact]
    public void MarkersArtifactsAndLabelsShowInTheViewWhereTheyArePlaced()
    {
      var controller = (CommandManager)Call(form, "controller");
      var view = (PlotView)Call(Window, "mview");
      Session session = view.BoundSession;
      Func<Bitmap> shot = () => view.Renderer.GetBitmap(new Rectangle(0, 0, view.Renderer.ViewArea.Width, view.Renderer.ViewArea.Height));
      // Some column within three pixels of the tick's changed between the two pictures.
      Action<Bitmap, Bitmap, long> drawnAt = (before, after, tick) =>
      {
        int x = (int)(view.TicToViewXFloating(tick) - view.GetViewX().Value);
        Assert.Contains(Enumerable.Range(x - 3, 7), c => Enumerable.Range(0, before.Height).Any(y => before.GetPixel(c, y) != after.GetPixel(c, y)));
      };

      controller["MARKERL"].Execute();
      Bitmap left = shot();
      controller["MARKERR"].Execute();
      Bitmap both = shot();
      drawnAt(left, both, session.Depository.MarkersOccurrence.Tail.CollapsedOffsetStop);
      controller["ARTMARK"].Execute();
      Bitmap artifact = shot();
      drawnAt(both, artifact, session.Depository.MarkersOccurrence.Tail.CollapsedOffsetStart);

      var at = new Point(20, view.Height / 3);
      Cursor.Position = view.PointToScreen(at);
      Call(form, "OnExternalContextMenu", view, new ExternalContextEventArgs(ExternalContextMode.General, -1, 0, 0, at.X, at.Y));
      ((Elegant.Ui.Button)Call(Call(form, "ContextMan"), "buttonCreateCommentLabel")).PerformClick();
      Application.DoEvents();
      GraphicOccurrence label = session.Depository.Occurrences.OfType<GraphicOccurrence>().Single(o => o.GlobalType == GlobalOccurrenceType.VirtualNonInfluencing);
      drawnAt(artifact, shot(), label.CollapsedOffset);
    }
  }
}
