// Replacement for the analytics service's event-report client, which cannot be had here: each
// report is written as one line to the console, with the filtered common properties.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cvte.Net.WebServices.EventReport
{
    public interface IEventCommonPropertiesProvider
    {
        IDictionary<string, object> BuildCommonProperties();

        IDictionary<string, object> FilterCommonProperties(IDictionary<string, object> commonProperties);
    }

    public class EventReporter
    {
        private readonly string _appKey;
        private readonly IEventCommonPropertiesProvider _provider;

        public EventReporter(string appKey, IEventCommonPropertiesProvider provider)
        {
            _appKey = appKey;
            _provider = provider;
        }

        public void ReportEventImmediately(string eventId) => ReportEventImmediately(eventId, null);

        public void ReportEventImmediately(string eventId, string eventValue)
        {
            var properties = _provider.FilterCommonProperties(_provider.BuildCommonProperties());
            Console.WriteLine($"[{_appKey}] {eventId} : {eventValue} "
                              + string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}")));
        }
    }
}
