/*
 * Shows plugin previews as a scrolling list with one PluginItemControl row per category, and
 * re-raises the rows' click and double-click events to subscribers with the panel as sender. Each
 * LoadPlugins call disposes the existing rows and rebuilds them from the plugin controllers, while
 * SetThumbnail refreshes the previews of rows already loaded. The time of the last refresh is
 * stored so callers can ask whether the panel is newer than a given moment.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Dranefen.PluginServices;
using Dranefen.PluginsInterface;
using VisionsPhotoEditor;

#endregion


[ToolboxItem( false )]
internal sealed class PluginPanel : UserControl
{
	#region Private fields

	private System.ComponentModel.IContainer components;
	private Dranefen.GUI.ControlsList controlsList;
	/// <summary>
	/// Holds the AddItemClicked subscribers; OnMouseEnter raises it when a row reports an image
	/// click.
	/// </summary>
	private EventHandler<PluginEventArgs> mouseEnterHandler;
	/// <summary>
	/// Holds the AddItemDoubleClicked subscribers, raised by OnMouseClick.
	/// </summary>
	private EventHandler<PluginEventArgs> mouseClickHandler;

	/// <summary>
	/// Stays at DateTime.MinValue until a load with keepImages or a SetThumbnail call, so
	/// IsRefreshedAfter returns false before then.
	/// </summary>
	private DateTime lastShowed = DateTime.MinValue;

	#endregion

	public PluginPanel( )
	{
		InitializeComponent( );
	}

	protected override void Dispose( bool disposing )
	{
		if ( ( disposing ) && ( components != null ) )
		{
			components.Dispose( );
		}
		base.Dispose( disposing );
	}

	private void InitializeComponent( )
	{
		this.controlsList = new Dranefen.GUI.ControlsList( );
		this.SuspendLayout( );
		// 
		// controlsList
		// 
		this.controlsList.AutoScroll = true;
		this.controlsList.Dock = System.Windows.Forms.DockStyle.Fill;
		this.controlsList.Location = new System.Drawing.Point( 0, 0 );
		this.controlsList.MouseWheelOn = true;
		this.controlsList.Name = "controlsList";
		this.controlsList.Size = new System.Drawing.Size( 355, 150 );
		this.controlsList.TabIndex = 1;
		this.controlsList.VerticalSpacing = 0;
		// 
		// FastFloatControls
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add( this.controlsList );
		this.Font = new System.Drawing.Font( "Tahoma", 8.25F,
			System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte) ( 177 ) ) );
		this.Name = "FastFloatControls";
		this.Size = new System.Drawing.Size( 355, 150 );
		this.ResumeLayout( false );

	}

	public void AddItemClicked( EventHandler<PluginEventArgs> handler )
	{
		mouseEnterHandler += handler;
	}

	public void RemoveItemClicked( EventHandler<PluginEventArgs> handler )
	{
		mouseEnterHandler -= handler;
	}

	/// <summary>
	/// Subscribers added here are raised from the items' double-click events.
	/// </summary>
	public void AddItemDoubleClicked( EventHandler<PluginEventArgs> handler )
	{
		mouseClickHandler += handler;
	}

	public void RemoveItemDoubleClicked( EventHandler<PluginEventArgs> handler )
	{
		mouseClickHandler -= handler;
	}

	private void OnMouseEnter( object sender, PluginEventArgs e )
	{
		if ( mouseEnterHandler != null )
		{
			mouseEnterHandler( this, e );
		}
	}

	private void OnMouseClick( object sender, PluginEventArgs e )
	{
		if ( mouseClickHandler != null )
		{
			mouseClickHandler( this, e );
		}
	}

	public void LoadPlugins( CategorizedPluginControllers pluginControllers, string interfaceType, Bitmap bitmap, bool keepImages )
	{
		// Uses 64 by 64 pixel previews.
		LoadPlugins( pluginControllers, interfaceType, bitmap, new Size( 64, 64 ), keepImages );
	}

	public void LoadPlugins( CategorizedPluginControllers pluginControllers, string interfaceType, Bitmap bitmap, Size size, bool keepImages )
	{
		Cursor = Cursors.WaitCursor;
		// Existing category rows are dropped before reloading, so calling this twice never
		// duplicates categories; they are disposed with their handles and thumbnails.
		Control[] rows = new Control[ controlsList.Controls.Count ];
		// The rows are copied out first because Clear empties the collection, and the array is
		// what lets them be disposed afterwards.
		controlsList.Controls.CopyTo( rows, 0 );
		controlsList.Controls.Clear( );
		foreach ( Control row in rows ) row.Dispose( );

		// Получаем словарь доступных категорий
		CategoriesContainer categories = pluginControllers.GetCategories( interfaceType );

		if ( categories != null )
		{
			foreach ( string category in categories )
			{
				AddRange( pluginControllers, bitmap, interfaceType, category, size, keepImages );
			}
		}

		if ( keepImages )
		{
			lastShowed = DateTime.Now;
		}
		
		Cursor = Cursors.Default;
	}

	/// <summary>
	/// Lists the plugins of every type the enabled, browsable plugins carry, one type after the
	/// other, each with its category rows.
	/// </summary>
	public void LoadPlugins( CategorizedPluginControllers pluginControllers, Bitmap bitmap, bool keepImages )
	{
		Cursor = Cursors.WaitCursor;
		Control[] rows = new Control[ controlsList.Controls.Count ];
		controlsList.Controls.CopyTo( rows, 0 );
		controlsList.Controls.Clear( );
		foreach ( Control row in rows ) row.Dispose( );

		List<string> types = new List<string>( );

		// Collects each distinct plugin Type in the order the controllers are enumerated;
		// controllers whose instance is not a ParameterizedPluginBase are skipped.
		foreach ( BasePluginController controller in pluginControllers )
		{
			ParameterizedPluginBase plugin = controller.BaseInstance as ParameterizedPluginBase;

			if ( plugin != null && controller.Enabled && plugin.Browsable && !types.Contains( plugin.Type ) )
			{
				types.Add( plugin.Type );
			}
		}

		foreach ( string type in types )
		{
			foreach ( string category in pluginControllers.GetCategories( type ) )
			{
				AddRange( pluginControllers, bitmap, type, category, new Size( 64, 64 ), keepImages );
			}
		}

		if ( keepImages )
		{
			lastShowed = DateTime.Now;
		}

		Cursor = Cursors.Default;
	}

	public void SetThumbnail( Bitmap bitmap )
	{
		Cursor = Cursors.WaitCursor;

		// Every row added in this class comes from AddRange, so each is a PluginItemControl.
		// lastShowed is updated here whether or not the rows were loaded with keepImages.
		foreach ( PluginItemControl view in controlsList.Controls )
		{
			view.UpdatePreviews( bitmap );
		}

		lastShowed = DateTime.Now;
		Cursor = Cursors.Default;
	}


	private void AddRange( CategorizedPluginControllers pluginControllers, Bitmap sourceBitmap, string interfaceType, string category, Size size, bool keepImages )
	{
		// Builds the row for a single category in this order: preview size, then the click and
		// double-click forwarders, then its previews, and finally adds it to the list.
		PluginItemControl flatControl = new PluginItemControl( );
		flatControl.SetImageSize( size );
	
		// Устанавливаем обработчики событий для первой и второй кнопок
		flatControl.AddImageClicked( OnMouseEnter );
		flatControl.AddImageDoubleClicked( OnMouseClick );

		// Добавляем на панель
		flatControl.PopulatePreviews( pluginControllers, interfaceType, category, sourceBitmap, keepImages );

		// Добавляем на стек
		controlsList.Controls.Add( flatControl );
	}

	public bool IsRefreshedAfter( DateTime dateTime )
	{
		// The comparison is strict, so a refresh made at exactly dateTime returns false.
		return lastShowed > dateTime;
	}
}
