/*
 * Shows the EXIF metadata of the current image in a grouped list and lets the user edit, add and
 * delete tags. SetImage or SetImageWithFormat hands a bitmap to an ExifEditor held in editor.
 * InformationChanged then fills lstMetadata with either the standard tags, grouped by the static
 * _group table, or every tag. Choosing a row (EditProperty) stores its tag in _tag, picks an
 * editing page by the tag's edit mode and keeps the shown value in _textTemp; change handlers
 * compare the input with that copy to enable Apply, and ApplyEditChanges writes the value through
 * editor. Successful edits, deletions and additions set _dontUpdateImageFile, which IsDirty
 * reports and CopyExifToImage needs before it copies tags to another bitmap. Each change raises
 * the before, after or failed events declared in the other half of the class.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;

using Dranefen.General;
using Dranefen.GUI;
using Dranefen.Imaging;

/// <summary>
/// Its job is to manage, create and retrieve metadata for the active image
/// This control also applies any user changes it made to the metadata.
/// </summary>
internal sealed partial class ExifEditorPanel : UserControl
{
    #region Fields

    /// <summary>
    /// Text form of the value when editing began, compared with the current input to decide whether
    /// Apply is enabled; for rationals it is numerator and denominator text joined, e.g. 72 and 1
    /// give "721".
    /// </summary>
    string _textTemp;
    /// <summary>
    /// Direction passed to the next ColumnSorter; it flips on every column click.
    /// </summary>
    bool _sortOrder = true;

    /// <summary>
    /// Maps each standard tag to an index into lstMetadata.Groups; built lazily by GetGroups and
    /// shared by all instances.
    /// </summary>
    private static Dictionary<EXIFIDCodes, int> _group;
    /// <summary>
    /// Details of the tag opened by EditProperty; the edit, validation and combo handlers all read
    /// it, so they assume EditProperty ran first.
    /// </summary>
    private ExifTag _tag;
    /// <summary>
    /// Working numeric value of a BinaryChoice tag, rebuilt bit by bit as sections and choices
    /// change and written out by ApplyEditChanges.
    /// </summary>
    private long _rationalValue;
    /// <summary>
    /// Set true after any successful edit, delete or add, and read by IsDirty and CopyExifToImage;
    /// loading or clearing an image resets it to false.
    /// </summary>
    private bool _dontUpdateImageFile;
    /// <summary>
    /// Holds the metadata being shown and edited; null until a supported image is loaded and again
    /// after ClearImage.
    /// </summary>
    private ExifEditor editor;

    #endregion Fields 

    #region Constructors

    /// <summary>
    /// Creates the panel and its controls.
    /// </summary>
    public ExifEditorPanel()
    {
        InitializeComponent();
    }

    static ExifEditorPanel()
    {
    }

    #endregion Constructors 

    #region Methods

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

    private static void InitializeDictionaries()
    {
        // The value indexes lstMetadata.Groups, whose designer order is Image, Photo, GPS, Custom,
        // so 0 to 3 pick those headers in turn; Add throws if a code is listed twice.
        _group = new Dictionary<EXIFIDCodes, int>(25);

        _group.Add(EXIFIDCodes.ImageDescription           , 0);
        _group.Add(EXIFIDCodes.EquipMake                  , 0);
        _group.Add(EXIFIDCodes.EquipModel                 , 0);
        _group.Add(EXIFIDCodes.Software                   , 0);
        _group.Add(EXIFIDCodes.Artist                     , 0);
        _group.Add(EXIFIDCodes.Copyright                  , 0);

        _group.Add(EXIFIDCodes.DateTime                   , 1);
        _group.Add(EXIFIDCodes.ExifDTDigitized            , 1);
        _group.Add(EXIFIDCodes.ExifDTOrig                 , 1);
        _group.Add(EXIFIDCodes.ThumbnailDateTime          , 1);

        _group.Add(EXIFIDCodes.ExifPixYDim                , 2);
        _group.Add(EXIFIDCodes.ExifPixXDim                , 2);
        _group.Add(EXIFIDCodes.XResolution                , 2);
        _group.Add(EXIFIDCodes.YResolution                , 2);
        _group.Add(EXIFIDCodes.ResolutionUnit             , 2);

        _group.Add(EXIFIDCodes.ExifExpTime                , 3);
        _group.Add(EXIFIDCodes.ExifExpProg                , 3);
        _group.Add(EXIFIDCodes.ExifISOSpeed               , 3);
        _group.Add(EXIFIDCodes.ExifShutterSpeed           , 3);
        _group.Add(EXIFIDCodes.ExifAperture               , 3);
        _group.Add(EXIFIDCodes.ExifBrightness             , 3);
        _group.Add(EXIFIDCodes.ExifSubjectDist            , 3);
        _group.Add(EXIFIDCodes.ExifLightSource            , 3);
        _group.Add(EXIFIDCodes.ExifFlash                  , 3);
    }

    /// <summary>
    /// Builds the shared table on first use, then returns the same dictionary on every later call.
    /// </summary>
    private Dictionary<EXIFIDCodes, int> GetGroups()
    {
        lock (this)
        {
            if (_group == null)
            {
                InitializeDictionaries();
            }
            return _group;
        }
    }

    /// <summary>
    /// Rebuilds editor from a fresh empty holder and copies every property item of the bitmap into
    /// it, so later edits touch that holder rather than the bitmap. The format is read from the
    /// bitmap's RawFormat.
    /// </summary>
    private void SetHostedImageStream(Bitmap image)
    {
        _dontUpdateImageFile = false;

        if ((image != null) && IsSupportedFormat(image.RawFormat))
        {
            // The previous editor is disposed before being replaced; for an unsupported image the
            // old editor stays in place and only the information page is shown.
            if (editor != null)
                editor.Dispose();
            editor = new ExifEditor(ExifPropertyHolder.Create());
            hostPanel.SelectedPanel = pageMetadataList;
            if ((image.PropertyItems != null) && (image.PropertyItems.Length > 0))
            {
                for (int i = 0; i < image.PropertyItems.Length; i++)
                {
                    editor.SetProperty(image.PropertyItems[i].Type,
                                        image.PropertyItems[i].Id,
                                        image.PropertyItems[i].Value);
                }
            }
        }
        else
            hostPanel.SelectedPanel = hostedPanelInformationText;
    }

    /// <summary>
    /// Unlike the single-argument overload, the caller supplies the format and the bitmap itself is
    /// handed to ExifEditor, with no property-by-property copy.
    /// </summary>
    private void SetHostedImageStream(Bitmap image, ImageFormat format)
    {
        _dontUpdateImageFile = false;

        if ((image != null) && IsSupportedFormat(format))
        {
            if (editor != null)
                editor.Dispose();
            editor = new ExifEditor(image);
            hostPanel.SelectedPanel = pageMetadataList;
        }
        else
            hostPanel.SelectedPanel = hostedPanelInformationText;
    }

    /// <summary>
    /// Only JPEG, TIFF, EXIF and PNG pass, compared by format Guid; BMP, GIF and others show the
    /// "Select an image" page instead.
    /// </summary>
    private bool IsSupportedFormat(ImageFormat format)
    {
        Guid imgFormat = format.Guid;

        return (imgFormat == ImageFormat.Jpeg.Guid
             || imgFormat == ImageFormat.Tiff.Guid
             || imgFormat == ImageFormat.Exif.Guid
             || imgFormat == ImageFormat.Png.Guid);
    }

    /// <summary>
    /// Reloads the list in whichever mode the check box selects; it does nothing while no editor
    /// exists.
    /// </summary>
    private void InformationChanged()
    {
        if (editor != null)
        {
            // The "See All" box is only usable when at least one standard tag is present, because
            // otherwise the grouped view would be empty.
            chkShowAllTitles.Enabled = HasSomeStandardMetadataTags();

            if (chkShowAllTitles.Checked)
                LoadAllMetadataTitles();
            else
                LoadStandardMetadataTitles();
        }
    }

    /// <summary>
    /// Returns true as soon as one property id is a key of the group table, and false for a null or
    /// empty property list.
    /// </summary>
    private bool HasSomeStandardMetadataTags()
    {
        PropertyItem[] items = editor.GetAllProperties();
        if (items != null)
        {
            foreach (PropertyItem item in items)
            {
                if (GetGroups().ContainsKey((EXIFIDCodes)item.Id))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Lists every known tag ungrouped, in the order the editor returns them.
    /// </summary>
    private void LoadAllMetadataTitles()
    {
        lstMetadata.ShowGroups = false;
        lstMetadata.Items.Clear();

        PropertyItem[] items = editor.GetAllProperties();
        foreach (PropertyItem item in items)
        {
            EXIFIDCodes id = (EXIFIDCodes)item.Id;
            // Ids the enum maps to Unknown are left out of the list.
            if (id != EXIFIDCodes.Unknown)
            {
                string valueString = editor.GetPropertyString(id) + editor.GetTagUnits(id);
                if (valueString != null)
                {
                    string tagTitle = ExifEditor.GetTagTitle(id);
                    // A tag without a title is shown under its enum name instead.
                    if (string.IsNullOrEmpty(tagTitle))
                    {
                        tagTitle = id.ToString();
                    }

                    ListViewItem listItem = new ListViewItem(tagTitle);
                    // The id is stored as decimal text; selection, edit and delete handlers parse
                    // it back with int.Parse, and UpdateListItem matches rows by it.
                    listItem.Tag = ((int)id).ToString();
                    listItem.SubItems.Add(valueString);

                    lstMetadata.Items.Add(listItem);
                }
            }
        }

        // A width of -2 makes the ListView size this last column to fill the remaining width.
        lstMetadata.Columns[1].Width = -2;
        return;
    }

    private void LoadStandardMetadataTitles()
    {
        PropertyItem[] items = editor.GetAllProperties();
        // With no properties at all the list is left untouched, keeping whatever was shown before.
        if (items == null || items.Length == 0) { return; }

        lstMetadata.ShowGroups = true;
        lstMetadata.Items.Clear();

        // Rows follow the dictionary's order; LoadListItem skips tags the image does not have.
        foreach (KeyValuePair<EXIFIDCodes, int> pair in GetGroups())
        {
            LoadListItem(lstMetadata.Groups[pair.Value], pair.Key);
        }

        // When none of the standard tags exist, the view switches to showing all tags and the box
        // is disabled so the empty grouped view cannot be chosen.
        if (lstMetadata.Items.Count == 0)
        {
            chkShowAllTitles.Checked = true;
            chkShowAllTitles.Enabled = false;
        }

        lstMetadata.Columns[1].Width = -2;
        return;
    }

    private void LoadListItem(ListViewGroup group, EXIFIDCodes id)
    {
        // A null value string means the image lacks this tag, so no row is added.
        string valueString = editor.GetPropertyString(id, true);
        if (valueString == null)
        {
            return;
        }

        string units = editor.GetTagUnits(id);

        ListViewItem item = new ListViewItem(group);
        item.Text = ExifEditor.GetTagTitle(id);
        item.Tag = ((int)id).ToString();

        if (!string.IsNullOrEmpty(units))
        {
            valueString += units;
        }

        item.SubItems.Add(valueString);
        lstMetadata.Items.Add(item);

        return;
    }

    /// <summary>
    /// Refreshes only the value column of the row whose Tag equals the tag id, leaving the order
    /// and title alone; if no row matches nothing changes.
    /// </summary>
    private void UpdateListItem(ExifTag item)
    {
        EXIFIDCodes id = (EXIFIDCodes)item.ID;
        string searchID = item.ID.ToString();

        foreach (ListViewItem viewItem in lstMetadata.Items)
        {
            if ((string)viewItem.Tag == searchID)
            {
                viewItem.SubItems[1].Text = editor.GetPropertyString(id) + editor.GetTagUnits(id);
                break;
            }
        }
    }
    #endregion


    #region Public Methods
    /// <summary>
    /// Re-reads the editor's tags into the list; also used by the Refresh menu item and after
    /// deletions.
    /// </summary>
    public void RefreshView()
    {
        InformationChanged();
        return;
    }

    /// <summary>
    /// A null image clears the list and hides the editing panel but keeps the current editor;
    /// otherwise the editor is rebuilt from the image and the list reloaded.
    /// </summary>
    public void SetImage(Bitmap image)
    {
        _dontUpdateImageFile = false;
        if (image == null)
        {
            lstMetadata.Items.Clear();
            taskPanel.Visible = false;
            btnOK.Enabled = false;
        }
        else
        {
            taskPanel.Visible = false;
            SetHostedImageStream(image);
            InformationChanged();
        }
        return;
    }

    public void SetImageWithFormat(Bitmap image, ImageFormat format)
    {
        _dontUpdateImageFile = false;
        if (image == null)
        {
            lstMetadata.Items.Clear();
            taskPanel.Visible = false;
            btnOK.Enabled = false;
        }
        else
        {
            taskPanel.Visible = false;
            SetHostedImageStream(image, format);
            InformationChanged();
        }
        return;
    }

    /// <summary>
    /// Disposes the editor and resets every editing field and the sort direction, then shows the
    /// "Select an image" page.
    /// </summary>
    public void ClearImage()
    {
        if (editor != null)
            editor.Dispose();
        editor = null;
        _sortOrder = true;
        _tag = null;
        _textTemp = null;
        _rationalValue = 0;
        _dontUpdateImageFile = false;
        hostPanel.SelectedPanel = hostedPanelInformationText;
    }

    public void LoadImage(Bitmap image)
    {
        CopyExifToImage(image, false);
    }

    /// <summary>
    /// Copies the edited metadata into image only when there are unsaved changes or forceUpdate is
    /// true: first every existing property of the target is removed, then each property held by
    /// editor is set. The flag is reset afterwards whether or not anything was copied.
    /// </summary>
    public void CopyExifToImage(Bitmap image, bool forceUpdate)
    {
        if (editor != null && (_dontUpdateImageFile || forceUpdate))
        {
            ExifEditor ExifImage = new ExifEditor(image);

            foreach (int id in ExifImage.Bitmap.PropertyIdList)
                ExifImage.RemoveProperty(id);

            foreach (PropertyItem item in editor.Bitmap.PropertyItems)
                ExifImage.SetProperty(item.Type, item.Id, item.Value);
        }
        _dontUpdateImageFile = false;
    }
    #endregion

    #region Event Handlers

    void OnMenuItemViewSelectedItemClick(object sender, EventArgs e)
    {
        EditProperty();
    }

    /// <summary>
    /// With no selection both menu items are disabled and the hint text returns; View needs exactly
    /// one selected row, while Delete works on any number.
    /// </summary>
    void OnListViewMetadataSelectedIndexChanged(object sender, EventArgs e)
    {
        if ((lstMetadata.SelectedItems == null) || (lstMetadata.SelectedItems.Count == 0))
        {
            menuItemViewSelectedItem.Enabled = false;
            menuItemDeleteSelectedItem.Enabled = false;
            lblDescription.Text = "Select an item from the list above to display its description.";
            return;
        }

        this.menuItemViewSelectedItem.Enabled = (lstMetadata.SelectedItems.Count == 1);
        this.menuItemDeleteSelectedItem.Enabled = true;

        // The description always comes from the first selected row.
        string descString = ExifEditor.GetTagDescription((EXIFIDCodes)int.Parse((string)lstMetadata.SelectedItems[0].Tag));
        if (!string.IsNullOrEmpty(descString))
        {
            lblDescription.Text = descString;
        }
        else
        {
            lblDescription.Text = "Sorry, no description available...";
        }
    }

    private void OnListViewMetadataColumnClick(object sender, ColumnClickEventArgs e)
    {
        // A new sorter is assigned on every click, so clicking any column alternates ascending and
        // descending.
        lstMetadata.ListViewItemSorter = new ColumnSorter(e.Column, _sortOrder);
        _sortOrder = !_sortOrder;
    }

    private void OnListViewMetadataItemActivate(object sender, EventArgs e)
    {
        EditProperty();
    }
    private void OnComboBoxSelectedIndexChangedValue(object sender, EventArgs e)
    {
        OnComboBoxValueChanged();
    }

    /// <summary>
    /// Looks up, via GetSingleTagValue, the text of the current _rationalValue within the chosen
    /// section, then fills the choice list with that section's values and preselects the match.
    /// </summary>
    private void OnComboBoxSelectedIndexChangedSection(object sender, EventArgs e)
    {
        string info = null;

        if ((cmbSection.Items != null) && (cmbSection.Items.Count > 0))
        {
            ExifTagSection SectionDetails = 
                (ExifTagSection)cmbSection.SelectedItem;
            info = SectionDetails.Name;
        }

        string info2 = ExifEditor.GetSingleTagValue((EXIFIDCodes)_tag.ID, info, _rationalValue.ToString());
        SelectValue(_tag.Sections[cmbSection.SelectedIndex], info2);
    }

    /// <summary>
    /// Used by the denominator box, which passes allowZero false so a zero denominator is refused.
    /// </summary>
    private void OnTextBoxValidatingInt(object sender, CancelEventArgs e)
    {
        e.Cancel = !OnTextValidating((TextBox)sender, false);
    }

    /// <summary>
    /// Used by the string box and by the numerator box, both of which accept zero.
    /// </summary>
    private void OnTextBoxValidatingText(object sender, CancelEventArgs e)
    {
        e.Cancel = !OnTextValidating((TextBox)sender, true);
    }

    private void OnTextBoxValidatedInt(object sender, EventArgs e)
    {
        // As in OnTextValidating, nothing is checked before a tag is opened for editing (Mono
        // validates every box of the form when it closes).
        if (_tag == null)
            return;

        // Shows the quotient next to the boxes after either part validates, e.g. numerator 72 and
        // denominator 1 display "72.00" followed by the tag's units, and enables Apply.
        long denominator = long.Parse(txtDenominator.Text);
        long numerator = long.Parse(txtNumerator.Text);
        float achieve = (float)numerator / (float)denominator;
        lblDenominatorRange.Text = achieve.ToString("0.00");
        lblDenominatorRange.Text += _tag.Units;
        btnOK.Enabled = true;
        return;
    }

    private void OnTextBoxValidatedText(object sender, EventArgs e)
    {

    }

    private void OnTextBoxTextChangedText(object sender, EventArgs e)
    {
        // Apply is enabled only while the text differs from the value shown when editing began.
        btnOK.Enabled = (txtStringValue.Text != _textTemp);
    }

    private void OnTextBoxTextChangedInt(object sender, EventArgs e)
    {
        btnOK.Enabled = ((txtNumerator.Text + txtDenominator.Text) != _textTemp);
    }

    private void OnDateTimePickerValueChangedDateTime(object sender, EventArgs e)
    {
        // Compares the same date and "hh:mm tt" format used in EditProperty, so a change only to
        // seconds does not enable Apply.
        btnOK.Enabled = (dateTimePickerDate.Value.ToString("dddd, MMMM dd, yyyy") + dateTimePickerTime.Value.ToString("hh:mm tt")
                                    != _textTemp);
    }

    private void OnButtonOKClick(object sender, EventArgs e)
    {
        ApplyEditChanges();
    }

    private void OnButtonCancelClick(object sender, EventArgs e)
    {
        CancelEditChanges();
    }

    #endregion

    #region KeyPress Events

    private void OnListViewMetadataKeyPress(object sender, KeyPressEventArgs e)
    {

    }

    private void OnComboBoxKeyPressValue(object sender, KeyPressEventArgs e)
    {
        OnKeyPress(e);
    }

    private void OnComboBoxKeyPressSection(object sender, KeyPressEventArgs e)
    {
        OnKeyPress(e);
    }

    private void OnTextBoxKeyPressInt(object sender, KeyPressEventArgs e)
    {
        OnKeyPress(e);
    }

    private void OnTextBoxKeyPressText(object sender, KeyPressEventArgs e)
    {
        OnKeyPress(e);
    }

    private void OnDateTimePickerValueKeyPressDate(object sender, KeyPressEventArgs e)
    {
        OnKeyPress(e);
    }

    private void OnDateTimePickerValueKeyPressDateTime(object sender, KeyPressEventArgs e)
    {
        OnKeyPress(e);
    }

    /// <summary>
    /// Enter applies and Escape cancels from any editing control; marking the key handled stops the
    /// control from processing it further.
    /// </summary>
    private void OnKeyPress(KeyPressEventArgs e)
    {
        if (e.KeyChar == (char)Keys.Return)
        {
            e.Handled = true;
            ApplyEditChanges();
        }
        else if (e.KeyChar == (char)Keys.Escape)
        {
            e.Handled = true;
            CancelEditChanges();
        }
    }

    /// <summary>
    /// KeyUp is used for the list so that Enter opens the editor and Delete removes the selected
    /// rows.
    /// </summary>
    private void OnListViewMetadataKeyUp(object sender, KeyEventArgs e)
    {
        if (e.KeyData == Keys.Return)
        {
            EditProperty();
            e.Handled = true;
        }
        else if (e.KeyData == Keys.Delete)
        {
            e.Handled = true;
            RemoveSelectedProperties();
        }
    }
    #endregion

    #region ContextMenu Events

    void OnMenuItemRefreshClick(object sender, EventArgs e)
    {
        RefreshView();
    }

    void OnMenuItemDeleteSelectedItemClick(object sender, EventArgs e)
    {
        RemoveSelectedProperties();
    }

    #endregion

    #region Other Events

    void OnCheckBoxShowAllTitleCheckedChanged(object sender, EventArgs e)
    {
        InformationChanged();
    }

    /// <summary>
    /// The button labelled Close is wired here and opens the add-property dialog.
    /// </summary>
    void OnButtonCloseClick(object sender, EventArgs e)
    {
        AddNewProperty();
    }
    #endregion

    #region Editor Methods

    /// <summary>
    /// Raises Saving, writes the edited value by edit mode and tag type, then raises Saved or
    /// SaveFailed. Exceptions from Saving handlers are outside the try and are not caught. Requires
    /// _tag set by EditProperty.
    /// </summary>
    private void ApplyEditChanges()
    {
        bool validated = true;

        PropertyItem PreviousProperty = editor.GetPropertyByID(_tag.ID);
        PropertyItem[] OldProperty = new PropertyItem[] { PreviousProperty };
        ExifTag[] NewTagDetails = new ExifTag[] { _tag };

        OnSaving(this, new ExifChangeEventArgs(OldProperty, NewTagDetails));

        // Any parse or write exception, and any mode and type pairing not listed below, ends up as
        // validated false.
        try
        {
            switch (_tag.EditMode)
            {
                case ExifEditModes.Rational:
                    switch (_tag.Type)
                    {
                        case EXIFPropertyTypes.Rational:
                            editor.SetProperty(_tag.ID, long.Parse(txtNumerator.Text), long.Parse(txtDenominator.Text), false);
                            break;
                        case EXIFPropertyTypes.SRational:
                            editor.SetProperty(_tag.ID, long.Parse(txtNumerator.Text), long.Parse(txtDenominator.Text), true);
                            break;
                        default:
                            validated = false;
                            break;
                    }
                    break;

                case ExifEditModes.BinaryChoice:
                    switch (_tag.Type)
                    {
                        case EXIFPropertyTypes.Short:
                            // The casts keep only the low bits of _rationalValue in an unchecked
                            // context, matching the 16- or 32-bit storage of the tag.
                            editor.SetProperty(_tag.ID, (ushort)_rationalValue);
                            break;
                        case EXIFPropertyTypes.Long:
                            editor.SetProperty(_tag.ID, (uint)_rationalValue);
                            break;
                        default:
                            validated = false;
                            break;
                    }
                    break;

                case ExifEditModes.DateTime:
                    if (_tag.Type == EXIFPropertyTypes.String)
                    {
                        // Date parts come from the date picker and time parts from the time
                        // picker, since each picker edits only one half.
                        DateTime updatedDateTime = new DateTime(dateTimePickerDate.Value.Year,
                                                                dateTimePickerDate.Value.Month,
                                                                dateTimePickerDate.Value.Day,
                                                                dateTimePickerTime.Value.Hour,
                                                                dateTimePickerTime.Value.Minute,
                                                                dateTimePickerTime.Value.Second);

                        editor.SetProperty(_tag.ID, updatedDateTime, _tag.EncodeAs);
                    }
                    else
                    {
                        validated = false;
                    }
                    break;

                case ExifEditModes.String:
                case ExifEditModes.Number:
                    switch (_tag.Type)
                    {
                        case EXIFPropertyTypes.String:
                            editor.SetProperty(_tag.ID, txtStringValue.Text, _tag.EncodeAs);
                            break;
                        case EXIFPropertyTypes.Double:
                            editor.SetProperty(_tag.ID, double.Parse(txtStringValue.Text));
                            break;
                        case EXIFPropertyTypes.Float:
                            editor.SetProperty(_tag.ID, float.Parse(txtStringValue.Text));
                            break;
                        case EXIFPropertyTypes.SByte:
                            editor.SetProperty(_tag.ID, sbyte.Parse(txtStringValue.Text));
                            break;
                        case EXIFPropertyTypes.SShort:
                            editor.SetProperty(_tag.ID, short.Parse(txtStringValue.Text));
                            break;
                        case EXIFPropertyTypes.SLong:
                            editor.SetProperty(_tag.ID, int.Parse(txtStringValue.Text));
                            break;
                        case EXIFPropertyTypes.Undefined:
                            editor.SetProperty(_tag.ID, byte.Parse(txtStringValue.Text));
                            break;
                        case EXIFPropertyTypes.Short:
                            editor.SetProperty(_tag.ID, ushort.Parse(txtStringValue.Text));
                            break;
                        case EXIFPropertyTypes.Long:
                            editor.SetProperty(_tag.ID, uint.Parse(txtStringValue.Text));
                            break;
                        default:
                            validated = false;
                            break;
                    }
                    break;

                default:
                    validated = false;
                    break;
            }
        }
        catch { validated = false; }

        // On failure the editor keeps its previous value and the list row is not updated.
        if (!validated)
        {
            MsgBox.Show("An unexpected error occurred during this action.",
                "Error",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error, this);

            OnSaveFailed(this, new ExifChangeEventArgs(OldProperty, NewTagDetails));
        }
        else
        {
            _dontUpdateImageFile = true;
            UpdateListItem(_tag);
            OnSaved(this, new ExifChangeEventArgs(OldProperty, NewTagDetails));
        }

        // The editing panel closes whether the write succeeded or failed.
        taskPanel.Visible = false;
        return;
    }

    private void CancelEditChanges()
    {
        taskPanel.Visible = false;
    }

    private void OnComboBoxValueChanged()
    {
        // Returns while no edit has been started, so combo box changes made before then are
        // ignored.
        if (_textTemp == null)
            return;

        long val = _rationalValue;
        ExifTagValue selectedValueDetails = (ExifTagValue)cmbValue.SelectedItem; 
        if ((cmbSection.Items != null) && (cmbSection.Items.Count > 0))
        {
            ExifTagSection selectedSectionDetails = 
                (ExifTagSection)cmbSection.SelectedItem;

            // Clears the bits set in the section's Mask within the low 32 bits, then ORs in the
            // choice's raw number shifted by MaskStart. Example: value 25 (binary 11001), Mask 24
            // (11000), MaskStart 3 and raw "2" give 1, then 1 | 16 = 17.
            val &= (long)4294967295 ^ selectedSectionDetails.Mask;
            val |= (long.Parse(selectedValueDetails.Raw) << selectedSectionDetails.MaskStart);
            _rationalValue = val;
        }
        else
        {
            // Without sections the choice's raw number replaces the whole value.
            _rationalValue = long.Parse(selectedValueDetails.Raw);
        }
        btnOK.Enabled = (_rationalValue.ToString() != _textTemp);
        return;
    }

    private void SelectValue(ExifTagSection section, string value)
    {
        cmbValue.Items.Clear();
        if (section.Values != null)
        {
            foreach (ExifTagValue valueDetails in section.Values)
            {
                cmbValue.Items.Add(valueDetails);
            }

            // FindString returns -1 when no entry starts with the text, which leaves the choice
            // list with no selection.
            cmbValue.SelectedIndex = cmbValue.FindString(value);
        }
        return;
    }

    /// <summary>
    /// Parses the text as the numeric type of _tag and returns false on any parse or overflow
    /// failure, or on zero when zero is not allowed, e.g. "70000" for a Short fails. Types not
    /// listed, such as strings, always pass.
    /// </summary>
    private bool ValidateNumber(string value, bool allowZero)
    {
        // Test whether the parse succeeds.

        string range = @"Value must be avaliable";
        try
        {
            switch (_tag.Type)
            {
                case EXIFPropertyTypes.Double:
                    double dValue = double.Parse(value);
                    if (!allowZero && dValue == 0)
                    {
                        throw new System.ArgumentException(range);
                    }
                    break;
                case EXIFPropertyTypes.Float:
                    float fValue = float.Parse(value);
                    if (!allowZero && fValue == 0)
                    {
                        throw new System.ArgumentException(range);
                    }
                    break;
                case EXIFPropertyTypes.SByte:
                    sbyte sbValue = sbyte.Parse(value);
                    if (!allowZero && sbValue == 0)
                    {
                        throw new System.ArgumentException(range);
                    }
                    break;
                case EXIFPropertyTypes.SShort:
                    short sValue = short.Parse(value);
                    if (!allowZero && sValue == 0)
                    {
                        throw new System.ArgumentException(range);
                    }
                    break;
                // Signed rationals are checked as int, while unsigned rationals and Long are
                // checked as uint below.
                case EXIFPropertyTypes.SLong:
                case EXIFPropertyTypes.SRational:
                    int iValue = int.Parse(value);
                    if (!allowZero && iValue == 0)
                    {
                        throw new System.ArgumentException(range);
                    }
                    break;
                case EXIFPropertyTypes.Undefined:
                    byte ySValue = byte.Parse(value);
                    if (!allowZero && ySValue == 0)
                    {
                        throw new System.ArgumentException(range);
                    }
                    break;
                case EXIFPropertyTypes.Short:
                    ushort yValue = ushort.Parse(value);
                    if (!allowZero && yValue == 0)
                    {
                        throw new System.ArgumentException(range);
                    }
                    break;
                case EXIFPropertyTypes.Rational:
                case EXIFPropertyTypes.Long:
                    uint uIValue = uint.Parse(value);
                    if (!allowZero && uIValue == 0)
                    {
                        throw new System.ArgumentException(range);
                    }
                    break;
            }
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Returns true while no tag is being edited, because validation can run before EditProperty.
    /// On failure it resets the box to a default and shows a message with the type's limits.
    /// </summary>
    private bool OnTextValidating(TextBox sender, bool allowZero)
    {
        if (_tag == null)
            return true;

        // val keeps the text from before the empty-box replacement below, so an empty box still
        // fails the check and shows the message.
        string val = sender.Text;
        string err = "Unexpected Value: The value '{0}' is not allowed for the property '{1}'.\nThe value range for this property is between '{2}' and '{3}'." + (allowZero ? "0000" : "1");

        if (string.IsNullOrEmpty(sender.Text))
        {
            sender.Text = allowZero ? "0000" : "1";
        }

        if (ValidateNumber(val, allowZero))
        {
            return true;
        }

        // An invalid entry is replaced with "0000" where zero is allowed and with "1" where it is
        // not.
        sender.Text = allowZero ? "0000" : "1";

        string dmax = "0000";
        string dmin = "0000";

        // dmax receives the type's minimum and dmin its maximum, and they fill '{2}' and '{3}' in
        // that order.
        EXIFPropertyTypes type = _tag.Type;
        switch (type)
        {
            case EXIFPropertyTypes.Double:
                double db = double.MinValue;
                dmax = db.ToString();
                db = double.MaxValue;
                dmin = db.ToString();
                break;

            case EXIFPropertyTypes.Float:
                float ft = float.MinValue;
                dmax = ft.ToString();
                ft = float.MaxValue;
                dmin = ft.ToString();
                break;

            case EXIFPropertyTypes.SByte:
                sbyte sb = sbyte.MinValue;
                dmax = sb.ToString();
                sb = sbyte.MaxValue;
                dmin = sb.ToString();
                break;

            case EXIFPropertyTypes.SShort:
                short st = short.MinValue;
                dmax = st.ToString();
                st = short.MaxValue;
                dmin = st.ToString();
                break;

            case EXIFPropertyTypes.SLong:
            case EXIFPropertyTypes.SRational:
                int lg = int.MinValue;
                dmax = lg.ToString();
                lg = int.MaxValue;
                dmin = lg.ToString();
                break;

            case EXIFPropertyTypes.Undefined:
                byte ysb = byte.MinValue;
                dmax = ysb.ToString();
                ysb = byte.MaxValue;
                dmin = ysb.ToString();
                break;

            case EXIFPropertyTypes.Short:
                ushort ys = ushort.MinValue;
                dmax = ys.ToString();
                ys = ushort.MaxValue;
                dmin = ys.ToString();
                break;

            case EXIFPropertyTypes.Rational:
            case EXIFPropertyTypes.Long:
                uint ylg = uint.MinValue;
                dmax = ylg.ToString();
                ylg = uint.MaxValue;
                dmin = ylg.ToString();
                break;
        }

        // These replacements only apply when no case above matched and zero is disallowed, giving
        // "1" as the lower bound and "No limit" as the upper one.
        if (!allowZero && dmax == "0000")
            dmax = "1";

        if (!allowZero && dmin == "0000")
            dmin = "No limit";

        MsgBox.Show(string.Format(err, val, (string)sender.Tag, dmax, dmin),
                    "Value Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, this);

        return false;
    }

    public Bitmap GetCurrentBitmap()
    {
        if (editor == null)
            return null;

        return editor.Bitmap;
    }

    /// <summary>
    /// True after an edit, delete or add not yet copied out by CopyExifToImage, or not yet reset by
    /// loading or clearing an image.
    /// </summary>
    public bool IsDirty()
    {
        return _dontUpdateImageFile;
    }
    #endregion

    #region Commands

    private void RemoveSelectedProperties()
    {
        // The confirmation defaults to No (Button2), so pressing Enter on the prompt keeps the
        // items.
        if (DialogResultType.Yes != MsgBox.Show(
            "Would you like to delete the selected items(s)?",
            "Delete", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, this))
        {
            return;
        }

        EXIFIDCodes codeError = EXIFIDCodes.Unknown;
        // Both arrays are sized to the selection and filled before anything is removed, so
        // Deleting handlers see every item; after an exception, entries not yet reached stay null
        // in the DeleteFailed arguments.
        PropertyItem[] propItemsError = new PropertyItem[lstMetadata.SelectedItems.Count];
        ExifTag[] newTagItemsError = new ExifTag[lstMetadata.SelectedItems.Count];

        try
        {
            for (int i = 0; i < lstMetadata.SelectedItems.Count; i++)
            {
                codeError = (EXIFIDCodes)int.Parse((string)lstMetadata.SelectedItems[i].Tag);
                propItemsError[i] = editor.GetPropertyByID((int)codeError);
                newTagItemsError[i] = editor.GetTagDetailsByID(codeError);
            }

            OnDeleting(this, new ExifChangeEventArgs(propItemsError, newTagItemsError));

            for (int i = 0; i < lstMetadata.SelectedItems.Count; i++)
            {
                editor.RemoveProperty(propItemsError[i].Id);
                _dontUpdateImageFile = true;
            }

            _dontUpdateImageFile = true;

            // The list is reloaded from the editor rather than removing rows one by one.
            RefreshView();

            OnDeleted(this, new ExifChangeEventArgs(propItemsError, newTagItemsError));
        }
        catch (System.Exception Ex)
        {
            MsgBox.Show(string.Format("The selected item could not be deleted. Error: {0}", Ex.Message),
                "Delete Error", 
                MessageBoxButtons.OK, MessageBoxIcon.Error, this);
            OnDeleteFailed(this, new ExifChangeEventArgs(propItemsError, newTagItemsError));
        }
    }

    private void AddNewProperty()
    {
        AddPropertyDialog propertyForm = new AddPropertyDialog();
        DialogResult selection = propertyForm.ShowDialog(this);

        if (selection == DialogResult.OK)
        {
            int added = 0;
            int notadded = 0;

            // A null result skips the additions entirely, so added stays 0 and the error message
            // is shown.
            ExifTag[] tagItems = propertyForm.GetCheckedTags();

            if (tagItems != null)
            {
                PropertyItem[] propItems = new PropertyItem[tagItems.Length];

                for (int i = 0; i < tagItems.Length; i++)
                {
                    // The current value of each tag is looked up first; a non-null result means
                    // the tag already exists and it will be skipped rather than overwritten.
                    propItems[i] = editor.GetPropertyByID(tagItems[i].ID);
                }

                try
                {
                    OnAdding(this, new ExifChangeEventArgs(propItems, tagItems));

                    for (int i = 0; i < tagItems.Length; i++)
                    {
                        if (propItems[i] == null)
                        {
                            editor.SetProperty(tagItems[i]);
                            // After the tag is set, the new property replaces the null entry, so
                            // Added handlers receive the created items.
                            propItems[i] = editor.GetPropertyByID(tagItems[i].ID);
                            added += 1;
                        }
                        else
                        {
                            notadded += 1;
                        }
                    }

                    OnAdded(this, new ExifChangeEventArgs(propItems, tagItems));
                }
                catch
                {
                    OnAddFailed(this, new ExifChangeEventArgs(propItems, tagItems));
                }
            }

            MessageBoxIcon picon = MessageBoxIcon.Information;
            string infoText = "Properties added.";
            string titleText = "Result";
            // Example: three checked tags, one of them already present, give added 2 and notadded
            // 1, so the message reads "Properties added." plus the one-skipped sentence.
            if (added == 0)
            {
                picon = MessageBoxIcon.Error;
                infoText = "No property was added.";
                titleText = "Error";
            }
            if (notadded > 0)
            {
                if (notadded > 1)
                    infoText += string.Format("\nIn addition, {0} of the selected properties currently exist and were skipped.", notadded);
                else
                    infoText += "\nIn addition, one of the selected properties currently exist and was skipped.";
            }

            MsgBox.Show(infoText, titleText, 
                MessageBoxButtons.OK, picon, this);

            if (added > 0)
            {
                // Switching to the full list makes new tags visible even when they are not in the
                // standard groups.
                chkShowAllTitles.Checked = true;
                _dontUpdateImageFile = true;
            }
        }
    }

    /// <summary>
    /// Opens the editing panel for the first selected row: it stores the tag in _tag, picks the
    /// page for its edit mode, fills the controls and records _textTemp. Apply starts disabled
    /// unless the stored value had to be replaced.
    /// </summary>
    private void EditProperty()
    {
        bool validated = false;
        if ((lstMetadata.SelectedItems == null) || (lstMetadata.SelectedItems.Count == 0))
            return;

        EXIFIDCodes selectedcolCode = (EXIFIDCodes)int.Parse((string)lstMetadata.SelectedItems[0].Tag);

        _tag = editor.GetTagDetailsByID(selectedcolCode);

        taskPanel.Text = string.Format("Set New {0}: {1}", _tag.Title, "ID: " + _tag.ID.ToString(" 0x0000"));

        ExifEditModes emode = _tag != null ? _tag.EditMode : ExifEditModes.None;
        EXIFIDCodes selectedcolCode2 = (EXIFIDCodes)_tag.ID;
        switch (emode)
        {
            case ExifEditModes.Rational:

                taskHost.SelectedPanel = hostedPanelRational;
                RationalNumber RationalValue = editor.GetRationalValue(editor.GetPropertyByID(selectedcolCode2));
                _textTemp = RationalValue.Numerator.ToString() + RationalValue.Denominator.ToString();
                txtNumerator.Text = RationalValue.Numerator.ToString();
                txtDenominator.Text = RationalValue.Denominator.ToString();
                lblDenominatorRange.Text = RationalValue.GetResult().ToString("0.00");
                lblDenominatorRange.Text += _tag.Units;
                break;

            case ExifEditModes.BinaryChoice:
                taskHost.SelectedPanel = hostedPanelBinary;
                cmbSection.Items.Clear();

                // The section list is only enabled with more than one section; a single section is
                // filled straight into the choice list.
                bool hasSections = (_tag.Sections != null && _tag.Sections.Length > 1);
                lblSection.Enabled = cmbSection.Enabled = hasSections;

                // The raw value text is both the unchanged copy used for comparison and the
                // starting number for bit edits.
                _textTemp = editor.GetRawPropertyString((EXIFIDCodes)_tag.ID);
                _rationalValue = long.Parse(_textTemp);

                if (hasSections)
                {
                    foreach (ExifTagSection sectionDetails in _tag.Sections)
                    {
                        cmbSection.Items.Add(sectionDetails);
                    }

                    // Selecting the first section raises its change handler, which fills the
                    // choice list for that section.
                    cmbSection.SelectedIndex = 0;
                }
                else
                {
                    string info = editor.GetPropertyString((EXIFIDCodes)_tag.ID, (string)null);
                    SelectValue(_tag.Sections[0], info);
                }
                break;

            case ExifEditModes.None:
                taskHost.SelectedPanel = hostedPanelRatio;
                break;

            case ExifEditModes.DateTime:
                DateTime dateTime;
                try
                {
                    dateTime = ExifEditor.ConvertToDateTime(editor.GetRawPropertyString(selectedcolCode2));
                }
                catch
                {
                    DateTime dateTime2 = DateTime.Now;
                    MsgBox.Show(string.Format("Unexpected Date and/or Time value for this item. The date & time is now set to the current date and time, which is: {0}", dateTime2.ToString()),
                                    "Value",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information, this);
                    dateTime = dateTime2;
                    // Apply is enabled at once because the shown current time differs from the
                    // stored value and should be writable without further changes.
                    validated = true;
                }
                taskHost.SelectedPanel = hostedPanelInformation;
                // Both pickers receive the same DateTime; each displays only its own half.
                dateTimePickerTime.Value = dateTimePickerDate.Value = dateTime;
                _textTemp = dateTimePickerDate.Value.ToString("dddd, MMMM dd, yyyy") + 
                            dateTimePickerTime.Value.ToString("hh:mm tt");
                break;

            case ExifEditModes.String:
            case ExifEditModes.Number:
                txtStringValue.Tag = _tag.Title;
                taskHost.SelectedPanel = hostedPanelString;
                txtStringValue.Text = editor.GetRawPropertyString(selectedcolCode2);
                _textTemp = txtStringValue.Text;
                break;
        }

        btnOK.Enabled = validated;
        taskPanel.Visible = true;
    }
    #endregion Commands  
}
