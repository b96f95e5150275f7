/*
 * Declares one contract for applying the currently selected configuration.
 */
using DG.Tweening;

namespace ConfigUtility
{
	public interface IConfigApplier
	{
		void ApplyCurrentConfig();
	}
}
