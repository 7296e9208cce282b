/*
 * Base logger whose page tracking, event tracking and exception reporting are all virtual and
 * empty, so using it directly records nothing; subclasses override what they need.
 */
using DriverAssistant.Mobile.Interfaces;
using System;

namespace DriverAssistant.Mobile.Helpers
{
    public class DriverAssistantLogger
    {
        public DriverAssistantLogger()
        {
        }
        public virtual void TrackPage(string page, string id = null)
        {

        }

        public virtual void Track(string trackIdentifier)
        {

        }

        public virtual void Report(Exception exception = null, Severity warningLevel = Severity.Warning)
        {
        }

    }
}
