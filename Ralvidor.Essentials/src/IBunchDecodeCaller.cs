/*
 * Callback mapping a value and its Int32 index to a decoded value.
 */
using System;


namespace Ralvidor.Essentials {
	public interface IBunchDecodeCaller<T> { T DecodeValue(T d, Int32 Index); }

}
