/*
 * Enumerates three operating modes: TriggerMode is 0, PhaseMode 1 and PackTrackMode 2.
 */
namespace MatrixMasterPlugin.Helpers.Enums
{
   public enum EnumOpModeType
   {
      TriggerMode = 0,
      PhaseMode,
      PackTrackMode
   }
}
