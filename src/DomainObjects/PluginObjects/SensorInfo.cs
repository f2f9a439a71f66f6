/*
 * Exposes a sensor's read-only size values: width, height and their step values. Each one is read
 * from the 'width', 'widthstep', 'height' and 'heightstep' entries of the object's parameter
 * dictionary. The object serializes as element 'sensorinfo' of XSD type 'sensorInfoType'.
 */
using System.Xml.Schema;
using BaseInterfaces;
using Common.Interfaces.DomainObjects;
using Common.Helpers;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects
{
    public class SensorInfo : DomainObjectBase, ISensorInfoType, IAcquisitionSensorBase
    {
        #region Constructors

        public SensorInfo( string name, IExtendedXmlDocument doc, XmlSchema schema )
            : base( name, doc, schema )
        {
        }

        /// <summary>
        /// Uses ELEMENT_NAME as the object name, so it matches what GetElementName returns.
        /// </summary>
        public SensorInfo( IExtendedXmlDocument doc, XmlSchema schema )
            : base( ELEMENT_NAME, doc, schema )
        {
        }

        #endregion

        #region Serialization

        protected override string GetXsdTypeName() { return "sensorInfoType"; }
        protected override string GetElementName() { return ELEMENT_NAME; }

        #endregion


        #region Private & privates
        private const string ELEMENT_NAME = "sensorinfo";
        #endregion

        /// <summary>
        /// Each getter reads the parameter's current value on every access. If the entry is not an
        /// IParam&lt;int&gt;, the as cast gives null and the getter throws.
        /// </summary>
        public int Width
        {
            get { return (_params["width"] as IParam<int>).Value; }
        }
        
        public int WidthStep
        {
            get { return (_params["widthstep"] as IParam<int>).Value; }
        }

        public int Height
        {
            get { return (_params["height"] as IParam<int>).Value; }
        }

        public int HeightStep
        {
            get { return (_params["heightstep"] as IParam<int>).Value; }
        }
    }
}
