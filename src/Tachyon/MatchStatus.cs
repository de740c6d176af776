/*
 * Declares the MatchStatus enum with no named members; values come only from casts.
 */
namespace Jalmetro.TachyonNET
{
	public enum MatchStatus
	{
	}
}
