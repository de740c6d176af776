// The AI's first-commit file imports this namespace; nothing of the game core lives in it yet.
namespace Offworld.Framework
{
}
