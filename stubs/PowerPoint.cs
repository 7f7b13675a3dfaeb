// Stand-in for Microsoft.Office.Interop.PowerPoint: PowerPoint is a host program and is not
// rebuilt here. It keeps the real interop's names and shapes for the members PPTService calls, so
// the program compiles against either. Presentations are kept in memory (slides are counted, not
// drawn), a show moves through them and raises the application's events, and Slide.Export writes
// a blank image of the asked size. On Windows with Office the real interop assembly replaces it.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Microsoft.Office.Interop.PowerPoint
{
    public delegate void EApplication_SlideShowBeginEventHandler(SlideShowWindow Wn);

    public delegate void EApplication_SlideShowNextSlideEventHandler(SlideShowWindow Wn);

    public delegate void EApplication_SlideShowEndEventHandler(Presentation Pres);

    public enum PpSlideShowRangeType
    {
        ppShowAll = 1,
        ppShowSlideRange = 2,
        ppShowNamedSlideShow = 3
    }

    public enum PpSlideShowPointerType
    {
        ppSlideShowPointerNone = 0,
        ppSlideShowPointerArrow = 1,
        ppSlideShowPointerPen = 2,
        ppSlideShowPointerAlwaysHidden = 3,
        ppSlideShowPointerAutoArrow = 4,
        ppSlideShowPointerEraser = 5
    }

    public enum PpSlideLayout
    {
        ppLayoutTitle = 1,
        ppLayoutText = 2,
        ppLayoutBlank = 12
    }

    /// <summary>
    /// PowerPoint runs once per machine, so every instance shares the same presentations and
    /// event subscribers.
    /// </summary>
    public class Application
    {
        private static readonly Presentations SharedPresentations = new Presentations();
        private static EApplication_SlideShowBeginEventHandler _slideShowBegin;
        private static EApplication_SlideShowNextSlideEventHandler _slideShowNextSlide;
        private static EApplication_SlideShowEndEventHandler _slideShowEnd;

        public event EApplication_SlideShowBeginEventHandler SlideShowBegin
        {
            add { _slideShowBegin += value; }
            remove { _slideShowBegin -= value; }
        }

        public event EApplication_SlideShowNextSlideEventHandler SlideShowNextSlide
        {
            add { _slideShowNextSlide += value; }
            remove { _slideShowNextSlide -= value; }
        }

        public event EApplication_SlideShowEndEventHandler SlideShowEnd
        {
            add { _slideShowEnd += value; }
            remove { _slideShowEnd -= value; }
        }

        /// <summary>
        /// The folder this stand-in runs from, as the real one gives PowerPoint's own folder.
        /// </summary>
        public string Path => System.IO.Path.GetDirectoryName(typeof(Application).Assembly.Location);

        /// <summary>
        /// Fixed at 16.0 whatever is installed, while PowerPoint gives the version number of the
        /// copy that is running.
        /// </summary>
        public string Version => "16.0";

        public Presentations Presentations => SharedPresentations;

        internal static void RaiseSlideShowBegin(SlideShowWindow window) => _slideShowBegin?.Invoke(window);

        internal static void RaiseSlideShowNextSlide(SlideShowWindow window) => _slideShowNextSlide?.Invoke(window);

        internal static void RaiseSlideShowEnd(Presentation presentation) => _slideShowEnd?.Invoke(presentation);
    }

    public class Presentations
    {
        /// <summary>
        /// Only checks that the file exists and never reads it, so any file, whatever it holds,
        /// opens as a presentation with no slides; PowerPoint parses the file and fails on one that
        /// is not a presentation.
        /// </summary>
        public Presentation Open(string FileName)
        {
            if (!File.Exists(FileName)) throw new FileNotFoundException("Presentation not found.", FileName);
            return new Presentation(System.IO.Path.GetFullPath(FileName));
        }
    }

    public class Presentation
    {
        internal Presentation(string fullName)
        {
            FullName = fullName;
            Slides = new Slides(this);
            SlideShowSettings = new SlideShowSettings(this);
        }

        public string FullName { get; }

        public Slides Slides { get; }

        /// <summary>
        /// A new presentation is 16:9, 960 x 540 points.
        /// </summary>
        public PageSetup PageSetup { get; } = new PageSetup { SlideWidth = 960, SlideHeight = 540 };

        public SlideShowSettings SlideShowSettings { get; }
    }

    public class PageSetup
    {
        public float SlideWidth { get; set; }

        public float SlideHeight { get; set; }
    }

    public class Slides : IEnumerable
    {
        private readonly Presentation _presentation;
        private readonly List<Slide> _slides = new List<Slide>();

        internal Slides(Presentation presentation)
        {
            _presentation = presentation;
        }

        public int Count => _slides.Count;

        public Slide this[int Index] => _slides[Index - 1];

        /// <summary>
        /// Layout is ignored and the new slide is empty, while PowerPoint gives the slide that
        /// layout's placeholders.
        /// </summary>
        public Slide Add(int Index, PpSlideLayout Layout)
        {
            var slide = new Slide(_presentation);
            _slides.Insert(Index - 1, slide);
            return slide;
        }

        internal int IndexOf(Slide slide) => _slides.IndexOf(slide) + 1;

        public IEnumerator GetEnumerator() => _slides.GetEnumerator();
    }

    public class Slide
    {
        private readonly Presentation _presentation;

        internal Slide(Presentation presentation)
        {
            _presentation = presentation;
        }

        public int SlideIndex => _presentation.Slides.IndexOf(this);

        public Master Master => new Master
        {
            Width = _presentation.PageSetup.SlideWidth,
            Height = _presentation.PageSetup.SlideHeight
        };

        /// <summary>
        /// FilterName is ignored and the file is always a white JPEG, while PowerPoint renders the
        /// slide in the format that FilterName names.
        /// </summary>
        public void Export(string FileName, string FilterName, int ScaleWidth, int ScaleHeight)
        {
            using (var bitmap = new Bitmap(ScaleWidth, ScaleHeight))
            {
                using (var graphics = Graphics.FromImage(bitmap)) graphics.Clear(Color.White);
                bitmap.Save(FileName, ImageFormat.Jpeg);
            }
        }
    }

    public class Master
    {
        public float Width { get; internal set; }

        public float Height { get; internal set; }
    }

    public class SlideShowSettings
    {
        private readonly Presentation _presentation;

        internal SlideShowSettings(Presentation presentation)
        {
            _presentation = presentation;
        }

        public PpSlideShowRangeType RangeType { get; set; } = PpSlideShowRangeType.ppShowAll;

        public int StartingSlide { get; set; } = 1;

        public int EndingSlide { get; set; } = 1;

        public SlideShowWindow Run()
        {
            var window = new SlideShowWindow(_presentation);
            Application.RaiseSlideShowBegin(window);
            Application.RaiseSlideShowNextSlide(window);
            return window;
        }
    }

    public class SlideShowWindow
    {
        private static int _lastHwnd;

        internal SlideShowWindow(Presentation presentation)
        {
            Presentation = presentation;
            // HWND here is a counter from 1 and not a window handle, while PowerPoint gives the
            // handle of the show's own window.
            HWND = ++_lastHwnd;
            View = new SlideShowView(this);
        }

        public SlideShowView View { get; }

        public int HWND { get; }

        public Presentation Presentation { get; }
    }

    public class ColorFormat
    {
        public int RGB { get; set; }
    }

    public class SlideShowView
    {
        private readonly SlideShowWindow _window;
        private int _slideNumber;

        internal SlideShowView(SlideShowWindow window)
        {
            _window = window;
            _slideNumber = FirstSlide;
        }

        private SlideShowSettings Settings => _window.Presentation.SlideShowSettings;

        private bool IsRange => Settings.RangeType == PpSlideShowRangeType.ppShowSlideRange;

        private int FirstSlide => IsRange ? Settings.StartingSlide : 1;

        private int LastSlide => IsRange ? Settings.EndingSlide : _window.Presentation.Slides.Count;

        /// <summary>
        /// The position within the shown range, 1 for its first slide.
        /// </summary>
        public int CurrentShowPosition => _slideNumber - FirstSlide + 1;

        public PpSlideShowPointerType PointerType { get; set; } = PpSlideShowPointerType.ppSlideShowPointerAutoArrow;

        public ColorFormat PointerColor { get; } = new ColorFormat();

        public void Next()
        {
            if (_slideNumber >= LastSlide)
            {
                Exit();
                return;
            }
            GotoSlide(_slideNumber + 1);
        }

        public void Previous()
        {
            if (_slideNumber > FirstSlide) GotoSlide(_slideNumber - 1);
        }

        public void GotoSlide(int Index)
        {
            if (Index < FirstSlide || Index > LastSlide) return;
            _slideNumber = Index;
            Application.RaiseSlideShowNextSlide(_window);
        }

        public void Exit()
        {
            Application.RaiseSlideShowEnd(_window.Presentation);
        }
    }
}
