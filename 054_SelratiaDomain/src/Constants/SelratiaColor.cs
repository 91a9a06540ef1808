/*
 * Immutable ARGB color value with named presets, factory methods and HTML hex output. The private
 * constructors chain so that leaving out alpha gives 255. Equality and hashing use all four
 * channels, so Empty, with alpha 0, is not equal to Black.
 */
using System;

namespace Selratia.Domain.Constants
{
	public readonly struct SelratiaColor: IEquatable<SelratiaColor>
	{
		public static readonly SelratiaColor Green = new(0, 128, 0);
		public static readonly SelratiaColor Orange = new(255, 165, 0);
		public static readonly SelratiaColor LightCoral = new(240, 128, 128);
		public static readonly SelratiaColor Red = new(255, 0, 0);
		public static readonly SelratiaColor Black = new(0, 0, 0);
		public static readonly SelratiaColor DarkGreen = new(0, 100, 0);
		public static readonly SelratiaColor White = new(255, 255, 255);
		public static readonly SelratiaColor LightGreen = new(144, 238, 144);
		public static readonly SelratiaColor Gray = new(128, 128, 128);
		public static readonly SelratiaColor Cyan = new(0, 255, 255);
		public static readonly SelratiaColor Magenta = new(255, 0, 255);
		public static readonly SelratiaColor Gold = new(255, 215, 0);
		public static readonly SelratiaColor Empty = new(0, 0, 0, 0);
		private SelratiaColor(int a, int r, int g, int b)
		{
			A = a;
			R = r;
			G = g;
			B = b;
		}
		private SelratiaColor(int r, int g, int b) : this(255, r, g, b)
		{
		}

		private SelratiaColor(int a, SelratiaColor selratiaColor) : this(a, selratiaColor.R , selratiaColor.G, selratiaColor.B)
		{
		}

		public int R { get; }
		public int G { get; }
		public int B { get; }
		public int A { get; }
		public override string ToString()
		{
			// Alpha is printed first, so Orange gives "rgba (255, 255, 165, 0)".
			return $"rgba ({A}, {R}, {G}, {B})";
		}

		public string ToHtml()
		{
			return ToHtml(this);
		}

		public static string ToHtml(SelratiaColor selratiaColor)
		{
			// Alpha is dropped and each channel becomes two uppercase hex digits, so Orange gives
			// #FFA500.
			return $"#{selratiaColor.R:X2}{selratiaColor.G:X2}{selratiaColor.B:X2}";
		}

		public static SelratiaColor FromArgb(int a, SelratiaColor selratiaColor)
		{
			// Keeps the RGB of the given color and replaces only its alpha, so FromArgb(128, Red)
			// is red with alpha 128.
			return new(a, selratiaColor);
		}

		public static SelratiaColor FromArgb(int a, int r, int g, int b)
		{
			return new(a,r, g, b);
		}

		public static SelratiaColor FromArgb(int r, int g, int b)
		{
			return new(r, g, b);
		}

		public static SelratiaColor FromArgb(int argb)
		{
			// Only the low 24 bits are read and alpha always comes out as 255, whatever the top
			// byte holds, so 0x80FFA500 gives fully opaque Orange.
			var red = (argb >> 16) & 0x000000FF;
			var green = (argb >> 8) & 0x000000FF;
			var blue = argb & 0x000000FF;
			return FromArgb(red, green, blue);
		}

		public bool Equals(SelratiaColor other)
		{
			return R == other.R && G == other.G && B == other.B && A == other.A;
		}

		public override bool Equals(object? obj)
		{
			return obj is SelratiaColor other && Equals(other);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(R, G, B, A);
		}
	}
}
