using System.Collections.Generic;

namespace PhotoEditorLanguaging
{
	/// <summary>
	/// The editor's language table: the texts of the picture-properties form (SaveImageForm) and
	/// its messages, looked up by section and key.
	/// </summary>
	internal static class Languager
	{
		private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
		{
			{ "MainForm/PhotoEditor", "{0} - Properties" },
			{ "MainForm/LoadErrorAction", "The picture could not be opened.\n{0}" },
			{ "MainForm/SaveMessage", "The properties of the picture were changed. Do you want to save the changes?" },
			{ "MainForm/SaveMessageCaption", "Save changes" },
			{ "MainForm/SaveAction", "The picture was saved with its new properties." },
			{ "MainForm/SaveChanges", "Saved" },
			{ "MainForm/SaveErrorAction", "The picture could not be saved.\n{0}" },
			{ "MessageBox/ErrorMessage", "Error" },
			// The names of the steps in the properties' history ({0}: the number of properties).
			{ "Filters/PreviewName", "Change {0} properties" },
			{ "Filters/RadusName", "Delete {0} properties" },
			{ "Filters/ResizeName", "Add {0} properties" },
			{ "Exceptions/DialogResultNo", "No compression quality was chosen, so the picture was not saved." },
		};

		/// <summary>
		/// The text of the key in the section.
		/// </summary>
		public static string GetString(string section, string key)
		{
			return texts[section + "/" + key];
		}
	}
}
