/*
 * Declares an image acquisition recipe that joins the base recipe, domain-object and key
 * contracts. Because it is IDisposable, whoever holds it should call Dispose when done. It exposes
 * one cropping region and a collection of them. Orientation appears both as an IParam<int> and as
 * a plain int, and SetCrOrientation takes an acquisition sensor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using BaseInterfaces;
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Image acquisition recipe: photometry, cropping regions and lighting.
    /// </summary>
    public interface IImageAcquisitionRecipeType : IImageAcquisitionRecipeBase, IDomainObject, IDisposable, IKeyItem
    {
        ICroppingRegionBase CroppingRegion { get; }
        IParam<int> CroppingRegionOrientation { get; }
        ISerializableObservableCollection<ICroppingRegionType> CroppingRegions { get; }
        int CroppingRegionsOrientation { get; }
        string FieldOfView { get; set; }
        string ImageDencity { get; set; }
        bool IsAutolearnNext { get; set; }
        string ItemName { get; }
        bool OneCroppingRegionIsChecked { get; set; }
        int ParamId { get; }
        BitmapSource SelectedBitmapSource { get; set; }
        /// <summary>
        /// Keys are strings and values are uint; the dictionary itself has no setter.
        /// </summary>
        Dictionary<string, uint> SupportedChildItems { get; }
        void SetCrOrientation(IAcquisitionSensorBase acquisitionSensor);
    }
}
