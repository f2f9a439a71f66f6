using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Interfaces.DomainObjects;
using GalaSoft.MvvmLight.CommandWpf;

namespace DrabeVan.Controls.Filmstrip
{
    /// <summary>
    /// Row of the last images received, shown side by side above the image view; the chosen
    /// image is SelectedItem. The commands a view model runs on it (AddNewImageCommand,
    /// ClearBitmapSourcesCommand) are handed out on Loaded, for the view to bind them
    /// OneWayToSource.
    /// </summary>
    public class FilmstripControl : ListBox
    {
        /// <summary>
        /// Images kept; the oldest goes when a new one comes in beyond it.
        /// </summary>
        private const int CAPACITY = 20;

        public static readonly DependencyProperty AddNewImageCommandProperty = DependencyProperty.Register("AddNewImageCommand",
            typeof(ICommand), typeof(FilmstripControl), new UIPropertyMetadata(null));

        public static readonly DependencyProperty ClearBitmapSourcesCommandProperty = DependencyProperty.Register("ClearBitmapSourcesCommand",
            typeof(ICommand), typeof(FilmstripControl), new UIPropertyMetadata(null));

        private readonly ICommand _addNewImageCommand;
        private readonly ICommand _clearBitmapSourcesCommand;

        public FilmstripControl()
        {
            var panel = new FrameworkElementFactory(typeof(VirtualizingStackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(panel);
            ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Auto);
            ScrollViewer.SetVerticalScrollBarVisibility(this, ScrollBarVisibility.Disabled);

            _addNewImageCommand = new RelayCommand<IImageAndToolResult>(AddNewImage);
            _clearBitmapSourcesCommand = new RelayCommand<int>(ClearBitmapSources);
            Loaded += (sender, e) =>
            {
                AddNewImageCommand = _addNewImageCommand;
                ClearBitmapSourcesCommand = _clearBitmapSourcesCommand;
            };
        }

        /// <summary>
        /// Adds the image (with its results) given as parameter and selects it.
        /// </summary>
        public ICommand AddNewImageCommand
        {
            get { return (ICommand)GetValue(AddNewImageCommandProperty); }
            set { SetValue(AddNewImageCommandProperty, value); }
        }

        /// <summary>
        /// Removes the images of the recipe whose ParamId is the parameter (-1: all).
        /// </summary>
        public ICommand ClearBitmapSourcesCommand
        {
            get { return (ICommand)GetValue(ClearBitmapSourcesCommandProperty); }
            set { SetValue(ClearBitmapSourcesCommandProperty, value); }
        }

        /// <summary>
        /// Images from the device come on the receiving thread; they are added on the control's.
        /// </summary>
        public void AddNewImage(IImageAndToolResult imageAndToolResult)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() => AddNewImage(imageAndToolResult)));
                return;
            }
            if (imageAndToolResult == null)
            {
                return;
            }
            Items.Add(imageAndToolResult);
            while (Items.Count > CAPACITY)
            {
                Items.RemoveAt(0);
            }
            SelectedItem = imageAndToolResult;
            ScrollIntoView(imageAndToolResult);
        }

        public void ClearBitmapSources(int iarId)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() => ClearBitmapSources(iarId)));
                return;
            }
            foreach (var item in Items.OfType<IImageAndToolResult>().Where(s => iarId == -1 || s.IarId == iarId).ToList())
            {
                Items.Remove(item);
            }
        }
    }
}
