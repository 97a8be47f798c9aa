/*
 * Drop-down property editor that lists the keys of the edited Header's Headers dictionary, sorted
 * by the list box, and returns the chosen key as the style name.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Dranefen.GUI.Editors
{
    public sealed class HeaderStyleEditor : UITypeEditor
    {
        IWindowsFormsEditorService wfes;
        ListBox list = new ListBox();

        public HeaderStyleEditor()
        {
            // Selecting an entry closes the drop-down, which lets DropDownControl return.
            list.SelectedValueChanged += ( sender, e ) => wfes.CloseDropDown();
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

        public override object EditValue( ITypeDescriptorContext context, System.IServiceProvider provider,
            object value )
        {
            if( context != null && provider != null )
            {
                IWindowsFormsEditorService ed = (IWindowsFormsEditorService)provider.GetService(
                    typeof( IWindowsFormsEditorService ) );
                wfes = ed;
                list.Items.Clear();
                // With no instance the result is null, not the incoming value.
                if( ( context.Instance ) == null )
                {
                    return null;
                }
                // The instance is expected to be a Header; its dictionary keys are the selectable
                // styles.
                Header h = context.Instance as Header;
                foreach( System.Collections.Generic.KeyValuePair<string, Header.HeaderFormat> kvp in h.Headers )
                {
                    list.Items.Add( kvp.Key );
                }
                ed.DropDownControl( list );
                // With nothing picked, the header's current Style is returned rather than the
                // incoming value.
                if( list.SelectedItem == null )
                {
                    return h.Style;
                }
                else
                {
                    return list.SelectedItem;
                }
            }
            return base.EditValue( context, provider, value );
        }
    }
}
