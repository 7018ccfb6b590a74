// Stand-in for the DeltaDNA analytics SDK: events are built with their parameters and recorded in a list instead of being sent.
using System.Collections.Generic;
using UnityEngine;

namespace DeltaDNA {
    public class GameEvent {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public string Name { get; private set; }

        public IReadOnlyDictionary<string, object> Parameters {
            get { return parameters; }
        }

        public GameEvent(string name) {
            Name = name;
        }

        public GameEvent AddParam(string key, object value) {
            parameters[key] = value;
            return this;
        }
    }

    public class DDNA {
        private static readonly DDNA instance = new DDNA();
        private readonly List<GameEvent> recorded = new List<GameEvent>();

        public static DDNA Instance {
            get { return instance; }
        }

        /// <summary>
        /// Only keeps the event in a list and logs it, where the DeltaDNA SDK queues it to be sent.
        /// </summary>
        public void RecordEvent(GameEvent gameEvent) {
            recorded.Add(gameEvent);
            Debug.Log("DDNA: " + gameEvent.Name + " " + string.Join(", ", gameEvent.Parameters));
        }
    }
}
