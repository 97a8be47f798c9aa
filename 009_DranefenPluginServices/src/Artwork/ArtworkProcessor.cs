using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;
using Dranefen.Imaging;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;
using Dranefen.PluginsInterface.Filtering;
using Dranefen.PluginServices.Filtering;

namespace Dranefen.PluginServices.Artwork {
	/// <summary>
	/// Plays the step list of an artwork plugin on a bitmap. Each step runs its filter, found by key
	/// or by Guid among PluginsManager.FilteringPlugins, on the image or on the layer of the open
	/// layer block; a layer starts as a copy of the original image, the last layer or the current
	/// image, and when its block ends it is blended into the current image and/or the previous
	/// layer. Only the given regions of the image change.
	/// </summary>
	public sealed class ArtworkProcessor {
		private Bitmap bitmap;
		private int threadCount;
		private volatile ProcessStates state = ProcessStates.Idle;
		private Thread thread;
		private FilterProcessor filterProcessor;
		private object stateLock = new object();

		public event EventHandler ArtworkStarted;
		public event EventHandler<ProgressEventArgs> ArtworkProgress;
		public event EventHandler ArtworkFinished;
		public event EventHandler ArtworkAborted;
		public event EventHandler<ArtworkStepEventArgs> ArtworkStepStarted;
		public event EventHandler<ArtworkStepEventArgs> ArtworkStepFinished;
		public event EventHandler<ArtworkStepProgressEventArgs> ArtworkStepProgress;

		public ArtworkProcessor() {
			threadCount = Math.Min(Math.Max(Environment.ProcessorCount, 1), 32);
		}

		public ArtworkProcessor(Bitmap image) : this() {
			bitmap = image;
		}

		/// <summary>
		/// Sets the image the next artwork is applied to; it is changed in place.
		/// </summary>
		public void LoadImage(Bitmap image) {
			bitmap = image;
		}

		/// <summary>
		/// Gets the image, with the artwork applied once ArtworkFinished is raised.
		/// </summary>
		public Bitmap Bitmap {
			get { return bitmap; }
		}

		public ProcessStates State {
			get { return state; }
		}

		/// <summary>
		/// Gets/Sets the number of threads each step's filter may use.
		/// </summary>
		public int TotalThreads {
			get { return threadCount; }
			set { threadCount = value; }
		}

		/// <summary>
		/// Starts the artwork on a worker thread and returns; a run still going is aborted first.
		/// The step parameters that scale are scaled by the given factor. A step whose filter is
		/// missing or fails aborts the run. An aborted run leaves the image as it was.
		/// </summary>
		public void Apply(ArtworkPluginBase plugin, PluginParameters parameters, Rectangle[] bounds, double scale) {
			lock (stateLock) {
				if (state == ProcessStates.Running) {
					Abort();
				}
				state = ProcessStates.Running;
				thread = new Thread(delegate() { Run(plugin, parameters, bounds, scale); });
				thread.IsBackground = true;
				thread.Start();
			}
		}

		/// <summary>
		/// Stops the running artwork and waits until it has stopped; ArtworkAborted is raised.
		/// </summary>
		public void Abort() {
			Thread worker = thread;
			if (state != ProcessStates.Running) {
				return;
			}
			state = ProcessStates.Aborting;
			FilterProcessor processor = filterProcessor;
			if (processor != null) {
				processor.Abort();
			}
			if (worker != null && worker != Thread.CurrentThread) {
				worker.Join();
			}
		}

		/// <summary>
		/// Applies the artwork to one region and returns when it is done.
		/// </summary>
		public static void Apply(Bitmap bitmap, ArtworkPluginBase plugin, PluginParameters parameters, Rectangle bounds, float scale) {
			Apply(bitmap, plugin, parameters, new Rectangle[] { bounds }, scale);
		}

		/// <summary>
		/// Applies the artwork and returns when it is done; like an aborted run, a step whose
		/// filter is absent leaves the image as it was.
		/// </summary>
		public static void Apply(Bitmap bitmap, ArtworkPluginBase plugin, PluginParameters parameters, Rectangle[] bounds, float scale) {
			ArtworkProcessor processor = new ArtworkProcessor(bitmap);
			using (Bitmap original = Copy(bitmap)) {
				try {
					processor.Play(plugin, parameters, bounds, scale, original, true);
				}
				catch (MissingPluginException) {
					Blend(original, bitmap, FixBounds(bitmap, bounds), null);
				}
			}
		}

		private void Run(ArtworkPluginBase plugin, PluginParameters parameters, Rectangle[] bounds, double scale) {
			Bitmap original = null;
			bool completed = false;
			try {
				OnArtworkStarted();
				original = Copy(bitmap);
				// An abort that comes after the last step still aborts the run.
				completed = Play(plugin, parameters, bounds, scale, original, false) && state == ProcessStates.Running;
			}
			catch (Exception) {
				completed = false;
			}
			finally {
				filterProcessor = null;
				if (!completed && original != null) {
					Blend(original, bitmap, FixBounds(bitmap, bounds), null);
				}
				if (original != null) {
					original.Dispose();
				}
				state = ProcessStates.Idle;
			}

			if (completed) {
				OnArtworkFinished();
			}
			else {
				OnArtworkAborted();
			}
		}

		/// <summary>
		/// Plays the steps; returns false when the run was aborted.
		/// </summary>
		private bool Play(ArtworkPluginBase plugin, PluginParameters parameters, Rectangle[] bounds, double scale, Bitmap original, bool synchronous) {
			ArtworkStepsContainer steps = new ArtworkStepsContainer();
			plugin.GenerateArtworkSteps(steps, parameters != null ? parameters : plugin.DefaultParameters, new GlobalArtworkParams(bitmap.Size, scale));
			if (!steps.ArtworkValid) {
				throw new InvalidOperationException("The artwork leaves a layer block open.");
			}
			bounds = FixBounds(bitmap, bounds);

			Bitmap layer = null;
			Bitmap lastLayer = null;
			bool onLayer = false;
			int index = 0;
			try {
				foreach (object step in steps) {
					if (!synchronous && state != ProcessStates.Running) {
						return false;
					}

					if (step is LayerStartStep) {
						InputSurface copyFrom = (step as LayerStartStep).CopyFrom;
						Bitmap source = bitmap;
						if (copyFrom == InputSurface.OriginalImage) {
							source = original;
						}
						else if (copyFrom == InputSurface.LastLayer && lastLayer != null) {
							source = lastLayer;
						}
						layer = Copy(source);
						onLayer = true;
					}
					else if (step is LayerEndStep) {
						LayerEndStep end = step as LayerEndStep;
						if ((end.Target & BelndingTargets.CurrentImage) != 0) {
							Blend(layer, bitmap, bounds, end.BlendParams);
						}
						if ((end.Target & BelndingTargets.PreviousLayer) != 0 && lastLayer != null) {
							Blend(layer, lastLayer, bounds, end.BlendParams);
							layer.Dispose();
						}
						else {
							// The finished layer is the one the next block can start from.
							if (lastLayer != null) {
								lastLayer.Dispose();
							}
							lastLayer = layer;
						}
						layer = null;
						onLayer = false;
					}
					else if (step is SwitchActiveLayer) {
						onLayer = !onLayer && layer != null;
					}
					else {
						ArtworkStepBase artworkStep = step as ArtworkStepBase;
						OnArtworkStepStarted(new ArtworkStepEventArgs(index, artworkStep));

						FilteringPluginBase filter = FindFilter(artworkStep);
						PluginParameters stepParameters = artworkStep.Parameters;
						if (artworkStep.AutoScaleParameters && scale != 1d && stepParameters is IParameterScalable) {
							stepParameters = (stepParameters as IParameterScalable).Scale(scale);
						}

						Bitmap target = onLayer ? layer : bitmap;
						if (synchronous) {
							FilterProcessor.Apply(target, filter, stepParameters, (Rectangle[])bounds.Clone());
						}
						else if (!RunFilter(target, filter, stepParameters, bounds, index, artworkStep)) {
							return false;
						}

						OnArtworkStepFinished(new ArtworkStepEventArgs(index, artworkStep));
					}

					index++;
					OnArtworkProgress(new ProgressEventArgs(index, steps.Count));
				}
				return true;
			}
			finally {
				if (layer != null) {
					layer.Dispose();
				}
				if (lastLayer != null) {
					lastLayer.Dispose();
				}
			}
		}

		/// <summary>
		/// Runs one step's filter on its own threads and waits for it; returns false when it was
		/// aborted.
		/// </summary>
		private bool RunFilter(Bitmap target, FilteringPluginBase filter, PluginParameters parameters, Rectangle[] bounds, int index, ArtworkStepBase step) {
			FilterProcessor processor = new FilterProcessor(target);
			processor.TotalThreads = threadCount;
			ManualResetEvent done = new ManualResetEvent(false);
			bool completed = false;
			processor.FilterProgress += delegate(object sender, ProgressEventArgs e) {
				OnArtworkStepProgress(new ArtworkStepProgressEventArgs(index, step, e.CurrentByte, e.TotalBytes));
			};
			processor.FilterCompleted += delegate(object sender, EventArgs e) {
				completed = true;
				done.Set();
			};
			processor.FilterAborted += delegate(object sender, EventArgs e) {
				done.Set();
			};

			filterProcessor = processor;
			if (state != ProcessStates.Running) {
				return false;
			}
			processor.Apply(filter, parameters, (Rectangle[])bounds.Clone(), false);
			done.WaitOne();
			filterProcessor = null;
			return completed && state == ProcessStates.Running;
		}

		/// <summary>
		/// Finds the filter a step names; throws MissingPluginException when there is none.
		/// </summary>
		private static FilteringPluginBase FindFilter(ArtworkStepBase step) {
			BaseController controller = null;
			if (step is KeyBasedArtworkStep) {
				controller = PluginsManager.FilteringPlugins[(step as KeyBasedArtworkStep).Key];
			}
			else if (step is GuidBasedArtworkStep) {
				controller = PluginsManager.FilteringPlugins[(step as GuidBasedArtworkStep).PluginGuid];
			}

			BasePluginController pluginController = controller as BasePluginController;
			FilteringPluginBase filter = pluginController != null ? pluginController.BaseInstance as FilteringPluginBase : null;
			if (filter == null) {
				throw new MissingPluginException();
			}
			return filter;
		}

		/// <summary>
		/// A copy of the regions cut to the image; no region means the whole image.
		/// </summary>
		private static Rectangle[] FixBounds(Bitmap image, Rectangle[] bounds) {
			if (bounds == null || bounds.Length == 0) {
				return new Rectangle[] { new Rectangle(Point.Empty, image.Size) };
			}
			Rectangle[] fixedBounds = (Rectangle[])bounds.Clone();
			ImagingHelpers.FixImageBoundries(image, fixedBounds);
			return fixedBounds;
		}

		private static Bitmap Copy(Bitmap source) {
			Bitmap copy = new Bitmap(source.Width, source.Height, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(copy)) {
				g.CompositingMode = CompositingMode.SourceCopy;
				g.DrawImage(source, new Rectangle(Point.Empty, source.Size), new Rectangle(Point.Empty, source.Size), GraphicsUnit.Pixel);
			}
			return copy;
		}

		/// <summary>
		/// Blends the layer into the target within the regions; without a blender the layer's
		/// pixels replace the target's.
		/// </summary>
		private static void Blend(Bitmap layer, Bitmap target, Rectangle[] bounds, BlendingParameters blendParams) {
			if (blendParams != null && blendParams.Blender != null) {
				ImageBlender.Blend(layer, target, Point.Empty, bounds, blendParams);
				return;
			}
			using (Graphics g = Graphics.FromImage(target)) {
				g.CompositingMode = CompositingMode.SourceCopy;
				foreach (Rectangle bound in bounds) {
					g.DrawImage(layer, bound, bound, GraphicsUnit.Pixel);
				}
			}
		}

		#region Event raising

		private void OnArtworkStarted() {
			EventHandler handler = ArtworkStarted;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		private void OnArtworkProgress(ProgressEventArgs e) {
			EventHandler<ProgressEventArgs> handler = ArtworkProgress;
			if (handler != null) handler(this, e);
		}

		private void OnArtworkFinished() {
			EventHandler handler = ArtworkFinished;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		private void OnArtworkAborted() {
			EventHandler handler = ArtworkAborted;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		private void OnArtworkStepStarted(ArtworkStepEventArgs e) {
			EventHandler<ArtworkStepEventArgs> handler = ArtworkStepStarted;
			if (handler != null) handler(this, e);
		}

		private void OnArtworkStepFinished(ArtworkStepEventArgs e) {
			EventHandler<ArtworkStepEventArgs> handler = ArtworkStepFinished;
			if (handler != null) handler(this, e);
		}

		private void OnArtworkStepProgress(ArtworkStepProgressEventArgs e) {
			EventHandler<ArtworkStepProgressEventArgs> handler = ArtworkStepProgress;
			if (handler != null) handler(this, e);
		}

		#endregion
	}
}
