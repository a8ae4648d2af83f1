// Stand-in for SharpRaven (Sentry error-reporting client): RavenClient and SentryEvent. An
// error-reporting service is not rebuilt here: Capture sends nothing and keeps the events.
using System;
using System.Collections.Generic;
using SharpRaven.Data;

namespace SharpRaven
{
    public class RavenClient
    {
        public RavenClient(string dsn)
        {
            Dsn = dsn;
        }

        public string Dsn { get; }

        /// <summary>The events given to Capture, in order.</summary>
        public List<SentryEvent> Captured { get; } = new List<SentryEvent>();

        public void Capture(SentryEvent sentryEvent)
        {
            Captured.Add(sentryEvent);
        }
    }
}

namespace SharpRaven.Data
{
    public class SentryEvent
    {
        public SentryEvent(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }
}
