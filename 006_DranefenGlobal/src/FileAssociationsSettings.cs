/*
 * Reads and writes Windows registry entries that tie archive file extensions, an icon index and an
 * "open with" application entry to this program, shown as a settings panel. The constructor
 * derives two key names from the product name and then calls LoadSettings, which fills the
 * extension check list, the icon track bar and the checkbox from the registry. UI edits only set
 * settingsChanged. SaveSettings writes back only while that flag is set and the control is
 * enabled: it sends each extension through three association writers, then the open-with and icon
 * entries, and finally notifies the shell. Registering an extension keeps the displaced value
 * under a side value so that unregistering can restore it.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using Dranefen.GUI;

namespace Dranefen.Global
{
    public sealed class FileAssociationsSettings : UserControl
    {
        /// <summary>
        /// Shell notification used after saving. With SHCNE_ASSOCCHANGED and null items, it tells
        /// Explorer that file associations changed so it reloads them.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("shell32.dll")]
        static extern void SHChangeNotify(HChangeNotifyEventID wEventId, HChangeNotifyFlags uFlags, IntPtr dwItem1, IntPtr dwItem2);

        /// <summary>
        /// Set once, when the type is first used, from the "Path" value of the active version key.
        /// It becomes the target of the open-with command lines. It is null if the value is absent
        /// or not a string.
        /// </summary>
        private static string versionString = GetVersionString();

        /// <summary>
        /// settingsChanged gates SaveSettings: LoadSettings clears it and every UI handler sets it.
        /// At load, stubChanged becomes true when any listed extension is registered, and
        /// filesAssociated records whether the open-with key exists.
        /// </summary>
        private bool settingsChanged, stubChanged, filesAssociated;
        /// <summary>
        /// openCommandsNameString is used both as a key path suffix and as the value compared
        /// against and written as an extension's default. prevProgIdString is the name of the value
        /// that holds whatever default it displaced.
        /// </summary>
        private string openCommandsNameString, prevProgIdString;

        public FileAssociationsSettings()
        {
            this.InitializeComponent();
            // Spaces are stripped from the product name. For example, "My App" gives
            // "\shell\MyApp-extract\command" and then "ProgId-\shell\MyApp-extract\command".
            this.openCommandsNameString = string.Format("\\shell\\{0}-extract\\command", Application.ProductName.Replace(" ", string.Empty));
            this.prevProgIdString = string.Format("ProgId-{0}", this.openCommandsNameString);
            // Runs after InitializeComponent because loading writes into the controls it creates.
            this.LoadSettings();
        }

        private static string GetVersionString()
        {
            var activeVersionKey = MainApplication.GetActiveVersionKey();

            // GetValue gives null for a missing value, and "as string" gives null for a non-string
            // one.
            return activeVersionKey.GetValue("Path") as string;
        }

        public void LoadSettings()
        {
            // Cleared before loading so that a fresh load starts with nothing pending.
            this.settingsChanged = false;

            try
            {
                this.LoadExplorerIntegrationSettings();
                this.LoadStubIntegrationSettings();
                this.LoadOpenWithSettings();
            }
            catch (Exception e)
            {
                // Any load failure disables the whole panel. SaveSettings then writes nothing,
                // because it checks Enabled first.
                MsgBox.Show(string.Format("Unable to get Shell Integration Settings. Application error.\r\nInfo: {0}", e.Message), "Shell Settings", MessageBoxButtons.OK, MessageBoxIcon.Hand, this);
                this.Enabled = false;
            }
        }

        private void LoadOpenWithSettings()
        {
            // Only the existence of the key is tested, not its contents.
            var openWithKey = Registry.ClassesRoot.OpenSubKey("Applications\\" + this.openCommandsNameString);

            this.checkBox1.Checked = openWithKey != null;
            this.filesAssociated = openWithKey != null;
        }

        private void LoadStubIntegrationSettings()
        {
            // The HKLM DefaultIcon value written by UpdateShellIntegration. If the key is missing,
            // the icon group is disabled, so SaveSettings skips the icon writes and the shell
            // notification.
            var randomExtractorKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\RarLabs\\" + this.openCommandsNameString + "\\DefaultIcon");
            var prevStubVersion = default(string);

            if (randomExtractorKey is RegistryKey)
            {
                var iconLocation = randomExtractorKey.GetValue(string.Empty) as string;

                if (iconLocation is string)
                {
                    prevStubVersion = iconLocation;
                }

                var stubVersion = 0;

                if (prevStubVersion != null)
                {
                    try
                    {
                        // A "file,index" value gives the number after the last comma. Otherwise
                        // takes the last character of the file name as the icon number:
                        // "stub3.ico" gives "stub3" and then 3. A name ending in a letter parses
                        // to 0. An empty name makes Substring throw, which the catch absorbs, and
                        // stubVersion stays 0.
                        var commaIndex = prevStubVersion.LastIndexOf(',');
                        if (commaIndex >= 0)
                        {
                            int.TryParse(prevStubVersion.Substring(commaIndex + 1), out stubVersion);
                        }
                        else
                        {
                            var prevStubFileName = Path.GetFileNameWithoutExtension(prevStubVersion);
                            int.TryParse(prevStubFileName.Substring(prevStubFileName.Length - 1, 1), out stubVersion);
                        }
                    }
                    catch { prevStubVersion = null; }
                }

                // 0 means no usable number and maps to 1, the track bar minimum. Assigning Value
                // raises ValueChanged, which swaps the preview image.
                trackBar1.Value = stubVersion == 0 ? 1 : stubVersion;

                randomExtractorKey.Close();
            }
            else groupBox2.Enabled = false;
        }

        private void LoadExplorerIntegrationSettings()
        {
            // Recomputed as an OR over the items, so it ends true if at least one extension is
            // currently registered.
            this.stubChanged = false;
            var listViewItemIndex = 0;
            while (listViewItemIndex < this.listView1.Items.Count)
            {
                var fileExtension = this.listView1.Items[listViewItemIndex].Text;
                // Changing Checked raises the list's ItemChecked event, which runs
                // ListItemChecked.
                this.listView1.Items[listViewItemIndex].Checked = this.IsFileTypeRegistered(fileExtension);
                this.stubChanged |= this.listView1.Items[listViewItemIndex].Checked;
                listViewItemIndex++;
            }
        }

        private bool IsFileTypeRegistered(string fileExtension)
        {
            var fileTypeRegistered = false;
            // An extension counts as registered only when the default value of
            // HKLM\SOFTWARE\Classes\<ext> equals openCommandsNameString exactly. A missing key
            // disables the icon group, not the extension list.
            var fileTypeKey = Registry.LocalMachine.OpenSubKey(string.Format("SOFTWARE\\Classes\\{0}", fileExtension));

            if (fileTypeKey is RegistryKey)
            {
                fileTypeRegistered = fileTypeKey.GetValue(string.Empty) as string == this.openCommandsNameString;
                fileTypeKey.Close();
            }
            else this.groupBox2.Enabled = false;

            return fileTypeRegistered;
        }

        /// <summary>
        /// Registering moves the current default (empty if none) into prevProgIdString and writes
        /// our name. It skips both writes when the default is already ours, so the saved value is
        /// never overwritten with our own name. Unregistering restores only when the default is
        /// still ours. For example, .rar with default "X" gets prev "X" and default ours;
        /// unregistering sets the default back to "X" and removes the saved value.
        /// </summary>
        private void SetRegistryKeyAssociation(RegistryHive rootKeyLocation, string fileExtension, bool registerFileType)
        {
            var fileTypeKey = default(RegistryKey);

            if (rootKeyLocation == RegistryHive.ClassesRoot)
            {
                // ClassesRoot targets SOFTWARE\Classes\<ext>\OpenWithProgids relative to HKCR. Any
                // other hive argument targets HKLM\SOFTWARE\Classes\<ext>.
                fileTypeKey = Registry.ClassesRoot.CreateSubKey(string.Format("SOFTWARE\\Classes\\{0}\\OpenWithProgids", fileExtension));
            }
            else fileTypeKey = Registry.LocalMachine.CreateSubKey(string.Format("SOFTWARE\\Classes\\{0}", fileExtension));

            if (fileTypeKey is RegistryKey)
            {
                if (registerFileType)
                {
                    var fileTypeProgId = fileTypeKey.GetValue(string.Empty) as string;

                    if (fileTypeProgId == null)
                        fileTypeProgId = string.Empty;

                    if (fileTypeProgId != this.openCommandsNameString)
                    {
                        fileTypeKey.SetValue(this.prevProgIdString, fileTypeProgId, RegistryValueKind.String);
                        fileTypeKey.SetValue(string.Empty, this.openCommandsNameString, RegistryValueKind.String);
                    }
                }
                else
                {
                    var fileTypeProgId = fileTypeKey.GetValue(string.Empty) as string;

                    if (fileTypeProgId == this.openCommandsNameString)
                    {
                        var prevFileTypeProgId = fileTypeKey.GetValue(this.prevProgIdString) as string;

                        if (prevFileTypeProgId == null)
                            prevFileTypeProgId = string.Empty;

                        fileTypeKey.SetValue(string.Empty, prevFileTypeProgId, RegistryValueKind.String);
                        // If the saved value is absent, DeleteValue throws, and SaveSettings
                        // reports it as an application error.
                        fileTypeKey.DeleteValue(this.prevProgIdString);
                    }
                }

                fileTypeKey.Close();
            }
        }

        private void UpdateShellIntegration()
        {
            // Writes "<ApplicationLocation>,<index>", for example "C:\App\app.exe,3".
            // LoadStubIntegrationSettings reads this HKLM copy back, and its comma branch recovers
            // the 3.
            var shellIntegrationKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\RarLabs\\" + this.openCommandsNameString + "\\DefaultIcon");

            if (shellIntegrationKey is RegistryKey)
            {
                shellIntegrationKey.SetValue(string.Empty, string.Format("{0},{1}", MainApplication.ApplicationLocation, this.trackBar1.Value));
                shellIntegrationKey.Close();
            }

            // A second copy of the same icon string goes under HKCR\<name>\DefaultIcon.
            shellIntegrationKey = Registry.ClassesRoot.CreateSubKey(this.openCommandsNameString + "\\DefaultIcon");

            if (shellIntegrationKey is RegistryKey)
            {
                shellIntegrationKey.SetValue(string.Empty, string.Format("{0},{1}", MainApplication.ApplicationLocation, this.trackBar1.Value));
                shellIntegrationKey.Close();
            }
        }

        private void UpdateOpenWithShellIntegration()
        {
            var shellExecute = this.checkBox1.Checked;

            // Checked creates the command entry in two HKCR locations, and unchecked deletes both.
            if (this.checkBox1.Checked)
            {
                var applicationKeyA = Registry.ClassesRoot.CreateSubKey("Applications\\" + this.openCommandsNameString);

                applicationKeyA.SetValue(string.Empty, "\"" + versionString + "\\" + "\" \"%1\"", RegistryValueKind.String);

                applicationKeyA.Close();

                var applicationKeyB = Registry.ClassesRoot.CreateSubKey("SOFTWARE\\Wow6432Node\\Applications\\" + this.openCommandsNameString);

                applicationKeyB.SetValue(string.Empty, "\"" + versionString + "\\" + "\" \"%1\"", RegistryValueKind.String);

                applicationKeyB.Close();
            }
            else
            {
                // Each key is opened first to test that it exists, because DeleteSubKey(string)
                // throws when the subkey is missing.
                var applicationKey = Registry.ClassesRoot.OpenSubKey("Applications\\" + this.openCommandsNameString);

                if (applicationKey != null)
                {
                    applicationKey.Close();

                    Registry.ClassesRoot.DeleteSubKey("Applications\\" + this.openCommandsNameString);
                }

                applicationKey = Registry.ClassesRoot.OpenSubKey("SOFTWARE\\Wow6432Node\\Applications\\" + this.openCommandsNameString);

                if (applicationKey != null)
                {
                    applicationKey.Close();

                    Registry.ClassesRoot.DeleteSubKey("SOFTWARE\\Wow6432Node\\Applications\\" + this.openCommandsNameString);
                }
            }
        }

        public void SaveSettings()
        {
            // Writes nothing after a failed load (the panel is disabled) or when no control was
            // edited.
            if (this.Enabled && this.settingsChanged)
            {
                try
                {
                    // For each extension, in order: the HKCR OpenWithProgids default, the HKLM
                    // class default, and then the per-user OpenWithList entry, all following the
                    // item's checked state.
                    if (this.groupBox1.Enabled)
                    {
                        var openFilesWithChanged = false;

                        var listViewItemIndex = 0;

                        while (listViewItemIndex < this.listView1.Items.Count)
                        {
                            var itemExtensionString = this.listView1.Items[listViewItemIndex].Text;

                            this.SetRegistryKeyAssociation(RegistryHive.ClassesRoot, itemExtensionString, this.listView1.Items[listViewItemIndex].Checked);

                            this.SetRegistryKeyAssociation(RegistryHive.LocalMachine, itemExtensionString, this.listView1.Items[listViewItemIndex].Checked);

                            this.SetRegistryKeyQuickOpenAssociation(itemExtensionString, this.listView1.Items[listViewItemIndex].Checked);

                            openFilesWithChanged |= this.listView1.Items[listViewItemIndex].Checked;

                            listViewItemIndex++;

                            continue;
                        }
                    }

                    if (this.groupBox3.Enabled)
                    {
                        this.UpdateOpenWithShellIntegration();
                    }

                    if (this.groupBox2.Enabled)
                    {
                        this.UpdateShellIntegration();

                        // Sent only after the icon entries are written, and only when the icon
                        // group is enabled.
                        SHChangeNotify(HChangeNotifyEventID.SHCNE_ASSOCCHANGED, HChangeNotifyFlags.SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
                    }
                }
                catch (System.Security.SecurityException)
                {
                    // A SecurityException gets a privilege message and any other exception shows
                    // its own message. Registry writes made before the failure are not undone.
                    MsgBox.Show("Unable to save Shell Integration Settings.\r\nYou don't have enough privileges to perform this operation.\r\n\r\nTry to run the program again with administrative privileges.", "Shell Settings", MessageBoxButtons.OK, MessageBoxIcon.Hand, this);
                }
                catch (Exception e)
                {
                    MsgBox.Show(string.Format("Unable to save Shell Integration Settings. Application error.\r\nInfo: {0}", e.Message), "Shell Settings", MessageBoxButtons.OK, MessageBoxIcon.Hand, this);
                }
            }
        }

        /// <summary>
        /// Works on HKCU\SOFTWARE\Classes\&lt;ext&gt;\OpenWithList, opened writable, and does
        /// nothing when that key is missing. Registering replaces a non-empty MRUList that is not
        /// ours with our name, after saving the old one under prevProgIdString. A missing or empty
        /// MRUList is left alone. Unregistering acts only when MRUList is ours: it rebuilds the
        /// subkey with the saved value if there is one and then removes the saved value.
        /// </summary>
        void SetRegistryKeyQuickOpenAssociation(string fileExtension, bool registerFileType)
        {
            var openWithListKey = Registry.CurrentUser.OpenSubKey(string.Format("SOFTWARE\\Classes\\{0}\\OpenWithList", fileExtension), true);

            if (openWithListKey is RegistryKey)
            {
                RegistryKey mruListKey = null;

                if (registerFileType)
                {
                    mruListKey = openWithListKey.OpenSubKey("OpenWithProgids");

                    var progId = string.Empty;

                    if (mruListKey != null)
                    {
                        progId = mruListKey.GetValue("MRUList") as string;
                        if (progId == null) progId = string.Empty;
                    }

                    if (!string.IsNullOrEmpty(progId) && progId != this.openCommandsNameString)
                    {
                        if (mruListKey is RegistryKey)
                        {
                            // The subkey is deleted and recreated, so any other values it held are
                            // dropped, leaving only MRUList.
                            openWithListKey.DeleteSubKey("OpenWithProgids");
                        }
                        openWithListKey.SetValue(this.prevProgIdString, progId, RegistryValueKind.String);

                        mruListKey = openWithListKey.CreateSubKey("OpenWithProgids");
                        mruListKey.SetValue("MRUList", this.openCommandsNameString, RegistryValueKind.String);
                    }
                }
                else
                {
                    mruListKey = openWithListKey.OpenSubKey("OpenWithProgids");

                    if (mruListKey != null)
                    {
                        var mruList = mruListKey.GetValue("MRUList") as string;

                        if (mruList == this.openCommandsNameString)
                        {
                            var prevProgId = openWithListKey.GetValue(this.prevProgIdString) as string;

                            if (prevProgId == null) prevProgId = string.Empty;

                            openWithListKey.DeleteSubKey("OpenWithProgids");

                            if (!string.IsNullOrEmpty(prevProgId))
                            {
                                mruListKey = openWithListKey.CreateSubKey("OpenWithProgids");
                                mruListKey.SetValue("MRUList", prevProgId, RegistryValueKind.String);
                            }

                            // DeleteValue throws when no saved value exists, and SaveSettings
                            // reports that as an error.
                            openWithListKey.DeleteValue(this.prevProgIdString);
                        }
                    }
                }

                openWithListKey.Close();

                // Closes the last subkey handle assigned to mruListKey, whether opened or created.
                if (mruListKey is RegistryKey)
                {
                    mruListKey.Close();
                }
            }
        }

        /// <summary>
        /// Each item change also fires ListItemChecked. The explicit flag still marks the panel
        /// changed when the list is empty.
        /// </summary>
        void SelectAll(object sender, EventArgs e)
        {
            var itemIndex = 0;

            while (itemIndex < this.listView1.Items.Count)
            {
                this.listView1.Items[itemIndex].Checked = true;
                itemIndex++;
                continue;
            }

            this.settingsChanged = true;
        }

        /// <summary>
        /// Mirror of SelectAll: unchecks every extension and marks the panel changed.
        /// </summary>
        void SelectNone(object sender, EventArgs e)
        {
            var itemIndex = 0;

            while (itemIndex < this.listView1.Items.Count)
            {
                this.listView1.Items[itemIndex].Checked = false;
                itemIndex++;
                continue;
            }

            this.settingsChanged = true;
        }

        /// <summary>
        /// Edits only mark the panel changed. Nothing reaches the registry until SaveSettings runs.
        /// </summary>
        void CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            this.settingsChanged = true;
        }

        /// <summary>
        /// Also fires when LoadExplorerIntegrationSettings sets the items' checked states.
        /// </summary>
        void ListItemChecked(object sender, ItemCheckedEventArgs e)
        {
            this.settingsChanged = true;
        }

        #region IDisposable Members

        /// <summary>
        /// Releases the designer component container before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        Dranefen.GUI.GroupBox groupBox1;
        Dranefen.GUI.GroupBox groupBox2;
        Dranefen.GUI.GroupBox groupBox3;
        Dranefen.GUI.CheckBox checkBox1;
        Dranefen.GUI.Button buttonSelectNone;
        Dranefen.GUI.Button buttonSelectAll;
        Dranefen.GUI.PictureBox pictureBox1;
        /// <summary>
        /// Range 1 to 4. The value picks the preview image and is the icon index written into both
        /// DefaultIcon entries.
        /// </summary>
        Dranefen.GUI.HorizontalTrackBar trackBar1;
        System.Windows.Forms.Panel panel1;
        System.Windows.Forms.ListView listView1;
        System.Windows.Forms.Label label1;
        System.Windows.Forms.Label label2;
        private IContainer components;
        /// <summary>
        /// Builds seven extension items whose texts are used directly as registry key names. It
        /// wires the select buttons, the item-checked and checkbox handlers, and an inline track
        /// bar handler that swaps the preview image and marks the panel changed.
        /// </summary>
        void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(".cab");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(".ace");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(".arj");
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(".bz2");
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(".jar");
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(".gz");
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(".rar");
            this.groupBox1 = new Dranefen.GUI.GroupBox();
            this.listView1 = new System.Windows.Forms.ListView();
            this.buttonSelectNone = new Dranefen.GUI.Button();
            this.buttonSelectAll = new Dranefen.GUI.Button();
            this.groupBox2 = new Dranefen.GUI.GroupBox();
            this.trackBar1 = new Dranefen.GUI.HorizontalTrackBar();
            this.pictureBox1 = new Dranefen.GUI.PictureBox();
            this.groupBox3 = new Dranefen.GUI.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBox1 = new Dranefen.GUI.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.CaptionColor = System.Drawing.Color.Black;
            this.groupBox1.Controls.Add(this.listView1);
            this.groupBox1.Controls.Add(this.buttonSelectNone);
            this.groupBox1.Controls.Add(this.buttonSelectAll);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 42);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(229, 258);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.Text = "Explorer Context Menu Integration";
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.BackColor = System.Drawing.Color.White;
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listView1.CheckBoxes = true;
            this.listView1.FullRowSelect = true;
            listViewItem1.StateImageIndex = 0;
            listViewItem2.StateImageIndex = 0;
            listViewItem3.StateImageIndex = 0;
            listViewItem4.StateImageIndex = 0;
            listViewItem5.StateImageIndex = 0;
            listViewItem6.StateImageIndex = 0;
            listViewItem7.StateImageIndex = 0;
            this.listView1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7});
            this.listView1.Location = new System.Drawing.Point(12, 19);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(211, 199);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.List;
            this.listView1.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.ListItemChecked);
            // 
            // buttonSelectNone
            // 
            this.buttonSelectNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSelectNone.Image = null;
            this.buttonSelectNone.Location = new System.Drawing.Point(80, 224);
            this.buttonSelectNone.Name = "buttonSelectNone";
            this.buttonSelectNone.Size = new System.Drawing.Size(66, 22);
            this.buttonSelectNone.SkinPath = "general/normal_button/";
            this.buttonSelectNone.TabIndex = 2;
            this.buttonSelectNone.Text = "Select None";
            this.buttonSelectNone.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.buttonSelectNone.Click += new System.EventHandler(this.SelectNone);
            // 
            // buttonSelectAll
            // 
            this.buttonSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSelectAll.Image = null;
            this.buttonSelectAll.Location = new System.Drawing.Point(12, 224);
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.Size = new System.Drawing.Size(66, 22);
            this.buttonSelectAll.SkinPath = "general/normal_button/";
            this.buttonSelectAll.TabIndex = 1;
            this.buttonSelectAll.Text = "Select All";
            this.buttonSelectAll.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.buttonSelectAll.Click += new System.EventHandler(this.SelectAll);
            // 
            // groupBox2
            // 
            this.groupBox2.CaptionColor = System.Drawing.Color.Black;
            this.groupBox2.Controls.Add(this.trackBar1);
            this.groupBox2.Controls.Add(this.pictureBox1);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(171, 204);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.Text = "Application Icon";
            // 
            // trackBar1
            // 
            this.trackBar1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.trackBar1.BaseColor = System.Drawing.Color.Empty;
            this.trackBar1.CustomValues = null;
            this.trackBar1.ImageList = null;
            this.trackBar1.LargeChange = 1;
            this.trackBar1.LineRulerThickness = ((byte)(1));
            this.trackBar1.Location = new System.Drawing.Point(15, 164);
            this.trackBar1.Maximum = 4;
            this.trackBar1.Minimum = 1;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Pushed = false;
            this.trackBar1.RulersColor = System.Drawing.Color.DimGray;
            this.trackBar1.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Values;
            this.trackBar1.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.trackBar1.Size = new System.Drawing.Size(139, 29);
            this.trackBar1.TabIndex = 1;
            this.trackBar1.Text = "horizontalTrackBar1";
            this.trackBar1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.trackBar1.Value = 1;
            this.trackBar1.ValuesFormat = "{0}";
            this.trackBar1.ValueChanged += delegate(object sender, System.EventArgs arguments)
            {
                switch (this.trackBar1.Value)
                {
                    case 1:
                        this.pictureBox1.Image = Properties.Resources.ExtractorIconStub1;
                        break;
                    case 2:
                        this.pictureBox1.Image = Properties.Resources.ExtractorIconStub2;
                        break;
                    case 3:
                        this.pictureBox1.Image = Properties.Resources.ExtractorIconStub3;
                        break;
                    case 4:
                        this.pictureBox1.Image = Properties.Resources.ExtractorIconStub4;
                        break;
                    default:
                        break;
                }
                this.settingsChanged = true;
            };
            //
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pictureBox1.Image = Properties.Resources.ExtractorIconStub1;
            this.pictureBox1.Location = new System.Drawing.Point(12, 19);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.PictureHorizontalAlignment = Dranefen.Thumbnails.HorizontalAlignmentTypes.Center;
            this.pictureBox1.PictureVerticalAlignment = Dranefen.Thumbnails.VerticalAlignmentTypes.Center;
            this.pictureBox1.PictureWrap = Dranefen.GUI.PictureBox.ImageFitTypes.Zoom;
            this.pictureBox1.Pushed = false;
            this.pictureBox1.SeparatorHeight = 10;
            this.pictureBox1.Size = new System.Drawing.Size(144, 144);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.pictureBox1.TextBoxSize = new System.Drawing.Size(128, 13);
            //
            // groupBox3
            // 
            this.groupBox3.CaptionColor = System.Drawing.Color.Black;
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.checkBox1);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(0, 204);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(171, 54);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.Text = "Secondary Window";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(27, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(131, 30);
            this.label2.TabIndex = 1;
            this.label2.Text = "Extract to ... WinRAR IShellExecute";
            // 
            // checkBox1
            // 
            this.checkBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBox1.AutoSize = false;
            this.checkBox1.Checked = false;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.checkBox1.Location = new System.Drawing.Point(9, 22);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Pushed = false;
            this.checkBox1.Size = new System.Drawing.Size(21, 25);
            this.checkBox1.SkinPath = "general/checkbox/";
            this.checkBox1.TabIndex = 0;
            this.checkBox1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.checkBox1.ThreeState = false;
            this.checkBox1.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(this.CheckBoxCheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox3);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(229, 42);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(171, 258);
            this.panel1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(400, 42);
            this.label1.TabIndex = 5;
            this.label1.Text = "Explorer Shell Integration allows you to extract files directly from popular arch" +
                "ive formats using Windows Explorer context menu and Win / Stub" +
                " file icon customization.\r\n";
            // 
            // FileAssociationsSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.Name = "FileAssociationsSettings";
            this.Size = new System.Drawing.Size(400, 300);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
