/*
 * Nests two enums without named members in a static class; values come from casts.
 */
namespace Jalmetro.TachyonNET
{
	public static class Server
	{
		public enum MessageLevel
		{
		}

		public enum MessageKeyword
		{
		}
	}
}
