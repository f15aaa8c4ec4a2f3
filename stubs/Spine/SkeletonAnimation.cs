// Stand-in for the Spine runtime's Unity component (Spine.Unity.SkeletonAnimation): plain data, no drawing.
using UnityEngine;

namespace Spine.Unity {
    public class SkeletonAnimation : MonoBehaviour {
        public Skeleton skeleton = new Skeleton();
        public AnimationState state;
        public float timeScale = 1;

        public SkeletonAnimation() { state = new AnimationState(this); }

        public AnimationState AnimationState { get { return state; } }

        void Awake() {
            if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
        }

        void Update() { state.Update(Time.deltaTime * timeScale); }
    }
}

namespace Spine.Unity.MeshGeneration {
    // Only so that `using Spine.Unity.MeshGeneration;` compiles; nothing here is used.
    public static class MeshGenerationNamespace { }
}
