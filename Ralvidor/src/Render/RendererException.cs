/*
 * Exception that carries a renderer error code and optional public and internal messages; the
 * constructor does not pass either message to the base Exception.
 */
using System;

namespace Ralvidor.Render
{
	public class RendererException : Exception
	{
		public Renderer_CoreErrorCode ErrorCode { get; private set; }
		public string ErrorMessage { get; private set; }
		public string InternalErrorMessage { get; private set; }
		public RendererException
		(
			Renderer_CoreErrorCode ErrorCode,
			string ErrorMessage = null,
			string InternalErrorMessage = null
		)
		{
			this.ErrorCode = ErrorCode;
			this.ErrorMessage = ErrorMessage;
			this.InternalErrorMessage = InternalErrorMessage;
		}
	}
}
