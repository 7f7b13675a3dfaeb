using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Office.Interop.PowerPoint;

namespace PPTService
{
    public static class PptAnalyzer
    {
        private static int _waitTime = 999;

        public static double ThumbnailRate = 1.7;

        private static int _thumbnailWidth = 960;

        private static int _thumbnailHeight = 540;

        private static bool _turn;

        private static int _count;

        private static string _md5;

        public static int CurrentShowPosition = 1;

        public static readonly string JpgSuffix = ".jpg";

        public static readonly string FilterName = "*.jpg";

        private static readonly object AnalyzeLocker = new object();

        public static Dictionary<int, string> AnalyzedIndexAndThumbnailFilePathDictionary = new Dictionary
            <int, string>();

        private static readonly Dictionary<string, string> ThumbnailFilePathDictionary = new Dictionary<string, string>();

        private static readonly Dictionary<string, string> AnalyzeFinishedFilePathDictionary = new Dictionary
            <string, string>();

        private static readonly Dictionary<string, string> AnalyzeFinishedThumbnailPathDictionary = new Dictionary
            <string, string>();

        private static readonly Dictionary<string, Dictionary<int, string>> PptMd5AndAnalyzedIndexDictionary
            = new Dictionary<string, Dictionary<int, string>>();

        private static Thread _thread;

        public static bool IsAnalyzeAllAsyncRunning
        {
            get { return (_thread != null) && _thread.IsAlive; }
        }

        public static bool IsBreakExport;

        private static bool _isAnalyzingAll;

        private static bool _isBreakExportAsync;

        public static string ThumbnailFilePath;

        public static AnalyzeRate CurrentAnalyzeRate;

        public static void StartAnalyzeAllAsync(AnalyzeRate rate)
        {
            // Nothing starts when every slide already has a thumbnail or a full export holds the
            // lock. A later call while the thread runs changes the sleep time and cancels a
            // pending stop.
            if (IsAnalyzeOver() || _isAnalyzingAll) return;
            _isBreakExportAsync = false;
            if (!IsAnalyzeAllAsyncRunning && PptOperator.Instance.IsShowing)
            {
                _thread = new Thread(AnalyzeAsync) {IsBackground = true};
                _thread.Start();
            }
            CurrentAnalyzeRate = rate;
            switch (CurrentAnalyzeRate)
            {
                case AnalyzeRate.Highest:
                    _waitTime = 0;
                    break;
                case AnalyzeRate.Middle:
                    _waitTime = 333;
                    break;
                case AnalyzeRate.Lowest:
                    _waitTime = 999;
                    break;
            }
        }

        public static void StopAnalyzeAllAsync()
        {
            if (!IsAnalyzeAllAsyncRunning) return;
            _isBreakExportAsync = true;
        }

        public static bool VelsatecLinkRequest(int startIndex, int range = 4)
        {
            // Rejects a window that lies wholly before slide 1 or after the last slide; a partial
            // overlap is still exported.
            if (startIndex + range < 1 || startIndex - range > PptOperator.Instance.SlidesCount) return false;
            // The background loop is told to stop before this range is exported, so the slides
            // near the requested position take priority.
            StopAnalyzeAllAsync();
            bool result = PptExportRangeImage(PptOperator.Instance.PptFilePath, null, startIndex, range);
            // The background loop starts its next scans from here, so later exports fan out from
            // the requested slide.
            CurrentShowPosition = startIndex;
            return result;
        }

        private static void AnalyzeAsync()
        {
            if (IsAnalyzeOver()) return;
            while (true)
            {
                if (IsAnalyzeOver() || _isBreakExportAsync || !PptOperator.Instance.IsShowing) break;
                var exportFlag = true;
                // Alternates between scanning backward and forward from CurrentShowPosition, so
                // slides on both sides of the shown one fill in evenly.
                if (_turn)
                {
                    for (int index = CurrentShowPosition; index >= 1; index--)
                    {
                        if (AnalyzedIndexAndThumbnailFilePathDictionary.ContainsKey(index)) continue;
                        exportFlag = PptExportRangeImage(PptOperator.Instance.PptFilePath, null, index, 0);
                        // Exports only the first missing slide per pass and then sleeps, which
                        // lets _waitTime throttle the work.
                        break;
                    }
                }
                else
                {
                    for (int index = CurrentShowPosition; index <= PptOperator.Instance.SlidesCount; index++)
                    {
                        if (AnalyzedIndexAndThumbnailFilePathDictionary.ContainsKey(index)) continue;
                        exportFlag = PptExportRangeImage(PptOperator.Instance.PptFilePath, null, index, 0);
                        break;
                    }
                }
                // A failed export ends the loop rather than retrying the same slide forever.
                if (!exportFlag) break;
                _count++;
                // Refreshes the list every six exports instead of after each one.
                if (_count > 5)
                {
                    _count = 0;
                    UpdateListBoxItem();
                }
                Thread.Sleep(_waitTime);
                _turn = !_turn;
            }
            // A last refresh after the loop ends, whether it finished, was stopped or failed.
            UpdateListBoxItem();
        }

        /// <summary>
        /// The hash must be set first, because the index list and the thumbnail folder are both
        /// looked up by it.
        /// </summary>
        public static void InitPptAnalyzer(string pptFilePath)
        {
            FindAlreadyAnalyzedFiles(pptFilePath, out _);
            CreateOrGetAnalyzedIndexList();
            CreateOrGetThumbnailFilePath();
            SetThumbnailSize(PptOperator.Instance.Slides.FirstOrDefault());
        }

        private static void UpdateListBoxItem()
        {
            SyntacticSugar.TryCatchAction(() =>
            {
                SyntacticSugar.CurrentDispatcherBeginInvoke(
                    () =>
                    {
                        var images = new string[PptOperator.Instance.SlidesCount];
                        // Exports add to the dictionary under this lock on other threads.
                        lock (AnalyzeLocker)
                        {
                            foreach (var item in AnalyzedIndexAndThumbnailFilePathDictionary)
                            {
                                var index = item.Key - 1;
                                if (index >= 0 && index <= images.Length - 1)
                                {
                                    images[index] = item.Value;
                                }
                            }
                        }
                        ViewHelper.MainWindow.UpdateListBoxItem(images.ToList());
                    });
            }, null);
        }

        public static void PptExportAllImages(string pptFilePath, Action<double> exportProgress,
            out List<string> imageFiles)
        {
            lock (AnalyzeLocker)
            {
                _isAnalyzingAll = true;
                IsBreakExport = false;
                imageFiles = new List<string>();
                StopAnalyzeAllAsync();
                try
                {
                    foreach (var slide in PptOperator.Instance.Slides)
                    {
                        if (IsBreakExport) break;
                        int slideIndex = slide.SlideIndex;
                        if (AnalyzedIndexAndThumbnailFilePathDictionary.ContainsKey(slideIndex))
                        {
                            imageFiles.Add(AnalyzedIndexAndThumbnailFilePathDictionary.FirstOrDefault(
                                i => i.Key == slideIndex).Value);
                        }
                        else
                        {
                            string fullName = Path.Combine(ThumbnailFilePath,
                                slideIndex + JpgSuffix);
                            slide.Export(fullName, JpgSuffix, _thumbnailWidth, _thumbnailHeight);
                            imageFiles.Add(fullName);
                            AnalyzedIndexAndThumbnailFilePathDictionary.Add(slideIndex, fullName);
                            if (exportProgress != null)
                                exportProgress(slide.SlideIndex/(PptOperator.Instance.SlidesCount*1d));
                        }
                    }

                    UpdateListBoxItem();
                    //如果退出了导出，返回导出前的状态
                    if (IsBreakExport)
                    {
                        imageFiles = new List<string>();
                        _isAnalyzingAll = false;
                        IsBreakExport = false;
                        return;
                    }
                    AddInfoToDictionary(pptFilePath);

                    // The files are named by slide number, so they are sorted numerically and
                    // slide 10 comes after slide 9.
                    imageFiles = imageFiles.OrderBy(x => Convert.ToInt32(Path.GetFileNameWithoutExtension(x)))
                        .ToList();
                    if (exportProgress != null) exportProgress(1);
                }
                catch (Exception e)
                {
                    Log.WriteError(e.ToString());
                    imageFiles = new List<string>();
                }
                finally
                {
                    IsBreakExport = false;
                    _isAnalyzingAll = false;
                    GarbageCollection.Collect();
                }
            }
        }

        public static bool PptExportRangeImage(string pptFilePath, Action<double> exportProgress,
            int startIndex, int range = 4)
        {
            lock (AnalyzeLocker)
            {
                int count = PptOperator.Instance.SlidesCount;
                int minIndex = startIndex - range;
                int maxIndex = startIndex + range;
                // Widens the window so it keeps 2*range+1 slides near the edges. Example: count
                // 10, start 2, range 4 gives min -2, max 6; max grows by 3 to 9, and min is
                // clamped to 1.
                if (minIndex <= 0) maxIndex -= minIndex - 1;
                // Shifts the window down when it runs past the last slide. Example: count 10,
                // start 9, range 4 gives max 13, so min moves from 5 to 2 and max is clamped to
                // 10.
                if (maxIndex > count) minIndex -= maxIndex - count;
                // Only possible when the slideshow has fewer slides than the window needs on both
                // sides; the caller gets false and nothing is exported.
                if (maxIndex < minIndex) return false;
                if (minIndex < 1) minIndex = 1;
                if (maxIndex > count) maxIndex = count;
                try
                {
                    // Slides is indexed from 0 here while slide numbers start at 1, hence the
                    // minus one.
                    for (int i = minIndex - 1; i < maxIndex; i++)
                    {
                        Slide slide = PptOperator.Instance.Slides[i];
                        int slideIndex = slide.SlideIndex;
                        if (AnalyzedIndexAndThumbnailFilePathDictionary.ContainsKey(slideIndex)) continue;
                        string fullName = Path.Combine(ThumbnailFilePath,
                            slideIndex + JpgSuffix);
                        slide.Export(fullName, JpgSuffix, _thumbnailWidth, _thumbnailHeight);
                        AnalyzedIndexAndThumbnailFilePathDictionary.Add(slideIndex, fullName);
                        if (exportProgress != null) exportProgress((i - minIndex + 1)/((maxIndex - minIndex + 1)*1d));
                    }
                    AddInfoToDictionary(pptFilePath);
                    if (exportProgress != null) exportProgress(1d);
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    GarbageCollection.Collect();
                }
                return true;
            }
        }

        private static void SetThumbnailSize(Slide slide)
        {
            if (slide == null) return;
            // The master's aspect ratio sets the width while the height stays 540. Example: a 4:3
            // master gives 540*1.333, or 720.
            ThumbnailRate = slide.Master.Width/slide.Master.Height;
            _thumbnailWidth = Convert.ToInt32(_thumbnailHeight*ThumbnailRate);
        }

        private static bool IsAnalyzeOver()
        {
            return AnalyzedIndexAndThumbnailFilePathDictionary.Count == PptOperator.Instance.SlidesCount;
        }

        private static void AddInfoToDictionary(string pptFilePath)
        {
            // A file is only recorded as finished when it has a known hash and every slide has a
            // thumbnail, so later lookups never return a partial set.
            if (string.IsNullOrEmpty(_md5) || !IsAnalyzeOver()) return;
            if (!AnalyzeFinishedFilePathDictionary.ContainsKey(_md5))
            {
                AnalyzeFinishedFilePathDictionary.Add(_md5, pptFilePath);
            }
            if (!AnalyzeFinishedThumbnailPathDictionary.ContainsKey(_md5))
            {
                AnalyzeFinishedThumbnailPathDictionary.Add(_md5, ThumbnailFilePath);
            }
        }

        private static void CreateOrGetThumbnailFilePath()
        {
            if (string.IsNullOrEmpty(_md5))
            {
                ThumbnailFilePath = Path.Combine(AppPath.TempPath(), Guid.NewGuid().ToString());
                if (!Directory.Exists(ThumbnailFilePath)) Directory.CreateDirectory(ThumbnailFilePath);
            }
            else
            {
                if (!ThumbnailFilePathDictionary.ContainsKey(_md5))
                {
                    ThumbnailFilePath = Path.Combine(AppPath.TempPath(), Guid.NewGuid().ToString());
                    if (!Directory.Exists(ThumbnailFilePath)) Directory.CreateDirectory(ThumbnailFilePath);
                    ThumbnailFilePathDictionary.Add(_md5, ThumbnailFilePath);
                }
                else
                {
                    ThumbnailFilePathDictionary.TryGetValue(_md5, out ThumbnailFilePath);
                }
            }
        }

        private static void CreateOrGetAnalyzedIndexList()
        {
            if (string.IsNullOrEmpty(_md5))
            {
                AnalyzedIndexAndThumbnailFilePathDictionary = new Dictionary<int, string>();
            }
            else
            {
                if (!PptMd5AndAnalyzedIndexDictionary.ContainsKey(_md5))
                {
                    // The same dictionary object is stored under the hash, so later exports fill
                    // the cached entry directly.
                    AnalyzedIndexAndThumbnailFilePathDictionary = new Dictionary<int, string>();
                    PptMd5AndAnalyzedIndexDictionary.Add(_md5, AnalyzedIndexAndThumbnailFilePathDictionary);
                }
                else
                {
                    PptMd5AndAnalyzedIndexDictionary.TryGetValue(_md5, out AnalyzedIndexAndThumbnailFilePathDictionary);
                }
            }
        }

        public static bool FindAlreadyAnalyzedFiles(string filePath, out List<string> imageFiles)
        {
            try
            {
                imageFiles = new List<string>();
                if (!RegexHelper.IsLocalPath(filePath)) //判断地址是否合法
                {
                    _md5 = null;
                    return false;
                }

                // A file that no longer exists on disk is still matched to its finished export by
                // its path.
                if (!File.Exists(filePath) && AnalyzeFinishedFilePathDictionary.ContainsValue(filePath))
                    _md5 =
                        AnalyzeFinishedFilePathDictionary.FirstOrDefault(d => d.Value == filePath).Key;
                else if (File.Exists(filePath))
                {
                    _md5 = Md5SecurityUtility.GetMd5FromFile(filePath);
                }
                else
                    _md5 = null;

                if (string.IsNullOrEmpty(_md5)) return false;

                string path = AnalyzeFinishedThumbnailPathDictionary.ContainsKey(_md5)
                    ? AnalyzeFinishedThumbnailPathDictionary.FirstOrDefault(d => d.Key == _md5).Value
                    : null;

                if (path == null) return false;
                var directory = new DirectoryInfo(path);
                if (directory.GetFiles(FilterName).Any())
                {
                    // The files are named by slide number and are sorted numerically.
                    imageFiles.AddRange(
                        directory.GetFiles(FilterName)
                            .OrderBy(x => Convert.ToInt32(Path.GetFileNameWithoutExtension(x.Name)))
                            .Select(imageFile => imageFile.FullName)
                            .ToList());
                }
                else
                    return false;
                ThumbnailFilePath = path;
                return true;
            }
            catch (Exception e)
            {
                imageFiles = new List<string>();
                Log.WriteError(e.ToString());
                return false;
            }
        }
    }
}
