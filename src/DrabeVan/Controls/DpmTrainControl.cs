/*
 * Hosts a list of bitmap images as a WPF control whose data and commands all arrive through
 * dependency properties, registered once in the static constructor so a view or view model can
 * bind them. The ObservableCollection of images belongs to whoever binds it. The control only
 * removes from it: one item through RemoveImageCommand, or the oldest items when BufferSize
 * shrinks. The load, record, save and start commands are only stored for the template to bind to;
 * nothing here runs them.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Common.Interfaces.DomainObjects;
using GalaSoft.MvvmLight.CommandWpf;

namespace DrabeVan.Controls
{
    public class DpmTrainControl : SolverelControl
    {
        /// <summary>
        /// Each DependencyProperty field is assigned in the static constructor below, which runs
        /// before any instance exists, so the property wrappers never see a null registration.
        /// </summary>
        public static readonly DependencyProperty BitmapSourcesProperty;
        public static readonly DependencyProperty CurrentIarProperty;
        public static readonly DependencyProperty ImageAndResultInstanceProperty;
        public static readonly DependencyProperty LoadImagesCommandProperty;
        public static readonly DependencyProperty RecordImageCommandProperty;
        public static readonly DependencyProperty LoadZipImagesCommandProperty;
        public static readonly DependencyProperty SaveImagesCommandProperty;
        public static readonly DependencyProperty BufferSizeProperty;
        public static readonly DependencyProperty StartDpmCommandProperty;
        /// <summary>
        /// Backing field for RemoveImageCommand, created on first read so every later read returns
        /// the same command instance.
        /// </summary>
        private ICommand _removeImageCommand;

        public ICommand StartDpmCommand
        {
            get { return (ICommand)GetValue(StartDpmCommandProperty); }
            set { SetValue(StartDpmCommandProperty, value); }
        }

        /// <summary>
        /// Defaults to 0 because its metadata gives only a change callback. Trimming happens only
        /// when this value changes, so items added to BitmapSources afterwards are not capped by
        /// it.
        /// </summary>
        public int BufferSize
        {
            get { return (int)GetValue(BufferSizeProperty); }
            set { SetValue(BufferSizeProperty, value); }
        }

        public ICommand LoadZipImagesCommand
        {
            get { return (ICommand)GetValue(LoadZipImagesCommandProperty); }
            set { SetValue(LoadZipImagesCommandProperty, value); }
        }

        public ICommand SaveImagesCommand
        {
            get { return (ICommand)GetValue(SaveImagesCommandProperty); }
            set { SetValue(SaveImagesCommandProperty, value); }
        }

        public ICommand RecordImageCommand
        {
            get { return (ICommand)GetValue(RecordImageCommandProperty); }
            set { SetValue(RecordImageCommandProperty, value); }
        }

        public ObservableCollection<BitmapSource> BitmapSources
        {
            get { return (ObservableCollection<BitmapSource>)GetValue(BitmapSourcesProperty); }
            set { SetValue(BitmapSourcesProperty, value); }
        }

        public IImageAcquisitionRecipeType CurrentIar
        {
            get { return (IImageAcquisitionRecipeType)GetValue(CurrentIarProperty); }
            set { SetValue(CurrentIarProperty, value); }
        }

        public IImageAndToolResult ImageAndResultInstance
        {
            get { return (IImageAndToolResult)GetValue(ImageAndResultInstanceProperty); }
            set { SetValue(ImageAndResultInstanceProperty, value); }
        }
        public ICommand LoadImagesCommand
        {
            get { return (ICommand)GetValue(LoadImagesCommandProperty); }
            set { SetValue(LoadImagesCommandProperty, value); }
        }
        /// <summary>
        /// Read-only; its command parameter is the BitmapSource to drop from BitmapSources.
        /// </summary>
        public ICommand RemoveImageCommand
        {
            get { return _removeImageCommand ?? (_removeImageCommand = new RelayCommand<BitmapSource>(RemoveImageCommandExecuted)); }
        }

        private void RemoveImageCommandExecuted(BitmapSource item)
        {
            // Needs BitmapSources to be set; ObservableCollection.Remove returns false and changes
            // nothing when the item is not in the list.
            BitmapSources.Remove(item);
        }

        /// <summary>
        /// Keeps the newest images when the buffer shrinks, because items leave from index 0. For
        /// example, with five images and a new size of 3, two passes remove the two oldest and the
        /// last three stay. A null collection is skipped, and WPF calls this only when the value
        /// actually changes.
        /// </summary>
        private static void BufferSizePropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var view = dependencyObject as DpmTrainControl; 
            var newBufferSize = (int)dependencyPropertyChangedEventArgs.NewValue;
            //Clear elements if buffer is lagger than new size
            while (view.BitmapSources != null && view.BitmapSources.Count > newBufferSize)
            {
                // Each removal raises its own CollectionChanged event, so bound views update once
                // per dropped image.
                view.BitmapSources.Remove(view.BitmapSources[0]);
            }
        }

        static DpmTrainControl()
        {

            // No default value is given, so BitmapSources stays null until bound. Both the trim
            // loop and RemoveImageCommand depend on it being set.
            BitmapSourcesProperty = DependencyProperty.Register("BitmapSources", typeof(ObservableCollection<BitmapSource>),
                typeof(DpmTrainControl), new UIPropertyMetadata());

            // Null metadata leaves the default at null with no change callback.
            CurrentIarProperty = DependencyProperty.Register("CurrentIar", typeof(IImageAcquisitionRecipeType),
                typeof(DpmTrainControl), null);

            ImageAndResultInstanceProperty = DependencyProperty.Register("ImageAndResultInstance",
                typeof(IImageAndToolResult), typeof(DpmTrainControl), new UIPropertyMetadata(null));

            LoadImagesCommandProperty = DependencyProperty.Register("LoadImagesCommand", typeof(ICommand),
                typeof(DpmTrainControl), new UIPropertyMetadata(null));
            RecordImageCommandProperty = DependencyProperty.Register("RecordImageCommand", typeof(ICommand),
                typeof(DpmTrainControl), new PropertyMetadata());
            LoadZipImagesCommandProperty = DependencyProperty.Register("LoadZipImagesCommand",
                typeof(ICommand), typeof(DpmTrainControl), new PropertyMetadata());
            SaveImagesCommandProperty = DependencyProperty.Register("SaveImagesCommand", typeof(ICommand),
                typeof(DpmTrainControl), new PropertyMetadata());
            BufferSizeProperty = DependencyProperty.Register("BufferSize", typeof(int), typeof(DpmTrainControl),
                new PropertyMetadata(BufferSizePropertyChanged));
            StartDpmCommandProperty = DependencyProperty.Register("StartDpmCommand", typeof(ICommand),
                                                                  typeof(DpmTrainControl), new UIPropertyMetadata(null));
        }
    }
}
