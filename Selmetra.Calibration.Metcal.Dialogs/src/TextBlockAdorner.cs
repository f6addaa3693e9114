using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    /// <summary>
    /// Draws a TextBlock over an element (PicWindow's text overlays), its top left corner at
    /// Location in the element's pixels.
    /// </summary>
    internal class TextBlockAdorner : Adorner
    {
        private readonly TextBlock _textBlock;
        private Point _location;

        public TextBlockAdorner(UIElement adornedElement, TextBlock textBlock) : base(adornedElement)
        {
            _textBlock = textBlock;
            IsHitTestVisible = false;
            AddVisualChild(_textBlock);
        }

        public Point Location
        {
            get { return _location; }
            set { _location = value; InvalidateArrange(); }
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _textBlock;

        protected override Size MeasureOverride(Size constraint)
        {
            _textBlock.Measure(constraint);
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _textBlock.Arrange(new Rect(_location, _textBlock.DesiredSize));
            return finalSize;
        }
    }
}
