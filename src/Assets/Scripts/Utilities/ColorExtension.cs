/*
 * Formats a Color32 as uppercase hex, two digits per byte channel; (255,128,0,255) gives FF8000 or
 * FF8000FF.
 */
using UnityEngine;

public static class ColorExtension
{
	public static string ToHexStringRGB( this Color32 color )
	{
		return color.r.ToString( "X2" ) + color.g.ToString( "X2" ) + color.b.ToString( "X2" );
	}

	public static string ToHexStringRGBA( this Color32 color )
	{
		return color.r.ToString( "X2" ) + color.g.ToString( "X2" ) + color.b.ToString( "X2" ) + color.a.ToString( "X2" );
	}
}
