namespace Common.Enums
{
    /// <summary>
    /// Which statistic values the monitor shows: counts or percentages, over the whole run or over
    /// the last window. The names are also the translation keys of the choices.
    /// </summary>
    public enum EnumStatisticsMode
    {
        Absolute,
        Percentage,
        WindowAbsolute,
        WindowPercentage
    }
}
