// Stands in for the outside HSBColor script: hue, saturation and brightness (each 0..1) with alpha, turned into a Color.
using System;
using UnityEngine;

public struct HSBColor
{
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		a = 1;
	}

	// Hue 0 is red, 1/3 green, 2/3 blue; it wraps, so 1 is red again.
	public static Color ToColor(HSBColor hsb)
	{
		float h6 = (hsb.h - MathF.Floor(hsb.h)) * 6;
		int sector = (int)MathF.Floor(h6) % 6;
		float f = h6 - MathF.Floor(h6);
		float v = hsb.b;
		float p = v * (1 - hsb.s);
		float q = v * (1 - hsb.s * f);
		float t = v * (1 - hsb.s * (1 - f));
		switch (sector)
		{
			case 0: return new Color(v, t, p, hsb.a);
			case 1: return new Color(q, v, p, hsb.a);
			case 2: return new Color(p, v, t, hsb.a);
			case 3: return new Color(p, q, v, hsb.a);
			case 4: return new Color(t, p, v, hsb.a);
			default: return new Color(v, p, q, hsb.a);
		}
	}
}
