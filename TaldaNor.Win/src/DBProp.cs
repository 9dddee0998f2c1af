using DevExpress.ExpressApp.Utils;

namespace TaldaNor.Win
{
	/// <summary>
	/// One row of the database properties: the property, its caption and its value.
	/// </summary>
	internal class DBProp
	{
		public DBPropKey Key { get; set; }

		public string Name
		{
			get { return CaptionHelper.GetLocalizedText("Enums\\DBPropKey", Key.ToString()); }
		}

		public object Value { get; set; }
	}
}
