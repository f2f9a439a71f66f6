using DomainObjects.Base;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using System.Xml.Schema;
using System;
using System.Collections;

namespace DomainObjects.ToolResults
{
    /// <summary>
    /// Class for ImageSize
    /// </summary>
    public class ImageSize : DomainObjectBase, IImageSizeType
    {
        #region Properties

        /// <summary>
        /// Gets the width of the image result.
        /// </summary>
        /// <value>
        /// The width of the image result.
        /// </value>
        public double Width
        {
            // Rounded through LimitDoubleNumber with the parameter's DecimalFormat rather than
            // returned raw.
            get { return LimitDoubleNumber.Limit((_params["width"] as Param<double>).Value, (_params["width"] as Param<double>).DecimalFormat); }
        }

        /// <summary>
        /// Gets the height of the image result.
        /// </summary>
        /// <value>
        /// The height of the image result.
        /// </value>
        public double Height
        {
            get { return LimitDoubleNumber.Limit((_params["height"] as Param<double>).Value, (_params["height"] as Param<double>).DecimalFormat); }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSize" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="doc">The Document.</param>
        /// <param name="schema">The Schema.</param>
        public ImageSize(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Returns xsd type name
        /// </summary>
        /// <returns>xsd type name</returns>
        protected override string GetXsdTypeName()
        {
            return "imageSizeType";
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        /// <returns>Element name</returns>
        protected override string GetElementName()
        {
            return "size";
        }

        /// <summary>
        /// function to dispose all objects from the params
        /// </summary>
        public void Dispose()
        {
            // Unlike the other result types, this Dispose does not call RemoveAll, so the entries
            // stay in place after disposal.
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
        }
    }
}
