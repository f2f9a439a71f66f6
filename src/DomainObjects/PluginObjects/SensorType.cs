/*
 * Groups an encoder sensor and a presence sensor under a sensors element, storing each in the
 * parameter dictionary under its own key.
 */
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using Common.Enums;
using DomainObjects.Base;
using System.Xml.Schema;
using DomainObjects.PluginObjects.Events;

namespace DomainObjects.PluginObjects
{
    /// <summary>
    /// Класс описывающий список датчиков.
    /// </summary>
    public class SensorType : DomainObjectBase, ISensorType, IAtomicChangeNotificatorObject, IParamChangedNotificatorObject, ITreeItem
    {
        public SensorType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Датчик окружности / линейки.
        /// </summary>
        public IEncoderSensorType EncoderSensor
        {
            get
            {
                // The as-cast yields null when the stored value is not an IEncoderSensorType;
                // PresenceSensor behaves the same way.
                return _params["encodersensor"] as IEncoderSensorType;
            }
            set
            {
                // Stores the value directly, without calling RaisePropertyChanged.
                _params["encodersensor"] = value;
            }
        }

        /// <summary>
        /// Датчик присутствия.
        /// </summary>
        public IPresenceSensorType PresenceSensor
        {
            get
            {
                return _params["presencesensor"] as IPresenceSensorType;
            }
            set
            {
                _params["presencesensor"] = value;
            }
        }

        /// <summary>
        /// Shows the translation id, as EncoderSensorType does.
        /// </summary>
        public string ItemName { get { return TranslationId; } }

        protected override string GetXsdTypeName()
        {
            return "sensorType";
        }

        protected override string GetElementName()
        {
            return "sensors";
        }
    }
}
