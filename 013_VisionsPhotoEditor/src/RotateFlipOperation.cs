/*
 * Image operation that rotates and/or flips a bitmap in place with GDI+, using the RotateFlipType
 * given at construction. The constructor also picks a display name for the chosen transform. Apply
 * performs the transform on the caller's bitmap, and Identity passes its input through unchanged.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

public sealed class RotateFlipOperation : ImageOperation
{
    #region [PRIVATE VARIABLES]

    private String _name;
    private RotateFlipType _rotator;

    #endregion

    #region [CONSTRUCTORS]

    public RotateFlipOperation( RotateFlipType rtt )
    {
        _rotator = rtt;

        // The eight cases cover every distinct RotateFlipType value; the enum's alias names share
        // these values, so for example RotateNoneFlipY lands in the Rotate180FlipX case and gets
        // that name.
        switch( _rotator )
        {
            case RotateFlipType.Rotate180FlipNone:
                // Each name is built from an array of character codes, converted one by one into a
                // string.
                _name = new String( Array.ConvertAll( new Int32[] { 1056, 1086, 1090, 1072, 1090, 1080, 1103, 32, 1085, 1072, 32, 49, 56, 48, 176 }, c => (Char)c ) );
                break;
            case RotateFlipType.Rotate270FlipNone:
                _name = new String( Array.ConvertAll( new Int32[] { 1056, 1086, 1090, 1072, 1090, 1080, 1103, 32, 1085, 1072, 32, 45, 180, 50, 55, 48, 176 }, c => (Char)c ) );
                break;
            case RotateFlipType.Rotate270FlipX:
                _name = new String( Array.ConvertAll( new Int32[] { 1056, 1086, 1090, 1072, 1090, 1080, 1103, 32, 1080, 32, 1087, 1086, 1074, 1086, 1088, 1086, 1090, 32, 1086, 1090, 32, 45, 180, 50, 55, 48, 176 }, c => (Char)c ) );
                break;
            case RotateFlipType.Rotate90FlipNone:
                _name = new String( Array.ConvertAll( new Int32[] { 1056, 1086, 1090, 1072, 1090, 1080, 1103, 32, 1085, 1072, 32, 43, 57, 48, 176 }, c => (Char)c ) );
                break;
            case RotateFlipType.Rotate90FlipX:
                _name = new String( Array.ConvertAll( new Int32[] { 1056, 1086, 1090, 1072, 1090, 1080, 1103, 32, 1080, 32, 1087, 1086, 1074, 1086, 1088, 1086, 1090, 32, 1086, 1090, 32, 43, 57, 48, 176 }, c => (Char)c ) );
                break;
            case RotateFlipType.RotateNoneFlipNone:
                _name = new String( Array.ConvertAll( new Int32[] { 1054, 1090, 1089, 1091, 1090, 1089, 1090, 1074, 1080, 1077, 32, 1087, 1086, 1074, 1086, 1088, 1086, 1090, 1072 }, c => (Char)c ) );
                break;
            case RotateFlipType.RotateNoneFlipX:
                _name = new String( Array.ConvertAll( new Int32[] { 1054, 1090, 1089, 1091, 1090, 1089, 1090, 1074, 1080, 1077, 32, 1086, 1090, 1088, 1072, 1078, 1077, 1085, 1080, 1077 }, c => (Char)c ) );
                break;
            case RotateFlipType.Rotate180FlipX:
                _name = new String( Array.ConvertAll( new Int32[] { 1054, 1090, 1088, 1072, 1078, 1077, 1085, 1080, 1077, 32, 1086, 1090, 32, 45, 180, 50, 55, 48, 176 }, c => (Char)c ) );
                break;
            // Only a value outside the enum's defined range gets here, which leaves _name null.
            default: break;
        }
    }

    #endregion

    #region [METHOD IMPLEMENTATION]

    public String Name
    {
        get { return _name; }
    }

    public override Boolean IsSupported
    {
        get { return true; }
    }

    /// <summary>
    /// Ignores hash and never replaces the image reference; RotateFlip changes the passed bitmap
    /// itself, and the result is always true.
    /// </summary>
    public override Boolean Apply( String hash, ref Bitmap image )
    {
        image.RotateFlip( _rotator );
        return true;
    }

    /// <summary>
    /// Returns its argument unchanged, so this operation adds nothing to the identity string.
    /// </summary>
    public override String Identity( String bimap )
    {
        return bimap;
    }

    #endregion

}
