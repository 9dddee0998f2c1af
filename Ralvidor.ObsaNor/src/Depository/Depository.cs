using System.Timers;


using Ralvidor.Essentials;
using Ralvidor.CommonData;


namespace Ralvidor.ObsaNor.Depository
{
}
