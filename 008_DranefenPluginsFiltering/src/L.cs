// Stand-in for hidden strings. SharpenSettings reads its texts from the hidden fields of L; nothing
// is decoded here: each field holds a fixed placeholder made from its own name.
namespace Dranefen.Plugins.Filtering
{
	internal static class L
	{
		internal static readonly string cs8017d = "L.cs8017d";
		internal static readonly string cs8248e = "L.cs8248e";
		internal static readonly string cs8248e8 = "L.cs8248e8";
		internal static readonly string cs8248ec = "L.cs8248ec";
		internal static readonly string cs8248f2 = "L.cs8248f2";
		internal static readonly string cs824936 = "L.cs824936";
		internal static readonly string cs82495 = "L.cs82495";
		internal static readonly string cs8249e = "L.cs8249e";
		internal static readonly string cs825014 = "L.cs825014";
		internal static readonly string cs825020 = "L.cs825020";
		internal static readonly string cs82506 = "L.cs82506";
		internal static readonly string cs82509d = "L.cs82509d";
		internal static readonly string cs8250e = "L.cs8250e";
		internal static readonly string cs82515 = "L.cs82515";
	}
}
