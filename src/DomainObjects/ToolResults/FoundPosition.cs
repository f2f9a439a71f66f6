/*
 * Represents a found position as a domain object node whose XSD type and element names come from
 * the two overrides; Dispose tears down the values it holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DomainObjects.Base;
using System.Xml.Schema;
using Common.Interfaces.DomainObjects;
using Common.Helpers;

namespace DomainObjects.ToolResults
{
    public class FoundPosition : DomainObjectBase, IFoundPositionType
    {
        public FoundPosition(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        protected override string GetXsdTypeName()
        {
            return "foundPositionType";
        }

        protected override string GetElementName()
        {
            return "foundposition";
        }

        #region IDisposable Members

        /// <summary>
        /// For each value it unsubscribes, disposes the value if it is disposable, and, for a list,
        /// disposes its disposable elements. RemoveAll runs only after the loop, so no entry is
        /// removed while Values is being enumerated.
        /// </summary>
        public void Dispose()
        {
            foreach (var val in Values)
            {
                UnsubscribeFromChanges(val);

                if (val is IDisposable)
                {
                    (val as IDisposable).Dispose();
                }

                if (val is IList)
                {
                    foreach (var valelem in val as IList)
                    {
                        if (valelem is IDisposable)
                        {
                            (valelem as IDisposable).Dispose();
                        }
                    }
                }
            }

            RemoveAll();
        }

        #endregion
    }
}
