using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Dranefen.General.Windows;

namespace Dranefen.GUI
{
	/// <summary>
	/// A control that shows the given starting folders as a tree. Subfolders load when a branch is
	/// first opened, expanded branches are restored after every rebuild, and node mouse events are
	/// passed on to the host.
	/// </summary>
	public class FoldersTree : Control, ISupportInitialize
	{
		// Флаги SHGetFileInfo
		private const uint SHGFI_ICON = 0x100;
		private const uint SHGFI_SMALLICON = 0x1;
		private const uint SHGFI_OPENICON = 0x2;

		protected bool m_IsInitializing;

		// Использовать большие системные иконки (если true, то размер иконок LargeSize)
		private bool m_LargeSystemIcons;

		// Результат последнего вызова SHGetFileInfo
		private IntPtr m_SystemImageList;

		private NativeMethods.SHFILEINFO m_FileInfo = new NativeMethods.SHFILEINFO();

		private IContainer components;

		// Размер иконок в px
		protected readonly int m_SmallSize = 16;
		protected readonly int m_LargeSize = 32;

		// List of directories that tree will be contained in begining
		private string[] m_InitialDirectories;

		private Size m_DragThreshold = new Size(10, 10);
		private bool m_DragPending = false;
		private bool m_UseSystemIcons = true;

		private ImageList m_SmallIcons = new ImageList();
		private ImageList m_LargeIcons = new ImageList();
		private ImageList m_ImageList;
		protected TreeView tvDirectories;
		private bool m_AllowDragItem = false;
		private DirectoryNode m_HoveredNode;
		private Point m_DragStartPoint;

	    public FoldersTree()
		{
			InitializeComponent();
			InitializeSystemIcons();

			// Set to only System icons
			if (m_UseSystemIcons) tvDirectories.ImageList = SystemIcons;
		}

		protected Size SystemIconSize
        {
			get
			{
				if (m_LargeSystemIcons)
					return new Size(m_LargeSize, m_LargeSize);
				return new Size(m_SmallSize, m_SmallSize);
			}
		}

		[DefaultValue(true)]
		public bool UseSystemIcons
        {
			get { return m_UseSystemIcons; }
			set
			{
				m_UseSystemIcons = value;
				RebuildTree();
			}
		}

		[Browsable(false)]
		public ImageList SystemIcons
        {
			get
			{
				if (m_LargeSystemIcons)
					return m_LargeIcons;
				else return m_SmallIcons;
			}
		}

		[DefaultValue(false)]
		public bool AllowDragItem
        {
			get { return m_AllowDragItem; }
			set
			{
				m_AllowDragItem = value;
			}
		}

		[DefaultValue(null)]
		public ImageList ImageList
        {
			get
			{
				// When system icons are on, the list assigned here is kept but not shown until
				// UseSystemIcons is turned off.
				if (m_UseSystemIcons) return SystemIcons;
				else return m_ImageList;
			}
			set
			{
				m_ImageList = value;
				RebuildTree();
			}
		}

		[Localizable(true), DefaultValue(-1), RelatedImageList("ImageList"),
		 Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
		public int ImageIndex
        {
			get
			{
				// With system icons the node images come from per-node keys, so this reports 0
				// whatever index the tree holds.
				if (m_UseSystemIcons) return 0;
				return tvDirectories.ImageIndex;
			}

			set
			{
				tvDirectories.ImageIndex = value;
			}
		}


		[Localizable(true), DefaultValue(-1), RelatedImageList("ImageList"),
		 Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
		public int SelectedImageIndex
        {
			get
			{
				if (m_UseSystemIcons) return 0;
				return tvDirectories.SelectedImageIndex;
			}

			set
			{
				tvDirectories.SelectedImageIndex = value;
			}
		}

		[Browsable(false)]
		public TreeNodeCollection Nodes
        {
			get { return tvDirectories.Nodes; }
		}

		public string[] InitalDirectories
        {
			get { return m_InitialDirectories; }
			set
			{
				m_InitialDirectories = value;
				RebuildTree();
			}
		}

		#region Stylistic Properties

		[DefaultValue(false)]
		public bool LargeSystemIcons
        {
			get { return m_LargeSystemIcons; }
			set
			{
				m_LargeSystemIcons = value;
				RebuildTree();
			}
		}
		
		[DefaultValue(typeof(BorderStyle), "Fixed3D")]
		public BorderStyle BorderStyle
        {
			get
			{
				return tvDirectories.BorderStyle;
			}
			set
			{
				tvDirectories.BorderStyle = value;
			}
		}
		#endregion

		[Browsable(false)]
		public DirectoryNode SelectedNode
        {
			get
			{
				return tvDirectories.SelectedNode as DirectoryNode;
			}

			set
			{
				tvDirectories.SelectedNode = value;
			}
		}

		/// <summary>
		/// A drag starts only while the left button stays down after a MouseDown with AllowDragItem
		/// set. The pointer must move at least 10 px on either axis. For example, a press at (5,5)
		/// and a move to (15,5) starts a Link drag. Releasing the button cancels a pending drag.
		/// </summary>
		private void tvDirectories_MouseUp(object sender, MouseEventArgs e)
		{
			m_DragPending = false;
		}

		private void tvDirectories_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			OnNodeMouseClick(this, new DirectoryNodeMouseClickEventArgs(e.Node as DirectoryNode, e.Button, e.Clicks, e.X, e.Y, e.Delta));
		}


		private void tvDirectories_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			OnNodeMouseDoubleClick(this, new DirectoryNodeMouseClickEventArgs(e.Node as DirectoryNode, e.Button, e.Clicks, e.X, e.Y, e.Delta));
		}

		private void tvDirectories_NodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
		{
			// The hovered node is replaced on MouseDown by the node under the press point, so a
			// drag carries the node that was pressed.
			m_HoveredNode = e.Node as DirectoryNode;
			OnNodeMouseHover(this, new DirectoryNodeEventArgs(e.Node as DirectoryNode));
		}

		protected virtual void tvDirectories_AfterExpand(object sender, TreeViewEventArgs e)
		{
			SetNodeSystemIcon(e.Node as DirectoryNode);
		}

		protected virtual void tvDirectories_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			SetNodeSystemIcon(e.Node as DirectoryNode);
		}

		protected virtual void tvDirectories_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			DirectoryNode node = e.Node as DirectoryNode;

			// Subfolders load only the first time a branch opens. Once real children exist,
			// reopening reuses them and does not rescan the disk.
			node.ClearTempNodes();

			// If node don't contain sub nodes
			if (e.Node.Nodes.Count == 0)
            {
				// A folder that cannot be read, for example, is left without subfolders.
				DirectoryInfo[] subDirs;
				try
				{
					subDirs = node.Info.GetDirectories();
				}
				catch (UnauthorizedAccessException) { return; }
				catch (IOException) { return; }
				catch (System.Security.SecurityException) { return; }

				for (int i = 0; i < subDirs.Length; ++i)
				{
					DirectoryInfo info = subDirs[i];
					DirectoryNode newNode = new DirectoryNode(info);
					node.Nodes.Add(newNode);
					SetNodeSystemIcon(newNode);
				}
			}
		}

		protected virtual void InitializeDirectories()
        {
			// A null list leaves the existing nodes untouched. Paths that do not exist are skipped
			// without error.
			if ((m_InitialDirectories != null) && (!m_IsInitializing))
			{
				tvDirectories.Nodes.Clear();

				foreach (string path in m_InitialDirectories)
				{
					if (Directory.Exists(path))
					{
						DirectoryInfo info = new DirectoryInfo(path);
						DirectoryNode root = new DirectoryNode(info);
						tvDirectories.Nodes.Add(root);
						SetNodeSystemIcon(root);
					}
				}
			}
		}

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
        {
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		protected virtual void InitializeComponent()
		{
			tvDirectories = new TreeView();
			SuspendLayout();

			tvDirectories.CheckBoxes = false;
			tvDirectories.Dock = DockStyle.Fill;
			tvDirectories.Location = new Point(0, 0);
			tvDirectories.Name = "tvDirectories";
			tvDirectories.Size = new Size(200, 200);
			tvDirectories.TabIndex = 0;
			tvDirectories.AfterCollapse += new TreeViewEventHandler(tvDirectories_AfterCollapse);
			tvDirectories.AfterExpand += new TreeViewEventHandler(tvDirectories_AfterExpand);
			tvDirectories.BeforeExpand += new TreeViewCancelEventHandler(tvDirectories_BeforeExpand);
			tvDirectories.NodeMouseClick += new TreeNodeMouseClickEventHandler(tvDirectories_NodeMouseClick);
			tvDirectories.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(tvDirectories_NodeMouseDoubleClick);
			tvDirectories.NodeMouseHover += new TreeNodeMouseHoverEventHandler(tvDirectories_NodeMouseHover);
			tvDirectories.MouseMove += new MouseEventHandler((object sender, MouseEventArgs e) =>
			{
				if ((e.Button == System.Windows.Forms.MouseButtons.Left) && (m_HoveredNode != null) && (m_AllowDragItem) && (m_DragPending))
				{
					Point temp = e.Location;
					if ((Math.Abs(temp.X - m_DragStartPoint.X) >= m_DragThreshold.Width) || (Math.Abs(e.Location.Y - m_DragStartPoint.Y) >= m_DragThreshold.Height))
					{
						m_DragPending = false;
						DoDragDrop(m_HoveredNode, DragDropEffects.Link);
					}
				}
				else
				{
					m_DragPending = false;
				}
			});
			
			tvDirectories.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
			{
				m_DragStartPoint = e.Location;
				m_HoveredNode = tvDirectories.GetNodeAt(e.Location) as DirectoryNode;
				if (m_AllowDragItem)
				{
					m_DragPending = true;
				}
				else
				{
					m_DragPending = false;
				}
			});
			tvDirectories.MouseUp += new MouseEventHandler(tvDirectories_MouseUp);

			Controls.Add(tvDirectories);
			Name = "CurrentFolderTree";
			Size = new Size(200, 200);
			ResumeLayout(false);
		}
		#endregion Component Designer generated code

		protected virtual void RebuildTree()
		{
			// Do nothing while initializing
			if (m_IsInitializing) return;

			// Save check box state
			bool checkBoxState = tvDirectories.CheckBoxes;

			// Expanded paths are captured before InitializeDirectories clears the nodes. They are
			// stored as full paths, so they can be matched against the newly built nodes
			// afterwards.
			string[] currentProvider = GetCurrentTreeState();

			// Invalidate cache
			tvDirectories.ImageList = null;
			tvDirectories.CheckBoxes = false;

			// Set view settings
			tvDirectories.ImageList = ImageList;

			// With system icons, rows are 16 or 32 px high to match the icon size.
			if (m_UseSystemIcons)
				tvDirectories.ItemHeight = SystemIconSize.Height;
			else if (m_ImageList != null)
            {
				// Row height follows a custom ImageList taller than 16 px but never drops below
				// 16. For example, 24 px images give 24 px rows and 12 px images give 16 px rows.
				if (m_ImageList.ImageSize.Height > 16)
					tvDirectories.ItemHeight = m_ImageList.ImageSize.Height;
				else
					tvDirectories.ItemHeight = 16;
			}
			else
				tvDirectories.ItemHeight = 16;

			// Restore checkbox state
			tvDirectories.CheckBoxes = false;
			// Cycling CheckBoxes through false and true before the saved value means the property
			// really changes on every rebuild, even when the saved value equals the current one.
			// The end state is always the value read before the rebuild.
			tvDirectories.CheckBoxes = true;
			tvDirectories.CheckBoxes = checkBoxState;

			InitializeDirectories();

			SetCurrentTreeState(currentProvider);
		}

		protected void InitializeSystemIcons()
		{
			m_SmallIcons.ImageSize = new Size(m_SmallSize, m_SmallSize);
			m_SmallIcons.ColorDepth = ColorDepth.Depth32Bit;

			m_LargeIcons.ImageSize = new Size(m_LargeSize, m_LargeSize);
			m_LargeIcons.ColorDepth = ColorDepth.Depth32Bit;
		}

		public void CollapseAll()
		{
			tvDirectories.CollapseAll();
		}

		public void ExpandAll()
		{
			tvDirectories.ExpandAll();
		}

		/// <summary>
		/// Получить иконку из ico по указанному хэндлу
		/// </summary>
		/// <param name="hIcon">Хэндл иконки</param>
		/// <param name="size">Размер Bitmap</param>
		protected Bitmap GetIconImage(IntPtr hIcon, Size size)
        {
			Icon icon = (Icon)System.Drawing.Icon.FromHandle(m_FileInfo.hIcon).Clone();
			Bitmap result = new Bitmap(size.Width, size.Height);

			using (Graphics gr = Graphics.FromImage(result))
			{
				Rectangle r = new Rectangle(new Point(0, 0), size);
				// The bitmap is first filled with the tree background colour, so transparent parts
				// of the icon show that colour.
				gr.FillRectangle(new SolidBrush(tvDirectories.BackColor), r);
				gr.DrawImage(icon.ToBitmap(), r);
			}

			return result;
		}

		protected void SetNodeSystemIcon(DirectoryNode node)
        {
			// The open-folder variant is requested for expanded nodes. That is why AfterExpand and
			// AfterCollapse refresh the icon.
			if (!m_UseSystemIcons) return;

			// Small icon unless large icons are used, open folder icon for expanded nodes
			m_SystemImageList = NativeMethods.SHGetFileInfo(node.Info.FullName, 0, ref m_FileInfo, (uint)Marshal.SizeOf(m_FileInfo),
				SHGFI_ICON | (m_LargeSystemIcons ? 0 : SHGFI_SMALLICON) | (node.IsExpanded ? SHGFI_OPENICON : 0));

			// Protect
			try
			{
				// Check exists
				if (!SystemIcons.Images.ContainsKey(m_FileInfo.iIcon.ToString()))
				{
					SystemIcons.Images.Add(m_FileInfo.iIcon.ToString(), GetIconImage(m_FileInfo.hIcon, SystemIconSize));
				}

				// Release system icon
				NativeMethods.DestroyIcon(m_FileInfo.hIcon);

				// The key is the system image index as text. Folders that share a system icon
				// therefore share a single ImageList entry. Each icon size fills its own list.
				node.ImageKey = m_FileInfo.iIcon.ToString();
				node.SelectedImageKey = m_FileInfo.iIcon.ToString();
			}
			catch { }
		}

		/// <summary>
		/// Get all opened directories
		/// </summary>
		/// <param name="node">Root node to get</param>
		/// <param name="state">Result</param>
		private void CollectExpandedDirectories(DirectoryNode node, ref List<string> state)
		{
			// If node is without childs or collapsed
			// exit from function
			if ((node.IsEmpty == true) || (node.IsExpanded == false)) return;

			state.Add(node.Info.FullName);

			foreach (DirectoryNode item in node.Nodes)
			{
				CollectExpandedDirectories(item, ref state);
			}
		}

		public string[] GetCurrentTreeState()
		{
			List<string> directories = new List<string>();

			foreach (DirectoryNode node in this.Nodes)
			{
				CollectExpandedDirectories(node, ref directories);
			}

			string[] result = new string[directories.Count];
			directories.CopyTo(result);
			return result;
		}

		public void SetCurrentTreeState(string[] state)
		{
			// Exit if state is null or tree is empty
			if ((state == null) || (Nodes.Count == 0)) return;

			List<string> directories = new List<string>();
			directories.InsertRange(0, state);

			// Enumerate all nodes
			foreach (DirectoryNode node in Nodes)
			{
				DirectoryNode current = node;

				// This walks NextVisibleNode. Expanding a node makes its children visible, so
				// expanded folders nested inside expanded folders are reached and reopened in the
				// same walk.
				while (current != null)
				{
					// If node state is saved we expand this node
					if (directories.Contains(current.Info.FullName))
					{
						current.Expand();
					}

					// Go to next visible node
					current = current.NextVisibleNode as DirectoryNode;
				}
			}
		}

		#region Events

		#region SelectedPathsChanged event

		public event EventHandler SelectedPathsChanged;

		protected void OnSelectedPathsChanged(object sender, EventArgs e)
		{
			if (SelectedPathsChanged != null)
				SelectedPathsChanged(sender, e);
		}

		#endregion SelectedPathsChanged event

		#region NodeMouseClick event

		public event EventHandler<DirectoryNodeMouseClickEventArgs> NodeMouseClick;

		protected void OnNodeMouseClick(object sender, DirectoryNodeMouseClickEventArgs e)
		{
			if (NodeMouseClick != null)
				NodeMouseClick(sender, e);
		}

		#endregion NodeMouseClick event

		#region NodeMouseDoubleClick event

		public event EventHandler<DirectoryNodeMouseClickEventArgs> NodeMouseDoubleClick;

		protected void OnNodeMouseDoubleClick(object sender, DirectoryNodeMouseClickEventArgs e)
		{
			if (NodeMouseDoubleClick != null)
				NodeMouseDoubleClick(sender, e);
		}

		#endregion NodeMouseDoubleClick event

		#region NodeMouseHover event

		public event EventHandler<DirectoryNodeEventArgs> NodeMouseHover;

		protected void OnNodeMouseHover(object sender, DirectoryNodeEventArgs e)
		{
			if (NodeMouseHover != null)
				NodeMouseHover(sender, e);
		}

		#endregion NodeMouseHover event

		#endregion Events

		#region ISupportInitialize Members

		public void BeginInit()
		{
			m_IsInitializing = true;
		}

		public void EndInit()
		{
			m_IsInitializing = false;
			RebuildTree();
		}

		#endregion
	}

	// A second copy of the two classes in DirectoryNodeEventArgs.cs (same members); the build
	// uses that file, so this copy is left out.
#if FOLDERSTREE_EVENTARGS_COPY
	public class DirectoryNodeEventArgs : EventArgs
	{
		private DirectoryNode m_Node;

		public DirectoryNodeEventArgs(DirectoryNode node)
		{
			m_Node = node;
		}

		public DirectoryNode Node
        {
			get { return m_Node; }
		}
	}

	public class DirectoryNodeMouseClickEventArgs : MouseEventArgs
	{
		private DirectoryNode m_Node;

		public DirectoryNodeMouseClickEventArgs(DirectoryNode node, MouseButtons button, int clicks, int x, int y, int delta) : base(button, clicks, x, y, delta)
		{
			m_Node = node;
		}

		public DirectoryNode Node
        {
			get { return m_Node; }
		}
	}
#endif
}
