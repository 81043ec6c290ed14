// Stand-in for the Spine runtime (spine-csharp, namespace Spine) and spine-unity (namespace Spine.Unity):
// animation bookkeeping only (tracks, times, time scales); no skeleton data and no drawing.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class EventData
    {
        public string Name { get; private set; }
    }

    public class Event
    {
        public EventData Data { get; private set; }
    }

    public class TrackEntry
    {
        public bool Loop { get; set; }
        public float TimeScale { get; set; } = 1f;
        public float TrackTime { get; set; }

        public event AnimationState.TrackEntryEventDelegate Event;
    }

    public class AnimationState
    {
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry entry = new TrackEntry { Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        // Advances every current entry by delta scaled by the entry's own time scale.
        public void Update(float delta)
        {
            foreach (TrackEntry entry in tracks)
                if (entry != null) entry.TrackTime += delta * entry.TimeScale;
        }
    }

    public class Skeleton
    {
        public float Time { get; set; }

        public void Update(float delta)
        {
            Time += delta;
        }
    }
}

namespace Spine.Unity
{
    // Spine's renderer needs a MeshRenderer, whose material (Spine's tint shader: _Color white, _Black black) it sets up.
    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonRenderer : MonoBehaviour
    {
        public Skeleton skeleton;

        public virtual void Awake()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            skeleton = new Skeleton();
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            if (meshRenderer.materials.Length == 0)
            {
                Material material = new Material();
                material.SetColor("_Color", Color.white);
                material.SetColor("_Black", new Color(0f, 0f, 0f, 0f));
                meshRenderer.materials = new Material[] { material };
            }
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public Spine.AnimationState state;
        public float timeScale = 1f;

        public override void Initialize()
        {
            base.Initialize();
            state = new Spine.AnimationState();
        }

        public virtual void Update()
        {
            float delta = Time.deltaTime * timeScale;
            skeleton.Update(delta);
            state.Update(delta);
        }
    }
}
