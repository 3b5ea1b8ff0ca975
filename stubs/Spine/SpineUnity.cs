// Stand-in for Spine's Unity components (Spine.Unity): SkeletonAnimation, SkeletonGraphic and the data asset.
//
// SkeletonDataAsset is a ScriptableObject read from a placeholder JSON resource (e.g. Resources "Spine/Fighter"):
//   { "skins": ["goku", "vegeta"],                      (optional; when given, SetSkin accepts only these)
//     "animations": { "idle_3_1": { "duration": 1.0 },
//                     "Atk_Combo_0": { "duration": 0.5, "events": { "Hit": [0.2] } } } }
// duration in seconds; events: event name -> times in seconds from the animation start.
// The components advance their AnimationState in Update by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public class AnimationData
        {
            public float duration;
            public Dictionary<string, float[]> events;
        }

        public List<string> skins;
        public Dictionary<string, AnimationData> animations;
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] public Skeleton skeleton;

        public virtual void Initialize(bool overwrite)
        {
            if (skeleton == null || overwrite)
                skeleton = new Skeleton(() => skeletonDataAsset);
        }

        public virtual void Awake()
        {
            Initialize(false);
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [NonSerialized] public Spine.AnimationState state;

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        // Name of the animation on track 0, null when none.
        public string AnimationName
        {
            get
            {
                var entry = AnimationState.GetCurrent(0);
                return entry == null ? null : entry.animation.name;
            }
        }

        public override void Initialize(bool overwrite)
        {
            base.Initialize(overwrite);
            if (state == null || overwrite)
                state = new Spine.AnimationState(() => skeletonDataAsset);
        }

        public virtual void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] Skeleton skeleton;
        [NonSerialized] Spine.AnimationState state;

        public Skeleton Skeleton
        {
            get
            {
                if (skeleton == null)
                    skeleton = new Skeleton(() => skeletonDataAsset);
                return skeleton;
            }
        }

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (state == null)
                    state = new Spine.AnimationState(() => skeletonDataAsset);
                return state;
            }
        }

        public virtual void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }

    // Named by the game's files only.
    public class MeshGenerator
    {
    }
}

namespace Spine.Unity.AttachmentTools
{
    public static class AtlasUtilities
    {
    }
}
