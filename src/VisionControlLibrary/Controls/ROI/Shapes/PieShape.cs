/*
 * Draws a ring-shaped slice. The outer edge is an ellipse with radii RadiusX and RadiusY, and the
 * inner edge is that ellipse shrunk by Thickness. The slice sweeps counterclockwise from 0 degrees
 * to Angle around the centre of the element's actual size. A change to any of the four dependency
 * properties re-renders the shape and, when one is attached, its AngleAdorner. DefiningGeometry
 * then recomputes four corner points, and getSegment joins them with two lines and two arcs. The
 * adorner is added and removed as visibility changes, or through the public ApplyAdorners and
 * RemoveAdorners.
 */
#region Using Directives

using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Documents;
using System;
using VisionControlLibrary.Controls.ROI.Adorners;

#endregion

namespace VisionControlLibrary.Controls.ROI.Shapes
{
	internal class PieShape : Shape
	{
		/// <summary>
		/// Sweep in degrees, default 45. Each change re-renders the shape, then lays out and
		/// repaints the adorner if one is attached, so its handle follows the new edge.
		/// </summary>
		public static readonly DependencyProperty AngleProperty =
			DependencyProperty.Register ("Angle", typeof (double), typeof (PieShape),
			                             new UIPropertyMetadata (45.0,
			                                                     (s, e) =>
			                                                     {
				                                                     var p = (PieShape)s;

				                                                     //force the render pipeline execute
				                                                     p.InvalidateVisual ();
				                                                     //redraw adorner layer 
				                                                     if (p._adorner != null)
				                                                     {
					                                                     p._adorner.UpdateLayout ();
					                                                     p._adorner.InvalidateVisual ();
				                                                     }
				                                                     //update the size, position of the element
				                                                     p.UpdateLayout ();
			                                                     }));

		/// <summary>
		/// Radial width of the band, default 10. The inner radii are RadiusX - Thickness and
		/// RadiusY - Thickness, so with the defaults the inner ellipse is 40 by 25. A Thickness
		/// larger than either radius gives a negative arc Size, which the Size constructor rejects
		/// with an ArgumentException when the geometry is built.
		/// </summary>
		public static readonly DependencyProperty ThicknessProperty =
			DependencyProperty.Register ("Thickness", typeof (double), typeof (PieShape),
			                             new UIPropertyMetadata (10.0,
			                                                     (s, e) =>
			                                                     {
				                                                     var p = (PieShape)s;

				                                                     //force the render pipeline execute
				                                                     p.InvalidateVisual ();
				                                                     //redraw adorner layer 
				                                                     if (p._adorner != null)
				                                                     {
					                                                     p._adorner.UpdateLayout ();
					                                                     p._adorner.InvalidateVisual ();
				                                                     }
				                                                     //update the size, position of the element
				                                                     p.UpdateLayout ();
			                                                     }));

		/// <summary>
		/// Horizontal outer radius, default 50. Besides repainting, this callback and the RadiusY
		/// one are the only places that refresh _centerPoint. CenterPoint therefore keeps its
		/// initial value until a radius is set.
		/// </summary>
		public static readonly DependencyProperty RadiusXProperty =
			DependencyProperty.Register ("RadiusX", typeof (double), typeof (PieShape),
			                             new UIPropertyMetadata (50.0,
			                                                     (s, e) =>
			                                                     {
				                                                     var p = (PieShape)s;
				                                                     p._centerPoint = new Point (p.RadiusX, p.RadiusY);

				                                                     //force the render pipeline execute
				                                                     p.InvalidateVisual ();
				                                                     //redraw adorner layer 
				                                                     if (p._adorner != null)
				                                                     {
					                                                     p._adorner.UpdateLayout ();
				                                                     }
				                                                     if (p._adorner != null)
				                                                     {
					                                                     p._adorner.InvalidateVisual ();
				                                                     }
				                                                     //update the size, position of the element
				                                                     p.UpdateLayout ();
			                                                     }));

		/// <summary>
		/// Vertical outer radius, default 35. When it differs from RadiusX, DefiningGeometry
		/// corrects the inner end point of the slice.
		/// </summary>
		public static readonly DependencyProperty RadiusYProperty =
			DependencyProperty.Register ("RadiusY", typeof (double), typeof (PieShape),
			                             new UIPropertyMetadata (35.0,
			                                                     (s, e) =>
			                                                     {
				                                                     var p = (PieShape)s;
				                                                     p._centerPoint = new Point (p.RadiusX, p.RadiusY);

				                                                     //force the render pipeline execute
				                                                     p.InvalidateVisual ();
				                                                     //redraw adorner layer 
				                                                     if (p._adorner != null)
				                                                     {
					                                                     p._adorner.UpdateLayout ();
					                                                     p._adorner.InvalidateVisual ();
				                                                     }

				                                                     //update the size, position of the element
				                                                     p.UpdateLayout ();
			                                                     }));

		private AdornerLayer _adornerLayer;
		/// <summary>
		/// Non-null only while the adorner is in the layer. The property callbacks test it before
		/// touching it.
		/// </summary>
		private AngleAdorner _adorner;
		private Point _centerPoint;

		public PieShape ()
		{
			Loaded += PieShape_Loaded;
			Unloaded += PieShape_Unloaded;
			IsVisibleChanged += PieShape_IsVisibleChanged;
		}

		#region Define

		/// <summary>
		/// The geometry is centred on half of ActualWidth and ActualHeight, not on CenterPoint. p1
		/// and p2 are the inner and outer points at 0 degrees, and p3 and p4 are the same points at
		/// Angle.
		/// </summary>
		protected override Geometry DefiningGeometry
		{
			get
			{
				double h = ActualHeight;
				double w = ActualWidth;
				//inner circumference first point
				Point p1 = GetInnerCircumferencePoint (0, RadiusX, RadiusY, Thickness, w, h);
				//outer circumference first point
				Point p2 = GetOuterCircumferencePoint (0, RadiusX, RadiusY, w, h);
				//outer circumference second point
				Point p3 = GetOuterCircumferencePoint (Angle, RadiusX, RadiusY, w, h);
				//inner circumference second point
				Point p4 = GetInnerCircumferencePoint (Angle, RadiusX, RadiusY, Thickness, w,
				                                       h);

				// Beyond 180 degrees in either direction, both arcs must take the long way round.
				// For example, Angle 270 sets IsLargeArc so the arc covers three quarters instead
				// of the remaining quarter.
				bool reflexangle = Math.Abs (Angle) > 180 ? true : false;
				#region Ellipse
				//The use of some legacy theories or methods is not accurate for ellipse ,so we need to deal with it

				//ellipse
				if (RadiusX / RadiusY != 1)
				{
					//center point
					var center = new Point (w / 2, h / 2);
					//P3 - Center
					var vector = p3 - center;

					//Y!=0
					if (vector.Y != 0)
					{
						//short/long=(P3-Center).Y/(P3-Center).X
						double k = -vector.Y / vector.X;
						// The helpers place points by parametric angle (a·cos t, b·sin t), so on a
						// non-circular ellipse the outer and inner points for one Angle are not on
						// the same ray from the centre. k is the slope of the ray through p3 with
						// y pointing up. Since tan(polar) = (b/a)·tan(t), atan(k·a/b) with the
						// inner radii gives the inner point on that ray. With the defaults and
						// Angle 45, p3 sits (35.36, 24.75) from the centre, k = 0.7, and the angle
						// is atan(0.7·40/25) ≈ 48.2 instead of 45.
						double angle =
							Math.Atan (k * (RadiusX - Thickness) / (RadiusY - Thickness)) / Math.PI *
							180;

						//90~180
						if (Angle < 180 && Angle > 90)
						{
							// Atan only returns -90 to 90, so the result is moved into Angle's
							// quadrant. Angle 120 gives k ≈ -1.21 and atan ≈ -62.7, which becomes
							// 117.3.
							angle = 180 + angle;
						}
						//180~270
						if (Angle >= 180 && Angle <= 270)
						{
							// Here both coordinates are negative and k is positive, so 30 becomes
							// 210.
							angle = 180 + Math.Abs (angle);
						}
						//270~360
						if (Angle > 270)
						{
							// Here k is negative, so -30 becomes 330. Angles from 0 to 90 need no
							// change.
							angle = 360 + angle;
						}

						// The outer helper called with reduced radii yields the inner point on
						// p3's ray. When p3 lies exactly on the horizontal axis, vector.Y is 0,
						// the two angles agree, and p4 is kept.
						p4 = GetOuterCircumferencePoint (angle, RadiusX - Thickness, RadiusY - Thickness,
						                                 w, h);
					}
				}
				#endregion

				//create a pie
				return getSegment (p1, p2, p3, p4, reflexangle);
			}
		}

		#endregion

		#region Properties

		public double Angle
		{
			get { return (double)GetValue (AngleProperty); }
			set { SetValue (AngleProperty, value); }
		}

		public double Thickness
		{
			get { return (double)GetValue (ThicknessProperty); }
			set { SetValue (ThicknessProperty, value); }
		}

		public Point CenterPoint
		{
			get { return _centerPoint; }
		}

		public double RadiusX
		{
			get { return (double)GetValue (RadiusXProperty); }
			set { SetValue (RadiusXProperty, value); }
		}

		public double RadiusY
		{
			get { return (double)GetValue (RadiusYProperty); }
			set { SetValue (RadiusYProperty, value); }
		}

		#endregion

		#region Event Handler

		private void PieShape_IsVisibleChanged (object sender,
		                                        DependencyPropertyChangedEventArgs e)
		{
			if ((bool)e.NewValue)
			{
				ApplyAdorners ();
			}
			else
			{
				RemoveAdorners ();
			}
		}

		public void RemoveAdorners ()
		{
			// Nulling _adorner lets a later ApplyAdorners build a new one. A second call does
			// nothing because _adorner is already null.
			if (_adornerLayer != null && _adorner != null)
			{
				_adornerLayer.Remove (_adorner);
				_adorner = null;
			}
		}

		public void ApplyAdorners ()
		{
			//build/apply the adorner
			_adornerLayer = AdornerLayer.GetAdornerLayer (this);
			// Creates at most one adorner. It adds nothing when no AdornerLayer exists above the
			// element, for example before it sits in a visual tree that provides one.
			if (_adorner == null && _adornerLayer != null)
			{
				_adorner = new AngleAdorner (this);
				_adornerLayer.Add (_adorner);
			}
		}

		private void PieShape_Unloaded (object sender, RoutedEventArgs e)
		{
		}

		private void PieShape_Loaded (object sender, RoutedEventArgs e)
		{
		}

		#endregion

		#region Inner Method

		/// <summary>
		/// Gives the point on the inner ellipse at parametric angle angle, in degrees, around half
		/// of the actual size. For example, with ActualWidth 100, ActualHeight 70, the default
		/// radii and 90 degrees: x = 50 + 40·cos 90 ≈ 50 and y = 35 - 25 = 10.
		/// </summary>
		internal Point GetInnerCircumferencePoint (double angle, double radiusX, double radiusY,
		                                           double thickness, double width, double height)
		{
			double rads = angle * Math.PI / 180;
			double ap = ActualWidth / 2;
			double bp = ActualHeight / 2;

			//cartesian -to polar
			double x = ap + ((radiusX - thickness) * Math.Cos (rads));
			// Subtracting the sine flips WPF's downward y axis, so positive angles turn
			// counterclockwise on screen.
			double y = bp - ((radiusY - thickness) * Math.Sin (rads));

			return new Point (x, y);
		}

		internal Point GetOuterCircumferencePoint (double angle, double radiusX, double radiusY, double width,
		                                           double height)
		{
			double rads = angle * Math.PI / 180;
			double ap = ActualWidth / 2;
			double bp = ActualHeight / 2;

			//cartesian -to polar
			double x = ap + (radiusX * Math.Cos (rads));
			double y = bp - (radiusY * Math.Sin (rads));

			return new Point (x, y);
		}

		/// <summary>
		/// The outline runs from p1 to p2 along the 0-degree edge, then counterclockwise on the
		/// outer arc to p3, inward to p4, and clockwise on the inner arc back to p1. The opposite
		/// sweep directions keep both arcs bulging away from the centre. reflexangle makes both
		/// arcs cover the same span.
		/// </summary>
		private PathGeometry getSegment (Point p1, Point p2, Point p3, Point p4, bool reflexangle)
		{
			var ps = new PathSegmentCollection ();
			//	P2
			ps.Add (new LineSegment
			        {
				        Point = p2
			        });

			//	P3
			ps.Add (new ArcSegment
			        {
				        Size = new Size (RadiusX, RadiusY),
				        Point = p3,
				        SweepDirection = SweepDirection.Counterclockwise,
				        IsLargeArc = reflexangle
			        });

			//	P4
			ps.Add (new LineSegment
			        {
				        Point = p4
			        });

			//	P1
			ps.Add (new ArcSegment
			        {
				        Size = new Size (RadiusX - Thickness, RadiusY - Thickness),
				        Point = p1,
				        SweepDirection = SweepDirection.Clockwise,
				        IsLargeArc = reflexangle
			        });

			var fs = new PathFigureCollection ();
			fs.Add (new PathFigure
			        {
				        IsClosed = true,
				        StartPoint = p1,
				        Segments = ps
			        });

			return new PathGeometry
			              {
				              Figures = fs
			              };
		}

		#endregion
	}
}
