using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.Converters;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using Ralvidor.Processing;


namespace Ralvidor.EEG9
{
   internal partial class TopoContainer : GraphicProcessingContainer
    {

    }
}
