using System.Drawing;
using System.Drawing.Drawing2D;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    /// <summary>
    /// A path drawn over an image with its own pen colour and thickness
    /// </summary>
    internal class GraphicsCollectionItem
    {
        public GraphicsPath Path { get; private set; }

        public int PenThickness { get; private set; }

        public Color PenColor { get; private set; }

        public static GraphicsCollectionItem Create(GraphicsPath path, int penThickness, Color penColor)
        {
            return new GraphicsCollectionItem() { Path = path, PenThickness = penThickness, PenColor = penColor };
        }
    }
}
