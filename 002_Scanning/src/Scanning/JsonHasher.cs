using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Scanning
{
	internal static class JsonHasher
	{
		public static string ComputeMd5(string text)
		{
			using (MD5 md5 = MD5.Create())
				return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
		}
	}
}
