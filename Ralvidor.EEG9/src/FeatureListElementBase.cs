/*
 * Holds one title/value pair of a feature list, along with its layout flags and background color.
 * SetTitle and SetValue create their item on the first call and reuse it on later calls. Each call
 * resets the item's font style to regular and returns the item so the caller can style it further.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing.Imaging;

namespace Ralvidor.EEG9
{
	public class FeatureListElementBase
	{
		public FeatureListAlign Align;

		public FeatureListItem TitleItem;
		public FeatureListItem ValueItem;

		public bool KeepLine = false;
		public bool FlowBreak = true;
		public bool Bracketed = false;

		/// <summary>
		/// Only SetTitle and SetValue write this, and they only ever set it to true; passing null
		/// or empty text later does not clear it.
		/// </summary>
		public bool AnyTextPresent = false;
		public bool Tabbed = false;

		public Color BackColor = Color.Transparent;

		public FeatureListItem SetTitle(string Text)
		{
			if (TitleItem == null)
			{
				TitleItem = new FeatureListItem();
			}

			TitleItem.Text = Text;
			TitleItem.FontStyle = FontStyle.Regular;

			if (!String.IsNullOrEmpty(Text))
			{
				AnyTextPresent = true;
			}

			return TitleItem;
		}

		public FeatureListItem SetValue(string Text)
		{
			if (ValueItem == null)
			{
				ValueItem = new FeatureListItem();
			}

			ValueItem.Text = Text;
			ValueItem.FontStyle = FontStyle.Regular;

			if (!String.IsNullOrEmpty(Text))
			{
				AnyTextPresent = true;
			}

			return ValueItem;
		}
	}
}
