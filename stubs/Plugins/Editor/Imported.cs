// Stand-ins for Odin Inspector (Sirenix), Pixelplacement and Psyark.Easylogic: namespaces the game imports but never
// uses. Code in the global namespace that writes [ReadOnly] gets the game's own global ReadOnlyAttribute, which name
// lookup finds before imports. A using directive needs the namespace to hold a type.
namespace Sirenix.OdinInspector
{
	internal static class Placeholder
	{
	}
}

namespace Sirenix.Serialization
{
	internal static class Placeholder
	{
	}
}

namespace Pixelplacement
{
	internal static class Placeholder
	{
	}
}

namespace Psyark.Easylogic
{
	internal static class Placeholder
	{
	}
}
