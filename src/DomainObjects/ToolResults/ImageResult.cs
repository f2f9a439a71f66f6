using System.Xml.Schema;

using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using System;
using System.Collections;

namespace DomainObjects.ToolResults
{
    /// <summary>
    /// Class for ImageResult
    /// </summary>
    public class ImageResult : DomainObjectBase, IImageResultType
    {
        #region Properties

        /// <summary>
        /// Gets or sets the Size.
        /// </summary>
        /// <value>
        /// The Size.
        /// </value>
        public IImageSizeType Size
        {
            // Returns null when the stored entry does not implement IImageSizeType.
            get { return _params["size"] as IImageSizeType; }
            set { _params["size"] = value; }
        }

        /// <summary>
        /// Gets or sets the x coordinate of top left corner  .
        /// </summary>
        /// <value>
        /// The x coordinate of top left corner .
        /// </value>
        public int TopLeftX
        {
            // The cast assumes an int Param exists under "topleftx"; a missing key or another type
            // throws.
            get { return (_params["topleftx"] as Param<int>).Value; }
            set { (_params["topleftx"] as Param<int>).Value = value; }
        }

        /// <summary>
        /// Gets or sets the Y coordinate of top left corner.
        /// </summary>
        /// <value>
        /// The Y iterate of top left corner.
        /// </value>
        public int TopLeftY
        {
            get { return (_params["toplefty"] as Param<int>).Value; }
            set { (_params["toplefty"] as Param<int>).Value = value; }
        }

        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        /// <value>
        /// The angle.
        /// </value>
        public int Angle
        {
            // An int in whatever unit the producer uses; nothing here converts or normalizes it.
            get { return (_params["angle"] as Param<int>).Value; }
            set { (_params["angle"] as Param<int>).Value = value; }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageResult" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="doc">The Document.</param>
        /// <param name="schema">The Schema.</param>
        public ImageResult(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Returns xsd type name
        /// </summary>
        /// <returns>xsd type name</returns>
        protected override string GetXsdTypeName()
        {
            return "imageResultType";
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        /// <returns>Element name</returns>
        protected override string GetElementName()
        {
            return "imageresult";
        }

        /// <summary>
        /// function to dispose all objects from the params
        /// </summary>
        /// Disposes Structures we just self created
        public void Dispose()
        {
            // Disposes entries one by one, including the nested size object when it is disposable.
            foreach (var param in Values)
            {
                UnsubscribeFromChanges(param);

                // To remove cyclic and dotted references, we have to go in depth
                if (param is IDisposable)
                {
                    (param as IDisposable).Dispose();
                }

                if (param is IList)
                {
                    foreach (var item in (param as IList))
                    {
                        if (item is IDisposable)
                        {
                            (item as IDisposable).Dispose();
                        }
                    }
                }
            }

            RemoveAll();
        }
    }
}
