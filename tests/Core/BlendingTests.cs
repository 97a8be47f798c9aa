using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Dranefen.Imaging;
using Xunit;

namespace Dranefen.Tests
{
    public class BlendingTests
    {
        private static readonly Color Source = Color.FromArgb(255, 100, 150, 50), Target = Color.FromArgb(255, 80, 60, 200);

        public static IEnumerable<object[]> Modes()
        {
            foreach (MethodInfo method in typeof(Blenders).GetMethods(BindingFlags.Public | BindingFlags.Static))
                yield return new object[] { method.Name, new BlendingParameters((BlendingHandler)Delegate.CreateDelegate(typeof(BlendingHandler), method), 2d) };
            foreach (PhotoshopBlenders.BlendMode mode in Enum.GetValues(typeof(PhotoshopBlenders.BlendMode)))
                yield return new object[] { mode.ToString(), PhotoshopBlenders.FromMode(mode) };
        }

        // The source's first pixel lands on target pixel 1; bounds keep pixel 0 and 2 out.
        [Theory]
        [MemberData(nameof(Modes))]
        public void BlendsEachModeOnlyWhereBoundsAndSourceMeet(string mode, BlendingParameters parameters)
        {
            Bitmap source = new Bitmap(2, 1), target = new Bitmap(3, 1);
            source.SetPixel(0, 0, Source);
            source.SetPixel(1, 0, Source);
            for (int x = 0; x < 3; x++)
                target.SetPixel(x, 0, Target);

            ImageBlender.Blend(source, target, new Point(1, 0), new Rectangle[] { new Rectangle(0, 0, 2, 1) }, parameters);

            byte a = Target.A, r = Target.R, g = Target.G, b = Target.B;
            parameters.Blender(Source.A, Source.R, Source.G, Source.B, ref a, ref r, ref g, ref b, parameters.Factor);
            Color blended = target.GetPixel(1, 0);
            Assert.True(Math.Abs(blended.R - r) <= 1 && Math.Abs(blended.G - g) <= 1 && Math.Abs(blended.B - b) <= 1 && Math.Abs(blended.A - a) <= 1, mode);
            Assert.Equal(Target.ToArgb(), target.GetPixel(0, 0).ToArgb());
            Assert.Equal(Target.ToArgb(), target.GetPixel(2, 0).ToArgb());
        }

        [Fact]
        public void MultiplyAndScreenGiveTheirValues()
        {
            Bitmap source = new Bitmap(1, 1), multiplied = new Bitmap(1, 1), screened = new Bitmap(1, 1);
            source.SetPixel(0, 0, Color.FromArgb(255, 128, 128, 128));
            multiplied.SetPixel(0, 0, Color.FromArgb(255, 128, 128, 128));
            screened.SetPixel(0, 0, Color.FromArgb(255, 128, 128, 128));
            ImageBlender.Blend(source, multiplied, null, PhotoshopBlenders.Multiply);
            ImageBlender.Blend(source, screened, null, PhotoshopBlenders.Screen);
            Assert.Equal(64, multiplied.GetPixel(0, 0).R);
            Assert.Equal(191, screened.GetPixel(0, 0).R);
        }

        // Draw adds the input's alpha to the output's: a transparent input leaves it as it was.
        [Fact]
        public void DrawRaisesTheOutputAlphaByTheInputs()
        {
            byte a = 0, r = 0, g = 0, b = 0;
            Blenders.Draw(0, 255, 255, 255, ref a, ref r, ref g, ref b, 1);
            Assert.Equal(0, a);
            Blenders.Draw(128, 255, 255, 255, ref a, ref r, ref g, ref b, 1);
            Assert.Equal(128, a);
        }

        // Overlay branches on the destination: a dark source over a light destination screens.
        [Fact]
        public void OverlayFollowsTheDestination()
        {
            Bitmap source = new Bitmap(1, 1), target = new Bitmap(1, 1);
            source.SetPixel(0, 0, Color.FromArgb(255, 100, 100, 100));
            target.SetPixel(0, 0, Color.FromArgb(255, 200, 200, 200));
            ImageBlender.Blend(source, target, null, PhotoshopBlenders.Overlay);
            Assert.InRange(target.GetPixel(0, 0).R, 187, 189);
        }
    }
}
