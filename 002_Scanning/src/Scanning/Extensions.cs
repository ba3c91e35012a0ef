using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using System.Windows.Data;

namespace Scanning
{
	/// <summary>
	/// Small helpers on framework types that many files call.
	/// </summary>
	internal static class Extensions
	{
		public static bool IsBlank(this string value)
		{
			return string.IsNullOrWhiteSpace(value);
		}

		public static bool IsEmpty(this string value)
		{
			return string.IsNullOrEmpty(value);
		}

		public static bool EqualsIgnoreCase(this string value, string other)
		{
			return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
		}

		public static bool ContainsIgnoreCase(this string value, string part)
		{
			return value != null && value.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		public static string FormatString(this string format, params object[] args)
		{
			return string.Format(format, args);
		}

		public static string ToShortString(this Exception exception)
		{
			return exception.GetType().Name + ": " + exception.Message;
		}

		public static string GetDomain(this Uri uri)
		{
			return uri.Host;
		}

		public static string ToFullStringWithoutRevision(this Version version)
		{
			return version.ToString(3);
		}

		public static bool IsNotEmpty<T>(this IEnumerable<T> items)
		{
			return items.Any();
		}

		public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
		{
			return new ObservableCollection<T>(items);
		}

		public static ListCollectionView ToListCollectionView<T>(this IEnumerable<T> items)
		{
			return new ListCollectionView(items.ToList());
		}

		public static void AddOrReplace<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
		{
			dictionary[key] = value;
		}

		/// <summary>
		/// The resource text, or an empty text when the resources hold no such key.
		/// </summary>
		public static string GetStringOrDefault(this ResourceManager resourceManager, string key)
		{
			return resourceManager.GetString(key) ?? string.Empty;
		}
	}
}
