/*
 * Time source choices: start, performance counter or uptime, numbered 0 to 2.
 */
namespace Ralvidor.Essentials {
	public enum ProvidedTimeMode { Start = 0, PerfomanceCounter = 1, UpTime = 2 }



}
