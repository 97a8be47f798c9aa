/*
 * Represents one tab of a tabbed panels host as a skinned button linked to a hosted panel. It
 * swaps between a normal and a selected image through SkinPath. When the host's
 * SelectTabOnDragEnter is on, it accepts drops, hands itself to the host's SetIdleControl on drag
 * enter, and clears that on drag leave.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.GUI
{
    [ToolboxItem(false)]
    public sealed class TabButton : Button
    {
        /// <summary>
        /// AllowDrop and both drag handlers cast this panel's Host to TabbedPanelsHost, so it must
        /// be set and hosted by one before drags occur.
        /// </summary>
        private HostedPanel relatedPanel;
        private string normalState = "TabButton_Normal.png";
        private string selectedState = "TabButton_Selected.png";

        public TabButton(HostedPanel relatedPanel)
        {
            this.relatedPanel = relatedPanel;
        }

        protected override string DefaultSkinPath
        {
            get
            {
                return normalState;
            }
        }

        /// <summary>
        /// The getter always reports Custom, whatever value was set; the setter still forwards the
        /// value to the base.
        /// </summary>
        public override SkinType SkinType
        {
            get
            {
                return SkinType.Custom;
            }
            set
            {
                base.SkinType = value;
            }
        }

        protected override Color DefaultBaseColor
        {
            get
            {
                // The form's tab-button color is used only when inheriting and it is not
                // Color.Empty; otherwise the base default applies.
                if (BaseColorType == SkinType.Inherit && FindForm() is SkinnedForm)
                {
                    SkinnedForm form = (SkinnedForm)FindForm();
                    if (form.SkinDesign.TabButton.BaseColor != Color.Empty) return form.SkinDesign.TabButton.BaseColor;
                }
                return base.DefaultBaseColor;
            }
        }

        public HostedPanel RelatedPanel
        {
            get
            {
                return relatedPanel;
            }
            set
            {
                relatedPanel = value;
            }
        }

        /// <summary>
        /// Drops are accepted exactly when the host enables SelectTabOnDragEnter.
        /// </summary>
        public override bool AllowDrop
        {
            get
            {
                return ((TabbedPanelsHost)relatedPanel.Host).SelectTabOnDragEnter;
            }
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            TabbedPanelsHost host = relatedPanel.Host as TabbedPanelsHost;
            if (host.SelectTabOnDragEnter)
            {
                host.SetIdleControl(this);
            }
            base.OnDragEnter(drgevent);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            TabbedPanelsHost host = relatedPanel.Host as TabbedPanelsHost;
            if (host.SelectTabOnDragEnter)
            {
                // Leaving the button drops its pending selection, so a drag that only passes
                // over a tab does not select it; a tab already selected stays selected.
                host.SetIdleControl(null);
            }
            base.OnDragLeave(e);
        }

        /// <summary>
        /// DefaultSkinPath returns the same image that ApplyNormalSkin restores.
        /// </summary>
        public void ApplySelectedSkin()
        {
            SkinPath = selectedState;
        }

        public void ApplyNormalSkin()
        {
            SkinPath = normalState;
        }
    }
}
