/*
 * Holds the swirl filter's settings: effect strength, direction flag, fill colour and centre
 * point. Scale builds a resized copy of these settings.
 */
using System.Windows.Forms;
using System.Drawing;

using Dranefen.PluginsInterface;
using Dranefen.General.Controls;
using Dranefen.General;

namespace Dranefen.Plugins.Filtering
{
	public sealed class SwirlParameters : PluginParameters, IParameterScalable
	{
		public SwirlParameters(float effectFactor, bool reveresed, Color fillColor, Point center)
		{
			this.fillColor = fillColor;
			this.center = center;
			this.effectFactor = effectFactor;
			this.reveresed = reveresed;
		}

		private Color fillColor;
		private Point center;
		private float effectFactor;
		private bool reveresed;

		public Color FillColor
		{
			get { return fillColor; }
			set { fillColor = value; }
		}

		public Point Center
		{
			get { return center; }
			set { center = value; }
		}

		public float EffectFactor
		{
			get { return effectFactor; }
			set { effectFactor = value; }
		}

		public bool Reveresed
		{
			get { return reveresed; }
			set { reveresed = value; }
		}

		public PluginParameters Scale(double ratio)
		{
			// Dividing by the ratio weakens the effect for larger images, so a factor of 2.0 with
			// ratio 2 gives 1.0. A ratio of 0 gives an infinite factor. The centre and colour are
			// copied without change.
			float effectFactor = (float)(this.effectFactor / ratio);
			return new SwirlParameters(effectFactor, this.reveresed, this.fillColor, this.center);
		}
	}
}
