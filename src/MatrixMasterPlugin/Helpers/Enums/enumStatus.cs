/*
 * Two-state status where Disabled takes the default value 0 and Enabled is 1.
 */
namespace MatrixMasterPlugin.Helpers.Enums
{
   public enum enumStatus
   {
      Disabled,
      Enabled
   }
}
