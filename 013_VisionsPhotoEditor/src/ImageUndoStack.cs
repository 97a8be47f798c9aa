/*
 * Keeps a bounded, linear undo/redo history of image edits, with each slot holding saved pixel
 * regions or saved EXIF properties. Push writes at the cursor and drops the redo tail. When the
 * array is full, Push first evicts the oldest slot by shifting the rest down. Undo and Redo apply
 * the slot at the cursor to the caller's bitmap, then overwrite that slot with an entry capturing
 * the state just replaced, so the same slot serves the opposite direction next time. A version
 * counter compared with a saved mark tells whether the image matches its last save.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Imaging;

using Dranefen.Imaging;

#endregion


internal sealed class ImageUndoStack
{
	// Private fields

	int currentActions;
	/// <summary>
	/// maxActions marks the end of the valid entries; slots from currentActions (the cursor) up to
	/// maxActions - 1 are the ones Redo can reapply.
	/// </summary>
	int maxActions;
	/// <summary>
	/// The value of totalActions at the last MarkSaved.
	/// </summary>
	int cancelledActions;
	/// <summary>
	/// Version counter: goes up by one per Push and per Redo, and down by one per Undo that runs.
	/// </summary>
	int totalActions;
	int counter;

	ImageHistoryEntry[] actionsList;

	/// <summary>
	/// Takes history length.
	/// </summary>
	public ImageUndoStack( int historyLength )
	{
		// A length below 1 becomes 1, so Push always has a slot to write.
		if ( historyLength < 1 )
			historyLength = 1;

		counter = historyLength;

		actionsList = new ImageHistoryEntry[historyLength];
	}

	/// <summary>
	/// Take a Bitmap, write it to the actions list.
	/// </summary>
	public void Push( Bitmap bmp, Rectangle[] regions, string operationName )
	{
		totalActions++;

		// Only remove the first History elements if our array is full
		if ( currentActions == counter )
		{				
			// Example with capacity 3 holding A, B, C: A is disposed, the shift gives B, C, C, the
			// cursor drops to 2, and D is written there, giving B, C, D.
			actionsList[0].Dispose( );

			for ( int i = 1; i < counter; i++ )				
				actionsList[i - 1] = actionsList[i]; 				
			
			currentActions--;
		}

		actionsList[currentActions] = ImageHistoryEntry.FromImage( bmp, regions, operationName );
		currentActions++;
		// The redo range now ends at the new entry, so nothing undone before this push can be
		// redone.
		maxActions = currentActions;

		// Dispose all Bitmaps of Redo buffer
		ClearUpperBitmaps( );
	}

	public void Push( ExifTag[] propertyIds, PropertyItem[] changedProperties, ExifOperation action, string operationName )
	{
		totalActions++;

		// Only remove the first History elements if our array is full
		if ( currentActions == counter )
		{				
			actionsList[0].Dispose( );

			for ( int i = 1; i < counter; i++ )				
				actionsList[i - 1] = actionsList[i]; 				
			
			currentActions--;
		}

		actionsList[currentActions] = ImageHistoryEntry.FromExif( propertyIds, changedProperties, action, operationName );
		currentActions++;
		maxActions = currentActions;

		// Dispose all Bitmaps of Redo buffer
		ClearUpperBitmaps( );
	}

	public void Undo( ref Bitmap image )
	{
		if ( CanUndo( ) )
		{
			totalActions--;
			currentActions--;

			ImageHistoryEntry current = actionsList[currentActions];
			ImageHistoryEntry buf = ImageHistoryEntry.Empty;

			switch ( current.ActionType )
			{
				case EditKind.BitmapChanged :
				{
					// Same size: the affected regions of the current image are captured for Redo,
					// the saved pixels are copied back at their offsets, and the old entry is
					// released.
					if ( current.Size == image.Size )
					{
						buf = ImageHistoryEntry.FromImage( image, current.Regions, current.Name );
						ImageHistoryEntry.CopyPixels( current.Source, image, current.Regions, current.Offsets );
						actionsList[currentActions].Dispose( );
					}
					else
					{
						// Size differs, so the pixels can't go back in place: the whole current
						// image is captured and then disposed, and the caller's reference is
						// swapped for the stored bitmap, which is why image is passed by ref.
						Bitmap oldImage = image;

						Rectangle[] rect = new Rectangle[1];
						rect[0] = new Rectangle( 0, 0, image.Width, image.Height );							
						buf = ImageHistoryEntry.FromImage( oldImage, rect, current.Name );

						oldImage.Dispose( );
						image = current.Source;
					}
					break;
				}
				case EditKind.ExifChanged :
				{

					ExifEditor ee = new ExifEditor( image );

					switch ( current.ExifChangedAction )
					{
						case ExifOperation.Set :
						{
							buf = ImageHistoryEntry.FromExif( current.PropertyIds, ee.Bitmap.PropertyItems, current.ExifChangedAction, current.Name );

							foreach ( PropertyItem pi in current.Source.PropertyItems )
							{
								ee.SetProperty( pi.Type, pi.Id, pi.Value );
							}
							break;
						}
						// Remove is undone by setting the stored properties again; buf keeps them
						// so Redo can remove the same tags.
						case ExifOperation.Remove :
						{
							buf = ImageHistoryEntry.FromExif( current.PropertyIds, current.Source.PropertyItems, current.ExifChangedAction, current.Name );

							foreach ( PropertyItem pi in current.Source.PropertyItems )
							{
								ee.SetProperty( pi.Type, pi.Id, pi.Value );
							}
							break;
						}
						case ExifOperation.UndoRemove :
						{
							buf = ImageHistoryEntry.FromExif( current.PropertyIds, ee.Bitmap.PropertyItems, current.ExifChangedAction, current.Name );

							foreach ( ExifTag pi in current.PropertyIds )
							{
								ee.RemoveProperty( pi.ID );
							}
							break;
						}
					}
					break;
				}
				default :
				{
					return;
				}
			}
			// The slot now holds the inverse of what was just applied.
			actionsList[currentActions] = buf;
		}
	}

	/// <summary>
	/// Mirrors Undo on the slot at the cursor and then advances the cursor. Action codes are read
	/// in the forward sense, so Remove removes again and UndoRemove sets the properties back.
	/// </summary>
	public void Redo( ref Bitmap image )
	{
		if ( CanRedo( ) )
		{
			totalActions++;

			ImageHistoryEntry current = actionsList[currentActions];
			ImageHistoryEntry buf = ImageHistoryEntry.Empty;

			switch ( current.ActionType )
			{
				case EditKind.BitmapChanged :
				{
					if ( current.Size == image.Size )
					{
						buf = ImageHistoryEntry.FromImage( image, current.Regions, current.Name );
						ImageHistoryEntry.CopyPixels( current.Source, image, current.Regions, current.Offsets );
						actionsList[currentActions].Dispose( );
					}
					else
					{
						Bitmap oldImage = image;

						Rectangle[] rect = new Rectangle[1];
						rect[0] = new Rectangle( 0, 0, image.Width, image.Height );							
						buf = ImageHistoryEntry.FromImage( oldImage, rect, current.Name );

						oldImage.Dispose( );
						image = current.Source;
					}
					break;
				}
				case EditKind.ExifChanged :
				{

					ExifEditor ee = new ExifEditor( image );

					switch ( current.ExifChangedAction )
					{
						case ExifOperation.Set :
						{
							buf = ImageHistoryEntry.FromExif( current.PropertyIds, ee.Bitmap.PropertyItems, current.ExifChangedAction, current.Name );

							foreach ( PropertyItem pi in current.Source.PropertyItems )
							{
								ee.SetProperty( pi.Type, pi.Id, pi.Value );
							}
							break;
						}
						case ExifOperation.UndoRemove :
						{
							buf = ImageHistoryEntry.FromExif( current.PropertyIds, null, current.ExifChangedAction, current.Name );

							foreach ( PropertyItem pi in current.Source.PropertyItems )
							{
								ee.SetProperty( pi.Type, pi.Id, pi.Value );
							}
							break;
						}
						case ExifOperation.Remove :
						{
							buf = ImageHistoryEntry.FromExif( current.PropertyIds, current.Source.PropertyItems, current.ExifChangedAction, current.Name );

							foreach ( ExifTag pi in current.PropertyIds )
							{
								ee.RemoveProperty( pi.ID );
							}
							break;
						}
					}
					break;
				}
				default :
				{
					return;
				}
			}
			actionsList[currentActions] = buf;
			currentActions++;
		}
	}

	public void Clear( )
	{
		// Only slots below maxActions are disposed, and totalActions is kept, so afterwards
		// IsSaved holds only when that counter is 0.
		for ( int i = 0; i < maxActions; i++ )
		{
			actionsList[i].Dispose( );
		}

		currentActions = maxActions = cancelledActions = 0;
	}

	private void ClearUpperBitmaps( )
	{
		// Releases the stored bitmaps from the cursor to the end of the array; the slots keep
		// their entries.
		for ( int i = currentActions; i < counter; i++ )
		{
			if ( actionsList[i].Source != null )
			{
				actionsList[i].Source.Dispose( );
			}
		}
	}

	public ImageHistoryEntry PeekUndo( )
	{
		if ( CanUndo( ) )
		{
			return actionsList[currentActions - 1];
		}
		return ImageHistoryEntry.Empty;
	}

	public ImageHistoryEntry PeekRedo( )
	{
		if ( CanRedo( ) )
		{
			return actionsList[currentActions];
		}
		return ImageHistoryEntry.Empty;
	}

	public bool CanUndo( )
	{
		return currentActions > 0;
	}

	public bool CanRedo( )
	{
		return currentActions < maxActions;
	}

	public bool HasHistory( )
	{
		return maxActions > 0;
	}

	/// <summary>
	/// Example: two pushes and a MarkSaved leave both counters at 2; an Undo makes totalActions 1,
	/// so the image is not saved, and a Redo brings it back to 2, so it is saved again.
	/// </summary>
	public bool IsSaved( )
	{
		return totalActions == cancelledActions;
	}

	public void MarkSaved( )
	{
		cancelledActions = totalActions;
	}

	public int Capacity( )
	{
		return counter; 
	}

	public int Version( )
	{
		return totalActions; 
	}
}
