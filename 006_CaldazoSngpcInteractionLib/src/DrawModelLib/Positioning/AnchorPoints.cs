namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning
{
    /// <summary>
    /// Plain values, not flags, so anchors cannot be combined in one value.
    /// </summary>
    public enum AnchorPoints
    {
        Left = 0x0,
        Right = 0x1,
        Top = 0x2,
        Bottom = 0x3,

        // Os nomes que os cartões de transferência e de ajuste usam: os lados em maiúsculas; o
        // centro de um lado (LEFT_CENTER, RIGHT_CENTER) é o próprio lado, TOP_RIGHT é o topo.
        LEFT = Left, RIGHT = Right, TOP = Top, BOTTOM = Bottom,
        LEFT_CENTER = Left, RIGHT_CENTER = Right, TOP_RIGHT = Top,
        // Os do cartão de confirmação do inventário: as pontas esquerda e direita de uma linha.
        TopLeft = Left, TopRight = Right
    }
}
