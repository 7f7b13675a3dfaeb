/*
 * Named event id strings, most formed as an area prefix, an underscore and an action, such as
 * "BottomRegion_Pen".
 */
namespace PPTService
{
    /// <summary>
    /// The fields are static readonly rather than const, so other assemblies read their values at
    /// run time instead of copying them in when compiled.
    /// </summary>
    public static class EventID
    {
        // 页面跳转事件
        public static readonly string LeftRegionPreviousPage = "LeftRegion_PreviousPage";
        public static readonly string LeftRegionNextPage = "LeftRegion_NextPage";
        public static readonly string LeftRegionThumbnail = "LeftRegion_Thumbnail";
        public static readonly string LeftRegionThumbnailListBoxItem = "LeftRegion_ThumbnailListBoxItem";

        /// <summary>
        /// The right region repeats the left region's four actions under its own prefix, so the two
        /// areas produce distinct ids.
        /// </summary>
        public static readonly string RightRegionPreviousPage = "RightRegion_PreviousPage";
        public static readonly string RightRegionNextPage = "RightRegion_NextPage";
        public static readonly string RightRegionThumbnail = "RightRegion_Thumbnail";
        public static readonly string RightRegionThumbnailListBoxItem = "RightRegion_ThumbnailListBoxItem";

        // 底部区域
        public static readonly string BottomRegionRecommendation = "BottomRegion_Recommendation";
        public static readonly string BottomRegionShare = "BottomRegion_Share";
        public static readonly string BottomRegionSelect = "BottomRegion_Select";
        public static readonly string BottomRegionPen = "BottomRegion_Pen";
        public static readonly string BottomRegionColorDisk = "BottomRegion_ColorDisk";
        /// <summary>
        /// Each pen color has its own id, separate from the general pen and color disk ids.
        /// </summary>
        public static readonly string BottomRegionBlackPen = "BottomRegion_BlackPen";
        public static readonly string BottomRegionBluePen = "BottomRegion_BluePen";
        public static readonly string BottomRegionRedPen = "BottomRegion_RedPen";
        public static readonly string BottomRegionRubber = "BottomRegion_Rubber";
        public static readonly string BottomRegionMagnifier = "BottomRegion_Magnifier";
        public static readonly string BottomRegionOpenInnerBoard = "BottomRegion_OpenInnerBoard";
        public static readonly string BottomRegionCloseInnerBoard = "BottomRegion_CloseInnerBoard";
        public static readonly string BottomRegionExit = "BottomRegion_Exit";

        // 中间区域
        public static readonly string CenterRegionHiddenThumbnailListBox = "CenterRegion_HiddenThumbnailListBox";
        public static readonly string CenterRegionHiddenInnerBoard = "CenterRegion_HiddenInnerBoard";

        // 放大镜
        public static readonly string MagnifierChangeShape = "Magnifier_ChangeShape";
        public static readonly string MagnifierChangeTransparency = "Magnifier_ChangeTransparency";
        /// <summary>
        /// These states come in pairs: circle or rectangle shape, and transparent or
        /// non-transparent.
        /// </summary>
        public static readonly string MagnifierCircleState = "Magnifier_CircleState";
        public static readonly string MagnifierRectangleState = "Magnifier_RectangleState";
        public static readonly string MagnifierTransparentState = "Magnifier_TransparentState";
        public static readonly string MagnifierNonTransparentState = "Magnifier_NonTransparentState";
        public static readonly string MagnifierMove = "Magnifier_Move";
        /// <summary>
        /// Scaling the content and scaling the frame have separate ids.
        /// </summary>
        public static readonly string MagnifierScaleContent = "Magnifier_ScaleContent";
        public static readonly string MagnifierScaleFrame = "Magnifier_ScaleFrame";
        public static readonly string MagnifierExit = "Magnifier_Exit";

        // InnerBoard
        public static readonly string InnerBoardPreviousPage = "InnerBoard_PreviousPage";
        public static readonly string InnerBoardAddPage = "InnerBoard_AddPage";
        public static readonly string InnerBoardNextPage = "InnerBoard_NextPage";
        public static readonly string InnerBoardExit = "InnerBoard_Exit";

        // 手势
        public static readonly string GesturePreviousPage = "Gesture_PreviousPage";
        public static readonly string GestureNextPage = "Gesture_NextPage";

        // 放映PPT开始时间
        public static readonly string PptShowBegin = "PPT_ShowBegin";
        public static readonly string PptShowEnd = "PPT_ShowEnd";
        /// <summary>
        /// These three have no area prefix and no underscore, unlike the other ids.
        /// </summary>
        public static readonly string StartTime = "StartTime";
        public static readonly string Collapsed = "Collapsed";
        public static readonly string Restart = "Restart";

        // 推荐页上报
        public static readonly string RecommendationWindowMoreInfo = "RecommendationWindow_MoreInfo";
        /// <summary>
        /// The recommendation window's three actions share one prefix.
        /// </summary>
        public static readonly string RecommendationWindowEducationInfo = "RecommendationWindow_EducationInfo";
        public static readonly string RecommendationWindowDownload = "RecommendationWindow_Download";
    }
}
