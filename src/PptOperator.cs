using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using PPTService.Collection;

namespace PPTService
{
    /// <summary>
    /// The link to PowerPoint: follows its slide shows and moves them. It uses no WPF type, and
    /// its events are raised on the thread that PowerPoint calls back on.
    /// </summary>
    public class PptOperator
    {
        /// <summary>
        /// Office keeps colours as red + green * 256 + blue * 65536.
        /// </summary>
        public const int RedColor = 0x0000FF;

        public static PptOperator Instance { get; } = new PptOperator();

        private readonly Application _application;
        private SlideShowWindow _slideShowWindow;

        public event EventHandler ShowBegin;
        public event EventHandler NextSlide;
        public event EventHandler ShowEnd;

        private PptOperator()
        {
            try
            {
                _application = new Application();
                _application.SlideShowBegin += Application_SlideShowBegin;
                _application.SlideShowNextSlide += Application_SlideShowNextSlide;
                _application.SlideShowEnd += Application_SlideShowEnd;
                PptVersionManager.UpdatePptApplicationInfo(_application.Path, _application.Version);
                ConfigHelper.Instance.OfficeVersion = PptVersionManager.Version;
                ConfigHelper.Instance.IsComOk = true;
            }
            catch (Exception exception)
            {
                ConfigHelper.Instance.IsComOk = false;
                Log.WriteError(exception.ToString());
            }
        }

        /// <summary>
        /// The presentation's slides in order; list position is slide number minus one.
        /// </summary>
        public List<Slide> Slides { get; private set; } = new List<Slide>();

        public PpSlideShowRangeType ShowRangeType { get; private set; }

        public int StartingSlide { get; private set; }

        public int EndingSlide { get; private set; }

        public bool IsShowing { get; private set; }

        public string PptFilePath => IsShowing ? _slideShowWindow.Presentation.FullName : null;

        public int SlidesCount => Slides.Count;

        public int CurrentShowPosition => View?.CurrentShowPosition ?? 0;

        public IntPtr SlideShowWindowIntPtr => IsShowing ? new IntPtr(_slideShowWindow.HWND) : IntPtr.Zero;

        public PpSlideShowPointerType PointerType
        {
            get => View?.PointerType ?? PpSlideShowPointerType.ppSlideShowPointerNone;
            set
            {
                if (View != null) View.PointerType = value;
            }
        }

        /// <summary>
        /// The pen colour chosen on the bottom bar, as an Office RGB value.
        /// </summary>
        public int PointerColor { get; set; } = RedColor;

        /// <summary>
        /// The running show's view, or null when no show runs.
        /// </summary>
        private SlideShowView View => IsShowing ? _slideShowWindow.View : null;

        public void PreviousPage() => View?.Previous();

        public void NextPage() => View?.Next();

        public void Exit() => View?.Exit();

        /// <summary>
        /// Position is the place in the shown list, 1 for its first slide. In a slide range that
        /// is slide StartingSlide + position - 1.
        /// </summary>
        public void GotoSlide(int position)
        {
            View?.GotoSlide(ShowRangeType == PpSlideShowRangeType.ppShowSlideRange
                ? StartingSlide + position - 1
                : position);
        }

        /// <summary>
        /// Puts the chosen colour on the pen, only while the pointer is the pen.
        /// </summary>
        public void UpdatePointerColor()
        {
            if (View?.PointerType == PpSlideShowPointerType.ppSlideShowPointerPen)
                View.PointerColor.RGB = PointerColor;
        }

        private void Application_SlideShowBegin(SlideShowWindow Wn)
        {
            _slideShowWindow = Wn;
            var settings = Wn.Presentation.SlideShowSettings;
            Slides = Wn.Presentation.Slides.Cast<Slide>().ToList();
            ShowRangeType = settings.RangeType;
            StartingSlide = settings.StartingSlide;
            EndingSlide = settings.EndingSlide;
            IsShowing = true;
            ConfigHelper.Instance.IsShowing = true;
            // The analyzer reads Slides and the file, so it is set up before anyone hears of the
            // show.
            PptAnalyzer.InitPptAnalyzer(PptFilePath);
            ShowBegin?.Invoke(this, EventArgs.Empty);
        }

        private void Application_SlideShowNextSlide(SlideShowWindow Wn)
        {
            NextSlide?.Invoke(this, EventArgs.Empty);
        }

        private void Application_SlideShowEnd(Presentation Pres)
        {
            IsShowing = false;
            ConfigHelper.Instance.IsShowing = false;
            ShowEnd?.Invoke(this, EventArgs.Empty);
        }
    }
}
