/*
 * Declares the LogLevel enum with no named members; values come only from casts.
 */
namespace Jalmetro.TachyonNET
{
	public enum LogLevel
	{
	}
}
