// Stand-in for the PlayStation Mobile runtime: the game imports Sce.PlayStation.Core.Dialog and
// Sce.PlayStation.Core.Framework but calls nothing in them; a namespace needs a type to exist.
namespace Sce.PlayStation.Core.Dialog
{
	internal static class Placeholder { }
}

namespace Sce.PlayStation.Core.Framework
{
	internal static class Placeholder { }
}
