using System;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Element that raises copy, paste and delete requests for its owner to carry out.
    /// </summary>
    public interface ICopyPasteBase
    {
        event EventHandler Copy;
        event EventHandler DeleteObject;
        event EventHandler Paste;
    }
}
