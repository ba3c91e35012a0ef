/*
 * Holds the data recorded for one link: target URL, LinkType, source page URL, anchor text, alt,
 * rel and an origin URL, each exposed as a plain read/write property with no validation.
 */
using VelneRio.Models.Types;

namespace VelneRio.Models.Scan
{
	internal sealed class AnchorLink
	{
		private string url;

		private LinkType type;

		private string fromUrl;

		private string anchor;

		private string alt;

		private string rel;

		private string originUrl;

		/// <summary>
		/// Leaves every string null and Type at the enum's default zero value.
		/// </summary>
		public AnchorLink()
		{
		}

		/// <summary>
		/// Sets only Type; all strings stay null until assigned.
		/// </summary>
		public AnchorLink(LinkType type)
		{
			Type = type;
		}

		public string URL
		{
			get
			{
				return url;
			}
			set
			{
				url = value;
			}
		}

		public LinkType Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		public string FromURL
		{
			get
			{
				return fromUrl;
			}
			set
			{
				fromUrl = value;
			}
		}

		public string Anchor
		{
			get
			{
				return anchor;
			}
			set
			{
				anchor = value;
			}
		}

		public string Alt
		{
			get
			{
				return alt;
			}
			set
			{
				alt = value;
			}
		}

		public string Rel
		{
			get
			{
				return rel;
			}
			set
			{
				rel = value;
			}
		}

		public string OriginURL
		{
			get
			{
				return originUrl;
			}
			set
			{
				originUrl = value;
			}
		}
	}
}
