using System.Globalization;

namespace VelneRio.Components.Helpers
{
	internal static class LangHelper
	{
		/// <summary>
		/// Makes the culture the default of every thread started from now on.
		/// </summary>
		public static void SetDefaultCultureInfo(CultureInfo culture)
		{
			CultureInfo.DefaultThreadCurrentCulture = culture;
			CultureInfo.DefaultThreadCurrentUICulture = culture;
		}
	}
}
