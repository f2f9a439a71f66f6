/*
 * Two-valued flag that parameters and collections expose as NeedGetResult.
 */
namespace BaseInterfaces.Enums
{
    public enum NeedGetResultEnum
    {
        No,
        Yes,
    }
}
