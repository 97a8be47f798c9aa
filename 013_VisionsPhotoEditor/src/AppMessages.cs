using Dranefen.EditorGlobal;

/// <summary>
/// Messages, questions and file-dialog texts of the editor and of the batch commands.
/// </summary>
internal static class AppMessages
{
	public const string xEditorFile_BackupQuestion = "The image has unsaved changes. Save them before the backup?";

	public const string xEditorFile_MailQuestion = "The image has unsaved changes. Save them before sending it?";

	public const string xEditorFile_ShareQuestion = "The image has unsaved changes. Save them before sharing it?";

	public const string xEditorFile_SaveChangesQuestion = "Save changes";

	public const string xEditorFile_CloseQuestion = "The image has unsaved changes. Save them before closing it?";

	/// <summary>Followed by the number of frames.</summary>
	public const string xEditorFile_FramesCount = "Frames: ";

	public const string xEditorFile_SubstituteImageFrames = "This format keeps only one frame. Save the frame shown and drop the others?";

	public const string xEditorFile_SubstituteImageFramesCaption = "Multi-frame image";

	/// <summary>The program started again, in the program's folder, to reopen the image unchanged.</summary>
	public const string xEditorFile_RemoveUneditedCommand = "VisionsPhotoEditor.exe";

	/// <summary>Its command line; {0} is the image path.</summary>
	public const string xEditorFile_RemoveUneditedArgument = AppConstants.CmdStartInDrawMode + " " + AppConstants.CmdOpenFile + " \"{0}\"";

	public const string xMainWindow_EditorRemoveUneditedChangesQuestion = "Discard all changes and reopen the image?";

	public const string xMainWindow_QuestionCaption = "Question";

	/// <summary>File-dialog filter of any file.</summary>
	public const string xMailHandler_FileMask = "All files (*.*)|*.*";

	/// <summary>File-dialog filter of a chosen output format; {0} is its title, e.g. "PNG".</summary>
	public const string xMailFileFormat_EditorModification = "{0} images|*.*";

	public const string xMultifile_NoOpenedFiles = "The list holds no images to process.";
}
