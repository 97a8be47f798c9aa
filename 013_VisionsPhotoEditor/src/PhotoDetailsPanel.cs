using System;
using System.Windows.Forms;
using Dranefen.FlickrServices;
using Dranefen.Global.Upload;

/// <summary>
/// Shows the details of an uploaded photo as the photo service keeps them: title, description,
/// tags, owner, upload date, who may see it, and its page.
/// </summary>
internal sealed class PhotoDetailsPanel : UserControl
{
	private TableLayoutPanel detailsTable;

	public PhotoDetailsPanel()
	{
		this.InitializeComponent();
	}

	private void InitializeComponent()
	{
		this.detailsTable = new TableLayoutPanel();
		this.SuspendLayout();
		// 
		// detailsTable
		// 
		this.detailsTable.AutoScroll = true;
		this.detailsTable.ColumnCount = 2;
		this.detailsTable.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
		this.detailsTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
		this.detailsTable.Dock = DockStyle.Fill;
		this.detailsTable.Name = "detailsTable";
		// 
		// PhotoDetailsPanel
		// 
		this.Controls.Add(this.detailsTable);
		this.Name = "PhotoDetailsPanel";
		this.ResumeLayout(false);
	}

	/// <summary>
	/// Loads the details of the photo (its id at the service) through the upload account.
	/// </summary>
	public void LoadPhoto(string photoId)
	{
		FullPhotoDetails photo = ItemTransfer.GetConnector().GetPhotoInfo(photoId);

		this.detailsTable.Controls.Clear();
		this.AddDetail("title", "Title", photo.Title);
		this.AddDetail("description", "Description", photo.Description);
		this.AddDetail("tags", "Tags", photo.TagsCollection != null ? photo.TagsCollection.ToString() : null);
		this.AddDetail("owner", "Owner", photo.Owner != null ? photo.Owner.UserName : null);
		this.AddDetail("uploaded", "Uploaded", photo.DateUploaded.ToString());
		this.AddDetail("visibility", "Visible to", GetVisibility(photo.Visibility));
		this.AddDetail("page", "Page", photo.UrlsCollection != null && photo.UrlsCollection.Urls != null && photo.UrlsCollection.Urls.Length > 0 ? photo.UrlsCollection.Urls[0].Url : null);
	}

	/// <summary>
	/// Adds a row: the detail's title, and its value in a label named after the detail.
	/// </summary>
	private void AddDetail(string name, string title, string value)
	{
		Label titleLabel = new Label();
		titleLabel.AutoSize = true;
		titleLabel.Text = title + ":";

		Label valueLabel = new Label();
		valueLabel.AutoSize = true;
		valueLabel.Name = name;
		valueLabel.Text = value ?? string.Empty;

		this.detailsTable.Controls.Add(titleLabel);
		this.detailsTable.Controls.Add(valueLabel);
	}

	private static string GetVisibility(PhotoVisibility visibility)
	{
		if (visibility.IsPublic == 1)
		{
			return "Everyone";
		}

		if (visibility.IsFriend == 1 && visibility.IsFamily == 1)
		{
			return "Friends and family";
		}

		if (visibility.IsFriend == 1)
		{
			return "Friends";
		}

		return visibility.IsFamily == 1 ? "Family" : "Only you";
	}
}
