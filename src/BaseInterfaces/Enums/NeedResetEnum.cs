/*
 * Reset requirement exposed by IParam.NeedReset and ISerializableObservableCollection.NeedReset.
 */
namespace BaseInterfaces.Enums
{
    public enum NeedResetEnum
    {
        No,
        Device,
        Gui,
    }
}
