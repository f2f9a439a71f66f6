/*
 * Holds process-wide static settings and builds a default image-processing tool.
 * GetAutoLearningArea resolves a document for the given schema through the container, creates an
 * imageprocessingtool element, and sets its setup parameters item to a new
 * IAutolearnSetupParameters element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using ApplicationDiagnostics;
using Common.Helpers.ContainerAccessor;
using Common.Interfaces.DomainObjects;
using Managers;

namespace DomainObjects.Helpers
{
    public static class DefaultInstances
    {

        public static IImageProcessingToolType GetAutoLearningArea(XmlSchema s)
        {
            var document = ContainerAccessor.Current.ResolveExternalType<Common.Helpers.IExtendedXmlDocument>(s);
            var ipTool = (IImageProcessingToolType)document.CreateElement("imageprocessingtool", typeof(IImageProcessingToolType));
            ipTool.SetupParameters.Item = document.CreateElement("Element", typeof(IAutolearnSetupParameters));
            return ipTool;
        }


        /// <summary>
        /// These static properties are shared by every caller that reads them.
        /// </summary>
        public static Diagnostics Diagnostic { get; set; }
        public static LanguagesManager LanguagesManager { get; set; }
        public static List<Type> CollectionTypes { get; set; }
    }
}
