/*
 * Declares a Touch class with no members.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;

namespace MelnoVia
{
	public class Touch
	{
	}
}
