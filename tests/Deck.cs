using System;
using System.IO;
using Microsoft.Office.Interop.PowerPoint;
using PPTService;
using Xunit;

// PptOperator and PptAnalyzer hold the running show in shared state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PPTService.Tests
{
    /// <summary>
    /// Presentations as a user makes them: a file of its own, opened in PowerPoint, with slides
    /// added.
    /// </summary>
    internal static class Deck
    {
        public static Presentation Open(int slideCount)
        {
            // PptOperator attaches to PowerPoint at its first use, as the program does at start.
            _ = PptOperator.Instance;
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pptx");
            File.WriteAllText(path, Guid.NewGuid().ToString());
            var presentation = new Application().Presentations.Open(path);
            for (var index = 1; index <= slideCount; index++)
            {
                presentation.Slides.Add(index, PpSlideLayout.ppLayoutBlank);
            }
            return presentation;
        }
    }
}
