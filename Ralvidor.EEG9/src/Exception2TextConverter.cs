using System;
using System.Reflection;
using System.Text;


namespace Ralvidor.EEG9
{
	/// <summary>
	/// Конвертирует объект исключения в строку.
	/// </summary>
	/// <remarks>
	/// Не предназначен для публикации с библиотекой.
	/// </remarks>
	internal static class Exception2TextConverter
	{
		/// <summary>
		/// Выполняет конвертирования объекта исключения в строку.
		/// </summary>
		/// <param name="x">
		/// Объект исключения, который подлежит конвертированию.
		/// </param>
		/// <returns>
		/// Строка, которая представляет информацию исключения, если она была получена.
		/// </returns>
		public static string Convert(Exception x)
		{
			StringBuilder _builder=new StringBuilder();

			if(x==null)
			{
				_builder.AppendLine("Exception is null");
				return(_builder.ToString());
			}

			_builder.AppendLine("Exception data:");
			_builder.AppendLine();
			_builder.AppendLine("Message: "+(x.Message==null? "null": x.Message));
			_builder.AppendLine("Source: "+(x.Source==null? "null": x.Source));
			_builder.AppendLine("TargetSite: "+((MethodBase)null==x.TargetSite ? "null" : x.TargetSite.ToString()));
			_builder.AppendLine("StackTrace: "+(x.StackTrace==null? "null": x.StackTrace));

			// Inner exceptions are listed by depth starting at 1, each line prefixed "N: ", and
			// the chain ends with an "InnerException: null" line.
			if(x.InnerException!=null)
			{
				x=x.InnerException;
				int _exLevel=1;
				do
				{
					_builder.AppendLine(_exLevel.ToString()+": "+"InnerException data:");
					_builder.AppendLine();

					_builder.AppendLine(_exLevel.ToString()+": "+"Message: "
						+(x.Message==null? "null": x.Message));

					_builder.AppendLine(_exLevel.ToString()+": "+"Source: "
						+(x.Source==null? "null": x.Source));

					_builder.AppendLine(_exLevel.ToString()+": "+"TargetSite: "
						+((MethodBase)null==x.TargetSite ? "null" : x.TargetSite.ToString()));

					_builder.AppendLine(_exLevel.ToString()+": "+"StackTrace: "
						+(x.StackTrace==null? "null": x.StackTrace));

					// Advances before the null check so the terminating line carries the level of
					// the last listed exception.
					x=x.InnerException;
					if(x==null)
					{
						_builder.AppendLine(_exLevel.ToString()+": "+"InnerException: null");
					}

					_exLevel++;
				}
				while(x!=null);
			}
			else
			{
				_builder.AppendLine("InnerException: null");
			}

			return(_builder.ToString());
		}
	}
}
