/*
 * Groups one day's events under its date. Each nested Event holds a from value, a to value and a
 * message, and all three are bound through explicit JSON keys.
 */
using System;
using System.Collections.Generic;
using Prism.Mvvm;
using Newtonsoft.Json;

namespace Synolin.Models
{
    public class UserEvents : BindableBase
    {
        [JsonProperty("EventDate")]
        public DateTime EventDate { get; set; }

        [JsonProperty("Events")]
        public IList<Event> Events { get; set; }
        /// <summary>
        /// The class is nested, so code outside refers to it as UserEvents.Event.
        /// </summary>
        public class Event : BindableBase
        {
            [JsonProperty("From")]
            public string From { get; set; }

            [JsonProperty("To")]
            public string To { get; set; }

            [JsonProperty("Message")]
            public string Message { get; set; }
        }
    }

}
