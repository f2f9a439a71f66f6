/*
 * Immutable pair of a physical id and an element type, both set only by the constructor.
 */
namespace Common.Helpers
{
  using System;
  using BaseInterfaces;

  public class HardwareDependentElementIdentifier : IHardwareDependentElementIdentifier
  {
    public HardwareDependentElementIdentifier(string physicalId, Type type)
    {
      PhysicalID = physicalId;
      ElementType = type;
    }
    /// <summary>
    /// Only PhysicalID decides equality, compared ordinally and case-sensitively; ElementType is
    /// ignored.
    /// </summary>
    public bool Equals(IHardwareDependentElementIdentifier other)
    {
      return string.Equals(PhysicalID, other.PhysicalID);
    }

    public string PhysicalID { get; private set; }

    public Type ElementType { get; private set; }
  }
}
