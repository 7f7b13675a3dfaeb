namespace PPTService
{
    /// <summary>
    /// One instance of each view, made on the UI thread at the first use; the main window first,
    /// since the others look it up.
    /// </summary>
    public static class ViewHelper
    {
        public static MainWindow MainWindow { get; } = new MainWindow();

        public static LeftArea LeftArea { get; } = new LeftArea();

        public static RightArea RightArea { get; } = new RightArea();

        public static LeftBottomArea LeftBottomArea { get; } = new LeftBottomArea();

        public static RightBottomArea RightBottomArea { get; } = new RightBottomArea();

        public static BottomArea BottomArea { get; } = new BottomArea();

        public static InnerBoardWindow InnerBoardWindow { get; } = new InnerBoardWindow();
    }
}
