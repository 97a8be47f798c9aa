/*
 * Carries the EXIF state of one change: the property items and the tags involved, which the two
 * getters return as the same arrays that were passed in.
 */
using System;
using System.Drawing.Imaging;
using Dranefen.Imaging;

sealed class ExifChangeEventArgs : EventArgs
{

    #region [PRIVATE VARIABLES]

    private PropertyItem[] _values;
    private ExifTag[] _stack;

    #endregion

    #region [COSNTRUCTORS]

    public ExifChangeEventArgs( PropertyItem[] pitems, ExifTag[] stack )
    {
        _values = pitems;
        _stack = stack;
    }

    #endregion

    #region [METHOD IMPLEMENTATION]

    public PropertyItem[] GetPropertyItems()
    {
        return _values;
    }

    public ExifTag[] GetExifTags()
    {
        return _stack;
    }

    #endregion

}
