/*
 * Integer-backed enums for condition and range operators, read-event kinds, partial-read handling,
 * tool behaviours, cutting types and modes, logical and arithmetic operator types, and on/off or
 * enabled/disabled switches. Every member has an explicit value, numbered from zero upward in
 * declaration order with no gaps. As a result, each enum's default value is its first member, and
 * stored or serialized numbers map back to members by position.
 */
namespace Common.Enums
{
    public enum ConditionOperators
    {
        EQ = 0,
        NEQ = 1,
        LT = 2,
        LET = 3,
        GT = 4,
        GET = 5,
        NULL = 6
    }

    public enum CroppingRegionOrientations
    {
        Zero = 0,
        First = 1
    }

    public enum EnumMessageEventType
    {
        None = 0,
        Other = 1,
        NoRead = 2,
        MultipleRead = 3,
        PartialRead = 4,
        Failure = 5
    }

    public enum EnumNoMulread
    {
        Disabled = 0,
        Enabled = 1
    }

    public enum EnumPartialRead
    {
        /// <summary>
        /// Here Enabled is the zero value, so a default-initialized EnumPartialRead is Enabled,
        /// while a default enumStatus or EnumNoMulread is Disabled.
        /// </summary>
        Enabled = 0,
        TreatAsNoRead = 1,
        TreatAsGoodRead = 2
    }

    public enum RangeOperators
    {
        IN_VALUE_RANGE = 0,
        OUT_VALUE_RANGE = 1
    }

    public enum ToolBehaviours
    {
        Locator = 0,
        Sorter = 1,
        Filter = 2,
        Control = 3
    }

    public enum enumCuttingType
    {
        simplecuttingtype = 0,
        patterncuttingtype = 1,
        genericcuttingtype = 2
    }

    public enum enumOperatorTypes
    {
        And = 0,
        Or = 1,
        Xor = 2,
        Not = 3,
        Sum = 4,
        Subtraction = 5,
        Multiplication = 6,
        Division = 7
    }

    public enum enumPatternCutting
    {
        Keep_Before = 0,
        Keep_After = 1,
        Keep_Middle = 2
    }

    public enum enumStatus
    {
        Disabled = 0,
        Enabled = 1
    }

    /// <summary>
    /// Auto-triggering status of the operating mode ("autotriggeringstatus").
    /// </summary>
    public enum enumOnOff
    {
        Off = 0,
        On = 1
    }

    /// <summary>
    /// What a result analysis reports when no code is read ("noreadmode"): a no-read event, or a
    /// failure event.
    /// </summary>
    public enum enumResultAnalysisNoReadModeType
    {
        NoRead = 0,
        Fail = 1
    }
}
