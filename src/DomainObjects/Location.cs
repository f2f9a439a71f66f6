/*
 * Represents an integer X/Y point in XML-backed domain objects, readable from several element
 * names. X and Y store directly and, when the parent node is a CroppingRegionRoi, ask it to
 * recalculate bounds. PvX and PvY do the same but first clamp the value into the region's Min/Max
 * range. PostParse copies the parsed x and y params into X and Y, and PreSerialize writes them
 * back, so params and fields agree only around those calls.
 */
namespace DomainObjects
{
	#region using
	using System;
	using System.Xml;
	using System.Xml.Schema;
	using System.Windows;
	using Common.Interfaces.DomainObjects;
	using DomainObjects.Base;
	using DomainObjects.PluginObjects;
	using Common.Helpers;
	#endregion using

	public class Location : DomainObjectBase, ILocationType, ICrLocationType
	{
		private const string ELEMENT_NAME = "location";
		private int _x, _y;

		public Location(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema) { }
		public Location(IExtendedXmlDocument doc, XmlSchema schema) : this(ELEMENT_NAME, doc, schema) { }

		public event EventHandler ValueChanged;

		/// <summary>
		/// Смещение Location по оси X
		/// </summary>
		public int X
		{
			get { return _x; }
			set
			{
				// Skips the region recalculation and notifications when the value is unchanged.
				if (_x == value) return;
				_x = value;

				var cr = ParentNode as CroppingRegionRoi;
				if (cr != null) cr.RecalculateRoiBounds();

				// PvX reads the same field, so both bindings are notified.
				RaisePropertyChanged("X");
				RaisePropertyChanged("PvX");
			}
		}

		/// <summary>
		/// Смещение Location по оси Y
		/// </summary>
		public int Y
		{
			get { return _y; }
			set
			{
				if (_y == value) return;
				_y = value;

				var cr = ParentNode as CroppingRegionRoi;
				if (cr != null) cr.RecalculateRoiBounds();

				RaisePropertyChanged("Y");
				RaisePropertyChanged("PvY");
			}
		}

		public int PvX
		{
			get { return _x; }
			set
			{
				// Assumes the parent node is a CroppingRegionRoi. Bounds are recalculated first so
				// MinX and MaxX are current before clamping.
				var cr = ParentNode as CroppingRegionRoi;

                cr.RecalculateRoiBounds();

                if (_x == value) return;

                // With MinX 0 and MaxX 100, setting 150 stores 100 and setting -5 stores 0. If _x
                // already sits at that limit, nothing is recalculated or raised.
                if (value > cr.MaxX)
                {
                    if (_x == cr.MaxX) return;
                    _x = cr.MaxX;
                }
                else if (value < cr.MinX)
                {
                    if (_x == cr.MinX) return;
                    _x = cr.MinX;
                }
                else
                {
                    _x = value;
                }

                cr.RecalculateRoiBounds();
				RaisePropertyChanged("X");
				RaisePropertyChanged("PvX");
			}
		}

		public int PvY
		{
			get { return _y; }
			set
			{
				var cr = ParentNode as CroppingRegionRoi;
				cr.RecalculateRoiBounds();

				if (_y == value) return;

				if (value>cr.MaxY)
				{
					if (_y == cr.MaxY) return;
					_y = cr.MaxY;
				}
				else if (value<cr.MinY)
				{
					if (_y == cr.MinY) return;
					_y = cr.MinY;
				}
				else
				{
					_y = value;
				}

				cr.RecalculateRoiBounds();
				RaisePropertyChanged("Y");
				RaisePropertyChanged("PvY");
			}
		}

		public double DoubleX {get;set;}
		public double DoubleY {get;set;}

		#region ICrLocationType
		public int SchemaX
		{
			// Reads the x param, not _x, so it can differ from X until PreSerialize or PostParse
			// syncs them.
			get { return (_params["x"] as IParam<int>).Value; }
			set { (_params["x"] as IParam<int>).Value = value; }
		}
		public int SchemaY
		{
			get { return (_params["y"] as IParam<int>).Value; }
			set { (_params["y"] as IParam<int>).Value = value; }
		}

		public void SetCorrectingRoi(ICrRoiType roi){}
		#endregion

		public static explicit operator Point(Location location)
		{
			return new Point(location.X, location.Y);
		}

		#region DomainObjectBase
		protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
		{
			(_params["x"] as Param<int>).Value = X;
			(_params["y"] as Param<int>).Value = Y;
			return true;
		}

		protected override void PostParse()
		{
			// Assigning through X rather than _x recalculates a cropping-region parent and raises
			// notifications.
			X = (_params["x"] as Param<int>).Value;
			Y = (_params["y"] as Param<int>).Value;
		}

		protected override string GetXsdTypeName() { return "crLocationType"; }
		protected override string GetElementName() { return ELEMENT_NAME; }
		#endregion DomainObjectBase

		protected override bool ValidateInputXml(XmlElement element)
		{
			if (element == null || !IsLocation(element)) return false;
			return true;
		}

		private bool IsLocation(XmlElement locationElement)
		{
			// Only LocalName is compared, so the element's namespace plays no part in acceptance.
			return locationElement.LocalName == GetElementName() ||
				   locationElement.LocalName == "foundcontourcoordinate" ||
				   locationElement.LocalName == "foundpositions" ||
				   locationElement.LocalName == "foundposition" ||
				   locationElement.LocalName == "foundcodeposition" ||
				   locationElement.LocalName == "foundwidthposition" ||
				   locationElement.LocalName == "absolutepositionoffoundedges" ||
				   locationElement.LocalName == "location" ||
				   locationElement.LocalName == "crlocation";
		}
	}
}
