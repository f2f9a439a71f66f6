/*
 * Declares a readable and writable parent element and XML schema, plus write-only setters through
 * which a collection is handed its metadata: occurrence bounds, value bounds, XPath, translation
 * and help identifiers, step button numbers, default visibility and acquire-image and get-result
 * flags. These values can be pushed in through this interface but never read back through it.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using BaseInterfaces.Enums;

namespace DomainObjects
{
    public interface ISerializableObservableCollectionExtended
    {
        ExtendedXmlElement ParentElement { get; set; }

        XmlSchema Schema { get; set; }

        decimal MinOccursSetter { set; }

        decimal MaxOccursSetter { set; }

        double MinValueSetter { set; }

        string XPathSetter { set; }

        string TranslationIdSetter { set; }

        string HelpLinkSetter { set; }

        double MaxValueSetter { set; }

        List<int> StepButtonNumberSetter { set; }

        VisibilityState DefaultVisibilitySetter { set; }

        NeedAcquireImageEnum NeedAcquireImageSetter { set; }

        NeedGetResultEnum NeedGetResultSetter { set; }
    }
}
