namespace Jalmetro.TachyonNET
{
	/// <summary>
	/// A result whose strings are packed in one buffer; its structs carry the offsets of the strings.
	/// </summary>
	public interface IPackedStringObject
	{
		byte[] PackedStrings { get; }
	}
}
