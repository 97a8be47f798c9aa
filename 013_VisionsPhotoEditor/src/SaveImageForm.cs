/*
 * Dialog that loads an image, either from a file or from a bitmap handed in, and shows it in an
 * EXIF editor panel. Each tag add, edit or delete is recorded on an undo stack. Run, called from
 * OnLoad, builds the editor and the stack. The panel's -ing events push entries, its failure
 * events undo them, and the toolbar buttons step back and forth through the history. Closing with
 * unsaved changes asks whether to save. Saving writes a temporary file, replaces the target with
 * it and raises Saved, Committed or Failed. Release frees everything once the form has closed.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Dranefen.Imaging;
using Dranefen.GUI;
using Dranefen.Global;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using Panel = System.Windows.Forms.Panel;

public sealed class SaveImageForm : SkinnedForm
{

    #region [PRIVATE VARIABLES]

    private IContainer components = null ;
    private ExifEditorPanel _area;
    private Panel _mainToolStrip;
    private Dranefen.GUI.Button _btnSave;
    private IconButton _undoButton;
    private IconButton _redoButton;
    /// <summary>
    /// Created by Run and the source of the bitmap that is shown and saved; it is null before Run,
    /// after a successful save and after Release.
    /// </summary>
    private ExifEditor _image;
    private String _filename;
    /// <summary>
    /// When set, Run builds the editor from this bitmap instead of reading _filename; _filename is
    /// still the save target.
    /// </summary>
    private Bitmap _packageBitmap;
    /// <summary>
    /// Undo history; it is null until Run succeeds and again after Release, and OnClosing and
    /// CheckStates test it for null.
    /// </summary>
    private ImageUndoStack _store;

    /// <summary>
    /// Handler lists kept as plain delegates and managed through the Add and Remove methods below
    /// instead of C# events.
    /// </summary>
    private EventHandler _OnSaved;
    private EventHandler _OnCommitted;
    private EventHandler _OnFailed;

    #endregion

    #region [CONSTRUCTORS]

    public SaveImageForm( String filename )
    {
        InitializeComponent();
        _filename = filename;
    }

    public SaveImageForm( String filename, Bitmap package )
    {
        InitializeComponent();
        _packageBitmap = package;
        _filename = filename;
    }

    #endregion

    #region [CLEAN UP CODE]

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this._mainToolStrip = new System.Windows.Forms.Panel();
        this._undoButton = new Dranefen.GUI.IconButton();
        this._redoButton = new Dranefen.GUI.IconButton();
        this._btnSave = new Dranefen.GUI.Button();
        this._area = new ExifEditorPanel();
        this.ContainerPanel.SuspendLayout();
        this._mainToolStrip.SuspendLayout();
        this.SuspendLayout();
        // 
        // ContainerPanel
        // 
        this.ContainerPanel.Controls.Add(this._area);
        this.ContainerPanel.Controls.Add(this._mainToolStrip);
        this.ContainerPanel.Size = new System.Drawing.Size(269, 409);
        // 
        // _mainToolStrip
        // 
        this._mainToolStrip.Controls.Add(this._undoButton);
        this._mainToolStrip.Controls.Add(this._redoButton);
        this._mainToolStrip.Controls.Add(this._btnSave);
        this._mainToolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
        this._mainToolStrip.Location = new System.Drawing.Point(0, 374);
        this._mainToolStrip.Name = "_mainToolStrip";
        this._mainToolStrip.Size = new System.Drawing.Size(269, 35);
        this._mainToolStrip.TabIndex = 1;
        // 
        // _undoButton
        // 
        this._undoButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right )) );
        this._undoButton.BaseColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 20 ) ) ) ), ( (int)( ( (byte)( 20 ) ) ) ), ( (int)( ( (byte)( 20 ) ) ) ) );
        this._undoButton.Enabled = false;
        this._undoButton.Font = new System.Drawing.Font( "O@QZ", 7.0F );
        this._undoButton.Image = ( (System.Drawing.Image)( ImageResources.GetImage57() ) );
        this._undoButton.ImageAlignment = System.Drawing.StringAlignment.Far;
        this._undoButton.Location = new System.Drawing.Point(0, 1);
        this._undoButton.Name = "_undoButton";
        this._undoButton.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
        this._undoButton.Size = new System.Drawing.Size(32, 32);
        this._undoButton.SkinPath = "skins/PhotoEditWindow/Bottom";
        this._undoButton.TabIndex = 1;
        this._undoButton.Text = "undoButton1";
        this._undoButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this._undoButton.Click += new System.EventHandler(this._undoButton_Click);
        // 
        // _redoButton
        // 
        this._redoButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right )) );
        this._redoButton.BaseColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 20 ) ) ) ), ( (int)( ( (byte)( 20 ) ) ) ), ( (int)( ( (byte)( 20 ) ) ) ) );
        this._redoButton.Enabled = false;
        this._redoButton.Font = new System.Drawing.Font( "O@QZ", 7.0F );
        this._redoButton.Image = ( (System.Drawing.Image)( ImageResources.GetImage43() ) );
        this._redoButton.Location = new System.Drawing.Point(34, 1);
        this._redoButton.Name = "_redoButton";
        this._redoButton.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
        this._redoButton.Size = new System.Drawing.Size(32, 32);
        this._redoButton.SkinPath = "skins/PhotoEditWindow/Bottom";
        this._redoButton.TabIndex = 2;
        this._redoButton.Text = "redoButton1";
        this._redoButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this._redoButton.Click += new System.EventHandler(this._redoButton_Click);
        // 
        // _btnSave
        // 
        this._btnSave.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right )) );
        this._btnSave.BaseColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 20 ) ) ) ), ( (int)( ( (byte)( 20 ) ) ) ), ( (int)( ( (byte)( 20 ) ) ) ) );
        this._btnSave.Image = ( (System.Drawing.Image)( null ) );
        this._btnSave.Location = new System.Drawing.Point(185, 7);
        this._btnSave.Name = "_btnSave";
        this._btnSave.Size = new System.Drawing.Size(80, 22);
        this._btnSave.SkinPath = "skins/PhotoEditWindow/Bottom/SaveButton";
        this._btnSave.TabIndex = 0;
        this._btnSave.Text = "save";
        this._btnSave.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this._btnSave.Click += new System.EventHandler(this._btnSave_Click);
        // 
        // _area
        // 
        this._area.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
        this._area.Dock = System.Windows.Forms.DockStyle.Fill;
        this._area.Location = new System.Drawing.Point(0, 0);
        this._area.Name = "_area";
        this._area.Size = new System.Drawing.Size(269, 374);
        this._area.TabIndex = 0;
        this._area.AddSavedHandler( new EventHandler<ExifChangeEventArgs>( this._area_OnSaved ) );
        this._area.AddAddFailedHandler( new EventHandler<ExifChangeEventArgs>( this._area_OnAddFailed ) );
        this._area.AddAddedHandler( new EventHandler<ExifChangeEventArgs>( this._area_OnAdded ) );
        this._area.AddDeletingHandler( new EventHandler<ExifChangeEventArgs>( this._area_OnDeleting ) );
        this._area.AddSavingHandler( new EventHandler<ExifChangeEventArgs>( this._area_OnSaving ) );
        this._area.AddSaveFailedHandler( new EventHandler<ExifChangeEventArgs>( this._area_OnSaveFailed ) );
        this._area.AddAddingHandler( new EventHandler<ExifChangeEventArgs>( this._area_OnAdding ) );
        this._area.AddDeleteFailedHandler( new EventHandler<ExifChangeEventArgs>( this._area_OnDeleteFailed ) );
        this._area.AddDeletedHandler( new EventHandler<ExifChangeEventArgs>( this._area_OnDeleted ) );
        // 
        // SaveImageForm
        // 
        this.CanSize = false;
        this.ClientSize = new System.Drawing.Size(279, 441);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "SaveImageForm";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "SaveImageForm";
        this.ContainerPanel.ResumeLayout( false );
        this._mainToolStrip.ResumeLayout( false );
        this._mainToolStrip.PerformLayout();
        this.ResumeLayout( false );

    }

    #endregion

    #region [EVENTS IMPLEMENTATION]

    public void AddSaved( EventHandler eh )
    {
        // Delegate.Combine accepts a null list, so the first add needs no special case;
        // Delegate.Remove returns the list unchanged when the handler is absent.
        _OnSaved = (EventHandler)Delegate.Combine( _OnSaved, eh );
    }

    public void RemoveSaved( EventHandler eh )
    {
        _OnSaved = (EventHandler)Delegate.Remove( _OnSaved, eh );
    }

    public void AddCommitted( EventHandler eh )
    {
        _OnCommitted = (EventHandler)Delegate.Combine( _OnCommitted, eh );
    }

    public void RemoveCommitted( EventHandler eh )
    {
        _OnCommitted = (EventHandler)Delegate.Remove( _OnCommitted, eh );
    }

    public void AddFailed( EventHandler eh )
    {
        _OnFailed = (EventHandler)Delegate.Combine( _OnFailed, eh );
    }

    public void RemoveFailed( EventHandler eh )
    {
        _OnFailed = (EventHandler)Delegate.Remove( _OnFailed, eh );
    }

    private void OnSaved( object sender, EventArgs e )
    {
        // Raised only when at least one handler is attached; the other two raisers follow the same
        // pattern.
        if( _OnSaved != null )
        {
            _OnSaved( sender, e );
        }
    }

    private void OnCommitted( object sender, EventArgs e )
    {
        if( _OnCommitted != null )
        {
            _OnCommitted( sender, e );
        }
    }

    private void OnFailed( object sender, EventArgs e )
    {
        if( _OnFailed != null )
        {
            _OnFailed( sender, e );
        }
    }

    #endregion

    #region [METHOD IMPLEMENTATION]

    protected override void OnLoad( EventArgs e )
    {
        // Subscribers to Load run before the image is loaded.
        base.OnLoad( e );
        Run();
    }

    protected override void OnClosing( CancelEventArgs e )
    {
        // Prompts only when a history exists and has changes since the last mark, so a form whose
        // load failed closes without asking. Yes saves, No closes with DialogResult.No, and Cancel
        // keeps the form open.
        if( _store != null && !_store.IsSaved() )
        {
            DialogResultType res = MsgBox.Show(
                PhotoEditorLanguaging.Languager.GetString( "MainForm", "SaveMessage" ),
                PhotoEditorLanguaging.Languager.GetString( "MainForm", "SaveMessageCaption" ),
                System.Windows.Forms.MessageBoxButtons.YesNoCancel,
                System.Windows.Forms.MessageBoxIcon.Question, this );

            switch( res )
            {
                case DialogResultType.Yes:
                    {
                        // StoreImage sets the dialog result itself: OK on success, No on failure.
                        StoreImage();

                        break;
                    }
                case DialogResultType.No:
                    {
                        base.DialogResult = DialogResult.No;
                        break;
                    }
                case DialogResultType.Cancel:
                    {
                        e.Cancel = true;
                        break;
                    }
            }
        }

        base.OnClosing( e );
    }

    protected override void OnFormClosed( FormClosedEventArgs e )
    {
        // Runs once the form has closed, whichever path closed it; the null checks in Release let
        // it follow an earlier Release from a failed load or save.
        Release();
        base.OnFormClosed( e );
    }

    private void Release()
    {
        if( _store != null )
        {
            _store.Clear();
            _store = null;
        }

        if( _area != null )
        {
            _area.ClearImage();
        }

        if( _image != null )
        {
            _image.Dispose();
            _image = null;
        }
    }

    private void StoreImage()
    {
        if( _image != null )
        {
            // The image is first written to a temporary file, so the target is touched only after
            // encoding has succeeded.
            String tmpFile = MainApplication.GetTempFileName();

            try
            {
                this.Cursor = Cursors.WaitCursor;
                _area.LoadImage( _image.Bitmap );

                // Codec choice falls back in order: the codec for the bitmap's own raw format,
                // then the codec found for _filename, then JPEG when neither yields one.
                ImageCodecInfo codec = ImagingHelpers.GetCodecFromFormat( _image.Bitmap.RawFormat );

                if( codec == null )
                {
                    codec = ImagingHelpers.GetCodecFromFilename( _filename );

                    if( codec == null )
                    {
                        codec = ImagingHelpers.GetCodecFromFormat( ImageFormat.Jpeg );
                    }
                }

                EncoderParameters parameters = null;

                // A false result aborts the save through QualityMissingException, which the catch
                // below handles like any other failure.
                if( !MainApplication.FillFormatParameters( codec, this, out parameters ) )
                {
                    throw new QualityMissingException();
                }

                _image.SaveImage( tmpFile, codec, false, parameters );

                // Saved fires once the temporary file is written, before the target is replaced;
                // Committed fires only after the move and MarkSaved.
                OnSaved( this, EventArgs.Empty );

                // _image is set to null after disposal, so Release will not dispose the editor a
                // second time.
                _image.Bitmap.Dispose();
                _image.Dispose();
                _image = null;

                // File.Move throws when the destination exists, so an existing target is deleted
                // first.
                if( File.Exists( _filename ) )
                {
                    File.Delete( _filename );
                }

                File.Move( tmpFile, _filename );

                // Marks the current history point as saved, so the Close in the finally block
                // passes OnClosing without prompting again.
                _store.MarkSaved();

                OnCommitted( this, EventArgs.Empty );

                MsgBox.Show(
                    PhotoEditorLanguaging.Languager.GetString( "MainForm", "SaveAction" ),
                    PhotoEditorLanguaging.Languager.GetString( "MainForm", "SaveChanges" ),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information,
                    this );

                base.DialogResult = DialogResult.OK;
            }
            catch( Exception e )
            {
                // Any failure, including a missing quality setting, raises Failed, shows the
                // message and sets DialogResult.No. Release nulls _store, so the Close in finally
                // does not prompt again.
                OnFailed( this, EventArgs.Empty );
                MsgBox.Show(
                    String.Format( PhotoEditorLanguaging.Languager.GetString( "MainForm", "SaveErrorAction" ), e.Message ),
                    PhotoEditorLanguaging.Languager.GetString( "MessageBox", "ErrorMessage" ),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    this );
                Release();
                base.DialogResult = DialogResult.No;
            }
            finally
            {
                // Runs on success and on failure. The temporary file still exists here only if it
                // was never moved into place. It is kept when _filename is gone, as it is then the
                // only copy of the picture.
                this.Cursor = System.Windows.Forms.Cursors.Default;
                this.Close();

                if( File.Exists( tmpFile ) && File.Exists( _filename ) )
                {
                    File.Delete( tmpFile );
                }
            }
        }
    }

    private void Run()
    {
        try
        {
            // The title format takes the bare file name as its only argument.
            this.Text = System.String.Format(
                PhotoEditorLanguaging.Languager.GetString( "MainForm", "PhotoEditor" ),
                Path.GetFileName( _filename ) );

            // Without a bitmap handed in, the editor reads the image from _filename.
            if( _packageBitmap == null )
            {
                _image = new ExifEditor( _filename, false );
            }
            else
            {
                _image = new ExifEditor( _packageBitmap );
            }

            _area.SetImage( _image.Bitmap );
            // The history is created last, so a load failure leaves _store null and closing skips
            // the unsaved-changes prompt.
            _store = new ImageUndoStack( ImageEditorPanel.Settings.brh() );

        }
        catch( Exception ex )
        {
            // The caption is built from character codes rather than taken from the string table.
            MsgBox.Show(
                String.Format( PhotoEditorLanguaging.Languager.GetString( "MainForm", "LoadErrorAction" ), ex.Message ),
                new String( Array.ConvertAll( new Int32[] { 1087, 1086, 1084, 1080, 1083, 1082, 1072 }, c => (Char)c ) ),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                this );

            Release();

            base.DialogResult = DialogResult.No;

            // A modal form closes on its own once DialogResult is set; a modeless one is closed
            // here.
            if( !base.Modal )
            {
                base.Close();
            }
        }
    }

    /// <summary>
    /// Enables each toolbar button from the history state; with no history both buttons are
    /// disabled.
    /// </summary>
    private void CheckStates()
    {
        if( ( _store != null ) && ( _store.CanUndo() ) )
        {
            _undoButton.Enabled = true;
        }
        else
        {
            _undoButton.Enabled = false;
        }

        if( ( _store != null ) && _store.CanRedo() )
        {
            _redoButton.Enabled = true;
        }
        else
        {
            _redoButton.Enabled = false;
        }
    }

    #endregion

    #region [SYSTEM EVENTS]

    /// <summary>
    /// Closing runs the OnClosing prompt, which is where the save actually happens.
    /// </summary>
    private void _btnSave_Click( object sender, EventArgs e )
    {
        Close();
    }

    private void _undoButton_Click( object sender, EventArgs e )
    {
        if( _store.CanUndo() )
        {
            this.Cursor = Cursors.WaitCursor;

            // The panel's current bitmap is passed by reference so Undo can change or replace it.
            // The local reference is then dropped and the view redrawn to show the result.
            Bitmap bitmap = _area.GetCurrentBitmap();
            _store.Undo( ref bitmap );

            bitmap = null;

            _area.RefreshView();

            CheckStates();

            this.Cursor = Cursors.Default;
        }
    }

    private void _redoButton_Click( object sender, EventArgs e )
    {
        if( _store.CanRedo() )
        {
            this.Cursor = Cursors.WaitCursor;

            Bitmap bitmap = _area.GetCurrentBitmap();
            // Same sequence as undo, moving forward through the history.
            _store.Redo( ref bitmap );

            bitmap = null;

            _area.RefreshView();

            CheckStates();

            this.Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// Undoes the latest history entry, using the panel's current bitmap as the Undo button does.
    /// </summary>
    private void _area_OnSaveFailed( object sender, ExifChangeEventArgs e )
    {
        Bitmap bitmap = _area.GetCurrentBitmap();
        _store.Undo( ref  bitmap );
    }

    /// <summary>
    /// Left empty; the history entry is pushed in _area_OnSaving instead.
    /// </summary>
    private void _area_OnSaved( object sender, ExifChangeEventArgs e )
    {
    }

    private void _area_OnSaving( object sender, ExifChangeEventArgs e )
    {
        // Records the change as an Edit entry with the event's tags and property items. The label
        // format receives the tag count, so a change to 3 tags is formatted with 3.
        _store.Push(
            e.GetExifTags(),
            e.GetPropertyItems(),
            ExifOperation.Edit,
            String.Format( PhotoEditorLanguaging.Languager.GetString( "Filters", "PreviewName" ), e.GetExifTags().Length ) );

        CheckStates();
    }

    private void _area_OnDeleteFailed( object sender, ExifChangeEventArgs e )
    {
        Bitmap bitmap = _area.GetCurrentBitmap();
        _store.Undo( ref  bitmap );
    }

    private void _area_OnDeleted( object sender, ExifChangeEventArgs e )
    {
    }

    private void _area_OnDeleting( object sender, ExifChangeEventArgs e )
    {
        // Same as _area_OnSaving, but recorded as a Delete with its own label format.
        _store.Push(
            e.GetExifTags(),
            e.GetPropertyItems(),
            ExifOperation.Delete,
            String.Format( PhotoEditorLanguaging.Languager.GetString( "Filters", "RadusName" ), e.GetExifTags().Length ) );

        CheckStates();
    }

    private void _area_OnAdded( object sender, ExifChangeEventArgs e )
    {
    }

    private void _area_OnAdding( object sender, ExifChangeEventArgs e )
    {
        // Recorded as an Add entry; the label again receives the number of tags.
        _store.Push(
            e.GetExifTags(),
            e.GetPropertyItems(),
            ExifOperation.Add,
            String.Format( PhotoEditorLanguaging.Languager.GetString( "Filters", "ResizeName" ), e.GetExifTags().Length ) );

        CheckStates();
    }

    private void _area_OnAddFailed( object sender, ExifChangeEventArgs e )
    {
        // As with the other failure handlers, the latest history entry is undone against the
        // panel's current bitmap.
        Bitmap bitmap = _area.GetCurrentBitmap();
        _store.Undo( ref  bitmap );
    }

    #endregion
}
