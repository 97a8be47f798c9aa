/*
 * Drop-down property editor listing the names in CustomCursors.CursorsList. Selecting a name
 * closes the drop-down, and the name is turned into the property value through
 * CustomCursors.FromName.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace Dranefen.GUI.Editors
{
    public sealed class CustomCursorEditor : UITypeEditor
    {
        IWindowsFormsEditorService wfes;
        ListBox list = new ListBox();

        public CustomCursorEditor()
        {
            // Closes the drop-down on the first selection; wfes is assigned in EditValue before
            // the list is shown.
            list.SelectedValueChanged += ( object sender, EventArgs e ) => wfes.CloseDropDown();
            list.HorizontalScrollbar = true;
            list.Sorted = true;
            list.Width = 250;
        }

        public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
        {
            if( context != null )
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle( context );
        }

        public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
        {
            if( context != null && provider != null )
            {
                IWindowsFormsEditorService ed = (IWindowsFormsEditorService)provider.GetService(
                    typeof( IWindowsFormsEditorService ) );
                wfes = ed;

                // Refilled on every edit so repeated edits do not duplicate entries.
                list.Items.Clear();
                foreach( string s in CustomCursors.CursorsList )
                    list.Items.Add( s );

                ed.DropDownControl( list );
                // With nothing picked, the incoming value is returned unchanged.
                if( list.SelectedItem == null )
                    return value;
                return CustomCursors.FromName( (string)list.SelectedItem );
            }
            return base.EditValue( context, provider, value );
        }
    }
}
