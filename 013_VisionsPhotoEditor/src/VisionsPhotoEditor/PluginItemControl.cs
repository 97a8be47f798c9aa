#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using Dranefen.PluginServices;
using Dranefen.PluginServices.Artwork;
using Dranefen.PluginServices.Filtering;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;
using Dranefen.PluginsInterface.Filtering;
using Dranefen.Thumbnails;
using Dranefen.GUI;

#endregion

namespace VisionsPhotoEditor
{
   /// <summary>
   /// A control displaying plug-ins in a list. Each plug-in is represented by it's preview image.
   /// </summary>
   [ToolboxItem(false)]
   internal sealed class PluginItemControl : UserControl
   {
      private IContainer                  components = null;
      private System.Windows.Forms.Label  _titleLabel;
      private ImagesFlowPanel             _mainPanel;
      private SimplePanel                 _headerPanel;

      /// <summary>
      /// Static, so thumbnail creation is serialized across every instance of this control, not
      /// just within one list.
      /// </summary>
      private static object _thumbnailCreatorSyncRoot = new object();

      /// <summary>Initializes a new instance of the <see cref="PluginItemControl"/> class.</summary>
      public PluginItemControl()
      {
         InitializeComponent();
      }

      #region IDisposable Members

      /// <summary>Clean up any resources being used.</summary>
      /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
            if (components != null) components.Dispose ();
         base.Dispose (disposing);
      }

      #endregion

      #region Designer generated code

      /// <summary>Creates and lays out the control's children.</summary>
      private void InitializeComponent()
      {
         _mainPanel   = new ImagesFlowPanel();
         _titleLabel  = new System.Windows.Forms.Label();
         _headerPanel = new SimplePanel();
         ((ISupportInitialize)_mainPanel).BeginInit();
         _headerPanel.SuspendLayout();
         SuspendLayout();
         //
         // _mainPanel
         //
         _mainPanel.AllowDragDrop = false;
         _mainPanel.AutoHeight = true;
         _mainPanel.DragStartDistance = new Size(5, 5);
         _mainPanel.Font = new Font(StringTable.bop(-1715474570), 6.75F, FontStyle.Regular, GraphicsUnit.Point, 177);
         _mainPanel.HorizontalSpacing = 5;
         _mainPanel.ImageCaptionHeight = 18;
         _mainPanel.ImageFitType = ThumbnailFitTypes.Fit;
         _mainPanel.ImageSeparatorHeight = 2;
         _mainPanel.ImageSize = new Size(64, 64);
         _mainPanel.Location = new Point(0, 23);
         _mainPanel.Margin = new Padding(3, 3, 3, 6);
         _mainPanel.MinimumSize = new Size(100, 50);
         _mainPanel.Name = StringTable.bop(-1715479945);
         _mainPanel.SelectionEnabled = false;
         _mainPanel.Size = new Size(288, 77);
         _mainPanel.TabIndex = 0;
         _mainPanel.Text = StringTable.bop(-1715479963);
         _mainPanel.VerticalSpacing = 5;
         _mainPanel.ImageMouseClick += new ImagesFlowPanel.ImageMouseHandler(imageMouseClick);
         _mainPanel.ImageMouseDoubleClick += new ImagesFlowPanel.ImageMouseHandler(imageMouseDoubleClick);
         //
         // _titleLabel
         //
         _titleLabel.BackColor = Color.Transparent;
         _titleLabel.Dock = DockStyle.Top;
         _titleLabel.Font = new Font(StringTable.bop(-1715474570), 8.25F, FontStyle.Bold, GraphicsUnit.Point, 177);
         _titleLabel.ForeColor = Color.FromArgb(48, 48, 48);
         _titleLabel.Location = new Point(0, 1);
         _titleLabel.Name = StringTable.bop(-1715479970);
         _titleLabel.Padding = new Padding(3, 0, 0, 0);
         _titleLabel.Size = new Size(291, 16);
         _titleLabel.TabIndex = 3;
         _titleLabel.Text = StringTable.bop(-1715480010);
         _titleLabel.TextAlign = ContentAlignment.MiddleLeft;
         //
         // _headerPanel
         //
         _headerPanel.BackColor = Color.Transparent;
         _headerPanel.BackgroundImage = ImageResources.GetImage33();
         _headerPanel.BackgroundImageLayout = ImageLayout.Stretch;
         _headerPanel.BottomBorderColor = Color.FromArgb(204, 204, 204);
         _headerPanel.Controls.Add(_titleLabel);
         _headerPanel.DefaultBorderColor = Color.FromArgb(204, 204, 204);
         _headerPanel.Dock = DockStyle.Top;
         _headerPanel.LeftBorderColor = Color.FromArgb(204, 204, 204);
         _headerPanel.Location = new Point(0, 0);
         _headerPanel.Name = StringTable.bop(-1715480032);
         _headerPanel.Padding = new Padding(0, 1, 0, 1);
         _headerPanel.RightBorderColor = Color.FromArgb(204, 204, 204);
         _headerPanel.Size = new Size(291, 18);
         _headerPanel.TabIndex = 5;
         _headerPanel.TopBorderColor = Color.FromArgb(204, 204, 204);
         //
         // PluginItemControl
         //
         AutoScaleDimensions = new SizeF(6F, 13F);
         AutoScaleMode = AutoScaleMode.Font;
         AutoSize = true;
         AutoSizeMode = AutoSizeMode.GrowAndShrink;
         Controls.Add(_headerPanel);
         Controls.Add(_mainPanel);
         Font = new Font(StringTable.bop(-1715474570), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 177);
         Name = StringTable.bop(-1715480047);
         Size = new Size(291, 106);
         ((ISupportInitialize)_mainPanel).EndInit();
         _headerPanel.ResumeLayout(false);
         ResumeLayout(false);
      }

      #endregion

      #region Events

      private event EventHandler<PluginEventArgs> ImageClicked;
      private event EventHandler<PluginEventArgs> ImageDoubleClicked;

      /// <summary>Subscribes a handler to the image click notification.</summary>
      /// <param name="handler">The handler.</param>
      public void AddImageClicked (EventHandler<PluginEventArgs> handler)
      {
         ImageClicked += handler;
      }

      /// <summary>Unsubscribes a handler from the image click notification.</summary>
      /// <param name="handler">The handler.</param>
      public void RemoveImageClicked (EventHandler<PluginEventArgs> handler)
      {
         ImageClicked -= handler;
      }

      /// <summary>Subscribes a handler to the image double click notification.</summary>
      /// <param name="handler">The handler.</param>
      public void AddImageDoubleClicked (EventHandler<PluginEventArgs> handler)
      {
         ImageDoubleClicked += handler;
      }

      /// <summary>Unsubscribes a handler from the image double click notification.</summary>
      /// <param name="handler">The handler.</param>
      public void RemoveImageDoubleClicked (EventHandler<PluginEventArgs> handler)
      {
         ImageDoubleClicked -= handler;
      }

      #endregion

      /// <summary>Invokes all handlers subscribed to the image click notification.</summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">An <see cref="PluginEventArgs"/> that contains the event data.</param>
      private void onPluginControlClicked (object sender, PluginEventArgs e)
      {
         if (ImageClicked != null) ImageClicked (sender, e);
      }

      /// <summary>Invokes all handlers subscribed to the image double click notification.</summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="PluginEventArgs"/> instance containing the event data.</param>
      private void onPluginControlDoubleClicked (object sender, PluginEventArgs e)
      {
         if (ImageDoubleClicked != null) ImageDoubleClicked (sender, e);
      }

      /// <summary>Can be called to fill the list with plug-ins from the specified plug-in group.</summary>
      /// <param name="pluginControllers">The plug-in controllers to add.</param>
      /// <param name="pluginType">The plug-in type filter.</param>
      /// <param name="category">The plug-in category filter.</param>
      /// <param name="image">The image to which the effects will be applied, if needed.</param>
      /// <param name="previewMode">Specifies whether each plug-in will be applied as preview image effect, if needed.</param>
      public void PopulatePreviews (CategorizedPluginControllers pluginControllers, string pluginType, string category, Bitmap image, bool previewMode)     
      {
         // The list is rebuilt on each call. Entries from an earlier category are removed first.
         _mainPanel.Images.Clear(true);
         _titleLabel.Text = category;

         foreach (BasePluginController controller in pluginControllers)
         {
            PreviewEnabledPluginBase plugin = controller.BaseInstance as PreviewEnabledPluginBase;

            // Only enabled, browsable plug-ins whose type and category match the filters exactly
            // are listed.
            if (controller.Enabled && plugin.Browsable && plugin.Type == pluginType && plugin.Category == category)
            {
               Bitmap thumbnail = null;
               // With previews off, a 1x1 bitmap stands in so every matching plug-in still gets an
               // entry with its caption.
               if (previewMode) thumbnail = getPreviewImage(image, controller, plugin);
               else thumbnail = new Bitmap(1, 1); //Do not produce preview images

               //Create the graphic image, associate it with the plug-in controller and add it to the images collection
               GraphicImage temp = new GraphicImage(_mainPanel, thumbnail);
               temp.Caption = plugin.Title;
               // The controller is kept in Tag. UpdatePreviews and the click handlers read it back
               // from there.
               temp.Tag = controller;
               _mainPanel.Images.Add(temp, false);
            }
         }

         // Recalculate the graphic images positions and redraw
         _mainPanel.RepositionImages();
      }

      /// <summary>Regenerates the thumbnail images of the preview enabled plug-ins.</summary>
      /// <param name="image">The original image to which the plug-in effects will be applied.</param>
      public void UpdatePreviews (Bitmap image)
      {
         // Create effect thumbnail for each controller
         foreach (GraphicImage graphicImage in _mainPanel.Images)
         {
            BasePluginController pluginController = graphicImage.Tag as BasePluginController;
            // When no preview is produced, for example a Normal plug-in without its own image, the
            // current thumbnail is kept.
            Bitmap newThumbnail = getPreviewImage(image, pluginController, pluginController.BaseInstance as PreviewEnabledPluginBase);

            // Set the new image
            if (newThumbnail != null)
               graphicImage.UpdateImage(newThumbnail);
         }
      }

      /// <summary>Gets the preview image of the specified plug-in.</summary>
      /// <param name="image">The original image to which the preview images will be applied if needed.</param>
      /// <param name="pluginController">The plug-in controller.</param>
      /// <param name="previewEnabledPluginBase">The plug-in.</param>
      /// <returns>The preview image, or <see langword="null"/> if none was produced.</returns>
      private Bitmap getPreviewImage (Bitmap image, BasePluginController pluginController, PreviewEnabledPluginBase previewEnabledPluginBase)
      {
         Bitmap preview = null;

         //Create preview images, if they are needed
         PreviewImageTypes previewType = previewEnabledPluginBase.PreviewImageType;

         switch (previewType)
         {
            case PreviewImageTypes.Normal:
               if (previewEnabledPluginBase.PreviewImage != null)
               {
                  // Normal shows a picture supplied by the plug-in rather than the user's image.
                  // Without one, no preview is produced and null is returned.
                  preview = GetScaledImage (previewEnabledPluginBase.PreviewImage);
               }
               break;
            case PreviewImageTypes.Image:
               // The effect runs on the small scaled copy, not the full image, which keeps preview
               // generation cheap.
               preview = GetScaledImage (image);
               Rectangle [] fullAreas = new Rectangle [] { new Rectangle (0, 0, preview.Width, preview.Height) };
               if (previewEnabledPluginBase is FilteringPluginBase)
                  FilterProcessor.Apply (preview, previewEnabledPluginBase as FilteringPluginBase, previewEnabledPluginBase.PreviewParameters, fullAreas);
               else if (previewEnabledPluginBase is ArtworkPluginBase)
                  ArtworkProcessor.Apply (preview, previewEnabledPluginBase as ArtworkPluginBase, previewEnabledPluginBase.PreviewParameters, fullAreas, 1.0f);
               break;
            case PreviewImageTypes.Selection:
               preview = GetScaledImage (image);
               // The central half in each direction. For a 64x48 preview the rectangle runs from
               // (16,12) to (48,36), 32 by 24 pixels. The casts truncate odd results.
               Rectangle subRect = Rectangle.FromLTRB ((int)(preview.Width * 0.25f), (int)(preview.Height * 0.25f), (int)(preview.Width * 0.75f), (int)(preview.Height * 0.75f));
               if (previewEnabledPluginBase is FilteringPluginBase)
                  FilterProcessor.Apply (preview, previewEnabledPluginBase as FilteringPluginBase, previewEnabledPluginBase.PreviewParameters, new Rectangle [] { subRect });
               else if (previewEnabledPluginBase is ArtworkPluginBase)
                  ArtworkProcessor.Apply (preview, previewEnabledPluginBase as ArtworkPluginBase, previewEnabledPluginBase.PreviewParameters, subRect, 1.0f);
               Graphics gr = Graphics.FromImage (preview);
               // The outline is drawn after the effect so it marks the processed region without
               // being filtered itself.
               gr.DrawRectangle (Pens.White, subRect);
               // Disposing the Graphics releases its GDI+ resources. The bitmap itself is returned
               // to the caller.
               gr.Dispose ();
               gr = null;
               break;
            case PreviewImageTypes.Half:
               preview = GetScaledImage (image);
               // Only the right half is processed. For width 64 it spans x 32 to 64. For width 63
               // it spans 31 to 63, so the processed side gets the odd column.
               Rectangle [] halfAreas = new Rectangle [] { Rectangle.FromLTRB (preview.Width / 2, 0, preview.Width, preview.Height) };
               if (previewEnabledPluginBase is FilteringPluginBase)
                  FilterProcessor.Apply (preview, previewEnabledPluginBase as FilteringPluginBase, previewEnabledPluginBase.PreviewParameters, halfAreas);
               else if (previewEnabledPluginBase is ArtworkPluginBase)
                  ArtworkProcessor.Apply (preview, previewEnabledPluginBase as ArtworkPluginBase, previewEnabledPluginBase.PreviewParameters, halfAreas, 1.0f);
               Graphics gr2 = Graphics.FromImage (preview);
               // The divider is drawn at the same x as the area's left edge, after the effect, so
               // it separates the untouched and processed halves.
               gr2.DrawLine (Pens.White, new Point (preview.Width / 2, 0), new Point (preview.Width / 2, preview.Height));
               gr2.Dispose ();
               gr2 = null;
               break;
         }

         return preview;
      }

      /// <summary>Gets the scaled image.</summary>
      /// <param name="image">The original image.</param>
      /// <returns>The image scaled down to the thumbnail size.</returns>
      private Bitmap GetScaledImage (Bitmap image)
      {
         lock (_thumbnailCreatorSyncRoot)
         {
            //Set the thumbnail attributes
            ThumbnailAttributes tAttributes = new ThumbnailAttributes();
            // DownscaleOnly keeps small pictures at their own size, so a preview can be smaller
            // than ImageSize. The preview rectangles below are therefore computed from the
            // preview's real width and height.
            tAttributes.FitType = ThumbnailFitTypes.DownscaleOnly;
            tAttributes.Size = _mainPanel.ImageSize;

            return ThumbnailCreator.FromImage(image, tAttributes);
         }
      }

      /// <summary>Invoked when an image is single clicked in the images flow list.</summary>
      /// <param name="sender">The images flow panel.</param>
      /// <param name="e">The event arguments.</param>
      private void imageMouseClick (object sender, ImageMouseEventArgs e)
      {
         // Only left-button clicks are reported.
         if (e.MouseEventArgs.Button == MouseButtons.Left)
         {
            // Subscribers receive this control as sender, not the inner flow panel, along with the
            // plug-in stored in the clicked entry.
            onPluginControlClicked (this, new PluginEventArgs ((e.Image.Tag as BasePluginController).BaseInstance as PreviewEnabledPluginBase));
         }
      }

      /// <summary>Invoked when an image is double clicked in the images flow list.</summary>
      /// <param name="sender">The images flow panel.</param>
      /// <param name="e">The event arguments.</param>
      private void imageMouseDoubleClick (object sender, ImageMouseEventArgs e)
      {
         if (e.MouseEventArgs.Button == MouseButtons.Left)
         {
            onPluginControlDoubleClicked (this, new PluginEventArgs ((e.Image.Tag as BasePluginController).BaseInstance as PreviewEnabledPluginBase));
         }
      }

      /// <summary>Gets the thumbnails size.</summary>
      /// <returns>The image size.</returns>
      public Size GetImageSize ()
      {
         return _mainPanel.ImageSize;
      }

      /// <summary>
      /// Sets the size of the thumbnails.
      /// </summary>
      /// <param name="value">The size.</param>
      public void SetImageSize (Size value)
      {
         // Thumbnails created later use this size, since GetScaledImage reads it. Thumbnails
         // already in the list are regenerated only by UpdatePreviews or PopulatePreviews.
         _mainPanel.ImageSize = value;
      }
   }
}
