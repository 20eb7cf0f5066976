/*
 * Sets up a SkiaSharp canvas view for stepped progress: a position marker, either a teardrop path
 * or a bitmap, drawn at a horizontal progress position, with step points and room for one line of
 * text. Bindable properties feed three kinds of change callback. Size-affecting ones recompute
 * HeightRequest through RecalculateHeight, font ones also redraw, and purely visual ones only
 * invalidate the surface. Progress changes are clamped into _progressState and either redrawn at
 * once or animated through SetProgressAndInvalidate. The view owns its two paints, the label font
 * and the cached point and icon bitmaps. Bitmaps load lazily and are dropped when an image changes
 * or the view is detached; paints are disposed on detach and recreated by EnsurePaints.
 */
using System;
using System.Linq;
using System.Reflection;
using Infrastructure.Services;
using Infrastructure.Utils;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace Infrastructure.Controls
{
    /// <summary>
    /// Canvas view whose measured height comes from its own properties. The view sets HeightRequest
    /// itself, so a height set from outside is overwritten on the next font- or size-related
    /// change.
    /// </summary>
    public class SteppedProgressView : SkiaSharp.Views.Forms.SKCanvasView
    {
        /// <summary>
        /// Properties wired to OnHeightDependedPropertyChanged only change HeightRequest; they do
        /// not invalidate the surface themselves.
        /// </summary>
        public static readonly BindableProperty ProgressLineHeightProperty =
            BindableProperty.Create(
                nameof(ProgressLineHeight),
                typeof(double),
                typeof(SteppedProgressView),
                defaultValue: 2d,
                propertyChanged: OnHeightDependedPropertyChanged);

        public static readonly BindableProperty ProgressIndicatorHeightProperty =
            BindableProperty.Create(
                nameof(ProgressIndicatorHeight),
                typeof(double),
                typeof(SteppedProgressView),
                defaultValue: 4d,
                propertyChanged: OnHeightDependedPropertyChanged);

        public static readonly BindableProperty StepPointSizeProperty =
            BindableProperty.Create(
                nameof(StepPointSize),
                typeof(double),
                typeof(SteppedProgressView),
                defaultValue: 4d,
                propertyChanged: OnHeightDependedPropertyChanged);
        
        public static readonly BindableProperty SpacingProperty =
            BindableProperty.Create(
                nameof(Spacing),
                typeof(double),
                typeof(SteppedProgressView),
                defaultValue: 4d,
                propertyChanged: OnHeightDependedPropertyChanged);
        
        /// <summary>
        /// Colour properties use OnSurfaceDependedPropertyChanged, which only schedules a repaint
        /// and leaves the computed height untouched.
        /// </summary>
        public static readonly BindableProperty ProgressIndicatorColorProperty =
            BindableProperty.Create(
                nameof(ProgressIndicatorColor),
                typeof(Xamarin.Forms.Color),
                typeof(SteppedProgressView),
                defaultValue: Xamarin.Forms.Color.Black,
                propertyChanged: OnSurfaceDependedPropertyChanged);

        public static readonly BindableProperty EmptyProgressColorProperty =
            BindableProperty.Create(
                nameof(EmptyProgressColor),
                typeof(Xamarin.Forms.Color),
                typeof(SteppedProgressView),
                defaultValue: Xamarin.Forms.Color.SlateGray,
                propertyChanged: OnSurfaceDependedPropertyChanged);

        public static readonly BindableProperty ProgressColorProperty =
            BindableProperty.Create(
                nameof(ProgressColor),
                typeof(Xamarin.Forms.Color),
                typeof(SteppedProgressView),
                defaultValue: Xamarin.Forms.Color.Orange,
                propertyChanged: OnSurfaceDependedPropertyChanged);

        /// <summary>
        /// FontSize, FontFamily and FontAttributes all rebuild the label font through
        /// OnFontSizePropertyChanged, because the measured text height feeds HeightRequest.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(
                nameof(FontSize),
                typeof(double),
                typeof(SteppedProgressView),
                defaultValue: 11d,
                propertyChanged: OnFontSizePropertyChanged);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(
                nameof(TextColor),
                typeof(Xamarin.Forms.Color),
                typeof(SteppedProgressView),
                defaultValue: Xamarin.Forms.Color.Black,
                propertyChanged: OnSurfaceDependedPropertyChanged);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(
                nameof(FontFamily),
                typeof(string),
                typeof(SteppedProgressView),
                defaultValue: null,
                propertyChanged: OnFontSizePropertyChanged);

        /// <summary>
        /// MinProgress and MaxProgress only trigger a repaint when they change. The clamp in
        /// UpdateProgress is applied again only on the next Progress change, so narrowing the range
        /// leaves _progressState where it was.
        /// </summary>
        public static readonly BindableProperty MinProgressProperty =
            BindableProperty.Create(
                nameof(MinProgress),
                typeof(double),
                typeof(SteppedProgressView),
                defaultValue: 0d,
                propertyChanged: OnSurfaceDependedPropertyChanged);

        public static readonly BindableProperty MaxProgressProperty =
            BindableProperty.Create(
                nameof(MaxProgress),
                typeof(double),
                typeof(SteppedProgressView),
                defaultValue: 100d,
                propertyChanged: OnSurfaceDependedPropertyChanged);

        public static readonly BindableProperty StepProperty =
            BindableProperty.Create(
                nameof(Step),
                typeof(double),
                typeof(SteppedProgressView),
                defaultValue: 1d,
                propertyChanged: OnSurfaceDependedPropertyChanged);

        /// <summary>
        /// The default of -1 lies below the default MinProgress of 0, so a first assignment is
        /// clamped up to 0. Setting the same value again does not fire OnProgressPropertyChanged.
        /// </summary>
        public static readonly BindableProperty ProgressProperty =
            BindableProperty.Create(
                nameof(Progress),
                typeof(double),
                typeof(SteppedProgressView),
                defaultValue: -1d,
                propertyChanged: OnProgressPropertyChanged);

        /// <summary>
        /// Toggling the indicator changes the height because RecalculateHeight reserves the
        /// marker's vertical space only when it is shown.
        /// </summary>
        public static readonly BindableProperty ShouldShowCurrentProgressIndicatorProperty =
            BindableProperty.Create(
                nameof(ShouldShowCurrentProgressIndicator),
                typeof(bool),
                typeof(SteppedProgressView),
                defaultValue: true,
                propertyChanged: OnHeightDependedPropertyChanged);

        public static readonly BindableProperty StepPointsPerPageProperty =
            BindableProperty.Create(
                nameof(StepPointsPerPage),
                typeof(int),
                typeof(SteppedProgressView),
                defaultValue: 5,
                propertyChanged: OnSurfaceDependedPropertyChanged);

        /// <summary>
        /// No change callback: a new value takes effect the next time Progress changes and
        /// UpdateProgress runs.
        /// </summary>
        public static readonly BindableProperty ShouldAnimateProgressProperty =
            BindableProperty.Create(
                nameof(ShouldAnimateProgress),
                typeof(bool),
                typeof(SteppedProgressView),
                defaultValue: false);

        public static readonly BindableProperty FontAttributesProperty =
            BindableProperty.Create(
                nameof(FontAttributes),
                typeof(FontAttributes),
                typeof(SteppedProgressView),
                defaultValue: FontAttributes.None,
                propertyChanged: OnFontSizePropertyChanged);

        /// <summary>
        /// Both image properties dispose both cached bitmaps, not just the one that changed, so
        /// each is reloaded on demand.
        /// </summary>
        public static readonly BindableProperty PointImageProperty =
            BindableProperty.Create(
                nameof(PointImage),
                typeof(ImageSource),
                typeof(SteppedProgressView),
                defaultValue: null,
                propertyChanged: OnPointImagePropertyChanged);

        public static readonly BindableProperty ProgressIconImageProperty =
            BindableProperty.Create(
                nameof(ProgressIconImage),
                typeof(ImageSource),
                typeof(SteppedProgressView),
                defaultValue: null,
                propertyChanged: OnProgressIconImagePropertyChanged);

        public static readonly BindableProperty PointColorProperty =
            BindableProperty.Create(
                nameof(PointColor),
                typeof(Xamarin.Forms.Color),
                typeof(SteppedProgressView),
                defaultValue: Xamarin.Forms.Color.Transparent,
                propertyChanged: OnSurfaceDependedPropertyChanged);

        /// <summary>
        /// Clamped or currently animated progress value, written only by UpdateProgress and
        /// SetProgressAndInvalidate.
        /// </summary>
        private double _progressState;
        /// <summary>
        /// Shared fill paint, also used when drawing the icon bitmap. After detach it may hold a
        /// disposed object until EnsurePaints replaces it.
        /// </summary>
        private SKPaint _paint;
        /// <summary>
        /// Text paint whose TextSize, in pixels, is set by RecalculateHeight and reused when
        /// measuring glyphs.
        /// </summary>
        private SKPaint _textPaint;
        /// <summary>
        /// Marks that both paints were disposed in OnParentSet. The fields still hold the old
        /// references, so this flag is what tells EnsurePaints to replace them.
        /// </summary>
        private bool _paintsDisposed;
        /// <summary>
        /// Rebuilt on every RecalculateHeight; the previous font and its typeface are disposed
        /// first.
        /// </summary>
        private SKFont _labelFont;
        /// <summary>
        /// Height of the sample text in device-independent units, converted back from the measured
        /// pixel bounds.
        /// </summary>
        private float _fontHeight;
        /// <summary>
        /// Lazily loaded, resized bitmaps; null means not loaded yet, no image set, or cleared by
        /// DisposeImagesIfNeeded.
        /// </summary>
        private SKBitmap? _pointImageBitmap;
        private SKBitmap? _progressIconImageBitmap;
        
        /// <summary>
        /// Each wrapper skips work when the value is unchanged. Bindings and XAML call SetValue
        /// directly and bypass these setters, but the propertyChanged callbacks run either way.
        /// </summary>
        public double ProgressLineHeight
        {
            get => (double)GetValue(ProgressLineHeightProperty);
            set
            {
                if (ProgressLineHeight == value)
                {
                    return;
                }

                SetValue(ProgressLineHeightProperty, value);
                OnPropertyChanged(nameof(ProgressLineHeight));
            }
        }
        
        public double ProgressIndicatorHeight
        {
            get => (double) GetValue(ProgressIndicatorHeightProperty);
            set
            {
                if (ProgressIndicatorHeight == value)
                {
                    return;
                }

                SetValue(ProgressIndicatorHeightProperty, value);
                OnPropertyChanged(nameof(ProgressIndicatorHeight));
            }
        }

        public double StepPointSize
        {
            get => (double) GetValue(StepPointSizeProperty);
            set
            {
                if (StepPointSize == value)
                {
                    return;
                }

                SetValue(StepPointSizeProperty, value);
                OnPropertyChanged(nameof(StepPointSize));
            }
        }
        
        public double Spacing
        {
            get => (double) GetValue(SpacingProperty);
            set
            {
                if (Spacing == value)
                {
                    return;
                }

                SetValue(SpacingProperty, value);
                OnPropertyChanged(nameof(Spacing));
            }
        }
        
        public Xamarin.Forms.Color ProgressIndicatorColor
        {
            get => (Xamarin.Forms.Color) GetValue(ProgressIndicatorColorProperty);
            set
            {
                if (ProgressIndicatorColor == value)
                {
                    return;
                }

                SetValue(ProgressIndicatorColorProperty, value);
                OnPropertyChanged(nameof(ProgressIndicatorColor));
            }
        }
        
        public Xamarin.Forms.Color EmptyProgressColor
        {
            get => (Xamarin.Forms.Color) GetValue(EmptyProgressColorProperty);
            set
            {
                if (EmptyProgressColor == value)
                {
                    return;
                }

                SetValue(EmptyProgressColorProperty, value);
                OnPropertyChanged(nameof(EmptyProgressColor));
            }
        }

        public Xamarin.Forms.Color ProgressColor
        {
            get => (Xamarin.Forms.Color) GetValue(ProgressColorProperty);
            set
            {
                if (ProgressColor == value)
                {
                    return;
                }

                SetValue(ProgressColorProperty, value);
                OnPropertyChanged(nameof(ProgressColor));
            }
        }
        
        public double FontSize
        {
            get => (double) GetValue(FontSizeProperty);
            set
            {
                if (FontSize == value)
                {
                    return;
                }

                SetValue(FontSizeProperty, value);
                OnPropertyChanged(nameof(FontSize));
            }
        }

        public Xamarin.Forms.Color TextColor
        {
            get => (Xamarin.Forms.Color) GetValue(TextColorProperty);
            set
            {
                if (TextColor == value)
                {
                    return;
                }

                SetValue(TextColorProperty, value);
                OnPropertyChanged(nameof(TextColor));
            }
        }
        
        /// <summary>
        /// Ordinal, case-sensitive comparison, while CreateFont matches resource names
        /// case-insensitively. A change in letter case therefore still rebuilds the font.
        /// </summary>
        public string FontFamily
        {
            get => (string) GetValue(FontFamilyProperty);
            set
            {
                if (string.Equals(FontFamily, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(FontFamilyProperty, value);
                OnPropertyChanged(nameof(FontFamily));
            }
        }

        public double MinProgress
        {
            get => (double) GetValue(MinProgressProperty);
            set
            {
                if (MinProgress == value)
                {
                    return;
                }

                SetValue(MinProgressProperty, value);
                OnPropertyChanged(nameof(MinProgress));
            }
        }
        
        public double MaxProgress
        {
            get => (double) GetValue(MaxProgressProperty);
            set
            {
                if (MaxProgress == value)
                {
                    return;
                }

                SetValue(MaxProgressProperty, value);
                OnPropertyChanged(nameof(MaxProgress));
            }
        }

        public double Step
        {
            get => (double) GetValue(StepProperty);
            set
            {
                if (Step == value)
                {
                    return;
                }

                SetValue(StepProperty, value);
                OnPropertyChanged(nameof(Step));
            }
        }

        /// <summary>
        /// Unlike the other callbacks, this one recomputes the clamped state before any repaint, so
        /// the drawn value never leaves the Min/Max range.
        /// </summary>
        private static void OnProgressPropertyChanged(BindableObject bindable, object b, object __)
        {
            if (!(bindable is SteppedProgressView progressView))
            {
                return;
            }

            progressView.UpdateProgress();
        }
        
        public double Progress
        {
            get => (double) GetValue(ProgressProperty);
            set
            {
                if (Progress == value)
                {
                    return;
                }

                SetValue(ProgressProperty, value);
                OnPropertyChanged(nameof(Progress));
            }
        }
        
        public bool ShouldShowCurrentProgressIndicator
        {
            get => (bool) GetValue(ShouldShowCurrentProgressIndicatorProperty);
            set
            {
                if (ShouldShowCurrentProgressIndicator == value)
                {
                    return;
                }

                SetValue(ShouldShowCurrentProgressIndicatorProperty, value);
                OnPropertyChanged(nameof(ShouldShowCurrentProgressIndicator));
            }
        }
        
        public int StepPointsPerPage
        {
            get => (int) GetValue(StepPointsPerPageProperty);
            set
            {
                if (StepPointsPerPage == value)
                {
                    return;
                }

                SetValue(StepPointsPerPageProperty, value);
                OnPropertyChanged(nameof(StepPointsPerPage));
            }
        }

        public bool ShouldAnimateProgress
        {
            get => (bool) GetValue(ShouldAnimateProgressProperty);
            set
            {
                if (ShouldAnimateProgress == value)
                {
                    return;
                }

                SetValue(ShouldAnimateProgressProperty, value);
                OnPropertyChanged(nameof(ShouldAnimateProgress));
            }
        }
        
        public FontAttributes FontAttributes
        {
            get => (FontAttributes) GetValue(FontAttributesProperty);
            set
            {
                if (FontAttributes == value)
                {
                    return;
                }

                SetValue(FontAttributesProperty, value);
                OnPropertyChanged(nameof(FontAttributes));
            }
        }

        private static void OnPointImagePropertyChanged(BindableObject bindable, object b, object newValue)
        {
            if (!(bindable is SteppedProgressView progressView))
            {
                return;
            }

            progressView.DisposeImagesIfNeeded();
            progressView.InvalidateSurface();
        }

        /// <summary>
        /// The converter lets XAML supply the image as a string.
        /// </summary>
        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource PointImage
        {
            get => (ImageSource)GetValue(PointImageProperty);
            set
            {
                if (object.Equals(PointImage, value))
                {
                    return;
                }

                SetValue(PointImageProperty, value);
                OnPropertyChanged(nameof(PointImage));
            }
        }

        private static void OnProgressIconImagePropertyChanged(BindableObject bindable, object b, object newValue)
        {
            if (!(bindable is SteppedProgressView progressView))
            {
                return;
            }

            progressView.DisposeImagesIfNeeded();
            progressView.InvalidateSurface();
        }

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource ProgressIconImage
        {
            get => (ImageSource)GetValue(ProgressIconImageProperty);
            set
            {
                if (object.Equals(ProgressIconImage, value))
                {
                    return;
                }

                SetValue(ProgressIconImageProperty, value);
                OnPropertyChanged(nameof(ProgressIconImage));
            }
        }
        
        public Xamarin.Forms.Color PointColor
        {
            get => (Xamarin.Forms.Color) GetValue(PointColorProperty);
            set
            {
                if (PointColor == value)
                {
                    return;
                }

                SetValue(PointColorProperty, value);
                OnPropertyChanged(nameof(PointColor));
            }
        }

        /// <summary>
        /// Rebuilds the font and height, then repaints, since glyph metrics change even when the
        /// resulting height does not.
        /// </summary>
        private static void OnFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is SteppedProgressView progressView))
            {
                return;
            }
            
            progressView.RecalculateHeight();
            progressView.InvalidateSurface();
        }

        /// <summary>
        /// Only RecalculateHeight runs here. A redraw follows from layout if the new HeightRequest
        /// changes the view's size.
        /// </summary>
        private static void OnHeightDependedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is SteppedProgressView progressView))
            {
                return;
            }
            
            progressView.RecalculateHeight();
        }
        
        private static void OnSurfaceDependedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is SteppedProgressView progressView))
            {
                return;
            }
            
            progressView.InvalidateSurface();
        }

        /// <summary>
        /// Default values never fire the propertyChanged callbacks, so the initial height must be
        /// computed here, after the paints exist.
        /// </summary>
        public SteppedProgressView()
        {
            _paint = CreatePaint();
            _textPaint = CreatePaint();

            RecalculateHeight();
        }

        /// <summary>
        /// Loads PointImage once and caches it, scaled so its longer side equals pointSize
        /// truncated to whole pixels. If the platform service returns null, nothing is cached and
        /// the next call tries again.
        /// </summary>
        private void LoadPointImage(float pointSize)
        {
            if (PointImage == null || _pointImageBitmap != null)
            {
                return;
            }

            var size = (int)pointSize;
            // Waits synchronously for the platform service to convert the image into a Skia
            // bitmap.
            _pointImageBitmap = DependencyService.Get<IPlatformImagesService>()
                .ImageToSkiaImage(PointImage).GetAwaiter().GetResult();
            
            if (_pointImageBitmap != null)
            {
                // The three branches cover square, wide and tall images. The first test can only
                // pass when height equals width.
                var isWidthLonger = _pointImageBitmap.Width > _pointImageBitmap.Height;
                SKSizeI destinationSize;

                if (_pointImageBitmap.Height <= _pointImageBitmap.Width && !isWidthLonger)
                {
                    destinationSize = new SKSizeI(size, size);
                }
                else if (isWidthLonger)
                {
                    // Wide image: width becomes size and height keeps the ratio. For example,
                    // 200x100 with size 20 gives aspect 0.5 and a 20x10 target.
                    var aspectRatio = _pointImageBitmap.Height * 1f / _pointImageBitmap.Width;
                    var destinationHeight = size * aspectRatio;

                    destinationSize = new SKSizeI((int)size, (int)destinationHeight);
                }
                else
                {
                    // Tall image: height becomes size. For example, 50x100 with size 20 gives
                    // aspect 0.5 and a 10x20 target.
                    var aspectRatio = _pointImageBitmap.Width * 1f / _pointImageBitmap.Height;
                    var destinationWidth = size * aspectRatio;

                    destinationSize = new SKSizeI((int)destinationWidth, (int)size);
                }
                
                // The cached field is replaced by the resized copy, so later draws use the scaled
                // bitmap.
                _pointImageBitmap = _pointImageBitmap.Resize(destinationSize, SKFilterQuality.High);
            }
        }
        
        /// <summary>
        /// Same lazy load-and-fit as LoadPointImage, but the target size is twice
        /// ProgressIndicatorHeight in pixels, the diameter of the drawn teardrop's round head. For
        /// example, if ToPxF returns 12, the longer side becomes 24.
        /// </summary>
        private void LoadProgressIconImage()
        {
            if (ProgressIconImage == null || _progressIconImageBitmap != null)
            {
                return;
            }

            var size = (int) (Infrastructure.Utils.DisplayUtils.ToPxF(ProgressIndicatorHeight) * 2f);
            _progressIconImageBitmap = DependencyService.Get<IPlatformImagesService>()
                .ImageToSkiaImage(ProgressIconImage).GetAwaiter().GetResult();
            
            if (_progressIconImageBitmap != null)
            {
                var isWidthLonger = _progressIconImageBitmap.Width > _progressIconImageBitmap.Height;
                SKSizeI destinationSize;

                if (_progressIconImageBitmap.Height <= _progressIconImageBitmap.Width && !isWidthLonger)
                {
                    destinationSize = new SKSizeI(size, size);
                }
                else if (isWidthLonger)
                {
                    var aspectRatio = _progressIconImageBitmap.Height * 1f / _progressIconImageBitmap.Width;
                    var destinationHeight = size * aspectRatio;

                    destinationSize = new SKSizeI(size, (int)destinationHeight);
                }
                else
                {
                    var aspectRatio = _progressIconImageBitmap.Width * 1f / _progressIconImageBitmap.Height;
                    var destinationWidth = size * aspectRatio;

                    destinationSize = new SKSizeI((int)destinationWidth, (int)size);
                }
                
                _progressIconImageBitmap = _progressIconImageBitmap.Resize(destinationSize, SKFilterQuality.High);
            }
        }
        
        /// <summary>
        /// Clamps Progress into [MinProgress, MaxProgress], e.g. Min 0, Max 100, Progress 150 gives
        /// 100 and -5 gives 0. Because Max is applied last, a Min above Max yields Max.
        /// </summary>
        private void UpdateProgress()
        {
            var newProgress = Math.Min(MaxProgress, Math.Max(Progress, MinProgress));
            // The final value is stored before any animation starts, so the field already holds
            // the target.
            _progressState = newProgress;

            if (!ShouldAnimateProgress)
            {
                InvalidateSurface();
            }
            else
            {
                // Animation ticks every 16 ms for 1500 ms with SinOut easing and always starts
                // from MinProgress, not from the previously shown value. Each tick overwrites
                // _progressState through SetProgressAndInvalidate.
                this.Animate(
                    ProgressProperty.PropertyName,
                    SetProgressAndInvalidate,
                    MinProgress,
                    newProgress,
                    16,
                    1500,
                    Easing.SinOut,
                    (_, _) =>
                    {
                        // The finished callback writes the exact target, so rounding in the last
                        // eased tick cannot leave the marker short.
                        SetProgressAndInvalidate(newProgress);
                    });
            }
        }

        /// <summary>
        /// Animation step: stores the interpolated value and requests a repaint.
        /// </summary>
        private void SetProgressAndInvalidate(double d)
        {
            _progressState = d;
            InvalidateSurface();
        }
        
        /// <summary>
        /// Draws the marker at progressX. The bitmap path is used only when ProgressIconImage is
        /// set and its bitmap has already been loaded; otherwise the vector teardrop is drawn.
        /// </summary>
        private void DrawProgressIndicator(SKCanvas canvas, float progressX)
        {
            if (!ShouldShowCurrentProgressIndicator)
            {
                return;
            }

            if (ProgressIconImage != null && _progressIconImageBitmap != null)
            {
                var imageSpacing = DisplayUtils.ToPxF(Spacing);
                // Centres the bitmap horizontally on progressX, with its top at Spacing converted
                // to pixels.
                var x = progressX - _progressIconImageBitmap.Width / 2f;

                canvas.DrawBitmap(_progressIconImageBitmap, new SKRect(x, imageSpacing, x + _progressIconImageBitmap.Width, imageSpacing + _progressIconImageBitmap.Height), _paint);
                return;
            }
            
            _paint.Color = ProgressIndicatorColor.ToSKColor();
            _paint.Style = SKPaintStyle.Fill;
            
            var spacing = DisplayUtils.ToPxF(Spacing);
            var indicatorHeight = Infrastructure.Utils.DisplayUtils.ToPxF(ProgressIndicatorHeight);
            // Geometry in pixels, with h as the indicator height. The round head is a circle of
            // diameter 2h whose bounds start Spacing from the top, and the tip sits at Spacing +
            // 3h. For example, with h 8, spacing 8 and progressX 100, the circle spans x 92–108
            // and y 8–24, and the tip is at (100, 32).
            var indicatorDiameter = indicatorHeight * 2f;
            // A tiny sideways pull on the curve control points: a twentieth of h, 0.4 px when h is
            // 8.
            var strokeWidth = indicatorHeight / 20f;
            // Vertical inset of the control points, half of h, so the sides bow out before
            // narrowing to the tip.
            var offset = indicatorDiameter / 4f;

            // leftCorner is the top-left and rightCorner the bottom-right of the head's bounding
            // square.
            var leftCorner = new SKPoint(progressX - indicatorHeight, spacing);
            var rightCorner = new SKPoint(leftCorner.X + indicatorDiameter, leftCorner.Y + indicatorDiameter);
            
            using var progressIndicatorPath = new SKPath();

            progressIndicatorPath.MoveTo(leftCorner);
            // Sweeps the upper half of the circle from its left point (-180°) to its right point.
            // forceMoveTo starts the contour there rather than joining the earlier MoveTo point.
            progressIndicatorPath.ArcTo(new SKRect(leftCorner.X, leftCorner.Y, rightCorner.X, rightCorner.Y), -180f, 180f, true);
            // Right flank: from the circle's right midpoint down to the tip directly under
            // progressX.
            progressIndicatorPath.CubicTo(
                rightCorner.X + strokeWidth,
                spacing + indicatorHeight + offset,
                    progressX - strokeWidth,
                    spacing + indicatorHeight + indicatorDiameter - offset,
                    progressX,
                    spacing + indicatorHeight + indicatorDiameter
                    );
            // Left flank: from the tip back up to the circle's left midpoint, closing the outline
            // of the teardrop.
            progressIndicatorPath.CubicTo(
                progressX + strokeWidth,
                    spacing + indicatorHeight + indicatorDiameter - offset,
                    leftCorner.X - strokeWidth,
                    spacing + indicatorHeight + offset,
                    leftCorner.X,
                    spacing + indicatorHeight
                    );
        
            canvas.DrawPath(progressIndicatorPath, _paint);
        }

        /// <summary>
        /// Rebuilds the label font and sets HeightRequest in device-independent units. Paints are
        /// ensured first because this can run after a detach disposed them.
        /// </summary>
        private void RecalculateHeight()
        {
            EnsurePaints();
            _labelFont?.Typeface?.Dispose();
            _labelFont?.Dispose();
            _labelFont = null;
            
            var font = CreateFont();
            
            _textPaint!.TextSize = Infrastructure.Utils.DisplayUtils.ToPxF(FontSize);
            _labelFont = new SKFont(font, _textPaint.TextSize);
            
            // "Tj" has both a tall letter and a descender, so its bounds cover the full
            // ascent-to-descent height a label can need.
            var textSize = MeasureText("Tj", out _);
            
            _fontHeight = Infrastructure.Utils.DisplayUtils.ToDpF(textSize.Height);
            var indicatorSize = ProgressIndicatorHeight * 2d;
            // Height = optional marker band (2·Spacing + 3·ProgressIndicatorHeight, matching the
            // teardrop's 3h height) + 2·Spacing + 2·StepPointSize + text height. With defaults (4,
            // 4, 4) and a 14 dp text height this is 20 + 8 + 8 + 14 = 50.
            base.HeightRequest = ((ShouldShowCurrentProgressIndicator ? 2f * Spacing + indicatorSize + ProgressIndicatorHeight : 0d)
                                  + 2f * Spacing + StepPointSize * 2d +
                                  _fontHeight);
        }
        
        /// <summary>
        /// Converts each UTF-16 char to a glyph id through the current label font, then measures
        /// the glyph run with the text paint. It returns the pixel bounds and passes back the
        /// advance width.
        /// </summary>
        private SKRect MeasureText(string text, out float calculatedTextWidth)
        {
            var charText = text.ToCharArray();
            var glyphText = new ushort[charText.Length];
            for (var i = 0; i < charText.Length; i++)
            {
                glyphText[i] = _labelFont.GetGlyph(charText[i]);
            }

            calculatedTextWidth = _labelFont.MeasureText(glyphText, out var measuredBounds, _textPaint);
            
            return measuredBounds;
        }

        /// <summary>
        /// An embedded font resource takes priority over a system family. A matching resource name
        /// contains the family plus a dot, compared case-insensitively, so "Roboto" matches a name
        /// containing "roboto.".
        /// </summary>
        private SKTypeface CreateFont()
        {
            if (!string.IsNullOrEmpty(FontFamily))
            {
                var assemblies = GetType().Assembly;
                // Only the assembly declaring the view's runtime type is searched, and the first
                // matching resource wins.
                var fontResource = assemblies.GetManifestResourceNames().FirstOrDefault(c => c.ToLowerInvariant().Contains(FontFamily.ToLowerInvariant() + "."));
                if (fontResource != null)
                {
                    try
                    {
                        // The resource branch ignores FontAttributes, and a stream that fails to
                        // load falls back to the default typeface rather than to the named family.
                        return SKTypeface.FromStream(assemblies.GetManifestResourceStream(fontResource));
                    }
                    catch(Exception)
                    {
                        return SKTypeface.CreateDefault();
                    }
                }
            }
            
            // Reached when no family is set or no resource matched; bold and italic flags map onto
            // the four Skia styles.
            var isBold   = FontAttributes.HasFlag(FontAttributes.Bold);
            var isItalic = FontAttributes.HasFlag(FontAttributes.Italic);

            SKFontStyle fontStyle;
            
            if (isBold && isItalic)
            {
                fontStyle = SKFontStyle.BoldItalic;
            }
            else if (isBold)
            {
                fontStyle = SKFontStyle.Bold;
            }
            else if (isItalic)
            {
                fontStyle = SKFontStyle.Italic;
            }
            else
            {
                fontStyle = SKFontStyle.Normal;
            }

            return SKTypeface.FromFamilyName(FontFamily, fontStyle);
        }

        /// <summary>
        /// Losing the parent is treated as teardown: both paints and the cached bitmaps are
        /// released. A new parent gets new paints.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();

            if (Parent != null)
            {
                // Reattachment recreates paints only if an earlier detach disposed them.
                EnsurePaints();
                return;
            }
            
            _paint?.Dispose();
            _textPaint?.Dispose();
            // The flag goes up after disposal, so the next EnsurePaints call swaps in fresh paints
            // before any use.
            _paintsDisposed = true;
            DisposeImagesIfNeeded();
        }

        /// <summary>
        /// No-op unless OnParentSet disposed the paints; otherwise it creates both paints anew and
        /// clears the flag.
        /// </summary>
        private void EnsurePaints()
        {
            if (!_paintsDisposed)
            {
                return;
            }

            _paint = CreatePaint();
            _textPaint = CreatePaint();
            _paintsDisposed = false;
        }

        /// <summary>
        /// Round caps and joins plus antialiasing apply to every paint, including the recreated
        /// ones.
        /// </summary>
        private static SKPaint CreatePaint() => new SKPaint
        {
            IsAntialias = true,
            StrokeCap = SKStrokeCap.Round,
            StrokeJoin = SKStrokeJoin.Round
        };

        /// <summary>
        /// Releases both cached bitmaps and nulls the fields, so the Load methods see an empty
        /// cache and fetch the images again.
        /// </summary>
        private void DisposeImagesIfNeeded()
        {
            _pointImageBitmap?.Dispose();
            _progressIconImageBitmap?.Dispose();

            _pointImageBitmap = null;
            _progressIconImageBitmap = null;
        }
    }
}
