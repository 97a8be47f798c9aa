/*
 * Builds a shell context-menu handler that takes the file-drop selection the shell passes in and
 * sorts its paths into files with supported extensions and folders. It then builds a product
 * submenu of commands that fit that mix, and starts the product's executable with formatted
 * arguments when the user picks a command. Initialize stores the drop handle. QueryContextMenu
 * re-reads the selection, records its kind and fills m_CommandsMap with offset-to-command pairs.
 * InvokeCommand and GetCommandString later route on that stored kind and map, so they depend on
 * QueryContextMenu having run first. Derived classes supply the executable name, submenu title,
 * icon, registry key and the Commands mask that decides which items appear.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using System.Text;
using Dranefen.General;

namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// Abstract base that implements both shell interfaces itself. State left by the latest
    /// Initialize and QueryContextMenu calls (drop handle, selection kind, file and folder lists,
    /// command map) is what the later invoke and help-text calls read.
    /// </summary>
    public abstract class DranefenContextMenu : IContextMenu, IShellExtInit
    {
        #region Constructor

        /// <summary>
        /// Runs for each derived instance; the only work is building the handler key path from the
        /// concrete class's GUID.
        /// </summary>
        public DranefenContextMenu()
        {
            // GetType() returns the runtime derived type, so the GUID comes from the concrete
            // subclass, not from this abstract class.
            Guid t = this.GetType().GUID;
            // Guid.ToString() uses the default hyphenated format without braces, so the path ends
            // in a bare GUID string.
            m_Template = @"SOFTWARE\Classes\*\shellex\ContextMenuHandlers\" + t.ToString();
        }

        #endregion

        #region Resources

        /// <summary>
        /// Registry path of the context-menu handler key for all file types, ending in the concrete
        /// class GUID. It is built once in the constructor.
        /// </summary>
        private string m_Template;

        /// <summary>
        /// Cache for the install folder read from the registry; ApplicationLocation fills it on
        /// first use and re-reads it while it is null or empty.
        /// </summary>
        private string m_ApplicationLocation;

        /// <summary>
        /// COM data object wrapped from the pointer the shell passes to Initialize; it stays null
        /// when that pointer is zero.
        /// </summary>
        private IDataObject m_DataObject;

        /// <summary>
        /// Global memory handle of the file-drop data taken from the data object. Zero means no
        /// selection was obtained, and QueryContextMenu then adds no items.
        /// </summary>
        private uint m_DataObjectDataHandle;

        /// <summary>
        /// Selection category from the last ReadSelectedFilesOrFolders run. The menu builder, the
        /// invoke router and the help-text router all switch on it.
        /// </summary>
        private SelectionKind m_SelectionKind;

        /// <summary>
        /// Target icon size for scaling in GetTransparentBitmapPtr. It is declared above the bitmap
        /// fields on purpose: static initializers run in textual order, and if it were moved below
        /// them the bitmaps would be built while it was still an empty size.
        /// </summary>
        private static readonly Size m_Size = new Size(12, 12);

        /// <summary>
        /// Each static bitmap handle is created once, when the type is initialized, by composing
        /// the resource image onto the menu background colour. The handles then live as long as the
        /// type does.
        /// </summary>
        private static readonly IntPtr m_SlideshowBmp = GetTransparentBitmapPtr(ShellExtensions.Resources.play);

        private static readonly IntPtr m_BackupBmp = GetTransparentBitmapPtr(ShellExtensions.Resources.floppy);

        private static readonly IntPtr m_EditBmp = GetTransparentBitmapPtr(ShellExtensions.Resources.paint_can);

        private static readonly IntPtr m_PreviewBmp = GetTransparentBitmapPtr(ShellExtensions.Resources.magnifier_zoom_in);

        private static readonly IntPtr m_PrintBmp = GetTransparentBitmapPtr(ShellExtensions.Resources.print);

        private static readonly IntPtr m_ShareBmp = GetTransparentBitmapPtr(ShellExtensions.Resources.share);

        private static readonly IntPtr m_SendBmp = GetTransparentBitmapPtr(ShellExtensions.Resources.mail_send);

        private static readonly IntPtr m_MergeBmp = GetTransparentBitmapPtr(ShellExtensions.Resources.page_white_stack);

        private static readonly IntPtr m_QuickBmp = GetTransparentBitmapPtr(ShellExtensions.Resources.lightning);

        #endregion

        #region IShellExtInit Members

        /// <summary>
        /// Called by the shell before the menu is queried. It asks the data object for the
        /// file-drop list in global memory and keeps only the resulting handle for later
        /// enumeration.
        /// </summary>
        int IShellExtInit.Initialize(IntPtr pidlFolder, IntPtr pDataObject, uint hKeyProgID)
        {
            // Any failure while wrapping the object or fetching the data is swallowed. The method
            // still reports success, and m_DataObjectDataHandle then keeps whatever it held
            // before.
            try
            {
                // Something wrong?
                if (pDataObject == IntPtr.Zero)
                    m_DataObject = null;
                else
                {
                    // Get the IDataObject interface
                    m_DataObject = (IDataObject)Marshal.GetObjectForIUnknown(pDataObject);
                    // Defines the format,medium use for the transfer data
                    FORMATETC format = new FORMATETC();
                    // The request is for file-drop format, content aspect, every item (lindex -1),
                    // no target device, delivered as an HGLOBAL. This is the medium whose handle
                    // the drag-query calls read later.
                    format.cfFormat = CLIPFORMAT.CF_HDROP; 
                    format.ptd = 0;
                    format.dwAspect = DVASPECT.DVASPECT_CONTENT;
                    format.lindex = -1;
                    format.tymed = TYMED.TYMED_HGLOBAL;
                    STGMEDIUM medium = new STGMEDIUM();
                    // Get the data
                    m_DataObject.GetData(ref format, ref medium);
                    // Only the HGLOBAL is stored. The medium is not released here, so the handle
                    // stays readable for QueryContextMenu and ReadSelectedFilesOrFolders.
                    m_DataObjectDataHandle = medium.hGlobal;
                }
            }
            catch (Exception) { }

            // Always returns zero (success), even when no data was obtained. The zero handle check
            // in QueryContextMenu is what stops an empty menu from being built.
            return 0; 
        }

        #endregion

        #region IContextMenu Members

        /// <summary>
        /// Builds the product submenu at the top of the shell menu. It returns the next unused
        /// command offset, which the shell uses to reserve that many ids starting at idCmdFirst.
        /// </summary>
        int IContextMenu.QueryContextMenu(HMenu hMenu, int indexMenu, int idCmdFirst, int idCmdLast, CMF uFlags)
        {
            // Without a drop handle nothing is added and zero is returned, so the shell reserves
            // no ids.
            if (m_DataObjectDataHandle != 0)
            {
                // First command ID
                int cmdId = 1;

                // Items are added unless the shell asks only for the default item, only verbs or
                // no verbs. The explore flag overrides those restrictions.
                if ((uFlags & (CMF.CMF_DEFAULTONLY | CMF.CMF_VERBSONLY | CMF.CMF_NOVERBS)) == 0 || (uFlags & CMF.CMF_EXPLORE) != 0)
                {
                    // The selection is read fresh on every query, so a later invoke uses the lists
                    // and kind from the most recent menu shown.
                    ReadSelectedFilesOrFolders();
                    // The map must be cleared before offsets restart at 1. Otherwise
                    // Dictionary.Add would throw on the first repeated key when a second query
                    // runs on the same instance.
                    m_CommandsMap.Clear();

                    // Create the popup menu
                    HMenu pSubMenu = API.CreatePopupMenu();

                    // Add the available commands according the counter
                    switch (m_SelectionKind)
                    {
                        // None covers three cases: no items, an item that is neither a file nor a
                        // folder, or only files with unsupported extensions. In all of them the
                        // submenu still gets the single launch item.
                        case SelectionKind.None:
                            AddNoSelectionCommands(ref hMenu, idCmdFirst, ref cmdId, ref pSubMenu);
                            break;

                        case SelectionKind.OneFile:
                            AddOneFileCommands(ref hMenu, idCmdFirst, ref cmdId, ref pSubMenu);
                            break;

                        case SelectionKind.SomeFiles:
                            AddSomeFilesCommands(ref hMenu, idCmdFirst, ref cmdId, ref pSubMenu);
                            break;

                        case SelectionKind.OneFolder:
                            AddOneFolderCommands(ref hMenu, idCmdFirst, ref cmdId, ref pSubMenu);
                            break;

                        case SelectionKind.SomeFolders:
                            AddSomeFoldersCommands(ref hMenu, idCmdFirst, ref cmdId, ref pSubMenu);
                            break;

                        case SelectionKind.FilesAndFolders:
                            AddMixedCommands(ref hMenu, idCmdFirst, ref cmdId, ref pSubMenu);
                            break;

                        default:
                            break;
                    }
                    // Add the submenu
                    API.InsertMenu(hMenu, 0, MFMENU.MF_BYPOSITION | MFMENU.MF_POPUP, pSubMenu.handle, ProductName);

                    // Add bitmap to the menu items
                    API.SetMenuItemBitmaps(hMenu, IntPtr.Zero, MFPOS.MF_BYPOSITION, ProductIcon, ProductIcon);
                }

                // cmdId started at 1 and went up once per added item. With n items the offsets are
                // 1..n and the return value is n+1. Example: one supported file with every command
                // enabled gives 7 regular plus 16 quick items, so cmdId ends at 24. When the flag
                // check fails, 1 is returned with nothing added.
                return cmdId; 
            }
            return 0;
        }

        /// <summary>
        /// Runs the command the user picked. It reads the command offset from the invoke structure
        /// and dispatches on the selection kind stored by the last QueryContextMenu.
        /// </summary>
        void IContextMenu.InvokeCommand(IntPtr pInfo)
        {
            // Every failure, such as a verb that is not a key in m_CommandsMap, a registry lookup
            // error or a process start error, is swallowed, so the shell sees no error.
            try
            {
                // The structure is copied out of unmanaged memory. Its verb field is then used as
                // an integer offset into m_CommandsMap by every per-kind handler.
                INVOKECOMMANDINFO info = (INVOKECOMMANDINFO)Marshal.PtrToStructure(pInfo, typeof(INVOKECOMMANDINFO));

                // Kinds that are not listed do nothing; the six values cover every SelectionKind
                // member.
                switch (m_SelectionKind)
                {
                    case SelectionKind.None:
                        NoSelectionCommand(ref info);
                        break;

                    case SelectionKind.OneFile:
                        OneFileCommand(ref info);
                        break;

                    case SelectionKind.SomeFiles:
                        SomeFilesCommand(ref info);
                        break;

                    case SelectionKind.OneFolder:
                        OneFolderCommand(ref info);
                        break;

                    case SelectionKind.SomeFolders:
                        SomeFoldersCommand(ref info);
                        break;

                    case SelectionKind.FilesAndFolders:
                        MixedCommand(ref info);
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Supplies status-bar help text for a command offset. Only the two help-text request types
        /// are handled; any other uType leaves pszName untouched.
        /// </summary>
        void IContextMenu.GetCommandString(int idCmd, uint uType, int pwReserved, IntPtr pszName, int cchMax)
        {
            // The cast lets the ANSI and wide help-text requests share one body through the
            // fall-through from HELPTEXTA.
            switch ((GCS)uType)
            {
                // command help text
                case GCS.HELPTEXTA:
                case GCS.HELPTEXTW:
                    // The wide form is chosen by testing the UNICODE bit in the raw request value,
                    // not by which case label matched.
                    bool ReturnUnicode = ((uType & (uint)GCS.UNICODE) != 0);
                    // The per-kind helpers look idCmd up in m_CommandsMap without a guard. An
                    // offset not added by the last query throws out of this method, because it has
                    // no catch.
                    switch (m_SelectionKind)
                    {
                        case SelectionKind.None:
                            NoSelectionCommandString(idCmd, ref pszName, cchMax, ReturnUnicode);
                            break;

                        case SelectionKind.OneFile:
                            OneFileCommandString(idCmd, ref pszName, cchMax, ReturnUnicode);
                            break;

                        case SelectionKind.SomeFiles:
                            SomeFilesCommandString(idCmd, ref pszName, cchMax, ReturnUnicode);
                            break;

                        case SelectionKind.OneFolder:
                            OneFolderCommandString(idCmd, ref pszName, cchMax, ReturnUnicode);
                            break;

                        case SelectionKind.SomeFolders:
                            SomeFoldersCommandString(idCmd, ref pszName, cchMax, ReturnUnicode);
                            break;

                        case SelectionKind.FilesAndFolders:
                            MixedCommandString(idCmd, ref pszName, cchMax, ReturnUnicode);
                            break;
                    }
                    break;
            }
        }

        #endregion

        #region Methods to extend, if needed, in the derived classes

        #region DllRegisterServer & DllUnregisterServer methods

        
        /// <summary>
        /// The ComRegisterFunction attribute makes this run during COM registration of the
        /// assembly; its body does nothing with the key it receives.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterServer(string registryKey)
        {
        }

        /// <summary>
        /// Counterpart run during COM unregistration; the body likewise does nothing.
        /// </summary>
        [ComUnregisterFunction]
        public static void UnregisterServer(string registryKey)
        {
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// With no usable selection, the submenu gets one item only: the launch command with a
        /// literal title and the product icon.
        /// </summary>
        private void AddNoSelectionCommands(ref HMenu hMenu, int idCmdFirst, ref int cmdId, ref HMenu pSubMenu)
        {
            AddMenuItem(SupportedCommands.LaunchProgram, idCmdFirst, ref cmdId, ref pSubMenu,
                "Abrir con Dranefen", ProductIcon);
        }

        /// <summary>
        /// Single-file menu: seven regular commands, with a slideshow title specific to starting
        /// from one file, plus the quick-command submenu. Each item appears only if the Commands
        /// mask allows it.
        /// </summary>
        private void AddOneFileCommands(ref HMenu hMenu, int idCmdFirst, ref int cmdId, ref HMenu pSubMenu)
        {
            AddMenuItem(SupportedCommands.BeginSlideshow, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.BeginSlideshowFromFileMenuTitle, m_SlideshowBmp);
            AddMenuItem(SupportedCommands.Preview, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.PreviewMenuTitle, m_PreviewBmp);
            AddMenuItem(SupportedCommands.Print, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.PrintMenuTitle, m_PrintBmp);
            AddMenuItem(SupportedCommands.Edit, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.EditMenuTitle, m_EditBmp);
            AddMenuItem(SupportedCommands.Share, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.ShareMenuTitle, m_ShareBmp);
            AddMenuItem(SupportedCommands.Send, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.SendMenuTitle, m_SendBmp);
            AddMenuItem(SupportedCommands.Backup, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.BackupMenuTitle, m_BackupBmp);
            // The quick commands submenu is inserted at position 8 of the product submenu, which
            // appends it after the regular commands. Its bitmap is set on the last item.
            AddQuickCommands(ref pSubMenu, idCmdFirst, ref cmdId, 8);

        }

        /// <summary>
        /// The menu for several files has the same shape as the folder and mixed menus. Merge
        /// replaces Edit, and the generic slideshow title is used.
        /// </summary>
        private void AddSomeFilesCommands(ref HMenu hMenu, int idCmdFirst, ref int cmdId, ref HMenu pSubMenu)
        {
            AddMenuItem(SupportedCommands.BeginSlideshow, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.BeginSlideshowMenuTitle, m_SlideshowBmp);
            AddMenuItem(SupportedCommands.Preview, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.PreviewMenuTitle, m_PreviewBmp);
            AddMenuItem(SupportedCommands.Print, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.PrintMenuTitle, m_PrintBmp);
            AddMenuItem(SupportedCommands.Share, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.ShareMenuTitle, m_ShareBmp);
            AddMenuItem(SupportedCommands.Send, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.SendMenuTitle, m_SendBmp);
            AddMenuItem(SupportedCommands.Merge, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.MergeMenuTitle, m_MergeBmp);
            AddMenuItem(SupportedCommands.Backup, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.BackupMenuTitle, m_BackupBmp);
            // Position 8 is past the last regular item whenever all seven were added, so the quick
            // submenu lands at the end. Fewer items also leave it at the end.
            AddQuickCommands(ref pSubMenu, idCmdFirst, ref cmdId, 8);
        }

        /// <summary>
        /// Single-folder menu: the same seven commands and titles as the multi-file case, then the
        /// quick submenu.
        /// </summary>
        private void AddOneFolderCommands(ref HMenu hMenu, int idCmdFirst, ref int cmdId, ref HMenu pSubMenu)
        {
            AddMenuItem(SupportedCommands.BeginSlideshow, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.BeginSlideshowMenuTitle, m_SlideshowBmp);
            AddMenuItem(SupportedCommands.Preview, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.PreviewMenuTitle, m_PreviewBmp);
            AddMenuItem(SupportedCommands.Print, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.PrintMenuTitle, m_PrintBmp);
            AddMenuItem(SupportedCommands.Share, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.ShareMenuTitle, m_ShareBmp);
            AddMenuItem(SupportedCommands.Send, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.SendMenuTitle, m_SendBmp);
            AddMenuItem(SupportedCommands.Merge, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.MergeMenuTitle, m_MergeBmp);
            AddMenuItem(SupportedCommands.Backup, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.BackupMenuTitle, m_BackupBmp);
            AddQuickCommands(ref pSubMenu, idCmdFirst, ref cmdId, 8);
        }

        /// <summary>
        /// The menu for several folders is identical to the single-folder menu; only the help texts
        /// and invoke arguments differ by kind.
        /// </summary>
        private void AddSomeFoldersCommands(ref HMenu hMenu, int idCmdFirst, ref int cmdId, ref HMenu pSubMenu)
        {
            AddMenuItem(SupportedCommands.BeginSlideshow, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.BeginSlideshowMenuTitle, m_SlideshowBmp);
            AddMenuItem(SupportedCommands.Preview, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.PreviewMenuTitle, m_PreviewBmp);
            AddMenuItem(SupportedCommands.Print, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.PrintMenuTitle, m_PrintBmp);
            AddMenuItem(SupportedCommands.Share, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.ShareMenuTitle, m_ShareBmp);
            AddMenuItem(SupportedCommands.Send, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.SendMenuTitle, m_SendBmp);
            AddMenuItem(SupportedCommands.Merge, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.MergeMenuTitle, m_MergeBmp);
            AddMenuItem(SupportedCommands.Backup, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.BackupMenuTitle, m_BackupBmp);
            AddQuickCommands(ref pSubMenu, idCmdFirst, ref cmdId, 8);
        }

        /// <summary>
        /// The mixed files-and-folders menu uses the same seven commands, and the routing for help
        /// and invoke differs as for the other kinds.
        /// </summary>
        private void AddMixedCommands(ref HMenu hMenu, int idCmdFirst, ref int cmdId, ref HMenu pSubMenu)
        {
            AddMenuItem(SupportedCommands.BeginSlideshow, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.BeginSlideshowMenuTitle, m_SlideshowBmp);
            AddMenuItem(SupportedCommands.Preview, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.PreviewMenuTitle, m_PreviewBmp);
            AddMenuItem(SupportedCommands.Print, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.PrintMenuTitle, m_PrintBmp);
            AddMenuItem(SupportedCommands.Share, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.ShareMenuTitle, m_ShareBmp);
            AddMenuItem(SupportedCommands.Send, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.SendMenuTitle, m_SendBmp);
            AddMenuItem(SupportedCommands.Merge, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.MergeMenuTitle, m_MergeBmp);
            AddMenuItem(SupportedCommands.Backup, idCmdFirst, ref cmdId, ref pSubMenu,
                ShellExtensions.Resources.BackupMenuTitle, m_BackupBmp);
            AddQuickCommands(ref pSubMenu, idCmdFirst, ref cmdId, 8);

        }

        /// <summary>
        /// Builds the nested quick-command submenu. Each group (resize, rotate, flip, fix) gets its
        /// own popup only when at least one bit of that group is enabled. Convert is a plain item,
        /// and the whole submenu is inserted into pSubMenu.
        /// </summary>
        private void AddQuickCommands(ref HMenu pSubMenu, int idCmdFirst, ref int cmdId, int indexMenu)
        {
            // Only if the quick commands are supported
            if (!IsSupported(SupportedCommands.QuickCommands))
                return;

            // Offsets keep counting from the shared cmdId, so quick-command ids follow the regular
            // items without gaps. Map keys stay unique within one query.
            HMenu pQuickMenu = API.CreatePopupMenu();

            // Add resize commands and its submenu
            if (IsSupported(SupportedCommands.ResizeCommands))
            {
                // Every resize item goes through the bitmap-less AddMenuItem overload, so
                // quick-command items carry no per-item icons.
                HMenu pResizeMenu = API.CreatePopupMenu();
                AddMenuItem(SupportedCommands.Fit800x600, idCmdFirst, ref cmdId, ref pResizeMenu, Dranefen.ShellExtensions.Resources.Fit800x600MenuTitle);
                AddMenuItem(SupportedCommands.Fit1024x768, idCmdFirst, ref cmdId, ref pResizeMenu, Dranefen.ShellExtensions.Resources.Fit1024x768MenuTitle);
                AddMenuItem(SupportedCommands.Fit1280x960, idCmdFirst, ref cmdId, ref pResizeMenu, Dranefen.ShellExtensions.Resources.Fit1280x960MenuTitle);
                AddMenuItem(SupportedCommands.Fit1600x1200, idCmdFirst, ref cmdId, ref pResizeMenu, Dranefen.ShellExtensions.Resources.Fit1600x1200MenuTitle);
                AddMenuItem(SupportedCommands.Fit1920x1440, idCmdFirst, ref cmdId, ref pResizeMenu, Dranefen.ShellExtensions.Resources.Fit1920x1440MenuTitle);
                AddMenuItem(SupportedCommands.FitCustom, idCmdFirst, ref cmdId, ref pResizeMenu, Dranefen.ShellExtensions.Resources.FitCustomMenuTitle);
                AddMenuItem(SupportedCommands.ReduceSize50, idCmdFirst, ref cmdId, ref pResizeMenu, Dranefen.ShellExtensions.Resources.ReduceSize50MenuTitle);
                AddMenuItem(SupportedCommands.IncreaseSize100, idCmdFirst, ref cmdId, ref pResizeMenu, Dranefen.ShellExtensions.Resources.IncreaseSize100MenuTitle);

                // Inserting at indexMenu (8) into a quick menu that has fewer entries places each
                // group after the previous one. The order is resize, rotate, flip, fix, then
                // Convert. This popup title is a literal string, unlike the flip and fix titles,
                // which come from resources.
                API.InsertMenu(pQuickMenu, indexMenu, MFMENU.MF_BYPOSITION | MFMENU.MF_POPUP, pResizeMenu.handle, "Redimensionar");
            }

            // Add rotate commands and its submenu
            if (IsSupported(SupportedCommands.RotateCommands))
            {
                HMenu pRotateMenu = API.CreatePopupMenu();
                AddMenuItem(SupportedCommands.RotateClockwise, idCmdFirst, ref cmdId, ref pRotateMenu, Dranefen.ShellExtensions.Resources.RotateClockwiseMenuTitle);
                AddMenuItem(SupportedCommands.RotateCounterclockwise, idCmdFirst, ref cmdId, ref pRotateMenu, Dranefen.ShellExtensions.Resources.RotateCounterclockwiseMenuTitle);

                // The rotate popup also has a literal title and lands after the resize popup when
                // both are present.
                API.InsertMenu(pQuickMenu, indexMenu, MFMENU.MF_BYPOSITION | MFMENU.MF_POPUP, pRotateMenu.handle, "Rotar");
            }

            // Add flip commands and its submenu
            if (IsSupported(SupportedCommands.FlipCommands))
            {
                HMenu pFlipMenu = API.CreatePopupMenu();
                AddMenuItem(SupportedCommands.FlipHorizontaly, idCmdFirst, ref cmdId, ref pFlipMenu, Dranefen.ShellExtensions.Resources.FlipHorizontalyMenuTitle);
                AddMenuItem(SupportedCommands.FlipVerticaly, idCmdFirst, ref cmdId, ref pFlipMenu, Dranefen.ShellExtensions.Resources.FlipVerticalyMenuTitle);

                // Flip and fix use resource strings for their popup titles.
                API.InsertMenu(pQuickMenu, indexMenu, MFMENU.MF_BYPOSITION | MFMENU.MF_POPUP, pFlipMenu.handle, Dranefen.ShellExtensions.Resources.FlipMenuTitle);
            }

            // Add fix commands and its submenu
            if (IsSupported(SupportedCommands.FixCommands))
            {
                HMenu pFixMenu = API.CreatePopupMenu();
                AddMenuItem(SupportedCommands.FixBrightness, idCmdFirst, ref cmdId, ref pFixMenu, Dranefen.ShellExtensions.Resources.FixBrightnessMenuTitle);
                AddMenuItem(SupportedCommands.FixLevels, idCmdFirst, ref cmdId, ref pFixMenu, Dranefen.ShellExtensions.Resources.FixLevelsMenuTitle);
                AddMenuItem(SupportedCommands.RemoveNoise, idCmdFirst, ref cmdId, ref pFixMenu, Dranefen.ShellExtensions.Resources.RemoveNoiseMenuTitle);

                API.InsertMenu(pQuickMenu, indexMenu, MFMENU.MF_BYPOSITION | MFMENU.MF_POPUP, pFixMenu.handle, Dranefen.ShellExtensions.Resources.FixMenuTitle);
            }

            // Convert is appended directly to the quick menu, after any group popups, rather than
            // nested in its own popup.
            if (IsSupported(SupportedCommands.Convert))
            {
                AddMenuItem(SupportedCommands.Convert, idCmdFirst, ref cmdId, ref pQuickMenu, Dranefen.ShellExtensions.Resources.ConvertMenuTitle);
            }

            // The quick submenu is inserted even if every group inside was skipped, as long as
            // some quick bit passed the first check. Example: a mask with only Convert still shows
            // the quick submenu holding just the Convert item.
            API.InsertMenu(pSubMenu, indexMenu, MFMENU.MF_BYPOSITION | MFMENU.MF_POPUP, pQuickMenu.handle, ShellExtensions.Resources.QuickCommandsMenuTitle);
            // A position past the end appends, so the quick submenu is the last item of pSubMenu.
            API.SetMenuItemBitmaps(pSubMenu, new IntPtr(API.GetMenuItemCount(pSubMenu) - 1), MFPOS.MF_BYPOSITION, m_QuickBmp, m_QuickBmp);
        }

        /// <summary>
        /// Help text when there is no usable selection; only the launch command has a text, so any
        /// other mapped command leaves the buffer untouched.
        /// </summary>
        private void NoSelectionCommandString(int idCmd, ref IntPtr pszName, int cchMax, bool ReturnUnicode)
        {
            SupportedCommands command = m_CommandsMap[idCmd];

            if (command == SupportedCommands.LaunchProgram)
            {
                CopyString(Resources.LaunchProgramNoSelectionDesc, ReturnUnicode, ref pszName, cchMax);
            }
        }

        /// <summary>
        /// Help texts for a single file, built from the file name only (Path.GetFileName) inserted
        /// into each resource format.
        /// </summary>
        private void OneFileCommandString(int idCmd, ref IntPtr pszName, int cchMax, bool ReturnUnicode)
        {
            // BeginSlideshow has no case in this switch, so it reaches the default branch.
            // AddCommandStringInfo has no case for it either, so nothing is written for that item.
            SupportedCommands command = m_CommandsMap[idCmd];

            switch (command)
            {
                case SupportedCommands.LaunchProgram:
                    CopyString(Resources.LaunchProgramDesc, ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Preview:
                    CopyString(string.Format(Resources.PreviewCommandDesc, Path.GetFileName(m_Files[0])), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Print:
                    CopyString(string.Format(Resources.PrintCommandDesc, Path.GetFileName(m_Files[0])), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Edit:
                    CopyString(string.Format(Resources.EditCommandDesc, Path.GetFileName(m_Files[0])), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Share:
                    CopyString(string.Format(Resources.ShareCommandDesc, Path.GetFileName(m_Files[0])), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Send:
                    CopyString(string.Format(Resources.SendCommandDesc, Path.GetFileName(m_Files[0])), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Backup:
                    CopyString(string.Format(Resources.BackupCommandDesc, Path.GetFileName(m_Files[0])), ReturnUnicode, ref pszName, cchMax);
                    break;
                default:
                    // Quick commands get a generic sentence about the file, and
                    // AddCommandStringInfo inserts that sentence as the {0} argument of each quick
                    // command's description.
                    AddCommandStringInfo(command, idCmd, ref pszName, ReturnUnicode, cchMax,
                        string.Format("Hacer cosas con el archivo {0}", Path.GetFileName(m_Files[0])));
                        break;
            }
        }

        /// <summary>
        /// Help texts for several files insert the count of accepted files, not their names.
        /// Example: three supported JPEGs give a format argument of 3.
        /// </summary>
        private void SomeFilesCommandString(int idCmd, ref IntPtr pszName, int cchMax, bool ReturnUnicode)
        {
            SupportedCommands command = m_CommandsMap[idCmd];

            switch (command)
            {
                case SupportedCommands.BeginSlideshow:
                    // m_Files.Count only counts files that passed CheckExtension, so a selection
                    // of three files where one has an unsupported extension reports 2.
                    CopyString(string.Format(Resources.BeginSlideshowTheseCommandDesc, m_Files.Count), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Preview:
                    CopyString(string.Format(Resources.PreviewTheseCommandDesc, m_Files.Count), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Print:
                    CopyString(string.Format(Resources.PrintTheseCommandDesc, m_Files.Count), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Share:
                    CopyString(string.Format(Resources.ShareTheseCommandDesc, m_Files.Count), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Send:
                    CopyString(string.Format(Resources.SendTheseCommandDesc, m_Files.Count), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Merge:
                    CopyString(string.Format(Resources.MergeTheseCommandDesc, m_Files.Count), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Backup:
                    CopyString(string.Format(Resources.BackupTheseCommandDesc, m_Files.Count), ReturnUnicode, ref pszName, cchMax);
                    break;
                default:
                    // The generic multi-file sentence includes the same count and becomes the
                    // argument for the quick-command description.
                    AddCommandStringInfo(command, idCmd, ref pszName, ReturnUnicode, cchMax,
                        string.Format("Hacer cosas con los {0} archivos seleccionados", m_Files.Count));
                    break;
            }
        }

        /// <summary>
        /// Help texts for a single folder use the folder's full path, not just its last segment as
        /// the file case does.
        /// </summary>
        private void OneFolderCommandString(int idCmd, ref IntPtr pszName, int cchMax, bool ReturnUnicode)
        {
            SupportedCommands command = m_CommandsMap[idCmd];

            switch (command)
            {
                case SupportedCommands.BeginSlideshow:
                    CopyString(string.Format(Resources.BeginSlideshowCommandDesc, m_Folders[0]), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Preview:
                    // Preview for a folder reuses the single-file preview format, with the folder
                    // path as the argument.
                    CopyString(string.Format(Resources.PreviewCommandDesc, m_Folders[0]), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Print:
                    CopyString(string.Format(Resources.PrintFolderCommandDesc, m_Folders[0]), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Share:
                    CopyString(string.Format(Resources.ShareFolderCommandDesc, m_Folders[0]), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Send:
                    CopyString(string.Format(Resources.SendFolderCommandDesc, m_Folders[0]), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Merge:
                    CopyString(string.Format(Resources.MergeFolderCommandDesc, m_Folders[0]), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Backup:
                    CopyString(string.Format(Resources.BackupFolderCommandDesc, m_Folders[0]), ReturnUnicode, ref pszName, cchMax);
                    break;
                default:
                    AddCommandStringInfo(command, idCmd, ref pszName, ReturnUnicode, cchMax,
                        string.Format("Hacer cosas con la carpeta {0}", m_Folders[0]));
                    break;
            }
        }

        /// <summary>
        /// Help texts for several folders take no arguments: each is a fixed resource string.
        /// </summary>
        private void SomeFoldersCommandString(int idCmd, ref IntPtr pszName, int cchMax, bool ReturnUnicode)
        {
            SupportedCommands command = m_CommandsMap[idCmd];

            switch (command)
            {
                case SupportedCommands.BeginSlideshow:
                    CopyString(Resources.BeginSlideshowFoldersCommandDesc, ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Preview:
                    CopyString(Resources.PreviewFoldersCommandDesc, ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Print:
                    CopyString(Resources.PrintFoldersCommandDesc, ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Share:
                    CopyString(Resources.ShareFoldersCommandDesc, ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Send:
                    CopyString(Resources.SendFoldersCommandDesc, ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Merge:
                    CopyString(Resources.MergeFoldersCommandDesc, ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Backup:
                    CopyString(Resources.BackupFoldersCommandDesc, ReturnUnicode, ref pszName, cchMax);
                    break;
                default:
                    // The fixed generic sentence is still passed as the format argument for the
                    // quick-command descriptions.
                    AddCommandStringInfo(command, idCmd, ref pszName, ReturnUnicode, cchMax,
                        "Hacer cosas con las carpetas seleccionadas");
                    break;
            }
        }

        /// <summary>
        /// Help texts for a mixed selection are also fixed resource strings with no arguments.
        /// </summary>
        private void MixedCommandString(int idCmd, ref IntPtr pszName, int cchMax, bool ReturnUnicode)
        {
            SupportedCommands command = m_CommandsMap[idCmd];

            switch (command)
            {
                case SupportedCommands.BeginSlideshow:
                    CopyString(Resources.BeginSlideshowSelectionCommandDesc, ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Preview:
                    CopyString(Resources.PreviewSelectionCommandDesc, ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Print:
                    CopyString(Resources.PrintSelectionCommandDesc, ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Share:
                    CopyString(Resources.ShareSelectionCommandDesc, ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Send:
                    CopyString(Resources.SendSelectionCommandDesc, ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Merge:
                    CopyString(Resources.MergeSelectionCommandDesc, ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Backup:
                    CopyString(Resources.BackupSelectionCommandDesc, ReturnUnicode, ref pszName, cchMax);
                    break;
                default:
                    AddCommandStringInfo(command, idCmd, ref pszName, ReturnUnicode, cchMax,
                        "Hacer cosas con los archivos y carpetas seleccionados");
                    break;
            }
        }

        /// <summary>
        /// Shared help text for quick commands. Each resource description is formatted with the
        /// caller's generic sentence as {0}. Commands without a case, such as the regular ones,
        /// write nothing.
        /// </summary>
        private void AddCommandStringInfo(SupportedCommands command, int idCmd, ref IntPtr pszName, bool ReturnUnicode, int cchMax, string defaultString)
        {
            switch (command)
            {
                case SupportedCommands.Fit800x600:
                    CopyString(string.Format(Dranefen.ShellExtensions.Resources.Fit800x600CommandDesc, defaultString), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Fit1024x768:
                    CopyString(string.Format(Dranefen.ShellExtensions.Resources.Fit1024x768CommandDesc, defaultString), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Fit1280x960:
                    CopyString(string.Format(Dranefen.ShellExtensions.Resources.Fit1280x960CommandDesc, defaultString), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Fit1600x1200:
                    CopyString(string.Format(Dranefen.ShellExtensions.Resources.Fit1600x1200CommandDesc, defaultString), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Fit1920x1440:
                    CopyString(string.Format(Dranefen.ShellExtensions.Resources.Fit1920x1440CommandDesc, defaultString), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.FitCustom:
                    CopyString(string.Format(Dranefen.ShellExtensions.Resources.FitCustomCommandDesc, defaultString), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.ReduceSize50:
                    CopyString(string.Format(Dranefen.ShellExtensions.Resources.ReduceSize50CommandDesc, defaultString), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.IncreaseSize100:
                    CopyString(string.Format(Dranefen.ShellExtensions.Resources.IncreaseSize100CommandDesc, defaultString), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.RotateClockwise:
                    CopyString(string.Format(Dranefen.ShellExtensions.Resources.RotateClockwiseCommandDesc, defaultString), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.RotateCounterclockwise:
                    CopyString(string.Format(Dranefen.ShellExtensions.Resources.RotateCounterclockwiseCommandDesc, defaultString), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.FlipHorizontaly:
                    CopyString(string.Format(Dranefen.ShellExtensions.Resources.FlipHorizontalyCommandDesc, defaultString), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.FlipVerticaly:
                    CopyString(string.Format(Dranefen.ShellExtensions.Resources.FlipVerticalyCommandDesc, defaultString), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.FixBrightness:
                    CopyString(string.Format(Dranefen.ShellExtensions.Resources.FixBrightnessCommandDesc, defaultString), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.FixLevels:
                    CopyString(string.Format(Dranefen.ShellExtensions.Resources.FixLevelsCommandDesc, defaultString), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.RemoveNoise:
                    CopyString(string.Format(Dranefen.ShellExtensions.Resources.RemoveNoiseCommandDesc, defaultString), ReturnUnicode, ref pszName, cchMax);
                    break;
                case SupportedCommands.Convert:
                    CopyString(string.Format(Dranefen.ShellExtensions.Resources.ConvertCommandDesc, defaultString), ReturnUnicode, ref pszName, cchMax);
                    break;
                // The default branch covers commands like BeginSlideshow or LaunchProgram that
                // reach here from a per-kind default. The output buffer is left as it was.
                default:
                    break;
            }
        }

        /// <summary>
        /// With no usable selection, the only runnable command starts the main executable from the
        /// install folder with no arguments.
        /// </summary>
        private void NoSelectionCommand(ref INVOKECOMMANDINFO info)
        {
            SupportedCommands command = m_CommandsMap[info.verb];

            if (command == SupportedCommands.LaunchProgram)
            {
                // Reading ApplicationLocation may hit the registry for the first time here. A
                // missing key throws, and InvokeCommand's catch absorbs it.
                Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable)));
            }
        }

        /// <summary>
        /// Single-file commands pass the selected path itself as the argument, except the
        /// slideshow, which also sends a list of the file's sibling images.
        /// </summary>
        private void OneFileCommand(ref INVOKECOMMANDINFO info)
        {
            SupportedCommands command = m_CommandsMap[info.verb];
            string StringToPass;

            switch (command)
            {
                case SupportedCommands.BeginSlideshow:
                    // Only the file's own directory is scanned (top level), and the list is saved
                    // through Files.SaveListToTemp. The string it returns becomes the second
                    // format argument, after the file path.
                    StringToPass = ListFilesForCommand(Path.GetDirectoryName(m_Files[0]), SearchOption.TopDirectoryOnly);
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.BeginSlideshowFromFile, m_Files[0], StringToPass)));
                    break;
                case SupportedCommands.Preview:
                    // Each regular command formats its own resource with the full file path as {0}
                    // and launches the main executable with it.
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.PreviewFiles, m_Files[0])));
                    break;
                case SupportedCommands.Print:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.Print, m_Files[0])));
                    break;
                case SupportedCommands.Edit:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.EditFile, m_Files[0])));
                    break;
                case SupportedCommands.Share:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.ShareFiles, m_Files[0])));
                    break;
                case SupportedCommands.Send:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.SendFiles, m_Files[0])));
                    break;
                case SupportedCommands.Backup:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.BackupFiles, m_Files[0])));
                    break;
                default:
                    // Quick commands receive the bare file path. The false flag picks the file
                    // parameter resource as the second argument.
                    CallAppWithSomeParameters(info.verb, m_Files[0], false);
                    break;
            }
        }

        /// <summary>
        /// Commands for several files pass one saved list of the accepted files. They share the
        /// format strings used by the folder handlers.
        /// </summary>
        private void SomeFilesCommand(ref INVOKECOMMANDINFO info)
        {
            SupportedCommands command = m_CommandsMap[info.verb];
            // The list is built and saved before the switch, so every command, including one that
            // falls through to a no-op default, writes a temporary list.
            string StringToPass = ListFilesForCommand();

            switch (command)
            {
                case SupportedCommands.BeginSlideshow:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.BeginSlideshowInSomeFolders, StringToPass)));
                    break;
                case SupportedCommands.Preview:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.PreviewFolders, StringToPass)));
                    break;
                case SupportedCommands.Print:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.PrintFolders, StringToPass)));
                    break;
                case SupportedCommands.Share:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.ShareFolders, StringToPass)));
                    break;
                case SupportedCommands.Send:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.SendFolders, StringToPass)));
                    break;
                case SupportedCommands.Merge:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.MergeFolders, StringToPass)));
                    break;
                case SupportedCommands.Backup:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.BackupFolders, StringToPass)));
                    break;
                default:
                    // For several files the quick commands get the saved list string, and the true
                    // flag selects the folder parameter resource rather than the file one.
                    CallAppWithSomeParameters(info.verb, StringToPass, true);
                    break;
            }
        }

        /// <summary>
        /// A single folder is handled like several folders: its top-level supported files are
        /// listed and saved, and that saved list is passed on.
        /// </summary>
        private void OneFolderCommand(ref INVOKECOMMANDINFO info)
        {
            SupportedCommands command = m_CommandsMap[info.verb];
            // The overload that takes only an option scans every entry of m_Folders, which here is
            // exactly one path, and does not recurse.
            string StringToPass = ListFilesForCommand(SearchOption.TopDirectoryOnly);

            switch (command)
            {
                case SupportedCommands.BeginSlideshow:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.BeginSlideshowInSomeFolders, StringToPass)));
                    break;
                case SupportedCommands.Preview:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.PreviewFolders, StringToPass)));
                    break;
                case SupportedCommands.Print:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.PrintFolders, StringToPass)));
                    break;
                case SupportedCommands.Share:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.ShareFolders, StringToPass)));
                    break;
                case SupportedCommands.Send:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.SendFolders, StringToPass)));
                    break;
                case SupportedCommands.Merge:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.MergeFolders, StringToPass)));
                    break;
                case SupportedCommands.Backup:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.BackupFolders, StringToPass)));
                    break;
                default:
                    CallAppWithSomeParameters(info.verb, StringToPass, true);
                    break;
            }
        }

        /// <summary>
        /// Several folders are each scanned at top level, and the combined file list is saved once
        /// and passed to the chosen command.
        /// </summary>
        private void SomeFoldersCommand(ref INVOKECOMMANDINFO info)
        {
            SupportedCommands command = m_CommandsMap[info.verb];
            // The files found in all folders are concatenated in folder order, with no
            // de-duplication.
            string StringToPass = ListFilesForCommand(SearchOption.TopDirectoryOnly);

            switch (command)
            {
                case SupportedCommands.BeginSlideshow:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.BeginSlideshowInSomeFolders, StringToPass)));
                    break;
                case SupportedCommands.Preview:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.PreviewFolders, StringToPass)));
                    break;
                case SupportedCommands.Print:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.PrintFolders, StringToPass)));
                    break;
                case SupportedCommands.Share:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.ShareFolders, StringToPass)));
                    break;
                case SupportedCommands.Send:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.SendFolders, StringToPass)));
                    break;
                case SupportedCommands.Merge:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.MergeFolders, StringToPass)));
                    break;
                case SupportedCommands.Backup:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.BackupFolders, StringToPass)));
                    break;
                default:
                    CallAppWithSomeParameters(info.verb, StringToPass, true);
                    break;
            }
        }

        /// <summary>
        /// The mixed selection combines the supported files found in each folder with the
        /// individually selected files into one saved list.
        /// </summary>
        private void MixedCommand(ref INVOKECOMMANDINFO info)
        {
            SupportedCommands command = m_CommandsMap[info.verb];
            // Folder contents come first and the directly selected files are appended after them.
            string StringToPass = ListFilesAndFoldersForCommand(SearchOption.TopDirectoryOnly);

            switch (command)
            {
                case SupportedCommands.BeginSlideshow:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.BeginSlideshowInSomeFolders, StringToPass)));
                    break;
                case SupportedCommands.Preview:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.PreviewFolders, StringToPass)));
                    break;
                case SupportedCommands.Print:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.PrintFolders, StringToPass)));
                    break;
                case SupportedCommands.Share:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.ShareFolders, StringToPass)));
                    break;
                case SupportedCommands.Send:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.SendFolders, StringToPass)));
                    break;
                case SupportedCommands.Merge:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.MergeFolders, StringToPass)));
                    break;
                case SupportedCommands.Backup:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.BackupFolders, StringToPass)));
                    break;
                default:
                    CallAppWithSomeParameters(info.verb, StringToPass, true);
                    break;
            }
        }

        /// <summary>
        /// Starts the main executable for a quick command. {0} is the path or saved-list string and
        /// {1} is the parameter resource chosen by the flag. A non-quick command falls to the
        /// default branch and nothing starts.
        /// </summary>
        private void CallAppWithSomeParameters(int verb, string toProcess, bool willBeGuid)
        {
            SupportedCommands command = m_CommandsMap[verb];
            // willBeGuid true selects FolderParameter (used for list-based calls from the
            // multi-item handlers). False selects FileParameter (used only for the single-file
            // path).
            string guid = willBeGuid ? Resources.FolderParameter : Resources.FileParameter;

            switch (command)
            {
                case SupportedCommands.Fit800x600:
                    // Each quick command has its own command resource. Every one receives the same
                    // two arguments in the same order.
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.Fit800x600Command, toProcess, guid)));
                    break;
                case SupportedCommands.Fit1024x768:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.Fit1024x768Command, toProcess, guid)));
                    break;
                case SupportedCommands.Fit1280x960:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.Fit1280x960Command, toProcess, guid)));
                    break;
                case SupportedCommands.Fit1600x1200:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.Fit1600x1200Command, toProcess, guid)));
                    break;
                case SupportedCommands.Fit1920x1440:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.Fit1920x1440Command, toProcess, guid)));
                    break;
                case SupportedCommands.FitCustom:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.FitCustomCommand, toProcess, guid)));
                    break;
                case SupportedCommands.ReduceSize50:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.ReduceSize50Command, toProcess, guid)));
                    break;
                case SupportedCommands.IncreaseSize100:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.IncreaseSize100Command, toProcess, guid)));
                    break;
                case SupportedCommands.RotateClockwise:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.RotateClockwiseCommand, toProcess, guid)));
                    break;
                case SupportedCommands.RotateCounterclockwise:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.RotateCounterclockwiseCommand, toProcess, guid)));
                    break;
                case SupportedCommands.FlipHorizontaly:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.FlipHorizontalyCommand, toProcess, guid)));
                    break;
                case SupportedCommands.FlipVerticaly:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.FlipVerticalyCommand, toProcess, guid)));
                    break;
                case SupportedCommands.FixBrightness:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.FixBrightnessCommand, toProcess, guid)));
                    break;
                case SupportedCommands.FixLevels:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.FixLevelsCommand, toProcess, guid)));
                    break;
                case SupportedCommands.RemoveNoise:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.RemoveNoiseCommand, toProcess, guid)));
                    break;
                case SupportedCommands.Convert:
                    Process.Start(new ProcessStartInfo(Path.Combine(ApplicationLocation, MainExecutable), string.Format(Resources.ConvertCommand, toProcess, guid)));
                    break;
                // An offset mapped to a regular command ends here without effect; the per-kind
                // handlers route those before reaching this method.
                default:
                    break;
            }
        }

        #region helper methods

        /// <summary>
        /// Check if a string has one of dranefen' supported extensions
        /// </summary>
        /// <param name="input">The string to check</param>
        /// <returns>true or false</returns>
        private bool CheckExtension(string input)
        {
            // Normalises the extension: lower case and any leading dots removed. So ".JPG" becomes
            // "jpg".
            string ext = input.ToLower().TrimStart('.');
            // Path.GetExtension returns an empty string for names without an extension, and such
            // files are rejected here.
            if (ext.Length == 0)
                return false;
            // The supported list is lower-cased and split on ';'. Each entry is compared after
            // trimming spaces and stripping leading '*' and '.' characters.
            foreach (string supported in Resources.SupportedExtensions.ToLower().Split(new char[] { ';' }))
            {
                // Example: the entry " *.Jpeg" normalises to "jpeg" and matches input ".JPEG".
                // Matching is exact, so "jpg" does not match "jpeg".
                if (supported.Trim().TrimStart('*', '.') == ext)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the selected items and decides the kind of selection
        /// </summary>
        private void ReadSelectedFilesOrFolders()
        {
            // Reset the selection kind
            m_SelectionKind = SelectionKind.None;

            // A single 1024-character buffer is reused for every path, so each drag-query call
            // overwrites the previous name.
            StringBuilder strbuilder = new StringBuilder(1024);

            // Enumerate selected files and folders
            uint counter = API.ragDragQueryFile(m_DataObjectDataHandle, 0xFFFFFFFF, null, 0);
            bool containsErrors = false;

            // The lists are emptied on every read, so they always describe the latest selection
            // and never accumulate across menu queries.
            m_Files.Clear();
            m_Folders.Clear();

            int tempFiles = 0;
            int tempFolders = 0;

            for (uint i = 0; i < counter; i++)
            {
                // Get the full path of the item
                API.ragDragQueryFile(m_DataObjectDataHandle, i, strbuilder, strbuilder.Capacity + 1);
                // ToString takes the current buffer content, which the drag-query call has just
                // filled with the i-th path.
                string FullPath = strbuilder.ToString();

                // Check if we can process this file
                if (File.Exists(FullPath))
                {
                    if (CheckExtension(Path.GetExtension(FullPath)))
                    {
                        m_Files.Add(FullPath);
                        tempFiles++;
                    }
                }
                else if (Directory.Exists(FullPath))
                {
                    // Folders are kept without any check of their contents; the invoke handlers
                    // scan them later.
                    m_Folders.Add(FullPath);
                    tempFolders++;
                }
                else
                {
                    // A path that is neither an existing file nor an existing folder marks the
                    // whole selection as unusable.
                    containsErrors = true;
                }
            }

            // One bad path overrides everything else: the kind stays None even if valid files and
            // folders were found, though the lists keep what was gathered.
            if (containsErrors)
            {
                m_SelectionKind = SelectionKind.None;
                return;
            }

            // The kind comes from the counts of kept items. Example: two supported images plus one
            // folder give FilesAndFolders; one unsupported text file plus one folder gives
            // OneFolder; only unsupported files leave None.
            if (tempFiles > 0 && tempFolders > 0)
            {
                m_SelectionKind = SelectionKind.FilesAndFolders;
            }
            else if (tempFiles > 0)
            {
                if (tempFiles == 1)
                {
                    m_SelectionKind = SelectionKind.OneFile;
                }
                else
                {
                    m_SelectionKind = SelectionKind.SomeFiles;
                }
            }
            else if (tempFolders > 0)
            {
                if (tempFolders == 1)
                {
                    m_SelectionKind = SelectionKind.OneFolder;
                }
                else
                {
                    m_SelectionKind = SelectionKind.SomeFolders;
                }
            }
        }

        /// <summary>
        /// Simplify the process of copying the output string data
        /// </summary>
        /// <param name="StringToCopy">The string to write</param>
        /// <param name="ReturnUnicode">true if the string has to be in Unicode</param>
        /// <param name="pszName">The string's pointer to write the data</param>
        /// <param name="cchMax">The maximum size of the string pointed</param>
        private static void CopyString(string StringToCopy, bool ReturnUnicode, ref IntPtr pszName, int cchMax)
        {
            // The buffer is cchMax bytes and starts zeroed, so whatever follows the encoded text
            // stays zero and ends the string for the reader.
            byte[] r = new byte[cchMax];

            if (ReturnUnicode)
            {
                // UTF-16 takes two bytes per character. Example: "Abc" fills 6 bytes, and with
                // cchMax 10 the remaining 4 bytes stay zero. The encoded bytes must fit in cchMax,
                // or CopyTo throws before anything is written.
                Encoding.Unicode.GetBytes(StringToCopy).CopyTo(r, 0);
            }
            else
            {
                // Encoding.ASCII replaces characters outside ASCII, such as accented letters, with
                // '?'.
                Encoding.ASCII.GetBytes(StringToCopy).CopyTo(r, 0);
            }

            // The full cchMax bytes are written to pszName, not just the encoded length.
            Marshal.Copy(r, 0, pszName, r.Length);
        }

        /// <summary>
        /// Lists the supported files in one directory and saves them; the returned value is the
        /// string Files.SaveListToTemp gives back.
        /// </summary>
        private string ListFilesForCommand(string path, SearchOption option)
        {
            // The extension entries are passed exactly as split, without the trimming and
            // lower-casing that CheckExtension applies.
            string[] validExtensions = Resources.SupportedExtensions.Split(new char[] { ';' });
            List<string> foundedFiles = new List<string>();
            // The option passed by callers is TopDirectoryOnly, so subfolders are not entered.
            foundedFiles.AddRange(Files.ListFilesRaw(path, validExtensions, option));

            string[] fileNames = new string[foundedFiles.Count];
            foundedFiles.CopyTo(fileNames);

            return Files.SaveListToTemp(fileNames);
        }

        /// <summary>
        /// Same listing as the path overload, but over every selected folder in m_Folders, combined
        /// into one saved list.
        /// </summary>
        private string ListFilesForCommand(SearchOption option)
        {
            string[] validExtensions = Resources.SupportedExtensions.Split(new char[] { ';' });
            List<string> foundedFiles = new List<string>();
            foreach (string path in m_Folders)
            {
                foundedFiles.AddRange(Files.ListFilesRaw(path, validExtensions, option));
            }

            string[] fileNames = new string[foundedFiles.Count];
            foundedFiles.CopyTo(fileNames);

            return Files.SaveListToTemp(fileNames);
        }

        /// <summary>
        /// Saves the already validated selected files as they are, with no directory scanning; used
        /// for the multi-file commands.
        /// </summary>
        private string ListFilesForCommand()
        {
            string[] fileNames = new string[m_Files.Count];
            m_Files.CopyTo(fileNames);
            return Files.SaveListToTemp(fileNames);
        }

        /// <summary>
        /// Scans every selected folder, then appends the selected files, and saves the combined
        /// list once.
        /// </summary>
        private string ListFilesAndFoldersForCommand(SearchOption option)
        {
            string[] validExtensions = Resources.SupportedExtensions.Split(new char[] { ';' });
            List<string> foundedFiles = new List<string>();
            foreach (string path in m_Folders)
            {
                foundedFiles.AddRange(Files.ListFilesRaw(path, validExtensions, option));
            }
            // The directly selected files were already filtered by CheckExtension when the
            // selection was read, so they are appended without another check.
            foundedFiles.AddRange(m_Files);

            string[] fileNames = new string[foundedFiles.Count];
            foundedFiles.CopyTo(fileNames);

            return Files.SaveListToTemp(fileNames);
        }

        /// <summary>
        /// Adds one command with an icon if the Commands mask allows it. The parameter called
        /// indexMenu receives each caller's idCmdFirst, and menu ids are that base plus the offset.
        /// </summary>
        private void AddMenuItem(SupportedCommands commands, int indexMenu, ref int cmdId, ref HMenu pSubMenu, string text, IntPtr icon)
        {
            if (IsSupported(commands))
            {
                // The map is keyed by the offset, not the full menu id, because the shell reports
                // the offset back as the verb.
                m_CommandsMap.Add(cmdId, commands);

                int idCmdFirst = indexMenu;
                int cmdId2 = cmdId;
                // cmdId only advances for items actually added, so disabled commands leave no
                // gaps. Example: idCmdFirst 100 and cmdId 1 give map[1], menu id 101 and cmdId 2.
                cmdId++;

                IntPtr cmd = new IntPtr(idCmdFirst + cmdId2);
                API.AppendMenu(pSubMenu, MFMENU.MF_UNCHECKED, cmd, text);
                // The bitmap is attached by command id, so it finds the item just appended however
                // many entries precede it.
                API.SetMenuItemBitmaps(pSubMenu, cmd, MFPOS.MF_BYCOMMAND, icon, icon);
            }
        }

        /// <summary>
        /// Icon-less variant used for quick-command items. Its offset and id scheme is the same as
        /// the icon overload, so both kinds of items share one numbering.
        /// </summary>
        private void AddMenuItem(SupportedCommands commands, int idCmdFirst, ref int cmdId, ref HMenu hMenu, string text)
        {
            if (IsSupported(commands))
            {
                m_CommandsMap.Add(cmdId, commands);
                int cmdId2 = cmdId;
                cmdId++;
                IntPtr id = new IntPtr(idCmdFirst + cmdId2);

                MFMENU mFUNCHECKED = MFMENU.MF_UNCHECKED;
                API.AppendMenu(hMenu, mFUNCHECKED, id, text);
            }
        }

        /// <summary>
        /// Bitwise test against the mask from Commands.
        /// </summary>
        bool IsSupported(SupportedCommands command)
        {
            // True when any bit of the argument overlaps the mask. Example: with a mask of only
            // RotateClockwise, both RotateCommands and QuickCommands test true while
            // ResizeCommands tests false.
            return (0 != (command & Commands));
        }

        #endregion

        #endregion

        #region Methods to extend, if needed, in the derived classes

        /// <summary>
        /// Turns a resource image into a GDI bitmap handle whose transparent areas show the menu
        /// background colour. The handle belongs to the caller and is kept in the static fields.
        /// </summary>
        protected static IntPtr GetTransparentBitmapPtr(Bitmap bitmap)
        {
            // Older Windows versions need the bitmap scaled to the menu size
            if (Environment.OSVersion.Version.Major <= 5)
            {
                // m_Size is 12 by 12, so on those systems the icon is resized to that size before
                // composing.
                bitmap = new Bitmap(bitmap, m_Size);
            }

            // A fresh 32-bit ARGB canvas the size of the source, so the source's transparency can
            // blend over the filled background.
            Bitmap pBitmap = new Bitmap(bitmap.Width, bitmap.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            Graphics originalGFX = Graphics.FromImage(pBitmap);
            // Filling with SystemColors.Menu first makes transparent pixels take the current menu
            // colour once the image is drawn over it.
            originalGFX.FillRectangle(new SolidBrush(SystemColors.Menu), Rectangle.FromLTRB(0, 0, bitmap.Width, bitmap.Height));
            // The image is drawn at its own size from the top-left corner; the canvas already
            // matches those dimensions.
            originalGFX.DrawImageUnscaled(bitmap, Point.Empty);
            originalGFX.Dispose();
            // GetHbitmap returns a new GDI handle; the composed managed bitmap itself is not kept.
            return pBitmap.GetHbitmap();
        }

        /// <summary>
        /// Finds the install folder in two registry steps. It reads the product's current version
        /// from its vendor key, then reads Location under the subkey named by that version. A
        /// missing key or value throws at the following GetValue call.
        /// </summary>
        protected static string GetApplicationLocation(string productKey)
        {
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Fensalix\\" + productKey);
            string productVersion = regKey.GetValue("ProductVersion") as string;
            // The version string is used as is to build the second path, which ends in a
            // backslash.
            RegistryKey regKey2 = Registry.LocalMachine.OpenSubKey(string.Format("SOFTWARE\\Fensalix\\{0}\\{1}\\", productKey, productVersion));
            return regKey2.GetValue("Location") as string;
        }

        /// <summary>
        /// Bit flags, one bit per command. Groups combine member bits for the menu-building checks.
        /// Example: QuickCommands covers bits 0x400 through 0x2000000, which sums to 0x3FFFC00.
        /// </summary>
        protected enum SupportedCommands
        {
            /// <summary>
            /// No commands enabled
            /// </summary>
            None                    = 0x0000000,

            /// <summary>
            /// Open Dranefen
            /// </summary>
            LaunchProgram           = 0x0000001,

            /// <summary>
            /// Start a slideshow
            /// </summary>
            BeginSlideshow          = 0x0000002,

            /// <summary>
            /// Show the preview window
            /// </summary>
            Preview                 = 0x0000004,

            /// <summary>
            /// Show the print window
            /// </summary>
            Print                   = 0x0000008,

            /// <summary>
            /// Opens the file to edit
            /// </summary>
            Edit                    = 0x0000020,

            /// <summary>
            /// Show the share window
            /// </summary>
            Share                   = 0x0000040,

            /// <summary>
            /// Show the send window
            /// </summary>
            Send                    = 0x0000080,

            /// <summary>
            /// Opens the file in the merger
            /// </summary>
            Merge                   = 0x0000100,

            /// <summary>
            /// Show the backup window
            /// </summary>
            Backup                  = 0x0000200,

            /// <summary>
            /// Quick resize to 800x600
            /// </summary>
            Fit800x600              = 0x0000400,

            /// <summary>
            /// Quick resize to 1024x768
            /// </summary>
            Fit1024x768             = 0x0000800,

            /// <summary>
            /// Quick resize to 1280x960
            /// </summary>
            Fit1280x960             = 0x0001000,

            /// <summary>
            /// Quick resize to 1600x1200
            /// </summary>
            Fit1600x1200            = 0x0002000,

            /// <summary>
            /// Quick resize to 1920x1440
            /// </summary>
            Fit1920x1440            = 0x0004000,

            /// <summary>
            /// Quick resize to a custom value
            /// </summary>
            FitCustom               = 0x0008000,

            /// <summary>
            /// Quick resize reducing the size the 50 %
            /// </summary>
            ReduceSize50            = 0x0010000,

            /// <summary>
            /// Quick resize increasing the size the 100 %
            /// </summary>
            IncreaseSize100         = 0x0020000,

            /// <summary>
            /// Quick rotate the image 90 degrees clockwise
            /// </summary>
            RotateClockwise         = 0x0040000,

            /// <summary>
            /// Quick rotate the image 90 degrees counterclockwise
            /// </summary>
            RotateCounterclockwise  = 0x0080000,

            /// <summary>
            /// Quick flip horizontally
            /// </summary>
            FlipHorizontaly         = 0x0100000,

            /// <summary>
            /// Quick flip vertically
            /// </summary>
            FlipVerticaly           = 0x0200000,

            /// <summary>
            /// Fix brightness and contrast of an image
            /// </summary>
            FixBrightness           = 0x0400000,

            /// <summary>
            /// Fix levels of an image
            /// </summary>
            FixLevels               = 0x0800000,

            /// <summary>
            /// Remove noise of an image
            /// </summary>
            RemoveNoise             = 0x1000000,

            /// <summary>
            /// Quick convert
            /// </summary>
            Convert                 = 0x2000000,

            // Menus

            QuickCommands = Fit800x600 | Fit1024x768 | Fit1280x960 | Fit1600x1200 | Fit1920x1440 | FitCustom | ReduceSize50 | IncreaseSize100
                | RotateClockwise | RotateCounterclockwise | FlipHorizontaly | FlipVerticaly | FixBrightness | FixLevels | RemoveNoise | Convert,

            /// <summary>
            /// The resize group is the eight fit and size items; any one of them enabled makes the
            /// resize popup appear.
            /// </summary>
            ResizeCommands = Fit800x600 | Fit1024x768 | Fit1280x960 | Fit1600x1200 | Fit1920x1440 | FitCustom | ReduceSize50 | IncreaseSize100,

            RotateCommands = RotateClockwise | RotateCounterclockwise,

            FlipCommands = FlipHorizontaly | FlipVerticaly,

            FixCommands = FixBrightness | FixLevels | RemoveNoise,

            /// <summary>
            /// This value covers every single-command bit defined above, the highest being Convert
            /// at 0x2000000, so the default mask enables every menu item.
            /// </summary>
            AllCommands = 0x0FFFFFFF
        }

        /// <summary>
        /// Category of the current selection. It picks the menu layout, the help texts and the
        /// invoke arguments, and is set only by ReadSelectedFilesOrFolders.
        /// </summary>
        private enum SelectionKind
        {
            None,
            OneFile,
            SomeFiles,
            OneFolder,
            SomeFolders,
            FilesAndFolders
        }

        /// <summary>
        /// File name of the executable, combined with ApplicationLocation for every process start.
        /// </summary>
        protected abstract string MainExecutable { get; }

        /// <summary>
        /// Title of the top-level submenu inserted into the shell menu.
        /// </summary>
        protected abstract string ProductName { get; }

        /// <summary>
        /// Product key name passed to GetApplicationLocation to find the install folder.
        /// </summary>
        protected abstract string RegistryKeyName { get; }

        /// <summary>
        /// Bitmap handle shown on the submenu entry and on the launch item.
        /// </summary>
        protected abstract IntPtr ProductIcon { get; }

        /// <summary>
        /// Install folder, read lazily from the registry and cached in m_ApplicationLocation.
        /// </summary>
        protected string ApplicationLocation
        {
            get 
            {
                // Because the check is for null or empty, a registry value that is empty or absent
                // is looked up again on every access instead of being cached.
                if (string.IsNullOrEmpty(m_ApplicationLocation))
                    m_ApplicationLocation = GetApplicationLocation(RegistryKeyName);

                return m_ApplicationLocation;
            }
        }

        /// <summary>
        /// Mask of the enabled commands; derived classes can override it to narrow the menu. The
        /// default enables all.
        /// </summary>
        protected virtual SupportedCommands Commands
        {
            get { return SupportedCommands.AllCommands; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Full paths of selected files whose extensions passed CheckExtension; refilled on each
        /// menu query.
        /// </summary>
        private readonly List<string> m_Files = new List<string>(); //all validated files

        /// <summary>
        /// Full paths of selected existing folders, refilled on each menu query and scanned only at
        /// invoke time.
        /// </summary>
        private readonly List<string> m_Folders = new List<string>();//all validated folders

        /// <summary>
        /// Maps each added item's offset, counted from 1, to its command. It is rebuilt on each
        /// query and read by the invoke and help-text routers.
        /// </summary>
        protected Dictionary<int, SupportedCommands> m_CommandsMap = new Dictionary<int, SupportedCommands>();

        #endregion
    }
}
