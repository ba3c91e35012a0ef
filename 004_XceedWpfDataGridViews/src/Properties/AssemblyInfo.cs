using System.Windows;

// The themes' templates are in Themes/Generic.xaml of this assembly, found through their
// ComponentResourceKeys.
[assembly: ThemeInfo( ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly )]
