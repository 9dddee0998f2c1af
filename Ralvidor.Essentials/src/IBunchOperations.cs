/*
 * Per-type marker operations: test whether a value is the marker, or produce it.
 */
using System;


namespace Ralvidor.Essentials {
	public interface IBunchOperations<T> { Boolean IsMarker(T a); T GetMarker(); };

}
