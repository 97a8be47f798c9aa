/*
 * Helpers shared by the GUI controls for two jobs: placing a context menu relative to the control
 * that opens it, and handling images dragged onto a control. All drop methods use one filter,
 * ImageDropDataTypes, which HasDropDataType tests. SetImageDropEffect and GetImageDropPaths both
 * call IsImageDropDataPresents, so a drag that passes the check during DragEnter is turned into a
 * flat list of file paths on drop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.General.Imaging;
using Dranefen.Thumbnails;
using Dranefen.GUI;
using System.Drawing;

namespace Dranefen.GUI
{
	public static class General
	{
		/// <summary>
		/// Bit flags that can be OR-ed together to accept several drop formats; All is zero and
		/// HasDropDataType special-cases it to mean every format.
		/// </summary>
		public enum ImageDropDataTypes
		{
			All = 0,
			Path = 1,
			PathsList = 2,
			SystemFileDrop = 4,
			DirectoryNode = 8
		}

		public static void OpenControlContextMenu(Control control, ContextMenuStrip menu)
		{
			// A controlY of 1 puts the menu's top-left corner on the control's bottom edge, so by
			// default the menu opens directly below the control.
			OpenControlContextMenu(control, menu, 0, 1, 0, 0, 0, 0);
		}

		public static void OpenControlContextMenu(Control control, ContextMenuStrip menu, float controlX, float controlY)
		{
			OpenControlContextMenu(control, menu, controlX, controlY, 0, 0, 0, 0);
		}

		public static void OpenControlContextMenu(Control control, ContextMenuStrip menu, float controlX, float controlY, float menuX, float menuY)
		{
			OpenControlContextMenu(control, menu, controlX, controlY, menuX, menuY, 0, 0);
		}

		/// <summary>
		/// controlX and controlY scale the control's size, and menuX and menuY scale the menu's
		/// size; padding is then added in pixels. Example: a control 80 wide, a menu 120 wide,
		/// controlX 1 and menuX -1 give X = 80 - 120 = -40, which lines up the menu's right edge
		/// with the control's right edge.
		/// </summary>
		public static void OpenControlContextMenu(Control control, ContextMenuStrip menu, float controlX, float controlY, float menuX, float menuY, int xPadding, int yPadding)
		{
			// A control with no parent gets no menu at all.
			if (control.Parent == null) return;
			Rectangle panelBounds = Rectangle.Empty;

			// Since ScrollableControl have offsets, so using this dirty hack
			if (control.Parent is SkinnedForm)
			{
				SkinnedForm skinnedForm = control.Parent as SkinnedForm;
				panelBounds = skinnedForm.GetContainerPanelRectangle();
			}

			Point menuPoint = Point.Empty;
			menuPoint.X = menuPoint.X + (int)(control.Width * controlX);
			menuPoint.Y = menuPoint.Y + (int)(control.Height * controlY);
			menuPoint.X = menuPoint.X + (int)(menu.Width * menuX);
			menuPoint.Y = menuPoint.Y + (int)(menu.Height * menuY);
			menuPoint.X = menuPoint.X + xPadding;
			menuPoint.Y = menuPoint.Y + yPadding;
			menuPoint.X = menuPoint.X + panelBounds.X;
			menuPoint.Y = menuPoint.Y + panelBounds.Y;
			// Subtracts half of the border thickness: a control 100 wide with a 96-wide client
			// area moves the point 2 pixels left.
			menuPoint.X = menuPoint.X - (control.Width - control.ClientRectangle.Width) / 2;
			menuPoint.Y = menuPoint.Y - (control.Height - control.ClientRectangle.Height) / 2;

			menu.Show(control, menuPoint);
		}

		public static void SetImageDropEffect(DragEventArgs dragArgs, DragDropEffects targetDropEffect, ImageDropDataTypes imageDropDataType)
		{
			if (IsImageDropDataPresents(dragArgs, imageDropDataType))
			{
				dragArgs.Effect = targetDropEffect;
			}
			else
				dragArgs.Effect = DragDropEffects.None;
		}

		public static bool IsImageDropDataPresents(DragEventArgs dragArgs, ImageDropDataTypes imageDropDataType)
		{
			if (HasDropDataType(ImageDropDataTypes.Path, imageDropDataType))
			{
				if (dragArgs.Data.GetDataPresent(typeof(string)))
				{
					return true;
				}
			}
			if (HasDropDataType(ImageDropDataTypes.PathsList, imageDropDataType))
			{
				if (dragArgs.Data.GetDataPresent(typeof(List<string>))) return true;
			}

			// A string array counts under PathsList as well.
			if (HasDropDataType(ImageDropDataTypes.PathsList, imageDropDataType)
				&& dragArgs.Data.GetDataPresent(typeof(string[]))) return true;

			if (HasDropDataType(ImageDropDataTypes.SystemFileDrop, imageDropDataType)
				&& dragArgs.Data.GetDataPresent(DataFormats.FileDrop)) return true;

			if (HasDropDataType(ImageDropDataTypes.DirectoryNode, imageDropDataType)
				&& dragArgs.Data.GetDataPresent(typeof(GraphicTreeDragNodeEventArgs))) return true;

			return false;
		}

		/// <summary>
		/// The filter only decides whether anything is read. The format that is read is the first
		/// one present in this fixed order: string, List&lt;string&gt;, string[], file drop, tree
		/// nodes. When no allowed format is present, the method returns an empty list.
		/// </summary>
		public static List<string> GetImageDropPaths(DragEventArgs dragArgs, ImageDropDataTypes imageDropDataType)
		{
			List<string> paths = new List<string>();
			if (IsImageDropDataPresents(dragArgs, imageDropDataType))
			{

				if (dragArgs.Data.GetDataPresent(typeof(string)))
				{
					paths.Add((string)dragArgs.Data.GetData(typeof(string)));
				}
				else if (dragArgs.Data.GetDataPresent(typeof(List<string>)))
				{
					paths.AddRange((List<string>)dragArgs.Data.GetData(typeof(List<string>)));
				}
				else if (dragArgs.Data.GetDataPresent(typeof(string[])))
				{
					paths.AddRange((string[])dragArgs.Data.GetData(typeof(string[])));
				}
				else
				{
					if (dragArgs.Data.GetDataPresent(DataFormats.FileDrop))
					{
						foreach (string file in (string[])dragArgs.Data.GetData(DataFormats.FileDrop))
						{
							string[] extensions = Dranefen.General.Imaging.Extensions.GetSupportedImageFilesExtensions(null, string.Empty);
							// Each dropped entry is first listed as a folder, one level deep; it
							// is checked as a single file below only when that listing finds no
							// images.
							List<string> folderedFiles = Files.ListFilesRaw(file, extensions, SearchOption.TopDirectoryOnly);
							if (folderedFiles.Count > 0)
							{
								paths.AddRange(folderedFiles);
							}
							else
							{
								FileInfo info = new FileInfo(file);
								// The list holds file patterns ("*.jpg"), so the lower-cased
								// extension is matched in that form.
								if (Array.IndexOf(extensions, "*" + info.Extension.ToLower()) >= 0) { paths.Add(file); }
							}
						}
					}
					else if (dragArgs.Data.GetDataPresent(typeof(GraphicTreeDragNodeEventArgs)))
					{
						GraphicTreeDragNodeEventArgs nodeArgs = dragArgs.Data.GetData(typeof(GraphicTreeDragNodeEventArgs)) as GraphicTreeDragNodeEventArgs;
						foreach (FolderTreeNode node in nodeArgs.Collection)
						{
							// Search files without subfolders
							paths.AddRange(Files.ListFilesRaw(node.LogicalNode.Path, Dranefen.General.Imaging.Extensions.GetSupportedImageFilesExtensions(null, string.Empty), SearchOption.TopDirectoryOnly));
						}
					}
				}

			}
			return paths;
		}

		private static bool HasDropDataType(ImageDropDataTypes dataType, ImageDropDataTypes allowedTypes)
		{
			if (allowedTypes == ImageDropDataTypes.All) return true;
			// Example: allowed Path|PathsList is 3. PathsList (2) gives 2 & 3 = 2, a match, while
			// SystemFileDrop (4) gives 4 & 3 = 0, no match.
			return (dataType & allowedTypes) == dataType;
		}
	}
}
