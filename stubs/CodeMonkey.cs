// Replacement for the CodeMonkey utilities that LevelSystemTest names: nothing of them is used, so the
// namespace stands empty.
namespace CodeMonkey.Utils
{
}
