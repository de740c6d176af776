using Xunit;

namespace Jalmetro.TachyonNET.Tests
{
	// The native stand-in keeps global state: its tests run one after another.
	[CollectionDefinition( "Tachyon" )]
	public class TachyonCollection
	{
	}
}
