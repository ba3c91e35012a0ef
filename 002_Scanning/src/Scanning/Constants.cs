/*
 * Holds shared constant values: a project file extension, two crawler user-agent strings, two
 * integer settings and a set of string prefixes for resource and field names. No logic or state
 * lives here. Callers read the values directly.
 */
namespace Scanning
{
	/// <summary>
	/// Only const members are declared, so each value is compiled into the code that reads it, and
	/// changing one needs every user rebuilt.
	/// </summary>
	internal sealed class Constants
	{
		/// <summary>
		/// The leading dot is part of the value, so a caller can append it straight to a file name.
		/// </summary>
		public const string ProjectExtension = ".nspj";
		/// <summary>
		/// The full header value is kept apart from the short token below, so either one can change
		/// without the other.
		/// </summary>
		public const string HttpRequestUserAgent = "VelneRioBot/2.1; +https://crawlerbot.example/spider";
		public const string RobotsUserAgent = "VelneRioBot";
		public const int LoadingSleep = 250;
		/// <summary>
		/// Presets passes the literal 8080 to ProxyOptions rather than this constant, so changing
		/// the constant does not change the default scan preset.
		/// </summary>
		public const int DefaultProxyPort = 8080;
		/// <summary>
		/// Each prefix in the group from here on ends with an underscore.
		/// </summary>
		public const string DataGridFieldPrefix = "Parameters_";
		public const string Res_Parameter = "All_Parameter_TextBlock_";
		public const string Res_ParametersGroup = "All_ParametersGroup_TextBlock_";
		public const string Res_Error = "All_Error_TextBlock_";
		public const string Res_Severity = "All_Severity_TextBlock_";
		public const string Res_LinksParameter = "Links_Parameter_TextBlock_";
		public const string Res_HeadersParameter = "Headers_Parameter_TextBlock_";
		public const string Res_IssuesParameter = "Issues_Parameter_TextBlock_";
		public const string Res_Redirects_Parameter = "Redirects_Parameter_TextBlock_";
		public const string Res_Redirects_Error = "Redirects_Error_TextBlock_";
		public const string Res_CanonicalChains_Parameter = "CanonicalChains_Parameter_TextBlock_";
		public const string Res_CanonicalChains_Error = "CanonicalChains_Error_TextBlock_";
		public const string Res_PageRank_Parameter = "PageRank_Parameter_TextBlock_";
		public const string Res_PageRank_Header = "PageRank_Header_TextBlock_";
		public const string Res_MainTab = "Main_Tab_Button_";
		public const string Res_CommonDialogsSelection = "CommonDialogs_TextBlock_Selection_";
		public const string Res_OverviewItem = "Main_Overview_Item_";
		public const string Res_Filter_ScanParameters = "All_Filter_ScanParameters_TextBlock_";
		public const string Res_Filter_LinkGroup = "All_Filter_LinkGroup_TextBlock_";
		public const string Res_XMLSitemap_Parameter = "XMLSitemap_Parameter_TextBlock_";
		public const string Res_XMLSitemap_Error = "XMLSitemap_Error_TextBlock_";
	}
}
