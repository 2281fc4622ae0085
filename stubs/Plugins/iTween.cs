// Stand-in for iTween (namespace iTweens): ValueTo sends the tweened value to the target each
// frame, and iTweenEvent tweens its target's localScale; a hidden runner steps them each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace iTweens
{
    public class iTween
    {
        public enum EaseType
        {
            linear,
            easeInBack,
            easeOutBack,
        }

        public static Hashtable Hash(params object[] args)
        {
            Hashtable hash = new Hashtable();
            // An odd trailing argument is dropped silently here, whereas iTween.Hash logs an error
            // and returns null for an odd count.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                hash[args[i]] = args[i + 1];
            }
            return hash;
        }

        public static void ValueTo(GameObject target, Hashtable args)
        {
            float from = Convert.ToSingle(args["from"]);
            float to = Convert.ToSingle(args["to"]);
            string onupdate = args["onupdate"] as string;
            string oncomplete = args["oncomplete"] as string;
            // With no easetype given, the stub uses linear, while iTween's default ease is
            // easeOutExpo.
            EaseType ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
            // A missing time converts to 0 and ends the tween on the first frame, while iTween
            // defaults to one second; keys such as delay, onupdatetarget and oncompletetarget are
            // ignored.
            Runner.Add(target, Convert.ToSingle(args["time"]), ease, t =>
            {
                if (onupdate != null)
                {
                    target.SendMessage(onupdate, t == 1f ? to : from + (to - from) * t);
                }
            }, () =>
            {
                if (oncomplete != null)
                {
                    target.SendMessage(oncomplete);
                }
            });
        }

        internal class Entry
        {
            public GameObject target;
            public float time;
            public float elapsed;
            public EaseType ease;
            public Action<float> update;
            public Action complete;
        }

        internal class Runner : MonoBehaviour
        {
            static Runner runner;
            List<Entry> entries = new List<Entry>();

            public static void Add(GameObject target, float time, EaseType ease, Action<float> update, Action complete)
            {
                if (runner == null)
                {
                    runner = new GameObject("[iTween]").AddComponent<Runner>();
                }
                runner.entries.Add(new Entry { target = target, time = time, ease = ease, update = update, complete = complete });
            }

            void Update()
            {
                foreach (Entry entry in entries.ToArray())
                {
                    if (entry.target == null)
                    {
                        entries.Remove(entry);
                        continue;
                    }
                    entry.elapsed += Time.deltaTime;
                    // A small tolerance so that frames adding up to the time end the tween.
                    bool end = entry.elapsed >= entry.time - 0.0001f;
                    entry.update(end ? 1f : Evaluate(entry.ease, entry.elapsed / entry.time));
                    if (end)
                    {
                        entries.Remove(entry);
                        entry.complete();
                    }
                }
            }

            static float Evaluate(EaseType ease, float t)
            {
                const float s = 1.70158f;
                switch (ease)
                {
                    case EaseType.easeInBack:
                        return t * t * ((s + 1f) * t - s);
                    case EaseType.easeOutBack:
                        t -= 1f;
                        return t * t * ((s + 1f) * t + s) + 1f;
                    default:
                        return t;
                }
            }
        }
    }

    /// <summary>
    /// A tween set up in the scene: Play scales the target from its scale now to `scale` over `time`.
    /// </summary>
    public class iTweenEvent : MonoBehaviour
    {
        public Vector3 scale = Vector3.one;
        public float time = 0.3f;
        GameObject target;

        public void SetObjectTarget(GameObject target)
        {
            this.target = target;
        }

        public void Play()
        {
            Transform t = target.transform;
            Vector3 start = t.localScale;
            Vector3 end = scale;
            iTween.Runner.Add(target, time, iTween.EaseType.linear, p =>
            {
                t.localScale = p == 1f ? end : start + (end - start) * p;
            }, () => { });
        }
    }
}
