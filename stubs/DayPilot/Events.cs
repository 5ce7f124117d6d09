// Stands in for the event arguments and the week-start setting of the third-party DayPilot Web Forms controls.
using System;
using DayPilot.Json;

namespace DayPilot.Web.Ui.Events
{
    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(string command, JsonData data)
        {
            Command = command;
            Data = data;
        }

        public string Command { get; private set; }
        public JsonData Data { get; private set; }
    }
}

namespace DayPilot.Web.Ui.Events.Scheduler
{
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);
}

namespace DayPilot.Web.Ui.Events.Navigator
{
    public class VisibleRangeChangedEventArgs : EventArgs
    {
    }

    public delegate void VisibleRangeChangedEventHandler(object sender, VisibleRangeChangedEventArgs e);
}

namespace DayPilot.Web.Ui.Enums
{
    public enum WeekStartsEnum
    {
        Sunday,
        Monday
    }
}
