/*
 * Puts a lazily created EventReporter behind static methods, writing events to the console instead
 * until Initialize has run. Initialize only records how to build the reporter. The first immediate
 * report builds it, sends every delayed event cached so far and marks the cache as sent. After
 * that, delayed reports go straight to the reporter, and the EventCache lock orders adds to the
 * cache against its sending.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Cvte.Net.WebServices.EventReport;

namespace PPTService.Collection
{
    public static class FridayReporter
    {
        public static readonly object InitializeLocker = new object();
        /// <summary>
        /// Set before _eventReporter is assigned, so IsReportEnabled stays false until both are in
        /// place.
        /// </summary>
        public static bool IsInitialized;

        private static Lazy<EventReporter> _eventReporter;

        private static bool _isEventCacheSent;

        /// <summary>
        /// Keyed by the untrimmed event id, with a null value for events without one; TryAdd keeps
        /// only the first value for a repeated id.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> EventCache =
            new ConcurrentDictionary<string, string>();

        public static void Initialize(string appName, string appVersion)
        {
            // Only the first call takes effect; later calls return even when they pass other names
            // or versions.
            lock (InitializeLocker)
            {
                if (IsInitialized)
                {
                    return;
                }

                IsInitialized = true;
            }

            // The factory runs on the first Value access, which only the ReportEventImmediately
            // methods make, so delayed events stay cached until some immediate report happens.
            _eventReporter = new Lazy<EventReporter>(() =>
            {
                var eventReporter = new EventReporter(CollectionConfig.FridayKey,
                    new CommonPropertiesProvider(appName, appVersion));
                lock (EventCache)
                {
                    foreach (var item in EventCache)
                    {
                        if (item.Value == null)
                        {
                            // Ids are trimmed only when sent, so cached keys "A" and "A " both go
                            // out as "A".
                            eventReporter.ReportEventImmediately(item.Key.Trim());
                        }
                        else
                        {
                            eventReporter.ReportEventImmediately(item.Key.Trim(), item.Value);
                        }
                    }

                    _isEventCacheSent = true;
                }

                return eventReporter;
            });
        }

        public static bool IsReportEnabled => IsInitialized && _eventReporter != null;

        public static void ReportEventImmediately(string eventId)
        {
            if (!IsReportEnabled)
            {
                // Before Initialize the event goes only to the console and is not cached, so it is
                // never reported later.
                Console.WriteLine(eventId.Trim());
                return;
            }

            // On the first call this creates the reporter, which flushes the cache before this
            // event is sent.
            _eventReporter.Value.ReportEventImmediately(eventId.Trim());
        }

        public static void ReportEventImmediately(string eventId, string eventValue)
        {
            if (!IsReportEnabled)
            {
                Console.WriteLine(eventId.Trim() + " : " + eventValue);
                return;
            }

            _eventReporter.Value.ReportEventImmediately(eventId.Trim(), eventValue);
        }

        public static void ReportEventDelayed(string eventId)
        {
            if (!IsReportEnabled)
            {
                Console.WriteLine(eventId.Trim());
                return;
            }

            // Once the reporter has sent the cache, delayed events are sent at once and no longer
            // cached. The check and the add hold the lock the cache is sent under, so no event is
            // added after it was sent.
            lock (EventCache)
            {
                // Example: a delayed "X" made before any immediate report is cached, while one
                // made after the first immediate report is sent at once.
                if (!_isEventCacheSent)
                {
                    EventCache.TryAdd(eventId, null);
                    return;
                }
            }

            ReportEventImmediately(eventId);
        }

        public static void ReportEventDelayed(string eventId, string eventValue)
        {
            if (!IsReportEnabled)
            {
                Console.WriteLine(eventId.Trim());
                return;
            }

            lock (EventCache)
            {
                if (!_isEventCacheSent)
                {
                    EventCache.TryAdd(eventId, eventValue);
                    return;
                }
            }

            ReportEventImmediately(eventId, eventValue);
        }
    }
}
