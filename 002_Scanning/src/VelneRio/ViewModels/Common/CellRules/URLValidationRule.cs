using System.Windows.Controls;
using System.Globalization;
using VelneRio.Properties;
using System;
using Scanning;

namespace VelneRio.ViewModels.Common.CellRules
{
  /// <summary>
  /// Cell rule for URL input. Blank input passes, so only text that cannot be parsed, or that
  /// parses with a non-web scheme, blocks saving.
  /// </summary>
  internal sealed class URLValidationRule : ValidationRule
  {
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      var url = value as string;
      Uri uri;

      // Тут согласен идти на компромиссы. Если человек ничего не ввел, мы не проверям. Таким образом только запрещаем
      // сохранятся если вводимый текст ну никак не похож на URL.
      if (String.IsNullOrWhiteSpace(url))
      {
        return ValidationResult.ValidResult;

      }

      // A null result means the text is not a URL at all. This is reported separately from the
      // scheme check below.
      uri = WebHelper.ParseUriOrNull(url);
      if (uri == null)
      {
        return new ValidationResult(false, Resources.All_DataGrid_ValidationRule_TextBlock_URLisNotValid);
      }

      if (!WebHelper.IsHttpScheme(uri))
      {
        return new ValidationResult(false, Resources.All_DataGrid_ValidationRule_TextBlock_UrlProtocolIsNotValid);
      }

      return ValidationResult.ValidResult;
    }
  }
}
