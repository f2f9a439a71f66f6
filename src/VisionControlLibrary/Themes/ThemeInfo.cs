using System.Windows;

// The default styles of the controls that override DefaultStyleKey are in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
