/*
 * Bundles the text, font, colour, position and StringFormat needed to draw one string.
 */
using System.Drawing;

namespace BRASATEC.Application
{
	public struct SplashInfoItem
	{
		public string Text { get; set; }
		public Font Font { get; set; }
		public Color ForeColor { get; set; }
		public Point Location { get; set; }
		public StringFormat StringFormat { get; set; }
	}
}
