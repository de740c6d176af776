// The first commit's files import these namespaces; they hold nothing of the game core yet (the host's start is to come in Offworld.AppCore).
namespace Offworld.Framework
{
}

namespace Offworld.AppCore
{
}
