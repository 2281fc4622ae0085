/*
 * Two plain holders pair an event name with a parameter dictionary, one with object values and one
 * with int values. Every constructor leaves the dictionary non-null: the name-only and key/value
 * forms create a fresh one, and the dictionary form keeps the caller's instance or swaps null for
 * an empty one.
 */
using System.Collections.Generic;

namespace Evvezo.Utils {
    public class CustomEvent {
        public string eventName;
        public Dictionary<string, object> eventParams;

        public CustomEvent(string eventName) {
            this.eventName = eventName;
            this.eventParams = new Dictionary<string, object>();
        }
        public CustomEvent(string eventName, string key, string value) {
            this.eventName = eventName;
            this.eventParams = new Dictionary<string, object>();
            this.eventParams[key] = value;
        }

        public CustomEvent(string eventName, Dictionary<string, object> eventParams) {
            this.eventName = eventName;
            // The caller's dictionary is kept by reference, so later changes made through either
            // side are shared.
            this.eventParams = eventParams;
            if (this.eventParams == null)
                this.eventParams = new Dictionary<string, object>();
        }
    }

    public class CustomEventInt {
        public string eventName;
        public Dictionary<string, int> eventParams;

        public CustomEventInt(string eventName) {
            this.eventName = eventName;
            this.eventParams = new Dictionary<string, int>();
        }
        public CustomEventInt(string eventName, string key, int value) {
            this.eventName = eventName;
            this.eventParams = new Dictionary<string, int>();
            this.eventParams[key] = value;
        }
        /// <summary>
        /// Same rules as the object version; a null argument gives an empty dictionary rather than
        /// a null field.
        /// </summary>
        public CustomEventInt(string eventName, Dictionary<string, int> eventParams) {
            this.eventName = eventName;
            this.eventParams = eventParams;
            if (this.eventParams == null)
                this.eventParams = new Dictionary<string, int>();
        }
    }
}
