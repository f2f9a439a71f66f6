namespace DomainObjectsInterfaces.CcrInterfaces
{
    /// <summary>
    /// One "min:max" range of a range rule; each bound is a literal value or the path of an int
    /// param.
    /// </summary>
    public interface IValueRange
    {
        int? Minimum { get; set; }

        int? Maximum { get; set; }

        string MinimumPath { get; set; }

        string MaximumPath { get; set; }
    }
}
