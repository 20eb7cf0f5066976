/*
 * Draws a speech-bubble outline around a Grid's content: a closed Path with a small triangular
 * pointer on the side given by Direction, stroked in BorderColor. A layout change rebuilds the
 * outline only when a flag is set. The flag is set at construction and whenever a child other than
 * the outline itself is added, so a resize alone does not redraw an existing outline.
 * RedrawToolTipShape removes the previous outline, builds a new one from the current Width and
 * Height, and adds it as a child that ignores touches.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace Infrastructure.Controls
{
    public class ToolTipView: Grid
    {
        /// <summary>
        /// The outline now in Children; ChildAdded compares against it to tell the view's own
        /// additions apart from content.
        /// </summary>
        private Path _curentPath;
        private bool _shouldDrawToolTip;

        /// <summary>
        /// Has no change callback, so a new color shows only at the next RedrawToolTipShape call.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color),
            typeof(ToolTipView), Color.Black);

        /// <summary>
        /// Like BorderColor, it is read only inside RedrawToolTipShape and does not redraw on its
        /// own.
        /// </summary>
        public static readonly BindableProperty DirectionProperty = BindableProperty.Create(nameof(Direction), typeof(ToolTipDirection),
            typeof(ToolTipView));

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set
            {
                if (BorderColor == value)
                {
                    return;
                }

                SetValue(BorderColorProperty, value);
                OnPropertyChanged();
            }
        }
        public ToolTipDirection Direction
        {
            get => (ToolTipDirection)GetValue(DirectionProperty);
            set
            {
                if (Direction == value)
                {
                    return;
                }

                SetValue(DirectionProperty, value);
                OnPropertyChanged();
            }
        }

        public ToolTipView()
        {
            // Starting true makes the first layout pass draw the outline once Width and Height are
            // known.
            _shouldDrawToolTip = true;
            LayoutChanged += ToolTipViewLayoutChanged;
            ChildAdded += ToolTipViewChildAdded;
            VerticalOptions = LayoutOptions.Center;
            BackgroundColor = Color.White;
        }

        private void ToolTipViewChildAdded(object sender, ElementEventArgs e)
        {
            // Adding the outline itself must not set the flag again, or every redraw would arm
            // another one.
            if (e.Element != _curentPath)
            {
                _shouldDrawToolTip = true;
            }
        }

        private void ToolTipViewLayoutChanged(object sender, EventArgs e)
        {
            if (_shouldDrawToolTip)
            {
                RedrawToolTipShape();
            }
        }

        public void RedrawToolTipShape()
        {
            // Cleared first, so the layout pass caused by adding the new path does not redraw
            // again.
            _shouldDrawToolTip = false;
            // Removing the old path keeps a single outline among the children.
            if (_curentPath != null && Children.Contains(_curentPath))
            {
                Children.Remove(_curentPath);
            }
            // InputTransparent lets taps reach the content underneath, and the transparent fill
            // keeps that content visible.
            var path = new Path
            {
                InputTransparent = true,
                Stroke = BorderColor,
                Fill = Brush.Transparent
            };
            var pathGeometry = new PathGeometry();
            var figureCollection = new PathFigureCollection();
            PathFigure pathFigure;
            switch (Direction)
            {
                case ToolTipDirection.Up:
                    pathFigure = DrawUp();
                    break;
                case ToolTipDirection.Down:
                    pathFigure = DrawDown();
                    break;
                case ToolTipDirection.Left:
                    pathFigure = DrawLeft();
                    break;
                case ToolTipDirection.Right:
                    pathFigure = DrawRight();
                    break;
                default:
                    pathFigure = null;
                    break;
            }
            figureCollection.Add(pathFigure);
            pathGeometry.Figures = figureCollection;
            path.Data = pathGeometry;
            // Assigned before Children.Add so that ChildAdded already sees the new path as the
            // view's own element.
            _curentPath = path;
            Children.Add(_curentPath);
        }

        /// <summary>
        /// Traces the border from the top-left corner with the pointer on the right edge; with
        /// Width 100 and Height 40 the pointer runs from (100, 25) to its tip at (105, 20) and back
        /// to (100, 15).
        /// </summary>
        private PathFigure DrawRight()
        {
            var pathFigure = new PathFigure { StartPoint = new Point(0, 0) };
            var segments = new PathSegmentCollection();

            segments.Add(new LineSegment(new Point(0, Height)));
            segments.Add(new LineSegment(new Point(Width, Height)));
            segments.Add(new LineSegment(new Point(Width, Height / 2 + 5)));
            segments.Add(new LineSegment(new Point(Width + 5, Height / 2)));
            segments.Add(new LineSegment(new Point(Width, Height / 2 - 5)));
            segments.Add(new LineSegment(new Point(Width, 0)));
            segments.Add(new LineSegment(new Point(0, 0)));

            pathFigure.Segments = segments;
            return pathFigure;
        }

        /// <summary>
        /// Pointer on the left edge with its tip 5 units outside, at (-5, Height / 2); the
        /// remaining edges close the rectangle back at the origin.
        /// </summary>
        private PathFigure DrawLeft()
        {
            var pathFigure = new PathFigure { StartPoint = new Point(0, 0) };
            var segments = new PathSegmentCollection();

            segments.Add(new LineSegment(new Point(0, Height / 2 - 5)));
            segments.Add(new LineSegment(new Point(-5, Height / 2)));
            segments.Add(new LineSegment(new Point(0, Height / 2 + 5)));
            segments.Add(new LineSegment(new Point(0, Height)));
            segments.Add(new LineSegment(new Point(Width, Height)));
            segments.Add(new LineSegment(new Point(Width, 0)));
            segments.Add(new LineSegment(new Point(0, 0)));

            pathFigure.Segments = segments;
            return pathFigure;
        }

        /// <summary>
        /// Pointer on the top edge with its tip at (Width / 2, -5), above the view's bounds.
        /// </summary>
        private PathFigure DrawUp()
        {
            var pathFigure = new PathFigure { StartPoint = new Point(0, 0) };
            var segments = new PathSegmentCollection();

            segments.Add(new LineSegment(new Point(Width / 2 - 5, 0)));
            segments.Add(new LineSegment(new Point(Width / 2, -5)));
            segments.Add(new LineSegment(new Point(Width / 2 + 5, 0)));
            segments.Add(new LineSegment(new Point(Width, 0)));
            segments.Add(new LineSegment(new Point(Width, Height)));
            segments.Add(new LineSegment(new Point(0, Height)));
            segments.Add(new LineSegment(new Point(0, 0)));

            pathFigure.Segments = segments;
            return pathFigure;
        }


        /// <summary>
        /// Pointer on the bottom edge; with Width 100 and Height 40 its base spans x 45 to 55 and
        /// its tip sits at (50, 45).
        /// </summary>
        private PathFigure DrawDown()
        {
            var pathFigure = new PathFigure { StartPoint = new Point(0, 0) };
            var segments = new PathSegmentCollection();

            segments.Add(new LineSegment(new Point(0, Height)));
            segments.Add(new LineSegment(new Point(Width / 2 - 5, Height)));
            segments.Add(new LineSegment(new Point(Width / 2, Height + 5)));
            segments.Add(new LineSegment(new Point(Width / 2 + 5, Height)));
            segments.Add(new LineSegment(new Point(Width, Height)));
            segments.Add(new LineSegment(new Point(Width, 0)));
            segments.Add(new LineSegment(new Point(0, 0)));

            pathFigure.Segments = segments;
            return pathFigure;
        }
    }
}
