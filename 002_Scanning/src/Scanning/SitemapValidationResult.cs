using System;
using System.Collections.Generic;

namespace Scanning
{
  /// <summary>
  /// View model of Sitemap XML errors dialog.
  /// </summary>
  internal sealed class SitemapValidationResult : DialogViewModel
  {
    #region Properties

    /// <summary>
    /// Gets the collection of errors of sitemap XML.
    /// </summary>
    /// <value>
    /// The collection of XML errors.
    /// </value>
    public VelneRio.Models.Scan.Sitemap.XmlSchemaErrorModel[] Errors { get; private set; }

    #endregion

    #region Public

    /// <summary>
    /// Initializes the specified errors.
    /// </summary>
    /// <param name="errors">The errors.</param>
    /// <exception cref="System.ArgumentNullException">errors</exception>
    public void Initialize(List<VelneRio.Models.Scan.Sitemap.XmlSchemaErrorModel> errors)
    {
      if (errors == null)
        throw new ArgumentNullException("errors");

      // The list is copied, so later changes to the caller's list do not affect Errors, although
      // the error objects themselves are shared and get their Position overwritten.
      Errors = errors.ToArray();

      // Positions are one-based in list order; for three errors they become 1, 2 and 3. An empty
      // list gives an empty array.
      for (int i = 0, position = 1; i < Errors.Length; i++, position++)
        Errors[i].Position = position;
    }

    #endregion
  }
}
