/*
 * Settings-tab view model for the main scan settings: the constructor builds one CrawlingModeItem
 * per ScanType value, and the selected item plus the include flags are bindable properties that
 * raise change notifications through SetProperty. Reset restores every flag from Presets.Scan.Main
 * and then selects the preset scan type through Initialize, which depends on the list the
 * constructor filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneRio.Models.Types;
using VelneRio.ViewModels.Common.Settings;
using VelneRio.ViewModels.Dialogs;
using VelneRio.Properties;

namespace Scanning
{
  internal sealed class ScanSettingsViewModel2 : SettingsTab
  {
    public List<CrawlingModeItem> ScanTypes
    {
      get;
      private set;
    }

    public ScanSettingsViewModel2()
    {
      // OrderBy sorts the items by the enum's underlying values, so the list order follows those
      // values.
      var ScanTypesValues = typeof(ScanType).GetEnumValues().Cast<ScanType>().OrderBy(x => x);
      ScanTypes = ScanTypesValues.Select(scanType => new CrawlingModeItem(scanType)).ToList();
    }   

    public void Initialize(ScanType scanType)
    {
      // Single throws when no item matches, for example a value not defined in ScanType, and also
      // when more than one item matches.
      SelectedScanType = ScanTypes.Single(x => x.Item == scanType);
    }

    public override object TypeKey { get { return ScanSettingType.Main; } }

    public override bool IsResettable { get { return true; } }

    public override string GetTabName() { return Resources.ScanSettings_Tab_Button_Main; }

    #region Binded Properties
    private CrawlingModeItem _selectedScanType;
    public CrawlingModeItem SelectedScanType
    {
      get { return _selectedScanType; }
      // The name string passed to SetProperty must match the property name. If the property is
      // renamed without it, bindings stop getting change notifications.
      set { SetProperty(ref _selectedScanType, value, "SelectedScanType", null); }
    }

    private bool _includeSubDomains;
    public bool IncludeSubDomains
    {
      get { return _includeSubDomains; }
      set { SetProperty(ref _includeSubDomains, value, "IncludeSubDomains", null); }
    }

    private bool _includeExternalLinks;
    public bool IncludeExternalLinks
    {
      get { return _includeExternalLinks; }
      set { SetProperty(ref _includeExternalLinks, value, "IncludeExternalLinks", null); }
    }

    private bool _includeJavaScript;
    public bool IncludeJavaScript
    {
      get { return _includeJavaScript; }
      set { SetProperty(ref _includeJavaScript, value, "IncludeJavaScript", null); }
    }

    private bool _includeCSS;
    public bool IncludeCSS
    {
      get { return _includeCSS; }
      set { SetProperty(ref _includeCSS, value, "IncludeCSS", null); }
    }

    private bool _includeImages;
    public bool IncludeImages
    {
      get { return _includeImages; }
      set { SetProperty(ref _includeImages, value, "IncludeImages", null); }
    }

    private bool _includeOther;
    public bool IncludeOther
    {
      get { return _includeOther; }
      set { SetProperty(ref _includeOther, value, "IncludeOther", null); }
    }

    private bool _includeLinksExceptCssAndCanonical;
    public bool IncludeLinksExceptCssAndCanonical
    {
      get { return _includeLinksExceptCssAndCanonical; }
      set
      {
        SetProperty(ref _includeLinksExceptCssAndCanonical, value, "IncludeLinksExceptCssAndCanonical", null);
      }
    }

    private bool _includeAnchor;
    public bool IncludeAnchor
    {
      get { return _includeAnchor; }
      set { SetProperty(ref _includeAnchor, value, "IncludeAnchor", null); }
    }
    #endregion

    public override void Reset()
    {
      // Base reset runs first, and the preset values below are then applied over it.
      base.Reset();
      // As dynamic, the preset's members are bound at run time. A missing or mistyped member
      // throws only when Reset runs, not at compile time.
      dynamic settings = Presets.Scan.Main;
      IncludeSubDomains = settings.IncludeSubDomains;
      IncludeExternalLinks = settings.IncludeExternalLinks;
      IncludeJavaScript = settings.IncludeJavaScript;
      IncludeCSS = settings.IncludeCSS;
      IncludeImages = settings.IncludeImages;
      IncludeOther = settings.IncludeOther;
      IncludeLinksExceptCssAndCanonical = settings.IncludeLinksExceptCssAndCanonical;
      IncludeAnchor = settings.IncludeAnchor;
      // Selecting the scan type comes last and goes through Initialize, so an unknown preset value
      // throws here after all the flags are already set.
      Initialize(scanType: settings.ScanType);
    }  

  }
}
