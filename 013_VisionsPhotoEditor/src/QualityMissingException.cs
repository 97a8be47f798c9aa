/*
 * Exception with no state of its own; its Message is looked up in the localized string table on
 * every access.
 */
using System;
using System.Text;
using System.Runtime;

sealed class QualityMissingException : Exception
{

    #region [PROPERTIES]

    public override String Message
    {
        get
        {
            return PhotoEditorLanguaging.Languager.GetString( "Exceptions", "DialogResultNo" );
        }
    }

    #endregion

    #region [CONSTRUCTORS]

    public QualityMissingException()
    {
    }

    #endregion

}
