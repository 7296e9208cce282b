// Stand-in for SignaturePad.Forms (package Xamarin.Controls.SignaturePad.Forms, not served): the pad
// keeps the strokes drawn on it (the phone stand-in adds them with AddStroke) and renders them to a
// real PNG or JPEG with SkiaSharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SkiaSharp;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    /// <summary>
    /// The image formats a signature renders to.
    /// </summary>
    public enum SignatureImageFormat
    {
        Png,
        Jpeg
    }

    /// <summary>
    /// Overrides for one rendering; a null value keeps the pad's own setting.
    /// </summary>
    public struct ImageConstructionSettings
    {
        /// <summary>True: the image is cut to the strokes (plus the stroke width around them).</summary>
        public bool? ShouldCrop { get; set; }

        public Color? StrokeColor { get; set; }

        public Color? BackgroundColor { get; set; }
    }

    /// <summary>
    /// A pad the driver signs on: its strokes, in the view's units, and how they are drawn.
    /// </summary>
    public class SignaturePadView : View
    {
        public static readonly BindableProperty CaptionTextProperty = BindableProperty.Create(nameof(CaptionText), typeof(string), typeof(SignaturePadView), string.Empty);
        public static readonly BindableProperty ClearTextProperty = BindableProperty.Create(nameof(ClearText), typeof(string), typeof(SignaturePadView), string.Empty);
        public static readonly BindableProperty ClearTextColorProperty = BindableProperty.Create(nameof(ClearTextColor), typeof(Color), typeof(SignaturePadView), Color.Default);
        public static readonly BindableProperty PromptTextProperty = BindableProperty.Create(nameof(PromptText), typeof(string), typeof(SignaturePadView), string.Empty);
        public static readonly BindableProperty PromptTextColorProperty = BindableProperty.Create(nameof(PromptTextColor), typeof(Color), typeof(SignaturePadView), Color.Default);
        public static readonly BindableProperty SignatureLineColorProperty = BindableProperty.Create(nameof(SignatureLineColor), typeof(Color), typeof(SignaturePadView), Color.Default);
        public static readonly BindableProperty StrokeColorProperty = BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(SignaturePadView), Color.Black);
        public static readonly BindableProperty StrokeWidthProperty = BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(SignaturePadView), 2f);

        private readonly List<Point[]> strokes = new List<Point[]>();

        public string CaptionText { get => (string)GetValue(CaptionTextProperty); set => SetValue(CaptionTextProperty, value); }

        public string ClearText { get => (string)GetValue(ClearTextProperty); set => SetValue(ClearTextProperty, value); }

        public Color ClearTextColor { get => (Color)GetValue(ClearTextColorProperty); set => SetValue(ClearTextColorProperty, value); }

        public string PromptText { get => (string)GetValue(PromptTextProperty); set => SetValue(PromptTextProperty, value); }

        public Color PromptTextColor { get => (Color)GetValue(PromptTextColorProperty); set => SetValue(PromptTextColorProperty, value); }

        public Color SignatureLineColor { get => (Color)GetValue(SignatureLineColorProperty); set => SetValue(SignatureLineColorProperty, value); }

        public Color StrokeColor { get => (Color)GetValue(StrokeColorProperty); set => SetValue(StrokeColorProperty, value); }

        public float StrokeWidth { get => (float)GetValue(StrokeWidthProperty); set => SetValue(StrokeWidthProperty, value); }

        /// <summary>True while nothing is drawn.</summary>
        public bool IsBlank => strokes.Count == 0;

        /// <summary>The strokes drawn so far, each a line through its points.</summary>
        public IEnumerable<IEnumerable<Point>> Strokes => strokes;

        /// <summary>Draws one stroke through the points (a finger moved across the pad).</summary>
        public void AddStroke(IEnumerable<Point> points)
        {
            Point[] stroke = points.ToArray();
            if (stroke.Length > 0)
            {
                strokes.Add(stroke);
                OnPropertyChanged(nameof(IsBlank));
            }
        }

        /// <summary>
        /// Renders the strokes to an image: the pad's size (WidthRequest x HeightRequest, or the
        /// strokes' extent where none is set), or cut to the strokes when ShouldCrop; null when blank.
        /// </summary>
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, ImageConstructionSettings settings)
        {
            if (IsBlank)
            {
                return Task.FromResult<Stream>(null);
            }
            float width = StrokeWidth;
            Color stroke = settings.StrokeColor ?? StrokeColor;
            Color background = settings.BackgroundColor ?? (BackgroundColor == Color.Default ? (format == SignatureImageFormat.Jpeg ? Color.White : Color.Transparent) : BackgroundColor);
            IEnumerable<Point> all = strokes.SelectMany(s => s);
            double left = 0, top = 0;
            double right = WidthRequest > 0 ? WidthRequest : all.Max(p => p.X) + width;
            double bottom = HeightRequest > 0 ? HeightRequest : all.Max(p => p.Y) + width;
            if (settings.ShouldCrop == true)
            {
                left = all.Min(p => p.X) - width;
                top = all.Min(p => p.Y) - width;
                right = all.Max(p => p.X) + width;
                bottom = all.Max(p => p.Y) + width;
            }

            var info = new SKImageInfo(Math.Max(1, (int)Math.Ceiling(right - left)), Math.Max(1, (int)Math.Ceiling(bottom - top)));
            using (SKSurface surface = SKSurface.Create(info))
            using (var paint = new SKPaint { Color = ToSKColor(stroke), StrokeWidth = width, IsAntialias = true, Style = SKPaintStyle.Stroke, StrokeCap = SKStrokeCap.Round, StrokeJoin = SKStrokeJoin.Round })
            {
                SKCanvas canvas = surface.Canvas;
                canvas.Clear(ToSKColor(background));
                canvas.Translate((float)-left, (float)-top);
                foreach (Point[] line in strokes)
                {
                    using (var path = new SKPath())
                    {
                        path.MoveTo((float)line[0].X, (float)line[0].Y);
                        // A single point is a dot: a zero-length segment drawn with round caps.
                        foreach (Point point in line.Length == 1 ? line : line.Skip(1))
                        {
                            path.LineTo((float)point.X, (float)point.Y);
                        }
                        canvas.DrawPath(path, paint);
                    }
                }
                using (SKImage image = surface.Snapshot())
                using (SKData data = image.Encode(format == SignatureImageFormat.Jpeg ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png, 100))
                {
                    return Task.FromResult<Stream>(new MemoryStream(data.ToArray()));
                }
            }
        }

        private static SKColor ToSKColor(Color color)
            => new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
    }
}
