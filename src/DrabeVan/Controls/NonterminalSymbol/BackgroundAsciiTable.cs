/*
 * Draws a background of seven evenly spaced gray vertical lines, which split the canvas width into
 * eight columns and stop 3 px short of the top and bottom edges. The lines are cleared and redrawn
 * on every size change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace DrabeVan.Controls.NonterminalSymbol
{
    public class BackgroundAsciiTable : SolverelCanvasControl
    {
        public BackgroundAsciiTable()
        {
            SizeChanged += OnSizeChanged;
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            Children.Clear();
            CreateBackground();
           
        }

        private void CreateBackground()
        {
            const int rowCount = 7;
            // For example, a width of 800 gives a step of 100, so lines are drawn at x = 100
            // through 700.
            double stepColumn = ActualWidth/(rowCount + 1);

            for (int i = 1; i <= rowCount; i++)
            {
                UIElement column = CreateLine(stepColumn * i, 3, stepColumn * i, ActualHeight - 3);
                Children.Add(column);
            }
        }

        private UIElement CreateLine(double x1, double y1, double x2, double y2)
        {
            return new Line
                           {
                               X1 = x1,
                               Y1 = y1,
                               Y2 = y2,
                               X2 = x2,
                               Stroke = new SolidColorBrush(Colors.Gray)
                           };
        }
    }
}
