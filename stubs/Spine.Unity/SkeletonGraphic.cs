// Stand-in for the Spine runtime's engine part (Spine.Unity): a UI skeleton whose animation state
// advances each frame by the scaled delta time. Nothing is drawn.
using Spine;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>Skeleton data as an asset: the animations and skins a scene gives it.</summary>
    public class SkeletonDataAsset : UnityEngine.Object
    {
        public SkeletonData Data = new SkeletonData();
    }

    public class SkeletonGraphic : UnityEngine.UI.Graphic, IEngineUpdate
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string startingAnimation = "";
        public Vector2 PhysicsPositionInheritanceFactor { get; set; } = new Vector2(1, 1);
        [System.NonSerialized] AnimationState state;
        [System.NonSerialized] Skeleton skeleton;

        public AnimationState AnimationState { get { if (state == null) Initialize(false); return state; } }
        public Skeleton Skeleton { get { if (state == null) Initialize(false); return skeleton; } }
        public SkeletonData SkeletonData => Skeleton.Data;

        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            if (skeletonDataAsset == null) skeletonDataAsset = new SkeletonDataAsset();
            skeleton = new Skeleton(skeletonDataAsset.Data);
            state = new AnimationState(skeletonDataAsset.Data);
            if (!string.IsNullOrEmpty(startingAnimation)) state.SetAnimation(0, startingAnimation, true);
        }

        void IEngineUpdate.EngineUpdate(float deltaTime) => AnimationState.Update(deltaTime);
    }
}
