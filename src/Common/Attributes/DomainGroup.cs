using System;

namespace Common.Attributes
{
    /// <summary>
    /// Names the group of domain objects a class belongs to and its order within that group.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class DomainGroup : Attribute
    {
        /// <summary>
        /// The field types of an output message.
        /// </summary>
        public const string OUTPUT_DATAFORMAT = "OutputDataformat";

        public DomainGroup(string group, int order)
        {
            Group = group;
            Order = order;
        }

        public string Group { get; private set; }

        public int Order { get; private set; }
    }
}
