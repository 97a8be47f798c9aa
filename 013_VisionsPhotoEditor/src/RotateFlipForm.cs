/*
 * Dialog for choosing a rotation in 90-degree steps plus optional mirroring, reduced to a single
 * RotateFlipType when OK is clicked. The angle selector's change event keeps the angle field
 * current, and okButton_Click combines it with the two check boxes. Callers read the results
 * through GetAngle and GetRotateFlipType.
 */
#region Uses

using System;
using System.Drawing;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;

using Dranefen.GUI;
using Dranefen.Global;

using Button = Dranefen.GUI.Button;
using CheckBox = Dranefen.GUI.CheckBox;
using Label = System.Windows.Forms.Label;

#endregion


internal sealed class RotateFlipForm : SkinnedForm
{
	#region Private fields

	private RotateFlipType rotateFlipType;
	/// <summary>
	/// Last angle reported by the selector; Cancel resets it to 0.
	/// </summary>
	private int angle;

	private IContainer components = null;
	private Button okButton;
	private Button cancelButton;
	private CheckBox mirrorXBox;
	private CheckBox mirrorYBox;
	private Label R0Label;
	private Label R180Label;
	private Label R90Label;
	private Label R270Label;
	/// <summary>
	/// AngleSteps is set to 90 in InitializeComponent, matching the four angles okButton_Click
	/// handles.
	/// </summary>
	private AngleSelector angleSelector1;

	#endregion

	public RotateFlipForm( )
	{
		InitializeComponent( );
	}

	public int GetAngle( )
	{
		return angle;
	}

	/// <summary>
	/// Тип отражения
	/// </summary>
	public RotateFlipType GetRotateFlipType( )
	{
		return rotateFlipType;
	}

	#region Windows Form Designer generated code

	/// <summary>
	/// Wired to the Cancel button. Only the angle is reset; rotateFlipType keeps whatever the last
	/// OK produced.
	/// </summary>
	private void button0_OnClick( object sender, System.EventArgs e )
	{
		angle = 0;
	}

	private void okButton_Click( object sender, System.EventArgs e )
	{
		// Checking both boxes equals a 180-degree turn, so it adds 180 to the angle with no flip.
		// mirrorYBox alone is a 180-degree turn plus mirrorXBox's flip. Example: angle 90 with
		// only mirrorYBox checked gives Rotate270FlipX.
		switch ( angle )
		{
			case 0 :
			{
				// Check - false, false
				if ( !mirrorXBox.Checked && !mirrorYBox.Checked )
				{
					rotateFlipType = RotateFlipType.RotateNoneFlipNone;
				}
				else if ( mirrorXBox.Checked && mirrorYBox.Checked )
				{
					rotateFlipType = RotateFlipType.Rotate180FlipNone;
				}
				else if ( mirrorXBox.Checked )
				{
					rotateFlipType = RotateFlipType.RotateNoneFlipX;
				}
				else
				{
					rotateFlipType = RotateFlipType.Rotate180FlipX;
				}
				break;
			}
			case 90 :
			{
				if ( !mirrorXBox.Checked && !mirrorYBox.Checked )
				{
					rotateFlipType = RotateFlipType.Rotate90FlipNone;
				}
				else if ( mirrorXBox.Checked && mirrorYBox.Checked )
				{
					rotateFlipType = RotateFlipType.Rotate270FlipNone;
				}
				else if ( mirrorXBox.Checked )
				{
					rotateFlipType = RotateFlipType.Rotate90FlipX;
				}
				else
				{
					rotateFlipType = RotateFlipType.Rotate270FlipX;
				}
				break;
			}
			case 180 :
			{

				if ( !mirrorXBox.Checked && !mirrorYBox.Checked )
				{
					rotateFlipType = RotateFlipType.Rotate180FlipNone;
				}
				else if ( mirrorXBox.Checked && mirrorYBox.Checked )
				{
					rotateFlipType = RotateFlipType.RotateNoneFlipNone;
				}
				else if ( mirrorXBox.Checked )
				{
					rotateFlipType = RotateFlipType.Rotate180FlipX;
				}
				else
				{
					rotateFlipType = RotateFlipType.RotateNoneFlipX;
				}
				break;
			}
			case 270 :
			{
				if ( !mirrorXBox.Checked && !mirrorYBox.Checked )
				{
					rotateFlipType = RotateFlipType.Rotate270FlipNone;
				}
				else if ( mirrorXBox.Checked && mirrorYBox.Checked )
				{
					rotateFlipType = RotateFlipType.Rotate90FlipNone;
				}
				else if ( mirrorXBox.Checked )
				{
					rotateFlipType = RotateFlipType.Rotate270FlipX;
				}
				else
				{
					rotateFlipType = RotateFlipType.Rotate90FlipX;
				}
				break;
			}
			default :
			{
				// Any other angle leaves rotateFlipType unchanged.
				break;
			}
		}
	}

	private void angleSelector1_AngleChanged( object sender, System.EventArgs e )
	{
		angle = angleSelector1.Angle;
	}

	/// <summary>
	/// Opens the Rotate topic of the application help when help is requested on the form.
	/// </summary>
	private void RotatePicker_HelpRequested( object sender, HelpEventArgs hlpevent )
	{
		MainApplication.ShowHelp( this, ApplicationHelpTopics.Rotate );
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if ( disposing )
		{
			if ( components != null )
			{
				components.Dispose( );
			}
		}
		base.Dispose( disposing );
	}

	private void InitializeComponent( )
	{
		this.okButton = new Button( );
		this.cancelButton = new Button( );
		this.mirrorXBox = new CheckBox( );
		this.mirrorYBox = new CheckBox( );
		this.R180Label = new Label( );
		this.R90Label = new Label( );
		this.R270Label = new Label( );
		this.R0Label = new Label( );
		this.angleSelector1 = new AngleSelector( );
		this.ContainerPanel.SuspendLayout( );
		this.SuspendLayout( );
		// 
		// RotatePicker
		// 
		this.ContainerPanel.Controls.Add( this.angleSelector1 );
		this.ContainerPanel.Controls.Add( this.R0Label );
		this.ContainerPanel.Controls.Add( this.R90Label );
		this.ContainerPanel.Controls.Add( this.R270Label );
		this.ContainerPanel.Controls.Add( this.R180Label );
		this.ContainerPanel.Controls.Add( this.mirrorYBox );
		this.ContainerPanel.Controls.Add( this.mirrorXBox );
		this.ContainerPanel.Controls.Add( this.cancelButton );
		this.ContainerPanel.Controls.Add( this.okButton );
		this.ContainerPanel.Size = new System.Drawing.Size( 241, 122 );
		// 
		// okButton
		// 
		this.okButton.Anchor = ( (AnchorStyles) ( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
		this.okButton.BaseColor = System.Drawing.Color.FromArgb( ( (byte) ( 20 ) ), ( (byte) ( 20 ) ), ( (byte) ( 20 ) ) );
		this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.okButton.Image = ImageResources.GetImage02( );
		this.okButton.Location = new System.Drawing.Point( 167, 95 );
		this.okButton.Name = "okButton";
		this.okButton.Size = new System.Drawing.Size( 70, 24 );
        this.okButton.SkinPath = "Common/Button";
		this.okButton.TabIndex = 3;
		this.okButton.Text = "OK";
		this.okButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.okButton.Click += new System.EventHandler( this.okButton_Click );
		// 
		// cancelButton
		// 
		this.cancelButton.Anchor = ( (AnchorStyles) ( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
		this.cancelButton.BaseColor = System.Drawing.Color.FromArgb( ( (byte) ( 20 ) ), ( (byte) ( 20 ) ), ( (byte) ( 20 ) ) );
		this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cancelButton.Image = ImageResources.GetImage08( );
		this.cancelButton.Location = new System.Drawing.Point( 94, 95 );
		this.cancelButton.Name = "cancelButton";
		this.cancelButton.Size = new System.Drawing.Size( 70, 24 );
        this.cancelButton.SkinPath = "Common/Button";
		this.cancelButton.TabIndex = 4;
		this.cancelButton.Text = "Cancel";
		this.cancelButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.cancelButton.Click += new System.EventHandler( this.button0_OnClick );
		// 
		// mirrorXBox
		// 
		this.mirrorXBox.BaseColor = System.Drawing.Color.FromArgb( ( (byte) ( 20 ) ), ( (byte) ( 20 ) ), ( (byte) ( 20 ) ) );
		this.mirrorXBox.Checked = false;
		this.mirrorXBox.CheckState = System.Windows.Forms.CheckState.Unchecked;
		this.mirrorXBox.Location = new System.Drawing.Point( 125, 31 );
		this.mirrorXBox.Name = "mirrorXBox";
		this.mirrorXBox.Pushed = false;
		this.mirrorXBox.Size = new System.Drawing.Size( 100, 17 );
        this.mirrorXBox.SkinPath = "Common/CheckBox";
		this.mirrorXBox.TabIndex = 1;
		this.mirrorXBox.Text = "Mirror vertically";
		this.mirrorXBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.mirrorXBox.ThreeState = false;
		// 
		// mirrorYBox
		// 
		this.mirrorYBox.BaseColor = System.Drawing.Color.FromArgb( ( (byte) ( 20 ) ), ( (byte) ( 20 ) ), ( (byte) ( 20 ) ) );
		this.mirrorYBox.Checked = false;
		this.mirrorYBox.CheckState = System.Windows.Forms.CheckState.Unchecked;
		this.mirrorYBox.Location = new System.Drawing.Point( 125, 51 );
		this.mirrorYBox.Name = "mirrorYBox";
		this.mirrorYBox.Pushed = false;
		this.mirrorYBox.Size = new System.Drawing.Size( 87, 17 );
        this.mirrorYBox.SkinPath = "Common/CheckBox";
		this.mirrorYBox.TabIndex = 2;
		this.mirrorYBox.Text = "Mirror horisontal";
		this.mirrorYBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.mirrorYBox.ThreeState = false;
		// 
		// R180Label
		// 
		this.R180Label.AutoSize = true;
		this.R180Label.Location = new System.Drawing.Point( 55, 7 );
		this.R180Label.Name = "R180Label";
		this.R180Label.Size = new System.Drawing.Size( 19, 13 );
		this.R180Label.TabIndex = 5;
		this.R180Label.Text = "180";
		// 
		// R270Label
		// 
		this.R270Label.AutoSize = true;
		this.R270Label.Location = new System.Drawing.Point( 48, 82 );
		this.R270Label.Name = "R270Label";
		this.R270Label.Size = new System.Drawing.Size( 31, 13 );
		this.R270Label.TabIndex = 5;
		this.R270Label.Text = "270";
		// 
		// R90Label
		// 
		this.R90Label.AutoSize = true;
		this.R90Label.Location = new System.Drawing.Point( 3, 44 );
		this.R90Label.Name = "R90Label";
		this.R90Label.Size = new System.Drawing.Size( 31, 13 );
		this.R90Label.TabIndex = 5;
		this.R90Label.Text = "90";
		// 
		// R0Label
		// 
		this.R0Label.AutoSize = true;
		this.R0Label.Location = new System.Drawing.Point( 92, 44 );
		this.R0Label.Name = "R0Label";
		this.R0Label.Size = new System.Drawing.Size( 25, 13 );
		this.R0Label.TabIndex = 5;
		this.R0Label.Text = "0 / 360";
		// 
		// angleSelector1
		// 
		this.angleSelector1.AngleSteps = 90;
		this.angleSelector1.Location = new System.Drawing.Point( 32, 22 );
		this.angleSelector1.Name = "angleSelector1";
		this.angleSelector1.Size = new System.Drawing.Size( 58, 58 );
		this.angleSelector1.TabIndex = 0;
		this.angleSelector1.AngleChanged += new System.EventHandler( this.angleSelector1_AngleChanged );
		// 
		// RotatePicker
		// 
		this.AcceptButton = this.okButton;
		this.CancelButton = this.cancelButton;
		this.CanSize = false;
		this.ClientSize = new System.Drawing.Size( 251, 154 );
		this.MaximumSize = new System.Drawing.Size( 1290, 1001 );
		this.Name = "RotatePicker";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Rotate image";
		this.HelpRequested += new HelpEventHandler( this.RotatePicker_HelpRequested );
		this.ContainerPanel.ResumeLayout( false );
		this.ContainerPanel.PerformLayout( );
		this.ResumeLayout( false );
	}

	#endregion
}
