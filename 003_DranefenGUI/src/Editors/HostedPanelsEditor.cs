/*
 * Drop-down property editor for choosing one HostedPanel of a PanelsHost. It first finds the host
 * from whatever is being edited: a hosted panel, a designer action list for one, or the host
 * itself. It then lists the HostedPanel children of that host and returns the selected one, or the
 * host's current SelectedPanel when nothing is picked.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using Dranefen.GUI.Design;

namespace Dranefen.GUI.Editors
{
    public sealed class HostedPanelsEditor : UITypeEditor
    {
        IWindowsFormsEditorService wfes;
        ListBox list = new ListBox();

        public HostedPanelsEditor()
        {
            // Picking an entry closes the drop-down, which ends the DropDownControl call in
            // EditValue.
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

                list.Items.Clear();
                PanelsHost ph;
                // Host lookup order: a HostedPanel gives its Host, and an action list gives its
                // panel's Host. Any other instance is cast directly to PanelsHost, so an unrelated
                // type raises InvalidCastException.
                if( context.Instance is HostedPanel )
                {
                    HostedPanel hp = (HostedPanel)context.Instance;
                    ph = hp.Host;
                }
                else if( context.Instance is HostedPanelDesignerActionList )
                {
                    HostedPanelDesignerActionList actionList = (HostedPanelDesignerActionList)context.Instance;
                    ph = actionList.HostedPanel.Host;
                }
                else
                {
                    ph = (PanelsHost)context.Instance;
                }
                list.SelectedItem = ph.SelectedPanel;
                // Only HostedPanel children of the host are offered; other controls are skipped.
                foreach( System.Windows.Forms.Control c in ph.Controls )
                    if( c is HostedPanel )
                    {
                        HostedPanel h = (HostedPanel)c as HostedPanel;
                        list.Items.Add( h );
                    }

                ed.DropDownControl( list );

                // Nothing picked keeps the host's current selection.
                if( list.SelectedItem == null )
                {
                    return ph.SelectedPanel;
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
