/*
 * Small wait window that runs one piece of work as soon as it is shown and then closes itself. The
 * work and its arguments are captured at construction, and OnShown wraps the arguments in a state
 * object and passes it to the starter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.General.Threading;
using Dranefen.Global;

sealed class ProgressForm : SkinnedForm
{

    #region [PRIVATE VARIABLES]

    private QueuedThreadStart _starter;
    private Object[] _arguments;
    private IContainer components = null;
    private Label waitLabel;

    #endregion

    #region [CONSTRUCTORS]

    public ProgressForm( QueuedThreadStart starter, params Object[] args )
    {
        InitializeComponent();
        _starter = starter;
        _arguments = args;
    }

    #endregion

    #region [DIALOG EVENT] 

    protected override void OnShown( EventArgs e )
    {
        base.OnShown( e );
        // Processes pending window messages so the form and its label get painted before the work
        // starts; Close runs only after the starter call returns.
        Application.DoEvents();
        _starter.Invoke( new QueuedThreadState( _arguments ) );
        base.Close();
    }

    #endregion

    #region [CLEAN UP CODE]

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( Boolean disposing )
    {
        if( disposing && ( components != null ) )
        {
            components.Dispose();
        }

        base.Dispose( disposing );
    }
    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.waitLabel = new System.Windows.Forms.Label();
        this.ContainerPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // ContainerPanel
        // 
        this.ContainerPanel.Controls.Add( this.waitLabel );
        this.ContainerPanel.Size = new System.Drawing.Size(240, 33);
        // 
        // waitLabel
        // 
        this.waitLabel.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        this.waitLabel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.waitLabel.Location = new System.Drawing.Point(0, 0);
        this.waitLabel.Name = "waitLabel";
        this.waitLabel.Size = new System.Drawing.Size(240, 33);
        this.waitLabel.TabIndex = 1;
        this.waitLabel.Text = "waitLabel1";
        this.waitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // WaitDialog
        // 
        this.CanClose = false;
        this.CanSize = false;
        this.ClientSize = new System.Drawing.Size(250, 65);
        this.MaximumSize = new System.Drawing.Size(1290, 1001);
        this.Name = "WaitDialog";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "WaitDialog";
        this.ContainerPanel.ResumeLayout( false );
        this.ResumeLayout( false );

    }

    #endregion

}
