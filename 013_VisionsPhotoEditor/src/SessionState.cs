using Dranefen.GUI;

/// <summary>
/// The editor's view and selection settings for the running session, shared by every
/// ImageEditorPanel (ImageEditorPanel.Settings).
/// </summary>
public sealed class SessionState
{
	/// <summary>Whether the selection can be moved and resized once drawn.</summary>
	public bool EditSelectionMode = true;

	/// <summary>Whether an opened image is fitted into the view.</summary>
	public bool FitImageOnOpen = true;

	public bool ShowHistogram;

	/// <summary>Whether the image tracker (the small overview of the visible part) is shown.</summary>
	public bool ShowTracker = true;

	/// <summary>
	/// The number of steps each undo history holds (the name is the one the editor uses).
	/// </summary>
	public int ImageUpdateDelay = 10;

	/// <summary>Milliseconds a plugin's settings editor waits after a change before it reports it.</summary>
	private int settingsEventDelay = 250;

	public AdvancedPictureBox.SelectionTypes SelectionType = AdvancedPictureBox.SelectionTypes.Normal;

	/// <summary>Width and height of the selection's aspect ratio.</summary>
	public int SelectionWidth = 1;
	public int SelectionHeight = 1;

	/// <summary>Size of a fixed-size selection.</summary>
	public int SelectionFixedWidth = 100;
	public int SelectionFixedHeight = 100;

	public int GetSettingsEventDelay()
	{
		return settingsEventDelay;
	}

	/// <summary>
	/// Stores whether the image tracker is shown (the same setting as ShowTracker).
	/// </summary>
	public void SetShowImageTracker(bool show)
	{
		ShowTracker = show;
	}

	/// <summary>
	/// The number of steps each undo history holds (ImageUpdateDelay).
	/// </summary>
	public int brh()
	{
		return ImageUpdateDelay;
	}
}
