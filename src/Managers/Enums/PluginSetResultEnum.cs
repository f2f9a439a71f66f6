/*
 * Outcome of setting a plugin, which separates version and schema mismatches from a plain failure.
 */
namespace Managers.Enums
{
    public enum PluginSetResultEnum
    {
        Ok,
        Failed,
        PluginNewerThanKernel,
        PluginOlderThanKernel,
        PluginCompliantSchemaDoesNotMatchDeviceCompliantSchema
    }
}
