/*
 * Pairs a capability flag with the call that restores factory defaults.
 */
namespace Managers
{
	internal interface IRestoreFactoryDefaultsAPI
	{
		bool HasRestoreFactoryDefaultsAPI { get; }

		void RestoreFactoryDefaults();
	}
}
