// Stands in for DayPilot.Json.JsonData of the third-party DayPilot controls: the data of a command
// (an object of named values), read as e.Data["start"] and converted with (DateTime).
using System;
using System.Collections.Generic;

namespace DayPilot.Json
{
    public class JsonData
    {
        private readonly object scalar;
        private readonly Dictionary<string, JsonData> items = new Dictionary<string, JsonData>();

        public JsonData()
        {
        }

        public JsonData(object value)
        {
            this.scalar = value;
        }

        public JsonData this[string name]
        {
            get { JsonData d; return items.TryGetValue(name, out d) ? d : null; }
            set { items[name] = value; }
        }

        public static explicit operator DateTime(JsonData data)
        {
            return Convert.ToDateTime(data.scalar);
        }
    }
}
