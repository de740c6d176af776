namespace Offworld.GameCore.Text
{
	public static class TextHelpers
	{
		/// <summary>
		/// The text of a text type, from the text list of the loaded game data.
		/// </summary>
		public static string TEXT(TextType eText)
		{
			return Globals.Infos.text(eText).mzText;
		}
	}
}
