// Stand-in for Odin Inspector (Sirenix): the namespaces the game imports. Code in the global namespace that
// writes [ReadOnly] gets the game's own global ReadOnlyAttribute, which name lookup finds before imports.
using System;

namespace Sirenix.OdinInspector
{
	public class ReadOnlyAttribute : Attribute
	{
	}
}

namespace Sirenix.Serialization
{
	// Only imported, never used; a using directive needs the namespace to hold a type.
	internal static class Placeholder
	{
	}
}
