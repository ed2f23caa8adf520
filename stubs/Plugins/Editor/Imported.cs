// Stand-ins for the Pixelplacement and Psyark.Easylogic add-ons: namespaces the game imports but never uses.
namespace Pixelplacement
{
	// A using directive needs the namespace to hold a type.
	internal static class Placeholder
	{
	}
}

namespace Psyark.Easylogic
{
	// A using directive needs the namespace to hold a type.
	internal static class Placeholder
	{
	}
}
