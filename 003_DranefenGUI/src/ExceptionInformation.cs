/*
 * Read-only form that shows a caller's message, a blank line, and then the exception's type,
 * message, source and stack trace. Inner exceptions are added recursively beneath it.
 */
using System;
using System.Windows.Forms;
using Resources;

namespace Dranefen.GUI
{
    public sealed class ExceptionInformation : SkinnedForm
    {
        System.ComponentModel.IContainer components;
        TextBox txbInformation;

        public ExceptionInformation( string info, Exception exception )
        {
            InitializeComponent();
            string txt = string.Empty;
            txt += info + Environment.NewLine;
            txt += Environment.NewLine;
            txt += createExceptionString( string.Empty, exception );
            txbInformation.Text = txt;
            // Puts the caret at the start with nothing selected, so the text is not shown
            // highlighted.
            txbInformation.SelectionStart = 0;
            txbInformation.SelectionLength = 0;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        void InitializeComponent()
        {
            this.txbInformation = new System.Windows.Forms.TextBox();
            this.ContainerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.ContainerPanel.Controls.Add( this.txbInformation );
            this.ContainerPanel.Size = new System.Drawing.Size( 590, 368 );
            // 
            // txbInformation
            // 
            this.txbInformation.BackColor = System.Drawing.Color.White;
            this.txbInformation.BorderStyle = BorderStyle.None;
            this.txbInformation.Dock = DockStyle.Fill;
            this.txbInformation.Location = new System.Drawing.Point( 0, 0 );
            this.txbInformation.Multiline = true;
            this.txbInformation.Name = "txbInformation";
            this.txbInformation.ReadOnly = true;
            this.txbInformation.ScrollBars = ScrollBars.Vertical;
            this.txbInformation.Size = new System.Drawing.Size( 590, 368 );
            this.txbInformation.TabIndex = 0;
            // 
            // ExceptionInformation
            // 
            this.CanSize = false;
            this.ClientSize = new System.Drawing.Size( 600, 400 );
            this.Location = new System.Drawing.Point( 0, 0 );
            this.Name = "UnhandledExceptionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Unhandled exception details";
            this.TopMost = true;
            this.ContainerPanel.ResumeLayout( false );
            this.ContainerPanel.PerformLayout();
            this.ResumeLayout( false );
        }

        /// <summary>
        /// Builds the report for one exception and recurses into InnerException. Each level adds
        /// two spaces of indent, so the inner exception of an inner exception gets four.
        /// </summary>
        string createExceptionString( string indent, Exception exception )
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append( indent ).Append( "General:     " ).AppendLine( exception.GetType().Name );
            sb.Append( indent ).Append( "Message:     " ).AppendLine( exception.Message );
            sb.Append( indent ).Append( "Source:      " ).AppendLine( exception.Source );
            sb.AppendLine();
            // Only the header line is indented; the stack trace text is appended as it comes.
            sb.Append( indent ).AppendLine( "- Stack trace:" ).Append( exception.StackTrace );
            if( exception.InnerException != null )
            {
                // Line break separating this stack trace from the nested report that follows.
                sb.AppendLine( "" );
                sb.AppendLine( createExceptionString( indent + "  ", exception.InnerException ) );
            }
            return sb.ToString();
        }
    }
}
