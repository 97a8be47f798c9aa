using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.General.Mail;

namespace Dranefen.Global.Mail
{
    /// <summary>
    /// Edits a list of e-mail recipients, one row per address: the kind of recipient (To, CC or
    /// BCC, hidden when ShowRecipientType is off, then every row is To) and the address, which
    /// completes from the addresses typed before. Typing into the last row adds an empty one
    /// below it. A row may also hold several addresses separated by commas or semicolons.
    /// </summary>
    public class EmailRecipentsEditor : UserControl
    {
        private static readonly string[] RecipientTypeNames = new string[] { "To:", "Cc:", "Bcc:" };
        private static readonly RecipientType[] RecipientTypes = new RecipientType[] { RecipientType.To, RecipientType.CC, RecipientType.BCC };

        private const int RowHeight = 26;
        private const int TypeWidth = 60;

        private Panel rowsPanel;
        private readonly List<ComboBox> typeBoxes = new List<ComboBox>();
        private readonly List<TextBox> addressBoxes = new List<TextBox>();
        private bool showRecipientType = true;

        public EmailRecipentsEditor()
        {
            this.InitializeComponent();
            this.AddRow();
        }

        /// <summary>Whether each row lets the user choose To, CC or BCC.</summary>
        [DefaultValue(true)]
        public bool ShowRecipientType
        {
            get { return this.showRecipientType; }
            set
            {
                this.showRecipientType = value;
                for (int i = 0; i < this.typeBoxes.Count; i++)
                    this.LayoutRow(i);
            }
        }

        /// <summary>The recipients of the non-empty rows, in row order.</summary>
        public IList<RecipientData> GetRecipients()
        {
            List<RecipientData> recipients = new List<RecipientData>();
            for (int i = 0; i < this.addressBoxes.Count; i++)
            {
                RecipientType type = this.showRecipientType && this.typeBoxes[i].SelectedIndex >= 0
                    ? RecipientTypes[this.typeBoxes[i].SelectedIndex]
                    : RecipientType.To;
                foreach (string address in this.addressBoxes[i].Text.Split(new char[] { ',', ';' }))
                {
                    if (address.Trim().Length > 0)
                        recipients.Add(new RecipientData(type, address.Trim()));
                }
            }
            return recipients;
        }

        private void AddRow()
        {
            ComboBox typeBox = new ComboBox();
            typeBox.DropDownStyle = ComboBoxStyle.DropDownList;
            typeBox.Items.AddRange(RecipientTypeNames);
            typeBox.SelectedIndex = 0;
            typeBox.Name = "recipientType" + this.typeBoxes.Count;

            TextBox addressBox = new TextBox();
            addressBox.Name = "recipientAddress" + this.addressBoxes.Count;
            addressBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            addressBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            addressBox.AutoCompleteCustomSource = MainApplication.Configuration.TypedAddresses;
            addressBox.TextChanged += new EventHandler(this.AddressBox_TextChanged);

            this.typeBoxes.Add(typeBox);
            this.addressBoxes.Add(addressBox);
            this.rowsPanel.Controls.Add(typeBox);
            this.rowsPanel.Controls.Add(addressBox);
            this.LayoutRow(this.typeBoxes.Count - 1);
        }

        private void LayoutRow(int index)
        {
            int top = index * RowHeight + 3 + this.rowsPanel.AutoScrollPosition.Y;
            ComboBox typeBox = this.typeBoxes[index];
            TextBox addressBox = this.addressBoxes[index];
            typeBox.Visible = this.showRecipientType;
            typeBox.SetBounds(3, top, TypeWidth, 21);
            int left = this.showRecipientType ? TypeWidth + 6 : 3;
            addressBox.SetBounds(left, top, Math.Max(50, this.rowsPanel.ClientSize.Width - left - 3), 21);
            addressBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        }

        private void AddressBox_TextChanged(object sender, EventArgs e)
        {
            // Typing into the last row keeps an empty row below it for the next address.
            if (sender == this.addressBoxes[this.addressBoxes.Count - 1] && ((TextBox)sender).Text.Length > 0)
                this.AddRow();
        }

        private void InitializeComponent()
        {
            this.rowsPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // rowsPanel
            // 
            this.rowsPanel.AutoScroll = true;
            this.rowsPanel.BackColor = System.Drawing.Color.White;
            this.rowsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rowsPanel.Location = new System.Drawing.Point(0, 0);
            this.rowsPanel.Name = "rowsPanel";
            this.rowsPanel.Size = new System.Drawing.Size(300, 150);
            this.rowsPanel.TabIndex = 0;
            // 
            // EmailRecipentsEditor
            // 
            this.Controls.Add(this.rowsPanel);
            this.Name = "EmailRecipentsEditor";
            this.Size = new System.Drawing.Size(300, 150);
            this.ResumeLayout(false);
        }
    }
}
