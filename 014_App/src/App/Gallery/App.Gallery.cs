/*
 * Turns image metadata into display text: a fraction reduced to lowest terms and printed, and an
 * image file's pixel size.
 */
namespace App.Gallery
{
	using System.Drawing;
	using System.Globalization;

	public class Fraction
	{
		private uint numerator;

		private uint denominator;

		public Fraction(uint numer, uint denom)
		{
			this.numerator = numer;
			this.denominator = denom;
		}

		public override string ToString()
		{
			uint num = this.numerator;
			// A zero denominator counts as 1, so 5/0 prints "5".
			uint den = (this.denominator == 0u) ? 1u : this.denominator;
			Fraction.Reduce(ref num, ref den);
			if (num == 0u)
			{
				return "0";
			}
			if (den == 1u)
			{
				return string.Concat(num);
			}
			return string.Concat(num, "/", den);
		}

		private static void Reduce(ref uint numer, ref uint denom)
		{
			// A zero numerator is skipped because the subtraction loop would never end with a zero
			// operand.
			if (numer != 0u)
			{
				uint divisor = Fraction.GreatestCommonDivisor(numer, denom);
				numer /= divisor;
				denom /= divisor;
			}
		}

		private static uint GreatestCommonDivisor(uint num1, uint num2)
		{
			// Subtracts the smaller value until both are equal, e.g. 6 and 4 become 2 and 4, then
			// 2 and 2, giving 2.
			while (num1 != num2)
			{
				if (num1 > num2)
				{
					num1 -= num2;
				}
				else
				{
					num2 -= num1;
				}
			}
			return num1;
		}
	}

	public class ImageDimensions
	{
		private string dimensions = "";

		public ImageDimensions(string filename)
		{
			// If the file can't be loaded, the exception is swallowed and Dimensions stays empty.
			try
			{
				Image image = Image.FromFile(filename);
				this.dimensions = string.Format(CultureInfo.CurrentCulture, "{0} x {1}", new object[]
				{
					image.Width,
					image.Height
				});
				image.Dispose();
			}
			catch
			{
			}
		}

		public string Dimensions
		{
			get
			{
				return this.dimensions;
			}
		}
	}
}
