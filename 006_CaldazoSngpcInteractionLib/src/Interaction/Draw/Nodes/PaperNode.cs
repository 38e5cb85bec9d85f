/*
 * Paints a shadowed paper frame around the node's rectangle from eight resource images. The four
 * corner images are drawn once at the rectangle's corners. The left, bottom, right and top edge
 * images are then tiled between them. Nothing is drawn inside the frame.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes
{
    using System.Drawing;

    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
    using Caldazo.Sngpc.Interaction.Lib.Properties;

    public class PaperNode : SizedDrawNode
    {
        private readonly Image _bottomImage;

        private readonly Image _bottomLeftImage;

        private readonly Image _bottomRightImage;

        private readonly Image _leftImage;

        private readonly Image _rightImage;

        private readonly Image _topImage;

        private readonly Image _topRightImage;

        private readonly Image _upLeftImage;

        public PaperNode()
            : this(null)
        {
        }

        public PaperNode(DrawNode parentNode)
            : base(parentNode)
        {
            this._upLeftImage = Resources.up_left_shadow_paper;
            this._leftImage = Resources.left_shadow_paper;
            this._bottomLeftImage = Resources.bottom_left_shadow_paper;
            this._bottomImage = Resources.bottom_shadow_paper;

            this._bottomRightImage = Resources.bottom_right_shadow_paper;
            this._rightImage = Resources.right_shadow_paper;
            this._topRightImage = Resources.top_right_shadow_paper;
            this._topImage = Resources.top_shadow_paper;
        }

        public override void OnPaint(Graphics g)
        {
            // Location and size are read once per paint, so the frame follows whatever the
            // handlers report at that moment.
            Point position = this.PositionHandler.GetLocation();
            Size size = this.SizeHandler.GetSize();
            g.DrawImage(this._upLeftImage, position);
            g.DrawImage(this._bottomLeftImage, position.X, position.Y + size.Height - this._bottomLeftImage.Height);
            g.DrawImage(this._bottomRightImage, position.X + size.Width - this._bottomRightImage.Width, position.Y + size.Height - this._bottomLeftImage.Height);
            g.DrawImage(this._topRightImage, position.X + size.Width - this._bottomRightImage.Width, position.Y);

            // Each edge loop starts one edge image in from the start and stops one edge image
            // before the end, leaving room for the corners. The last tile gets the leftover
            // length, and DrawImage with an explicit width and height scales the image into it.
            // For Y 0, height 100 and a 30 px left image, tiles go at y 30 (h 30) and y 60 (h 10),
            // the second squeezed to 10 px.
            for (int y = position.Y + this._leftImage.Height; y < position.Y + size.Height - this._leftImage.Height; y += this._leftImage.Height)
            {
                int h = System.Math.Min(position.Y + size.Height - this._leftImage.Height - y, this._leftImage.Height);
                g.DrawImage(this._leftImage, position.X, y, this._leftImage.Width, h);
            }

            // Bottom tiles sit flush with the rectangle's bottom edge; the right-edge tiles that
            // follow sit flush with its right edge.
            for (int x = position.X + this._bottomImage.Width; x < position.X + size.Width - this._bottomImage.Width; x += this._bottomImage.Width)
            {
                int w = System.Math.Min(position.X + size.Width - this._bottomImage.Width - x, this._bottomImage.Width);
                g.DrawImage(this._bottomImage, x, position.Y + size.Height - this._bottomImage.Height, w, this._bottomImage.Height);
            }

            for (int y = position.Y + this._rightImage.Height; y < position.Y + size.Height - this._rightImage.Height; y += this._rightImage.Height)
            {
                int h = System.Math.Min(position.Y + size.Height - this._rightImage.Height - y, this._rightImage.Height);
                g.DrawImage(this._rightImage, position.X + size.Width - this._rightImage.Width, y, this._rightImage.Width, h);
            }

            for (int x = position.X + this._topImage.Width; x < position.X + size.Width - this._topImage.Width; x += this._topImage.Width)
            {
                int w = System.Math.Min(position.X + size.Width - this._topImage.Width - x, this._topImage.Width);
                g.DrawImage(this._topImage, x, position.Y, w, this._topImage.Height);
            }
        }
    }
}
