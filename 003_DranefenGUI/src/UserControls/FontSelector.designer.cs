using System.ComponentModel;
using System.Drawing;
using Dranefen.GUI;
using Dranefen.GUI.Components;
using Dranefen.GUI.Dialogs;
using Dranefen.GUI.UserControls;
using System.Windows.Forms;

namespace Dranefen.GUI.UserControls {
    partial class FontSelector {
        IContainer components;
        Button B_box, I_box, U_box;
        System.Windows.Forms.ComboBox fontName_box;
        Panel color_pnl;
        System.Windows.Forms.Panel color_panel;
        Dranefen.GUI.Components.ToolTip toolTip;
        System.Windows.Forms.ComboBox fontSize_box;
        System.Windows.Forms.PictureBox picker;

        void InitializeComponent() {
            fontName_box = new System.Windows.Forms.ComboBox();
            fontSize_box = new System.Windows.Forms.ComboBox();
            B_box = new Dranefen.GUI.Button(); I_box = new Dranefen.GUI.Button(); U_box = new Dranefen.GUI.Button();
            
            color_pnl = new Dranefen.GUI.Panel();
            picker = new System.Windows.Forms.PictureBox();
            color_panel = new System.Windows.Forms.Panel();
            toolTip = new Dranefen.GUI.Components.ToolTip();
            color_pnl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(picker)).BeginInit();
            this.SuspendLayout();
            
            fontName_box.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)| System.Windows.Forms.AnchorStyles.Right)));
            fontName_box.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            fontName_box.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            fontName_box.DropDownWidth = 300;
            fontName_box.FormattingEnabled = true;
            fontName_box.Location = new System.Drawing.Point(2, 3);
            fontName_box.Name = "fontName_box";
            fontName_box.Size = new System.Drawing.Size(96, 21);
            fontName_box.TabIndex = 0;
            toolTip.SetToolTip(fontName_box, "Select the font to use");
            fontName_box.SelectedIndexChanged += FontNameChanged;
            
            fontSize_box.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            fontSize_box.FormattingEnabled = true;
            fontSize_box.Items.AddRange(new object[] { "8", "10", "12", "14", "16", "18", "20", "24", "26", "28", "32", "36", "48",
                "72", "96", "120" });
            fontSize_box.Location = new System.Drawing.Point(198, 3);
            fontSize_box.Name = "fontWidth_box";
            fontSize_box.Size = new System.Drawing.Size(40, 21);
            fontSize_box.TabIndex = 26;
            toolTip.SetToolTip(fontSize_box, string.Empty);
            fontSize_box.Validating += SizeOnValidate;
            fontSize_box.Validated += SizeOnValidated;
            
            U_box.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            U_box.EnablePushState = true;
            U_box.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point,
                                                 ((byte)(0)));
            U_box.Image = null;
            U_box.Location = new System.Drawing.Point(149, 2);
            U_box.Name = "U_box";
            U_box.Size = new System.Drawing.Size(23, 22);
            U_box.SkinPath = "FontSelector/ATextButton";
            U_box.TabIndex = 4;
            U_box.Text = "U";
            U_box.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            toolTip.SetToolTip(U_box, "Underline");
            U_box.Click += StyleButtonPerform;
            
            I_box.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            I_box.EnablePushState = true;
            I_box.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point,
                                                 ((byte)(0)));
            I_box.Image = null;
            I_box.Location = new System.Drawing.Point(123, 2);
            I_box.Name = "I_box";
            I_box.Size = new System.Drawing.Size(24, 22);
            I_box.SkinPath = "FontSelector/ATextButton";
            I_box.TabIndex = 2;
            I_box.Text = "I";
            I_box.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            toolTip.SetToolTip(I_box, "Italic");
            I_box.Click += StyleButtonPerform;
            
            B_box.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            B_box.EnablePushState = true;
            B_box.Image = null;
            B_box.Location = new System.Drawing.Point(97, 2);
            B_box.Name = "B_box";
            B_box.Size = new System.Drawing.Size(24, 22);
            B_box.SkinPath = "FontSelector/ATextButton";
            B_box.TabIndex = 1;
            B_box.Text = "B";
            B_box.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            toolTip.SetToolTip(B_box, "Bold");
            B_box.Click += StyleButtonPerform;
            
            color_pnl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            color_pnl.BaseColor = System.Drawing.Color.White;
            color_pnl.BaseColorType = Dranefen.GUI.SkinType.Custom;
            color_pnl.Controls.Add(picker);
            color_pnl.Controls.Add(color_panel);
            color_pnl.Cursor = System.Windows.Forms.Cursors.Hand;
            color_pnl.Location = new System.Drawing.Point(171, -1);
            color_pnl.Name = "color_pnl";
            color_pnl.Size = new System.Drawing.Size(28, 28);
            color_pnl.TabIndex = 25;
            color_pnl.TabStop = false;
            color_pnl.Text = null;
            color_pnl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            toolTip.SetToolTip(color_pnl, string.Empty);
            color_pnl.Click += picker_Click;
            
            picker.Cursor = System.Windows.Forms.Cursors.Hand;
            picker.Image = ((System.Drawing.Image)(Resources.GetPickerImage()));
            picker.Location = new System.Drawing.Point(4, 2);
            picker.Name = "picker";
            picker.Size = new System.Drawing.Size(10, 9);
            picker.TabIndex = 1;
            picker.TabStop = false;
            toolTip.SetToolTip(picker, string.Empty);
            picker.Click += delegate { PickColour(); };
            
            color_panel.BackColor = System.Drawing.Color.White;
            color_panel.Cursor = System.Windows.Forms.Cursors.Hand;
            color_panel.Location = new System.Drawing.Point(2, 12);
            color_panel.Name = "color_panel";
            color_panel.Size = new System.Drawing.Size(14, 5);
            color_panel.TabIndex = 0;
            toolTip.SetToolTip(color_panel, "Color");
            color_panel.Click += ColourPickSelect;
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(fontSize_box);
            this.Controls.Add(U_box);
            this.Controls.Add(I_box);
            this.Controls.Add(B_box);
            this.Controls.Add(fontName_box);
            this.Controls.Add(color_pnl);
            this.Name = "FontSelector_Ctrl";
            this.Size = new System.Drawing.Size(241, 27);
            toolTip.SetToolTip(this, string.Empty);
            color_pnl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(picker)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
