/*
 * A parameterless callback used to report that an animation finished.
 */
namespace Helpers {
	public delegate void Callback();
}
