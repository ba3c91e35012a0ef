/*
 * Source line kept to report which rule decided; raw text must be non-empty and numbers start at
 * 1.
 */
namespace VelbeZa.Models
{
	using System;

	sealed class Line
	{
		public string Raw { get; }
		public int Number { get; }

		public Line(string raw, int number)
		{
			if (string.IsNullOrEmpty(raw))
			{
				throw new ArgumentException(nameof(raw));
			}
			if (number <= 0)
			{
				throw new ArgumentException($"{nameof(number)} = {number}");
			}

			this.Raw = raw;
			this.Number = number;
		}
	}
}
