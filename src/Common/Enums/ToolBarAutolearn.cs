/*
 * Autolearn toolbar choices; CodeAutolearn is 0, so it is the default value.
 */
namespace Common.Enums
{
    public enum ToolBarAutolearn
    {
        CodeAutolearn = 0,
        DmpTrain = 1
    }
}
