/*
 * Nests two enums without named members in a static class; values come from casts.
 */
namespace Jalmetro.TachyonNET
{
	public static class Storage
	{
		public enum StorageType
		{
		}

		public enum OnExistsOption
		{
		}
	}
}
