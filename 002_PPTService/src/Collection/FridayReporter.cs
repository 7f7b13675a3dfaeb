using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Cvte.Net.WebServices.EventReport;

namespace PPTService.Collection
{
    /// <summary>
    /// Static entry point for reporting. Before Initialize, events are only written to the console.
    /// </summary>
    public static class FridayReporter
    {
        public static readonly object InitializeLocker = new object();
        public static bool IsInitialize;

        private static Lazy<EventReporter> _theEventReporter;

        private static readonly ConcurrentDictionary<string, string> EventCache =
            new ConcurrentDictionary<string, string>();

        public static void Initialize(string appName, string appVersion)
        {
            // Only the first Initialize call takes effect; later calls with other arguments are
            // ignored.
            lock (InitializeLocker)
            {
                if (IsInitialize)
                {
                    return;
                }

                IsInitialize = true;
            }

            // The reporter is created lazily on first use. At that point every event cached by
            // ReportEventDelayed is sent, with each key trimmed.
            _theEventReporter = new Lazy<EventReporter>(() =>
            {
                var eventReporter = new EventReporter(CollectionConfig.FridayKey,
                    new CommonPropertiesProvider(appName, appVersion));
                foreach (var item in EventCache)
                {
                    if (item.Value == null)
                    {
                        eventReporter.ReportEventImmediately(item.Key.Trim());
                    }
                    else
                    {
                        eventReporter.ReportEventImmediately(item.Key.Trim(), item.Value);
                    }
                }

                return eventReporter;
            });
        }

        public static bool IsReportEnabled => IsInitialize && _theEventReporter != null;

        public static void ReportEventImmediately(string eventId)
        {
            if (!IsReportEnabled)
            {
                Console.WriteLine(eventId.Trim());
                return;
            }

            _theEventReporter.Value.ReportEventImmediately(eventId.Trim());
        }

        public static void ReportEventImmediately(string eventId, string eventValue)
        {
            if (!IsReportEnabled)
            {
                Console.WriteLine(eventId.Trim() + " : " + eventValue);
                return;
            }

            _theEventReporter.Value.ReportEventImmediately(eventId.Trim(), eventValue);
        }

        public static void ReportEventDelayed(string eventId)
        {
            if (!IsReportEnabled)
            {
                Console.WriteLine(eventId.Trim());
                return;
            }

            // Once the reporter exists, delayed events are sent at once and no longer cached.
            if (_theEventReporter.IsValueCreated)
            {
                ReportEventImmediately(eventId);
                return;
            }

            // The cache is keyed by event id: a repeated delayed event before the reporter starts
            // is kept only once, with its first value.
            EventCache.TryAdd(eventId, null);
        }

        public static void ReportEventDelayed(string eventId, string eventValue)
        {
            if (!IsReportEnabled)
            {
                Console.WriteLine(eventId.Trim());
                return;
            }

            if (_theEventReporter.IsValueCreated)
            {
                ReportEventImmediately(eventId, eventValue);
                return;
            }

            EventCache.TryAdd(eventId, eventValue);
        }
    }
}
