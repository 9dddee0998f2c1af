using Ralvidor.Parameters;
using Ralvidor.Processing;

namespace Ralvidor.EEG9
{
	//	Topoplots of Ligature type
	//
	//	level: ProcessingContainerElement element of image system

	internal class TopoLigature : TopoBase
    {
        /// <summary>
        /// Adds nothing to TopoBase, so all drawing and conversion use the base behaviour.
        /// </summary>
        public TopoLigature()
        {

        }




	}
}
