using System.Windows.Forms;

using Dranefen.General.Threading;

namespace Dranefen.GUI
{
	partial class ImageFoldersTreeView
	{
		/// <summary>
		/// Creates the tree with the defaults its properties declare, an empty folder cache (which
		/// LoadState replaces) and two worker threads for previews and subfolder listing.
		/// </summary>
		public ImageFoldersTreeView()
		{
			this._nodeHeight = 100;
			this._nodeLevelIndent = 100;
			this._verticalSpacing = 10;
			this._scaleFactor = 1f;
			this._scrollTime = 1000;
			this._tweenForce = 4;
			this._useScrollEffect = true;
			this._selectionEnabled = true;
			this._baseColorType = SkinType.Skin;
			this._dragSize = SystemInformation.DragSize;

			this._selection = new ImagesFolderNodeSelectionList();
			this._stylePreferences = new StylePreferencesStructure(this);
			this.VScrollBar = new VScrollBar();
			this.HScrollBar = new HScrollBar();
			this._searchPanel = new SimplePanel();
			this._searchLabel = new System.Windows.Forms.Label();
			this._searchTextBox = new System.Windows.Forms.TextBox();
			this._searchNextButton = new Button();
			this._searchPreviousButton = new Button();
			this._searchCloseButton = new IconButton();

			this._initializeTreeView();
			this._initializeScrollBars();
			this._initializeSearchPanel();

			this.appThreadFactory = new ThreadQueueManager(2, 0, true);
			this._folders = new ImagesFolderNode(this);
			this._cachedFoldersContainer = new CachedFolders(this.SearchPatterns);
			this._stylePreferences.MatchStyles();
		}
	}
}
