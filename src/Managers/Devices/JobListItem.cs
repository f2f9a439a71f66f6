namespace Managers.Devices
{
    using System;
    using Common.Interfaces.Device;

    public class JobListItem : IJobListItem, IEquatable<IJobListItem>
    {
        /// <summary>
        /// The stored name is kept even while the item is temporary, so clearing IsTemporary
        /// exposes it again.
        /// </summary>
        private string _name;

        public string Name    {
            // A temporary item always reports a null name, whatever was assigned.
            get { return this.IsTemporary ? null : this._name; }
            set { this._name = value; } }

        public bool IsTemporary { get; set; }

        public bool IsDefault { get; set; }

        public bool IsDeviceCompliant { get; set; }

        #region Implementation of IEquatable<in IJobListItem>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(IJobListItem other)
        {
            // Equality uses the reported Name, so two temporary items with different stored names
            // compare equal. A null other throws.
            return
                this.Name == other.Name &&
                this.IsDefault == other.IsDefault &&
                this.IsDeviceCompliant == other.IsDeviceCompliant &&
                this.IsTemporary == other.IsTemporary;
        }

        #endregion
    }
}
