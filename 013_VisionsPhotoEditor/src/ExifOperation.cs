/// <summary>
/// The EXIF change an ImageHistoryEntry records. ImageUndoStack names the three changes Set,
/// Remove and UndoRemove; the editor panel and SaveImageForm use the other names below for the
/// same three values (an edit sets tags, a delete removes them, an add is undone by removing them).
/// </summary>
internal enum ExifOperation
{
	/// <summary>Tags were changed; undo writes their earlier values back.</summary>
	Set,
	/// <summary>Tags were removed; undo writes them back.</summary>
	Remove,
	/// <summary>Tags were added; undo removes them.</summary>
	UndoRemove,

	Update = Set,
	Edit = Set,
	Delete = Remove,
	Merge = UndoRemove,
	Add = UndoRemove
}
